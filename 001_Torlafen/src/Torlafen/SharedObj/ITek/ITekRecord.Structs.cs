using System;
using System.Collections.Generic;
using System.Drawing;

namespace Torlafen.SharedObj.ITek
{
    /// <summary>
    /// Имплементация класса данных для описания записи ITek регистратора.
    /// </summary>

    public partial class ITekRecord
    {
        #region Structs

        public interface ICANTachoInfo
        {
            byte Driver1Work { get; }
            byte Driver2Work { get; }

            TachoDriverInfo Driver1 { get; }
            TachoDriverInfo Driver2 { get; }
        }

        public partial class Diagnostic
        {
            /// <summary>
            /// Numery parametrów spoza ramki (tabela w Initialize): czas, status, pozycja GPS,
            /// numer ramki (bajty 4-7) i flagi statusowe (bajty 14-15).
            /// </summary>
            public enum SCATS_Params : ushort
            {
                DateTime = 1001,
                DeviceState = 1003,
                Longitude = 1004,
                Latitude = 1005,
                MaxSpeed = 1006,
                DrivenDistance = 1007,
                PowerVoltage = 1008,
                StatusFlags = 1009
            }

            /// <summary>
            /// Представляет информацию о параметре ДИР, включая его индифицирующие данные и описание (короткое & полное).
            /// </summary>
            public class ParamInfo : ParamBase
            {
                public string ShortInfo;
                public string Description;

                public override string ToString()
                {
                    return ParamID.ToString() + ": " + ShortInfo + " \t- " + Description;
                }
            }

            /// <summary>
            /// Представляет данные параметра ДИР: его индифицирующие данные, значение, в строковом представлении и тезника:
            /// 1. если параметр не массив, то данные в параметр пишутся как часть записи ДИР, поэтому нужно знать какой байт 
            /// с значением этого параметра, массив в котором может быть несколько параметров, то определяется InBuffIndex.
            /// 2. если параметр битовый флаг, то данные находится в Value, и в SValue находится короткая информация параметра, 
            /// если значение флага = 1, конеченное значение параметра находится в SValue.
            /// 3. Если параметр массив, то информация для всех битовых флагов полученна из массива и записана в SValue, 
            /// полученное значение в структуре в Value не имеет смысла.
            /// </summary>
            public class ParamData :ParamBase
            { 
                /// <summary>
                /// Строковое представленние параметра. 
                /// Если параметр неинициализирован, то соответствует Value.ToString()
                /// иначе соответствует строке, или своставленной строки.
                /// </summary>
                public string   SValue = null;

                /// <summary>
                /// Индекс в массиве байтов, указывает на позицию параметра.
                /// </summary>
                public ushort   InBuffIndex;
                
                ///(Min = long.MinValue)
                public long     Value = long.MinValue; 

                /// <summary>
                /// Цвет шрифта, используется при подсвечивании строк элемента TGrid.
                /// </summary>                
                public Color    ForeColor = Color.Black; 

                public override string ToString()
                {
                    return string.IsNullOrEmpty(SValue) ? Value.ToString() : SValue;
                }

            }

            /// <summary>
            /// Указывает какая из позиций установлена в параметре для массива битовых флагов
            /// , или избыточность неограничевающих флагов. 
            /// </summary>

            public class ParamBase
            {
                /// <summary>
                /// 1: так определяется позиция в котокой начинается данный параметр 
                /// 2: так определяется параметр с номером = ParamID в массиве параметров.
                /// </summary>
                public ushort ParamID;

                /// <summary>
                /// Размер байт(а,ов) элемента в записи, может быть обратным, если массив
                /// </summary>
                public int Size;

                /// <summary>
                /// Для массивов - это смещение о начала массива, для остальных дабавляется к общему смешщению данных.
                /// </summary>
                public ushort InStructOffset;

                /// <summary>
                ///Битовая маска, если != 0, это значит, что параметр - флаг, есди массив, то в таком случае это номер позиции.
                ///Если битовый флаг смотритчя на поле длинна 1 байт.
                /// </summary>
                public ulong BitMask;

                /// <summary>
                /// Identifies one parameter or one bit of it, so several flags sharing a ParamID
                /// and offset still get distinct dictionary keys.
                /// </summary>
                public uint Key { get { return CalcKey(ParamID, InStructOffset, BitMask); } }

                /// <summary>
                /// Packs the key as bit index in bits 24 and up, offset in bits 16-23 and ParamID
                /// in bits 0-15. An offset above 255 spills into the bit-index field. Example:
                /// ParamID 5, offset 2, mask 0x04 gives 3&lt;&lt;24 | 2&lt;&lt;16 | 5 = 0x03020005.
                /// </summary>
                public static uint CalcKey(ushort paramID, ushort inStructOffset, ulong bitMask)
                {
                    // Stays 0 for a non-flag parameter, so its key carries no bit index.
                    uint bitMaskAsIndex = 0;
                    if (bitMask > 0)
                    {
                        ulong bitMNoOverflow = bitMask;
                        //Max position is 64         
                        for (uint index = 1; index <= 64; index++)
                        {
                            // The index is the 1-based position of the lowest set bit only if the
                            // mask has a single bit. With several bits set, the loop never reaches
                            // exactly 1 and the index stays 0.
                            if (bitMNoOverflow == 1)
                            {
                                bitMaskAsIndex = index;
                                break;
                            }
                            else
                            {
                                bitMNoOverflow = bitMNoOverflow >> 1;
                            }
                        }
                    }
                    // 1111 1111 1111 1111 1111 1111 1111 1111-32 bit
                    uint key = bitMaskAsIndex << 24 | (uint)inStructOffset << 16 | (uint)paramID;
                    return key;
                }
            }

            /// <summary>
            /// Indexed by firmware version. A version with no entry yields an empty map from
            /// GetParamsInfo, not null.
            /// </summary>
            private static Dictionary<int, Dictionary<uint, ParamInfo>> ParamsInfoByVer = new Dictionary<int, Dictionary<uint, ParamInfo>>();

            /// <summary>
            /// Per firmware version, maps a parameter ID to every ParamInfo read from it, in list
            /// order. Flags of one field should be adjacent so GetParamData can group them.
            /// </summary>
            public static Dictionary<int, Dictionary<ushort, List<ParamInfo>>> ParamsInfoByID = new Dictionary<int, Dictionary<ushort, List<ParamInfo>>>();

            public static Dictionary<uint, ParamInfo> GetParamsInfo(int ver)
            {
                Dictionary<uint, ParamInfo> paramsInfo;
                if (!ParamsInfoByVer.TryGetValue(ver, out paramsInfo))
                {
                    // The new empty map is not stored, so each call for an unknown version returns
                    // a fresh instance.
                    paramsInfo = new Dictionary<uint, ParamInfo>();
                }
                return paramsInfo;
            }

            public static void GetParamsData(Dictionary<uint, ParamData> pData, int ver, byte[] buff, out string parseError)
            {
                // A full record starts its parameter stream at byte 30. The actual-values variant
                // starts at byte 4.
                GetParamsData(pData, ver, buff, 30, out parseError);
            }

            public static void GetActualParamsData(Dictionary<uint, ParamData> pData, int ver, byte[] buff, out string parseError)
            {
                GetParamsData(pData, ver, buff, 4, out parseError);
            }

            /// <summary>
            /// Each step reads one ID byte, then that parameter's data. The loop stops with at most
            /// 2 bytes left, so any trailing bytes are never treated as parameters.
            /// </summary>
            private static void GetParamsData(Dictionary<uint, ParamData> pData, int ver, byte[] buff, int paramsStateStartIndex, out string parseError)
            {
                parseError = "";
                int index = paramsStateStartIndex;
                while (buff.Length - index > 2)
                {
                    byte paramID = buff[index];
                    // An unknown ID or an overrun ends the whole parse. Without a size, the next
                    // ID byte cannot be located.
                    int size = GetParamData(buff, index + 1, ver, paramID, pData);
                    if (size == -1)
                    {
                        parseError = "Unknown param " + paramID.ToString() + "; Parse record stoped.";
                        return;
                    }
                    // Skips the ID byte and the value bytes returned for the last matching info.
                    index += size + 1;
                }
            }

            /// <summary>
            /// Returns the number of data bytes following the ID, or -1 when the version or ID is
            /// unknown or a value would read past the buffer. pData.Add throws if the same key is
            /// already present, so pData must not already hold this record's keys.
            /// </summary>
            public static int GetParamData(byte[] buff, int startIdx, int ver, ushort paramID, Dictionary<uint, ParamData> pData)
            {
                int size = -1;

                Dictionary<ushort, List<ParamInfo>> paramsByID;
                if (!ParamsInfoByID.TryGetValue(ver, out paramsByID))
                {
                    return size;
                }

                List<ParamInfo> infos;
                if (!paramsByID.TryGetValue(paramID, out infos))
                {
                    return size;
                }

                ParamData groupData = null;
                foreach (ParamInfo info in infos)
                {
                    ParamData data = new ParamData();
                    data.ParamID = info.ParamID;
                    data.Size = info.Size;
                    data.InStructOffset = info.InStructOffset;
                    data.BitMask = info.BitMask;
                    // Points at the ID byte, not at the value.
                    data.InBuffIndex = (ushort)(startIdx - 1);

                    int valueIndex;
                    // Offset 0 means a fixed-size value right after the ID. Otherwise the first
                    // byte is a length prefix and the value sits at that offset from it.
                    if (data.InStructOffset == 0)
                    {
                        size = data.Size;
                        valueIndex = startIdx;
                    }
                    else
                    {
                        size = buff[startIdx];
                        // A field that does not fit inside the stated length is skipped, not
                        // treated as an error.
                        if (data.InStructOffset + data.Size > size)
                        {
                            continue;
                        }
                        valueIndex = startIdx + data.InStructOffset;
                    }

                    // Sizes round up to 1, 2, 4 or 8 bytes, so this checks the bytes actually
                    // read, not Size. For example, Size 3 reads 2 bytes.
                    if (valueIndex + ValueByteCount(data.Size) > buff.Length)
                    {
                        return -1;
                    }

                    if (data.Size == 1)
                    {
                        data.Value = buff[valueIndex];
                    }
                    else if (data.Size < 4)
                    {
                        data.Value = BitConverter.ToUInt16(buff, valueIndex);
                    }
                    else if (data.Size < 8)
                    {
                        data.Value = BitConverter.ToUInt32(buff, valueIndex);
                    }
                    else
                    {
                        data.Value = BitConverter.ToInt64(buff, valueIndex);
                    }

                    if (data.BitMask > 0)
                    {
                        // A flag collapses to 1 or 0. For masks with the top bit set, the cast
                        // makes the value negative and the test reads 0.
                        data.Value = (data.Value & (long)data.BitMask) > 0 ? 1 : 0;
                    }

                    pData.Add(data.Key, data);

                    // Consecutive infos with the same ParamID and offset form a group. The first
                    // one collects the ShortInfo of each later flag that is set.
                    if (groupData == null)
                    {
                        groupData = data;
                    }
                    else if (groupData.ParamID == data.ParamID && groupData.InStructOffset == data.InStructOffset)
                    {
                        if (data.Value == 1)
                        {
                            groupData.SValue += (!string.IsNullOrEmpty(groupData.SValue) ? "; " : "") + info.ShortInfo;
                        }
                    }
                    else
                    {
                        // Before a new group starts, the previous group's text gets its own value
                        // as a prefix, for example "1: low; high".
                        if (!string.IsNullOrEmpty(groupData.SValue))
                        {
                            groupData.SValue = groupData.Value.ToString() + ": " + groupData.SValue;
                        }
                        groupData = data;
                    }
                }

                // Closes the last group, which the loop leaves open.
                if (groupData != null && !string.IsNullOrEmpty(groupData.SValue))
                {
                    groupData.SValue = groupData.Value.ToString() + ": " + groupData.SValue;
                }
                // For a length-prefixed field, this is the prefix byte value, taken from the last
                // info processed.
                return size;
            }

            /// <summary>
            /// Must match the read widths above, or the bounds check and the actual read disagree.
            /// </summary>
            private static int ValueByteCount(int size)
            {
                if (size == 1)
                {
                    return 1;
                }
                if (size < 4)
                {
                    return 2;
                }
                if (size < 8)
                {
                    return 4;
                }
                return 8;
            }
        }

        //Паказатели состояния блока сбора данных 
        [Flags]
        public enum EStatusFlags : ushort
        {
            PowerOn  = 1,
            BatteryOk= 2,
            BatCharge= 4,
            GPS      = 8,
            GPRS     = 16,
            TCPIP    = 32,
            Roaming  = 64,
            ResetGPRS= 128,
            NoGPSAnt = 256,
            ScGPSAnt = 512,
            ECO      = 1024,
            PwrOff   = 2048,
            ExtIDOn  = 4096,
            GPSPwrOn = 8192
        }

        #endregion
    }
}
