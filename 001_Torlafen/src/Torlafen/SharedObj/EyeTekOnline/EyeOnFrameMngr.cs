/*
 * Turns a coded byte stream from an online device into frames, and codes outgoing frames. Incoming
 * chunks are XOR-decoded in place with a running key taken from EyeTekOnlineFrame.CRC8_Tab. They
 * are then split by the length byte that opens each frame, and a frame cut across chunks is held
 * in mBuffer until the rest arrives. Decoding and coding each keep their own table positions,
 * which carry over between calls, so chunks must be passed in stream order; Reset returns both to
 * the start. An Initialization frame supplies the serial number and software version passed to
 * later frames.
 */
using System.Collections.Generic;

namespace Torlafen.SharedObj.EyeTekOnline
{
    public class EyeOnFrameMngr
    {
        /// <summary>
        /// Splits the table into a low part (0 to 126) and a high part (127 to 255), one for each
        /// index.
        /// </summary>
        private const int DivisionNo = 0x7f;
        /// <summary>
        /// A partial frame carried between ParseData calls, with mDataLen bytes filled so far.
        /// </summary>
        private byte[] mBuffer;
        private int mDataLen;
        private uint mSerialNumber;
        private ushort mSoftVersion;
        private int mDecodeLo;
        private int mDecodeHi;
        private int mCodeLo;
        private int mCodeHi;

        public EyeOnFrameMngr()
        {
            mBuffer = null;
            mDataLen = 0;
            mDecodeLo = 0;
            mDecodeHi = DivisionNo; //127
            mCodeLo = 0;
            mCodeHi = DivisionNo; //127
            mSerialNumber = 0;
            mSoftVersion = 0;
        }
        #region Being work horse

        /// <summary>
        /// Decodes buff in place, then appends each complete frame to lst. It returns false as soon
        /// as a frame's status is not OK, and true otherwise, keeping any trailing partial frame.
        /// Example: with no partial frame, a 10-byte chunk starting with 6 yields one frame; if
        /// byte 6 holds 8, the remaining 4 bytes are stored, and a following 4-byte chunk completes
        /// that 8-byte frame.
        /// </summary>
        public bool ParseData(List<EyeTekOnlineFrame> lst, byte[] buff, int dataLen)
        {
            DecodeBuff(buff, dataLen);
            int bytesCount = 0;
            int pos = 0;
            // The frame length comes from the first byte of the partial frame if there is one,
            // otherwise from the chunk.
            int fullFrame = (mDataLen > 0 ? mBuffer[0] : buff[pos]);
            while (fullFrame <= (mDataLen + (dataLen - bytesCount)))
            {
                if (mDataLen == 0)
                {
                    mBuffer = new byte[fullFrame];
                }
                // Only the bytes still missing from the current frame are copied, so a partial
                // frame is completed at its end.
                for (int i = 0; i < (fullFrame - mDataLen); i++)
                {
                    mBuffer[mDataLen + i] = buff[pos + i];
                }
                EyeTekOnlineFrame f = NewFrame(mBuffer);
                lst.Add(f);
                if (f.Status != FrameStatus.OK)
                {
                    return false;
                }
                pos += (fullFrame - mDataLen);
                bytesCount += (fullFrame - mDataLen);
                mDataLen = 0;
                if (dataLen == bytesCount)
                {
                    return true;
                }
                // The next frame's length is the byte straight after the frame just taken.
                fullFrame = buff[pos];
            }
            if ((mDataLen == 0) && (fullFrame > 0))
            {
                mBuffer = new byte[fullFrame];
            }
            // Leftover bytes start a new partial frame or extend the existing one.
            for (int i = 0; i < (dataLen - bytesCount); i++)
            {
                mBuffer[mDataLen++] = buff[pos + i];
            }
            return true;
        }

        /// <summary>
        /// Builds an 11-byte frame: the length, the request code, 8 configuration bytes at offset
        /// 2, and a CRC over the first 10 bytes. The whole frame is then coded, which advances the
        /// code indices. Always returns true.
        /// </summary>
        public bool GetConfigFrame(out byte[] confBuff, EyeTekOnlineConfigData data)
        {
            confBuff = new byte[11];
            confBuff[0] = 11;
            confBuff[1] = (byte)FrameRequests.Configure;
            data.ToFrame(ref confBuff, 2);
            confBuff[confBuff.Length - 1] = EyeTekOnlineFrame.CountCRC(confBuff, 0, confBuff.Length - 1);
            CodeBuff(confBuff, confBuff.Length);
            return true;
        }

        /// <summary>
        /// Builds a 5-byte frame with the count at offsets 2 and 3 and a CRC over the first 4
        /// bytes. Unlike GetConfigFrame, it does not pass the bytes through CodeBuff, so the code
        /// indices are unchanged.
        /// </summary>
        public bool GetConfirmMeas(out byte[] frame, ushort frameCnt)
        {
            byte[] buff = new byte[5];
            buff[0] = 5;
            buff[1] = (byte)FrameDataType.MeasureConfirmation;
            DataIntepreter.ToBuffRev(buff, 2U, frameCnt);
            buff[4] = EyeTekOnlineFrame.CountCRC(buff, 0, buff.Length - 1);
            frame = buff;
            return true;
        }

        /// <summary>
        /// Codes in place by XORing each byte with two table entries. The low index cycles through
        /// 127 values and the high index through 129 (127 to 255), so the pair of entries repeats
        /// every 16383 bytes; positions carry over between calls.
        /// </summary>
        public void CodeBuff(byte[] buff, int dataLen)
        {
            byte val = 0;
            for (int i = 0; i < dataLen; i++)
            {
                val = buff[i];
                val ^= EyeTekOnlineFrame.CRC8_Tab[mCodeLo++];
                val ^= EyeTekOnlineFrame.CRC8_Tab[mCodeHi++];
                if (mCodeLo >= DivisionNo)
                {
                    mCodeLo = 0;
                }
                if (mCodeHi >= 256)
                {
                    mCodeHi = DivisionNo;
                }
                buff[i] = val;
            }
        }

        /// <summary>
        /// Clears the partial frame and both index pairs; the serial number and software version
        /// are kept.
        /// </summary>
        public void Reset()
        {
            mDecodeLo = 0;
            mDecodeHi = DivisionNo;
            mCodeLo = 0;
            mCodeHi = DivisionNo;
            mDataLen = 0;
        }

        /// <summary>
        /// Mirrors CodeBuff but uses its own indices, so the incoming and outgoing streams advance
        /// independently.
        /// </summary>
        private void DecodeBuff(byte[] buff, int dataLen)
        {
            byte val = 0;
            for (int i = 0; i < dataLen; i++)
            {
                val = buff[i];
                val ^= EyeTekOnlineFrame.CRC8_Tab[mDecodeLo++];
                val ^= EyeTekOnlineFrame.CRC8_Tab[mDecodeHi++];
                if (mDecodeLo >= DivisionNo)
                {
                    mDecodeLo = 0;
                }
                if (mDecodeHi >= 256)
                {
                    mDecodeHi = DivisionNo;
                }
                buff[i] = val;
            }
        }

        /// <summary>
        /// The new frame gets the current serial number and software version. Only a frame that
        /// passes CheckFrame and Parse and is of type Initialization replaces them. Parse runs only
        /// if CheckFrame passes, and the frame is returned whatever the checks say.
        /// </summary>
        private EyeTekOnlineFrame NewFrame(byte[] buff)
        {
            EyeTekOnlineFrame ef = new EyeTekOnlineFrame();
            ef.SetData(buff, mSerialNumber, mSoftVersion);
            if (ef.CheckFrame() && (ef.Parse() && (ef.FrameType == FrameDataType.Initialization)))
            {
                mSerialNumber = ef.SerialNumber;
                mSoftVersion = ef.SoftVersion;
            }
            return ef;
        }
        #endregion

        public uint SerialNumber { get { return mSerialNumber; } }
        public ushort SoftVersion { get { return mSoftVersion; } }
    }
}
