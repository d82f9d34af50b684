/*
 * Decodes length-prefixed byte blocks read from an ITek device into tachograph data, truck data
 * and plain integers, and turns the standard and tachograph objects into ordered TelemetricValue
 * lists keyed by IDKey. Each Parse method reads a length byte at idx that counts itself. It hands
 * that byte back through dataLength even when it returns null, then reads fields at fixed offsets
 * after it. For the truck and standard data, the length decides how many field groups exist, so
 * shorter blocks give fewer fields or fewer list entries. A reading that can be missing is held as
 * a null field: the truck parser makes these nulls from all-ones sentinels, and the standard list
 * writes such nulls as 0 with IsNAvalue set.
 */
using System;
using System.Collections.Generic;
using ElteRo.DeviceSharedObj;
using ElteRo.DeviceSharedObj.ITekV2;
using TelemetricDataDescription = ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;

namespace Torlafen.SharedObj.ITek
{
    /// <summary>
    /// Структура данных запрашиваемых с прибора ITek через Mod Bus.
    /// </summary>
    public partial class ITekRecord
    {
        #region STDCANInfo

        public partial class CANStdInfo
        {
            /// <summary>
            /// Получить текущие записи телеметрии, приведенные к стандартному виду
            /// </summary>
            /// <returns>записи телеметрии в текущем состоянии, приведенные к стандартному виду</returns>
            public List<TelemetricValue> GetTelemetricValues(UInt16 id)
            {
                // Builds one TelemetricValue per field in a fixed order, with LValue and DValue
                // holding the same number. The list has eleven, twelve or thirteen entries
                // depending on DataLength, so callers cannot count on a fixed size.
                var res = new List<TelemetricValue>();

                // The IDKey arguments chain without gaps: each second argument is the previous
                // second plus the previous third (8+8=16, 16+16=32, 32+32=64, 64+32=96). Changing
                // one width therefore means changing every later second argument. A null
                // AccelPosition is written as 0 with IsNAvalue true, which keeps a real zero apart
                // from a missing reading.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 8, 8),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.AccelPosition ?? 0,
                                    DValue = this.AccelPosition ?? 0,
                                    IsNAvalue = !this.AccelPosition.HasValue
                                });
                // Indicators, Odometer, FuelUsed, FuelLevel, Doors, Lights and CurrentGear are
                // copied directly, and this method sets no IsNAvalue for them.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 16, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.Indicators,
                                    DValue = this.Indicators,
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 32, 32),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.Odometer,
                                    DValue = this.Odometer,
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 64, 32),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.FuelUsed,
                                    DValue = this.FuelUsed,
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 96, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.FuelLevel,
                                    DValue = this.FuelLevel,
                                });
                // VehicleSpeed, EngineSpeed and EngineTemp follow the AccelPosition pattern: a
                // null reading becomes 0 with IsNAvalue true.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 112, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.VehicleSpeed ?? 0,
                                    DValue = this.VehicleSpeed ?? 0,
                                    IsNAvalue = !this.VehicleSpeed.HasValue
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 128, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.EngineSpeed ?? 0,
                                    DValue = this.EngineSpeed ?? 0,
                                    IsNAvalue = !this.EngineSpeed.HasValue
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 144, 8),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.EngineTemp ?? 0,
                                    DValue = this.EngineTemp ?? 0,
                                    IsNAvalue = !this.EngineTemp.HasValue
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 152, 8),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.Doors,
                                    DValue = this.Doors,
                                });
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 160, 8),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.Lights,
                                    DValue = this.Lights,
                                });
                // CurrentGear is the only entry in this method typed Signed; all others are
                // Unsigned.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 168, 8),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Signed,
                                    LValue = this.CurrentGear,
                                    DValue = this.CurrentGear,
                                });

                // DataLength gates the tail of the list. Below 24 the list stops at the eleven
                // entries above; for example, DataLength 23 yields 11 values, while 24 or 25
                // yields 12.
                if (this.DataLength < 24)
                {
                    return res;
                }

                // FuelLevel2 continues the chain at 160+8+8=176, right after CurrentGear's 168
                // with width 8.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 176, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.FuelLevel2,
                                    DValue = this.FuelLevel2,
                                });

                // VehicleRange is added only when DataLength is 26 or more, which gives 13
                // entries.
                if (this.DataLength < 26)
                {
                    return res;
                }

                // VehicleRange chains on from 176+16=192 and uses the same null-to-0 plus
                // IsNAvalue handling as the other nullable readings.
                res.Add(new TelemetricValue()
                                {
                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 192, 16),
                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                    LValue = this.VehicleRange ?? 0,
                                    DValue = this.VehicleRange ?? 0,
                                    IsNAvalue = !this.VehicleRange.HasValue
                                });

                return res;
            }
        }

        #endregion

        #region CANTachoInfo

        /// <summary>
        /// Plain mutable holder for one driver's card data; CANTachoInfo.Parse fills its fields in
        /// place on the instances the constructor creates.
        /// </summary>
        public class TachoDriverInfo
        {
            /// <summary>
            /// Номер карты водителя на тахографе
            /// </summary>
            public Int64 Id;

            /// <summary>
            /// Страна выдачи карты водителя
            /// </summary>
            public Byte Country;
        }

        /// <summary>
        /// Holds two drivers' work states and card data decoded from a block of at least 21 bytes.
        /// The property setters are private, so the properties themselves can only be assigned
        /// inside this class.
        /// </summary>
        public class CANTachoInfo : ICANTachoInfo
        {
            /// <summary>
            /// Состояние прибора для первого водителя
            /// </summary>
            public Byte Driver1Work { get; private set; }

            /// <summary>
            /// Состояние прибора для второго водителя
            /// </summary>
            public Byte Driver2Work { get; private set; }

            /// <summary>
            /// Первый водитель
            /// </summary>
            public TachoDriverInfo Driver1 { get; private set; }

            /// <summary>
            /// Второй водитель
            /// </summary>
            public TachoDriverInfo Driver2 { get; private set; }

            /// <summary>
            /// Конструктор.
            /// </summary>
            public CANTachoInfo()
            {
                // Both driver objects must exist before Parse runs. Parse uses nested initializers
                // (Driver1 = { ... }) that assign into the existing objects instead of creating
                // new ones, so without these lines it would throw NullReferenceException.
                this.Driver1 = new TachoDriverInfo();
                this.Driver2 = new TachoDriverInfo();
            }

            /// <summary>
            /// Принять данные с прибора.
            /// </summary>
            /// <param name="buff">массив байт</param>
            /// <param name="idx">старт с заданного индекса</param>
            /// <param name="dataLength">Возвращает длину блока данных</param>
            /// <returns>Описание тахографа или NULL в случае ошибокк</returns>
            public static CANTachoInfo Parse(byte[] buff, int idx, out int dataLength)
            {
                // The first byte is the block length, counting itself. It is reported through
                // dataLength before validation, so a caller can move past a rejected block.
                dataLength = buff[idx];
                // The fields use bytes idx+1 through idx+20, so a length under 21 returns null,
                // and any bytes past offset 20 in a longer block are ignored. Only the length byte
                // is checked, so a buffer shorter than idx+21 still throws from the indexer or
                // BitConverter.
                if (dataLength < 21)
                {
                    return null;
                }

                // Layout after the length byte: offsets 1 and 2 are the two work states, 3 to 10
                // the first card number, 11 its country, 12 to 19 the second card number and 20
                // its country. BitConverter.ToInt64 reads in the machine's byte order, unlike the
                // explicitly little-endian reads elsewhere in this class.
                return new CANTachoInfo()
                            {
                                Driver1Work = buff[1 + idx],
                                Driver2Work = buff[2 + idx],
                                Driver1 =
                                    {
                                        Id = BitConverter.ToInt64(buff, 3 + idx),
                                        Country = buff[11 + idx],
                                    },
                                Driver2 =
                                    {
                                        Id = BitConverter.ToInt64(buff, 12 + idx),
                                        Country = buff[20 + idx],
                                    },
                            };
            }

            /// <summary>
            /// Получить текущие записи телеметрии, приведенные к стандартному виду
            /// </summary>
            /// <returns>записи телеметрии в текущем состоянии, приведенные к стандартному виду</returns>
            public List<TelemetricValue> GetTelemetricValues(UInt16 id)
            {
                // Returns exactly six entries in a fixed order: work state for each driver, then
                // card number and country for each driver. The two card numbers are the only
                // Signed entries.
                var res = new List<TelemetricValue>()
                                {
                                    new TelemetricValue()
                                                {
                                                    // Here too each second IDKey argument is the
                                                    // previous second plus the previous third: 8+8=16,
                                                    // 16+8=24, 24+16=40, 40+8=48, 48+16=64.
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 8, 8),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                                    LValue = this.Driver1Work,
                                                    DValue = this.Driver1Work,
                                                },
                                    new TelemetricValue()
                                                {
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 16, 8),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                                    LValue = this.Driver2Work,
                                                    DValue = this.Driver2Work,
                                                },

                                    new TelemetricValue()
                                                {
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 24, 16),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Signed,
                                                    LValue = this.Driver1.Id,
                                                    DValue = this.Driver1.Id,
                                                },
                                    new TelemetricValue()
                                                {
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 40, 8),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                                    LValue = this.Driver1.Country,
                                                    DValue = this.Driver1.Country,
                                                },

                                    new TelemetricValue()
                                                {
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 48, 16),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Signed,
                                                    LValue = this.Driver2.Id,
                                                    DValue = this.Driver2.Id,
                                                },
                                                new TelemetricValue()
                                                {
                                                    Key = new TelemetricDataDescription.TelemetricValueInfo.IDKey(id, 64, 8),
                                                    ValueType = TelemetricDataDescription.ETelemetricValueType.Unsigned,
                                                    LValue = this.Driver2.Country,
                                                    DValue = this.Driver2.Country,
                                                },
                                };

                return res;
            }
        }

        #endregion

        #region ModBus parser

        /// <summary>
        /// Decodes a length-prefixed integer whose prefix counts itself, so the payload is
        /// dataLength minus one bytes starting at idx+1.
        /// </summary>
        private class ModBusParser
        {
            public static long? Parse(byte[] buff, int idx, out int dataLength)
            {
                // dataLength is set from the prefix before any check, so the caller can advance
                // even when null comes back.
                dataLength = buff[idx];
                switch (dataLength)
                {
                    // A one-byte payload is returned as its unsigned value, 0 to 255.
                    case 2:
                        return buff[idx + 1];
                    case 3:
                        // Two-, four- and eight-byte payloads are read by BitConverterEx with
                        // explicit little-endian order.
                        return BitConverterEx.ToInt16(buff, idx + 1, BitConverterEx.EByteOrder.LittleEndian);
                    case 5:
                        return BitConverterEx.ToInt32(buff, idx + 1, BitConverterEx.EByteOrder.LittleEndian);
                    case 9:
                        return BitConverterEx.ToInt64(buff, idx + 1, BitConverterEx.EByteOrder.LittleEndian);
                    // A prefix of 0, 1 or above 9 gives null, while 4, 6, 7 and 8 fall through to
                    // the loop below.
                    default:
                        if ((dataLength < 2) || (dataLength > 9))
                            return null;

                        // Assembles the payload little-endian without sign extension, starting
                        // from the last byte and shifting in earlier ones. For example, prefix 4
                        // with payload 0x01 0x02 0x03 gives res = 0x03, then 0x0302, then 0x030201
                        // = 197121.
                        long res = buff[idx + dataLength - 1];
                        // The loop stops at i = 1, so the prefix byte at idx is never folded into
                        // the value.
                        for (int i = dataLength - 2; i > 0; i--)
                        {
                            res = (res << 8) + buff[idx + i];
                        }
                        return res;
                }
            }
        }

        #endregion

        #region CANTruckInfo

        public partial class CANTruckInfo
        {
            /// <summary>
            /// Температура моторного масла
            /// </summary>
            public byte? EngineOilTemp;

            /// <summary>
            /// Температура масла гидравлики 
            /// </summary>
            public byte? HydraulicOilTemp;

            /// <summary>
            /// Момент 
            /// </summary>
            public byte? Torque;

            /// <summary>
            /// Уровень AdBlue
            /// </summary>
            public ushort? AdBlueLevel;

            /// <summary>
            /// Моточасы 
            /// </summary>
            public uint EngineWorkTime;

            /// <summary>
            /// Индикаторы
            /// </summary>
            public UInt16? Indicators;

            /// <summary>
            /// Давление в моторном масле
            /// </summary>
            public byte? EngineOilPressure;

            /// <summary>
            /// Длина информации об устройстве
            /// </summary>
            private Int32 DataLength;

            /// <summary>
            /// Принять данные с прибора.
            /// </summary>
            /// <param name="buff">массив байт</param>
            /// <param name="idx">старт с заданного индекса</param>
            /// <param name="dataLength">Возвращает длину блока данных</param>
            /// <returns>Описание или NULL в случае ошибкок</returns>
            public static CANTruckInfo Parse(byte[] buff, int idx, out int dataLength)
            {
                // Reads the length prefix, which counts itself, and reports it before validation
                // so the caller can skip the block.
                dataLength = buff[idx];
                // Bytes idx+1 to idx+11 are the minimum layout, so a prefix below 12 returns null.
                // Thresholds 12, 20 and 23 unlock successive field groups, and fields beyond the
                // block keep their defaults: null for nullable fields, 0 for EngineWorkTime.
                if (dataLength < 12)
                {
                    return null;
                }

                var info = new CANTruckInfo();

                // Storing the prefix records how many field groups were present; 12, for example,
                // means only the first seven readings were read.
                info.DataLength = dataLength;
                // Single-byte readings use 0xFF for not available. Each value is assigned first,
                // so .Value is safe to read, and is then replaced by null on the sentinel.
                info.EngineOilTemp = buff[1 + idx];
                if (info.EngineOilTemp.Value == 0xFF)
                {
                    info.EngineOilTemp = null;
                }
                info.HydraulicOilTemp = buff[2 + idx];
                if (info.HydraulicOilTemp.Value == 0xFF)
                {
                    info.HydraulicOilTemp = null;
                }
                info.Torque = buff[3 + idx];
                if (info.Torque.Value == 0xFF)
                {
                    info.Torque = null;
                }
                // AxleWeight must already hold at least five slots, since indices 0 to 4 are
                // written here and below. Axle weights are two-byte little-endian values at
                // offsets 4, 6, 8 and 10, and 0xFFFF becomes null; bytes 0x10 0x27, for example,
                // read as 0x2710 = 10000.
                info.AxleWeight[0] = BitConverterEx.ToUInt16(buff, 4 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AxleWeight[0].Value == 0xFFFF)
                {
                    info.AxleWeight[0] = null;
                }
                info.AxleWeight[1] = BitConverterEx.ToUInt16(buff, 6 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AxleWeight[1].Value == 0xFFFF)
                {
                    info.AxleWeight[1] = null;
                }
                info.AxleWeight[2] = BitConverterEx.ToUInt16(buff, 8 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AxleWeight[2].Value == 0xFFFF)
                {
                    info.AxleWeight[2] = null;
                }
                info.AxleWeight[3] = BitConverterEx.ToUInt16(buff, 10 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AxleWeight[3].Value == 0xFFFF)
                {
                    info.AxleWeight[3] = null;
                }

                // A prefix from 12 to 19 stops after four axle weights; AxleWeight[4],
                // AdBlueLevel, EngineWorkTime and the later fields are left untouched.
                if (dataLength < 20)
                {
                    return info;
                }

                // The fifth axle weight at offset 12 and AdBlueLevel at offset 14 follow the same
                // 0xFFFF-to-null rule.
                info.AxleWeight[4] = BitConverterEx.ToUInt16(buff, 12 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AxleWeight[4].Value == 0xFFFF)
                {
                    info.AxleWeight[4] = null;
                }
                info.AdBlueLevel = BitConverterEx.ToUInt16(buff, 14 + idx, BitConverterEx.EByteOrder.LittleEndian);
                if (info.AdBlueLevel.Value == 0xFFFF)
                {
                    info.AdBlueLevel = null;
                }
                // EngineWorkTime is a non-nullable four-byte value at offsets 16 to 19 with no
                // sentinel check, so every bit pattern is kept as a reading.
                info.EngineWorkTime = BitConverterEx.ToUInt32(buff, 16 + idx, BitConverterEx.EByteOrder.LittleEndian);

                // A prefix of 20, 21 or 22 returns here, leaving Indicators and EngineOilPressure
                // null. The threshold is 23 because offset 22 is the last byte read.
                if (dataLength < 23)
                {
                    return info;
                }

                // Indicators has no 0xFFFF check, so any two-byte value, including all ones, is
                // kept as read. Only EngineOilPressure at offset 22 applies the 0xFF sentinel.
                info.Indicators = BitConverterEx.ToUInt16(buff, 20 + idx, BitConverterEx.EByteOrder.LittleEndian);
                info.EngineOilPressure = buff[22 + idx];
                if (info.EngineOilPressure.Value == 0xFF)
                {
                    info.EngineOilPressure = null;
                }

                return info;
            }
        }

        #endregion

    }
}
