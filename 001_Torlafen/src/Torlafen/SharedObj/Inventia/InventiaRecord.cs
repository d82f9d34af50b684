/*
 * Decodes one Inventia device record from a byte buffer into an InventiaRecord, and holds an IPv4
 * address as a 32-bit number. An InventiaRecord starts with default values. Parse then reads only
 * the field blocks that its register range covers, moving a cursor through the buffer, and records
 * where the record started and how many bytes it used. CompareTo orders records by RTC date, then
 * by event number. IP4Data prints its value as a dotted quad, most significant byte first.
 */
using System;

namespace Torlafen.SharedObj.Inventia
{
    [Serializable]
    public class IP4Data
    {
        /// <summary>
        /// Holds the address as one 32-bit number; ToString treats its top byte as the first octet.
        /// </summary>
        private uint mValue;

        public IP4Data()
        {
            mValue = 0;
        }

        public override string ToString()
        {
            // The uint is cast to int before shifting, so values above 0x7FFFFFFF shift in sign
            // bits; the & 0xFF mask drops them. For example, 0xC0A80101 still gives 192.168.1.1.
            int v1 = ((int)mValue >> 24) & 0xFF;
            int v2 = ((int)mValue >> 16) & 0xFF;
            int v3 = ((int)mValue >> 8) & 0xFF;
            int v4 = ((int)mValue >> 0) & 0xFF;
            return string.Format("{0}.{1}.{2}.{3}", v1, v2, v3, v4);
        }

        public uint IPValue
        {
            get { return mValue; }
            set { mValue = value; }
        }
    }

    [Serializable]
    public class InventiaRecord : IComparable
    {
        /// <summary>
        /// Parse reads two bytes for each register it covers, for example four bytes for the
        /// latitude block.
        /// </summary>
        public const int RegisterSize = 2;

        [Flags]
        public enum InputState : byte
        {
            Ignition = 0x01,
            Alert = 0x02,
            Input3 = 0x04,
            Input4 = 0x08,
            Input5 = 0x10,
        }

        [Flags]
        public enum OutputState : byte
        {
            Unknown1 = 0x01,
            Unknown2 = 0x02,
            Unknown3 = 0x04,
            Unknown4 = 0x08,
            Out1 = 0x10,
            OutCTR = 0x20,
            Unknown7 = 0x40,
            Unknown8 = 0x80,
        }

        [Flags]
        public enum DeviceState : byte
        {
            NoSIM = 0x01,
            NoPIN = 0x02,
            PINError = 0x04,
            PINOk = 0x08,
            GSM = 0x10,
            Roaming= 0x20,
            GPRS = 0x40,
            PUK = 0x80
        }

        /// <summary>
        /// Parse fills this from bits 4-5 of the GPS status byte, so a raw value of 3 has no named
        /// member.
        /// </summary>
        public enum GPSState : byte
        {
            FabricPos = 0x00,
            LastPos = 0x01,
            ActualPos = 0x02,
        }

        /// <summary>
        /// The first constructor sets this to the time it is given; the second sets it to the clock
        /// time.
        /// </summary>
        private DateTime mCreateTime;

        private DateTime? mRTCDate;
        private TimeSpan? mRTCOffset;

        private bool mRoaming;
        private byte mEventNo;
        private byte mEventSource;
        private bool mRTCError;
        private byte mHDOP;
        private bool mGPSOn;
        private bool m3DPos;
        private byte mSatelites;
        private GPSState mGPSState;
        private DateTime? mGPSTime;
        private int mLongitude;
        private int mLatitude;
        private short mAltitude;
        private ushort mDirection;
        private byte mSpeed;
        private byte mMaxSpeed;
        private uint mDistance;
        private OutputState mOutputs;
        private InputState mInputs;
        private DeviceState mDevState;

        private bool mTBD;
        private byte mGSMLevel;
        private ushort mBateryVoltage;
        private ushort mFuelAct;
        private ushort mFuelPrev;

        private int mRegStart;
        private int mRegEnd;
        private int mPosInFrame;
        private int mDataLen;


        public InventiaRecord(DateTime createDt)
        {
            mCreateTime = createDt;

            mRTCDate = null;
            mRTCOffset = null;
            mRoaming = false;
            mEventNo = 0;
            mEventSource = 0;
            mRTCError = false;
            mHDOP = 0;
            mGPSOn = false;
            m3DPos = false;
            mSatelites = 0x00;
            mGPSState = GPSState.FabricPos;
            mGPSTime = null;
            // These defaults stay in place if Parse's register range does not reach the position
            // or direction blocks.
            mLongitude = 360;
            mLatitude = 360;
            mAltitude = 0;
            mDirection = 361;
            mSpeed = 0;
            mMaxSpeed = 0;
            mDistance = 0;
            mOutputs = 0;
            mInputs = 0;
            mTBD = false;
            mGSMLevel = 0;
            mBateryVoltage = 0;
            mFuelAct = 0;
            mFuelPrev = 0;
            mDevState = 0;

            mRegStart = 0;
            mRegEnd = 0;
            mPosInFrame = 0;
            mDataLen = 0;
        }

        /// <summary>
        /// Builds a record from values that are already decoded, not from a buffer. Coordinates in
        /// degrees are scaled by 1e7 into the same fixed-point integers that DLongitude and
        /// DLatitude divide back out. For example, lon 21.5 gives 215000000.
        /// </summary>
        public InventiaRecord(DateTime time, byte inputs, float lon, float lat, short speed, short maxSpeed, short distance)
        {
            // Creation time is the current clock time, not the given time; the given time becomes
            // the RTC date with a zero offset.
            mCreateTime = DateTime.Now;

            mRTCDate = time;
            mRTCOffset = TimeSpan.Zero;
            mRoaming = false;
            mEventNo = 0;
            mEventSource = 0;
            mRTCError = false;
            mHDOP = 0;
            mGPSOn = false;
            m3DPos = false;
            mSatelites = 0x00;
            mGPSState = GPSState.FabricPos;
            mGPSTime = null;
            mLongitude = (int)(lon * 1e7f);
            mLatitude = (int)(lat * 1e7f);
            mAltitude = 0;
            mDirection = 361;
            // The cast to byte keeps only the low 8 bits, so a speed of 300 becomes 44.
            mSpeed = (byte)speed;
            mMaxSpeed = (byte)maxSpeed;
            mDistance = 0;
            mOutputs = 0;
            mInputs = (InputState)inputs;
            mTBD = false;
            mGSMLevel = 0;
            mBateryVoltage = 0;
            mFuelAct = 0;
            mFuelPrev = 0;
            mDevState = 0;

            mRegStart = 0;
            mRegEnd = 0;
            mPosInFrame = 0;
            mDataLen = 0;
        }

        /// <summary>
        /// Reads the blocks in a fixed order starting at posStart. Each block is read only when the
        /// range from regStart to regStart+regCnt includes its registers, and posStart moves past a
        /// block only if it was read. On a bad date the method returns early with an error status,
        /// later fields keep their defaults, and DataLen stays unset.
        /// </summary>
        public FrameStatus Parse(byte[] data, uint posStart, ushort regStart, ushort regCnt, ushort rtcMull, DateTime rtc)
        {
            mPosInFrame = (int)posStart;

            mRegStart = regStart;
            mRegEnd = regStart + regCnt;

            // A rtcMull of 0xFFFF means the record holds an absolute six-byte timestamp. Any other
            // value means a four-byte count, scaled by rtcMull/10 into seconds and added to rtc.
            if (rtcMull == 0xffff)
            {
                mRTCOffset = TimeSpan.Zero;
                // The absolute date is decoded only when the range starts at register 0.
                if (regStart == 0 && mRegEnd >= 2)
                {
                    try
                    {
                        // The bytes are year offset from 2000, month, day, hour, minute and
                        // second. An out-of-range part such as month 0 makes the DateTime
                        // constructor throw, which returns RecordRTCError.
                        mRTCDate = new DateTime(2000 + data[posStart + 0], data[posStart + 1], data[posStart + 2], data[posStart + 3], data[posStart + 4], data[posStart + 5]);
                    }
                    catch
                    {
                        mRTCDate = null;
                        return FrameStatus.RecordRTCError;
                    }
                }
                posStart += 6;
            }
            else
            {
                // Example: a count of 100 with rtcMull 5 gives 100*5/10 = 50 seconds after rtc.
                uint offset = DataIntepreter.AsUInt32(data, posStart );

                offset = offset * rtcMull / 10;

                try
                {
                    mRTCOffset = TimeSpan.FromSeconds((int)offset);
                    // Sets rtc's Kind to Unspecified, so the stored date carries no local or UTC
                    // marking.
                    mRTCDate = DateTime.SpecifyKind(rtc, DateTimeKind.Unspecified);
                    mRTCDate = mRTCDate.Value.Add(mRTCOffset.Value);
                }
                catch
                {
                    mRTCDate = null;
                    return FrameStatus.RecordRTCError;
                }
                posStart += 4;
            }

            // The high bit is the roaming flag and the low 7 bits are the event number. For
            // example, 0x85 means roaming with event 5.
            if (regStart <= 3 && mRegEnd >= 3)
            {
                mRoaming = (data[posStart] & 0x80) != 0;
                mEventNo = (byte)(data[posStart] & 0x7F);
                posStart++;

                mEventSource = data[posStart];
                posStart++;
            }

            if (regStart <= 4 && mRegEnd >= 4)
            {
                mRTCError = (data[posStart] & 0x80) != 0;
                mHDOP = (byte)(data[posStart] & 0x7F);
                posStart++;

                // Bit 7 means GPS on, bit 6 means a 3D fix, bits 4-5 hold the GPSState and bits
                // 0-3 the satellite count. For example, 0xA7 means on, no 3D fix, ActualPos and 7
                // satellites.
                mGPSOn = (data[posStart] & 0x80) != 0;
                m3DPos = (data[posStart] & 0x40) != 0;
                mGPSState = (GPSState)((data[posStart] & 0x30) >> 4);
                mSatelites = (byte)(data[posStart] & 0x0f);
                posStart++;
            }

            if (regStart <= 5 && mRegEnd >= 7)
            {
                try
                {
                    // Uses the same six-byte layout as the absolute RTC date; an invalid date
                    // returns GPSTimeError.
                    mGPSTime = new DateTime(2000 + data[posStart + 0], data[posStart + 1], data[posStart + 2], data[posStart + 3], data[posStart + 4], data[posStart + 5]);
                }
                catch
                {
                    mGPSTime = null;
                    return FrameStatus.GPSTimeError;
                }
                posStart += 6;
            }

            if (regStart <= 8 && mRegEnd >= 9)
            {
                // Latitude comes before longitude in the buffer; both are signed values in 1e-7
                // degrees.
                mLatitude = DataIntepreter.AsInt32(data, posStart);
                posStart += 4;
            }

            if (regStart <= 10 && mRegEnd >= 11)
            {
                mLongitude = DataIntepreter.AsInt32(data, posStart);
                posStart += 4;
            }

            if (regStart <= 12 && mRegEnd >= 12)
            {
                mAltitude = DataIntepreter.AsInt16(data, posStart);
                posStart += 2;
            }

            if (regStart <= 13 && mRegEnd >= 13)
            {
                mDirection = DataIntepreter.AsUInt16(data, posStart);
                posStart += 2;
            }

            if (regStart <= 14 && mRegEnd >= 14)
            {
                // The maximum speed byte comes before the current speed byte.
                mMaxSpeed = data[posStart + 0];
                mSpeed = data[posStart + 1];
                posStart += 2;
            }

            if (regStart <= 15 && mRegEnd >= 16)
            {
                mDistance = (DataIntepreter.AsUInt32(data, posStart));
                posStart += 4;
            }

            if (regStart <= 17 && mRegEnd >= 17)
            {
                mOutputs = (OutputState)data[posStart];
                posStart++;
                mInputs = (InputState)data[posStart];
                posStart++;
            }

            if (regStart <= 18 && mRegEnd >= 18)
            {
                mBateryVoltage = DataIntepreter.AsUInt16(data, posStart);
                posStart += 2;
            }

            if (regStart <= 19 && mRegEnd >= 19)
            {
                mDevState = (DeviceState)data[posStart];
                posStart++;
                // The high bit is the TBD flag and the low 7 bits are the GSM level.
                mTBD = (data[posStart] & 0x80) != 0;
                mGSMLevel = (byte)(data[posStart] & 0x7f);
                posStart++;
            }

            if (regStart <= 20 && mRegEnd >= 20)
            {
                mFuelAct = DataIntepreter.AsUInt16(data, posStart);
                posStart += 2;
            }

            if (regStart <= 21 && mRegEnd >= 21)
            {
                mFuelPrev = DataIntepreter.AsUInt16(data, posStart);
                posStart += 2;
            }

            // Number of bytes this record used in data, counted from its start position.
            mDataLen = (int)(posStart - mPosInFrame);
            return FrameStatus.OK;
        }

        /// <summary>
        /// Orders records by RTCDate, then by EventNo. Reading RTCDate.Value throws if either date
        /// is null, for example after a failed Parse. Any object that is not an InventiaRecord
        /// throws ArgumentException.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj is InventiaRecord)
            {
                InventiaRecord record = (InventiaRecord)obj;
                int compareOfTime = this.RTCDate.Value.CompareTo(record.RTCDate.Value);
                if (compareOfTime == 0)
                {
                    // Both values are bytes, so the difference lies between -255 and 255 and
                    // cannot overflow.
                    return this.EventNo - record.EventNo;
                }
                else
                {
                    return compareOfTime;
                }
            }
            throw new ArgumentException("Object is not a DeviceRecordData");
        }

        #region property
        public DateTime CreationTime { get { return mCreateTime; } }

        public DateTime? RTCDate { get { return mRTCDate; } }
        public TimeSpan? RTCOffset { get { return mRTCOffset; } }

        public bool Roaming { get { return mRoaming; } }
        public byte EventNo { get { return mEventNo; } }
        public byte EventSource { get { return mEventSource; } }
        public bool RTCError { get { return mRTCError; } }
        public byte HDOP { get { return mHDOP; } }
        public bool GPSOn { get { return mGPSOn; } }
        public bool Is3DPos { get { return m3DPos; } }
        public byte Satelites { get { return mSatelites; } }

        public GPSState CurrGPSState { get { return mGPSState; } }
        public DateTime? GPSTime { get { return mGPSTime; } }
        public int Longitude { get { return mLongitude; } }
        public int Latitude { get { return mLatitude; } }
        /// <summary>
        /// Converts fixed-point 1e-7 degrees, so 215000000 gives 21.5.
        /// </summary>
        public Double DLongitude { get { return mLongitude / 10000000.0; } }
        public Double DLatitude { get { return mLatitude / 10000000.0; } }
        public short Altitude { get { return mAltitude; } }
        public ushort Direction { get { return mDirection; } }
        /// <summary>
        /// Direction is stored in tenths, so 1805 gives 180.5.
        /// </summary>
        public float FDirection { get { return (float)(mDirection * 0.1); } }

        public byte Speed { get { return mSpeed; } }
        public float MaxSpeed { get { return mMaxSpeed; } }
        public uint Distance { get { return mDistance; } }
        /// <summary>
        /// Distance is stored in tenths, so 1234 gives 123.4.
        /// </summary>
        public Double DDistance { get { return mDistance * 0.1; } }

        public OutputState Outputs { get { return mOutputs; } }

        /// <summary>
        /// Unlike the other properties, Inputs can be changed after the record is built or parsed.
        /// </summary>
        public InputState Inputs
        {
            get { return mInputs; }
            set { mInputs = value; } 
        }

        public DeviceState DevState { get { return mDevState; } }

        public bool TBD { get { return mTBD; } }
        public byte GSMLevel { get { return mGSMLevel; } }
        public ushort BateryVoltage { get { return mBateryVoltage; } }
        /// <summary>
        /// Voltage is stored in tenths, so 124 gives 12.4.
        /// </summary>
        public Double DBateryVoltage { get { return ((mBateryVoltage / 10.0)); } }
        public ushort FuelAct { get { return mFuelAct; } }
        public ushort FuelPrev { get { return mFuelPrev; } }

        public int PosInFrame { get { return mPosInFrame; } }
        public int DataLen { get { return mDataLen; } }

        #endregion
    }

}
