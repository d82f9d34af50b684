/*
 * Holds one raw Gosafe frame as a byte buffer, works out its kind, and pulls out a serial number
 * and a decoded record. SetData must come before Parse, because Parse reads the buffer directly.
 * Parse picks a path from the first byte: text frames go through ParseAVS and then a type-specific
 * step, and binary frames go to ParseSerial and GosafeRecord.Parse. The frame can be stored and
 * reloaded in two ways: ToStream/FromStream use a magic-tagged 24-byte header, and
 * Serialize/DeSerialize use a plain layout with the serial first. The static MakeFrame methods
 * build ASCII command frames.
 */
using System;
using System.IO;
using System.Text;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.Gosafe
{
    public class GosafeFrame : IFrame
    {
        //constants
        const UInt32 DataMagic = 0x4559454F;

        //fields
        byte[] mBuff;
        /// <summary>
        /// Set to the local time at construction, replaced by FromStream or DeSerialize, and passed
        /// to GosafeRecord.Parse.
        /// </summary>
        DateTime mCreateTime;
        FrameType mFrameType;
        /// <summary>
        /// Stays 0 until ParseSerial, FromStream or DeSerialize sets it.
        /// </summary>
        UInt64 mSerialNr;
        FrameStatus mStatus;
        GosafeRecord mRecord;

        //-----new fields v4:
        object mV4Data;


        //Construction
        public GosafeFrame()
        {
            mBuff = null;
            mCreateTime = DateTime.Now;
            mSerialNr = 0;
            mStatus = FrameStatus.Unknown;
            mFrameType = FrameType.Unknown;
        }

        //Public methods:
        //IFrame impl

        public void SetData(byte[] buff) { mBuff = buff; }
        /// <summary>
        /// Does no validation; every buffer passes.
        /// </summary>
        public bool CheckFrame() { return true; }
        public bool Parse()
        {
            // Status starts as OK and is only lowered by later steps, including ParseSerial.
            mStatus = FrameStatus.OK;
            
            // Any first byte other than '*', '$' or 'Y' leaves the type Unknown and the record
            // null, and still returns true. An empty buffer throws IndexOutOfRangeException here.
            switch((char)mBuff[0])
            {
                case '*':
                    ParseTxtFrame();
                    break;
                case '$':
                    mFrameType = FrameType.Bin01;
                    ParseSerial();
                    mRecord = GosafeRecord.Parse(FrameType.Bin01, mBuff, mCreateTime);
                    // A record whose RTCDate is DateTime.MinValue is kept, but the frame is
                    // flagged as having a clock error.
                    if ((mRecord != null) && (mRecord.RTCDate == DateTime.MinValue))
                        mStatus = FrameStatus.FrameRTCError;
                    break;
                case 'Y':
                    mFrameType = FrameType.Bin02;
                    ParseSerial();
                    mRecord = GosafeRecord.Parse(FrameType.Bin02, mBuff, mCreateTime);
                    if ((mRecord != null) && (mRecord.RTCDate == DateTime.MinValue))
                        mStatus = FrameStatus.FrameRTCError;

                    break;
            }
            // A missing record counts as a failure only for V1 and Bin01 (ParseError) and Bin02
            // (Corrupted). Header, AnalogI5 and V4 frames without a record still return true.
            if ((mRecord == null) && ((mFrameType == FrameType.V1) || mFrameType == FrameType.Bin01))
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            if ((mRecord == null) && ((mFrameType == FrameType.Bin02)))
            {
                mStatus = FrameStatus.Corrupted;
                return false;
            }

            return true;
        }

        public bool GetConfirmationFrame(out byte[] frame) { throw new NotSupportedException(); }
        public long ToStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if (mBuff == null)
                throw new System.Exception("Object not initialized.");

            // Header layout: magic at 0, buffer length at 4, creation ticks at 8, serial at 16.
            // Writing a 48-byte buffer at position 100 returns 100 and leaves the stream at 172.
            byte[] header = new byte[24];
            DataIntepreter.ToBuff(header, 0, DataMagic);
            DataIntepreter.ToBuff(header, 4, (uint)mBuff.Length);
            DataIntepreter.ToBuff(header, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(header, 16, mSerialNr);

            long offset = stream.Position;
            stream.Write(header, 0, header.Length);
            stream.Write(mBuff, 0, mBuff.Length);

            return offset;
        }

        public bool FromStream(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");

            if ((!stream.CanRead) || (!stream.CanSeek))
                return false;

            // 44 bytes leave room for the 24-byte header read plus up to 19 more bytes when the
            // magic is found shifted.
            byte[] header = new byte[44];
            int len = 0;
            while (true)
            {
                // Each pass reads a 24-byte block from the current position.
                if (stream.Read(header, 0, 24) < 24)
                    return false;

                // Looks for the magic at any offset 0 to 19 within the 24 bytes read; at shift 19
                // the serial ends at byte 42 after reading 19 extra bytes.
                for (int shift = 0; shift <= 19; shift++)
                {
                    // For shift 3, the length is read at 7, the ticks at 11 and the serial at 19
                    // to 26, so 3 extra bytes are read into header[24..26] first.
                    if (DataIntepreter.AsUInt32(header, (uint)shift) == DataMagic)
                    {
                        if ((shift > 0) && (stream.Read(header, 24, shift) < shift))
                            return false;

                        len = (int)DataIntepreter.AsUInt32(header, (uint)(shift + 4));
                        long time = DataIntepreter.AsLong(header, (uint)(shift + 8));
                        mCreateTime = new DateTime(time);
                        mSerialNr = DataIntepreter.AsUInt64(header, (uint)(shift + 16));
                        break;
                    }
                }
                // A length of 0 is treated the same as no magic, so the scan goes on.
                if (len > 0)
                    break;

                // Steps back 4 bytes, so a magic that starts in the last four bytes of this block
                // (shift 20 to 23) is found at shift 0 to 3 on the next read.
                stream.Seek(-4, SeekOrigin.Current);
            }
            // The length is checked against the remaining bytes before allocating. len is positive
            // here because of the len > 0 check.
            if (len > stream.Length - stream.Position)
                return false;
            mBuff = new byte[len];
            if (stream.Read(mBuff, 0, len) != len)
                return false;

            return true;
        }

        /// <summary>
        /// Layout: serial (8 bytes), ticks (8), length (4), then the bytes. GetSerializeDataLength
        /// adds these up, so a 48-byte buffer gives 68.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(mSerialNr);
            wr.Write(mCreateTime.Ticks);
            wr.Write(mBuff.Length);
            wr.Write(mBuff);
        }
        public int GetSerializeDataLength() { return (sizeof(UInt64) + sizeof(Int64) + sizeof(Int32) + mBuff.Length); }

        public void DeSerialize(BinaryReader rd)
        {
            mSerialNr = rd.ReadUInt64();
            Int64 time = rd.ReadInt64();
            mCreateTime = new DateTime(time);
            Int32 buffLen = rd.ReadInt32();
            // The remaining-length check only runs on seekable streams; otherwise ReadBytes can
            // return fewer bytes than buffLen.
            if (rd.BaseStream.CanSeek && buffLen > rd.BaseStream.Length - rd.BaseStream.Position)
                throw new EndOfStreamException();
            mBuff = rd.ReadBytes(buffLen);
        }

        //---------------

        public DateTime CreationTime { get { return mCreateTime; } }
        public DateTime RecordTime
        {
            get
            {
                // With no record, MinValue is returned.
                if (mRecord == null) return DateTime.MinValue;
                return mRecord.RTCDate;
            }
        }
        public FrameStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; }
        }
        public DeviceType DevType { get { return DeviceType.Gosafe; } }
        /// <summary>
        /// The device name is the serial as decimal text.
        /// </summary>
        public string DevName { get { return mSerialNr.ToString(); } }
        public byte[] Buffer { get { return mBuff; } }

        //-------------------------

        void ParseTxtFrame()
        {
            // Checks run in order: 'A' at byte 15 makes a Header, with only the serial parsed;
            // "I5" makes AnalogI5; otherwise the version digit decides.
            int a, v, s, ia;
            ParseAVS(out a, out v, out s, out ia);
            
            if (a > 0)
            {
                mFrameType = FrameType.Header;
                ParseSerial();
                return;
            }

            if (ia == 5)
            {
                mFrameType = FrameType.AnalogI5;
                ParseSerial();
                mRecord = GosafeRecord.Parse(FrameType.AnalogI5, mBuff, mCreateTime);
                if (mRecord != null)
                {
                    // Unlike the other types, only the time of day is compared, so any record time
                    // of exactly midnight is flagged.
                    if (mRecord.RTCDate.TimeOfDay == DateTime.MinValue.TimeOfDay)
                        mStatus = FrameStatus.FrameRTCError;
                }
                return;
            }

            // V1 gets a full record. V4 gets only the serial and, for S35, the V4Data fields. Any
            // other version stays Unknown with no serial.
            switch (v)
            {
                case 1:
                    mFrameType = FrameType.V1;
                    ParseSerial();
                    mRecord = GosafeRecord.Parse(FrameType.V1, mBuff, mCreateTime);
                    if ((mRecord != null) && (mRecord.RTCDate == DateTime.MinValue))
                        mStatus = FrameStatus.FrameRTCError;
                    break;
                case 4:
                    if (s == 35)
                    {
                        mFrameType = FrameType.V4_S35;
                        ParseS35();
                    }
                    else
                        mFrameType = FrameType.V4_Unknown;
                    ParseSerial();
                    break;
                default: mFrameType = FrameType.Unknown;
                    break;
            }
        }
        void ParseAVS(out int a, out int v, out int s, out int ia)
        {
            a = 0;
            v = 0;
            s = 0;
            ia = 0;
            // Reads fixed positions: the letter at byte 15 and a digit at byte 16, so "V1" gives v
            // = 1. A buffer too short for these indexes throws IndexOutOfRangeException.
            if ((char)mBuff[15] == 'A')
                a = 1;
            if ((char)mBuff[15] == 'I')
                ia = mBuff[16] - '0';
            if ((char)mBuff[15] == 'V')
                v = mBuff[16] - '0';
            // Up to four characters from byte 19 are read until a comma, so "S35," gives inx 2 and
            // s = 35. Empty or non-numeric text gives 0.
            if ((char)mBuff[18] == 'S')
            {
                int inx = 0;
                for (int i = 19; i < 23; i++)
                {
                    if ((char)mBuff[i] == ',')
                        break;
                    inx++;
                }
                if (!Int32.TryParse(Encoding.ASCII.GetString(mBuff, 19, inx), out s))
                    s = 0;
            }
        }

        bool ParseSerial()
        {
            UInt64 sn = 0;
            try
            {
                switch (mFrameType)
                {
                    case FrameType.Header:
                    case FrameType.V1:
                    case FrameType.AnalogI5:
                    case FrameType.V4_Unknown:
                    case FrameType.V4_S35:
                        // Text frames carry the serial as 10 ASCII digits at bytes 4–13.
                        sn = UInt64.Parse(Encoding.ASCII.GetString(mBuff, 4, 10));
                        mSerialNr = sn;
                        break;
                    case FrameType.Bin01:
                        // The text that GosafeRecord.GetHEX returns for 5 bytes from offset 1 is
                        // parsed as a decimal number.
                        sn = UInt64.Parse(GosafeRecord.GetHEX(mBuff, 1, 5));
                        mSerialNr = sn;
                        break;
                    case FrameType.Bin02:
                        sn = UInt64.Parse(GosafeRecord.GetHEX(mBuff, 1, 5));
                        mSerialNr = sn;
                        break;
                    default:
                        mStatus = FrameStatus.UknownType;
                        return false;
                }
                return true;
            }
            catch
            {
                // Any exception while parsing, such as non-digit text or overflow, becomes
                // ParseError, or Corrupted for Bin02.
                mStatus = FrameStatus.ParseError;
                if (mFrameType == FrameType.Bin02)
                    mStatus = FrameStatus.Corrupted;
                return false;
            }
        }

        /// <summary>
        /// Reads three comma-terminated integers from byte 22, in order: store interval, record
        /// index, total records. For "...,S35,60,5,100,..." these give 60, 5 and 100. If any field
        /// fails, the method returns early and mV4Data stays null.
        /// </summary>
        void ParseS35()
        {
            V4_S35 s35 = new V4_S35();
            int i = 22;
            int start = i;
            int len = 0;
            for (i = 22; i < mBuff.Length; i++)
            {
                if ((char)mBuff[i] == ',')
                {
                    if (!Int32.TryParse(Encoding.ASCII.GetString(mBuff, start, len), out s35.StoreIntervalSek))
                        return;
                    break;
                }
                len++;
            }
            i++;
            start = i;
            len = 0;
            for (; i < mBuff.Length; i++)
            {
                if ((char)mBuff[i] == ',')
                {
                    if (!Int32.TryParse(Encoding.ASCII.GetString(mBuff, start, len), out s35.RecordIndex))
                        return;
                    break;
                }
                len++;
            }
            i++;
            start = i;
            len = 0;
            for (; i < mBuff.Length; i++)
            {
                if ((char)mBuff[i] == ',')
                {
                    if (!Int32.TryParse(Encoding.ASCII.GetString(mBuff, start, len), out s35.TotalRecords))
                        return;
                    break;
                }
                len++;
            }
            // If the third field has no comma after it, the loop reached the end of the buffer,
            // and the data is not stored.
            if (i >= mBuff.Length) return;

            mV4Data = s35;
        }

        /// <summary>
        /// Make Frames
        /// </summary>
        /// <param name="recInterval">Sec</param>
        public static byte[] MakeFrameS35(byte frType, UInt16 recInterval)
        {
            // frType 1 and recInterval 60 produce "*HQ,9000000000,S35,120000,1,60#".
            string cmd = string.Format("*HQ,9000000000,S35,120000,{0},{1}#", frType, recInterval);
            return Encoding.ASCII.GetBytes(cmd);
        }

        /// <summary>
        /// Make Frame
        /// </summary>
        /// <param name="connectionType">2 - using messaging (GPRS/SMS), 0 - both messaging and TCP/IP, 3 - audio call (MO)</param>
        public static byte[] MakeFrameS36(byte connectionType, UInt32 startIndex, UInt32 endIndex)
        {
            // connectionType 2, startIndex 10 and endIndex 20 produce
            // "*HQ,9000000000,S36,120000,2,10,20#".
            string cmd = string.Format("*HQ,9000000000,S36,120000,{0},{1},{2}#", connectionType, startIndex, endIndex);
            return Encoding.ASCII.GetBytes(cmd);

        } 

        public static byte[] MakeFrameR1()
        {
            // The R1 command is fixed text with no parameters.
            return Encoding.ASCII.GetBytes("*HQ,0000000000,R1,120000#");
        }

        //Properties
        public FrameType FrType { get { return mFrameType; } }
        /// <summary>
        /// The setter lets an owner replace the serial after parsing.
        /// </summary>
        public UInt64 SerialNr { get { return mSerialNr; } set { mSerialNr = value; }}
        public GosafeRecord Record { get { return mRecord; } }

        /// <summary>
        /// Holds a V4_S35 only after ParseS35 reads all three fields; otherwise it is null.
        /// </summary>
        public object V4Data { get { return mV4Data; } }

        //Enums, internal classes
        public enum FrameType
        {
            Unknown = 0,
            Header,
            Bin01,
            Bin02,
            V1,
            AnalogI5,
            V4_Unknown,
            V4_S35
        }

        
    }
    //new frames: 
    //--------------------------
    public class V4_S35
    {
        /// <summary>
        /// ParseS35 fills these in the order StoreIntervalSek, RecordIndex, TotalRecords, which is
        /// not the declaration order.
        /// </summary>
        public int StoreIntervalSek;
        public int TotalRecords;
        public int RecordIndex;
    }
}
