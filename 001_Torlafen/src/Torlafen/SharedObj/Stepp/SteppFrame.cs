/*
 * Wraps one raw STEPP text frame and stores it in the same format as the SatDog frame: a 24-byte
 * header of magic, length, creation ticks and serial, followed by the body. Parse accepts only
 * frames whose byte 1 is 49 and hands them to SteppRecord.Parse. CheckFrame accepts every buffer,
 * and no confirmation reply is produced. The serial number comes only from the constructor or from
 * stored data, never from the frame bytes.
 */
using Torlafen.DataTypes;
using System;
using System.IO;

namespace Torlafen.SharedObj.Stepp
{
    public class SteppFrame : IFrame
    {
        public enum FrameType
        {
            Unknown = 0, Txt01
        }

        const uint DataMagic = 0x4559454F;
        byte[] mBuff;
        DateTime mCreateTime;
        ulong mSerialNr;
        FrameStatus mStatus;
        FrameType mFrameType;
        SteppRecord mRecord;

        public SteppFrame()
        {
            mBuff = null;
            mCreateTime = DateTime.Now;
            mSerialNr = 0;
            mStatus = FrameStatus.Unknown;
            mFrameType = FrameType.Unknown;
        }

        public SteppFrame(ulong sn)
        {
            mBuff = null;
            mCreateTime = DateTime.Now;
            mSerialNr = sn;
            mStatus = FrameStatus.Unknown;
            mFrameType = FrameType.Unknown;
        }

        public void SetData(byte[] buff)
        {
            mBuff = buff;
        }

        public bool CheckFrame()
        {
            // No checksum is tested, so a malformed frame shows up only when Parse fails.
            return true;
        }

        public bool Parse()
        {
            mStatus = FrameStatus.OK;
            // Any other value of byte 1 leaves the type Unknown with no record, so the status
            // becomes ParseError.
            if (mBuff[1] == 49)
            {
                mFrameType = FrameType.Txt01;
                mRecord = SteppRecord.Parse(FrameType.Txt01, mBuff, mCreateTime);
            }
            if (mRecord == null)
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }
            return true;
        }

        public bool GetConfirmationFrame(out byte[] frame)
        {
            // This device gets no reply: the frame is null and false is returned.
            frame = null;
            return false;
        }

        public long ToStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (mBuff == null)
                throw new Exception("Object not initialized.");

            // Header layout: magic at 0, body length at 4, creation ticks at 8 and serial at 16.
            byte[] buff = new byte[24];

            DataIntepreter.ToBuff(buff, 0, DataMagic);
            DataIntepreter.ToBuff(buff, 4, (uint)mBuff.Length);
            DataIntepreter.ToBuff(buff, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(buff, 16, mSerialNr);

            // Returns the header's offset so the caller can seek back to this frame.
            long pos = stream.Position;
            stream.Write(buff, 0, buff.Length);
            stream.Write(mBuff, 0, mBuff.Length);

            return pos;
        }

        public bool FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (!stream.CanRead || !stream.CanSeek)
                return false;

            // Holds a 24-byte window plus up to 19 extra bytes for a header found away from the
            // start.
            byte[] buff = new byte[4 * 11]; //44 bytes.
            int dataLen = 0;

            while (true)
            {
                // With fewer than 24 bytes left, no further header can be found.
                if (stream.Read(buff, 0, 24) < 24)
                    return false;

                int i;
                // Offsets 0 to 19 are tested; a magic at 20 is offset 0 of the next window. A match
                // at offset i pulls i more bytes so the whole header sits at i..i+23.
                for (i = 0; i <= 19; i++)
                {
                    if (DataIntepreter.AsUInt32(buff, (uint)i) == DataMagic)
                    {
                        if (i > 0 && stream.Read(buff, 24, i) < i)
                            return false;

                        dataLen = (int)DataIntepreter.AsUInt32(buff, (uint)(i + 4));
                        long ticks = DataIntepreter.AsLong(buff, (uint)(i + 8));
                        mCreateTime = new DateTime(ticks);
                        mSerialNr = DataIntepreter.AsUInt64(buff, (uint)(i + 16));

                        break;
                    }
                }
                // A zero length is treated like no match, and scanning continues.
                if (dataLen > 0)
                    break;

                // No header was found in this window, so back up four bytes. The next read then
                // starts at old offset 20 and tests the overlapping bytes again.
                stream.Seek(-4, SeekOrigin.Current);
            }

            // Fails rather than reading a body longer than the rest of the stream.
            if (dataLen > stream.Length - stream.Position)
                return false;

            mBuff = new byte[dataLen];
            if (stream.Read(mBuff, 0, dataLen) != dataLen)
                return false;

            return true;
        }

        /// <summary>
        /// Writes a fixed 20-byte prefix of serial, ticks and length, then the raw bytes, matching
        /// GetSerializeDataLength.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNr);
            wr.Write(mCreateTime.Ticks);
            wr.Write(mBuff.Length);
            wr.Write(mBuff);
        }

        public int GetSerializeDataLength()
        {
            return 20 + mBuff.Length;
        }

        public void DeSerialize(BinaryReader rd)
        {
            mSerialNr = rd.ReadUInt64();
            long ticks = rd.ReadInt64();
            // new DateTime(ticks) drops the original Kind, so the restored time is Unspecified.
            mCreateTime = new DateTime(ticks);
            int len = rd.ReadInt32();
            Stream baseStream = rd.BaseStream;
            if (len > 0 && baseStream != null && baseStream.CanSeek)
                len = (int)Math.Min(len, Math.Max(0L, baseStream.Length - baseStream.Position));
            mBuff = rd.ReadBytes(len);
        }

        public DateTime CreationTime
        {
            get { return mCreateTime; }
        }

        public DateTime RecordTime
        {
            get {
                // Stays MinValue until Parse yields a record; loading from storage alone does not
                // restore it.
                if (mRecord == null)
                    return DateTime.MinValue;
                else
                    return mRecord.RTCDate;
            }
        }

        public FrameStatus Status
        {
            get { return mStatus; }
        }

        public DeviceType DevType
        {
            get { return DeviceType.STEPP; }
        }

        public string DevName
        {
            get { return mSerialNr.ToString(); }
        }

        public byte[] Buffer
        {
            get { return mBuff; }
        }

        public FrameType FrType
        {
            get { return mFrameType; }
        }

        public ulong SerialNr
        {
            get { return mSerialNr; }
        }

        public SteppRecord Record
        {
            get { return mRecord; }
        }


    }
}
