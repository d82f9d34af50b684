/*
 * Request to delete a notification, identified by a measure-object ID and a notification ID sent
 * as two Int32 values.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class DelNoticeReq : NetPacket
    {
        public Int32 MeasureObjectID = 0;
        public Int32 NotificationID = 0;

        public DelNoticeReq() : base()
        {
            mType = PacketType.DelNotice;
            mDataType = PacketDataType.Request;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // Two Int32 fields of 4 bytes each give 8 bytes. The write order below must match the
            // read order in DeSerialize.
            mDataLength = 4 + 4;
            base.Serialize(wr);

            wr.Write(MeasureObjectID);
            wr.Write(NotificationID);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            MeasureObjectID = rd.ReadInt32();
            NotificationID  = rd.ReadInt32();
        }
    }
}
