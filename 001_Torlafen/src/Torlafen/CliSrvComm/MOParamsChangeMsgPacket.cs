/*
 * Message listing parameter IDs as Int32 values. Serialize writes the count and then each ID, and
 * DeSerialize builds a new list in the same order.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Collections.Generic;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class MOParamsChangeMsgPacket : NetPacket
    {
        public List<int> MOParams;
        public MOParamsChangeMsgPacket()
        {
            mType = PacketType.ParamsChangeMsg;
            mDataType = PacketDataType.Message;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // MOParams must be non-null here. The length is the 4-byte count plus 4 bytes per ID,
            // so three IDs give 4 + 12 = 16.
            mDataLength = 4 + MOParams.Count * 4;
            base.Serialize(wr);

            wr.Write((int)MOParams.Count);
            foreach (int p in MOParams)
                wr.Write((int)p);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            MOParams = new List<int>();
            // A zero or negative count leaves the new list empty.
            int prmcount = rd.ReadInt32();

            for (int i = 0; i < prmcount; i++)
            {
                int param = rd.ReadInt32();
                MOParams.Add(param);
            }
        }
    }
}
