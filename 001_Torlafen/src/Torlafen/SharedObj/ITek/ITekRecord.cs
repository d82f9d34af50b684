/*
 * Decodes one binary device frame into a record of mostly nullable fields, reporting problems
 * through the caller's FrameStatus instead of throwing. Parse builds the record and calls
 * CreateRecord. CreateRecord reads the clock from bytes 8–13 and then branches on byte 1: type 2
 * frames have a fixed block of flags, position, max speed and distance followed by tagged
 * parameters from offset 30, while other frames have tagged parameters from offset 4. When a
 * diagnostic dictionary is supplied, formatted entries for the decoded values are then added to
 * it.
 */
using System;
using System.Collections.Generic;
using ElteRo.DeviceSharedObj;
namespace Torlafen.SharedObj.ITek
{
    public partial class ITekRecord
    {
        protected DateTime mRTCDate;
        /// <summary>
        /// Nullable fields stay null unless the frame carries them, so a frame of a type other than
        /// 2 leaves the position, speed and distance fields empty.
        /// </summary>
        protected EStatusFlags? mStatusFlags;
        protected float? mLongitude;
        protected float? mLatitude;
        protected float? mAltitude;
        protected ushort? mDirection;
        protected double? mDistance;
        protected float? mMaxSpeed;
        protected float? mCurrentSpeed;
        protected byte? mSatelitesCount;
        protected byte? mGSMLevel;
        protected float? mPowerLevel;
        protected float? mAcuLevel;
        protected short? mCPUTemp;
        protected string mTimeErrStr;
        protected ushort? mAccelerometer;
        protected ushort? mAccelerometerMax;          
        protected byte? mGeneratingDataReason;
        protected byte? mJammingGSM;
        protected byte? mJammingGPS;
        protected byte? mJammingGPS_CW;
        protected ushort? mHDOP;
        protected ushort? mSOSsmsCounter;
        protected byte? mWeakPosObtainTime;
        protected byte? mGoodPosObtainTime;
        protected byte? mPrivateDriving;
        protected int? mGSMOperatorCode;
        protected Dictionary<byte, TireInfo> mTires;
        protected EcoDriving mECODriving;
        protected CANStdInfo mCANStdFormula;
        protected CANStdInfo mCANStdTekom;
        protected CANTachoInfo mCANTachoFormula;
        protected CANTachoInfo mCANTachoTekom;
        protected CANTruckInfo mCANTruckFormula;
        protected CANTruckInfo mCANTruckTekom;
        protected long AccelAxesVal;
        protected byte ExceedingsVal;        

        public List<TelemetricValue> GetTelemetricValues()
        {
            return TeleValues;
        }
        /// <summary>
        /// Passes no diagnostic dictionary and version 0, so only the record fields are filled.
        /// </summary>
        public static ITekRecord Parse(byte[] buff, ref FrameStatus frStatus)
        {
            return ITekRecord.Parse(buff, ref frStatus, null, 0);
        }
        public static ITekRecord Parse(byte[] buff, ref FrameStatus frStatus, Dictionary<uint, Diagnostic.ParamData> diagParamsData, int ver)
        {
            ITekRecord rec = new ITekRecord();
            rec.CreateRecord(buff, ref frStatus, diagParamsData, ver);
            return rec;
        }
        /// <summary>
        /// frStatus is only written on failure. A bad clock sets FrameRTCError and decoding goes
        /// on, but any later exception replaces that status with ParseError.
        /// </summary>
        protected void CreateRecord(byte[] buff, ref FrameStatus frStatus, Dictionary<uint, Diagnostic.ParamData> diagParamsData, int ver)
        {
            try
            {
                try
                {
                    // The year is stored as an offset from 2000, so byte 24 gives 2024. An
                    // impossible date, such as month 13, throws and is handled below.
                    mRTCDate = new DateTime(buff[8] + 2000, buff[9], buff[10], buff[11], buff[12], buff[13], DateTimeKind.Utc);
                }
                catch
                {
                    // The raw date is kept as text only when bytes 8–13 exist. mRTCDate keeps its
                    // default value in that case.
                    if (buff.Length > 14)
                    {
                        mTimeErrStr = string.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}", buff[8] + 2000, buff[9], buff[10], buff[11], buff[12], buff[13]);
                    }
                    frStatus = FrameStatus.FrameRTCError;
                }

                if (buff[1] == 2)
                {
                    mStatusFlags = (EStatusFlags)(BitConverter.ToUInt16(buff, 14));
                    // Coordinates are signed 32-bit millionths of a degree, so 21012345 becomes
                    // 21.012345. A magnitude above 360 is replaced by 361, which lies outside
                    // every valid coordinate.
                    mLongitude = (float)(((float)BitConverter.ToInt32(buff, 16)) / 1000000.0);
                    if (Math.Abs(mLongitude.Value) > 360)
                    {
                        mLongitude = 361;
                    }
                    mLatitude = (float)(((float)BitConverter.ToInt32(buff, 20)) / 1000000.0);
                    if (Math.Abs(mLatitude.Value) > 360)
                    {
                        mLatitude = 361;
                    }
                    // Speed is in tenths (1234 gives 123.4) and distance in thousandths (15250
                    // gives 15.25).
                    mMaxSpeed = (float)((float)BitConverter.ToUInt16(buff, 24) / 10.0);
                    mDistance = (double)((double)BitConverter.ToUInt32(buff, 26) / 1000.0);
                    // The tagged parameters begin at offset 30, right after the four distance
                    // bytes at 26–29.
                    ParseParams(buff);
                }
                else
                {
                    ParseActualParams(buff);
                }

                if (diagParamsData != null)
                {
                    Diagnostic.GetParamsData(diagParamsData, ver, buff, out ParseError);

                    // Dictionary.Add throws on an existing key, and that exception is turned into
                    // ParseError by the outer catch. The date is shown in the server's local time,
                    // or as the default DateTime if the clock bytes were invalid.
                    Diagnostic.ParamData newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.DateTime, SValue = mRTCDate.ToLocalTime().ToString("yyyy-MM-dd  HH:mm:ss") };
                    diagParamsData.Add(newParData.Key, newParData);

                    // The stored status already includes any RTC error recorded above.
                    newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.DeviceState, SValue = frStatus.ToString() };
                    diagParamsData.Add(newParData.Key, newParData);

                    // Value holds the same scaled integer form the device sent. Only type 2
                    // records carry the position fields; an actual-parameters frame has none.
                    if (mLongitude.HasValue)
                    {
                        // mLongitude is set only on type 2 frames, together with the latitude,
                        // speed and distance, so those .Value reads are safe inside this block.
                        newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.Longitude, SValue = mLongitude.Value.ToString("F6"), Value = (long)(mLongitude.Value * 1000000.0f) };
                        diagParamsData.Add(newParData.Key, newParData);

                        newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.Latitude, SValue = mLatitude.Value.ToString("F6"), Value = (long)(mLatitude.Value * 1000000.0f) };
                        diagParamsData.Add(newParData.Key, newParData);

                        newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.MaxSpeed, SValue = mMaxSpeed.Value.ToString("F1"), Value = (long)(mMaxSpeed.Value * 10) };
                        diagParamsData.Add(newParData.Key, newParData);

                        newParData = new Diagnostic.ParamData() { ParamID = (ushort)Diagnostic.SCATS_Params.DrivenDistance, SValue = mDistance.Value.ToString("F3"), Value = (long)(mDistance.Value * 1000) };
                        diagParamsData.Add(newParData.Key, newParData);
                    }

                    // Offsets 4 and 14 are the raw positions of the power voltage and status flags
                    // in the frame.
                    Diagnostic.GetParamData(buff, 4, ver, (ushort)Diagnostic.SCATS_Params.PowerVoltage, diagParamsData);
                    Diagnostic.GetParamData(buff, 14, ver, (ushort)Diagnostic.SCATS_Params.StatusFlags, diagParamsData);
                }
            }
            catch
            {
                frStatus = FrameStatus.ParseError;
            }
        }

        private void ParseParams(byte[] buff)
        {
            ParseParams(buff, 30);
        }
        private void ParseActualParams(byte[] buff)
        {
            ParseParams(buff, 4);
        }
        /// <summary>
        /// The first byte of each entry is its type. ParseParam decodes the value after it and
        /// returns the number of bytes that value used.
        /// </summary>
        private void ParseParams(byte[] buff, int paramsStateStartIndex)
        {
            int i = paramsStateStartIndex;
            // Decoding stops when two or fewer bytes remain. For example, an entry at offset 30
            // whose value takes 4 bytes moves i to 35.
            while (buff.Length - i > 2)
            {
                byte paramType = buff[i];
                i += (ParseParam(paramType, buff, i + 1) + 1);
            }
        }
    }
}
