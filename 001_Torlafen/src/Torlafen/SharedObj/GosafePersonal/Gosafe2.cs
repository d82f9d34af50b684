/*
 * Splits incoming bytes from personal trackers into 32-byte frames and decodes each one into a
 * record holding time, position, speed, direction and alarm flags. GosafePerFrameMgr keeps
 * unconsumed bytes in a BuffManager between ParseData calls. It builds a GosafePerFrame for each
 * candidate frame, and the frame picks a text or binary layout from its first byte, then hands the
 * bytes to GosafePerRecord. The manager remembers the first serial number from a good frame and
 * reports any later mismatch through its return value. Frames can also be saved and restored
 * through a Stream with a 24-byte magic header, or through BinaryWriter and BinaryReader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.GosafePersonal
{
    /// <summary>
    /// Simply GosafePerFrame manager
    /// </summary>
    public class GosafePerFrameMgr
    {
        /// <summary>
        /// Holds bytes across ParseData calls. When a frame start is found too close to the end,
        /// the bytes from that point on stay here for the next call.
        /// </summary>
        private BuffManager BuffMgr = null;
        /// <summary>
        /// Serial number of the first frame that parsed with OK status; 0 means none has been seen
        /// yet. A later frame with a different serial clears allOk but never replaces this value.
        /// </summary>
        private ulong SerialNr = 0;


        /// <summary>
        /// GosafePerFrame constructor
        /// </summary>
        public GosafePerFrameMgr()
        {
            this.BuffMgr = new BuffManager();
            this.SerialNr = 0;
        }

        /// <summary>
        /// Parse GosafePerFrame buffer, push it to frame manager buffer and parse
        /// </summary>
        public bool ParseData(byte[] buff, int dataLen, out List<GosafePerFrame> frameList)
        {
            // Goes false if any frame has a non-OK status or a serial mismatch. Such frames are
            // still added to frameList, so callers get every frame plus one overall verdict.
            bool allOk = true;

            // Move data to buffer
            this.BuffMgr.SetNewData(buff, dataLen);

            frameList = new List<GosafePerFrame>();

            // Parse...
            // Frame 32bytes
            int len = this.BuffMgr.GetLength();
            // Bytes that do not start an accepted frame are passed over. They are discarded by the
            // final RemoveFirstBytes unless an incomplete frame stops the scan first.
            for (int i = 0; i < len; i++)
            {
                // Only '$' starts a frame on this path, so every frame built here takes the Bin01
                // branch of GosafePerFrame.Parse.
                if (this.BuffMgr.GetByte(i) == '$')
                {
                    // Check if frame is far from end of buffer
                    if (i + 32 > len)
                    {
                        // Keeps the partial frame for the next call. For example, with len 40 and
                        // '$' at 10, 10 + 32 = 42 > 40, so the first 10 bytes are dropped and 30
                        // are kept. Frames found before this point are still returned in
                        // frameList.
                        this.BuffMgr.RemoveFirstBytes(i);
                        return allOk;
                    }

                    // Check if next byte is 0, for frames begining with '$'
                    if (this.BuffMgr.GetByte(i + 16) != 0)
                        continue;

                    // Reached only when the byte 16 positions after '$' is zero. Otherwise that
                    // '$' is treated as payload and the scan moves on by one byte.
                    byte[] pomBuff = this.BuffMgr.GetBuff(i, 32);
                    if (pomBuff == null)
                    {
                        // A null copy is handled like a short tail: bytes from i onward are kept
                        // and the frames found so far are returned.
                        this.BuffMgr.RemoveFirstBytes(i);
                        return allOk;
                    }

                    // GetFrame also updates allOk and, on the first good frame, the stored serial
                    // number.
                    GosafePerFrame frame = this.GetFrame(pomBuff, ref allOk);
                    // After the frame is added, i jumps by 31 and the loop's increment adds one
                    // more, so the index lands right after the 32-byte frame. A '$' inside the
                    // payload is therefore never taken as a new start.
                    frameList.Add(frame);

                    
                    // Skip this frame data
                    i += 31;
                }
            }

            // Delete first len bytes
            this.BuffMgr.RemoveFirstBytes(len);

            // Reached only when no partial frame was found at the tail. The whole buffer,
            // including any trailing bytes before a future '$', has just been removed.
            return allOk;
        }

        /// <summary>
        /// Parses one frame and folds its result into allOk and SerialNr. A non-OK frame only
        /// clears allOk and never sets the serial. For an OK frame, a stored serial of 12345 and a
        /// frame serial of 12346 clear allOk, and the stored value stays 12345.
        /// </summary>
        private GosafePerFrame GetFrame(byte[] frameBuff, ref bool allOk)
        {
            GosafePerFrame frame = new GosafePerFrame();

            // Setting frame data
            frame.SetData(frameBuff);
            frame.Parse();

            if (frame.Status != FrameStatus.OK) // Ako frejm sumnjiv onda ne uzimamo njegov status vec dajemo do znanja da je nesto falilo pri obradi prethodnog
            {
                allOk = false;
            }
            else
            {
                if ((this.SerialNr > 0) && (this.SerialNr != frame.SerialNr))
                {
                    allOk = false;
                }

                if (this.SerialNr == 0)
                {
                    this.SerialNr = frame.SerialNr;
                }
            }

            return frame;
        }

        /// <summary>
        /// Returns 0 until a frame with OK status has been parsed.
        /// </summary>
        public ulong SerialNumber { get { return this.SerialNr; } }
    }

    /// <summary>
    /// Gosafe2 frame parser
    /// </summary>
    public class GosafePerFrame : IFrame
    {
        public enum FrameType
        {
            Unknown = 0,
            Header = 1,
            Bin01 = 2,
            Bin02 = 3,
            V1 = 4,
            AnalogI5 = 5,
            V4_Unknown = 6,
            V4_S35 = 7,
        }

        /// <summary>
        /// ToStream writes this value at the start of every header, and FromStream searches the
        /// stream for it to find where a header begins.
        /// </summary>
        private const uint DataMagic = 0x4559454F;
        
        /// <summary>
        /// Raw frame bytes. SetData stores the caller's array reference itself, so later changes to
        /// that array are seen by Parse.
        /// </summary>
        private byte[] mBuff;
        private DateTime mCreateTime;

        private ulong mSerialNr;

        private FrameStatus mStatus;
        private FrameType mFrameType;

        private GosafePerRecord mRecord = null;
        /// <summary>
        /// Holds a V4_S35 only after ParseS35 has read all three of its fields; otherwise it stays
        /// null.
        /// </summary>
        private object mV4Data = null;

        #region Contructor
        /// <summary>
        /// The creation time is the local clock at construction and is passed on to record parsing.
        /// FromStream and DeSerialize overwrite it with the stored value.
        /// </summary>
        public GosafePerFrame()
        {
            this.mBuff = null;
            this.mCreateTime = DateTime.Now;
            this.mSerialNr = 0;
            this.mStatus = FrameStatus.Unknown;
            this.mFrameType = FrameType.Unknown;
        }
        #endregion

        #region IFrame Members
        public void SetData(byte[] buff)
        {
            this.mBuff = buff;
        }

        public bool CheckFrame()
        {
            return true;
        }

        /// <summary>
        /// Status is set to OK first, and ParseSerial may then lower it to ParseError or
        /// UknownType. A first byte other than '*', '$' or 'Y' leaves the type Unknown and the
        /// status OK, and the method returns true.
        /// </summary>
        public bool Parse()
        {
            this.mStatus = FrameStatus.OK;

            switch ((char)this.mBuff[0])
            {
                case '*':
                    this.ParseTxtFrame(); 
                    break;

                case '$':
                    this.mFrameType = FrameType.Bin01;
                    this.ParseSerial();
                    this.mRecord = GosafePerRecord.Parse(FrameType.Bin01, this.mBuff, this.mCreateTime);
                    break;

                case 'Y':
                    this.mFrameType = FrameType.Bin02;
                    this.ParseSerial();
                    this.mRecord = GosafePerRecord.Parse(FrameType.Bin02, this.mBuff, this.mCreateTime);
                    break;
            }

            // U ovom slucaju GosafePerRecord neće biti parsovan, a da imamo masiv VS informacija
            if (this.mFrameType == FrameType.V1 && this.mRecord == null)
            {
                // Of the frame types, only V1 is marked as an error here when no record was
                // produced.
                this.mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// No reply is produced for these frames; the method returns false with a null frame.
        /// </summary>
        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = null;
            return false;
        }

        /// <summary>
        /// Writes a 24-byte header followed by the raw bytes. The header holds the magic at offset
        /// 0, the buffer length at 4, the creation ticks at 8 and the serial at 16. Record and
        /// status are not written, so a reader must call Parse again. Throws if SetData or
        /// FromStream has not supplied a buffer.
        /// </summary>
        public long ToStream(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (this.mBuff == null) throw new Exception("Object not initialized.");


            byte[] header = new byte[24];
            DataIntepreter.ToBuff(header, 0, DataMagic);
            DataIntepreter.ToBuff(header, 4, (uint)this.mBuff.Length);
            DataIntepreter.ToBuff(header, 8, this.mCreateTime.Ticks);
            DataIntepreter.ToBuff(header, 16, this.mSerialNr);

            // The position is taken before writing, so the caller gets the offset where this
            // frame's header starts and can seek back to it later.
            long streamPos = stream.Position;

            stream.Write(header, 0, header.Length);
            stream.Write(this.mBuff, 0, this.mBuff.Length);

            return streamPos;
        }

        /// <summary>
        /// Scans forward for the magic value, restores the length, creation time and serial from
        /// the header after it, then reads that many raw bytes. It returns false on a stream that
        /// cannot read or seek, and on any short read. On success the stream is left just past the
        /// frame. Type, status and record keep their old values until Parse is called.
        /// </summary>
        public bool FromStream(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (!stream.CanRead || !stream.CanSeek) return false;

            // The extra 20 bytes leave room to read the rest of a header found at an offset of up
            // to 19 inside the first 24 bytes.
            byte[] header = new byte[24 + 20];
            // Zero means no header has been found yet. A header whose length field is 0 also does
            // not end the search.
            int frameLen = 0;

            // Odredjuje se mesto u streamu od kog pocinje header frejma
            while (true)
            {
                // citanje nedostajuceg dela drame za pun header
                if (stream.Read(header, 0, 24) < 24)
                    return false;

                // Looks for the magic at each offset 0-19 in the 24 bytes read. The header's
                // length, ticks and serial fields then follow it within the buffer.
                for (int i = 0; i <= 19; i++)
                {
                    // For example, with the magic at offset 3, the length is read at 7, the ticks
                    // at 11 and the serial at 19 through 26. Three more bytes are read into
                    // header[24..26] so that the serial is complete.
                    if (DataIntepreter.AsUInt32(header, 0 + (uint)i) != DataMagic)
                        continue;

                    // Ako header ne pocinje na pocetku, cita se ostatak headera
                    if (i > 0)
                    {
                        if (stream.Read(header, 24, i) < i)
                            return false;
                    }

                    frameLen = (int)DataIntepreter.AsUInt32(header, 0 + (uint)i + 4);
                    long tmpCreateTime = DataIntepreter.AsLong(header, 0 + (uint)i + 8);
                    this.mCreateTime = new DateTime(tmpCreateTime);
                    this.mSerialNr = DataIntepreter.AsUInt64(header, 0 + (uint)i + 16);
                    break;
                }

                if (frameLen > 0)
                    break;

                // Offsets 20 to 23 of this window are not tested. Stepping back 4 bytes makes the
                // next 24-byte read start at the old offset 20, so a magic starting there, or one
                // split across the window's end, is found on the next pass.
                stream.Seek(-4, SeekOrigin.Current);
            }

            // Ucitavanje podataka bufera
            this.mBuff = new byte[frameLen];
            if(stream.Read(this.mBuff, 0, frameLen) != frameLen)
                return false;

            return true;
        }

        /// <summary>
        /// Writes an 8-byte serial, 8-byte ticks, a 4-byte length, then the bytes, in
        /// BinaryWriter's little-endian form. GetSerializeDataLength's constant 20 is 8 + 8 + 4,
        /// and DeSerialize reads in this same order.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write(this.mSerialNr);
            wr.Write(this.mCreateTime.Ticks);
            wr.Write(this.mBuff.Length);
            wr.Write(this.mBuff);
        }

        public int GetSerializeDataLength()
        {
            return 20 + this.mBuff.Length;
        }

        public void DeSerialize(BinaryReader rd)
        {
            this.mSerialNr = rd.ReadUInt64();
            long ticks = rd.ReadInt64();
            this.mCreateTime = new DateTime(ticks);

            int buffLen = rd.ReadInt32();
            // ReadBytes returns fewer bytes than asked if the stream ends early, so mBuff can be
            // shorter than the stored length.
            this.mBuff = rd.ReadBytes(buffLen);
        }

        public DateTime CreationTime { get { return this.mCreateTime; } }
        /// <summary>
        /// Returns DateTime.MinValue when no record was parsed. For a Bin02 frame whose fields
        /// failed to decode, it is also MinValue.
        /// </summary>
        public DateTime RecordTime { get { return this.mRecord == null ? DateTime.MinValue : this.mRecord.RTCDate; } }
        public FrameStatus Status { get { return this.mStatus; } }
        public DeviceType DevType { get { return DeviceType.GosafePersonal; } }
        public string DevName { get { return this.mSerialNr.ToString(); } }
        public byte[] Buffer { get { return mBuff; } }

        #endregion

        #region ParseTxtFrame
        /// <summary>
        /// Handles frames starting with '*'. Version 1 gets a serial and a record. Version 4 always
        /// gets a serial, plus S35 fields when the S number is 35. Any other version leaves the
        /// type Unknown and reads no serial.
        /// </summary>
        private void ParseTxtFrame()
        {
            int v, s;

            this.ParseVS(out v, out s);

            switch (v)
            {
                case 1:
                    this.mFrameType = FrameType.V1;
                    this.ParseSerial();
                    this.mRecord = GosafePerRecord.Parse(FrameType.V1, this.mBuff, this.mCreateTime);
                    break;

                case 4:
                    if (s == 35)
                    {
                        this.mFrameType = FrameType.V4_S35;
                        this.ParseS35();
                    }
                    else
                    {
                        this.mFrameType = FrameType.V4_Unknown;
                    }

                    this.ParseSerial();
                    break;

                default:
                    this.mFrameType = FrameType.Unknown;
                    break;
            }
        }
        /// <summary>
        /// The version is the ASCII digit at offset 16 minus 48, so '1' gives 1, when offset 15
        /// holds 'V'. The S number is the decimal text from offset 19 up to a comma, at most 4
        /// bytes. "S35," gives a comma at 21, a length of 2 and a value of 35. Missing markers or
        /// non-numeric text leave 0.
        /// </summary>
        private void ParseVS(out int v, out int s)
        {
            v = 0;
            s = 0;

            if (this.mBuff[15] == 'V')
            {
                v = this.mBuff[16] - 48;
            }

            if (this.mBuff[18] == 'S')
            {
                int i = 0;
                for (int k = 19; k < 23; k++)
                {
                    if (this.mBuff[k] == (byte)',')
                    {
                        break;
                    }
                    i++;
                }

                if (!int.TryParse(Encoding.ASCII.GetString(this.mBuff, 19, i), out s))
                    s = 0;
            }
        }
        /// <summary>
        /// Text frames hold the serial as 10 ASCII decimal digits at offset 4. Binary frames hold
        /// it in bytes 1 to 5, shown as hex and then read as decimal. Bytes 12 34 56 78 90 give
        /// 1234567890. A nibble above 9 yields a hex letter, Parse throws, and the status becomes
        /// ParseError.
        /// </summary>
        private bool ParseSerial()
        {
            ulong snr = 0;
            try
            {
                switch (this.mFrameType)
                {
                    case FrameType.V1:
                    case FrameType.V4_Unknown:
                    case FrameType.V4_S35:
                        snr = ulong.Parse(Encoding.ASCII.GetString(this.mBuff, 4, 10));
                        this.mSerialNr = snr;
                        break;

                    case FrameType.Bin01:
                        snr = ulong.Parse(GosafePerRecord.GetHEX(this.mBuff, 1, 5));
                        this.mSerialNr = snr;
                        break;

                    case FrameType.Bin02:
                        snr = ulong.Parse(GosafePerRecord.GetHEX(this.mBuff, 1, 5));
                        this.mSerialNr = snr;
                        break;

                    default:
                        this.mStatus = FrameStatus.UknownType;
                        return false;
                }

                return true;
            }
            catch
            {
                this.mStatus = FrameStatus.ParseError;
                return false;
            }
        }
        /// <summary>
        /// Reads three comma-ended decimal fields starting at offset 22: store interval, record
        /// index and total records. For "...,S35,60,5,100,..." that gives 60, 5 and 100. If any
        /// field fails to parse or the third comma is never found, mV4Data stays null and the
        /// partly filled object is dropped.
        /// </summary>
        private void ParseS35()
        {
            V4_S35 s35 = new V4_S35();

            int i = 22, tIdx = i, cnt = 0;

            for (i = 22; i < this.mBuff.Length; i++)
            {
                if (this.mBuff[i] == (byte)',')
                {
                    if (!int.TryParse(Encoding.ASCII.GetString(this.mBuff, tIdx, cnt), out s35.StoreIntervalSek))
                        return;
                    
                    break;
                }
                cnt++;
            }
            // Moves past the comma so the next field starts on its first digit. For "60,5", the
            // comma at 24 gives tIdx 25.
            tIdx = i += 1;
            cnt = 0;
            
            for (; i < this.mBuff.Length; i++)
            {
                if (this.mBuff[i] == (byte)',')
                {
                    if (!int.TryParse(Encoding.ASCII.GetString(this.mBuff, tIdx, cnt), out s35.RecordIndex))
                        return;

                    break;
                }
                cnt++;
            }
            tIdx = i += 1;
            cnt = 0;
            
            for (; i < this.mBuff.Length; i++)
            {
                if (this.mBuff[i] == (byte)',')
                {
                    if (!int.TryParse(Encoding.ASCII.GetString(this.mBuff, tIdx, cnt), out s35.TotalRecords))
                        return;

                    break;
                }
                cnt++;
            }

            // Here i reaches the buffer length only when the third field had no comma, including
            // the case where an earlier field already ran to the end.
            if (i >= this.mBuff.Length)
                return;

            this.mV4Data = s35;
        }

        /// <summary>
        /// frType and recInterval are written as decimal text in the last two comma-separated
        /// fields, ended by '#'.
        /// </summary>
        public static byte[] MakeFrameS35(byte frType, ushort recInterval)
        {
            return Encoding.ASCII.GetBytes(string.Format("*HQ,9000000000,S35,120000,{0},{1}#", frType, recInterval));
        }

        public static byte[] MakeFrameS36(byte connectionType, uint startIndex, uint endIndex)
        {
            return Encoding.ASCII.GetBytes(string.Format("*HQ,9000000000,S36,120000,{0},{1},{2}#", connectionType, startIndex, endIndex));
        }

        #endregion

        public FrameType FrType { get { return mFrameType; } }
        public ulong SerialNr { get { return this.mSerialNr; } }

        public GosafePerRecord Record { get { return mRecord; } }
        public object V4Data { get { return mV4Data; } }
    }

    /// <summary>
    /// Filled by ParseS35 and exposed through V4Data only when all three fields parsed.
    /// </summary>
    public class V4_S35
    {
        public int StoreIntervalSek;
        public int TotalRecords;
        public int RecordIndex;


    }

    /// <summary>
    /// Gosafe2 GPRMC records
    /// </summary>
    public class GosafePerRecord
    {
        /// <summary>
        /// The parsers apply these values after bitwise inversion of the raw flag word, so a flag
        /// here is set when the device sent that bit as 0.
        /// </summary>
        [Flags]
        public enum FlagType : uint
        {
            TempAlarm               = 0x00000001,
            ThreeMistake            = 0x00000002,
            GPRSBAlarm              = 0x00000004,
            ImmobilizerOn           = 0x00000008,
            BatteryFail             = 0x00000010,
            PositiveTrigger1        = 0x00000020,
            PositiveTrigger2        = 0x00000040,
            NegativeTrigger1        = 0x00000080,
            GPSFail                 = 0x00000100,
            PowerFail               = 0x00000800,
            BatteryFail2            = 0x00001000,
            GPSAntenaOpen           = 0x00002000,
            GPSAntenaSC             = 0x00004000,
            NegativeTrigger2        = 0x00008000,
            DoorOpen                = 0x00010000,
            Disarm                  = 0x00020000,
            ACCOff                  = 0x00040000,
            Engine                  = 0x00200000,
            UserAlarm               = 0x00400000,
            OverSpeed               = 0x00800000,
            Alarm                   = 0x01000000,
            RobAlarm                = 0x02000000,
            OverSpeedAlarm          = 0x04000000,
            EngineStart             = 0x08000000,
            GeoFenceBreakIn         = 0x10000000,
            GPSAntenaOpenAlarm      = 0x20000000,
            GPSAntenaSCAlarm        = 0x40000000,
            GeoFenceBreakOut        = 0x80000000
        }

        private DateTime mCreateTime;
        private DateTime mRTCDate;
        /// <summary>
        /// Both coordinates are set to 361, which is outside any valid latitude or longitude, when
        /// the fix is invalid; speed and direction are then null.
        /// </summary>
        private float mLongitude;
        private float mLatitude;
        private ushort? mDirection;
        private float? mSpeed;

        private FlagType mFlags;

        /// <summary>
        /// Writes each byte as two uppercase hex digits, so {0x12, 0xAB} gives "12AB". The callers
        /// parse the result as decimal, which reads the bytes as packed BCD digits.
        /// </summary>
        public static string GetHEX(byte[] buff, int offset, int count)
        {
            StringBuilder hex = new StringBuilder();

            for (int i = 0; i < count; i++)
            {
                hex.AppendFormat("{0:X2}", buff[i + offset]);
            }

            return hex.ToString();
        }

        /// <summary>
        /// V1 and Bin01 return null when decoding throws. Bin02 uses the Bin01 layout but keeps the
        /// record on failure with RTCDate set to MinValue, and fields set before the failure stay
        /// in it. Any other type returns null.
        /// </summary>
        public static GosafePerRecord Parse(GosafePerFrame.FrameType frType, byte[] buff, DateTime createTime)
        {
            GosafePerRecord rec = new GosafePerRecord();
            rec.mCreateTime = createTime;

            switch (frType)
            {
                case GosafePerFrame.FrameType.V1:
                    if (!ParseV1(buff, rec))
                        rec = null;

                    break;

                case GosafePerFrame.FrameType.Bin01:
                    if (!ParseBin01(buff, rec))
                        rec = null;

                    break;

                case GosafePerFrame.FrameType.Bin02:
                    if (!ParseBin01(buff, rec))
                        rec.mRTCDate = DateTime.MinValue;

                    break;

                default:
                    rec = null;
                    break;
            }

            return rec;
        }

        /// <summary>
        /// Reads fixed ASCII offsets: hhmmss at 18, a validity letter at 25, latitude at 27 with a
        /// hemisphere letter at 37, longitude at 39 with one at 50, speed at 52, direction at 59,
        /// ddmmyy at 63, and flags at 70. Any parse or range failure returns false.
        /// </summary>
        private static bool ParseV1(byte[] buff, GosafePerRecord rec)
        {
            try
            {
                IFormatProvider fmtInfo = new CultureInfo("en-US", false).NumberFormat;

                rec.mRTCDate = new DateTime(
                    int.Parse(Encoding.ASCII.GetString(buff, 67, 2)) + 2000,
                    int.Parse(Encoding.ASCII.GetString(buff, 65, 2)),
                    int.Parse(Encoding.ASCII.GetString(buff, 63, 2)),
                    int.Parse(Encoding.ASCII.GetString(buff, 18, 2)),
                    int.Parse(Encoding.ASCII.GetString(buff, 20, 2)),
                    int.Parse(Encoding.ASCII.GetString(buff, 22, 2)));

                if (buff[25] == 'V') // Nije vazeci csv row, gps pozicija nije validna
                {
                    rec.mLatitude = 361;
                    rec.mLongitude = 361;
                    rec.mSpeed = null;
                    rec.mDirection = null;
                }
                else
                {
                    // Whole degrees plus minutes divided by 60. Latitude "44" and "48.1234" give
                    // 44 + 0.80206 = 44.80206. Longitude takes 3 degree digits at 39 and 7 minute
                    // characters at 42.
                    rec.mLatitude = float.Parse(Encoding.ASCII.GetString(buff, 27, 2), fmtInfo) + float.Parse(Encoding.ASCII.GetString(buff, 29, 7), fmtInfo) / 60;
                    rec.mLongitude = float.Parse(Encoding.ASCII.GetString(buff, 39, 3), fmtInfo) + float.Parse(Encoding.ASCII.GetString(buff, 42, 7), fmtInfo) / 60;
                    
                    if (buff[37] == 'S') rec.mLatitude *= -1;
                    if (buff[50] == 'W') rec.mLongitude *= -1;

                    // For example, 10 knots becomes 18.52.
                    rec.mSpeed = float.Parse(Encoding.ASCII.GetString(buff, 52, 6), fmtInfo) * 1.852F; // Convert from Knotss to KM/h
                    rec.mDirection = ushort.Parse(Encoding.ASCII.GetString(buff, 59, 3));
                }

                // Four hex pairs, least significant at 70. "FF","FF","FF","FB" give 0xFBFFFFFF,
                // which inverts to 0x04000000, OverSpeedAlarm.
                uint flags = (uint)(UInt32.Parse(Encoding.ASCII.GetString(buff, 76, 2), NumberStyles.AllowHexSpecifier) * 0x1000000 +
                    UInt32.Parse(Encoding.ASCII.GetString(buff, 74, 2), NumberStyles.AllowHexSpecifier) * 0x10000 +
                    UInt32.Parse(Encoding.ASCII.GetString(buff, 72, 2), NumberStyles.AllowHexSpecifier) * 0x100 +
                    UInt32.Parse(Encoding.ASCII.GetString(buff, 70, 2), NumberStyles.AllowHexSpecifier));

                flags = ~flags; // Obrnut fleg odozgo, nemam pojma zasto je to tako
                rec.mFlags = (FlagType)flags;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Bytes are read as packed BCD: hour, minute and second at 6 to 8, day, month and year at
        /// 9 to 11. Byte 21 carries bits for a valid fix (0x02), positive latitude (0x04) and
        /// positive longitude (0x08). A non-BCD nibble or an invalid date throws, and the method
        /// returns false.
        /// </summary>
        private static bool ParseBin01(byte[] buff, GosafePerRecord rec)
        {
            try
            {
                rec.mRTCDate = new DateTime(
                    int.Parse(GetHEX(buff, 11, 1)) + 2000,
                    int.Parse(GetHEX(buff, 10, 1)),
                    int.Parse(GetHEX(buff, 9, 1)),
                    int.Parse(GetHEX(buff, 6, 1)),
                    int.Parse(GetHEX(buff, 7, 1)),
                    int.Parse(GetHEX(buff, 8, 1)));

                if ((buff[21] & 0x02) == 0) // Nije vazeci csv row, gps pozicija nije validna
                {
                    rec.mLatitude = 361;
                    rec.mLongitude = 361;
                    rec.mSpeed = null;
                    rec.mDirection = null;
                }
                else
                {
                    // Byte 12 holds degrees, and bytes 13 to 15 hold six digits of minutes times
                    // 10000, so dividing by 600000 gives degrees. 0x44 followed by 48 12 34 gives
                    // 44 + 481234/600000 = 44.80206.
                    rec.mLatitude = float.Parse(GetHEX(buff, 12, 1)) + float.Parse(GetHEX(buff, 13, 3)) / 600000.0F;
                    // Degrees are the first three hex digits of bytes 17 and 18. Minutes are the
                    // six digits from the low nibble of byte 18 through the high nibble of byte
                    // 21. With bytes 01 94 81 23 4E, that gives 19 and "481234", so 19.80206, and
                    // byte 21's low nibble E also supplies the flag bits.
                    rec.mLongitude = float.Parse(GetHEX(buff, 17, 2).Remove(3)) + float.Parse(GetHEX(buff, 18, 4).Substring(1,6)) / 600000.0F;

                    if ((buff[21] & 0x04) == 0) rec.mLatitude = -rec.mLatitude;
                    if ((buff[21] & 0x08) == 0) rec.mLongitude = -rec.mLongitude;

                    // Speed is the first three digits of bytes 22 and 23, and direction is the
                    // last three of bytes 23 and 24. Bytes 01 53 15 give 15 knots and 315 degrees.
                    rec.mSpeed = float.Parse(GetHEX(buff, 22, 2).Remove(3)) * 1.852F; // Convert from Knotss to KM/h
                    rec.mDirection = ushort.Parse(GetHEX(buff, 23, 2).Substring(1, 3));
                }

                // Reads 4 bytes at 25 in the platform's byte order, then inverts them as in the
                // text layout.
                uint flags = BitConverter.ToUInt32(buff, 25);
                flags = ~flags; // Obrnut fleg odozgo, nemam pojma zasto je to tako
                rec.mFlags = (FlagType)flags;

                return true;
            }
            catch
            {
                return false;
            }
        }

        public DateTime CreateTime { get { return this.mCreateTime; } }
        public DateTime RTCDate { get { return this.mRTCDate; } }
        public float Longitude { get { return this.mLongitude; } }
        public float Latitude { get { return this.mLatitude; } }
        public ushort? Direction { get { return this.mDirection; } }
        public float? Speed { get { return this.mSpeed; } }
        public FlagType Alarms { get { return this.mFlags; } }
    }
}
