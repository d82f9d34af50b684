/*
 * Holds one telemetry record. It is filled either from a binary device frame or from a
 * comma-separated CAN string, then written to and read back from a fixed binary layout. For a
 * binary frame the caller sets the order: ParseTimeAndPriority, ParseGPS and ParseIO each read the
 * same buffer at a shared index passed by ref, and each moves that index past what it consumed, so
 * they must be called in frame order. ParseIO passes every decoded IO element to ParseIOProperty,
 * which maps known ids onto fields and ignores the rest. Serialize and Deserialize use one shared
 * field order and store an absent value as its type's MaxValue, or as 2 for flags.
 */
using System;
using System.IO;
using System.Globalization;

namespace Torlafen.SharedObj.Teltonica
{
    /// <summary>
    /// Teltonica data record
    /// </summary>
    public class TelRecord
    {
        /// <summary>
        /// Set from the byte that follows the timestamp in the frame, or restored by Deserialize.
        /// It stays 0 for records built only through ParseCan.
        /// </summary>
        private byte mPriority;
        //Main params
        private DateTime mCreateTime;
        /// <summary>
        /// Device clock time. ParseTimeAndPriority builds it as UTC from epoch milliseconds, and
        /// ParseCan takes it from its caller as given.
        /// </summary>
        private DateTime mRTCDate;
        private double? mLongitude = null;
        private double? mLatitude = null;
        private float? mAltitude = null;
        private float? mDirection = null;
        private byte? mSatelitesCount = null;
        private UInt16? mSpeedGPS = null;

        /// <summary>
        /// Null means the device did not report that input. ParseIOProperty fills the slots from
        /// ids 1 to 4, in that order.
        /// </summary>
        private bool?[] mIn = new bool?[4];
        /// <summary>
        /// ParseIOProperty sets only slots 0 and 1, from ids 179 and 180. Slots 2 and 3 stay null
        /// unless Deserialize restores them.
        /// </summary>
        private bool?[] mOut = new bool?[4];
        private UInt16? mSpeedVeh = null;
        private float? mVoltage = null;
        private float? mBatteryVoltage = null;
        private float? mBatteryChargeCurrent = null;
        private bool? mGPSPower = null;
        /// <summary>
        /// Holds degrees as the raw signed value divided by 10. Slots 0 to 3 come from ids 70, 72,
        /// 73 and 74; there is no slot for id 71.
        /// </summary>
        private float?[] mTemperature = new float?[4];
        private UInt16?[] mAnalog = new UInt16?[4];
        /// <summary>
        /// ParseIOProperty fills slots 0 to 9 from ids 145 to 154. ParseCan can fill all 20 slots.
        /// Serialize and Deserialize always handle exactly 20.
        /// </summary>
        private Int64?[] mCan = new Int64?[20];
        private float? mVirtualOdometer = null;
        private bool? mMovement = null;
        private UInt32? mGSMOperatorCode = null;
        private byte? mGSMLevel = null;
        private Int32? mAccelerometer = null;
        private Int32? mAccelX = null;
        private Int32? mAccelY = null;
        private Int32? mAccelZ = null;
        private Int64? mRFID = null;
        private UInt32? mRCSProbe = null;
        private Int32? mRCSTemperature = null;

        /// <summary>
        /// Written first by Serialize and checked first by Deserialize, which rejects a stream that
        /// does not start with it.
        /// </summary>
        public static readonly uint TRMarker = 1235669563u;

        /// <summary>
        /// Constructor, receives creation time
        /// </summary>
        /// <param name="creationTime">UTC</param>
        public TelRecord(DateTime creationTime)
        {
            // The RTC date and every sensor field stay at their defaults until a Parse method or
            // Deserialize sets them.
            mCreateTime = creationTime;
        }

        /// <summary>
        /// Parse RTC date and Priority
        /// </summary>
        public void ParseTimeAndPriority(byte[] buff, ref int index)
        {
            // Start of a timing sample. The elapsed time is added to a static total on TelFrameMgr
            // at the end of the method.
            var sTime = DateTime.UtcNow;
            // Needs 8 timestamp bytes plus 1 priority byte. The check throws before any field is
            // changed if the buffer is too short.
            EnsureAvailable(buff, index, 8 + 1);
            // Assembles a big-endian 64-bit value from 8 bytes, with the first byte most
            // significant. Each byte is multiplied by a long constant, so the sum does not
            // overflow int. For example, bytes 00 00 01 00 00 00 00 00 give 0x10000000000 =
            // 1099511627776.
            Int64 rtcDate = buff[index] * 0x100000000000000 + buff[index + 1] * 0x1000000000000 + buff[index + 2] * 0x10000000000 + buff[index + 3] * 0x100000000 + buff[index + 4] * 0x1000000L + buff[index + 5] * 0x10000 + buff[index + 6] * 0x100 + buff[index + 7];

            mRTCDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);      // UTC based!!!
            // The raw value is in milliseconds. Integer division drops the sub-second part, so
            // 1500 ms gives 1 second past the epoch.
            mRTCDate = mRTCDate.Add(TimeSpan.FromSeconds(rtcDate / 1000));
            mPriority = buff[index + 8];
            // Moves the shared index past the 9 bytes read, so ParseGPS starts at the GPS block.
            index += 8 + 1;
            var curTime = DateTime.UtcNow;
            TelFrameMgr.TMParseTimeAndPriority = TelFrameMgr.TMParseTimeAndPriority + (curTime - sTime);
        }

        /// <summary>
        /// Parse GPS data
        /// </summary>
        public void ParseGPS(byte[] buff, ref int index)
        {
            var sTime = DateTime.UtcNow;
            // The GPS block is 15 bytes: two 4-byte coordinates, then 2 bytes each of altitude and
            // direction, 1 byte of satellite count, and 2 bytes of speed.
            EnsureAvailable(buff, index, 15);
            Byte[] longBytes = new Byte[8];
            Array.Copy(buff, index, longBytes, 0, 8);
            // Reversing all 8 bytes turns both big-endian ints into little-endian order for
            // BitConverter on a little-endian host. It also swaps them, so the first int in the
            // frame ends up at offset 4 and the second at offset 0.
            Array.Reverse(longBytes);

            // Offset 0 after the reverse holds the second wire int, so latitude follows longitude
            // in the frame. Values are scaled by 1e7: a raw 250000000 becomes 25.0 degrees.
            mLatitude = BitConverter.ToInt32(longBytes, 0) / 10000000.0;
            mLongitude = BitConverter.ToInt32(longBytes, 4) / 10000000.0;
            // The cast to Int16 makes altitude signed, so bytes FF F6 give -10, not 65526.
            mAltitude = (Int16)(buff[index + 8] * 0x0100 + buff[index + 9]);
            // Unsigned 16-bit direction: bytes 01 0E give 270.
            mDirection = buff[index + 10] * 0x100 + buff[index + 11];
            mSatelitesCount = buff[index + 12];
            mSpeedGPS = (UInt16)(buff[index + 13] * 0x100 + buff[index + 14]);
            // With fewer than three satellites, the already-decoded coordinates are replaced by
            // 361. The comment marks this as the no-GPS value, and it lies outside any valid
            // degree range.
            if(mSatelitesCount < 3)
            {
                //No GPS
                mLongitude = 361;
                mLatitude = 361;
            }

            // Advances past the fixed 15-byte block even when the coordinates were overwritten.
            index += 15;

            var curTime = DateTime.UtcNow;
            TelFrameMgr.TMParseGPS = TelFrameMgr.TMParseGPS + (curTime - sTime);
        }

        /// <summary>
        /// Parse IO parameters
        /// </summary>
        public void ParseIO(byte[] buff, ref int index)
        {
            var sTime = DateTime.UtcNow;
            // Covers the event id, the total count and the count byte of the 1-byte group, which
            // are read before any loop.
            EnsureAvailable(buff, index, 3);
            //Event IO ID
            Int32 eventID = buff[index];

            //Total IO records count
            Int32 totalIORecordsCount = buff[index + 1];
            // One scratch buffer is reused by the 2-, 4- and 8-byte groups. Each group copies into
            // and reverses only its own leading bytes.
            byte[] bigBuff = new byte[8];

            //1 byte IO's
            Int32 currentPos = index + 1 + 1 + 1;
            Int32 count = buff[index + 2];
            // The trailing +1 covers the next group's count byte, read right after this loop. For
            // count 2 this needs 2*2+1 = 5 bytes.
            EnsureAvailable(buff, currentPos, (1 + 1) * count + 1);
            for (int i = 0; i < count; i++)
            {
                UInt32 id = buff[currentPos + i * 2];
                // A single byte read into Int64 is 0 to 255, so the signed and unsigned views are
                // equal in this group.
                Int64 val = buff[currentPos + 1 + i * 2];
                UInt64 uVal = (UInt64)val;
                ParseIOProperty(id, val, uVal);
            }
            //2 byte IO's
            currentPos = currentPos + (1 + 1) * count;
            count = buff[currentPos];
            currentPos = currentPos + 1;
            EnsureAvailable(buff, currentPos, (1 + 2) * count + 1);
            for (int i = 0; i < count; i++)
            {
                UInt32 id = buff[currentPos + i * 3];
                Array.Copy(buff, currentPos + 1 + i * 3, bigBuff, 0, 2);
                Array.Reverse(bigBuff, 0, 2);
                // The same two bytes are read signed and unsigned, and ParseIOProperty chooses per
                // id. Bytes FF FE give val -2 and uVal 65534.
                Int64 val = BitConverter.ToInt16(bigBuff, 0);
                UInt64 uVal = BitConverter.ToUInt16(bigBuff, 0);
                ParseIOProperty(id, val, uVal);
            }
            //4 byte IO's
            currentPos = currentPos + (1 + 2) * count;
            count = buff[currentPos];
            currentPos = currentPos + 1;
            EnsureAvailable(buff, currentPos, (1 + 4) * count + 1);
            for (int i = 0; i < count; i++)
            {
                UInt32 id = buff[currentPos + i * 5];
                Array.Copy(buff, currentPos + 1 + i * 5, bigBuff, 0, 4);
                Array.Reverse(bigBuff, 0, 4);
                // A 4-byte value FF FF FF FF gives val -1 and uVal 4294967295.
                Int64 val = BitConverter.ToInt32(bigBuff, 0);
                UInt64 uVal = BitConverter.ToUInt32(bigBuff, 0);
                ParseIOProperty(id, val, uVal);
            }
            //8 byte IO's
            currentPos = currentPos + (1 + 4) * count;
            count = buff[currentPos];
            currentPos = currentPos + 1;
            // The last group has no +1, because nothing more is read by this method after it.
            EnsureAvailable(buff, currentPos, (1 + 8) * count);
            for (int i = 0; i < count; i++)
            {
                UInt32 id = buff[currentPos + i * 9];
                Array.Copy(buff, currentPos + 1 + i * 9, bigBuff, 0, 8);
                Array.Reverse(bigBuff, 0, 8);
                // For 8-byte values the two views differ only when the top bit is set. They are
                // passed as Int64 and UInt64 without any narrowing.
                Int64 val = BitConverter.ToInt64(bigBuff, 0);
                UInt64 uVal = BitConverter.ToUInt64(bigBuff, 0);
                ParseIOProperty(id, val, uVal);
            }
            //Set current position to end of IO data
            index = currentPos + (1 + 8) * count;

            var curTime = DateTime.UtcNow;
            TelFrameMgr.TMParseIO = TelFrameMgr.TMParseIO + (curTime - sTime);
        }

        /// <summary>
        /// Throws when pos + length would run past the array end. Writing the check as pos &gt;
        /// Length - length avoids the int overflow that pos + length could cause for large values.
        /// </summary>
        private static void EnsureAvailable(byte[] buff, int pos, int length)
        {
            if (pos < 0 || length < 0 || pos > buff.Length - length)
                throw new ArgumentOutOfRangeException("index", "Record data exceeds buffer length");
        }
        /// <summary>
        /// Parse IO property
        /// </summary>
        public void ParseIOProperty(UInt32 id, Int64 val, UInt64 uVal)
        {
            // Ids not listed are ignored. A repeated id overwrites the earlier value, so the last
            // occurrence in the frame wins.
            switch (id)
            {
                case 179:
                    // For flags only val is tested, so any positive value means on. A negative val
                    // from a wide group counts as off.
                    mOut[0] = val > 0;
                    break;
                case 180:
                    mOut[1] = val > 0;
                    break;
                case 1:
                    mIn[0] = val > 0;
                    break;
                case 2:
                    mIn[1] = val > 0;
                    break;
                case 3:
                    mIn[2] = val > 0;
                    break;
                case 4:
                    mIn[3] = val > 0;
                    break;
                case 24:
                    mSpeedVeh = (UInt16)uVal;
                    break;
                case 66:
                    // Millivolts to volts: 12450 becomes 12.45. Uses the unsigned view, so a
                    // 2-byte FF FF gives 65.535, not a negative value.
                    mVoltage = (float)uVal / 1000;
                    break;
                case 199:
                    // Divides by 1000, so 15300 becomes 15.3.
                    mVirtualOdometer = (float)uVal / 1000.0f;
                    break;
                case 240:
                    mMovement = val > 0;
                    break;
                case 241:
                    mGSMOperatorCode = (uint)uVal;
                    break;
                case 67:
                    mBatteryVoltage = (float)uVal / 1000;
                    break;
                case 68:
                    mBatteryChargeCurrent = (float)uVal / 1000;
                    break;
                case 69:
                    mGPSPower = uVal > 0;
                    break;
                case 70:
                    // Uses the signed view, so a 2-byte value of FF E7 (-25) becomes -2.5.
                    mTemperature[0] = val / 10.0f;
                    break;
                case 72:
                    mTemperature[1] = val / 10.0f;
                    break;
                case 73:
                    mTemperature[2] = val / 10.0f;
                    break;
                case 74:
                    mTemperature[3] = val / 10.0f;
                    break;
                case 21:
                    // Casting to byte keeps only the low 8 bits of the unsigned value.
                    mGSMLevel = (byte)uVal;
                    break;
                case 9:
                    mAnalog[0] = (UInt16)uVal;
                    break;
                case 10:
                    mAnalog[1] = (UInt16)uVal;
                    break;
                case 11:
                    mAnalog[2] = (UInt16)uVal;
                    break;
                case 19:
                    mAnalog[3] = (UInt16)uVal;
                    break;
                case 23:
                    mAccelerometer = (Int32)val;
                    break;
                case 145:
                    // The unsigned view cast back to Int64 gives the same bit pattern as val, so
                    // 8-byte values above Int64.MaxValue come out negative.
                    mCan[0] = (Int64)uVal;
                    break;
                case 146:
                    mCan[1] = (Int64)uVal;
                    break;
                case 147:
                    mCan[2] = (Int64)uVal;
                    break;
                case 148:
                    mCan[3] = (Int64)uVal;
                    break;
                case 149:
                    mCan[4] = (Int64)uVal;
                    break;
                case 150:
                    mCan[5] = (Int64)uVal;
                    break;
                case 151:
                    mCan[6] = (Int64)uVal;
                    break;
                case 152:
                    mCan[7] = (Int64)uVal;
                    break;
                case 153:
                    mCan[8] = (Int64)uVal;
                    break;
                case 154:
                    mCan[9] = (Int64)uVal;
                    break;
                case 242:
                    mAccelX = (Int32)val;
                    break;
                case 243:
                    mAccelY = (Int32)val;
                    break;
                case 244:
                    mAccelZ = (Int32)val;
                    break;
                case 78:
                    mRFID = (Int64)uVal;
                    break;
                case 200:
                    mRCSProbe = (UInt32)uVal;
                    break;
                case 201:
                    // Treats the low byte as signed: 100 stays 100 and 200 becomes 200 - 256 =
                    // -56.
                    mRCSTemperature = uVal <= 127 ? (int)uVal: (int)uVal - 256;
                    break;
            }
        }

        /// <summary>
        /// Parse CAN values from Trimble string
        /// 0.028,0.028,0.042,0.042,0.028,0.028,0.042,0.028,25.512,0.000,0.000,8.000,42.250,0.000,0.000,0.000,-0.754,-0.500,0.250,-0.500
        /// </summary>
        public void ParseCan(DateTime time, string str)
        {
            var sTime = DateTime.UtcNow;
            // A CAN string carries no timestamp of its own, so the caller's time is stored as the
            // RTC date unchanged.
            mRTCDate = time;

            var values = str.Split(',');
            // A fixed en-US format makes '.' the decimal separator whatever the thread culture.
            // Commas are already consumed by the split.
            var provider = new CultureInfo("en-US", false).NumberFormat;
            // Extra values beyond 20 are ignored. With fewer values, the remaining slots keep
            // whatever they held before.
            int canCount = Math.Min(values.Length, this.mCan.Length);
            for (int i = 0; i < canCount; i++)
            {
                double val;
                if (double.TryParse(
                    values[i],
                    NumberStyles.Any,
                    provider,
                    out val))
                {
                    // Stored as thousandths, truncated toward zero: "25.512" gives 25512, "-0.754"
                    // gives -754, and 0.0289 gives 28.
                    this.mCan[i] = (Int64)Math.Truncate(val * 1000);
                }
                else
                {
                    // A value that does not parse, including an empty field between two commas, is
                    // stored as 0 and not as null.
                    this.mCan[i] = 0;
                }
            }

            var curTime = DateTime.UtcNow;
            TelFrameMgr.TMParseCan = TelFrameMgr.TMParseCan + (curTime - sTime);
        }

        /// <summary>
        /// Serialize the frame
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            //Marker
            wr.Write(TelRecord.TRMarker);
            //Priority
            wr.Write(this.mPriority);
            //Creation
            wr.Write(this.mCreateTime.Ticks);
            //RTC
            wr.Write(this.mRTCDate.Ticks);

            // Each nullable value is written as its value, or as its type's MaxValue when absent.
            // A record written this way takes 255 bytes: 63 for the header and scalars, 4 times 8
            // for the port loop and 20 times 8 for CAN.
            if (this.mLongitude.HasValue)
                wr.Write(this.mLongitude.Value);
            else
                wr.Write(Double.MaxValue);

            if (this.mLatitude.HasValue)
                wr.Write(this.mLatitude.Value);
            else
                wr.Write(Double.MaxValue);

            if (this.mAltitude.HasValue)
                wr.Write(this.mAltitude.Value);
            else
                wr.Write(Single.MaxValue);

            if (this.mDirection.HasValue)
                wr.Write(this.mDirection.Value);
            else
                wr.Write(Single.MaxValue);

            if (this.mSatelitesCount.HasValue)
                wr.Write(this.mSatelitesCount.Value);
            else
                wr.Write(Byte.MaxValue);

            if (this.mSpeedGPS.HasValue)
                wr.Write(this.mSpeedGPS.Value);
            else
                wr.Write(UInt16.MaxValue);

            if (this.mSpeedVeh.HasValue)
                wr.Write(this.mSpeedVeh.Value);
            else
                wr.Write(UInt16.MaxValue);

            if (this.mVoltage.HasValue)
                wr.Write(this.mVoltage.Value);
            else
                wr.Write(Single.MaxValue);

            if (this.mBatteryVoltage.HasValue)
                wr.Write(this.mBatteryVoltage.Value);
            else
                wr.Write(Single.MaxValue);

            if (this.mBatteryChargeCurrent.HasValue)
                wr.Write(this.mBatteryChargeCurrent.Value);
            else
                wr.Write(Single.MaxValue);

            // Flags use one byte: 1 true, 0 false, 2 absent.
            if (mGPSPower.HasValue)
                wr.Write(mGPSPower.Value == true ? (byte) 1 : (byte) 0);
            else
                wr.Write((byte)2); //Def have no value

            // Per index, the order is input, output, temperature, analog. Deserialize reads in the
            // same interleaved order, so both loops must change together.
            for (int i = 0; i < 4; i++)
            {
                if (this.mIn[i].HasValue)
                    wr.Write(this.mIn[i].Value == true ? (byte)1 : (byte)0);
                else
                    wr.Write((byte)2); //Def have no value

                if (this.mOut[i].HasValue)
                    wr.Write(this.mOut[i].Value == true ? (byte)1 : (byte)0);
                else
                    wr.Write((byte)2); //Def have no value

                if (this.mTemperature[i].HasValue)
                    wr.Write(this.mTemperature[i].Value);
                else
                    wr.Write(Single.MaxValue);

                if (this.mAnalog[i].HasValue)
                    wr.Write(this.mAnalog[i].Value);
                else
                    wr.Write(UInt16.MaxValue);
            }

            // All 20 CAN slots are written, whether they were filled or not.
            for (int i = 0; i < 20; i++)
            {
                if (this.mCan[i].HasValue)
                    wr.Write(this.mCan[i].Value);
                else
                    wr.Write(Int64.MaxValue);
            }
        }

        /// <summary>
        /// Read frame
        /// </summary>
        /// <returns>True - OK , False - error</returns>
        public bool Deserialize(BinaryReader rd)
        {
            // Reads 4 bytes even on a mismatch, so a false return leaves the stream already
            // advanced.
            UInt32 marker = rd.ReadUInt32();
            if (marker != TelRecord.TRMarker)
                return false;

            this.mPriority = rd.ReadByte();
            // Times are rebuilt from ticks alone, so their Kind comes back as Unspecified even
            // though they were stored as UTC.
            this.mCreateTime = new DateTime(rd.ReadInt64());
            this.mRTCDate = new DateTime(rd.ReadInt64());

            mLongitude = rd.ReadDouble();
            // A stored MaxValue maps back to null. A real reading equal to MaxValue would
            // therefore also come back as null.
            if (mLongitude == Double.MaxValue) mLongitude = null;
            mLatitude = rd.ReadDouble();
            if (mLatitude == Double.MaxValue) mLatitude = null;
            mAltitude = rd.ReadSingle();
            if (mAltitude == Single.MaxValue) mAltitude = null;
            mDirection = rd.ReadSingle();
            if (mDirection == Single.MaxValue) mDirection = null;
            mSatelitesCount = rd.ReadByte();
            if (mSatelitesCount == Byte.MaxValue) mSatelitesCount = null;
            mSpeedGPS = rd.ReadUInt16();
            if (mSpeedGPS == UInt16.MaxValue) mSpeedGPS = null;
            mSpeedVeh = rd.ReadUInt16();
            if (mSpeedVeh == UInt16.MaxValue) mSpeedVeh = null;

            mVoltage = rd.ReadSingle();
            if (mVoltage == Single.MaxValue) mVoltage = null;
            mBatteryVoltage = rd.ReadSingle();
            if (mBatteryVoltage == Single.MaxValue) mBatteryVoltage = null;
            mBatteryChargeCurrent = rd.ReadSingle();
            if (mBatteryChargeCurrent == Single.MaxValue) mBatteryChargeCurrent = null;

            byte gpsPOwer = (byte)rd.ReadByte();
            // Any byte other than 0 or 1 is treated as absent, not only 2.
            this.mGPSPower = gpsPOwer == 1 ? (bool?)true : (gpsPOwer == 0 ? (bool?)false : null);

            // Fields that Serialize does not write keep their current values, such as odometer,
            // movement, GSM, acceleration, RFID and the RCS values.
            for (int i = 0; i < 4; i++)
            {
                byte valIn = (byte)rd.ReadByte();
                this.mIn[i] = valIn == 1 ? (bool?)true : (valIn == 0 ? (bool?)false : null);

                byte valOut = (byte)rd.ReadByte();
                this.mOut[i] = valOut == 1 ? (bool?)true : (valOut == 0 ? (bool?)false : null);

                mTemperature[i] = rd.ReadSingle();
                if (mTemperature[i] == Single.MaxValue) mTemperature[i] = null;

                mAnalog[i] = rd.ReadUInt16();
                if (mAnalog[i] == UInt16.MaxValue) mAnalog[i] = null;
            }

            // A stream shorter than the 255-byte layout throws EndOfStreamException from
            // BinaryReader instead of returning false.
            for (int i = 0; i < 20; i++)
            {
                mCan[i] = rd.ReadInt64();
                if (mCan[i] == Int64.MaxValue) mCan[i] = null;
            }

            // True only means the marker matched and every field was read. The values themselves
            // are not range-checked.
            return true;
        }

        /// <summary>
        /// Priority
        /// </summary>
        public byte Priority { get { return this.mPriority; } }
        /// <summary>
        /// Creation time UTC
        /// </summary>
        public DateTime CreateTime { get { return this.mCreateTime; } }
        /// <summary>
        /// RTC time UTC
        /// </summary>
        public DateTime RTCDate { get { return mRTCDate; } }
        /// <summary>
        /// Longitude
        /// </summary>
        public double? Longitude { get { return this.mLongitude; } }
        /// <summary>
        /// Latitude
        /// </summary>
        public double? Latitude { get { return this.mLatitude; } }
        /// <summary>
        /// Altitude above see level
        /// </summary>
        public float? Altitude { get { return this.mAltitude; } }
        /// <summary>
        /// Direction in degrees
        /// </summary>
        public float? Direction { get { return this.mDirection; } }
        /// <summary>
        /// Visible satelites count
        /// </summary>
        public byte? SatelitesCount { get { return this.mSatelitesCount; } }
        /// <summary>
        /// Speed over ground measured by GPS
        /// </summary>
        public UInt16? SpeedGPS { get { return this.mSpeedGPS; } }
        /// <summary>
        /// Input ports
        /// </summary>
        public bool?[] In { get { return this.mIn; } }
        /// <summary>
        /// Output ports
        /// </summary>
        public bool?[] Out { get { return this.mOut; } }
        /// <summary>
        /// Spped of the vehicle
        /// </summary>
        public UInt16? SpeedVeh { get { return mSpeedVeh; } }
        /// <summary>
        /// Power voltage on the Moxy box
        /// </summary>
        public float? Voltage { get { return this.mVoltage; } }
        /// <summary>
        /// Battery voltage
        /// </summary>
        public float? BatteryVoltage { get { return this.mBatteryVoltage; } }
        /// <summary>
        /// Battery charge current
        /// </summary>
        public float? BatteryChargeCurrent { get { return this.mBatteryChargeCurrent; } }
        /// <summary>
        /// GPS Power on/off
        /// </summary>
        public bool? GPSPower { get { return mGPSPower; } }
        /// <summary>
        /// Temperature
        /// </summary>
        public float?[] Temperature { get { return this.mTemperature; } }
        /// <summary>
        /// Analog inputs
        /// </summary>
        public UInt16?[] Analog { get { return this.mAnalog; } }
        /// <summary>
        /// CAN data
        /// </summary>
        public Int64?[] Can { get { return this.mCan; } }
        /// <summary>
        /// Virtual Odometer in kilometers
        /// </summary>
        public float? VirtualOdometer { get { return this.mVirtualOdometer; } }
        /// <summary>
        /// Movement
        /// </summary>
        public bool? Movement { get { return this.mMovement; } }
        /// <summary>
        /// GSM Operator code
        /// </summary>
        public UInt32? GSMOperatorCode { get { return this.mGSMOperatorCode; } }
        /// <summary>
        /// GSM Level
        /// </summary>
        public byte? GSMLevel { get { return this.mGSMLevel; } }
        /// <summary>
        /// Accelerometer data
        /// </summary>
        public Int32? Accelerometer { get { return this.mAccelerometer; } }
        /// <summary>
        /// Acceleration on axis X
        /// </summary>
        public Int32? AccelerationX { get { return this.mAccelX; } }
        /// <summary>
        /// Acceleration on axis Y
        /// </summary>
        public Int32? AccelerationY { get { return this.mAccelY; } }
        /// <summary>
        /// Acceleration on axis Z
        /// </summary>
        public Int32? AccelerationZ { get { return this.mAccelZ; } }
        /// <summary>
        /// RFID value
        /// </summary>
        public Int64? RFID { get { return this.mRFID; } }

        /// <summary>
        /// Radiometer Probe value
        /// </summary>
        public UInt32? RCSProbe { get { return this.mRCSProbe; } }

        /// <summary>
        /// Radiometer Probe Temperature value
        /// </summary>
        public Int32? RCSTemperature { get { return this.mRCSTemperature; } }
    }
}
