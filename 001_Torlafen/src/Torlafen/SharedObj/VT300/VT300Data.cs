/*
 * Decodes VT300 records from a byte frame into objects. Each record class's Parse takes a start
 * position and length inside the frame, keeps them as PosInFrame and DataLen, and returns a
 * FrameStatus. VT300Alert reads one alert code byte and hands the rest to VT300Location, and
 * VT300Report hands the whole slice to it. VT300Logger reads two random bytes and a four-byte
 * way-point count before an optional location, and VT300Flag tests one byte against a mask.
 * VT300Location treats its bytes as text of '|'-separated groups, the first holding
 * comma-separated time, fix validity, coordinates, speed, heading and date; properties hold
 * constructor defaults until Parse sets them.
 */
using System;

namespace Torlafen.SharedObj.VT300
{
    [Serializable]
    public class VT300Alert : VT300Data
    {
        /// <summary>
        /// The raw byte is cast directly, so codes not listed still come through as unnamed values.
        /// The SOS button and inputs 2 to 5 pair a close or push code with an open or release code
        /// 0x30 higher, e.g. Input3Close 0x03 and Input3Open 0x33.
        /// </summary>
        public enum UnitAlert : byte
        {
            SOSButtonPush = 0x01,
            Input2Close   = 0x02,
            Input3Close   = 0x03,
            Input4Close   = 0x04,
            Input5Close   = 0x05,
            LowBattery    = 0x10,
            OverSpeed     = 0x11,
            Movement      = 0x12,
            GeoFence      = 0x13,
            TurnOn        = 0x14,
            EnterBlindArea = 0x15,
            LeaveBlindArea = 0x16,

            SOSButtonRelease = 0x31,
            Input2Open = 0x32,
            Input3Open = 0x33,
            Input4Open = 0x34,
            Input5Open = 0x35,
            Uknown = 0xFF
        }

        private DateTime mCreateTime;
        private UnitAlert mAlert;
        private VT300Location mLocation;
        private int mPosInFrame;
        private int mDataLen;

        public VT300Alert(DateTime createDt)
        {
            mCreateTime = createDt;
            mPosInFrame = 0;
            mDataLen = 0;
        }

        public FrameStatus Parse( byte[] data, int posStart, int dataLen )
        {
            mPosInFrame = posStart;
            // Written as posStart > data.Length - dataLen so that checking that the slice fits
            // never adds two ints that could overflow. On this early return mPosInFrame is already
            // updated, but DataLen, Alert and Location keep their earlier values.
            if ( data == null || posStart < 0 || dataLen < 1 || posStart > data.Length - dataLen )
                return FrameStatus.Unknown;
            mAlert = (UnitAlert)data[posStart];
            mLocation = new VT300Location( mCreateTime );
            // The location text starts right after the code byte and gets dataLen - 1 bytes, which
            // may be zero; an empty slice gives fewer than nine fields, so VT300Location returns
            // Unknown.
            FrameStatus decodeStatus = mLocation.Parse( data, posStart + 1, dataLen - 1 ) ;
            // DataLen is stored whatever the location status is, so a failed decode still reports
            // how many bytes the record covered.
            mDataLen = dataLen;
            return decodeStatus;
        }

        public DateTime CreationTime { get { return mCreateTime; } }

        public int PosInFrame { get { return mPosInFrame; } }

        public int DataLen { get { return mDataLen; } }

        public UnitAlert Alert { get { return mAlert; } }
        public VT300Location Location { get { return mLocation; } }
    }

    [Serializable]
    public class VT300Report : VT300Data
    {
        private DateTime mCreateTime;
        private VT300Location mLocation;
        private int mPosInFrame;
        private int mDataLen;

        public VT300Report(DateTime createDt)
        {
            mCreateTime = createDt;
            mPosInFrame = 0;
            mDataLen = 0;
        }

        public FrameStatus Parse( byte[] data, int posStart, int dataLen )
        {
            mPosInFrame = posStart;
            mLocation = new VT300Location( mCreateTime );
            // There is no bounds check here; null or out-of-range arguments are caught by
            // VT300Location.Parse, which returns Unknown.
            FrameStatus decodeStatus = mLocation.Parse( data, posStart, dataLen );
            mDataLen = dataLen;
            return decodeStatus;
        }

        public DateTime CreationTime { get { return mCreateTime; } }

        public int PosInFrame { get { return mPosInFrame; } }

        public int DataLen { get { return mDataLen; } }

        public VT300Location Location { get { return mLocation; } }
    }

    [Serializable]
    public class VT300Logger : VT300Data
    {
        private DateTime mCreateTime;

        private byte mDeviceRandom;
        private byte mPCRandom;
        private UInt32 mWayPointsCount;
        private VT300Location mLocation;
        private int mPosInFrame;
        private int mDataLen;

        public VT300Logger( DateTime createDt )
        {
            mCreateTime = createDt;
            mPosInFrame = 0;
            mDataLen = 0;
        }

        public FrameStatus Parse( byte[] data, int posStart, int dataLen )
        {
            mPosInFrame = posStart;

            // Six bytes is the minimum: device random, PC random and a four-byte count.
            if ( data == null || posStart < 0 || dataLen < 6 || posStart > data.Length - dataLen )
                return FrameStatus.Unknown;

            mDeviceRandom = data[posStart];
            mPCRandom = data[posStart+1];
            mWayPointsCount = DataIntepreter.AsUInt32( data, (uint)(posStart + 2) );
            FrameStatus decodeStatus = FrameStatus.OK;

            // 由於只回覆 Random+NoOfWayPoint, 故判斷剩下來的 dataLen 是否有資料，來決定進入 Location 資料解析
            int restLen = dataLen - 6;
            // Example: dataLen 6 leaves restLen 0, so no location is parsed, Location stays as
            // before (null on a fresh object) and the result is OK; with more bytes, the bytes
            // from posStart + 6 onward are decoded as location text.
            if ( restLen > 0 )
            {
                mLocation = new VT300Location( mCreateTime );
                decodeStatus = mLocation.Parse( data, posStart+6, dataLen-6 );
            }
            mDataLen = dataLen;
            return decodeStatus;
        }


        public DateTime CreationTime { get { return mCreateTime; } }

        public int PosInFrame { get { return mPosInFrame; } }

        public int DataLen { get { return mDataLen; } }

        public VT300Location Location { get { return mLocation; } }

        /// <summary>
        /// 傳給裝置（PC）的 Random Key
        /// </summary>
        public byte DeviceRandom { get { return mDeviceRandom; } }
        /// <summary>
        /// 回傳給 PC 的 Random Key
        /// </summary>
        public byte PCRandom { get { return mPCRandom; } }
        /// <summary>
        /// 裝置（PC）端詢問的筆數
        /// </summary>
        public UInt32 WayPointsCount { get { return mWayPointsCount; } }
    }

    [Serializable]
    public class VT300Flag : VT300Data
    {
        private DateTime mCreateTime;
        private Boolean mCommandSucess;
        private int mPosInFrame;
        private int mDataLen;
        private byte mFlagOK;

        /// <summary>
        /// flagOnOK is the bit mask that a reply byte must fully contain for CommandSucess to be
        /// true.
        /// </summary>
        public VT300Flag( DateTime createDt, byte flagOnOK )
        {
            mCreateTime = createDt;
            mPosInFrame = 0;
            mDataLen = 0;
            mFlagOK = flagOnOK;
            mCommandSucess = false;
        }

        public FrameStatus Parse( byte[] data, int posStart, int dataLen )
        {
            mPosInFrame = posStart;

            // Only the first byte is read, so dataLen is stored but not checked against the array.
            if ( data == null || posStart < 0 || posStart >= data.Length )
                return FrameStatus.Unknown;

            // Every mask bit must be set: mask 0x01 with byte 0x03 gives 0x01 and success, and
            // with byte 0x02 gives 0x00 and failure; a mask of 0 makes any byte succeed.
            mCommandSucess = ((mFlagOK & data[posStart]) == mFlagOK);
            mDataLen = dataLen;
            return FrameStatus.OK;
        }


        public DateTime CreationTime { get { return mCreateTime; } }

        public int PosInFrame { get { return mPosInFrame; } }

        public int DataLen { get { return mDataLen; } }

        public Boolean CommandSucess { get { return mCommandSucess; } }
    }

    [Serializable]
    public class VT300Location
    {
        private DateTime mRTCDate;
        private double mLongitude;
        private double mLatitude;
        private short mAltitude;
        private float mSpeed;
        private float mDirection;
        private float? mHDOP;
        // 裝置端狀態
        private UInt16? mStatus;
        private byte? mInput; // Alert 發生時表示當下是哪個 Input 競發事件
        private byte? mOutput; // 當 Alert 時表示當下 Output 狀態
        private bool mStatusValid;
        // Analog
        private UInt16? mAnalog1;
        private UInt16? mAnalog2;


        public VT300Location( DateTime createDt )
        {
            // Longitude and latitude 360 and direction 361 lie outside the valid ranges (±180,
            // ±90, 0 to 360) and stay if Parse returns before setting them; RTCDate keeps
            // DateTime's default.
            mHDOP = null;
            mLongitude = 360.0;
            mLatitude = 360.0;
            mAltitude  =  0;
            mDirection = 361.0f;
            mSpeed = 0.0f;
            mStatus = null;
            mOutput = null;
            mInput = null;
            mStatusValid = false;
            mAnalog1 = null;
            mAnalog2 = null;
        }

        public FrameStatus Parse( byte[] data, int posStart, int dataLen )
        {
            // This is the same overflow-free slice check as in the record classes; dataLen 0
            // passes and then ends in Unknown for lack of fields.
            if ( data == null || posStart < 0 || dataLen < 0 || posStart > data.Length - dataLen )
                return FrameStatus.Unknown;

            String str = "";
            // Each byte value becomes the char with the same code (0 to 255), so the slice is read
            // as single-byte text.
            for ( int i = posStart; i < posStart + dataLen; i++ )
                str += ((char)data[i]).ToString();
            
            // The groups after the first are optional and are read by index: 1 HDOP, 2 altitude, 3
            // hex status, 4 hex analog values.
            String[] items = str.Split( '|' );
            if ( items.Length == 0 )
                return FrameStatus.Unknown;

            // Fields 0 to 8 are time, A/V flag, latitude, N/S, longitude, E/W, speed, direction
            // and date.
            String[] values = items[0].Split( ',' );
            if ( values.Length < 9 )
                return FrameStatus.Unknown;

            // Time, Date
            try
            {
                String rtcTime = values[0];
                String rtcDate = values[8];
                // The date is ddmmyy, and each pair of ASCII digits becomes a number by
                // subtracting '0' (0x30); the two-digit year is added to 2000.
                int iDay    = 10 * ((byte)rtcDate[0] - 0x30) + ((byte)rtcDate[1] - 0x30);
                int iMonth  = 10 * ((byte)rtcDate[2] - 0x30) + ((byte)rtcDate[3] - 0x30);
                int iYear   = 10 * ((byte)rtcDate[4] - 0x30) + ((byte)rtcDate[5] - 0x30);
                int iHour   = 10 * ((byte)rtcTime[0] - 0x30) + ((byte)rtcTime[1] - 0x30);
                int iMinute = 10 * ((byte)rtcTime[2] - 0x30) + ((byte)rtcTime[3] - 0x30);
                int iSecond = 10 * ((byte)rtcTime[4] - 0x30) + ((byte)rtcTime[5] - 0x30);
                // The time is hhmmss.ff with an optional third fraction digit, and index 6 is
                // skipped as the point: '083015.25' gives 8:30:15 and 100*2 + 10*5 = 250 ms, and
                // the ten-character '083015.257' adds 7 for 257 ms.
                int iMSec = 100 * ((byte)rtcTime[7] - 0x30) + 10 * ((byte)rtcTime[8] - 0x30);
                if ( rtcTime.Length == 10 ) // for VT300
                    iMSec += (int)((byte)rtcTime[9] - 0x30);
                mRTCDate = new DateTime( 2000 + iYear, iMonth, iDay, iHour, iMinute, iSecond, iMSec );
            }
            catch
            {
                // A short string raises IndexOutOfRangeException and an impossible value such as
                // month 13 makes the DateTime constructor throw; both cases end here before any
                // other field is set.
                return FrameStatus.RecordRTCError;
            }
            // Latitude needs nine characters (ddmm.ffff) and longitude ten (dddmm.ffff), because
            // the converters index up to those positions without further checks.
            if ( values[1].Length == 0 || values[2].Length < 9 || values[3].Length == 0 ||
                 values[4].Length < 10 || values[5].Length == 0 )
                return FrameStatus.Unknown;
            // A/V
            mStatusValid = (values[1][0] == 'A');
            // Latitude
            mLatitude = ToLatitude( values[2] );
            // N/S
            if ( values[3][0] == 'S' )
                mLatitude *= -1.0;
            // Longitude
            mLongitude = ToLongitude( values[4] );
            // E/W
            if ( values[5][0] == 'W' )
                mLongitude *= -1.0;
            // If a field below fails, the method returns Unknown but keeps the time, status flag,
            // coordinates and any fields already parsed. Speed '10.5' knots becomes 10.5 * 1.852 =
            // 19.446 km/h.
            try
            {
                // Speed(knot to km/hr)
                if ( values[6].Length > 0 )
                    mSpeed = ToFloatValue(values[6]) * 1.852f;
                // Direction
                if ( values[7].Length > 0 )
                    mDirection = ToFloatValue( values[7] );
                // HDOP
                if ( items.Length >= 2 )
                {
                    if ( items[1].Length > 0 )
                        mHDOP = ToFloatValue( items[1] );
                }
                // Altitude
                if ( items.Length >= 3 )
                {
                    // Altitude is a decimal integer that must fit a short (-32768 to 32767); a
                    // larger value raises OverflowException.
                    if ( items[2].Length > 0 )
                        mAltitude = short.Parse( items[2] );
                }
                // status, input, output
                if ( items.Length >= 4 )
                {
                    if ( items[3].Length > 0 )
                    {
                        // The hex value must have no 0x prefix, which AllowHexSpecifier does not
                        // accept. For example, '0201' gives status 0x0201, input 0x02 from the
                        // high byte and output 0x01 from the low byte.
                        mStatus = UInt16.Parse( items[3], System.Globalization.NumberStyles.AllowHexSpecifier );
                        mInput  = (byte)(mStatus >> 8);
                        mOutput = (byte)(mStatus &  0xFF);
                    }
                }
                // Analog
                if ( items.Length >= 5 )
                {
                    if ( items[4].Length > 0 )
                    {
                        // The analog values are comma-separated hex numbers inside the fifth
                        // group; any third value or later one is ignored.
                        String[] subItem = items[4].Split( ',' );
                        if ( subItem.Length >= 1 )
                            mAnalog1 = UInt16.Parse( subItem[0], System.Globalization.NumberStyles.AllowHexSpecifier );
                        if ( subItem.Length >= 2 )
                            mAnalog2 = UInt16.Parse( subItem[1], System.Globalization.NumberStyles.AllowHexSpecifier );
                    }
                }
            }
            catch ( FormatException )
            {
                // Format and overflow errors from the int, short and UInt16 parsing above end
                // here; other exception types are not caught.
                return FrameStatus.Unknown;
            }
            catch ( OverflowException )
            {
                return FrameStatus.Unknown;
            }
            return FrameStatus.OK;
        }

        /// <summary>
        /// Reads ddmm.ffff: two degree digits and two minute digits, then skips the point at index
        /// 4 and takes four fraction-of-minute digits. '2502.1234' gives 25 + 2/60 + 0.1234/60 ≈
        /// 25.03539, and the caller applies the sign from N/S.
        /// </summary>
        private double ToLatitude( String str )
        {

            int iDegree = 10 * ((byte)str[0] - 0x30) + ((byte)str[1] - 0x30);
            int iMinute = 10 * ((byte)str[2] - 0x30) + ((byte)str[3] - 0x30);
            int minuteFraction = 1000 * ((byte)str[5] - 0x30) + 100 * ((byte)str[6] - 0x30) + 10 * ((byte)str[7] - 0x30) + ((byte)str[8] - 0x30);
            return iDegree + iMinute / 60.0 + (minuteFraction / 10000.0) / 60.0;
        }

        /// <summary>
        /// Works like ToLatitude but with three degree digits: '12130.5000' gives 121 + 30/60 +
        /// 0.5/60 ≈ 121.50833, and digits past the fourth fraction place are ignored.
        /// </summary>
        private double ToLongitude( String str )
        {
            int iDegree = 100 * ((byte)str[0] - 0x30) + 10 * ((byte)str[1] - 0x30) + ((byte)str[2] - 0x30);
            int iMinute = 10 * ((byte)str[3] - 0x30) + ((byte)str[4] - 0x30);
            int minuteFraction = 1000 * ((byte)str[6] - 0x30) + 100 * ((byte)str[7] - 0x30) + 10 * ((byte)str[8] - 0x30) + ((byte)str[9] - 0x30);
            return iDegree + iMinute / 60.0 + (minuteFraction / 10000.0) / 60.0;
        }

        /// <summary>
        /// Adds the integer part to a fraction that is divided by ten once per fraction digit,
        /// which keeps leading zeros: '3.05' gives 5 / 10 / 10 = 0.05, so 3.05. A string with no
        /// point, or with more than one, returns only the part before the first point.
        /// </summary>
        private float ToFloatValue( String str )
        {
            String[] subStr = str.Split( '.' );
            if ( subStr.Length == 2 )
            {
                float fraction = int.Parse( subStr[1] );
                for ( int i = 0; i < subStr[1].Length; i++ )
                    fraction = fraction / 10;
                return int.Parse( subStr[0] ) + fraction;
            }
            else
                return int.Parse( subStr[0] );
        }

        
        // 裝置的RTC的時間
        public DateTime RTCDate { get { return mRTCDate; } }
        // HDOP
        public float? HDOP { get { return mHDOP; } }
        // 經度和緯度
        public double Longitude { get { return mLongitude; } }
        public double Latitude { get { return mLatitude; } }
        public Int16 Altitude { get { return mAltitude; } }
        /// <summary>
        /// Stays at 361 when the direction field is empty or Parse stopped before reaching it.
        /// </summary>
        public float Direction { get { return mDirection; } }
        /// <summary>
        /// Kilometres per hour, converted from knots in Parse; 0 when the field was empty.
        /// </summary>
        public float Speed { get { return mSpeed; } }

        /// <summary>
        /// True only when field 1 starts with 'A'; any other letter gives false.
        /// </summary>
        public bool StatusValid { get { return mStatusValid; } }
        /// <summary>
        /// Null unless group 3 was present and parsed; Input and Output are its high and low bytes.
        /// </summary>
        public UInt16? Status { get { return mStatus; } }
        public byte? Output { get { return mOutput; } }
        public byte? Input { get { return mInput; } }

        /// <summary>
        /// Null unless group 4 holds a value; Analog2 also needs a second comma-separated entry.
        /// </summary>
        public UInt16? Analog1 { get { return mAnalog1; } }
        public UInt16? Analog2 { get { return mAnalog2; } }
    }
}
