/*
 * Reads and builds the fixed card header. Parse checks the device-name field and the 12-character
 * serial number, then extracts the clock, measuring interval, CRC flag and data start position.
 * CreateFormatHeader writes these same fields at the same offsets from BUFFER_HEADER_SIZE2.
 * Multi-byte values are written with the Rev writers and read back with the matching Rev readers.
 */
using System;
using System.Linq;

namespace Torlafen.SharedObj.RPK
{
    public class RPKMMCHeader : BaseMMCHeader
    {
        private string mDeviceName;
        private uint mSerialNumber;
        private ushort mMeasInterval;
        private ushort mDevVersion;
        private DateTime? mDevRTC;
        private bool mHasCRC;

        public RPKMMCHeader()
        {
            mDevRTC = null;
            mHasCRC = false;
			mMeasInterval = 0;
			mSerialNumber = 0;
            mDevType = Torlafen.DataTypes.DeviceType.RPK;
        }

        public override bool Parse()
        {
            if (mHeader == null)
            {
                return false;
            }

            // The 24 bytes are appended one character each. The name must begin with the expected
            // prefix, or parsing stops.
            for (int i = BUFFER_HEADER_SIZE2; i < BUFFER_HEADER_SIZE2 + 24; i++)
            {
                mDeviceName = mDeviceName + (char)mHeader[i];
            }
            
            if (mDeviceName.IndexOf("LANNOBEX_ESKOP_OFFLINE_") != 0)
            {
                return false;
            }

            //Extract device version from Device type string
            int found = mDeviceName.IndexOf('0');
            if (found == -1)
            {
                return false;
            }

            // Parses the text from that first '0' to the end of the name field, and only version 1
            // is accepted.
            if (!ushort.TryParse(mDeviceName.Substring(found), out mDevVersion))
            {
                return false;
            }

            if (mDevVersion != 1)
            {
                return false;
            }

            // The full serial number is the next 12 bytes. It is checked by this class's
            // CheckSerialNumber, which already requires characters 3 and 4 to parse as 1.
            for (int i = BUFFER_HEADER_SIZE2 + 24; i < BUFFER_HEADER_SIZE2 + 36; i++)
            {
                mSerialNumberFull = mSerialNumberFull + (char)mHeader[i];
            }
			
			if (!CheckSerialNumber(mSerialNumberFull))
            {
                return false;
            }

            ushort devVer2;
            if (!ushort.TryParse(mSerialNumberFull.Substring(3, 2), out devVer2))
            {
                return false;
            }

            if (devVer2 != 1)
            {
                return false;
            }

			mSerialNumber = GetSerialNumber(mSerialNumberFull);
            try
            {
                //RTC device
                uint seconds = DataIntepreter.AsUInt32Rev(mHeader, BUFFER_HEADER_SIZE2 + 36);
                // The clock is stored as seconds since 2000-01-01 UTC, so a stored 86400 gives
                // 2000-01-02 00:00 UTC.
                TimeSpan ts = TimeSpan.FromSeconds(seconds);
                mDevRTC = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                mDevRTC = mDevRTC.Value.Add(ts);
            }
            catch
            {
                return false;
            }

            mMeasInterval = DataIntepreter.AsUInt16Rev(mHeader, BUFFER_HEADER_SIZE2 + 40);

            byte crcdefault = mHeader[BUFFER_HEADER_SIZE2 + 44];
            // Any nonzero byte counts as CRC present. CreateFormatHeader writes 0xFF for true and
            // 0x00 for false.
            mHasCRC = crcdefault != 0;

            // The start position is a long read at byte 768 (256 * 3) of the header buffer.
            mStartPosition = DataIntepreter.AsLong(mHeader, 256 * 3);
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

        public static byte[] CreateFormatHeader(string serNum, ushort measInt, bool hasCRC, DateTime? devRtc)
		{
			if (!CheckSerialNumber(serNum)) 
			{
				throw new ArgumentException("Incorect value", "serNum");
			}
			
			ushort devVer;
            if (!ushort.TryParse(serNum.Substring(3, 2), out devVer))
            {
                throw new ArgumentException("Incorect value", "serNum");
            }

            if (devVer != 1)
            {
                throw new ArgumentException("Incorect value", "serNum");
            }

            byte[] hdr = new byte[BUFFER_HEADER_SIZE1 + BUFFER_HEADER_SIZE2];

            for (int i = 0; i < hdr.Length; i++)
            {
                hdr[i] = (byte)0x00;
            }

			string hdrDescStr = "ESKOP";
			for (int i = 0; i < hdrDescStr.Length; i++) 
			{
				hdr[i] = (byte)hdrDescStr[i];
			}

            string ids = "LANNOBEX_ESKOP_OFFLINE_0001";
            for (int i = BUFFER_HEADER_SIZE2; i < BUFFER_HEADER_SIZE2 + 24; i++)
            {
                hdr[i] = (byte)ids[i - BUFFER_HEADER_SIZE2];
            }

            for (int i = BUFFER_HEADER_SIZE2 + 24; i < BUFFER_HEADER_SIZE2 + 36; i++)
            {
				// Copies the first 12 characters of serNum, so a shorter string throws on
				// indexing.
				hdr[i] = (byte)serNum[i - BUFFER_HEADER_SIZE2 - 24];
            }

            // With no clock, the four bytes stay zero, and Parse reads them back as 2000-01-01
            // 00:00 UTC.
            if (devRtc != null)
            {
                DateTime dtRef = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Converting to UTC first makes a local time give the same seconds count that
                // Parse adds back in UTC.
                TimeSpan ts = devRtc.Value.ToUniversalTime() - dtRef;
                uint devTime = (uint)ts.TotalSeconds;
                DataIntepreter.ToBuffRev(hdr, BUFFER_HEADER_SIZE2 + 36, devTime);
            }

            if (measInt == 0)
            {
                measInt = 5;
            }

            DataIntepreter.ToBuffRev(hdr, BUFFER_HEADER_SIZE2 + 40, measInt);
            hdr[BUFFER_HEADER_SIZE2 + 44] = !hasCRC ? (byte)0x00 : (byte)0xFF;

            return hdr;
		}

        /// <summary>
        /// Hides the base check and adds the rule that characters 3 and 4 parse to 1. A serial with
        /// "02" there is rejected even when the base check passes.
        /// </summary>
        public static bool CheckSerialNumber(string serNum)
		{
			if (!BaseMMCHeader.CheckSerialNumber(serNum)) 
			{
				return false;
			}
			
			ushort devVer2;
            if (!ushort.TryParse(serNum.Substring(3, 2), out devVer2))
            {
                return false;
            }

            if (devVer2 != 1)
            {
                return false;
            }
			
			return true;
		}

        #region Properties

        public string DeviceName
        {
            get { return mDeviceName; }
        }

        public uint SerialNumber
        {
            get { return mSerialNumber; }
        }

        public ushort MeasInterval
        {
            get { return mMeasInterval; }
        }

        public ushort DevVersion
        {
            get { return mDevVersion; }
        }

        public DateTime? DevRTC
        {
            get { return mDevRTC; }
        }

        public bool HasCRC
        {
            get { return mHasCRC; }
        }
        #endregion //Properties

    }
}
