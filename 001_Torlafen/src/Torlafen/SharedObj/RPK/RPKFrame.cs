/*
 * Holds one block of raw record bytes together with the card serial number and a creation time,
 * and splits it into fixed-length records. A frame is filled by SetData from a parsed card header,
 * by FromStream from a stored stream, or by DeSerialize. CheckFrame must then set the CheckOk
 * status before Parse will build the record list. ToStream and FromStream share a 20-byte header
 * that starts with a magic marker. Serialize and DeSerialize use their own field order, which also
 * carries the device name and the CRC flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.RPK
{
    [Serializable]
    public class RPKFrame : IFrame
	{
        private uint mSerialNumber;
        private byte[] mBuff;
        /// <summary>
        /// Number of valid bytes in mBuff. It may be smaller than the array; CheckFrame rejects it
        /// when it is larger.
        /// </summary>
        private int mBuffLength;
        private DeviceType mDevType;
        private FrameStatus mStatus;
        private DateTime mCreateTime;
        private List<RPKRecord> mRecords;        
        private string mDevName;
        private bool mCheckCRC;
        /// <summary>
        /// ToStream writes this marker at the start of every header, and FromStream searches for it
        /// to find where a frame begins.
        /// </summary>
        private const uint DataMagic = 0x52504B46;
		/// <summary>
		/// 'F','K','P','R'
		/// </summary>

        /// <summary>
        /// Create new empty object
        /// </summary>
        public RPKFrame()
        {
            mSerialNumber = 0;
            mBuffLength = 0;
            mBuff = null;
            mStatus = FrameStatus.Unknown;
            mDevType = DeviceType.RPK;
            mCreateTime = DateTime.Now;
            mRecords = new List<RPKRecord>(128);
            mCheckCRC = false;
            mDevName = "Unknown";
        }

        /// <summary>
        /// Provides raw frame buffer
        /// </summary>
        /// <param name="buff">Reference to buffer</param>
        /// <param name="buffLen">Buffer size</param>
        /// <param name="header">MMC header with device info</param>
        public void SetData(byte[] buff, int buffLen, RPKMMCHeader header)
        {
            if (buff == null)
            {
                throw new ArgumentNullException("Null reference to data buffer.");
            }

            mBuff = buff;
            // Serial number, full name and CRC flag come from the card header, not from the
            // buffer. A header serial number of 0 makes CheckFrame fail.
            mSerialNumber = header.SerialNumber;
            mDevName = header.SerialNumberFull;
            mCheckCRC = header.HasCRC;
            mBuffLength = buffLen;
        }


        /// <summary>
        /// Check single frame correctness
        /// </summary>
        /// <returns>True if frame is OK</returns>
        public bool CheckFrame()
        {
            // These early returns leave mStatus unchanged. Only the record-length test and the
            // success path set it.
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

            // The buffer must hold whole records. A length of three records plus one byte leaves a
            // remainder of 1, so the frame is marked FrameLenFail.
            if (mBuffLength % RPKRecord.RecordLen > 0)
            {
                mStatus = FrameStatus.FrameLenFail;
                return false;
            }

            mStatus = FrameStatus.CheckOk;
            return true;
        }

        /// <summary>
        /// Parse frame and fill members
        /// </summary>
        public bool Parse()
        {            
            if (mStatus != FrameStatus.CheckOk)
            {
                return false;
            }

            int numrecs = mBuffLength / RPKRecord.RecordLen;

            mRecords.Clear();

            try
            {
                for (uint i = 0; i < numrecs; i++)
                {
                    RPKRecord rec = RPKRecord.Parse(mBuff, i * RPKRecord.RecordLen);

                    // The failing record is not added, and the records after it are never read.
                    if (rec.Status == RPKRecord.RecordStatus.TimeStampFail)
                    {
                        //Nema potrebe da se parsira cel arhiv, ako je prva poruka ostecena. 
                        //Greska u vremenskom zigu oznacava da je to pretposlednji blok u arhivi. 
                        break;
                    }
                    
                    mRecords.Add(rec);
                }                
            }
            catch
            {
                // Any exception while parsing records marks the frame ParseError, and the records
                // added before the failure stay in Records.
                mStatus = FrameStatus.ParseError;
                return false;
            }

            mStatus = FrameStatus.OK;
            return true;
        }

        /// <summary>
        /// Create ACK frame based on info available in received frame
        /// </summary>
        /// <param name="frame">Reference to byte buffer that will contain ACK frame</param>
        /// <returns>False if ACK can not be created</returns>
        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = null;
            return false;
        }

        /// <summary>
        /// Write frame to MMC stream
        /// </summary>
        /// <param name="stream">Reference to stream</param>
        /// <returns>Start position of frame</returns>
        public long ToStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (mBuff == null)
            {
                throw new Exception("Object not initialized.");
            }

            // Header layout: magic at 0, frame length at 4, creation ticks at 8 and serial number
            // at 16, 20 bytes in total. FromStream reads the same offsets relative to where it
            // finds the magic.
            byte[] buffHeader = new byte[20];

            //Zapis magicnog broja na pocetku zaglavlja
            DataIntepreter.ToBuff(buffHeader, 0, DataMagic);

            //Zapis duzine frejma
            DataIntepreter.ToBuff(buffHeader, 4, (uint)mBuffLength);

            //Zapis vremena kreiranja
            DataIntepreter.ToBuff(buffHeader, 8, mCreateTime.Ticks);

            //Zapis broja MMC kartice
            DataIntepreter.ToBuff(buffHeader, 16, mSerialNumber);            

            long originalStreamPos = stream.Position;

            stream.Write(buffHeader, 0, buffHeader.Length);
            stream.Write(mBuff, 0, mBuffLength);

            return originalStreamPos;
        }

        /// <summary>
        /// Read frame from MMC stream
        /// </summary>
        /// <param name="stream">Reference to stream</param>
        public bool FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Seeking is required because the scan below steps back in the stream when a 20-byte
            // window holds no frame.
            if (!stream.CanRead || !stream.CanSeek)
            {
                return false;
            }

            byte[] buffHeader = new byte[40];

            uint frLen = 0;

            while (true)
            {
                if (stream.Read(buffHeader, 0, 20) < 16)
                {
                    return false;
                }

                //trazim poziciju magicnog broja
                for (int offset = 0; offset <= 16; offset++)
                {
                    // Every start offset from 0 to 16 is tried, so the magic is found even when
                    // the window does not begin on a frame boundary.
                    uint magic = DataIntepreter.AsUInt32(buffHeader, (uint)offset);
                    if (magic != DataMagic)
                    {
                        continue;
                    }

                    //Citam ostatak header-a
                    if (offset > 0)
                    {
                        // When the magic sits at offset k, k more bytes are appended after the 20
                        // already read, so the header occupies k to k+19. For k = 3, the length is
                        // read at 7, the ticks at 11 and the serial at 19.
                        if (stream.Read(buffHeader, 20, offset) < offset)
                        {
                            return false;
                        }
                    }

                    frLen = DataIntepreter.AsUInt32(buffHeader, (uint)(offset + 4));
                    long ticks = DataIntepreter.AsLong(buffHeader, (uint)(offset + 8));
                    mCreateTime = new DateTime(ticks);
                    mSerialNumber = DataIntepreter.AsUInt32(buffHeader, (uint)(offset + 16));
                    break;
                }

                // A zero length, from a missing magic or a stored 0, means no frame here. Stepping
                // back 4 bytes makes the next read overlap the last one, so a magic split across
                // the window edge is still found.
                if (frLen > 0)
                {
                    break;
                }
                else
                {
                    //Trazi se od pocetka ostatka procitanih 16 bajtova
                    stream.Seek(-4, SeekOrigin.Current);
                }
            }

            // The stored length must fit in an int and in the bytes left in the stream. Otherwise
            // false is returned before anything is allocated.
            if (frLen > int.MaxValue || frLen > stream.Length - stream.Position)
            {
                return false;
            }

            mBuff = new byte[frLen];

            if (stream.Read(mBuff, 0, (int)frLen) != frLen)
            {
                return false;
            }
            // Device name, CRC flag and status are not in the stream header and keep their
            // previous values.
            mBuffLength = (int)frLen;

            return true;
        }

        /// <summary>
        /// The field order must match DeSerialize exactly, and GetSerializeDataLength must count
        /// the same fields.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNumber);
            wr.Write(mDevName);
            wr.Write(mCheckCRC);
            wr.Write(mBuffLength);
            wr.Write(mBuff, 0, mBuffLength);
        }

        public int GetSerializeDataLength()
        {
            // Adds 4 bytes for the serial, 4 for the length, 1 for the flag, the encoded name and
            // the buffer. A 100-byte buffer with an n-byte encoded name gives 109 + n.
            return sizeof(uint) + sizeof(int) + sizeof(bool) + DataIntepreter.SerializedStringLength(mDevName) + mBuffLength;
        }

        public void DeSerialize(BinaryReader rd)
        {
            mSerialNumber = rd.ReadUInt32();
            mDevName = rd.ReadString();
            mCheckCRC = rd.ReadBoolean();
            mBuffLength = rd.ReadInt32();
            // The status is not restored, so CheckFrame must run before Parse.
            mBuff = rd.ReadBytes(mBuffLength);
        }

        #region Properties

        /// <summary>
        /// Current frame status
        /// </summary>
        public FrameStatus Status
        {
            get { return mStatus; }
        }

        /// <summary>
        /// Frame device type
        /// </summary>
        public DeviceType DevType
        {
            get { return mDevType; }
        }

        /// <summary>
        /// Frame creation time
        /// </summary>
        public DateTime CreationTime
        {
            get { return mCreateTime; }
        }

        /// <summary>
        /// Latest record date in this frame
        /// </summary>
        public DateTime RecordTime
        {
            get
            {
                if (mRecords == null)
                {
                    return DateTime.MinValue;
                }

                DateTime dt = DateTime.MinValue;
                // Returns the latest RTCDate among the parsed records, or DateTime.MinValue when
                // Parse has added none.
                foreach (RPKRecord rec in mRecords)
                {
                    if (dt < rec.RTCDate)
                    {
                        dt = rec.RTCDate;
                    }
                }
                return dt;
            }
        }

        public uint SerialNumber
        {
            get { return mSerialNumber; }
        }

        public byte[] Buffer
        {
            get { return mBuff; }
        }

        public List<RPKRecord> Records
        {
            get { return mRecords; }
        }

        public string DevName
        {
            get
            {
                return mDevName;
            }
        }
        #endregion //Properties        

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
