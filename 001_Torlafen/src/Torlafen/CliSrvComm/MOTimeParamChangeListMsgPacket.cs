/*
 * Message carrying a list of parameter values, each with its own timestamp. TimeParamData extends
 * ParamData by writing its Time ticks before the base fields and adding 8 to the base length, so
 * the summed mDataLength stays equal to the bytes written. On read, each entry is fully parsed and
 * then its Time is checked against MinTime and MaxTime.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Collections.Generic;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    /// <summary>
    /// Пакет для покетного обмена данными извлечения
    /// Параметры с указанием метки времени
    /// </summary>
    [Serializable()]
    public class MOTimeParamChangeListMsgPacket : NetPacket
    {
        public static readonly DateTime MinTime = new DateTime(2007, 1, 1);
        public static readonly DateTime MaxTime = new DateTime(2050, 1, 1);
        public static readonly int      MaxParamCount = 50;
        //--------------------------------

        public class TimeParamData : MOParamsDataChangeMsgPacket.ParamData
        {
            public DateTime Time;

            public TimeParamData()
            {
            }
            //--------------------------------

            public TimeParamData(MOParamsDataChangeMsgPacket.ParamData pd, DateTime time)
                : base(pd)
            {
                Time = time;
            }
            //--------------------------------

            internal override void Serialize(BinaryWriter wr)
            {
                // Ticks come before the base ID and type, and DeSerialize reads them in the same
                // order.
                wr.Write((Int64)Time.Ticks);
                base.Serialize(wr);
            }
            //--------------------------------

            internal override void DeSerialize(BinaryReader rd)
            {
                Time = new DateTime(rd.ReadInt64());
                base.DeSerialize(rd);
            }
            //--------------------------------

            internal override int GetSerializeDataLength()
            {
                // For a Speed entry this is 8 + 16 = 24 bytes.
                return 8 + base.GetSerializeDataLength();
            }
            //--------------------------------
        }
        //--------------------------------

        public List<TimeParamData> MOTimeParamData = null;

        public MOTimeParamChangeListMsgPacket() : base()
        {
            mType = PacketType.TimeParamChangeMsg;
            mDataType = PacketDataType.Message;
        }
        //--------------------------------

        public override void Serialize(BinaryWriter wr)
        {
            // 4 bytes for the count plus each entry's length. MOTimeParamData starts null and must
            // be set before calling.
            mDataLength = 4;
            foreach (TimeParamData p in MOTimeParamData)
            {
                mDataLength += p.GetSerializeDataLength();
            }

            base.Serialize(wr);

            wr.Write(MOTimeParamData.Count);
            foreach (TimeParamData p in MOTimeParamData)
            {
                p.Serialize(wr);
            }

            SerializeEnd(wr);
        }
        //--------------------------------

        public override void DeSerialize(BinaryReader rd)
        {
            MOTimeParamData = new List<TimeParamData>();

            int count = rd.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                TimeParamData p = new TimeParamData();
                p.DeSerialize(rd);

                // The check runs after the entry has been consumed. A bad time therefore throws
                // with the reader past that entry and the earlier entries already in the list.
                if ((p.Time < MinTime) || (p.Time > MaxTime))
                    throw new Exception("MOParamsDataChangeListMsgPacket time error");
                
                MOTimeParamData.Add(p);
            }
        }
        //--------------------------------
    }
}
