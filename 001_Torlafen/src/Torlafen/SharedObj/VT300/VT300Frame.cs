/*
 * Holds one received VT300 packet and decodes it in three calls. SetData stores the buffer, length
 * and sender; CheckFrame checks the length field and checksum; Parse reads the unit id and command
 * and passes the data to a VT300Report or VT300Alert. Status holds the result of the last step.
 */
using System;
using System.Net;

namespace Torlafen.SharedObj.VT300
{
    /// <summary>
    /// One VT300 GPRS packet: "$$", total length (2, BE), unit id (7 bytes, hex digits with
    /// F padding), command (2, BE), data, checksum (2, BE, CRC-CCITT from the first byte to the
    /// end of data), "\r\n".
    /// </summary>
    public class VT300Frame
    {
        public const UInt16 CmdReport = 0x9955;
        public const UInt16 CmdAlert = 0x9999;

        /// <summary>
        /// HeaderLen is 13 and TrailerLen is 4, so for a packet of length L the data starts at 13
        /// and is L - 17 bytes long.
        /// </summary>
        private const int HeaderLen = 2 + 2 + 7 + 2;
        private const int TrailerLen = 2 + 2;

        private byte[] mBuff;
        private int mLen;
        private IPEndPoint mClientIP;
        private DateTime mCreateTime;
        private FrameStatus mStatus;
        private UInt64 mUnitID;
        private UInt16 mCommand;
        private VT300Data mData;

        public VT300Frame()
        {
            mCreateTime = DateTime.Now;
            mStatus = FrameStatus.Unknown;
        }

        public void SetData(byte[] buf, int len, IPEndPoint ep)
        {
            // The buffer is kept by reference, not copied.
            mBuff = buf;
            mLen = len;
            mClientIP = ep;
        }

        public static UInt16 CalcCRC(byte[] buff, int startIdx, int length)
        {
            // Starts at 0xFFFF, feeds each byte in from the top bit with polynomial 0x1021, and
            // applies no final XOR.
            UInt16 crc = 0xFFFF;
            for (int i = startIdx; i < startIdx + length; i++)
            {
                crc ^= (UInt16)(buff[i] << 8);
                for (int j = 0; j < 8; j++)
                    crc = (crc & 0x8000) != 0 ? (UInt16)((crc << 1) ^ 0x1021) : (UInt16)(crc << 1);
            }
            return crc;
        }

        public bool CheckFrame()
        {
            // The length field at offset 2 must equal mLen, so buf and len must describe exactly
            // one packet.
            if (mBuff == null || mLen < HeaderLen + TrailerLen || mLen > mBuff.Length || DataIntepreter.AsUInt16(mBuff, 2) != mLen)
            {
                mStatus = FrameStatus.FrameLenFail;
                return false;
            }

            // The checksum sits 4 bytes before the end and covers everything before it. For mLen
            // 20 it covers bytes 0..15.
            if (DataIntepreter.AsUInt16(mBuff, (uint)(mLen - 4)) != CalcCRC(mBuff, 0, mLen - 4))
            {
                mStatus = FrameStatus.DataCRCFail;
                return false;
            }

            // CheckOk is distinct from OK, which only a successful Parse sets.
            mStatus = FrameStatus.CheckOk;
            return true;
        }

        /// <summary>
        /// Reads the unit id and command, and the report or alert data; other commands keep no
        /// data and end as UknownType.
        /// </summary>
        public bool Parse()
        {
            try
            {
                string id = "";
                // Each of bytes 4..10 gives two hex digits, trailing F digits are dropped, and the
                // rest is parsed as decimal. For example, 12 34 56 7F FF FF FF gives 1234567. Any
                // other letter left in the string throws and ends as ParseError.
                for (int i = 4; i < 11; i++)
                    id += mBuff[i].ToString("X2");
                mUnitID = UInt64.Parse(id.TrimEnd('F'));
                mCommand = DataIntepreter.AsUInt16(mBuff, 11);

                int dataLen = mLen - HeaderLen - TrailerLen;
                if (mCommand == CmdReport)
                    mData = new VT300Report(mCreateTime);
                else if (mCommand == CmdAlert)
                    mData = new VT300Alert(mCreateTime);
                else
                {
                    // An unknown command still returns true, and no data is parsed.
                    mStatus = FrameStatus.UknownType;
                    return true;
                }

                mStatus = mData.Parse(mBuff, HeaderLen, dataLen);
                return mStatus == FrameStatus.OK;
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }
        }

        public DateTime CreationTime { get { return mCreateTime; } }
        public FrameStatus Status { get { return mStatus; } }
        public UInt64 UnitID { get { return mUnitID; } }
        public UInt16 Command { get { return mCommand; } }
        public VT300Data Data { get { return mData; } }
        public IPEndPoint ClientIP { get { return mClientIP; } }
        public byte[] Buffer { get { return mBuff; } }
    }
}
