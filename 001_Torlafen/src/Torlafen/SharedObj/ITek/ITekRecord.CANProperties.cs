/*
 * Exposes the CAN-bus readings of a telematics record as nullable properties and parses the
 * length-prefixed binary blocks they come from. Each reading property checks the parsed "Formula"
 * block first, then the parsed "Tekom" block, and only then falls back to a raw slot in mCans or
 * mTachoRFID, or to null. The properties only read state, so the parsed blocks and raw arrays must
 * be filled by other code before they are read. The nested parsers read one block from a byte
 * buffer at a given offset. EcoDriving can also turn its parsed fields into TelemetricValue
 * entries.
 */
using System.Collections.Generic;
using ElteRo.DeviceSharedObj.ITekV2;
using TelemetricDataDescription = ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;
using ElteRo.DeviceSharedObj;

namespace Torlafen.SharedObj.ITek
{
    public partial class ITekRecord
    {
        /// <summary>
        /// 藍芽感應器資訊
        /// </summary>
        protected BlueSensorInfo[] BlueSensorsVal = new BlueSensorInfo[8];

        protected string ParseError = "";
        private List<TelemetricValue> TeleValues = new List<TelemetricValue>();

        /// <summary>
        /// Read-only views of the parsed blocks; these are null when the matching block was not
        /// parsed.
        /// </summary>
        public CANStdInfo CANStdTekom { get { return mCANStdTekom; } }
        public CANTachoInfo CANTachoFormula { get { return mCANTachoFormula; } }
        public CANTachoInfo CANTachoTekom { get { return mCANTachoTekom; } }
        public CANTruckInfo CANTruckFormula { get { return mCANTruckFormula; } }
        public CANTruckInfo CANTruckTekom { get { return mCANTruckTekom; } }
        public BlueSensorInfo[] BlueSensors { get { return BlueSensorsVal; } }
        public long AccelAxes { get { return AccelAxesVal; } }
        public byte Exceedings { get { return ExceedingsVal; } }

        /// <summary>
        /// Bit 0x4000 of the standard Indicators word; for example, Indicators 0xC000 gives true
        /// here and also for CEngine. With no parsed block, any positive value in raw slot mCans[0]
        /// counts as on, and an empty slot gives null.
        /// </summary>
        public bool? CIgnition
        {
            get
            {
                if (mCANStdFormula != null) return (mCANStdFormula.Indicators & 0x4000) > 0;
                if (mCANStdTekom != null) return (mCANStdTekom.Indicators & 0x4000) > 0;
                if (mCans[0] == null) return null;
                return mCans[0] > 0;
            }
        }

        /// <summary>
        /// Uses bit 0x8000 of the same Indicators word, with raw slot mCans[1] as the fallback.
        /// </summary>
        public bool? CEngine
        {
            get
            {
                if (mCANStdFormula != null) return (mCANStdFormula.Indicators & 0x8000) > 0;
                if (mCANStdTekom != null) return (mCANStdTekom.Indicators & 0x8000) > 0;
                if (mCans[1] == null) return null;
                return mCans[1] > 0;
            }
        }

        /// <summary>
        /// Returns the whole Indicators word instead of one bit. The raw fallback slots are not in
        /// property order: 10 here, 11 for lights and 12 for doors.
        /// </summary>
        public long? CIndicators
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.Indicators;
                if (mCANStdTekom != null) return mCANStdTekom.Indicators;
                return mCans[10];
            }
        }
        /// <summary>
        /// Uses only the truck blocks and has no raw fallback, so it is null unless a truck block
        /// was parsed.
        /// </summary>
        public long? CIndicatorsTruck
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.Indicators;
                if (mCANTruckTekom != null) return mCANTruckTekom.Indicators;
                return null;
            }
        }
        public long? CDoors
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.Doors;
                if (mCANStdTekom != null) return mCANStdTekom.Doors;
                return mCans[12];
            }
        }
        public long? CLights
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.Lights;
                if (mCANStdTekom != null) return mCANStdTekom.Lights;
                return mCans[11];
            }
        }
        public long? CAccelPosition
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.AccelPosition;
                if (mCANStdTekom != null) return mCANStdTekom.AccelPosition;
                return mCans[20];
            }
        }
        public long? COdometer
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.Odometer;
                if (mCANStdTekom != null) return mCANStdTekom.Odometer;
                return mCans[2];
            }
        }
        /// <summary>
        /// FuelUsed in the parsed blocks is unsigned, so 0 is reported as null (no reading). The
        /// raw slot mCans[3] is returned unchanged, including 0.
        /// </summary>
        public long? CFuelUsed
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.FuelUsed <= 0 ? null : (long?)mCANStdFormula.FuelUsed;
                if (mCANStdTekom != null) return mCANStdTekom.FuelUsed <= 0 ? null : (long?)mCANStdTekom.FuelUsed;
                return mCans[3];
            }
        }
        public long? CFuelLevel
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.FuelLevel;
                if (mCANStdTekom != null) return mCANStdTekom.FuelLevel;
                return mCans[4];
            }
        }
        /// <summary>
        /// Never returns null. A missing speed becomes 0, whether the parsed value was 0xFFFF
        /// (stored as null) or the raw slot is empty. A stopped vehicle and an unknown speed
        /// therefore both read as 0.
        /// </summary>
        public long? CVehicleSpeed
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.VehicleSpeed == null ? 0 : mCANStdFormula.VehicleSpeed;
                if (mCANStdTekom != null) return mCANStdTekom.VehicleSpeed == null ? 0 : mCANStdTekom.VehicleSpeed;
                return mCans[5] == null ? 0 : mCans[5];
            }
        }
        /// <summary>
        /// Same rule as CVehicleSpeed: a missing engine speed reads as 0, never null.
        /// </summary>
        public long? CEngineSpeed
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.EngineSpeed == null ? 0 : mCANStdFormula.EngineSpeed;
                if (mCANStdTekom != null) return mCANStdTekom.EngineSpeed == null ? 0 : mCANStdTekom.EngineSpeed;
                return mCans[6] == null ? 0 : mCans[6];
            }
        }
        /// <summary>
        /// The parsed byte is offset by 40, so a raw 130 gives 90 and a raw 0 gives -40. The raw
        /// slot mCans[7] is returned without the offset.
        /// </summary>
        public long? CEngineTemp
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.EngineTemp == null ? null : (long?)(mCANStdFormula.EngineTemp.Value - 40);
                if (mCANStdTekom != null) return mCANStdTekom.EngineTemp == null ? null : (long?)(mCANStdTekom.EngineTemp.Value - 40);
                return mCans[7];
            }
        }
        public long? CCurrentGear
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.CurrentGear;
                if (mCANStdTekom != null) return mCANStdTekom.CurrentGear;
                return mCans[19];
            }
        }

        /// <summary>
        /// Driver index 0 maps to Driver1Work in the tacho block, and index 1 to Driver2Work. The
        /// raw fallbacks are mCans[16] and mCans[17].
        /// </summary>
        public long? CDriver0Work
        {
            get
            {
                if (mCANTachoFormula != null) return mCANTachoFormula.Driver1Work;
                if (mCANTachoTekom != null) return mCANTachoTekom.Driver1Work;
                return mCans[16];
            }
        }
        public long? CDriver1Work
        {
            get
            {
                if (mCANTachoFormula != null) return mCANTachoFormula.Driver2Work;
                if (mCANTachoTekom != null) return mCANTachoTekom.Driver2Work;
                return mCans[17];
            }
        }
        /// <summary>
        /// Takes the card id from Driver1 of whichever tacho block is present. Without a tacho
        /// block it falls back to mTachoRFID[0], not mRFID.
        /// </summary>
        public long? CTachoRFID0
        {
            get
            {
                if (mCANTachoFormula != null) return mCANTachoFormula.Driver1.Id;
                if (mCANTachoTekom != null) return mCANTachoTekom.Driver1.Id;
                return mTachoRFID[0];
            }
        }
        public long? CTachoRFID1
        {
            get
            {
                if (mCANTachoFormula != null) return mCANTachoFormula.Driver2.Id;
                if (mCANTachoTekom != null) return mCANTachoTekom.Driver2.Id;
                return mTachoRFID[1];
            }
        }
        /// <summary>
        /// Same 40 offset as CEngineTemp, but only from the truck blocks, with no raw fallback.
        /// </summary>
        public long? CEngineOilTemp
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.EngineOilTemp == null ? null : (long?)(mCANTruckFormula.EngineOilTemp.Value - 40);
                if (mCANTruckTekom != null) return mCANTruckTekom.EngineOilTemp == null ? null : (long?)(mCANTruckTekom.EngineOilTemp.Value - 40);
                return null;
            }
        }
        public long? CHydraulicOilTemp
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.HydraulicOilTemp == null ? null : (long?)(mCANTruckFormula.HydraulicOilTemp.Value - 40);
                if (mCANTruckTekom != null) return mCANTruckTekom.HydraulicOilTemp == null ? null : (long?)(mCANTruckTekom.HydraulicOilTemp.Value - 40);
                return null;
            }
        }
        /// <summary>
        /// Axles 0 to 3 fall back to raw slots mCans[22] to mCans[25]. Axle 4 has no raw slot and
        /// is null without a truck block.
        /// </summary>
        public long? CAxleWeight0
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AxleWeight[0];
                if (mCANTruckTekom != null) return mCANTruckTekom.AxleWeight[0];
                return mCans[22];
            }
        }
        public long? CAxleWeight1
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AxleWeight[1];
                if (mCANTruckTekom != null) return mCANTruckTekom.AxleWeight[1];
                return mCans[23];
            }
        }
        public long? CAxleWeight2
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AxleWeight[2];
                if (mCANTruckTekom != null) return mCANTruckTekom.AxleWeight[2];
                return mCans[24];
            }
        }
        public long? CAxleWeight3
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AxleWeight[3];
                if (mCANTruckTekom != null) return mCANTruckTekom.AxleWeight[3];
                return mCans[25];
            }
        }
        public long? CAxleWeight4
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AxleWeight[4];
                if (mCANTruckTekom != null) return mCANTruckTekom.AxleWeight[4];
                return null;
            }
        }

        /// <summary>
        /// Prefers the truck blocks even though most readings use the standard blocks; raw fallback
        /// is mCans[8].
        /// </summary>
        public long? CEngineWorkTime
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.EngineWorkTime;
                if (mCANTruckTekom != null) return mCANTruckTekom.EngineWorkTime;
                return mCans[8];
            }
        }
        public long? CAdBlueLevel
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.AdBlueLevel;
                if (mCANTruckTekom != null) return mCANTruckTekom.AdBlueLevel;
                return null;
            }
        }
        public long? CTorque
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.Torque;
                if (mCANTruckTekom != null) return mCANTruckTekom.Torque;
                return null;
            }
        }
        

        
        /// <summary>
        /// A standard block shorter than 24 bytes leaves FuelLevel2 at 0, so this returns 0 rather
        /// than null in that case. It is null only when no standard block exists.
        /// </summary>
        public long? CFuelLevel2
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.FuelLevel2;
                if (mCANStdTekom != null) return mCANStdTekom.FuelLevel2;
                return null;
            }
        }
        public long? CEngineOilPressure
        {
            get
            {
                if (mCANTruckFormula != null) return mCANTruckFormula.EngineOilPressure;
                if (mCANTruckTekom != null) return mCANTruckTekom.EngineOilPressure;
                return null;
            }
        }
        /// <summary>
        /// Null when the block lacked the range field (shorter than 26 bytes) or carried 0xFFFF.
        /// </summary>
        public long? CVehicleRange
        {
            get
            {
                if (mCANStdFormula != null) return mCANStdFormula.VehicleRange;
                if (mCANStdTekom != null) return mCANStdTekom.VehicleRange;
                return null;
            }
        }
        public byte? GeneratingDataReason { get { return mGeneratingDataReason; } }


        /// <summary>
        /// Inputs
        /// </summary>
        protected bool?[] mIns = new bool?[16];
        /// <summary>
        /// Outputs
        /// </summary>
        protected bool?[] mOuts = new bool?[8];
        /// <summary>
        /// 類比
        /// </summary>
        protected ushort?[] mAnalogs = new ushort?[16];
        /// <summary>
        /// 計數器
        /// </summary>
        protected uint?[] mCounters = new uint?[5];
        /// <summary>
        /// RFID
        /// </summary>
        protected long?[] mRFID = new long?[2];
        /// <summary>
        /// One nullable id per slot, five slots.
        /// </summary>
        protected long?[] mBlueIDs = new long?[5];
        /// <summary>
        /// CAN BUS
        /// </summary>
        protected long?[] mCans = new long?[26];
        /// <summary>
        /// RS
        /// </summary>
        protected bool?[] mRS = new bool?[4];
        /// <summary>
        /// 油表資料
        /// </summary>
        protected ushort?[] mFuelProbeAct = new ushort?[4];
        /// <summary>
        /// The average, temperature and actual-value arrays each hold four entries, indexed per
        /// fuel probe.
        /// </summary>
        protected ushort?[] mFuelProbeAvg = new ushort?[4];
        protected ushort?[] mFuelProbeTemp = new ushort?[4];
        /// <summary>
        /// Only two movement entries, unlike the four-entry probe arrays above.
        /// </summary>
        protected byte?[] mFuelProbeMove = new byte?[2];

        /// <summary>
        /// 溫度傳感器
        /// </summary>
        protected short?[] mTemp = new short?[5];
        /// <summary>
        /// Second set of five temperature readings, in parallel with mTemp.
        /// </summary>
        protected short?[] mTemp2 = new short?[5];
        
        

        /// <summary>
        /// 卡號
        /// </summary>
        protected long?[] mTachoRFID = new long?[2];
        /// <summary>
        /// Eight nullable slots, one value each.
        /// </summary>
        protected long?[] mModBusRTU = new long?[8];
        
        /// <summary>
        /// Decodes one tyre's pressure and temperature bytes. A byte of 255 means no reading and
        /// leaves the field null.
        /// </summary>
        public class TireInfo
        {
            public ushort? Press;
            public short? Temp;

            /// <summary>
            /// Pressure is scaled by 4 and temperature offset by 40. For example, press 25 and temp
            /// 60 give Press 100 and Temp 20, while press 255 keeps Press null.
            /// </summary>
            public TireInfo(byte press, byte temp)
            {
                if (press < 255) Press = (ushort)(press * 4);
                if (temp < 255) Temp = (short)(temp - 40);
            }
        }

        /// <summary>
        /// Block layout: byte 0 is the block length, counting itself. Bytes 1 to 3 hold the maximum
        /// acceleration, deceleration and turning values, bytes 4 and 5 hold the little-endian
        /// intensity, and an optional byte 6 holds the vector value.
        /// </summary>
        public class EcoDriving
        {
            public byte MaxAccelerating;
            public byte MaxDecelerating;
            public byte MaxAccelTurning;    //沒有左右之分, 以轉彎時的最大加速度為準, 精度為0.1G
            public ushort AcceleratingIntensity;    //方向盤, 加速度強度, 四轉彎半徑+速度
            /// <summary>
            /// Keeps 255 when the block is only 6 bytes long, so the value cannot be told apart
            /// from a real 255 except through DataLength.
            /// </summary>
            public byte MaxAccelAbsRelativeVector = 255;  //紀錄文件裡沒有這個參數, 是後來doc的更新, 不一定有, 所以給預設值
            private int DataLength;
            /// <summary>
            /// dataLength is set from the first byte before any check, so a caller can step past
            /// the block even when it is too short and null is returned. A length of 6 reads bytes
            /// idx to idx+5; a length of 7 or more also reads byte idx+6.
            /// </summary>
            public static EcoDriving Parse(byte[] buff, int idx, out int dataLength)
            {
                dataLength = buff[idx];
                var x = new EcoDriving();
                x.DataLength = dataLength;
                if (dataLength < 6) return null;
                // Always true once the short-block return above has passed.
                if (dataLength >= 6)
                {
                    x.MaxAccelerating = buff[1 + idx];
                    x.MaxDecelerating = buff[2 + idx];
                    x.MaxAccelTurning = buff[3 + idx];
                    x.AcceleratingIntensity = BitConverterEx.ToUInt16(buff, 4 + idx, BitConverterEx.EByteOrder.LittleEndian);
                }
                if (dataLength >= 7)
                {
                    x.MaxAccelAbsRelativeVector = buff[6 + idx];
                }

                return x;
            }

            /// <summary>
            /// Returns one entry per field, all sharing the given id. The second and third IDKey
            /// arguments match each field's position and size in the block in bits: byte offset
            /// times 8, with width 8 or 16. For example, the intensity at bytes 4 and 5 gets 32 and
            /// 16.
            /// </summary>
            public List<TelemetricValue> GetTelemetricValues(ushort id)
            {
                var r = new List<TelemetricValue>();
                r.Add(new TelemetricValue()
                {
                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 8, 8),
                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                    LValue = MaxAccelerating,
                    DValue = MaxAccelerating
                });
                r.Add(new TelemetricValue()
                {
                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 16, 8),
                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                    LValue = MaxDecelerating,
                    DValue = MaxDecelerating
                });
                // This turning field is tagged Signed although it is stored as a byte, so LValue
                // still holds 0 to 255.
                r.Add(new TelemetricValue()
                {
                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 24, 8),
                    ValueType = TelemetricDataDescription.ETelemetricValueType.Signed,
                    LValue = MaxAccelTurning,
                    DValue = MaxAccelTurning
                });
                r.Add(new TelemetricValue()
                {
                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 32, 16),
                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                    LValue = AcceleratingIntensity,
                    DValue = AcceleratingIntensity
                });
                // The vector entry is added only for blocks of 7 or more bytes, so the list holds
                // four or five entries.
                if (DataLength < 7) return r;
                r.Add(new TelemetricValue()
                {
                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 48, 8),
                    ValueType = TelemetricDataDescription.ETelemetricValueType.Signed,
                    LValue = MaxAccelAbsRelativeVector,
                    DValue = MaxAccelAbsRelativeVector
                });

                return r;
            }
        }

        public partial class CANStdInfo
        {
            /// <summary>
            /// Nullable fields become null when the block carries an all-ones value. The remaining
            /// fields keep whatever was read.
            /// </summary>
            public byte? AccelPosition;
            public ushort Indicators;
            public uint Odometer;
            public uint FuelUsed;
            public ushort FuelLevel;
            public ushort? VehicleSpeed;
            public ushort? EngineSpeed;
            public byte? EngineTemp;
            public byte Doors;
            public byte Lights;
            public short CurrentGear;
            /// <summary>
            /// Stays 0 when the block ends before the FuelLevel2 field.
            /// </summary>
            public ushort FuelLevel2 = 0;
            public ushort? VehicleRange;
            private int DataLength;
            /// <summary>
            /// Reads a standard CAN block starting at idx. Byte 0 is the block length, counting
            /// itself. The fields run little-endian from byte 1 to byte 21, FuelLevel2 is at bytes
            /// 22 and 23, and VehicleRange is at bytes 24 and 25. As in EcoDriving, dataLength is
            /// reported even when null is returned.
            /// </summary>
            public static CANStdInfo Parse(byte[] buff, int idx, out int dataLength)
            {
                dataLength = buff[idx];
                CANStdInfo x = new CANStdInfo();
                x.DataLength = dataLength;  //2013-08-15
                // Blocks under 22 bytes cannot hold the mandatory fields up to CurrentGear, so
                // they yield null.
                if (dataLength < 22) return null;
                x.AccelPosition = buff[1 + idx];
                // 0xFF in a byte field, or 0xFFFF in a two-byte field, means the value is not
                // available and is stored as null.
                if (x.AccelPosition.Value == 0xFF) x.AccelPosition = null;
                x.Indicators = BitConverterEx.ToUInt16(buff, 2 + idx, BitConverterEx.EByteOrder.LittleEndian);
                x.Odometer = BitConverterEx.ToUInt32(buff, 4 + idx, BitConverterEx.EByteOrder.LittleEndian);
                x.FuelUsed = BitConverterEx.ToUInt32(buff, 8 + idx, BitConverterEx.EByteOrder.LittleEndian);
                x.FuelLevel = BitConverterEx.ToUInt16(buff, 12 + idx, BitConverterEx.EByteOrder.LittleEndian);
                x.VehicleSpeed = BitConverterEx.ToUInt16(buff, 14 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (x.VehicleSpeed.Value == 0xFFFF) x.VehicleSpeed = null;
                x.EngineSpeed = BitConverterEx.ToUInt16(buff, 16 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (x.EngineSpeed.Value == 0xFFFF) x.EngineSpeed = null;
                x.EngineTemp = buff[18 + idx];
                if (x.EngineTemp.Value == 0xFF) x.EngineTemp = null;
                x.Doors = buff[19 + idx];
                x.Lights = buff[20 + idx];
                // The gear byte is read as unsigned and then sign-extended: 0x80 to 0xFF become
                // -128 to -1. For example, 0xFF gives -1, while 0x05 stays 5.
                x.CurrentGear = buff[21 + idx];
                if (x.CurrentGear > 0x7F) x.CurrentGear -= 0x100;
                // The trailing fields are optional. A 22-byte block stops here, a 24-byte block
                // also reads FuelLevel2, and only a block of 26 or more bytes reads VehicleRange.
                if (dataLength < 24) return x;

                x.FuelLevel2 = BitConverterEx.ToUInt16(buff, 22 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (dataLength < 26) return x;

                x.VehicleRange = BitConverterEx.ToUInt16(buff, 24 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (x.VehicleRange.Value == 0xFFFF) x.VehicleRange = null;

                return x;
            }
        }
    }
}
