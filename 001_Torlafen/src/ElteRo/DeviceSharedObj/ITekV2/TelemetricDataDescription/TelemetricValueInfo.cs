/*
 * Describes one telemetry value in a device record: its position (ID, bit shift and bit count),
 * plus its name, type, scaling and unit. The position is held in an immutable IDKey with value
 * equality, so descriptions can be indexed by it in hashed collections. The ID and bit properties
 * just read from that key. All values are set once in the constructor.
 */
namespace ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription
{
    public class TelemetricValueInfo : ITelemetricValueInfo
    {
        /// <summary>
        /// A value is identified by ID plus bit range, so two fields packed into the same ID at
        /// different bits stay distinct keys.
        /// </summary>
        public class IDKey
        {
            public readonly ushort ID;
            public readonly ushort BitsShift;
            public readonly ushort BitsCount;

            public IDKey( ushort id, ushort bitsShift, ushort bitsCount )
            {
                ID = id;
                BitsShift = bitsShift;
                BitsCount = bitsCount;
            }

            public override bool Equals( object obj )
            {
                IDKey other = obj as IDKey;
                if (other == null)
                    return false;

                return other.ID == this.ID && other.BitsShift == this.BitsShift && other.BitsCount == this.BitsCount;
            }

            public override int GetHashCode()
            {
                // Puts the ID in the upper bits and the shift in the next byte; e.g. ID 3, shift
                // 4, count 8 gives 196608 ^ 1024 ^ 8 = 197640.
                return ID << 16 ^ (BitsShift << 8) ^ BitsCount;
            }
        }


        public int ID
        {
            get { return Key.ID; }
        }

        public int BitsShift
        {
            get { return Key.BitsShift; }
        }

        public int BitsCount
        {
            get { return Key.BitsCount; }
        }

        public string Name { get; private set; }

        public ETelemetricValueType ValueType { get; private set; }

        public ulong ErrorValue { get; private set; }

        public double Multiplier { get; private set; }

        public double Offset { get; private set; }

        public string Unit { get; private set; }

        public string Description { get; private set; }

        public string DevSupport { get; private set; }


        private IDKey Key;

        public TelemetricValueInfo( ushort id, ushort bitsShift, ushort bitsCount, string name, ETelemetricValueType valueType, ulong errorValue, double multiplier, double offset, string unit, string description, string devSupport )
        {
            Key = new IDKey( id, bitsShift, bitsCount );
            Name = name;
            ValueType = valueType;
            ErrorValue = errorValue;
            Multiplier = multiplier;
            Offset = offset;
            Unit = unit;
            Description = description;
            DevSupport = devSupport;
        }

        public IDKey GetKey()
        {
            return Key;
        }
    }
}
