/*
 * Holds one raw G626 device message and turns it into frame metadata and, for position and cell
 * messages, a G626Record. A caller sets the bytes with SetData and then calls Parse. Parse splits
 * the ASCII text into fields, reads the serial number and hands the fields to G626Record.Parse,
 * and Status and Record then report the result. The same bytes can be written to a stream behind a
 * 24-byte header and found again by scanning for DataMagic, or saved through BinaryWriter and
 * BinaryReader. CreationTime comes from when the object was built or from the stored ticks, never
 * from the message text.
 */
using System;
using System.IO;
using System.Text;

namespace Torlafen.SharedObj.G626
{
    public class G626Frame : IFrame
    {
        /// <summary>
        /// Marker that ToStream writes at the start of every stream header and that FromStream
        /// searches for to find the next frame.
        /// </summary>
        private const uint DataMagic = 0x4559454F;

        public enum FrameType
        {
            Unknown = 0,
            Header,
            TXTGps,         // GS
            TXTCll,         // GS
        }

        // Data
        private byte[] mBuff;
        /// <summary>
        /// Local time when the object was built. FromStream and DeSerialize overwrite it with
        /// stored ticks, and it is passed to G626Record.Parse as the record's creation time.
        /// </summary>
        private DateTime mCreateTime;
        // Info
        private ulong mSerialNr;
        private FrameStatus mStatus;
        private FrameType mFrameType;

        private G626Record mRecord;

        public G626Frame()
        {
            mBuff = null;
            mCreateTime = DateTime.Now;
            mSerialNr = 0;
            mStatus = FrameStatus.Unknown;
            mFrameType = FrameType.Unknown;
        }
        public void SetData(byte[] buff)
        {
            mBuff = buff;
        }
        public bool CheckFrame()
        {
            return true;
        }
        public bool Parse()
        {
            // Status starts as OK and ParseTxtFrame may change it. A buffer that does not start
            // with '*' is never parsed, so it keeps FrameType.Unknown and no record, and ends as
            // ParseError.
            mStatus = FrameStatus.OK;

            if (mBuff[0] == '*')
                ParseTxtFrame();

            // Header frames carry no record, so they are the one kind let through without one. The
            // return value only says whether a record exists or the frame is a header. A frame
            // whose serial failed to parse, or whose record has no valid date, still returns true
            // while Status shows ParseError or FrameRTCError.
            if (mRecord == null && mFrameType != FrameType.Header)
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }
        public bool GetConfirmationFrame(out byte[] frame)
        {
            throw new NotSupportedException();
        }

        public long ToStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (mBuff == null)
                throw new Exception("Object not initialized.");

            // Header layout: bytes 0-3 hold DataMagic, 4-7 the payload length, 8-15 the creation
            // ticks and 16-23 the serial number. FromStream reads the same offsets.
            byte[] streamHeader = new byte[24];

            DataIntepreter.ToBuff(streamHeader, 0, DataMagic);
            DataIntepreter.ToBuff(streamHeader, 4, (uint)mBuff.Length);
            DataIntepreter.ToBuff(streamHeader, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(streamHeader, 16, mSerialNr);

            long startPos = stream.Position;
            stream.Write(streamHeader, 0, streamHeader.Length);
            stream.Write(mBuff, 0, mBuff.Length);

            // Returns the stream position where the header begins, not the number of bytes
            // written, so a caller can seek back to this frame.
            return startPos;
        }
        public bool FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            // Seeking is required because the magic scan steps back in the stream between windows.
            if (!stream.CanRead || !stream.CanSeek)
                return false;

            // 24 header bytes plus up to 19 more bytes read when the magic is found at an offset.
            byte[] hdr = new byte[44];
            int readLength = 0;
            // Scans forward in 24-byte windows until it finds a header with a positive length.
            // Each window tests magic start offsets 0 to 19. After a miss the stream moves back 4
            // bytes, so the next window starts 20 bytes later and tests offset 20 as its offset 0,
            // leaving no gap.
            while (true)
            {
                // head
                if (stream.Read(hdr, 0, 24) < 24)
                    return false;
                // check magic
                for (int i = 0; i <= 19; ++i)
                {
                    if (DataIntepreter.AsUInt32(hdr, (uint)i) == DataMagic)
                    {
                        // If the header began i bytes into the window, its last i bytes are still
                        // unread. They go into hdr[24..], so hdr[i..i+23] holds the whole header.
                        // For i = 3, three more bytes are read and the length field starts at
                        // hdr[7].
                        if (i > 0)
                        {
                            if (stream.Read(hdr, 24, i) < i)
                                return false;
                        }
                        readLength = (int)DataIntepreter.AsUInt32(hdr, (uint)(i + 4));
                        long ticks = DataIntepreter.AsLong(hdr, (uint)(i + 8));
                        mCreateTime = new DateTime(ticks);
                        mSerialNr = DataIntepreter.AsUInt64(hdr, (uint)(i + 16));
                        break;
                    }
                }
                // A header whose length reads as zero counts as no match, and the scan goes on.
                if (readLength > 0)
                    break;
                else
                    stream.Seek(-4, SeekOrigin.Current);
            }

            // Rejects a length larger than what is left in the stream before allocating the
            // buffer.
            if (readLength > stream.Length - stream.Position)
                return false;

            mBuff = new byte[readLength];
            if (stream.Read(mBuff, 0, (int)readLength) != (int)readLength)
                return false;

            return true;
        }
        /// <summary>
        /// Writes the serial (8 bytes), the ticks (8) and the length (4), then the raw bytes.
        /// BinaryWriter.Write(byte[]) adds no length prefix, so the explicit length is how
        /// DeSerialize knows how many bytes to read.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNr);
            wr.Write(mCreateTime.Ticks);
            wr.Write(mBuff.Length);
            wr.Write(mBuff);
        }
        /// <summary>
        /// 20 is the 8 + 8 + 4 bytes of fixed fields that Serialize writes ahead of the buffer.
        /// </summary>
        public int GetSerializeDataLength()
        {
            return 20 + mBuff.Length;
        }
        public void DeSerialize(BinaryReader rd)
        {
            mSerialNr = rd.ReadUInt64();
            Int64 ticks = rd.ReadInt64();
            mCreateTime = new DateTime(ticks);

            int buffLen = rd.ReadInt32();
            // On seekable streams the stored length is capped at the bytes remaining, so a damaged
            // length never asks for more than the stream holds.
            if (buffLen > 0 && rd.BaseStream.CanSeek)
            {
                long remaining = rd.BaseStream.Length - rd.BaseStream.Position;
                if (remaining < 0)
                    remaining = 0;
                if (buffLen > remaining)
                    buffLen = (int)remaining;
            }
            mBuff = rd.ReadBytes(buffLen);
        }

        public System.DateTime CreationTime { get { return mCreateTime; } }
        public System.DateTime RecordTime
        {
            get
            {
                // DateTime.MinValue stands for no record, as with header frames or failed parses.
                if (mRecord == null)
                    return DateTime.MinValue;
                else
                    return mRecord.RTCDate;
            }
        }
        public FrameStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; }
        }
        public DataTypes.DeviceType DevType { get { return Torlafen.DataTypes.DeviceType.GosafeG626; } }
        public string DevName { get { return mSerialNr.ToString(); } }
        public byte[] Buffer { get { return mBuff; } }


        // Internal states
        private void ParseTxtFrame()
        {
            // Splitting on all four separators flattens the message, so fields[1] is read as the
            // serial for every type and fields[2] picks the record kind. A trailing '#' adds an
            // empty last field.
            string[] fields = ASCIIEncoding.ASCII.GetString(mBuff).Split(new char[] { ';', ',', ':', '#' });
            // File header
            if (fields.Length >= 3)
            {
                // Exactly three fields is taken as a file header. It sets the serial and leaves
                // mRecord null, which Parse accepts for this type.
                if (fields.Length == 3)
                {
                    mFrameType = FrameType.Header;
                    ParseSerial(fields);
                    // Do not create record
                }
                else if (fields[2] == "GPS")
                {
                    // mFrameType must be set before ParseSerial is called, because ParseSerial
                    // uses it to decide whether a serial is expected.
                    mFrameType = FrameType.TXTGps;
                    ParseSerial(fields);
                    mRecord = G626Record.Parse(Torlafen.SharedObj.G626.G626Frame.FrameType.TXTGps, fields, mCreateTime);
                    // G626Record marks an unreadable device date with DateTime.MinValue. The frame
                    // keeps that record but flags its status.
                    if (mRecord != null && mRecord.RTCDate == DateTime.MinValue)
                        mStatus = FrameStatus.FrameRTCError;
                }
                else if (fields[2] == "CLL")
                {
                    mFrameType = FrameType.TXTCll;
                    ParseSerial(fields);
                    mRecord = G626Record.Parse(Torlafen.SharedObj.G626.G626Frame.FrameType.TXTCll, fields, mCreateTime);
                    if (mRecord != null && mRecord.RTCDate == DateTime.MinValue)
                        mStatus = FrameStatus.FrameRTCError;
                }
                else
                    mFrameType = FrameType.Unknown;
            }
            else
                mFrameType = FrameType.Unknown;
        }
        /// <summary>
        /// If the text is not numeric or does not fit a ulong, Status becomes ParseError and the
        /// earlier serial is kept.
        /// </summary>
        private bool ParseSerial(string[] strs)
        {
            ulong serial = 0;
            try
            {
                switch (mFrameType)
                {
                    case FrameType.Header:                        
                    case FrameType.TXTGps:
                    case FrameType.TXTCll:
                        serial = ulong.Parse(strs[1]);
                        mSerialNr = serial;
                        break;
                    default:
                        mStatus = FrameStatus.UknownType;
                        return false;
                }
                return true;
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }
        }
   
        public FrameType FrType { get { return mFrameType; } }
        public ulong SerialNr
        {
            get { return mSerialNr; }
            set { mSerialNr = value; }
        }
        public G626Record Record { get { return mRecord; } }
    }
}
