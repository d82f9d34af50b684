/*
 * Wraps one raw frame exchanged with an ITek device, finds its kind from the code in byte 1 and
 * decodes the fields that kind carries. It also stores and restores frames together with their
 * serial number and creation time. The usual order is the constructor or SetData, then optionally
 * CheckFrame for the XOR checksum, then Parse, after which the typed properties, Record and
 * GetConfirmationFrame hold their results. The parse helpers report problems only through Status,
 * because Parse itself returns true. ToStream/FromStream write a 24-byte header that starts with a
 * marker, so a reader can find the next record in a damaged stream. Serialize/DeSerialize use a
 * shorter 20-byte prefix with no marker.
 */
using Torlafen.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Torlafen.SharedObj.ITek
{
    /// <summary>
    /// One instance holds one frame buffer plus the values decoded from it. Most decoded fields
    /// keep their default until Parse reaches the matching case, and SetData does not clear them.
    /// </summary>
    public class ITekFrame
        : IFrame
    {
        /// <summary>
        /// Values 1 to 13 are frames the code treats as coming from the device. Values from 81
        /// upward are the requests sent to it. Parse maps byte 1 of the buffer onto these, and some
        /// wire codes share one value.
        /// </summary>
        public enum FrameType
        {
            Unknown = 0,
            Header = 1,
            Data = 2,
            FirmStartResponse = 3,
            FirmPartResponse = 4,
            FirmEndResponse = 5,
            SetParamsCfgResponse = 6,
            GetParamCfgResponse = 7,
            SetPeryfParamsCfgResponse = 8,
            GetPeryfParamCfgResponse = 9,
            ResetFlashResponse = 10,
            TachoResponse = 11,
            ActualParametersState = 12,
            BOutputSetResponse = 13,

            AcceptHeader = 81,
            AcceptData = 82,
            StartFirmware = 83,
            NextFirmPart = 84,
            EndFirmware = 85,
            EndFirmwareUniversal = 86,
            GetParamSetings = 87,
            SetParamSetings = 88,
            GetPeryfParamSetings = 89,
            SetPeryfParamSetings = 90,
            TachoRequest = 91,
            BOutputSet = 93,

        };

        /// <summary>
        /// Marks the start of every record written by ToStream. FromStream scans for this value to
        /// find record boundaries.
        /// </summary>
        private const uint DataMagic = 0x4559454F;
        /// <summary>
        /// Used by IsFrameFromDevice. ActualParametersState and BOutputSetResponse are not listed
        /// here, so that check returns false for them.
        /// </summary>
        static HashSet<FrameType> ReceivingFrameTypes = new HashSet<FrameType>(new FrameType[]
        {
            FrameType.Header,
            FrameType.Data,
            FrameType.FirmStartResponse,
            FrameType.FirmPartResponse,
            FrameType.FirmEndResponse,
            FrameType.SetParamsCfgResponse,
            FrameType.GetParamCfgResponse,
            FrameType.SetPeryfParamsCfgResponse, 
            FrameType.GetPeryfParamCfgResponse,
            FrameType.ResetFlashResponse,
            FrameType.TachoResponse
        });

        /// <summary>
        /// Only exposed through GetSendingFrameTypes. BOutputSet is not listed here.
        /// </summary>
        static HashSet<FrameType> SendingFrameTypes = new HashSet<FrameType>(new FrameType[]
        {
                FrameType.AcceptHeader,
                FrameType.AcceptData ,
                FrameType.StartFirmware,
                FrameType.NextFirmPart,
                FrameType.EndFirmware,
                FrameType.EndFirmwareUniversal,
                FrameType.GetParamSetings,
                FrameType.SetParamSetings,
                FrameType.GetPeryfParamSetings,
                FrameType.SetPeryfParamSetings,
                FrameType.TachoRequest
        });

        protected byte[] mBuff;
        protected DateTime mCreateTime;
        protected ulong mSerialNr;
        protected FrameStatus mStatus;
        protected FrameType mFrameType;
        protected ITekRecord mRecord;
        protected uint mFrameNR;
        protected ushort mFirmVer;
        protected byte mDevType;
        /// <summary>
        /// Shared slot whose type depends on the frame: a string for parameter configs, a boxed
        /// byte for order responses, a byte array for tacho data.
        /// </summary>
        protected object mData;
        /// <summary>
        /// For tacho responses this is the signed 16-bit value at offset 4, which also serves as
        /// the payload length when positive.
        /// </summary>
        protected int mErrorCode;

        protected byte mFirmAcceptation;
        protected ushort mFirmFrameNr;
        protected byte mFirmErrorCode;

        /// <summary>
        /// These three are set only when Parse meets code 0x87.
        /// </summary>
        public bool BOUtputSetSuccess { get; private set; }
        public Byte BOutputIndex { get; private set; }
        public bool BOutputState { get; private set; }

        /// <summary>
        /// The creation time is local time taken when the object is built. Stream and binary
        /// storage later persist it, and Parse(true) reports it as diagnostic parameter 1000.
        /// </summary>
        public ITekFrame()
        {
            mBuff = null;
            mCreateTime = DateTime.Now;
            mSerialNr = 0;
            mStatus = FrameStatus.Unknown;
            mFrameType = FrameType.Unknown;
        }

        /// <summary>
        /// Keeps the caller's array reference, so later changes to that array show up in this
        /// frame.
        /// </summary>
        public ITekFrame(byte[] buff)
            : this()
        {
            mBuff = buff;
        }

        /// <summary>
        /// Replaces the buffer only. Frame type, serial number, record and status from an earlier
        /// Parse stay as they were until Parse runs again.
        /// </summary>
        public void SetData(byte[] buff)
        {
            mBuff = buff;
        }

        /// <summary>
        /// Plain XOR of length bytes starting at startIdx. For example, bytes 0x12, 0x34 give 0x26.
        /// An empty range gives 0.
        /// </summary>
        public static byte CalcCRC(byte[] buff, int startIdx, int length)
        {
            byte crc = 0;
            for (int i = 0; i < length; i++)
            {
                crc ^= buff[i + startIdx];
            }
            return crc;
        }

        /// <summary>
        /// Passes when the XOR over the whole buffer, including its final check byte, is zero. A
        /// frame whose last byte equals the XOR of all bytes before it therefore passes. Success
        /// leaves Status untouched, and a later Parse resets it to OK.
        /// </summary>
        public bool CheckFrame()
        {
            if (CalcCRC(mBuff, 0, mBuff.Length) == 0)
            {
                return true;
            }

            mStatus = FrameStatus.DataCRCFail;
            return false;
        }

        public bool Parse()
        {
            return Parse(false);
        }

        /// <summary>
        /// Byte 1 selects the frame kind. Request codes only set the type, while response and data
        /// codes also decode their payload. An unlisted code keeps the previous type (Unknown for a
        /// fresh object) and still returns true. Status starts at OK and is lowered only by a
        /// helper that fails.
        /// </summary>
        public bool Parse(bool addDiagData)
        {
            mStatus = FrameStatus.OK;

            switch (mBuff[1])
            {
                case 0x01:
                    mFrameType = FrameType.Header;
                    ParseHeader();
                    break;

                case 0x02:
                    mFrameType = FrameType.Data;
                    ParseFrameNr();
                    // The shared diagnostic dictionary is handed to the record parser together
                    // with the status, so the record parser can lower the status.
                    mRecord = ITekRecord.Parse(mBuff, ref mStatus, DiagParamsData, 0);
                    break;

                case 0xA0:
                    mFrameType = FrameType.FirmStartResponse;
                    ParseFirmStartResponse();
                    break;

                case 0xA1:
                    mFrameType = FrameType.FirmPartResponse;
                    ParseFirmPartResponse();
                    break;

                case 0xA2:
                    mFrameType = FrameType.FirmEndResponse;
                    ParseFirmEndResponse();
                    break;

                // Code 0xA3 gets the same frame type as 0xA2, but its payload is read by the
                // universal layout. Callers can only tell the two apart through FirmErrorCode.
                case 0xA3:
                    mFrameType = FrameType.FirmEndResponse;
                    ParseFirmEndResponseUniversal();
                    break;

                case 0x84:
                    mFrameType = FrameType.SetParamsCfgResponse;
                    ParseParamCfg();
                    break;

                case 0x85:
                    mFrameType = FrameType.GetParamCfgResponse;
                    ParseParamCfg();
                    break;

                case 0xD0:
                    mFrameType = FrameType.SetPeryfParamsCfgResponse;
                    ParseParamCfg();
                    break;

                case 0xD1:
                    mFrameType = FrameType.GetPeryfParamCfgResponse;
                    ParseParamCfg();
                    break;

                case 0x91:
                    mFrameType = FrameType.ResetFlashResponse;
                    ParseOrderResponse();
                    break;

                case 0xC0:
                    mFrameType = FrameType.TachoResponse;
                    ParseTachoResponse();
                    break;
                case 0x83:
                    mFrameType = FrameType.ActualParametersState;

                    mRecord = ITekRecord.Parse(mBuff, ref mStatus, DiagParamsData, 0);
                    break;
                case 0x87:
                    mFrameType = FrameType.BOutputSetResponse;
                    ParseBOutputSetResponse();
                    break;

                case 0x81:
                    mFrameType = FrameType.AcceptHeader;
                    break;

                case 0x82:
                    mFrameType = FrameType.AcceptData;
                    break;

                case 0x20:
                    mFrameType = FrameType.StartFirmware;
                    break;

                case 0x21:
                    mFrameType = FrameType.NextFirmPart;
                    break;

                case 0x22:
                    mFrameType = FrameType.EndFirmware;
                    break;
                case 0x23:
                    mFrameType = FrameType.EndFirmwareUniversal;
                    break;

                case 0x05:
                    mFrameType = FrameType.GetParamSetings;
                    break;

                case 0x04:
                    mFrameType = FrameType.SetParamSetings;
                    break;

                case 0x51:
                    mFrameType = FrameType.GetPeryfParamSetings;
                    break;

                case 0x50:
                    mFrameType = FrameType.SetPeryfParamSetings;
                    break;

                case 0x40:
                    mFrameType = FrameType.TachoRequest;
                    break;
                case 0x07:
                    mFrameType = FrameType.BOutputSet;
                    break;
            }

            // Adds the creation time as parameter 1000 and the frame type name as parameter 1002.
            // Dictionary.Add throws if an entry with the same key is already present, for example
            // when Parse(true) runs twice on one object.
            if (addDiagData)
            {

                var param = new ITekRecord.Diagnostic.ParamData
                {
                    ParamID = 1000,
                    SValue = mCreateTime.ToString("yyyy-MM-dd  HH:mm:ss")
                };
                DiagParamsData.Add(param.Key, param);
                param = new ITekRecord.Diagnostic.ParamData
                {
                    ParamID = 1002,
                    SValue = mFrameType.ToString(),
                };
                DiagParamsData.Add(param.Key, param);
            }
            return true;
        }

        /// <summary>
        /// Record layout: marker at 0, buffer length at 4, creation ticks at 8, serial number at
        /// 16, then the raw frame bytes. Returns the stream position from before the write, so the
        /// caller can seek back to this record later.
        /// </summary>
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

            byte[] buff = new byte[24];

            DataIntepreter.ToBuff(buff, 0, DataMagic);
            DataIntepreter.ToBuff(buff, 4, (uint)mBuff.Length);
            DataIntepreter.ToBuff(buff, 8, mCreateTime.Ticks);
            DataIntepreter.ToBuff(buff, 16, mSerialNr);

            var position = stream.Position;

            stream.Write(buff, 0, buff.Length);
            stream.Write(mBuff, 0, mBuff.Length);

            return position;
        }

        /// <summary>
        /// Needs a seekable stream because the scan moves backwards. Returns false when fewer than
        /// 24 bytes remain before a marker is found, or when the frame body is shorter than its
        /// stored length.
        /// </summary>
        public bool FromStream(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            if (!stream.CanRead || !stream.CanSeek)
            {
                return false;
            }

            // 24 bytes hold one scan window. The extra 20 hold the rest of a header whose marker
            // starts as late as offset 19 in the window.
            byte[] buff = new byte[24 + 20];

            int length = 0;

            do
            {
                if (stream.Read(buff, 0, 24) < 24)
                {
                    return false;
                }

                // Offsets 0 to 19 are checked, and the window then moves forward by 20 bytes, so
                // every byte position is tested exactly once. If the marker is at offset 6, six
                // more bytes are read into positions 24 to 29. Length then comes from 10 to 13,
                // ticks from 14 to 21 and serial from 22 to 29.
                for (int i = 0; i <= 19; i++)
                {
                    if (DataIntepreter.AsUInt32(buff, (uint)i) == DataMagic)
                    {
                        if (i > 0)
                        {
                            if (stream.Read(buff, 24, i) < i)
                            {
                                return false;
                            }
                        }

                        length = (int)DataIntepreter.AsUInt32(buff, (uint)(i + 4));

                        long ticks = DataIntepreter.AsLong(buff, (uint)(i + 8));
                        mCreateTime = new DateTime(ticks);

                        mSerialNr = DataIntepreter.AsUInt64(buff, (uint)(i + 16));
                        break;
                    }
                }

                // A record whose length is zero, or whose length becomes negative when cast to
                // int, is handled like a window with no marker, and scanning goes on.
                if (length > 0)
                {
                    break;
                }

                // Stepping back 4 of the 24 bytes read makes the next window overlap the last
                // three bytes of this one, so a marker split across the two windows is still
                // found.
                stream.Seek(-4, SeekOrigin.Current);

            } while (true);

            mBuff = new byte[length];

            if (stream.Read(mBuff, 0, length) != length)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes serial (8 bytes), ticks (8), length (4) and the buffer, in the order DeSerialize
        /// reads them back. That prefix is the 20 counted by GetSerializeDataLength.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter wr)
        {
            wr.Write(mSerialNr);
            wr.Write(mCreateTime.Ticks);
            wr.Write(mBuff.Length);
            wr.Write(mBuff);
        }

        /// <summary>
        /// For example, a 30-byte frame gives 50.
        /// </summary>
        public int GetSerializeDataLength()
        {
            return 20 + mBuff.Length;
        }

        public void DeSerialize(System.IO.BinaryReader rd)
        {
            mSerialNr = rd.ReadUInt64();
            var ticks = rd.ReadInt64();
            mCreateTime = new DateTime(ticks);
            var buffLen = rd.ReadInt32();
            mBuff = rd.ReadBytes(buffLen);
        }

        /// <summary>
        /// Only a parsed Header or Data frame produces an acknowledgement. A data acknowledgement
        /// passes the frame number as both arguments. Every other type leaves frame null and
        /// returns false.
        /// </summary>
        public bool GetConfirmationFrame(out byte[] frame)
        {
            frame = null;
            if (mFrameType == FrameType.Header)
                frame = ITekFrameMgr.MFAcceptHeader();
            else if (mFrameType == FrameType.Data)
                frame = ITekFrameMgr.MFAcceptData(mFrameNR, mFrameNR);
            return frame != null;
        }

        public DateTime CreationTime
        {
            get { return mCreateTime; }
        }

        /// <summary>
        /// Only Data and ActualParametersState frames create a record, so every other frame reports
        /// DateTime.MinValue.
        /// </summary>
        public DateTime RecordTime
        {
            get
            {
                if (mRecord == null)
                {
                    return DateTime.MinValue;
                }

                return mRecord.RTCDate;
            }
        }

        public FrameStatus Status
        {
            get { return mStatus; }
            set { mStatus = value; }
        }

        public DeviceType DevType
        {
            get { return DeviceType.ITek; }
        }

        /// <summary>
        /// The serial number in decimal. It stays "0" until a header is parsed or a serial is
        /// restored or set.
        /// </summary>
        public string DevName
        {
            get { return mSerialNr.ToString(); }
        }

        public byte[] Buffer
        {
            get { return mBuff; }
        }

        /// <summary>
        /// Reads the serial as a ulong at offset 4, the firmware version at 12 and the device type
        /// at 14. A serial above fifteen decimal digits, or a buffer too short for these reads,
        /// ends in ParseError. The serial stays stored even when it is over the limit.
        /// </summary>
        private bool ParseHeader()
        {
            try
            {
                mSerialNr = BitConverter.ToUInt64(mBuff, 4);

                if (mSerialNr > 999999999999999)
                {
                    throw new Exception();
                }

                mFirmVer = BitConverter.ToUInt16(mBuff, 12);
                mDevType = mBuff[14];
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// The 32-bit number at offset 4 is what GetConfirmationFrame echoes back to the device.
        /// </summary>
        private bool ParseFrameNr()
        {
            try
            {
                mFrameNR = BitConverter.ToUInt32(mBuff, 4);
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        private bool ParseFirmStartResponse()
        {
            try
            {
                mFirmAcceptation = mBuff[4];
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A 16-bit part number at offset 4, then the acceptance byte at offset 6.
        /// </summary>
        private bool ParseFirmPartResponse()
        {
            try
            {
                mFirmFrameNr = BitConverter.ToUInt16(mBuff, 4);
                mFirmAcceptation = mBuff[6];
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        private bool ParseFirmEndResponse()
        {
            try
            {
                mFirmAcceptation = mBuff[4];
                mFirmErrorCode = mBuff[5];
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Byte 4 is a result code in which 0 means accepted. For example, 0 gives acceptance 1
        /// with error 0, and 3 gives acceptance 0 with error 3.
        /// </summary>
        private bool ParseFirmEndResponseUniversal()
        {
            try
            {
                mFirmAcceptation = (byte)(mBuff[4] == 0 ? 1 : 0);
                mFirmErrorCode = (byte)(mBuff[4]);
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Bytes 2 and 3 form a little-endian length, and the text is that length minus 5. For
        /// example, 0x0F, 0x00 gives 15, so 10 ASCII characters are read from offset 4. The bounds
        /// check makes sure those characters fit after offset 4.
        /// </summary>
        private bool ParseParamCfg()
        {
            try
            {
                int cfgLength = mBuff[2] + mBuff[3] * 256;
                int textLength = cfgLength - 5;

                if (textLength < 0 || textLength > mBuff.Length - 4)
                {
                    mStatus = FrameStatus.ParseError;
                    return false;
                }

                mData = (object)Encoding.ASCII.GetString(mBuff, 4, textLength);
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Stores byte 4 boxed in the shared slot, which OrderResponse later unboxes.
        /// </summary>
        private bool ParseOrderResponse()
        {
            try
            {
                mData = (object)mBuff[4];
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// A positive value at offset 4 is the number of payload bytes copied from offset 6. For
        /// example, 10 copies bytes 6 to 15. Zero or negative copies nothing and leaves the shared
        /// slot as it was. A count that runs past the buffer makes Array.Copy throw, which ends in
        /// ParseError.
        /// </summary>
        private bool ParseTachoResponse()
        {
            try
            {
                mErrorCode = BitConverter.ToInt16(mBuff, 4);

                if (mErrorCode > 0)
                {
                    byte[] data = new byte[mErrorCode];
                    Array.Copy(mBuff, 6, data, 0, mErrorCode);
                    mData = data;
                }
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any nonzero byte counts as true. Byte 4 is the success flag, byte 5 the output index and
        /// byte 6 the resulting state.
        /// </summary>
        private bool ParseBOutputSetResponse()
        {
            try
            {
                BOUtputSetSuccess = mBuff[4] > 0;
                BOutputIndex = mBuff[5];
                BOutputState = mBuff[6] > 0;
            }
            catch
            {
                mStatus = FrameStatus.ParseError;
                return false;
            }
            
            return true;
        }

        public bool IsFrameFromDevice()
        {
            return ReceivingFrameTypes.Contains(FrType);
        }

        /// <summary>
        /// Returns a new list, so callers can't change the static set. The order is that of HashSet
        /// enumeration.
        /// </summary>
        public static List<FrameType> GetReceivingFrameTypes()
        {
            return new List<FrameType>(ReceivingFrameTypes);
        }

        public static List<FrameType> GetSendingFrameTypes()
        {
            return new List<FrameType>(SendingFrameTypes);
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

        public ITekRecord Record
        {
            get { return mRecord; }
        }

        public uint FrameNr
        {
            get { return mFrameNR; }
        }

        public ushort FirmwareVerssion
        {
            get { return mFirmVer; }
        }

        public byte FrDevType
        {
            get { return mDevType; }
        }

        public byte FirmAcceptation
        {
            get { return mFirmAcceptation; }
        }

        public ushort FirmFrameNr
        {
            get { return mFirmFrameNr; }
        }

        public byte FirmErrorCode
        {
            get { return mFirmErrorCode; }
        }

        /// <summary>
        /// Each of these three accessors casts the shared slot, so it only makes sense for the
        /// frame kind that filled it. Unboxing OrderResponse when the slot is null or holds another
        /// type throws.
        /// </summary>
        public string ParamCfg
        {
            get { return (string)mData; }
        }

        public byte OrderResponse
        {
            get { return (byte)mData; }
        }

        public byte[] TachoResponse
        {
            get { return (byte[])mData; }
        }

        public int TachoResponseErrorCode
        {
            get { return mErrorCode; }
        }

        public Dictionary<uint, ITekRecord.Diagnostic.ParamData> DiagPData
        {
            get { return DiagParamsData; }
        }

        /// <summary>
        /// Field initializers run before any constructor body, so this dictionary exists before
        /// Parse passes it to the record parser.
        /// </summary>
        protected Dictionary<uint, ITekRecord.Diagnostic.ParamData> DiagParamsData = new Dictionary<UInt32, ITekRecord.Diagnostic.ParamData>();
    }
}
