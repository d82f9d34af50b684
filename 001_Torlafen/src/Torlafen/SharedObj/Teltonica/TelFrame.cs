/*
 * Holds one raw device frame and decodes it into typed content: byte 1 and byte 8 pick the layout,
 * which then yields records, a serial number, three version numbers or a text reply, and Status
 * reports how decoding went. A buffer arrives through SetData, FromStream or DeSerialize.
 * CheckFrame and then Parse must run before FrType, Records, SerialNr or the confirmation reply
 * mean anything. ToStream and FromStream use a 24-byte header that begins with a marker value,
 * while Serialize and DeSerialize use a plain 20-byte prefix; both carry the serial number,
 * creation ticks and buffer length. Each parse step adds its elapsed time to static totals on
 * TelFrameMgr.
 */
namespace Torlafen.SharedObj.Teltonica
{
    using Torlafen.DataTypes;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    public class TelFrame : IFrame
    {
        /// <summary>
        /// Written at the start of every header by ToStream; FromStream scans the stream for it to
        /// find where a stored frame begins.
        /// </summary>
        private const uint DataMagic = 0x4559454F;
        /// <summary>
        /// Raw frame bytes, including the 8-byte prefix and the trailing 4 bytes. Null until a
        /// buffer is supplied; only ToStream checks it for null before indexing.
        /// </summary>
        private byte[] mBuff = null;
        /// <summary>
        /// Defaults to construction time and is replaced by the stored ticks when a frame is read
        /// back; parsed records use it as their base time.
        /// </summary>
        private DateTime mCreateTime = DateTime.UtcNow;
        private string mConfigReply = "";
        private FrameType mFrameType = FrameType.Unknown;
        private int mVer1 = 0;
        private int mVer2 = 0;
        private int mVer3 = 0;
        private ulong mSerialNr = 0L;
        private FrameStatus mStatus = FrameStatus.Unknown;
        private List<TelRecord> mRecords = new List<TelRecord>();

        public TelFrame()
        {
        }

        /// <summary>
        /// Carries version numbers learned from an earlier frame, so a frame that does not contain
        /// them still reports them. A Header2 payload overwrites them in Parse0CData.
        /// </summary>
        public TelFrame(int v1, int v2, int v3)
        {
            this.mVer1 = v1;
            this.mVer2 = v2;
            this.mVer3 = v3;
        }

        public bool CheckFrame()
        {
            // Byte 1 is zero only in the data layout, and only that layout carries a CRC. For a
            // 38-byte frame the CRC is computed over bytes 8..33 (38 - 12 = 26 bytes) and compared
            // with bytes 36..37. Other layouts, such as the 17-byte header, pass without a check.
            if (this.mBuff[1] <= 0)
            {
                ushort calcCRC = TelFrameMgr.CalcCRC16(this.mBuff, 8, this.mBuff.Length - 12);
                ushort frameCRC = BitConverterEx.ToUInt16(this.mBuff, this.mBuff.Length - 2);
                return (calcCRC == frameCRC);
            }
            return true;
        }

        public void DeSerialize(BinaryReader rd)
        {
            // Reads in the same order Serialize writes: serial, creation ticks, byte count, then
            // the bytes.
            this.mSerialNr = rd.ReadUInt64();
            long ticks = rd.ReadInt64();
            this.mCreateTime = new DateTime(ticks);
            int count = rd.ReadInt32();
            this.mBuff = rd.ReadBytes(count);
        }

        public bool FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            // Seeking is required because the search below rewinds the stream by four bytes after
            // each miss.
            if (!stream.CanRead || !stream.CanSeek)
            {
                return false;
            }
            // 44 bytes give room for the 24-byte read plus up to 20 more bytes, so a full 24-byte
            // header can always start at the matched offset.
            byte[] header = new byte[0x2c];
            int buffLen = 0;
            while (true)
            {
                if (stream.Read(header, 0, 0x18) < 0x18)
                {
                    return false;
                }
                // Tests offsets 0 to 19, which are the starts whose four marker bytes fit inside
                // the 24 bytes read.
                for (int index = 0; index <= 0x13; index++)
                {
                    if (DataIntepreter.AsUInt32(header, (uint) index) == DataMagic)
                    {
                        // A match at offset k leaves k header bytes unread, so they are appended
                        // at position 24. For example, k = 5 reads 5 more bytes and the header
                        // then spans bytes 5..28.
                        if ((index > 0) && (stream.Read(header, 0x18, index) < index))
                        {
                            return false;
                        }
                        buffLen = (int) DataIntepreter.AsUInt32(header, (uint) (index + 4));
                        long ticks = DataIntepreter.AsLong(header, (uint) (index + 8));
                        this.mCreateTime = new DateTime(ticks);
                        this.mSerialNr = DataIntepreter.AsUInt64(header, (uint) (index + 0x10));
                        break;
                    }
                }
                if (buffLen > 0)
                {
                    break;
                }
                // No usable header here. Backing up four bytes makes the next 24-byte read start
                // at offset 20 of this one, the first start the scan could not test, so a marker
                // that straddles two reads is still found.
                stream.Seek(-4L, SeekOrigin.Current);
            }
            this.mBuff = new byte[buffLen];
            // Returns false when the stream ends before the full payload; in that case mBuff is
            // sized but only partly filled.
            return (stream.Read(this.mBuff, 0, buffLen) == buffLen);
        }

        /// <summary>
        /// Only Header and plain Data frames have a reply. Every other type, including Data0x0C,
        /// returns false and leaves frame null.
        /// </summary>
        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = null;
            switch (this.mFrameType)
            {
                case FrameType.Header:
                    frame = new byte[1];
                    frame[0] = 1;
                    break;

                case FrameType.Data:
                    frame = new byte[4];
                    Array.Clear(frame, 0, 4);
                    // The count is cast to a byte, so it wraps above 255. Three parsed records
                    // give the reply 00 00 00 03.
                    frame[3] = (byte) this.mRecords.Count;
                    break;

                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 8 bytes of serial, 8 bytes of ticks and 4 bytes of length, matching what Serialize
        /// writes before the buffer.
        /// </summary>
        public int GetSerializeDataLength() =>
            (20 + this.mBuff.Length);

        /// <summary>
        /// Always returns true; the outcome is carried by Status and FrType. Status starts as OK
        /// and is lowered only by the sub-parsers.
        /// </summary>
        public bool Parse()
        {
            DateTime utcNow = DateTime.UtcNow;
            this.mStatus = FrameStatus.OK;
            byte num = this.mBuff[1];
            if (num != 0)
            {
                // A nonzero byte 1 other than 15 leaves the type Unknown with status OK.
                if (num == 15)
                {
                    this.mFrameType = FrameType.Header;
                    this.ParseSerial();
                }
            }
            else
            {
                this.mFrameType = FrameType.Data;
                // Byte 8 selects the decoder: 12 goes to Parse0CData, and any other value goes to
                // the record decoder.
                if (this.mBuff[8] == 12)
                {
                    this.mFrameType = FrameType.Data0x0C;
                    this.Parse0CData();
                }
                else
                {
                    this.ParseDataRecords();
                }
            }
            TelFrameMgr.TMParse += DateTime.UtcNow - utcNow;
            return true;
        }

        /// <summary>
        /// Decodes payloads whose type byte at offset 10 is 6 or 7. Any other type value leaves the
        /// frame as Data0x0C with no records and status OK.
        /// </summary>
        private void Parse0CData()
        {
            DateTime utcNow = DateTime.UtcNow;
            byte[] dst = new byte[8];
            Array.Copy(this.mBuff, 11, dst, 0, 4);
            Array.Reverse(dst, 0, 4);
            // Bytes 11..14 hold the payload length with the most significant byte first. Reversing
            // them lets BitConverter read the value on a little-endian host, so 00 00 00 1A gives
            // 26.
            int dataLen = BitConverter.ToInt32(dst, 0);
            // The length must fit in the buffer after the 20 bytes of fixed fields that surround
            // the payload.
            if ((dataLen < 0) || (dataLen > (this.mBuff.Length - 20)))
            {
                this.mStatus = FrameStatus.ParseError;
                TelFrameMgr.TMParse0CData += DateTime.UtcNow - utcNow;
            }
            else
            {
                string text;
                if (this.mBuff[10] == 6)
                {
                    if (((this.mBuff[15] == 0x43) && (this.mBuff[0x10] == 0x41)) && (this.mBuff[0x11] == 0x4e))
                    {
                        this.mFrameType = FrameType.CanNoTime;
                        // Six of the counted bytes are not text, so a shorter payload cannot hold
                        // any text.
                        if (dataLen < 6)
                        {
                            this.mStatus = FrameStatus.ParseError;
                        }
                        else
                        {
                            TelRecord item = new TelRecord(this.mCreateTime);
                            // The record time is the creation time with its milliseconds removed,
                            // and the text starts at byte 19.
                            item.ParseCan(this.mCreateTime.AddMilliseconds(-this.mCreateTime.Millisecond), Encoding.ASCII.GetString(this.mBuff, 0x13, dataLen - 6));
                            this.mRecords.Add(item);
                        }
                    }
                    else if ((((this.mBuff[15] == 0x23) && (this.mBuff[0x10] == 70)) && (this.mBuff[0x11] == 0x4d)) && (this.mBuff[0x12] == 0x34))
                    {
                        this.mFrameType = FrameType.Header2;
                        try
                        {
                            // Each version is two ASCII digits at offsets 42, 45 and 48. Non-digit
                            // text or a buffer that is too short throws and sets ParseError, and
                            // any versions parsed before the failure stay in place.
                            text = Encoding.ASCII.GetString(this.mBuff, 0x2a, 2);
                            this.mVer1 = int.Parse(text);
                            text = Encoding.ASCII.GetString(this.mBuff, 0x2d, 2);
                            this.mVer2 = int.Parse(text);
                            text = Encoding.ASCII.GetString(this.mBuff, 0x30, 2);
                            this.mVer3 = int.Parse(text);
                        }
                        catch
                        {
                            this.mStatus = FrameStatus.ParseError;
                        }
                    }
                    else if (this.mBuff[15] == 0x23)
                    {
                        this.mFrameType = FrameType.ConfigReply;
                        // The reply length comes from bytes 13..14, which are the low 16 bits of
                        // the big-endian payload length. The text starts at byte 15.
                        int replyLen = ((this.mBuff[13] << 8) & 0xff00) + this.mBuff[14];
                        this.mConfigReply = Encoding.ASCII.GetString(this.mBuff, 15, replyLen);
                    }
                    else
                    {
                        // Any other type-6 payload is accepted as OK, but it produces no records
                        // and keeps the type Data0x0C.
                        this.mStatus = FrameStatus.OK;
                        TelFrameMgr.TMParse0CData += DateTime.UtcNow - utcNow;
                        return;
                    }
                }
                else if (this.mBuff[10] == 7)
                {
                    // A type-7 frame of at least 26 bytes is decoded only when bytes 23..25 hold
                    // the same three-byte marker that the type-6 branch tests at 15..17. Shorter
                    // frames skip the marker test and go straight to the length check.
                    if ((this.mBuff.Length >= 0x1a) && (((this.mBuff[0x17] != 0x43) || (this.mBuff[0x18] != 0x41)) || (this.mBuff[0x19] != 0x4e)))
                    {
                        this.mStatus = FrameStatus.OK;
                        TelFrameMgr.TMParse0CData += DateTime.UtcNow - utcNow;
                        return;
                    }
                    // Fourteen counted bytes come before the text, which starts at byte 27.
                    if (dataLen < 14)
                    {
                        this.mStatus = FrameStatus.ParseError;
                        TelFrameMgr.TMParse0CData += DateTime.UtcNow - utcNow;
                        return;
                    }
                    text = Encoding.ASCII.GetString(this.mBuff, 0x1b, dataLen - 14);
                    this.mFrameType = FrameType.CanWithTime;
                    // Time and priority are read starting at byte 15, and that decoded time, not
                    // the creation time, stamps the text record.
                    int index = 15;
                    TelRecord process = new TelRecord(this.mCreateTime);
                    process.ParseTimeAndPriority(this.mBuff, ref index);
                    process.ParseCan(process.RTCDate, text);
                    this.mRecords.Add(process);
                }
                TelFrameMgr.TMParse0CData += DateTime.UtcNow - utcNow;
            }
        }

        private void ParseDataRecords()
        {
            DateTime utcNow = DateTime.UtcNow;
            // Byte 9 holds the record count, and records start at byte 10. Each parser advances
            // index past the bytes it consumed, so the three calls must run in this order.
            int recordsCount = this.mBuff[9];
            if (recordsCount == 0)
            {
                this.mStatus = FrameStatus.Corrupted;
            }
            else
            {
                int index = 10;
                int recordNr = 0;
                while (recordNr < recordsCount)
                {
                    try
                    {
                        TelRecord item = new TelRecord(this.mCreateTime);
                        item.ParseTimeAndPriority(this.mBuff, ref index);
                        item.ParseGPS(this.mBuff, ref index);
                        item.ParseIO(this.mBuff, ref index);
                        this.mRecords.Add(item);
                    }
                    catch
                    {
                        // A record that throws ends the loop with ParseError, but records parsed
                        // before it remain in Records.
                        this.mStatus = FrameStatus.ParseError;
                        break;
                    }
                    recordNr++;
                }
                TelFrameMgr.TMParseDataRecords += DateTime.UtcNow - utcNow;
            }
        }

        private bool ParseSerial()
        {
            try
            {
                // The serial is 15 ASCII digits at bytes 2..16, which is why header frames are 17
                // bytes long.
                this.mSerialNr = ulong.Parse(Encoding.ASCII.GetString(this.mBuff, 2, 15));
                return true;
            }
            catch
            {
                this.mStatus = FrameStatus.ParseError;
                return false;
            }
        }

        public void Serialize(BinaryWriter wr)
        {
            wr.Write(this.mSerialNr);
            wr.Write(this.mCreateTime.Ticks);
            wr.Write(this.mBuff.Length);
            wr.Write(this.mBuff);
        }

        public void SetData(byte[] buff)
        {
            this.mBuff = buff;
        }

        /// <summary>
        /// Writes a 24-byte header (marker, length, ticks, serial) followed by the buffer, in the
        /// form FromStream reads back. Returns the stream position where the header began.
        /// </summary>
        public long ToStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            if (this.mBuff == null)
            {
                throw new Exception("Object not initialized.");
            }
            byte[] array = new byte[0x18];
            DataIntepreter.ToBuff(array, 0u, DataMagic);
            DataIntepreter.ToBuff(array, 4u, (uint) this.mBuff.Length);
            DataIntepreter.ToBuff(array, 8u, this.mCreateTime.Ticks);
            DataIntepreter.ToBuff(array, 0x10u, this.mSerialNr);
            long position = stream.Position;
            stream.Write(array, 0, array.Length);
            stream.Write(this.mBuff, 0, this.mBuff.Length);
            return position;
        }

        public string ConfigReply =>
            this.mConfigReply;

        public byte[] Buffer =>
            this.mBuff;

        public DateTime CreationTime =>
            this.mCreateTime;

        public DeviceType DevType =>
            DeviceType.Teltonika;

        public string DevName =>
            this.mSerialNr.ToString();

        public FrameType FrType =>
            this.mFrameType;

        public ulong SerialNr
        {
            get => 
                this.mSerialNr;
            set =>
                this.mSerialNr = value;
        }

        public FrameStatus Status =>
            this.mStatus;

        /// <summary>
        /// Gives the latest record time among all records, or DateTime.MinValue when there are
        /// none.
        /// </summary>
        public DateTime RecordTime
        {
            get
            {
                if (this.mRecords == null)
                {
                    return DateTime.MinValue;
                }
                DateTime minValue = DateTime.MinValue;
                foreach (TelRecord current in this.mRecords)
                {
                    if (minValue < current.RTCDate)
                    {
                        minValue = current.RTCDate;
                    }
                }
                return minValue;
            }
        }

        public List<TelRecord> Records =>
            this.mRecords;

        public int Ver1 =>
            this.mVer1;

        public int Ver2 =>
            this.mVer2;

        public int Ver3 =>
            this.mVer3;

        public enum FrameType
        {
            Unknown,
            Header,
            Data,
            Data0x0C,
            CanNoTime,
            CanWithTime,
            Header2,
            ConfigReply
        }
    }
}
