/*
 * Carries a compact vehicle status: identity, time, position, addresses, motion and device
 * readings, and a VehicleState. Clone copies all eighteen fields into a new instance. Serialize
 * writes them in a fixed sequence that Deserialize reads back field for field.
 */
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class ShortStatus : ISerialize
    {
        public int IdVehicle;
        public int Time;
        public long RFID;
        public double Fuel;
        public int Latitude  = 361000000;
        public int Longitude = 361000000;

        public string Address = "";
        public string ShortAddress = "";

        /// <summary>
        /// These readings start at -1 and keep it until they are assigned; Latitude and Longitude
        /// start at 361000000, the same value FullStatus uses.
        /// </summary>
        public int Speed = -1;
        public double Voltage = -1.0;
        public int Rotation = -1;
        public int IdDriver = -1;

        public short Direction = -1;

        public int SpeedLimit = -1;  // Speed limit from the road
        public int GSMLevel = -1; // Signal level of GSM network
        public int Satellites = -1; // the number of visible satellites
        public int IgnChTime = -1;

        public VehicleState State = VehicleState.Unknown;

        public ShortStatus()
        {}

        public ShortStatus Clone()
        {
            ShortStatus bs = new ShortStatus();

            bs.IdVehicle      = IdVehicle;
            bs.Time           = Time;
            bs.Latitude       = Latitude;
            bs.Longitude      = Longitude;
            bs.Address        = Address;
            bs.ShortAddress   = ShortAddress;
            bs.Speed          = Speed;
            bs.Voltage        = Voltage;
            bs.Rotation       = Rotation;
            bs.IdDriver       = IdDriver;
            bs.RFID           = RFID;

            bs.Direction      = Direction;
            bs.SpeedLimit     = SpeedLimit;
            bs.GSMLevel       = GSMLevel;
            bs.Satellites     = Satellites;
            bs.IgnChTime      = IgnChTime;
            bs.Fuel           = Fuel;
            bs.State          = State;
            return bs;
        }

        /// <summary>
        /// Includes only six fields; position, addresses and readings such as Fuel are left out.
        /// </summary>
        public override string ToString()
        {
            return 
                $"IdVehicle:{IdVehicle}   State:{State}   Time:{Time}   Speed:{Speed}   Rotation:{Rotation}  IgnChTime:{IgnChTime} ";
        }

        /// <summary>
        /// The wire order differs from the declaration order: RFID follows IdDriver and Fuel comes
        /// after IgnChTime, so any reordering here needs the same change in Deserialize.
        /// </summary>
        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdVehicle);
            bw.Write(Time);
            bw.Write(Latitude);
            bw.Write(Longitude);
            bw.Write(Address);
            bw.Write(ShortAddress);
            bw.Write(Speed);
            bw.Write(Voltage);
            bw.Write(Rotation);
            bw.Write(IdDriver);
            bw.Write(RFID);

            // Direction is a short and goes out as 2 bytes, and State goes out as a single byte;
            // Deserialize reads them with ReadInt16 and ReadByte.
            bw.Write(Direction);
            bw.Write(SpeedLimit);
            bw.Write(GSMLevel);
            bw.Write(Satellites);
            bw.Write(IgnChTime);
            bw.Write(Fuel);

            bw.Write((byte)State);
        }

        public void Deserialize(BinaryReader br)
        {
            // Each read must match the type that was written. Reading Direction with ReadInt32
            // instead of ReadInt16, for instance, would shift every later field.
            IdVehicle    = br.ReadInt32();
            Time         = br.ReadInt32();
            Latitude     = br.ReadInt32();
            Longitude    = br.ReadInt32();
            Address      = br.ReadString();
            ShortAddress = br.ReadString();
            Speed        = br.ReadInt32();
            Voltage      = br.ReadDouble();
            Rotation     = br.ReadInt32();
            IdDriver     = br.ReadInt32();
            RFID         = br.ReadInt64();

            Direction    = br.ReadInt16();
            SpeedLimit   = br.ReadInt32();
            GSMLevel     = br.ReadInt32();
            Satellites   = br.ReadInt32();
            IgnChTime    = br.ReadInt32();
            Fuel         = br.ReadDouble();
            State        = (VehicleState)br.ReadByte();
        }
    }
}
