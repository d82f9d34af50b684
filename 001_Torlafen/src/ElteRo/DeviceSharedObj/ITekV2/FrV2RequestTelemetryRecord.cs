/*
 * Decodes a telemetry record frame. Once the base parse succeeds, it reads a record time, a reason
 * byte and then a run of values, each led by an ID byte whose top two bits give a 1, 2 or 4 byte
 * payload or a length-prefixed one. Each value is split by the bit-field descriptions from the
 * TelemetricDataInfo singleton into TelemetricValue entries keyed by ID, bit shift and bit count,
 * and the raw bytes per ID are kept separately. SetGPS and SetEco build their summaries from those
 * entries, so they must run after the values are filled, both in Parse and in the cloning
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Torlafen.SharedObj;
using ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;
using ElteRo.DeviceSharedObj.TelemetricRecord.ITekV2;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    public class FrV2RequestTelemetryRecord : ITekV2Frame
    {
        public DateTime Timestamp { get; private set; }
        public EGenerateRecordReason GenerateReason { get; private set; }
        public GPSValues GPS { get; private set; }
        public EcoDriving ECO { get; private set; }
        /// <summary>
        /// tire id, tire info
        /// </summary>
        public Dictionary<byte, TireInfo> Tires { get; private set; } = new Dictionary<byte, TireInfo>();
        /// <summary>
        /// Buffer position of each value's ID byte, in parse order. It is appended before the fit
        /// check, so a trailing value that does not fit is still listed.
        /// </summary>
        public List<int> TelemetryValueStartIndexes { get; } = new List<int>();

        /// <summary>
        /// Filled only when ParseIOFromBuff runs with virtualValues set; ParseIO passes false.
        /// </summary>
        private HashSet<ushort> VirtualValuesIDs = new HashSet<ushort>();

        /// <summary>
        /// klucz bazuje na <see cref="TelemetricValueInfo.IDKey"/>
        /// </summary>
        private Dictionary<TelemetricValueInfo.IDKey, TelemetricValue> TelemetricValues
                            = new Dictionary<TelemetricValueInfo.IDKey, TelemetricValue>();

        /// <summary>
        /// klucz: id wartości telemetrycznej,
        /// </summary>
        private Dictionary<ushort, TelemetricValueBuffer> TelemetricValueBuffers
                            = new Dictionary<ushort, TelemetricValueBuffer>();

        public FrV2RequestTelemetryRecord(byte[] data) : this(data, EITekV2FrameType.RequestTelemetryRecord) { }
        public FrV2RequestTelemetryRecord(byte[] data, EITekV2FrameType frameType) : base(data, frameType) { }

        /// <summary>
        /// Konstruktor klonujący
        /// </summary>
        /// <param name="source">rekord źródłowy</param>
        /// <param name="newTelemetricValues">wartości telemetryczne</param>
        protected FrV2RequestTelemetryRecord(FrV2RequestTelemetryRecord source, List<TelemetricValue> newTelemetricValues, EITekV2FrameType frameType)
                    : base(null, frameType)
        {
            // Only header fields and the given values are carried over. Raw value buffers, Tires
            // and start indexes are not copied, and GPS and ECO are rebuilt from the new values.
            Timestamp = source.Timestamp;
            GenerateReason = source.GenerateReason;
            FrameId = source.FrameId;
            Status = source.Status;
            DeviceSerialNr = source.DeviceSerialNr;

            // Dictionary.Add throws ArgumentException if two values in the list share a key,
            // unlike AddValue, which overwrites.
            foreach (var val in newTelemetricValues)
                TelemetricValues.Add(val.Key, val);

            SetGPS();
            SetEco();
        }

        public FrV2RequestTelemetryRecord(FrV2RequestTelemetryRecord source, List<TelemetricValue> newTelemetricValues)
                    : this(source, newTelemetricValues, EITekV2FrameType.RequestTelemetryRecord)
        { }

        /// <summary>
        /// Parsuje klatkę
        /// </summary>
        /// <param name="frameStartIndex"></param>
        /// <param name="frameBufferLength"></param>
        public override bool Parse(int frameStartIndex, int frameBufferLength)
        {
            if (!base.Parse(frameStartIndex, frameBufferLength))
                return false;

            // Bytes 8 to 15 of the frame hold a little-endian count of milliseconds added to
            // TimestampStart. Byte 16 is the reason, so the values begin at byte 17.
            this.Timestamp = this.TimestampStart.AddMilliseconds(BitConverterEx.ToInt64(Buffer, frameStartIndex + 8, BitConverterEx.EByteOrder.LittleEndian));
            this.GenerateReason = (EGenerateRecordReason)Buffer[frameStartIndex + 8 + 8];

            // Values must be parsed first, because SetGPS and SetEco only look them up.
            ParseIO(frameStartIndex, frameBufferLength);
            SetGPS();
            SetEco();

            return true;
        }

        public override string GetInfo()
        {
            return string.Format("Czas utworzenia rekordu: {0}\r\nPowód utworzenia rekordu: {1}\r\n",
                     this.Timestamp.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss.fff"), this.GenerateReason)
                + "\r\n" + base.GetInfo();
        }

        #region Parsing

        protected void SetGPS()
        {
            GPS = new GPSValues();

            // ID 192 has top bits 11, so it is a length-prefixed value whose sub-buffer is split
            // into latitude, longitude, speed and direction fields.
            var gpsLat = GetValue(192, 0, 32);
            if (gpsLat != null && !gpsLat.IsNAvalue)
                GPS.Latitude = gpsLat.DValue;
            else
                GPS.Latitude = 361;

            var gpsLon = GetValue(192, 32, 32);
            if (gpsLon != null && !gpsLon.IsNAvalue)
                GPS.Longitude = gpsLon.DValue;
            else
                GPS.Longitude = 361;

            var gpsSpeed = GetValue(192, 64, 16);
            if (gpsSpeed != null && !gpsSpeed.IsNAvalue)
                GPS.Speed = gpsSpeed.DValue;
            else
                GPS.Speed = 0;

            var gpsDirection = GetValue(192, 80, 16);
            if (gpsDirection != null && !gpsDirection.IsNAvalue)
                GPS.Direction = (ushort)gpsDirection.LValue;
            else
                GPS.Direction = 0;

            var gpsSatsCount = GetValue(2, 0, 8);
            if (gpsSatsCount != null && !gpsSatsCount.IsNAvalue)
                GPS.SatelitesCount = (byte)gpsSatsCount.LValue;
            else
                GPS.SatelitesCount = 0;
        }

        /// <summary>
        /// All four fields must be present and not N/A. If any is missing it returns early, and ECO
        /// keeps its previous value, which is null on a fresh record.
        /// </summary>
        protected void SetEco()
        {
            var eco = new EcoDriving();

            // ID 200 is length-prefixed; intensity is bits 0 to 15 and the three byte maxima
            // follow at bits 16, 24 and 32.
            var accInt = GetValue(200, 0, 16);
            if (accInt != null && !accInt.IsNAvalue)
                eco.AcceleratingIntensity = (ushort)accInt.LValue;
            else
                return;

            var maxAcc = GetValue(200, 16, 8);
            if (maxAcc != null && !maxAcc.IsNAvalue)
                eco.MaxAccelerating = (byte)maxAcc.LValue;
            else
                return;

            var maxDec = GetValue(200, 24, 8);
            if (maxDec != null && !maxDec.IsNAvalue)
                eco.MaxDecelerating = (byte)maxDec.LValue;
            else
                return;

            var maxAccT = GetValue(200, 32, 8);
            if (maxAccT != null && !maxAccT.IsNAvalue)
                eco.MaxAccelTurning = (byte)maxAccT.LValue;
            else
                return;

            ECO = eco;
        }

        public class GPSValues
        {
            public double Latitude { get; set; }
            public double Longitude { get; set; }
            public ushort Direction { get; set; }
            public double Speed { get; set; }
            public byte SatelitesCount { get; set; }
        }

        public class EcoDriving
        {
            /// <summary>
            /// wyrażone w km/h/s z dokładnością do 0.1. 
            ///   255 = 25.5 km/h/s
            /// </summary>
            public byte MaxAccelerating { get; set; }
            /// <summary>
            /// wyrażone w km/h/s z dokładnością do 0.1 
            ///   0 = 0 km/h/s
            /// </summary>
            public byte MaxDecelerating { get; set; }
            /// <summary>
            /// wyrażone w 0.1 m/s^2
            ///    0 = 0 m/s^2
            ///  255 = 25.5 m/s^2
            /// </summary>
            public byte MaxAccelTurning { get; set; }
            /// <summary>
            /// wyrażone w (m/s^2)^2 * s
            ///    0 = 0 (m/s^2)^2 * s
            /// </summary>
            public ushort AcceleratingIntensity { get; set; }
        }

        public class TireInfo
        {
            public byte Index { get; set; }
            public double? Pressure { get; set; }
            public double? Temperature { get; set; }
        }

        /// <summary>
        /// Raw bytes of one value, starting with its ID byte. ContainsNAValue is set if any
        /// description split from it was N/A.
        /// </summary>
        public class TelemetricValueBuffer
        {
            public ushort ID { get; set; }
            public byte[] Buffer { get; set; }
            public bool ContainsNAValue { get; set; }
        }

        #endregion

        #region parsing args

        protected void ParseIO(int frameStartIndex, int frameBufferLength)
        {
            // Skips the 8 header bytes plus the 8-byte time and the reason byte. The third
            // argument is an exclusive end position in Buffer.
            int ioStartIndex = frameStartIndex + 8 + 9;
            ParseIOFromBuff(ioStartIndex, frameBufferLength - 3, false);
        }

        protected void ParseIOFromBuff(int ioStartIndex, int ioLastIndex, bool virtualValues)
        {
            // idx is advanced inside the Parse methods through ref, by the payload size; the ID
            // byte is consumed here.
            for (int idx = ioStartIndex; idx < ioLastIndex;)
            {
                TelemetryValueStartIndexes.Add(idx);

                ushort id = Buffer[idx++];
                if (virtualValues)
                    VirtualValuesIDs.Add(id);

                // The ID is one byte, so this is 0 to 3. For example, 0x45 gives 1 (16-bit) and
                // 0xC1 gives 3 (length-prefixed).
                int type = (id >> 6) & 0xFF;

                // On the first value that overruns the end, the whole loop stops and any later
                // bytes are ignored.
                if (!ValueFitsInFrame(type, idx, ioLastIndex))
                    break;

                switch (type)
                {
                    case 0: //8 bit
                        {
                            List<ITelemetricValueInfo> valuesInfo;
                            GetValueInfoListForID(id, 8, out valuesInfo);
                            Parse1Byte(ref idx, id, valuesInfo);
                            break;
                        }

                    case 1://16bit
                        {
                            List<ITelemetricValueInfo> valuesInfo;
                            GetValueInfoListForID(id, 16, out valuesInfo);
                            Parse2Bytes(ref idx, id, valuesInfo);
                            break;
                        }

                    case 2://32bit
                        {
                            List<ITelemetricValueInfo> valuesInfo;
                            GetValueInfoListForID(id, 32, out valuesInfo);
                            Parse4Bytes(ref idx, id, valuesInfo);
                            break;
                        }

                    case 3://more bit
                        {
                            List<ITelemetricValueInfo> valuesInfo;
                            GetValueInfoListForID(id, 0, out valuesInfo);
                            ParseXBytes(ref idx, id, valuesInfo);
                            break;
                        }
                }
            }
        }

        private bool ValueFitsInFrame(int type, int idx, int ioLastIndex)
        {
            // The end is clamped to the buffer length so a too-large end index cannot cause reads
            // past the array.
            int end = Math.Min(ioLastIndex, Buffer.Length);
            int size;
            switch (type)
            {
                case 0: size = 1; break;
                case 1: size = 2; break;
                case 2: size = 4; break;
                default:
                    if (idx >= end)
                        return false;
                    // For length-prefixed values the length byte itself must fit, and the value
                    // needs it plus that many bytes. At idx 20 with length 4, end must be at least
                    // 25.
                    size = Buffer[idx] + 1;
                    break;
            }
            return idx + size <= end;
        }

        /// <summary>
        /// For fixed-width types, if no description covers the whole width at shift 0, a Hex entry
        /// for all bits is appended. Its error value is ulong.MaxValue, so it is never N/A, and its
        /// multiplier is 1 with offset 0. Length-prefixed IDs pass 0 and get no such entry.
        /// </summary>
        private void GetValueInfoListForID(ushort id, ushort maxBitsCount, out List<ITelemetricValueInfo> valuesInfo)
        {
            valuesInfo = TelemetricDataInfo.GetInstance().GetValueDescriptionList(id);

            if (maxBitsCount > 0)//0=>X
            {
                var maxBits = new TelemetricValueInfo.IDKey(id, 0, maxBitsCount);
                if (TelemetricDataInfo.GetInstance().GetValueDescription(maxBits) == null)
                    valuesInfo.Add(new TelemetricValueInfo(id, 0, maxBitsCount, "", ETelemetricValueType.Hex, ulong.MaxValue, 1.0, 0.0, "", "", ""));
            }
        }

        private void Parse1Byte(ref int idx, ushort id, List<ITelemetricValueInfo> valuesInfo)
        {
            // Two bytes, the ID byte at idx - 1 and the data byte, are kept as raw bytes.
            var valueBuffer = CreateValueBuffer(2, idx - 1, id);

            foreach (var valueInfo in valuesInfo)
            {
                var val = new TelemetricValue();
                val.Key = new TelemetricValueInfo.IDKey(id, (ushort)valueInfo.BitsShift, (ushort)valueInfo.BitsCount);
                val.ValueType = valueInfo.ValueType;

                long value;
                if (valueInfo.ValueType == ETelemetricValueType.Signed)
                    value = Buffer[idx] <= 127 ? Buffer[idx] : Buffer[idx] - 256;
                else
                    value = Buffer[idx];

                // An error value of ulong.MaxValue means the field has no N/A marker. Otherwise
                // the raw byte, before any bit extraction, is compared with it.
                if (valueInfo.ErrorValue == ulong.MaxValue)
                    val.IsNAvalue = false;
                else
                    val.IsNAvalue = value == (long)valueInfo.ErrorValue;

                // A bit count of 0 or the full width takes the whole value; anything else is a
                // sub-field. For 0xB4 with shift 4 and count 4, the result is 11.
                if (valueInfo.BitsCount == 0 || valueInfo.BitsCount == 8)
                    val.LValue = value;
                else
                    val.LValue = CalcShiftLE(value, valueInfo.BitsShift, valueInfo.BitsCount);

                // The scaled reading is LValue times Multiplier plus Offset; 50 with 0.5 and -10
                // gives 15.
                val.DValue = (val.LValue * valueInfo.Multiplier) + valueInfo.Offset;
                val.BValue = val.LValue != 0;

                if (val.IsNAvalue)
                    valueBuffer.ContainsNAValue = true;

                AddValue(val);
            }

            // Every description reads the same byte, so the position moves only once, after the
            // loop.
            idx += 1;
        }

        private void Parse2Bytes(ref int idx, ushort id, List<ITelemetricValueInfo> valuesInfo)
        {
            var valueBuffer = CreateValueBuffer(3, idx - 1, id);

            foreach (var valueInfo in valuesInfo)
            {
                var val = new TelemetricValue();
                val.Key = new TelemetricValueInfo.IDKey(id, (ushort)valueInfo.BitsShift, (ushort)valueInfo.BitsCount);
                val.ValueType = valueInfo.ValueType;

                // The description, not the frame, decides signedness and byte order. Unsigned
                // little-endian is the default.
                long value;
                if (valueInfo.ValueType == ETelemetricValueType.Signed)
                    value = BitConverterEx.ToInt16(Buffer, idx, BitConverterEx.EByteOrder.LittleEndian);
                else if (valueInfo.ValueType == ETelemetricValueType.Signed_BE)
                    value = BitConverterEx.ToInt16(Buffer, idx, BitConverterEx.EByteOrder.BigEndian);
                else if (valueInfo.ValueType == ETelemetricValueType.Unsigned_BE)
                    value = BitConverterEx.ToUInt16(Buffer, idx, BitConverterEx.EByteOrder.BigEndian);
                else
                    value = BitConverterEx.ToUInt16(Buffer, idx, BitConverterEx.EByteOrder.LittleEndian);

                if (valueInfo.ErrorValue == ulong.MaxValue)
                    val.IsNAvalue = false;
                else
                    val.IsNAvalue = value == ((long)valueInfo.ErrorValue);

                if (valueInfo.BitsCount == 0 || valueInfo.BitsCount == 16)
                    val.LValue = value;
                else
                    val.LValue = CalcShiftLE(value >> ((valueInfo.BitsShift / 8) * 8), valueInfo.BitsShift, valueInfo.BitsCount);

                val.DValue = (val.LValue * valueInfo.Multiplier) + valueInfo.Offset;
                val.BValue = val.LValue != 0;

                if (val.IsNAvalue)
                    valueBuffer.ContainsNAValue = true;

                AddValue(val);
            }

            idx += 2;
        }

        private void Parse4Bytes(ref int idx, ushort id, List<ITelemetricValueInfo> valuesInfo)
        {
            // Five raw bytes: the ID byte plus the four data bytes.
            var valueBuffer = CreateValueBuffer(5, idx - 1, id);

            foreach (var valueInfo in valuesInfo)
            {
                var val = new TelemetricValue();
                val.Key = new TelemetricValueInfo.IDKey(id, (ushort)valueInfo.BitsShift, (ushort)valueInfo.BitsCount);
                val.ValueType = valueInfo.ValueType;

                long value;
                if (valueInfo.ValueType == ETelemetricValueType.Signed)
                    value = BitConverterEx.ToInt32(Buffer, idx, BitConverterEx.EByteOrder.LittleEndian);
                else if (valueInfo.ValueType == ETelemetricValueType.Signed_BE)
                    value = BitConverterEx.ToInt32(Buffer, idx, BitConverterEx.EByteOrder.BigEndian);
                else if (valueInfo.ValueType == ETelemetricValueType.Unsigned_BE)
                    value = BitConverterEx.ToUInt32(Buffer, idx, BitConverterEx.EByteOrder.BigEndian);
                else
                    value = BitConverterEx.ToUInt32(Buffer, idx, BitConverterEx.EByteOrder.LittleEndian);

                if (valueInfo.ErrorValue == ulong.MaxValue)
                    val.IsNAvalue = false;
                else
                    val.IsNAvalue = value == ((long)valueInfo.ErrorValue);

                if (valueInfo.BitsCount == 0 || valueInfo.BitsCount == 32)
                    val.LValue = value;
                else
                    val.LValue = CalcShiftLE(value >> ((valueInfo.BitsShift / 8) * 8), valueInfo.BitsShift, valueInfo.BitsCount);

                val.DValue = (val.LValue * valueInfo.Multiplier) + valueInfo.Offset;
                val.BValue = val.LValue != 0;

                if (val.IsNAvalue)
                    valueBuffer.ContainsNAValue = true;


                AddValue(val);
            }

            idx += 4;
        }

        private void ParseXBytes(ref int idx, ushort id, List<ITelemetricValueInfo> valuesInfo)
        {
            // The byte after the ID is the payload length. The raw buffer covers the ID, the
            // length byte and the payload, so it holds valSize + 2 bytes.
            int valSize = Buffer[idx];
            var valueBuffer = CreateValueBuffer(valSize + 2, idx - 1, id);

            byte[] vData = PrepareDataSubBuffer(id, idx + 1, valSize);
            // Null comes back for tires, whose data goes to Tires instead, and for an empty
            // payload. Only the position moves then, though the raw buffer was already stored.
            if (vData == null)
            {
                idx += (valSize + 1);
                return;
            }

            foreach (var valueInfo in valuesInfo)
            {
                var val = new TelemetricValue();
                val.Key = new TelemetricValueInfo.IDKey(id, (ushort)valueInfo.BitsShift, (ushort)valueInfo.BitsCount);
                val.ValueType = valueInfo.ValueType;

                if (valueInfo.ValueType == ETelemetricValueType.VarChar)
                {
                    // Text uses the whole sub-buffer and ignores the shift and count.
                    val.SValue = GetVarchar(vData);
                    AddValue(val);
                    continue;
                }
                else if (valueInfo.BitsShift + valueInfo.BitsCount > (vData.Length * 8))
                    continue;

                // Signedness comes from Signed or Signed_BE. Little-endian applies unless the type
                // is one of the _BE kinds.
                long l = GetValue(vData,
                                valueInfo.BitsShift,
                                valueInfo.BitsCount,
                                (valueInfo.ValueType == ETelemetricValueType.Signed) || valueInfo.ValueType == ETelemetricValueType.Signed_BE,
                                (valueInfo.ValueType != ETelemetricValueType.Signed_BE) && (valueInfo.ValueType != ETelemetricValueType.Unsigned_BE));

                // long.MaxValue is GetValue's marker for a field too wide to read as a number. It
                // then becomes raw bytes when it covers the whole buffer or is byte-aligned. For
                // example, shift 16 and count 80 on 12 bytes gives a 10-byte slice from index 2.
                if (l == long.MaxValue)
                {
                    if (valueInfo.BitsShift == 0 && valueInfo.BitsCount == (vData.Length * 8))
                    {
                        val.Hex = vData;
                        AddValue(val);
                        continue;
                    }
                    else
                    {
                        if (valueInfo.BitsShift % 8 == 0 && valueInfo.BitsCount % 8 == 0) // tylko dokładnie całe bajty
                        {
                            val.Hex = new byte[valueInfo.BitsCount / 8];
                            Array.Copy(vData, valueInfo.BitsShift / 8, val.Hex, 0, val.Hex.Length);
                            AddValue(val);
                            continue;
                        }
                        else
                        {
                            // This path adds the entry and then falls through, so the code below
                            // overwrites the same key with l.
                            val.LValue = long.MaxValue;
                            AddValue(val);
                        }
                    }
                }

                if (valueInfo.ErrorValue == ulong.MaxValue)
                    val.IsNAvalue = false;
                else
                    val.IsNAvalue = l == ((long)valueInfo.ErrorValue);

                val.LValue = l;
                val.DValue = val.LValue * valueInfo.Multiplier + valueInfo.Offset;
                val.BValue = val.LValue != 0;

                if (val.IsNAvalue)
                    valueBuffer.ContainsNAValue = true;

                AddValue(val);
            }

            idx += (valSize + 1);
        }

        private byte[] PrepareDataSubBuffer(ushort id, int dataStartIndex, int dataLength)
        {
            // The iButton and tire IDs are checked before the empty-length test, so they are
            // handled even with zero length.
            if (id == 0xC1) { return PrepareIButtonsBuffer(dataStartIndex, dataLength); }
            else if (id == 0xE8) { return PrepareTires(dataStartIndex, dataLength); }
            else if (dataLength == 0) { return null; }
            else if (id >= 0xD3 && id <= 0xDC) { return PrepareBTBuffer(dataStartIndex, dataLength); }
            else
            {
                byte[] b = new byte[dataLength];
                Array.Copy(Buffer, dataStartIndex, b, 0, dataLength);
                return b;
            }
        }

        private byte[] PrepareTires(int dataStartIndex, int dataLength)
        {
            // Entries are 3 bytes each: index, pressure, temperature. A trailing part shorter than
            // 3 bytes is ignored. Bytes 01 19 41 give tire 1, pressure 25*4 = 100 and temperature
            // 65-40 = 25, and 0xFF in a field gives null.
            for (int i = 0; i < dataLength - 2; i += 3)
            {
                var tireInfo = new TireInfo()
                {
                    Index = Buffer[dataStartIndex + i],
                    Pressure = (Buffer[dataStartIndex + i + 1] != 0xff) ? ((double?)(Buffer[dataStartIndex + i + 1] * 4)) : null,
                    Temperature = (Buffer[dataStartIndex + i + 2] != 0xff) ? ((double?)(Buffer[dataStartIndex + i + 2] - 40)) : null
                };

                // If a tire index repeats, the first entry is kept.
                if (!Tires.ContainsKey(tireInfo.Index)) Tires.Add(tireInfo.Index, tireInfo);
            }

            return null;
        }

        private byte[] PrepareIButtonsBuffer(int dataStartIndex, int dataLength)
        {
            // The output is always 32 bytes, four 8-byte slots. Longer input is cut to that size
            // and the slots after the copied data are filled with the bytes of 0L.
            if (dataLength > 4 * 8) dataLength = 4 * 8;

            byte[] b = new byte[4 * 8]; // 4 IB

            if (dataLength > 0) Array.Copy(Buffer, dataStartIndex, b, 0, dataLength);
            byte[] noID = BitConverterEx.GetBytes(0L, BitConverterEx.EByteOrder.BigEndian);
            for (int i = dataLength; i < 4 * 8; i += 8) Array.Copy(noID, 0, b, i, 8);

            return b;
        }

        private byte[] PrepareBTBuffer(int dataStartIndex, int dataLength)
        {
            // The first two input bytes are copied as a header. Output bytes 2 to 12 start as
            // 0xFF, and each flag bit in b[0] pulls the next input bytes into a fixed place: bit 0
            // one byte to 2, bit 1 two to 3, bit 2 one to 5, bit 3 two to 6, bit 5 two to 8, bit 6
            // one to 10, bit 7 two to 11. Bit 4 is not checked.
            byte[] b = new byte[13];

            for (int j = 2; j < 13; j++)
                b[j] = 0xFF;

            int i = 0;

            // With fewer than two input bytes b[0] stays zero, so no flagged field is copied and
            // the result is the header of zeros followed by 0xFF.
            if ((i + 2) <= dataLength)
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 0, 2);
                i += 2;
            }

            // Optional fields are packed one after another in the input, so i only advances for
            // the fields that are present and short enough. Flags 0x03 with five input bytes fill
            // b[2] and b[3..4].
            if ((i + 1) <= dataLength && ((b[0] & 1) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 2, 1);
                i += 1;
            }

            if ((i + 2) <= dataLength && ((b[0] & 2) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 3, 2);
                i += 2;
            }

            if ((i + 1) <= dataLength && ((b[0] & 4) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 5, 1);
                i += 1;
            }

            if ((i + 2) <= dataLength && ((b[0] & 8) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 6, 2);
                i += 2;
            }

            if ((i + 2) <= dataLength && ((b[0] & 32) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 8, 2);
                i += 2;
            }

            if ((i + 1) <= dataLength && ((b[0] & 64) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 10, 1);
                i += 1;
            }

            if ((i + 2) <= dataLength && ((b[0] & 128) > 0))
            {
                Array.Copy(Buffer, dataStartIndex + i, b, 11, 2);
            }

            return b;
        }

        private TelemetricValueBuffer CreateValueBuffer(int size, int startIndex, ushort id)
        {
            // Virtual frames get a detached buffer that is not stored, so their raw bytes are not
            // kept and N/A flags set on it go nowhere.
            if (this.FrameType == EITekV2FrameType.RequestTelemetryRecordVirtual)
                return new TelemetricValueBuffer();

            var valueBuffer = new TelemetricValueBuffer();

            valueBuffer.ID = id;
            valueBuffer.Buffer = new byte[size];
            Array.Copy(Buffer, startIndex, valueBuffer.Buffer, 0, size);

            // Dictionary.Add throws ArgumentException if the same ID appears twice in one frame.
            TelemetricValueBuffers.Add(valueBuffer.ID, valueBuffer);

            return valueBuffer;
        }

        /// <summary>
        /// Przesunięcie bitowe liczby (Little Endian)
        /// </summary>
        /// <param name="value">liczba do przesunięcia</param>
        /// <param name="shift">o ile przesunąć</param>
        /// <param name="bitCount"></param>
        /// <returns></returns>
        private long CalcShiftLE(long value, int shift, int bitCount)
        {
            // Only the bit offset within a byte is applied; callers must remove whole bytes of the
            // shift first. Count 4 gives mask 0xF. With count 0, C# reduces the shift to 64 & 63 =
            // 0, giving an all-ones mask.
            shift %= 8;
            var mask = (long)(ulong.MaxValue >> (64 - bitCount));
            return (value >> shift) & mask;
        }

        private long CalcShiftBE(long value, int shift, int bitCount)
        {
            // Used on bytes gathered most significant first. Shift 3 with count 4 in one byte
            // shifts right by 8 - (4 + 3) = 1, then masks to 4 bits.
            shift %= 8;
            var mask = (long)(ulong.MaxValue >> (64 - bitCount));
            return (value >> (8 - ((bitCount % 8) + shift))) & mask;
        }

        private ulong CalcShiftLE(ulong value, int shift, int bitCount)
        {
            var mask = ulong.MaxValue >> (64 - bitCount);
            return (value >> shift) & mask;
        }

        private void AddValue(TelemetricValue value)
        {
            // The indexer overwrites, so a repeated key keeps the last value.
            TelemetricValues[value.Key] = value;
        }

        private string GetVarchar(byte[] vData)
        {
            // A single zero byte reads as "-". Anything else is decoded as UTF-8 in full,
            // including any zero bytes.
            if (vData.Length == 1 && vData[0] == 0) return "-";
            else return Encoding.UTF8.GetString(vData, 0, vData.Length);
        }

        private long GetValue(byte[] vData, int bitShift, int bitCount, bool signedValue, bool littleEndian)
        {
            // long.MaxValue signals a field that cannot be read as a number: more than 64 bits, or
            // an unaligned field over 56 bits that would span more than eight bytes.
            if (bitCount > 64)
                return long.MaxValue;

            if ((bitShift % 8) != 0 && bitCount > 64 - 8)
                return long.MaxValue;

            var byteOrder = littleEndian ? BitConverterEx.EByteOrder.LittleEndian : BitConverterEx.EByteOrder.BigEndian;

            // Signed fields of exactly 8, 16, 32 or 64 bits are read from byte bitShift/8 and
            // ignore any sub-byte offset. Signed fields of other widths are returned without sign
            // extension.
            if (signedValue && bitCount == 64)
                return BitConverterEx.ToInt64(vData, bitShift / 8, byteOrder);

            if (signedValue && bitCount == 32)
                return BitConverterEx.ToInt32(vData, bitShift / 8, byteOrder);

            if (signedValue && bitCount == 16)
                return BitConverterEx.ToInt16(vData, bitShift / 8, byteOrder);

            if (signedValue && bitCount == 8)
                return vData[bitShift / 8] <= 127 ? vData[bitShift / 8] : vData[bitShift / 8] - 256;

            long ll = 0;
            if (littleEndian)
            {
                // Bytes are gathered from the highest one touched down to the lowest, so the
                // lowest byte lands in the low bits. For shift 4 and count 12 this reads byte 1,
                // then byte 0, and CalcShiftLE then shifts by 4 and masks 12 bits.
                for (int i = bitShift + bitCount; i > bitShift; i -= 8) ll = (ll << 8) + vData[i / 8 - ((i % 8 == 0) ? 1 : 0)];
                return CalcShiftLE(ll, bitShift, bitCount);
            }
            else
            {
                // Big-endian gathers from the first byte touched upward, then CalcShiftBE aligns
                // the field from the top.
                for (int i = bitShift; i < (bitShift + bitCount); i += 8) ll = (ll << 8) + vData[i / 8];
                return CalcShiftBE(ll, bitShift, bitCount);
            }
        }

        #endregion

        protected override DateTime GetRecordTime() { return this.Timestamp; }

        #region access to PV

        public TelemetricValue GetValue(ushort id, ushort bitsShift, ushort bitsCount)
        {
            return GetValue(new TelemetricValueInfo.IDKey(id, bitsShift, bitsCount));
        }

        public TelemetricValue GetValue(TelemetricValueInfo.IDKey key)
        {
            TelemetricValue val;
            // Returns null when the key was not parsed; SetGPS and SetEco check for it.
            if (!TelemetricValues.TryGetValue(key, out val))
                return null;
            return val;
        }

        public List<TelemetricValue> GetValues()
        {
            // Returns a new list each call, holding the same value objects.
            return TelemetricValues.Values.ToList();
        }

        public List<TelemetricValueBuffer> GetValueBuffers()
        {
            return TelemetricValueBuffers.Values.ToList();
        }

        public bool IsVirtualValue(ushort id)
        {
            return VirtualValuesIDs.Contains(id);
        }
        #endregion
    }

}
