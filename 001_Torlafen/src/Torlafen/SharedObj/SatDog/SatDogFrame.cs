/*
 * Wraps one raw SatDog frame and carries it through checking, decoding, acknowledging and storage.
 * A caller sets the bytes with SetData, checks the trailing two check bytes with CheckFrame, and
 * then calls Parse, which picks a frame kind from byte 3 and either reads a serial number or hands
 * the bytes to SatDogRecord.Parse. GetConfirmationFrame builds the 5-byte reply for the frame
 * number in byte 1. ToStream/FromStream and Serialize/DeSerialize store only the raw bytes, the
 * creation time and the serial number, so Record, FrType and Status come back only after Parse
 * runs again.
 */
using Torlafen.DataTypes;
using System;
using System.IO;
using System.Text;

namespace Torlafen.SharedObj.SatDog
{
    public class SatDogFrame : IFrame
    {
        public enum FrameType
        {
            Unknown = 0,
            Header, DBMsg, LocationMsg, AlarmMsg, DeviceOff, DeviceVoltageLow
        }

        /// <summary>
        /// Opens each 24-byte header written by ToStream; FromStream scans for it to find the next
        /// stored frame.
        /// </summary>
        const uint DataMagic = 0x4559454F;
        byte[] mBuff;
        DateTime mCreateTime;
        ulong mSerialNr;
        FrameStatus mStatus;
        FrameType mFrameType;
        SatDogRecord mRecord;

        public SatDogFrame()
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
            byte chkA, chkB;

            // The last two bytes hold the check values; every byte before them is summed.
            int len = mBuff.Length - 2;
            CRCFletcher16(mBuff, 0, len, out chkA, out chkB);

            if (mBuff[len] == chkA && mBuff[len + 1] == chkB)
                return true;

            return false;
        }

        /// <summary>
        /// Two running byte sums that wrap modulo 256 because a and b are bytes. For data 1,2,3, a
        /// goes 1,3,6 and b goes 1,4,10, giving 6 and 10.
        /// </summary>
        public static void CRCFletcher16(byte[] data, int index, int len, out byte checkA, out byte checkB)
        {
            byte a = 0, b = 0;
            for (int i = 0; i < len; i++)
            {
                a += data[index + i];
                b += a;
            }
            checkA = a;
            checkB = b;
        }

        public bool Parse()
        {
            mStatus = FrameStatus.OK;
            // Byte 3 selects the kind, and 0x02 and 0x07 are both read as DBMsg. Any other value
            // leaves the type Unknown with no record, which ends as ParseError below.
            switch (mBuff[3])
            {
                case 0x01:
                    mFrameType = FrameType.Header;
                    ParseSerial();
                    break;
                case 0x02:
                    mFrameType = FrameType.DBMsg;
                    mRecord = SatDogRecord.Parse(FrameType.DBMsg, mBuff, mCreateTime);
                    break;
                case 0x07: //Alternate DBMsg type.
                    mFrameType = FrameType.DBMsg;
                    mRecord = SatDogRecord.Parse(FrameType.DBMsg, mBuff, mCreateTime);
                    break;
                case 0x03:
                    mFrameType = FrameType.LocationMsg;
                    mRecord = SatDogRecord.Parse(FrameType.LocationMsg, mBuff, mCreateTime);
                    break;
                case 0x04:
                    mFrameType = FrameType.AlarmMsg;
                    mRecord = SatDogRecord.Parse(FrameType.AlarmMsg, mBuff, mCreateTime);
                    break;
                case 0x05:
                    mFrameType = FrameType.DeviceOff;
                    break;
                case 0x06:
                    mFrameType = FrameType.DeviceVoltageLow;
                    break;
            }
            // Header, DeviceOff and DeviceVoltageLow carry no record, so they pass this check. A
            // failed serial read in a Header shows only in Status, and Parse still returns true.
            if (mRecord == null && mFrameType != FrameType.Header && mFrameType != FrameType.DeviceOff &&
                 mFrameType != FrameType.DeviceVoltageLow)
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        bool ParseSerial()
        {
            ulong sn = 0;

            try
            {
                int len = 0;
                // The serial is ASCII text in bytes 14 to 29 that ends at the first zero byte, so
                // it has at most 16 characters. An empty or non-numeric run, or a buffer that is
                // too short, throws and is caught.
                for (int i = 14; i < 30; i++)
                {
                    if (mBuff[i] != 0)
                        len++;
                    else
                        break;
                }
                sn = ulong.Parse(Encoding.ASCII.GetString(mBuff, 14, len));
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }
            mSerialNr = sn;

            return true;
        }


        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = new byte[5];

            frame[0] = 0x44;
            // The reply echoes the frame number from byte 1 with the top bit set (0x05 becomes
            // 0x85), and its two check bytes cover the first three bytes.
            frame[1] = (byte)(mBuff[1] | 0x80);
            frame[2] = 0x00;

            CRCFletcher16(frame, 0, 3, out frame[3], out frame[4]);

            return true;
        }

        public long ToStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (mBuff == null)
                throw new Exception("Object not initialized.");

            // Header layout: magic at 0, body length at 4, creation ticks at 8 and serial number
            // at 16; the raw body follows directly after it.
            byte[] buff = new byte[24];

            DataIntepreter.ToBuff(buff, 0, DataMagic);
            DataIntepreter.ToBuff(buff, 4, (uint)mBuff.Length);
            DataIntepreter.ToBuff(buff, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(buff, 16, mSerialNr);

            // The returned offset is where the header starts, so a caller can seek back to this
            // frame.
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

            // Holds a 24-byte window plus up to 19 more bytes, for when the magic is found away
            // from the window start.
            byte[] buff = new byte[4 * 11]; //44 bytes.
            int dataLen = 0;

            while (true)
            {
                if (stream.Read(buff, 0, 24) < 24)
                    return false;

                // A hit at offset i means the header runs to i+23, so i extra bytes are read into
                // the tail of the buffer before the fields are taken at i+4, i+8 and i+16.
                for (int i = 0; i <= 19; i++)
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
                // A zero length counts as no match, so scanning goes on.
                if (dataLen > 0)
                    break;

                // Step back four bytes so the next window begins at old offset 20, where an
                // untested magic could still start.
                stream.Seek(-4, SeekOrigin.Current);
            }

            // Refuse a body longer than what is left in the stream.
            if (dataLen > stream.Length - stream.Position)
                return false;

            mBuff = new byte[dataLen];
            if (stream.Read(mBuff, 0, dataLen) != dataLen)
                return false;

            return true;
        }

        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNr);
            wr.Write(mCreateTime.Ticks);
            wr.Write(mBuff.Length);
            wr.Write(mBuff);
        }

        public int GetSerializeDataLength()
        {
            // 20 is the serial (8 bytes), the ticks (8) and the length (4) written by Serialize;
            // BinaryWriter.Write(byte[]) adds no prefix of its own.
            return 20 + mBuff.Length;
        }

        public void DeSerialize(BinaryReader rd)
        {
            mSerialNr = rd.ReadUInt64();
            long ticks = rd.ReadInt64();
            mCreateTime = new DateTime(ticks);
            int len = rd.ReadInt32();
            Stream baseStream = rd.BaseStream;
            // With a seekable stream the stored length is capped at the bytes remaining, so a
            // damaged length cannot ask for more than the stream holds.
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
            // Stays MinValue until Parse has produced a record, and that includes after FromStream
            // or DeSerialize.
            get { return mRecord == null ? DateTime.MinValue : mRecord.RTCDate; }
        }

        public FrameStatus Status
        {
            get { return mStatus; }
        }

        public DeviceType DevType
        {
            get { return DeviceType.SatDog; }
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
            set { mSerialNr = value; }
        }

        public SatDogRecord Record
        {
            get { return mRecord; }
        }

        public uint FrameNr
        {
            get { return mBuff[1]; }
        }
    }
}
