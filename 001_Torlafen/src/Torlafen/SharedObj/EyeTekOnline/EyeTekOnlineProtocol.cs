/*
 * Validates and decodes binary frames from EyeTekOnline devices, and stores raw frames in streams.
 * A caller hands EyeTekOnlineFrame a buffer with SetData. CheckFrame then tests the CRC, the frame
 * type and the length byte, and records the type. Parse runs only after a passing check and
 * dispatches on that type to build an EyeTekOnlineRecord, configuration data, an output byte or
 * telemetric bytes. EyeTekOnlineRecord decodes one position record whose date and coordinate
 * formats depend on the device software version. GetConfirmationFrame builds the reply for
 * Initialization and Measure frames, and ToStream/FromStream and Serialize/DeSerialize persist the
 * raw buffer with its serial number, software version and creation time.
 */
using System;
using System.IO;

namespace Torlafen.SharedObj.EyeTekOnline
{
  #region Enums & Misc

  /// <summary>
  /// Holds one decoded device record; fields absent from the record keep the constructor defaults
  /// (null, 0 or 360).
  /// </summary>
  [Serializable]
  public class EyeTekOnlineRecord
  {
    #region Public fields

    // Constants
    public const int UnixConst = 25569;
    /// <summary>
    /// Software versions at or above this value use the seconds-based date and the integer
    /// coordinate encoding.
    /// </summary>
    public const int NewSoftVer = 1000;
    /// <summary>
    /// Minimum record size: 4 date bytes, 4 latitude, 4 longitude, 1 speed, 1 inputs and 2
    /// distance.
    /// </summary>
    public const int RecordSize = 16;

    #endregion

    #region Static methods

    /// <summary>
    /// Reads fields in order from posStart and returns null when dataLen is under 16 or the range
    /// runs past data; the long casts stop posStart + dataLen from wrapping in uint. onDemand
    /// selects Speed plus a 2-byte Direction instead of MaxSpeed.
    /// </summary>
    public static EyeTekOnlineRecord Parse(DateTime createDt, byte[] data, uint posStart, uint dataLen, ushort softNr, bool onDemand)
    {
      if (dataLen < RecordSize)
      {
        return null;
      }

      if (data == null || (long)posStart + (long)dataLen > data.LongLength)
      {
        return null;
      }

      uint dataPos = posStart;

      EyeTekOnlineRecord rec = new EyeTekOnlineRecord(createDt);

      rec.mPosInFrame = (int)posStart;
      rec.mDataLen = (int)dataLen;

      // DateTime
      UInt32 rawTime = DataIntepreter.AsUInt32Rev(data, dataPos);
      // A date that cannot be decoded becomes null instead of failing the whole record.
      rec.mRTCDate = DecodeDevDate(rawTime, softNr);
      dataPos += 4u;

      // Latitude
      if (softNr >= NewSoftVer)
      {
        Int32 rawLat2 = DataIntepreter.AsInt32Rev(data, dataPos);
        // The integer is divided by 3,600,000, so a raw value of 180000000 gives 50.0; older
        // software sends a float that is read as is.
        rec.mLatitude = rawLat2 / (1000.0f * 60.0f * 60.0f);
      }
      else
      {
        rec.mLatitude = DataIntepreter.AsFloat(data, dataPos);
      }
      dataPos += 4u;

      // Longitude
      if (softNr >= NewSoftVer)
      {
        Int32 rawLon2 = DataIntepreter.AsInt32Rev(data, dataPos);
        rec.mLongitude = rawLon2 / (1000.0f * 60.0f * 60.0f);
      }
      else
      {
        rec.mLongitude = DataIntepreter.AsFloat(data, dataPos);
      }
      dataPos += 4u;

      // Speed
      if (onDemand)
      {
        rec.mSpeed = data[dataPos];
      }
      else
      {
        rec.mMaxSpeed = data[dataPos];
      }
      dataPos++;

      // Inputs state
      rec.mInputs = (InputState)data[dataPos];
      dataPos++;

      // Distance
      rec.mDistance = DataIntepreter.AsUInt16Rev(data, dataPos);
      dataPos += 2u;

      // Direction
      if (onDemand)
      {
        rec.mDirection = DataIntepreter.AsUInt16Rev(data, dataPos);
        dataPos += 2u;
      }

      // Telemetric data
      if (dataLen > (dataPos - posStart))
      {
        // Any bytes left after the fixed fields become Telemetric. An 18-byte Position payload
        // ends exactly after Direction, so no array is made, while 20 bytes would leave 2
        // telemetric bytes.
        int len = (int)(dataLen - (dataPos - posStart));
        rec.mTelemetric = new byte[len];
        // This works out to dataPos, the first byte after the fixed fields.
        int pos = (int)(posStart + (dataPos - posStart));
        for (int i = 0; i < len; i++)
        {
          rec.mTelemetric[i] = data[pos + i];
        }
      }

      return rec;
    }

    /// <summary>
    /// For newer software, from counts seconds added to 1899-12-30 UTC plus UnixConst days. Older
    /// software packs the date in mixed radix: seconds, minutes, hours, days mod 32, months mod 13,
    /// then years since 2000. An out-of-range result gives null in both branches.
    /// </summary>
    public static DateTime? DecodeDevDate(UInt32 from, ushort softNr)
    {
      if (softNr >= NewSoftVer)
      {
        DateTime orig = new DateTime(1899, 12, 30, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan ts = TimeSpan.FromDays(UnixConst + ((double)from) / 86400.0d);

        DateTime dt;
        try
        {
          dt = orig.Add(ts);
        }
        catch (Exception)
        {
          return null;
        }
        return dt;
      }
      else
      {
        // Example: 38793600 gives sec 0, min 0, hour 0, day 1, month 1 and year 1, which is
        // 2001-01-01 00:00:00. A zero day or month makes the DateTime constructor throw, and the
        // method returns null.
        int sec = (int)(from % 60);
        from /= 60;
        int min = (int)(from % 60);
        from /= 60;
        int hour = (int)(from % 24);
        from /= 24;
        int day = (int)(from % 32);
        from /= 32;
        int month = (int)(from % 13);
        int year = (int)(from / 13);
        year += 2000;

        DateTime dt;
        try
        {
          dt = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);
        }
        catch (Exception)
        {
          return null;
        }

        return dt;
      }
    }

    #endregion

    #region Constructor

    public EyeTekOnlineRecord(DateTime createDt)
    {
      mCreateTime = createDt;
      mRTCDate = null;
      // Both coordinates start at 360, and only Parse replaces them.
      mLongitude = 360.0f;
      mLatitude = 360.0f;
      mDirection = null;
      mSpeed = null;
      mMaxSpeed = null;
      mTelemetric = null;
      mDistance = 0;
      mInputs = 0;
      mPosInFrame = 0;
      mDataLen = 0;
    }

    #endregion

    #region Public properties

    public DateTime CreationTime { get { return mCreateTime; } }

    public DateTime? RTCDate { get { return mRTCDate; } }

    public float Longitude { get { return mLongitude; } }

    public float Latitude { get { return mLatitude; } }

    public byte? Speed { get { return mSpeed; } }
    
    public byte? MaxSpeed { get { return mMaxSpeed; } }

    public UInt16 Distance { get { return mDistance; } }
    
    public UInt16? Direction { get { return mDirection; } }

    /// <summary>
    /// Distance scaled by 0.1, so a raw 1234 reads as 123.4.
    /// </summary>
    public float DistanceD { get { return (float)(mDistance * 0.1); } }

    public InputState Inputs { get { return mInputs; } set { mInputs = value; } }

    public int PosInFrame { get { return mPosInFrame;} }

    public int DataLen { get { return mDataLen;} }

    public byte[] Telemetric { get { return mTelemetric; } }

    #endregion

    #region Public types

    /// <summary>
    /// Bit flags taken from the single inputs byte; several can be set at once.
    /// </summary>
    [Flags]
    public enum InputState : byte
    {
      Ignition = 0x01,
      NoPower = 0x02,
      Input3 = 0x04,
      Input4 = 0x08,
      Input5 = 0x10,
      Input6 = 0x20,
      Input7 = 0x40,
      Input8 = 0x80
    }

    #endregion

    #region Private fields

    // Record content
    DateTime mCreateTime; // Record creation time
    DateTime? mRTCDate;
    float mLongitude, mLatitude;
    UInt16? mDirection;
    UInt16 mDistance;
    byte? mSpeed, mMaxSpeed;
    InputState mInputs;

    // Info for data output
    int mPosInFrame;
    /// <summary>
    /// Together with mPosInFrame, the offset and length of the record inside the frame buffer it
    /// came from.
    /// </summary>
    int mDataLen;

    // Telemetric data
    byte[] mTelemetric;

    #endregion
  }

  [Serializable]
  public class EyeTekOnlineFrame : IFrame
  {
    #region Public fields

    // Constants
    public const int HeaderSize = 2;
    /// <summary>
    /// Frame layout: byte 0 holds the total frame length, byte 1 the type, the payload starts at
    /// byte 2, and one CRC byte closes the frame.
    /// </summary>
    public const int SizePos = 0;
    public const int TypePos = 1;
    public const int DataPos = 2;
    public const int CRCLen = 1;

    #endregion

    #region Constructor
    public EyeTekOnlineFrame()
    {
      mStatus = FrameStatus.Unknown;
      mDevType = DataTypes.DeviceType.EyeTekOnline;
      // Local DateTime.Now is the creation time unless FromStream or DeSerialize replaces it;
      // record dates are UTC.
      mCreateTime = DateTime.Now;
      mDevName = "Unknown";
      mDataType = FrameDataType.Unknown;
      mSerialNumber = 0;
      mSoftVersion = 0;
      mCRC = 0xFF;
      mBuff = null;
      mRecord = null;
      mConfig = null;
      mOutputs = null;
      mTelemetric = null;
    }

    #region Public methods

    /// <summary>
    /// Sets serial, version and name from the arguments, so serial 42 gives "EONX000042". mStatus
    /// and the type from any earlier check remain, so CheckFrame must run again on the new buffer.
    /// </summary>
    public void SetData(byte[] buff, UInt32 serNum, UInt16 softVer)
    {
      if (buff == null)
      {
        throw new ArgumentNullException("Null reference to data buffer.");
      }
      mBuff = buff;
      mSerialNumber = serNum;
      mSoftVersion = softVer;
      mDevName = "EONX" + mSerialNumber.ToString("D6");
    }

    /// <summary>
    /// Sets mStatus to the first failed test, or to CheckOk, which Parse requires. mBuff must
    /// already be set through SetData or a load.
    /// </summary>
    public bool CheckFrame()
    {
      if (mBuff.Length < HeaderSize + CRCLen)
      {
        mStatus = FrameStatus.FrameLenFail;
        return false;
      }

      // CRC
      mCRC = CountCRC(mBuff, SizePos, mBuff.Length - 1);
      // The CRC covers every byte except the last, which must equal it; mCRC keeps the computed
      // value even on a mismatch.
      if (mCRC != mBuff[(mBuff.Length - 1)])
      {
        mStatus = FrameStatus.DataCRCFail;
        return false;
      }

      // Data len
	  mDataType = (FrameDataType)mBuff[TypePos];
      int dataLen = 0;
	
	  switch (mDataType)
	  {
		case FrameDataType.Measure:
		  dataLen = EyeTekOnlineRecord.RecordSize;
		  break;
		case FrameDataType.Initialization:
		  // The Initialization payload needs 6 + 8 + 16 = 30 bytes.
		  dataLen = DataBlockLen_Init + 8 + EyeTekOnlineRecord.RecordSize;
		  break;
        case FrameDataType.Configuration:
          dataLen = 0;
          break;
        case FrameDataType.Position:
          dataLen = EyeTekOnlineRecord.RecordSize + DataBlockLen_Position;
          break;
        case FrameDataType.OutputsSet:
          dataLen = DataBlockLen_Outputs;
          break;
        case FrameDataType.Outputs:
          dataLen = DataBlockLen_Outputs;
          break;
        case FrameDataType.Telemetric:
          dataLen = 0;
          break;
        default:
          mStatus = FrameStatus.UknownType;
          return false;
      }

      // Minimum totals: Initialization 33 bytes, Measure 19, Position 21, OutputsSet/Outputs 4,
      // Configuration/Telemetric 3.
      int totalDataLen = HeaderSize + dataLen + CRCLen;

      // This is only a lower bound. Byte 0 must then equal the full buffer length, which also caps
      // frames at 255 bytes.
      if (mBuff.Length < totalDataLen)
      {
        mStatus = FrameStatus.FrameLenFail;
        return false;
      }
	  
	  // Header
      if (mBuff[SizePos] != mBuff.Length)
      {
        mStatus = FrameStatus.FrameLenFail;
        return false;
      }

      mStatus = FrameStatus.CheckOk;
      return true;
    }

    /// <summary>
    /// Runs once per check: it moves mStatus to OK or ParseError, so a second call returns false.
    /// Configuration frames succeed with nothing decoded.
    /// </summary>
    public bool Parse()
    {
      if (mStatus != FrameStatus.CheckOk) return false;

      bool ret = false;

      switch (mDataType)
      {
        case FrameDataType.Measure:
          ret = ParseMeasure();
          break;
        case FrameDataType.Initialization:
          ret = ParseInitFrame();
          break;
        case FrameDataType.Configuration:
          ret = true;
          break;
        case FrameDataType.Position:
          ret = ParsePosition();
          break;
        case FrameDataType.OutputsSet:
          // The output state is the single payload byte at offset 2.
          mOutputs = mBuff[DataPos];
          ret = true;
          break;
        case FrameDataType.Outputs:
          mOutputs = mBuff[DataPos];
          ret = true;
          break;
        case FrameDataType.Telemetric:
          ret = ParseTelemetric();
          break;
      }

      if (ret)
        mStatus = FrameStatus.OK;
      else
        mStatus = FrameStatus.ParseError;

      return ret;
    }

    /// <summary>
    /// Gets confirmation frame. If not needed, false will be returned, and frame will be set to null.
    /// </summary>
    /// <param name="frame">Confirmation frame</param>
    /// <returns>True, if needed, false if not.</returns>
    public bool GetConfirmationFrame(out byte[] frame)
    {
      // Uses the type stored by CheckFrame; a frame that was never checked stays Unknown and gets
      // no reply.
      switch (mDataType)
      {
        case FrameDataType.Initialization:
          return GetConfirmInit(out frame);
        case FrameDataType.Measure:
          return GetConfirmMeas(out frame);
        default:
          frame = null;
          return false;
      }
    }

    /// <summary>
    /// Writes a 22-byte header (magic at 0-3, buffer length 4-7, ticks 8-15, serial 16-19, version
    /// 20-21) followed by the raw buffer. It returns the stream position where the header begins.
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

      // Format: [Magic][buff-len][create-time][SerialNumber][SoftVer][buffer]
      byte[] data = new byte[4 + 4 + 8 + 4 + 2];

      // Magic
      DataIntepreter.ToBuff(data, 0, cDataMagic);

      // Buff-len
      DataIntepreter.ToBuff(data, 4, (UInt32)mBuff.Length);

      // create-time
      DataIntepreter.ToBuff(data, 8, mCreateTime.Ticks);

      // SerialNumber
      DataIntepreter.ToBuff(data, 16, mSerialNumber);

      // SoftVer
      DataIntepreter.ToBuff(data, 20, mSoftVersion);

      // Write data, and return
      long retPos = stream.Position;
      stream.Write(data, 0, data.Length);
      stream.Write(mBuff, 0, mBuff.Length);
      return retPos;
    }

    /// <summary>
    /// Scans forward in 22-byte reads until it finds the magic value, so it can resync past
    /// unrelated bytes; the stream must be readable and seekable.
    /// </summary>
    public bool FromStream(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }
      
      if (!(stream.CanRead && stream.CanSeek)) return false;

      // Format: [Magic][FrameLen][CreateTime][SerialNumber][SoftVersion][Buffer]
      byte[] data = new byte[22 + 22];
      int frameLen = 0;

      int pos = 0;
      while (true)
      {
        if (stream.Read(data, 0, 22) < 22) return false;
        // Offsets 0 to 18 are the last places a 4-byte magic fits. When the magic sits at pos > 0,
        // the pos missing header bytes are read into the second half of data, so fields at
        // pos..pos+21 are complete.
        for (pos = 0; pos <= (22 - 4); pos++)
        {
          if (DataIntepreter.AsUInt32(data, (uint)pos) == cDataMagic)
          {
            if (pos > 0)
            {
              if (stream.Read(data, 22, pos) < pos) return false;
            }
            frameLen = (int)DataIntepreter.AsUInt32(data, (uint)pos + 4);
            Int64 ticks = DataIntepreter.AsLong(data, (uint)pos + 8);
            mCreateTime = new DateTime(ticks);
            mSerialNumber = DataIntepreter.AsUInt32(data, (uint)pos + 16);
            mSoftVersion = DataIntepreter.AsUInt16(data, (uint)pos + 20);
            mDevName = "EONX" + mSerialNumber.ToString("D6");
            break;
          }
        }
        if (frameLen > 0) break;
        // With no magic in this chunk, stepping back 4 bytes lets a magic that straddles the chunk
        // boundary appear at the start of the next read.
        stream.Seek(-4, SeekOrigin.Current);
      }

      // A length larger than what remains in the stream returns false, so a truncated final entry
      // is not read.
      if (frameLen > stream.Length - stream.Position) return false;

      mBuff = new byte[frameLen];
      if (stream.Read(mBuff, 0, frameLen) != frameLen) return false;

      return true;
    }

    /// <summary>
    /// Writes serial (4), ticks (8), version (2), length (4) and the buffer, 18 bytes plus the
    /// buffer as GetSerializeDataLength reports; DeSerialize reads in this same order.
    /// </summary>
    public void Serialize(BinaryWriter wr)
    {
      wr.Write(mSerialNumber);
      wr.Write(mCreateTime.Ticks);
      wr.Write(mSoftVersion);
      wr.Write((Int32)(mBuff.Length));
      wr.Write(mBuff);
    }

    public int GetSerializeDataLength()
    {
      return (4 + 8 +2 + 4 + mBuff.Length);
    }

    public void DeSerialize(BinaryReader rd)
    {
      mSerialNumber = rd.ReadUInt32();
      Int64 tick = rd.ReadInt64();
      mCreateTime = new DateTime(tick);
      mSoftVersion = rd.ReadUInt16();
      int len = rd.ReadInt32();
      // Rejects a negative length and, on seekable streams, a length longer than the remaining
      // bytes.
      if (len < 0 || (rd.BaseStream.CanSeek && len > rd.BaseStream.Length - rd.BaseStream.Position))
      {
        throw new EndOfStreamException();
      }
      mBuff = rd.ReadBytes(len);
      mDevName = "EONX" + mSerialNumber.ToString("D6");
    }

    /// <summary>
    /// Table-driven CRC-8 that starts at 0xFF. Each byte sets the state to CRC8_Tab[state] XOR
    /// byte, and the result is one final lookup; len 0 returns CRC8_Tab[0xFF].
    /// </summary>
    public static byte CountCRC(byte[] buff, int start, int len)
    {
      byte CurCRC = 0xFF;

      for (int i = 0; i < len; i++)
      {
        CurCRC = (byte)(CRC8_Tab[CurCRC] ^ buff[start + i]);
      }

      return CRC8_Tab[CurCRC];
    }
    #endregion

    #region Private methods

    private bool ParseMeasure()
    {
      uint len = (uint)mBuff.Length - (HeaderSize + CRCLen);
      mRecord = EyeTekOnlineRecord.Parse(this.mCreateTime, mBuff, DataPos, len, mSoftVersion, false);
      return (mRecord != null);
    }

    private bool ParseInitFrame()
    {     
      // Serial and version come from the frame itself and override the SetData values, so the
      // record below is decoded with the version the device reports.
      mSerialNumber = DataIntepreter.AsUInt32Rev(mBuff, 2);
      mSoftVersion = DataIntepreter.AsUInt16Rev(mBuff, 6);
      mDevName = "EONX" + mSerialNumber.ToString("D6");

      // Configuration
      mConfig = EyeTekOnlineConfigData.Parse(mBuff, 8);
      if (mConfig == null) return false;

      // Record
      uint len = (uint)mBuff.Length - (16 + 1);
      // The record runs from offset 16 to just before the CRC; in a 33-byte frame that is 16
      // bytes.
      mRecord = EyeTekOnlineRecord.Parse(this.mCreateTime, mBuff, 16, len, mSoftVersion, false);
      if (mRecord == null) return false;

      return true;
    }

    private bool ParsePosition()
    {
      uint len = (uint)mBuff.Length - (HeaderSize + CRCLen);
      mRecord = EyeTekOnlineRecord.Parse(mCreateTime, mBuff, DataPos, len, mSoftVersion, true);
      return (mRecord != null);
    }

    private bool ParseTelemetric()
    {
      if (mBuff.Length > (HeaderSize + CRCLen))
      {
        int dataLen = mBuff.Length - (HeaderSize + CRCLen);
        mTelemetric = new byte[dataLen];
        for (int i = 0; i < dataLen; i++)
        {
          mTelemetric[i] = mBuff[DataPos + i];
        }
      }
      return true;
    }

    private bool GetConfirmMeas(out byte[] frame)
    {
      // The reply is 5 bytes: length 5, the MeasureConfirmation type, the value 1 written by
      // ToBuffRev into bytes 2-3, and a CRC over the first 4 bytes.
      byte[] retframe = new byte[4 + CRCLen];

      retframe[SizePos] = (byte)(4 + CRCLen);
	  retframe[TypePos] = (byte)(FrameDataType.MeasureConfirmation);

      DataIntepreter.ToBuffRev(retframe, 2, (UInt16)(1));

      // CRC
      retframe[4] = CountCRC(retframe, SizePos, HeaderSize + 2);

      frame = retframe;
      return true;
    }

    private bool GetConfirmInit(out byte[] frame)
    {
      // The reply is 3 bytes: length 3, the InitializationConfirmation type, and a CRC over those
      // two bytes.
      byte[] retframe = new byte[2 + CRCLen];

      retframe[SizePos] = (byte)(2 + CRCLen);
	  retframe[TypePos] = (byte)(FrameDataType.InitializationConfirmation);

      // CRC
      retframe[2] = CountCRC(retframe, SizePos, HeaderSize);
      frame = retframe;
      return true;
    }

    #endregion

    #region Properties

    public FrameStatus Status
    {
      get { return mStatus; }
    }

    public DataTypes.DeviceType DevType
    {
      get { return mDevType; }
    }

    public DateTime CreationTime
    {
      get { return mCreateTime; }
    }

    public DateTime RecordTime
    {
      get
      {
        // Returns DateTime.MinValue when no record was parsed or its date could not be decoded.
        if (mRecord == null || !mRecord.RTCDate.HasValue) return DateTime.MinValue;
        return mRecord.RTCDate.Value;
      }
    }

    public string DevName
    {
      get { return mDevName; }
    }

    public byte[] Buffer
    {
      get { return mBuff; }
    }

    public byte FrameCRC8
    {
      get { return mCRC; }
    }

    public uint SerialNumber
    {
      get { return mSerialNumber; }
    }

    public UInt16 SoftVersion
    {
      get { return mSoftVersion; }
    }

    public FrameDataType FrameType
    {
      get { return mDataType; }
    }

    public EyeTekOnlineRecord Record
    {
      get { return mRecord; }
    }

    public EyeTekOnlineConfigData Configuration
    {
      get { return mConfig; }
    }

    public byte? Outputs
    {
      get { return mOutputs; }
    }

    public byte[] TelemetricData
    {
      get { return mTelemetric; }
    }

    #endregion

    #endregion

    #region CRC8

    /// <summary>
    /// 256-entry lookup table that CountCRC indexes with the running CRC state.
    /// </summary>
    public static byte[] CRC8_Tab = new byte[]
      {
        0x00, 0x62, 0xC4, 0xA6, 0x13, 0x71, 0xD7, 0xB5, 0x26, 0x44, 0xE2, 0x80, 0x35, 0x57, 0xF1, 0x93,
        0x4C, 0x2E, 0x88, 0xEA, 0x5F, 0x3D, 0x9B, 0xF9, 0x6A, 0x08, 0xAE, 0xCC, 0x79, 0x1B, 0xBD, 0xDF,
        0x98, 0xFA, 0x5C, 0x3E, 0x8B, 0xE9, 0x4F, 0x2D, 0xBE, 0xDC, 0x7A, 0x18, 0xAD, 0xCF, 0x69, 0x0B,
        0xD4, 0xB6, 0x10, 0x72, 0xC7, 0xA5, 0x03, 0x61, 0xF2, 0x90, 0x36, 0x54, 0xE1, 0x83, 0x25, 0x47,
        0xAB, 0xC9, 0x6F, 0x0D, 0xB8, 0xDA, 0x7C, 0x1E, 0x8D, 0xEF, 0x49, 0x2B, 0x9E, 0xFC, 0x5A, 0x38,
        0xE7, 0x85, 0x23, 0x41, 0xF4, 0x96, 0x30, 0x52, 0xC1, 0xA3, 0x05, 0x67, 0xD2, 0xB0, 0x16, 0x74,
        0x33, 0x51, 0xF7, 0x95, 0x20, 0x42, 0xE4, 0x86, 0x15, 0x77, 0xD1, 0xB3, 0x06, 0x64, 0xC2, 0xA0,
        0x7F, 0x1D, 0xBB, 0xD9, 0x6C, 0x0E, 0xA8, 0xCA, 0x59, 0x3B, 0x9D, 0xFF, 0x4A, 0x28, 0x8E, 0xEC,
        0xCD, 0xAF, 0x09, 0x6B, 0xDE, 0xBC, 0x1A, 0x78, 0xEB, 0x89, 0x2F, 0x4D, 0xF8, 0x9A, 0x3C, 0x5E,
        0x81, 0xE3, 0x45, 0x27, 0x92, 0xF0, 0x56, 0x34, 0xA7, 0xC5, 0x63, 0x01, 0xB4, 0xD6, 0x70, 0x12,
        0x55, 0x37, 0x91, 0xF3, 0x46, 0x24, 0x82, 0xE0, 0x73, 0x11, 0xB7, 0xD5, 0x60, 0x02, 0xA4, 0xC6,
        0x19, 0x7B, 0xDD, 0xBF, 0x0A, 0x68, 0xCE, 0xAC, 0x3F, 0x5D, 0xFB, 0x99, 0x2C, 0x4E, 0xE8, 0x8A,
        0x66, 0x04, 0xA2, 0xC0, 0x75, 0x17, 0xB1, 0xD3, 0x40, 0x22, 0x84, 0xE6, 0x53, 0x31, 0x97, 0xF5,
        0x2A, 0x48, 0xEE, 0x8C, 0x39, 0x5B, 0xFD, 0x9F, 0x0C, 0x6E, 0xC8, 0xAA, 0x1F, 0x7D, 0xDB, 0xB9,
        0xFE, 0x9C, 0x3A, 0x58, 0xED, 0x8F, 0x29, 0x4B, 0xD8, 0xBA, 0x1C, 0x7E, 0xCB, 0xA9, 0x0F, 0x6D,
        0xB2, 0xD0, 0x76, 0x14, 0xA1, 0xC3, 0x65, 0x07, 0x94, 0xF6, 0x50, 0x32, 0x87, 0xE5, 0x43, 0x21,
      };
    #endregion

    #region Private fields
    // Container
    Torlafen.DataTypes.DeviceType mDevType;

    // Content
    FrameStatus mStatus;
    FrameDataType mDataType;
    DateTime mCreateTime; // Frame creation time
    byte[] mBuff;
    UInt32 mSerialNumber;
    UInt16 mSoftVersion;
    byte mCRC;

    // Data block
    byte? mOutputs;

    // Info for data output
    string mDevName;

    // Parsed data block
    EyeTekOnlineRecord mRecord;
    EyeTekOnlineConfigData mConfig;
    byte[] mTelemetric;

    // Constants

    private const UInt32 cDataMagic = 0x4559454F;

    private const int DataBlockLen_Position = 2;
    private const int DataBlockLen_Outputs = 1;
    private const int DataBlockLen_Init = 6;
    
    #endregion
  }
  #endregion
}
