/*
 * Splits received bytes into frames and keeps the per-connection state they need from one call to
 * the next. ParseData and ParseDataDiag add incoming bytes to a BuffManager and recognise either a
 * 17-byte header frame or a length-prefixed data frame. Each frame then goes through GetFrame,
 * which checks the CRC, parses it, and carries the serial number and version numbers from frame to
 * frame. A header frame sets the serial number that later data frames receive. Static helpers
 * compute the CRC-16 and build outgoing command frames and acknowledgements.
 */
namespace Torlafen.SharedObj.Teltonica
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    public class TelFrameMgr
    {
        /// <summary>
        /// Process-wide totals of time spent in each parsing step, summed over every frame and
        /// never reset in this class.
        /// </summary>
        public static TimeSpan TMParse = TimeSpan.Zero;
        public static TimeSpan TMParse0CData = TimeSpan.Zero;
        public static TimeSpan TMParseDataRecords = TimeSpan.Zero;
        public static TimeSpan TMParseTimeAndPriority = TimeSpan.Zero;
        public static TimeSpan TMParseCan = TimeSpan.Zero;
        public static TimeSpan TMParseGPS = TimeSpan.Zero;
        public static TimeSpan TMParseIO = TimeSpan.Zero;
        /// <summary>
        /// Built on the first CalcCRC16 call.
        /// </summary>
        private static ushort[] CRC16Tab = null;
        private BuffManager BuffMgr = new BuffManager();
        /// <summary>
        /// Zero until a header frame is parsed; ParseData accepts a header only while this is zero.
        /// </summary>
        private ulong SerialNr = 0L;
        private int mVer1 = 0;
        private int mVer2 = 0;
        private int mVer3 = 0;

        /// <summary>
        /// Table-driven reflected CRC-16 with polynomial 0xA001 and initial value 0, computed over
        /// bytes startIndex to startIndex + length - 1. A zero length returns 0.
        /// </summary>
        public static ushort CalcCRC16(byte[] bytes, int startIndex, int length)
        {
            if (CRC16Tab == null)
            {
                InitCRC16Tab();
            }
            ushort crc = 0;
            for (int i = startIndex; i < (startIndex + length); i++)
            {
                // The low byte of the running CRC xor the input byte picks the table entry, and
                // the CRC then shifts right by one byte.
                byte index = (byte) (crc ^ bytes[i]);
                crc = (ushort) ((crc >> 8) ^ CRC16Tab[index]);
            }
            return crc;
        }

        /// <summary>
        /// Returns null when the CRC check fails or Parse leaves a status other than OK, so callers
        /// only receive fully parsed frames.
        /// </summary>
        private TelFrame GetFrame(byte[] frameBuff)
        {
            TelFrame frame = new TelFrame(this.mVer1, this.mVer2, this.mVer3);
            frame.SetData(frameBuff);
            if (!frame.CheckFrame())
            {
                return null;
            }
            frame.Parse();
            if (frame.Status != FrameStatus.OK)
            {
                return null;
            }
            // Copying the versions back lets a Header2 frame's values reach later frames; any
            // other frame hands back the values it was built with.
            this.mVer1 = frame.Ver1;
            this.mVer2 = frame.Ver2;
            this.mVer3 = frame.Ver3;
            // A header frame supplies the serial. Every other frame is stamped with the last
            // serial seen, which is 0 before any header arrives.
            if (frame.FrType == TelFrame.FrameType.Header)
            {
                this.SerialNr = frame.SerialNr;
                return frame;
            }
            frame.SerialNr = this.SerialNr;
            return frame;
        }

        /// <summary>
        /// Builds a frame in the layout CheckFrame verifies. It holds four zero bytes, then command
        /// length + 8 at bytes 4..7, then byte 8 = 12, a count of 1, type 5, the command length and
        /// the ASCII command. After those come a trailing count of 1, two zero bytes, and the CRC
        /// of bytes 8..15+n in the last two bytes. A 7-byte command gives a 27-byte frame with
        /// length field 15 and the CRC at bytes 25..26.
        /// </summary>
        public static byte[] GetGPRSConfigFrame(string cmd)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(cmd);
            byte[] dstArray = new byte[bytes.Length + 20];
            Array.Clear(dstArray, 0, 4);
            Array.Copy(BitConverterEx.GetBytes((uint) (bytes.Length + 8)), 0, dstArray, 4, 4);
            dstArray[8] = 12;
            dstArray[9] = 1;
            dstArray[10] = 5;
            Array.Copy(BitConverterEx.GetBytes((uint) bytes.Length), 0, dstArray, 11, 4);
            Array.Copy(bytes, 0, dstArray, 15, bytes.Length);
            dstArray[15 + bytes.Length] = 1;
            dstArray[0x10 + bytes.Length] = 0;
            dstArray[0x11 + bytes.Length] = 0;
            Array.Copy(BitConverterEx.GetBytes(CalcCRC16(dstArray, 8, bytes.Length + 8)), 0, dstArray, 0x12 + bytes.Length, 2);
            return dstArray;
        }

        /// <summary>
        /// Builds an acknowledgement of two zero bytes followed by frameCnt in bytes 2..3; always
        /// returns true.
        /// </summary>
        public bool GetConfirmMeas(out byte[] frame, ushort frameCnt)
        {
            frame = new byte[4];
            Array.Clear(frame, 0, 4);
            DataIntepreter.ToBuff(frame, 2u, frameCnt);
            return true;
        }

        private static void InitCRC16Tab()
        {
            CRC16Tab = new ushort[0x100];
            for (ushort i = 0; i < CRC16Tab.Length; i = (ushort) (i + 1))
            {
                ushort crc = 0;
                ushort value = i;
                for (byte j = 0; j < 8; j = (byte) (j + 1))
                {
                    // Shifts the index bits out one at a time and xors in 0xA001 whenever the low
                    // bit of crc xor value is set, which is the bit-by-bit form of the same CRC.
                    if (((crc ^ value) & 1) != 0)
                    {
                        crc = (ushort) ((crc >> 1) ^ 0xa001);
                    }
                    else
                    {
                        crc = (ushort) (crc >> 1);
                    }
                    value = (ushort) (value >> 1);
                }
                CRC16Tab[i] = crc;
            }
        }

        /// <summary>
        /// Decodes at most one frame per call. Returns false, after clearing the buffer, when the
        /// buffered bytes start with neither known layout or the frame fails; true with an empty
        /// list means more bytes are needed.
        /// </summary>
        public bool ParseData(byte[] buff, int dataLen, out List<TelFrame> frameList)
        {
            this.BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<TelFrame>();
            int length = this.BuffMgr.GetLength();
            // Fewer than 8 bytes cannot hold the data-frame prefix, so a count of 0 is passed and
            // the call returns true to wait for more data.
            if (length < 8)
            {
                this.BuffMgr.RemoveFirstBytes(0);
                return true;
            }
            // A header starts with bytes 00 0F and is accepted only before any serial is known.
            if (((this.SerialNr == 0L) && (this.BuffMgr.GetByte(0) == 0)) && (this.BuffMgr.GetByte(1) == 15))
            {
                if (length < 0x11)
                {
                    this.BuffMgr.RemoveFirstBytes(0);
                    return true;
                }
                byte[] frameBuff = this.BuffMgr.GetBuff(0, 0x11);
                if (frameBuff == null)
                {
                    this.BuffMgr.RemoveFirstBytes(0);
                    return true;
                }
                TelFrame frame = this.GetFrame(frameBuff);
                // The buffer is cleared once a frame has been taken, whether or not it parsed.
                this.BuffMgr.Clear();
                if (frame == null)
                {
                    return false;
                }
                frameList.Add(frame);
                return true;
            }
            if (((this.BuffMgr.GetByte(0) == 0) && (this.BuffMgr.GetByte(1) == 0)) && ((this.BuffMgr.GetByte(2) == 0) && (this.BuffMgr.GetByte(3) == 0)))
            {
                if (length < 9)
                {
                    this.BuffMgr.RemoveFirstBytes(0);
                    return true;
                }
                // The length field is bytes 4..7, most significant first, with the top bit masked
                // so the result is never negative. For example, 00 00 01 2C gives 300.
                int frameLen = ((((this.BuffMgr.GetByte(4) & 0x7f) * 0x1000000) + (this.BuffMgr.GetByte(5) * 0x10000)) + (this.BuffMgr.GetByte(6) * 0x100)) + this.BuffMgr.GetByte(7);
                // Three bytes or fewer cannot hold a payload, so such input clears the buffer and
                // fails.
                if (frameLen <= 3)
                {
                    this.BuffMgr.Clear();
                    return false;
                }
                // Adds the 8 prefix bytes and the 4 trailing bytes, so 300 becomes a 312-byte
                // frame.
                frameLen += 12;
                byte[] dataFrameBuff = this.BuffMgr.GetBuff(0, frameLen);
                // A null buffer is treated as an incomplete frame: a count of 0 is passed and the
                // call returns true to wait for more data.
                if (dataFrameBuff == null)
                {
                    this.BuffMgr.RemoveFirstBytes(0);
                    return true;
                }
                TelFrame dataFrame = this.GetFrame(dataFrameBuff);
                this.BuffMgr.Clear();
                if (dataFrame == null)
                {
                    return false;
                }
                frameList.Add(dataFrame);
                return true;
            }
            this.BuffMgr.Clear();
            return false;
        }

        /// <summary>
        /// Scans every byte offset for either layout, so it can step over unrecognised bytes and
        /// return several frames per call. Results come only through frameList, and the return
        /// value is 0 on every path.
        /// </summary>
        public int ParseDataDiag(byte[] buff, int dataLen, out List<TelFrame> frameList)
        {
            this.BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<TelFrame>();
            int length = this.BuffMgr.GetLength();
            int index = 0;
            while (index < length)
            {
                // Fewer than four bytes left cannot start a frame, so the bytes from index on stay
                // buffered for the next call.
                if ((index + 4) > length)
                {
                    this.BuffMgr.RemoveFirstBytes(index);
                    return 0;
                }
                if ((this.BuffMgr.GetByte(index) == 0) && (this.BuffMgr.GetByte(index + 1) == 15))
                {
                    if ((index + 0x11) > length)
                    {
                        this.BuffMgr.RemoveFirstBytes(index);
                        return 0;
                    }
                    byte[] frameBuff = this.BuffMgr.GetBuff(index, 0x11);
                    if (frameBuff == null)
                    {
                        this.BuffMgr.RemoveFirstBytes(index);
                        return 0;
                    }
                    TelFrame headerFrame = this.GetFrame(frameBuff);
                    if (headerFrame != null)
                    {
                        frameList.Add(headerFrame);
                        if (headerFrame.Status == FrameStatus.OK)
                        {
                            // Together with index++ below, this skips the whole 17-byte header. A
                            // frame that fails GetFrame advances by only one byte, so the scan
                            // resynchronises.
                            index += 0x10;
                        }
                    }
                }
                else if (((this.BuffMgr.GetByte(index) == 0) && (this.BuffMgr.GetByte(index + 1) == 0)) && ((this.BuffMgr.GetByte(index + 2) == 0) && (this.BuffMgr.GetByte(index + 3) == 0)))
                {
                    if ((index + 9) > length)
                    {
                        this.BuffMgr.RemoveFirstBytes(index);
                        return 0;
                    }
                    // Only payloads whose byte 8 is 8 or 12 are decoded here.
                    if ((this.BuffMgr.GetByte(index + 8) != 8) && (this.BuffMgr.GetByte(index + 8) != 12))
                    {
                        // Unknown codec: its four zero preamble bytes are skipped, so the rest of
                        // the preamble is not taken for another frame start.
                        index += 4;
                        continue;
                    }
                    int frameLen = ((((this.BuffMgr.GetByte(index + 4) & 0x7f) * 0x1000000) + (this.BuffMgr.GetByte(index + 5) * 0x10000)) + (this.BuffMgr.GetByte(index + 6) * 0x100)) + this.BuffMgr.GetByte(index + 7);
                    if (frameLen > 3)
                    {
                        frameLen += 12;
                        byte[] dataFrameBuff = this.BuffMgr.GetBuff(index, frameLen);
                        if (dataFrameBuff == null)
                        {
                            this.BuffMgr.RemoveFirstBytes(index);
                            return 0;
                        }
                        TelFrame dataFrame = this.GetFrame(dataFrameBuff);
                        if (dataFrame != null)
                        {
                            frameList.Add(dataFrame);
                            if (dataFrame.Status == FrameStatus.OK)
                            {
                                // Together with index++, this moves past the whole frame: a
                                // 38-byte frame at index 0 leaves index at 38.
                                index += frameLen - 1;
                            }
                        }
                    }
                }
                index++;
            }
            // Every scanned byte is then removed, including bytes that were skipped over.
            this.BuffMgr.RemoveFirstBytes(length);
            return 0;
        }

        public ulong SerialNumber =>
            this.SerialNr;
    }
}
