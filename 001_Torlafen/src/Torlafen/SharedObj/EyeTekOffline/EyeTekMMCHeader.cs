/*
 * Validates and decodes the header block of an offline device's memory card, and builds a new
 * header for formatting one. Parse reads the base class's mHeader buffer. It checks the
 * device-name text first. It then takes a two-digit code from characters 3 and 4 of the
 * 12-character serial number and requires that code to agree with the version number in the name.
 * Only after that does it read the measurement interval, GPS reset time, CRC flag, the optional
 * clock and counters, and the data start position. CreateFormatHeader writes these fields at the
 * same offsets from 0x224 onward, and both methods rely on CheckSerialNumber for the allowed
 * codes.
 */
using System;

using Torlafen.DataTypes;

namespace Torlafen.SharedObj.EyeTekOffline
{
    /// <summary>
    /// Fields keep their constructor defaults until Parse runs. Parse sets fields one after
    /// another, so a false return can leave some fields set and others not.
    /// </summary>
    public class EyeTekMMCHeader: BaseMMCHeader
    {
        private string mDeviceName;
        private UInt32 mSerialNumber;
        private UInt16 mMeasInterval;
        private UInt16 mResetGPSTime;
        /// <summary>
        /// Holds the version number from the device name while Parse checks it, and is then
        /// overwritten with the two-digit code from the serial number.
        /// </summary>
        private UInt16 mDevVersion;
        /// <summary>
        /// Stays null unless the serial code is 3, because that is the only case in which Parse
        /// reads the clock; the same holds for mDiscardCnt and mRecordsCnt.
        /// </summary>
        private DateTime? mDevRTC;
        private bool mHasCRC;
        private UInt32? mDiscardCnt;
        private UInt32? mRecordsCnt;
        private bool mWithRFID;

        public EyeTekMMCHeader()
        {
            mDevRTC = null;
            mHasCRC = false;
            mWithRFID = false;
            mMeasInterval = 0;
            mResetGPSTime = 0;
            mSerialNumber = 0;
            mDiscardCnt = null;
            mRecordsCnt = null;
            mDevType = DeviceType.EyeTekOffline;
        }

        /// <summary>
        /// Returns false, without throwing, for a missing header, an unexpected name, a bad serial
        /// number, a mismatched version or a failed clock conversion; returns true once every field
        /// has been read.
        /// </summary>
        public override bool Parse()
        {
            if (mHeader == null)
            {
                return false;
            }

            // Builds the name from the 24 bytes at BUFFER_HEADER_SIZE2, turning each byte into one
            // char by its code.
            for (int i = BUFFER_HEADER_SIZE2; i < BUFFER_HEADER_SIZE2 + 24; i++ )
            {
                mDeviceName += ((char)mHeader[i]).ToString();
            }
            // The name must start with the expected prefix literal, at index 0.
            if (mDeviceName.IndexOf("LANNOBEX_SOLLALOR_OFFLINE_") != 0)
            {
                return false;
            }
            // The version number is taken as everything from the first '0' character to the end of
            // the name, and that text must parse as a UInt16.
            int ind = mDeviceName.IndexOf('0');
            if (ind == -1)
            {
                return false;
            }
            if (!UInt16.TryParse(mDeviceName.Substring(ind), out mDevVersion))
            {
                return false;
            }
            // Name versions 1 and above 5 are refused here; the code checks below narrow the
            // accepted set further.
            if ((mDevVersion == 1) || (mDevVersion > 5))
            {
                return false;
            }
            // The 12 bytes after the name hold the full serial number as text.
            for (int i = BUFFER_HEADER_SIZE2 + 24; i < BUFFER_HEADER_SIZE2 + 36; i++)
            {
                mSerialNumberFull += ((char)(mHeader[i])).ToString();
            }
            if (!CheckSerialNumber(mSerialNumberFull))
            {
                return false;
            }
            UInt16 ver;
            // Characters 3 and 4 of the serial number form the code. For example, a serial with 02
            // there gives code 2, which must come with name version 3.
            if (!UInt16.TryParse(mSerialNumberFull.Substring(3, 2), out ver))
            {
                return false;
            }
            // Each code pairs with exactly one name version, using the same table as
            // CreateFormatHeader: 0 with 2, 2 with 3, 3 with 4, and 5 with 5.
            if ((ver == 0)&&(mDevVersion != 2)) //Предидущая версия
            {
                return false;
            }
            if((ver == 2)&&(mDevVersion != 3)) //Текущая версия
            {
                return false;
            }
            if((ver == 3) && (mDevVersion != 4)) //Разработка
            {
                return false;
            }
            if ((ver == 5) && (mDevVersion != 5)) //SOLLALOR 1 with RFID
            {
                return false;
            }
            
            // From here on, mDevVersion and DevVersion hold the serial code rather than the name
            // version, so the checks below compare against codes.
            mDevVersion = ver;
            

            mSerialNumber = GetSerialNumber(mSerialNumberFull);
            // The raw interval is in hundredths; MeasIntervalF turns 250 into 2.5.
            mMeasInterval = DataIntepreter.AsUInt16Rev(mHeader, 0x224);
            mResetGPSTime = DataIntepreter.AsUInt16Rev(mHeader, 0x226);

            // Code 3 is the case for which CreateFormatHeader writes a clock (its device version
            // 4), so both sides agree on which headers carry one.
            if (mDevVersion == 3)
            {
                try
                {
                    // The clock is stored as seconds since 2000-01-01 UTC, so 86400 gives
                    // 2000-01-02 00:00 UTC. Any exception while building the date makes Parse
                    // return false.
                    TimeSpan ts = TimeSpan.FromSeconds(DataIntepreter.AsUInt32Rev(mHeader, 0x228));
                    mDevRTC = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc) + ts;
                }
                catch
                {
                    return false;
                }
                // The two counters sit after the CRC flag byte at 0x22C.
                mDiscardCnt = DataIntepreter.AsUInt32Rev(mHeader, 0x22D);
                mRecordsCnt = DataIntepreter.AsUInt32Rev(mHeader, 0x231);
            }

            // Only code 5 sets RFID mode, which changes how EyeTekOfflineRecord.Parse reads record
            // bytes 12 and 13.
            if (mDevVersion == 5)
            {
                mWithRFID = true;
            }
            else
            {
                mWithRFID = false;
            }

            // Any nonzero byte counts as CRC present; CreateFormatHeader writes either 255 or 0.
            mHasCRC = mHeader[0x22c]!=0;
            // A stored start position of zero falls back to BUFFER_HEADER_SIZE1.
            mStartPosition = DataIntepreter.AsLong(mHeader, 768);
            if (mStartPosition == 0)
            {
                mStartPosition = BUFFER_HEADER_SIZE1;
            }
            return true;
            
        }

        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Builds a 2048-byte header image for formatting a card. It throws ArgumentException for a
        /// serial number outside the allowed codes, including code 4, which CheckSerialNumber
        /// accepts but the switch below refuses. It throws ArgumentOutOfRangeException for an
        /// interval outside 0.01 to 655.35.
        /// </summary>
        public static byte[] CreateFormatHeader(string serNum, double measInt, UInt16 resetGPSInt, bool hasCRC, DateTime? devRtc)
        {
            if (!CheckSerialNumber(serNum))
            {
                throw new ArgumentException("Incorect value", "serNum");
            }
            // The bounds match what fits in a UInt16 counted in hundredths: 655.35 becomes 65535.
            if ((measInt < 0.01) || (measInt > 655.35))
            {
                throw new ArgumentOutOfRangeException("measInt");
            }
            UInt16 ver;
            if (!UInt16.TryParse(serNum.Substring(3, 2), out ver))
            {
                throw new ArgumentException("Incorect value", "serNum");
            }
            int devVersion = 0;
            switch (ver)
            {
                case 0:
                    devVersion = 2;
                    break;
                case 2:
                    devVersion = 3;
                    break;
                case 3:
                    devVersion = 4;
                    break;
                case 5:
                    devVersion = 5; //SOLLALOR 1 with RFID
                    break;
                default:
                    throw new ArgumentException("Incorect value", "serNum");
            }

            // Every byte not written below stays zero, except 0x400 to 0x7FF, which are filled
            // with 0xFF at the end.
            byte[] frameHeader = new byte[2048];
            for (int i = 0; i < frameHeader.Length; i++)
            {
                frameHeader[i] = 0;
            }
            string tmp = "SOLLALOR";
            // Only the first five characters of the literal are written, at offsets 0 to 4.
            for (int i = 0; i < 5; i++)
            {
                frameHeader[i] = (byte)tmp[i];
            }
            // The version is formatted as four digits, and only the first 24 characters of the
            // formatted text are copied, starting at 0x200.
            tmp = String.Format("LANNOBEX_SOLLALOR_OFFLINE_{0:D4}", devVersion);
            for (int i = 0x200; i < 0x200 + 24; i++)
            {
                frameHeader[i] = (byte)(tmp[i - 0x200]);
            }
            // Copies the first 12 characters of the serial number to 0x218, one byte per
            // character.
            for (int i = 0x218; i < 0x218 + 12; i++)
            {
                frameHeader[i] = (byte)serNum[i - 0x218];
            }

            // Rounds to the nearest hundredth: 2.5 gives 250, and 0.014 gives 1.
            UInt16 measInt16 = (UInt16)Math.Round(measInt / 0.01);
            DataIntepreter.ToBuffRev(frameHeader, 0x224, measInt16);
            DataIntepreter.ToBuffRev(frameHeader, 0x226, resetGPSInt);

            frameHeader[0x22c] = hasCRC ? (byte)255 : (byte)0;

            // The clock is written only for device version 4 (serial code 3) with a non-null
            // devRtc; otherwise its four bytes at 0x228 stay zero. A local time is converted to
            // UTC first.
            if ((devVersion == 4)&&(devRtc != null))
            {
                DateTime st2000 = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                TimeSpan rtc2000 = devRtc.Value.ToUniversalTime() - st2000;
                // The cast to UInt32 drops fractions of a second.
                UInt32 rtcSecFrom2000 = (UInt32)rtc2000.TotalSeconds;
                DataIntepreter.ToBuffRev(frameHeader, 0x228, rtcSecFrom2000);
            }
            for (int i = 0x400; i < 0x800; i++)
            {
                frameHeader[i] = 0xFF;
            }

            return frameHeader;
        }

        /// <summary>
        /// On top of the base check, requires that characters 3 and 4 parse as a number and that
        /// the number is 0, 2, 3, 4 or 5.
        /// </summary>
        public static bool CheckSerialNumber(string serNum)
        {
            if (!BaseMMCHeader.CheckSerialNumber(serNum))
            {
                return false;
            }
            UInt16 ver;
            if (!UInt16.TryParse(serNum.Substring(3, 2), out ver))
            {
                return false;
            }
            if ((ver == 1) || (ver > 5))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Throws ArgumentException for a serial number that CheckSerialNumber refuses; otherwise
        /// returns true only for code 5.
        /// </summary>
        public static bool HaveRFID(string serNum)
        {
            if (!EyeTekMMCHeader.CheckSerialNumber(serNum))
            {
                throw new ArgumentException(string.Format("Serial number {0} isn't match to EyeTek Offline", serNum));
            }
            return (UInt16.Parse(serNum.Substring(3, 2)) == 5);
        }

        public uint SerialNumber    { get { return mSerialNumber; } }
        public ushort MeasInterval  { get { return mMeasInterval; } }
        public double MeasIntervalF { get { return ((double)mMeasInterval) * 0.01; } }
        public ushort ResetGPSTime  { get { return mResetGPSTime; } }
        public ushort DevVersion    { get { return mDevVersion; } }
        public DateTime? DevRTC     { get { return mDevRTC; } }
        public bool HasCRC          { get { return mHasCRC; } }
        public uint? DiscardCnt     { get { return mDiscardCnt; } }
        public uint? RecordsCnt     { get { return mRecordsCnt; } }
        public bool WithRFID        { get { return mWithRFID; } }
        

        /// <summary>
        /// Возвращает строку, имя устройства записаного в хедере
        /// </summary>
        public string DeviceName    { get { return mDeviceName; } }
    }

}
