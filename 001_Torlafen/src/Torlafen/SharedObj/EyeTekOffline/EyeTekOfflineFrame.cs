/*
 * Holds one offline data frame from an EyeTek device: a raw buffer of fixed-length, encrypted
 * records plus the serial number, device name and flags taken from a header. The expected sequence
 * is SetData (or FromStream or DeSerialize), then CheckFrame, then Parse; Parse only runs once
 * CheckFrame has set the status to CheckOk, and it fills Records with decrypted records. ToStream
 * and FromStream use a 20-byte header in front of the raw buffer, while Serialize and DeSerialize
 * use BinaryWriter fields. The status moves from Unknown to CheckOk or FrameLenFail, and then to
 * OK or ParseError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.EyeTekOffline
{
    [Serializable]
    public class EyeTekOfflineFrame: IFrame
    {
        /// <summary>
        /// Marker written at offset 0 of every ToStream header; FromStream scans for it to find
        /// where a frame starts.
        /// </summary>
        private const UInt32 DataMagic = 0x45594546;

        private uint mSerialNumber;
        private byte[] mBuff;
        private int mBuffLength;
        private FrameStatus mStatus;
        private DateTime mCreateTime;
        private List<EyeTekOfflineRecord> mRecords;
        private DeviceType mDevType;
        private string mDevName;
        private bool mCheckCRC;
        private bool mWithRFID;

        public EyeTekOfflineFrame()
        {
            mSerialNumber = 0;
            mBuffLength = 0;
            mBuff = null;
            mStatus = FrameStatus.Unknown;
            // The construction time is kept unless FromStream replaces it with the ticks stored in
            // the header.
            mCreateTime = DateTime.Now;
            mRecords = new List<EyeTekOfflineRecord>(64);
            mDevType = DeviceType.EyeTekOffline;
            mCheckCRC = false;
            mWithRFID = false;
            mDevName = "Unknown";
        }

        /// <summary>
        /// The array reference is kept as is, and buffLen may be shorter than buff; only the first
        /// buffLen bytes count as frame data. Nothing is checked here; CheckFrame does the checks.
        /// </summary>
        public void SetData(byte[] buff, int buffLen, EyeTekMMCHeader header)
        {
            if (buff == null)
            {
                throw new ArgumentNullException("Null reference to data buffer.");
            }
            mBuff = buff;
            mSerialNumber = header.SerialNumber;
            mCheckCRC = header.HasCRC;
            mDevName = header.SerialNumberFull;
            mWithRFID = header.WithRFID;
            mBuffLength = buffLen;
        }

        /// <summary>
        /// A zero serial number, a null buffer or a buffer shorter than mBuffLength returns false
        /// without touching mStatus. A length that is not a whole number of records, such as three
        /// and a half records, sets FrameLenFail.
        /// </summary>
        public bool CheckFrame()
        {
            if (mSerialNumber == 0)
            {
                return false;
            }
            if (mBuff == null)
            {
                return false;
            }
            if (mBuff.Length < mBuffLength)
            {
                return false;
            }
            if ((mBuffLength % EyeTekOfflineRecord.RecordLen) > 0)
            {
                mStatus = FrameStatus.FrameLenFail;
                return false;
            }
            mStatus = FrameStatus.CheckOk;
            return true;
        }

        /// <summary>
        /// The record count comes from integer division, so after CheckOk a buffer holding 5
        /// records gives recCount 5.
        /// </summary>
        public bool Parse()
        {
            if (mStatus != FrameStatus.CheckOk)
            {
                return false;
            }
            UInt32 recCount = (UInt32)(mBuffLength/EyeTekOfflineRecord.RecordLen);
            // Clearing first keeps a second call from adding duplicates; if an exception occurs,
            // any records added before it stay in the list.
            mRecords.Clear();
            EyeTekOfflineRecord rec;
            byte[] decBuff;
            try
            {
                decBuff = new byte[mBuff.Length];
                // The whole buffer is decrypted into a new array that has the full length of
                // mBuff, and records are then read from that copy.
                EyeTekOfflineRecord.Decrypt(ref decBuff, mBuff, recCount);
                for (uint i = 0; i < recCount; i++)
                {
                    rec = EyeTekOfflineRecord.Parse(decBuff, i * EyeTekOfflineRecord.RecordLen, mWithRFID);
                    // The first empty record ends the list, and any records after it are ignored.
                    if (rec.Status == EyeTekOfflineRecord.RecordStatus.Empty)
                    {
                        break;
                    }
                    mRecords.Add(rec);
                }
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            } 

            mStatus = FrameStatus.OK;
            return true;
        }

        /// <summary>
        /// No confirmation frame exists for this device type, so frame is always null and the
        /// result is false.
        /// </summary>
        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = null;
            return false;
        }

        /// <summary>
        /// Writes a 20-byte header: the marker at 0, the data length at 4, the creation ticks at 8
        /// (8 bytes) and the serial number at 16, then mBuffLength data bytes. A 256-byte buffer
        /// writes 276 bytes. The return value is the stream position before the write.
        /// </summary>
        public long ToStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("Reference to stream is null.");
            }
            if (mBuff == null)
            {
                throw new Exception("Object not initialized.");
            }
            byte[] b = new byte[20];
            DataIntepreter.ToBuff(b, 0, EyeTekOfflineFrame.DataMagic);
            DataIntepreter.ToBuff(b, 4, (uint)mBuffLength);
            DataIntepreter.ToBuff(b, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(b, 16, mSerialNumber);
            long frameStart = stream.Position;
            stream.Write(b, 0, b.Length);
            stream.Write(mBuff, 0, mBuffLength);
            return frameStart;
        }

        public bool FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("Reference to stream is null.");
            }
            byte[] buff = new byte[40];
            uint len = 0;
            while (true)
            {
                // The reads use a 40-byte scratch array: 20 header bytes, plus up to 20 more when
                // the marker is found at a shifted offset.
                if (stream.Read(buff, 0, 20) < 16)
                {
                    return false;
                }
                // Looks for the marker at offsets 0 through 16. If it is found at offset i,
                // another i bytes are read into buff starting at 20, so the full 20-byte header
                // starts at buff[i].
                for (int i = 0; i <= 16; i++)
                {
                    if (DataIntepreter.AsUInt32(buff, (uint)i) == DataMagic)
                    {
                        if (i > 0)
                        {
                            if (stream.Read(buff, 20, i) < i)
                            {
                                return false;
                            }
                        }
                        len = DataIntepreter.AsUInt32(buff, (uint)(i + 4));
                        long n = DataIntepreter.AsLong(buff, (uint)(i + 8));
                        mCreateTime = new DateTime(n);
                        mSerialNumber = DataIntepreter.AsUInt32(buff,(uint)( i + 16));
                        break;
                    }
                }
                // A zero length is treated as no frame found, and the scan continues.
                if (len > 0)
                {
                    break;
                }
                stream.Seek(-4, SeekOrigin.Current); //ВНИМАНИЕ! ЭТО ПЛОХО, если DataMagic окажется часьтю данных, тогда фрейм пропустится
            }
            // The length must fit in an int for the array and the Read call; on seekable streams
            // it also must not go past the end of the stream.
            if (len > int.MaxValue)
            {
                return false;
            }
            if (stream.CanSeek && len > stream.Length - stream.Position)
            {
                return false;
            }
            mBuff = new byte[len];
            if (stream.Read(mBuff, 0, (int)len) != len)
            {
                return false;
            }
            mBuffLength = (int)len;
            return true;
        }

        /// <summary>
        /// Writes the fields in the order DeSerialize reads them; the byte array is written without
        /// any extra length prefix.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNumber);
            wr.Write(mDevName);
            wr.Write(mCheckCRC);
            wr.Write(mWithRFID);
            wr.Write(mBuffLength);
            wr.Write(mBuff, 0, mBuffLength);
            
        }

        public int GetSerializeDataLength()
        {
            // Adds up the fixed-size fields (4+1+1+4 bytes), the length the helper reports for the
            // device name, and the raw data length.
            return sizeof(uint) + sizeof(bool) + sizeof(bool) + sizeof(int) + DataIntepreter.SerializedStringLength(mDevName) + mBuffLength;
        }

        public void DeSerialize(BinaryReader rd)
        {
            mSerialNumber = rd.ReadUInt32();
            mDevName = rd.ReadString();
            mCheckCRC = rd.ReadBoolean();
            mWithRFID = rd.ReadBoolean();
            mBuffLength = rd.ReadInt32();
            int toRead = mBuffLength;
            Stream baseStream = rd.BaseStream;
            // On seekable streams, a stored length greater than the remaining bytes is capped at
            // the remaining count, so ReadBytes asks for no more than the stream holds.
            if (baseStream != null && baseStream.CanSeek && toRead > baseStream.Length - baseStream.Position)
            {
                toRead = (int)Math.Max(0L, baseStream.Length - baseStream.Position);
            }
            mBuff = rd.ReadBytes(toRead);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public FrameStatus Status { get { return mStatus; } }
        public uint SerialNumber { get { return mSerialNumber; } }
        public DateTime CreationTime { get { return mCreateTime; } }
        /// <summary>
        /// Returns the latest RTCDate among the parsed records, or DateTime.MinValue when there are
        /// no records.
        /// </summary>
        public DateTime RecordTime 
        { 
            get
            {
                if (mRecords == null)
                {
                    return DateTime.MinValue;
                }
                DateTime time = DateTime.MinValue;
                foreach (EyeTekOfflineRecord rec in mRecords)
                {
                    if (time < rec.RTCDate)
                    {
                        time = rec.RTCDate;
                    } 
                }
                return time;
            }
        }
        public byte[] Buffer { get { return mBuff; } }
        public List<EyeTekOfflineRecord> Records { get { return mRecords; } }
        public DeviceType DevType { get { return mDevType; } }
        public string DevName { get { return mDevName; } }
        public bool WhithRFID { get { return mWithRFID; } }
    }
}
