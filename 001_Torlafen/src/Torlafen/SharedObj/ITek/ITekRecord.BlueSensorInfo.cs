/*
 * Turns two kinds of record into lists of TelemetricValue entries keyed by an id, a bit offset and
 * a bit width, and converts a sensor record to and from a length-prefixed byte block. CANTruckInfo
 * reports its nullable readings and five axle weights, and emits fewer entries when DataLength is
 * short. BlueSensorInfo.Parse reads a four-byte header (length, sensor type, signed RSSI, battery)
 * plus a payload that depends on the type, and GetBytes writes the same layout back.
 * GetTelemetricValues exposes the parsed fields at bit offsets that match that byte layout. A
 * missing reading travels as a sentinel value on the wire and as IsNAvalue in telemetry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ElteRo;
using ElteRo.DeviceSharedObj;
using ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;

namespace Torlafen.SharedObj.ITek
{
    public partial class ITekRecord
    {
        public partial class CANTruckInfo {
            /// <summary>
            /// There are five nullable weights, and a null slot becomes a zero value flagged
            /// IsNAvalue. Indices 0 to 3 are always reported; index 4 is reported only when
            /// DataLength is at least 20.
            /// </summary>
            public ushort?[] AxleWeight = new ushort?[5];
            /// <summary>
            /// Builds entries in ascending bit-offset order, and each nullable field falls back to
            /// zero with IsNAvalue set, so LValue and DValue are never read from null. DataLength
            /// gates two optional tails: below 20 only the first seven entries are returned, and
            /// below 23 only the first ten.
            /// </summary>
            public List<TelemetricValue> GetTelemetricValues(ushort id) {
                List<TelemetricValue> values = new List<TelemetricValue>();
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 8, 8), ValueType = ETelemetricValueType.Unsigned, LValue = EngineOilTemp.HasValue ? EngineOilTemp.Value : 0, DValue = EngineOilTemp.HasValue ? EngineOilTemp.Value : 0, IsNAvalue = !EngineOilTemp.HasValue});
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 16, 8), ValueType = ETelemetricValueType.Unsigned, LValue = HydraulicOilTemp.HasValue ? HydraulicOilTemp.Value : 0, DValue = HydraulicOilTemp.HasValue ? HydraulicOilTemp.Value : 0, IsNAvalue = !HydraulicOilTemp.HasValue });
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 24, 8), ValueType = ETelemetricValueType.Unsigned, LValue = Torque.HasValue ? Torque.Value : 0, DValue = Torque.HasValue ? Torque.Value : 0, IsNAvalue = !Torque.HasValue });

                // Axle weights occupy consecutive 16-bit slots starting at bit 32, so slot n sits
                // at 32 + 16*n; index 3 lands at 80 and index 4 at 96.
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 32, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AxleWeight[0].HasValue ? AxleWeight[0].Value : 0, DValue = AxleWeight[0].HasValue ? AxleWeight[0].Value : 0, IsNAvalue = !AxleWeight[0].HasValue});
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 48, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AxleWeight[1].HasValue ? AxleWeight[1].Value : 0, DValue = AxleWeight[1].HasValue ? AxleWeight[1].Value : 0, IsNAvalue = !AxleWeight[1].HasValue });
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 64, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AxleWeight[2].HasValue ? AxleWeight[2].Value : 0, DValue = AxleWeight[2].HasValue ? AxleWeight[2].Value : 0, IsNAvalue = !AxleWeight[2].HasValue });
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 80, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AxleWeight[3].HasValue ? AxleWeight[3].Value : 0, DValue = AxleWeight[3].HasValue ? AxleWeight[3].Value : 0, IsNAvalue = !AxleWeight[3].HasValue });

                // Records shorter than 20 stop here: DataLength 19, for example, yields seven
                // entries with no fifth axle, AdBlueLevel or EngineWorkTime.
                if (DataLength < 20)
                    return values;

                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 96, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AxleWeight[4].HasValue ? AxleWeight[4].Value : 0, DValue = AxleWeight[4].HasValue ? AxleWeight[4].Value : 0, IsNAvalue = !AxleWeight[4].HasValue });
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 112, 16), ValueType = ETelemetricValueType.Unsigned, LValue = AdBlueLevel.HasValue ? AdBlueLevel.Value : 0, DValue = AdBlueLevel.HasValue ? AdBlueLevel.Value : 0, IsNAvalue = !AdBlueLevel.HasValue });

                // EngineWorkTime is not nullable, so it is always reported as available, spanning
                // bits 128 to 159.
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 128, 32), ValueType = ETelemetricValueType.Unsigned, LValue = EngineWorkTime, DValue = EngineWorkTime, IsNAvalue = false });

                // DataLength 20 to 22 yields ten entries, while 23 or more adds Indicators and
                // EngineOilPressure for twelve.
                if (DataLength < 23)
                    return values;

                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 160, 16), ValueType = ETelemetricValueType.Unsigned, LValue = Indicators.HasValue ? Indicators.Value : 0, DValue = Indicators.HasValue ? Indicators.Value : 0, IsNAvalue = !Indicators.HasValue });
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 176, 8), ValueType = ETelemetricValueType.Unsigned, LValue = EngineOilPressure.HasValue ? EngineOilPressure.Value : 0, DValue = EngineOilPressure.HasValue ? EngineOilPressure.Value : 0, IsNAvalue = !EngineOilPressure.HasValue });
                return values;
            }
        }
        /// <summary>
        /// Holds one decoded sensor block. Parse always sets the header fields, but it fills
        /// Temperature, Humidity and the DIN fields only for their own sensor types and leaves them
        /// null otherwise.
        /// </summary>
        public class BlueSensorInfo
        {
            /// <summary>
            /// Values match the sensor-type byte at offset 1 of the block. Parse casts that byte
            /// directly, so an undeclared byte falls through every switch and only the header
            /// fields get set.
            /// </summary>
            public enum EBlueSensorType
            {
                None = 0,
                Temperature = 1,
                RHT = 2,
                DIN = 3
            }
            /// <summary>
            /// These are the top two bits of the DIN payload word: bit 14 holds the
            /// state-change-lost flag and bit 15 the current state, leaving 14 bits for the
            /// counter.
            /// </summary>
            const ushort DinStateChangeLostFlag = 0x4000;
            const ushort DinStateFlag = 0x8000;


            public EBlueSensorType SensorType { get; set; }
            public short RSSI { get; set; }
            public byte? BatteryLevel { get; set; }
            /// <summary>
            /// Null when the wire value is the 0x8000 marker, which is short.MinValue.
            /// </summary>
            public short? Temperature { get; set; }
            public ushort? Humidity { get; set; }
            public ushort? DinCounter { get; set; }
            public bool? DinStateChangeLost { get; set; }
            public bool? DinState { get; set; }

            /// <summary>
            /// Starting at None makes GetBytes throw until a real type is assigned.
            /// </summary>
            public BlueSensorInfo()
            {
                SensorType = EBlueSensorType.None;
            }

            /// <summary>
            /// Метод для парсинга из битов массива
            /// </summary>
            public static BlueSensorInfo Parse(byte[] buff, int idx, out int dataLength)
            {
                // The first byte is the block length including itself, and it is handed back
                // through dataLength even when null is returned. Below 4 there is no complete
                // header. Callers must make sure the buffer holds the payload that the type reads
                // past the header: two bytes for Temperature and DIN, four for RHT.
                dataLength = buff[idx];

                if (dataLength < 4)
                    return null;

                BlueSensorInfo info = new BlueSensorInfo();
                info.SensorType = (EBlueSensorType) buff[1+idx];
                // Decodes the RSSI byte as two's complement, so byte 196 (0xC4) becomes -(256 -
                // 196) = -60, while 100 stays 100.
                info.RSSI = (short) (buff[2 + idx] < 127 ? buff[2 + idx] : -(256 - buff[2 + idx]));
                // A battery byte of 0xFF means no battery reading.
                info.BatteryLevel = buff[3 + idx] != 0xff ? (byte?)buff[3 + idx] : null;
                switch (info.SensorType)
                {
                    case EBlueSensorType.Temperature:
                        // Bytes 00 80 read little-endian give 0x8000, the no-reading marker. Any
                        // other pair is decoded as a signed value, so E6 00 gives 230.
                        if (buff[4 + idx] != 0x00 || buff[5 + idx] != 0x80)
                            info.Temperature = BitConverterEx.ToInt16(buff, 4 + idx, BitConverterEx.EByteOrder.LittleEndian);
                        break;
                    case EBlueSensorType.RHT:
                        if (buff[4 + idx] != 0x00 || buff[5 + idx] != 0x80)
                            info.Temperature = BitConverterEx.ToInt16(buff, 4 + idx, BitConverterEx.EByteOrder.LittleEndian);
                        // Bytes FF FF mark a missing humidity value.
                        if (buff[6 + idx] != 0xff || buff[7 + idx] != 0xff)
                            info.Humidity = BitConverterEx.ToUInt16(buff, 6 + idx, BitConverterEx.EByteOrder.LittleEndian);
                        break;
                    case EBlueSensorType.DIN:
                        // The word packs a 14-bit counter with two flags. For example, 0xC005
                        // gives counter 5, DinStateChangeLost true and DinState true.
                        ushort dinCounter = BitConverterEx.ToUInt16(buff, idx + 4, BitConverterEx.EByteOrder.LittleEndian);
                        info.DinCounter = (ushort)(dinCounter & ~(DinStateChangeLostFlag | DinStateFlag));
                        info.DinStateChangeLost = (dinCounter & DinStateChangeLostFlag) > 0;
                        info.DinState = (dinCounter & DinStateFlag) > 0;
                        break;
                }
                return info;
            }

            /// <summary>
            /// Метод для преобразования в массив байт для последующей отправки
            /// </summary>
            public byte[] GetBytes()
            {
                // The default None type is rejected. The size is the 4-byte header plus 2 for
                // Temperature or DIN and 4 for RHT, and byte 0 stores that size so Parse reads it
                // back as dataLength.
                if (SensorType == EBlueSensorType.None)
                    throw new Exception("Unknow sensor type");
                byte size = 4;
                switch (SensorType)
                {
                    case EBlueSensorType.Temperature:
                        size += 2;
                        break;
                    case EBlueSensorType.RHT:
                        size += 4;
                        break;
                    case EBlueSensorType.DIN:
                        size += 2;
                        break;
                }
                byte[] arr = new byte[size];
                arr[0] = size;
                arr[1] = (byte)SensorType;
                // The cast keeps only the low byte, so -60 is written as 0xC4, which Parse decodes
                // back to -60.
                arr[2] = (byte)RSSI;
                arr[3] = BatteryLevel.HasValue ? BatteryLevel.Value : (byte) 255;

                // Null readings are written as the same markers Parse treats as missing:
                // short.MinValue (bytes 00 80) and 0xFFFF.
                short temp = Temperature.HasValue ? Temperature.Value : short.MinValue;
                ushort hum = Humidity.HasValue ? Humidity.Value : (ushort) 65535;
                switch (SensorType)
                {
                    case EBlueSensorType.Temperature:
                        Array.Copy(BitConverterEx.GetBytes(temp, BitConverterEx.EByteOrder.LittleEndian), 0, arr, 4, 2);
                        break;
                    case EBlueSensorType.RHT:
                        Array.Copy(BitConverterEx.GetBytes(temp, BitConverterEx.EByteOrder.LittleEndian), 0, arr, 4, 2);
                        Array.Copy(BitConverterEx.GetBytes(hum, BitConverterEx.EByteOrder.LittleEndian), 0, arr, 6, 2);
                        break;
                    case EBlueSensorType.DIN:
                        // A DIN block needs DinCounter, DinStateChangeLost and DinState all set,
                        // because .Value on a null one throws InvalidOperationException.
                        ushort din = DinCounter.Value;
                        if (DinStateChangeLost.Value)
                            din |= DinStateChangeLostFlag;
                        if (DinState.Value)
                            din |= DinStateFlag;
                        Array.Copy(BitConverterEx.GetBytes(din, BitConverterEx.EByteOrder.LittleEndian), 0, arr, 4, 2);                        
                        break;
                }

                return arr;
            }

            /// <summary>
            /// A field at byte n of the Parse layout sits at bit 8n, so sensor type is at 8, RSSI
            /// at 16, battery at 24 and the payload starts at 32. The three header entries are
            /// always emitted; Temperature adds one entry, RHT adds two for five in total, and DIN
            /// adds three for six.
            /// </summary>
            public List<TelemetricValue> GetTelemetricValues(ushort id)
            {
                List<TelemetricValue> values = new List<TelemetricValue>();
                //sub sensor type
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 8, 8), ValueType = ETelemetricValueType.Unsigned, LValue = (int)SensorType, DValue = (int)SensorType });
                //RSSI
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 16, 8), ValueType = ETelemetricValueType.Signed, LValue = RSSI, DValue = RSSI });
                //Battery
                values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 24, 8), ValueType = ETelemetricValueType.Unsigned, LValue = BatteryLevel.HasValue ? BatteryLevel.Value : 0, DValue = BatteryLevel.HasValue ? BatteryLevel.Value : 0, IsNAvalue = !BatteryLevel.HasValue });
                //Temperature
                if ((SensorType == EBlueSensorType.Temperature) || (SensorType == EBlueSensorType.RHT))
                    values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 32, 16), ValueType = ETelemetricValueType.Signed, LValue = Temperature.HasValue ? Temperature.Value : 0, DValue = Temperature.HasValue ? Temperature.Value : 0, IsNAvalue = !Temperature.HasValue });
                //Humidity
                if (SensorType == EBlueSensorType.RHT)
                    values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 48, 16), ValueType = ETelemetricValueType.Signed, LValue = Humidity.HasValue ? Humidity.Value : 0, DValue = Humidity.HasValue ? Humidity.Value : 0, IsNAvalue = !Humidity.HasValue });
                //Counter
                if (SensorType == EBlueSensorType.DIN)
                    values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 32, 14), ValueType = ETelemetricValueType.Unsigned, LValue = DinCounter.HasValue ? DinCounter.Value : 0, DValue = DinCounter.HasValue ? DinCounter.Value : 0, IsNAvalue = !DinCounter.HasValue });
                // Both flags share the 16-bit word with the counter at bits 32 to 45. Bit 46
                // matches DinStateChangeLostFlag (0x4000) and bit 47 matches DinStateFlag (0x8000)
                // in the little-endian word.
                if (SensorType == EBlueSensorType.DIN)
                    values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 46, 1), ValueType = ETelemetricValueType.Bit, BValue = DinStateChangeLost.HasValue ? DinStateChangeLost.Value : false, IsNAvalue = !DinStateChangeLost.HasValue });
                if (SensorType == EBlueSensorType.DIN)
                    values.Add(new TelemetricValue() { Key = new TelemetricValueInfo.IDKey(id, 47, 1), ValueType = ETelemetricValueType.Bit, BValue = DinState.HasValue ? DinState.Value : false, IsNAvalue = !DinState.HasValue });
                return values;
            }
        }
    }
}
