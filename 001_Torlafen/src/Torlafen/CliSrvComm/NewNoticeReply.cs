/*
 * Reply to a NewNotice request that carries only Status. Status starts true and RequestAccepted
 * returns it.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class NewNoticeReply : NetPacket
    {
        public bool Status;

        public NewNoticeReply() : base()
        {
            mType = PacketType.NewNotice;
            mDataType = PacketDataType.Reply;
            Status = true;
        }
        //--------------------------------

        public override bool RequestAccepted()
        {
            return Status;
        }
        //--------------------

        public override void Serialize(BinaryWriter wr)
        {
            // BinaryWriter writes a bool as one byte, so the payload length is 1. It must be set
            // before base.Serialize runs.
            mDataLength = 1;
            base.Serialize(wr);

            wr.Write(Status);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            Status = rd.ReadBoolean();
        }
    }
}
