/*
 * Request that creates a notification. It carries fixed fields for the object, notification,
 * creation time, period, type and state, a Params string, and a list of NoticeRecipient entries.
 * Strings use an Int32 byte count plus ASCII bytes. Each recipient computes its own length, and
 * NewNoticeReq adds those lengths into mDataLength before writing.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class NoticeRecipient
    {
        public Int32 IdRecipient;
        public byte MsgType;
        public string CellPhone = "";
        public string Mail = "";

        public NoticeRecipient() : base()
        {
        }

        internal int RecipientLength()
        {
            byte[] devSerial = System.Text.Encoding.ASCII.GetBytes(CellPhone);
            byte[] dataBase = System.Text.Encoding.ASCII.GetBytes(Mail);
            // The ID takes 4 bytes and MsgType 1, then a 4-byte count and the bytes for each of
            // CellPhone and Mail. A 12-character ASCII phone and a 10-character ASCII mail give 4
            // + 1 + 4 + 12 + 4 + 10 = 35.
            return 4 + 1 + 4 + devSerial.Length + 4 + dataBase.Length;
        }

        internal void Serialize(BinaryWriter wr)
        {
            // CellPhone and Mail must be non-null, because a null reaches Encoding.ASCII.GetBytes,
            // which throws ArgumentNullException.
            byte[] cellPhone = System.Text.Encoding.ASCII.GetBytes(CellPhone);
            byte[] mail = System.Text.Encoding.ASCII.GetBytes(Mail);

            wr.Write(IdRecipient);
            wr.Write(MsgType);
            wr.Write(cellPhone.Length);
            wr.Write(cellPhone);
            wr.Write(mail.Length);
            wr.Write(mail);
        }

        internal void DeSerialize(BinaryReader rd)
        {
            IdRecipient = rd.ReadInt32();
            MsgType     = rd.ReadByte();
            CellPhone = NetPacket.DeserializeString(rd);
            Mail      = NetPacket.DeserializeString(rd);
        }
    }
    //--------------------------------

    [Serializable()]
    public class NewNoticeReq : NetPacket
    {
        public Int32 MeasureObjectID = 0;
        public Int32 NotificationID = 0;
        public DateTime CreationTime = DateTime.MinValue;
        public Int32 Period = 0;
        public Byte NotifiType = 0;
        public Byte State = 0;
        public string Params = "";
        public List<NoticeRecipient> Recipients = new List<NoticeRecipient>();


        public NewNoticeReq() : base()
        {
            mType = PacketType.NewNotice;
            mDataType = PacketDataType.Request;
        }

        public override void Serialize(BinaryWriter wr)
        {
            byte[] prms = System.Text.Encoding.ASCII.GetBytes(Params);
            // 4 * 3 covers MeasureObjectID, NotificationID and Period, 8 is the CreationTime ticks
            // and 2 is NotifiType plus State. Then come the Params count and bytes, the recipient
            // count and each recipient's length.
            mDataLength = 4 * 3 + 8 + 2 + 4 + prms.Length + 4 + RecipientsDataLength();
            base.Serialize(wr);

            wr.Write(MeasureObjectID);
            wr.Write(NotificationID);
            // The default DateTime.MinValue is sent as 0 ticks.
            wr.Write(CreationTime.Ticks);
            wr.Write(Period);
            wr.Write(NotifiType);
            wr.Write(State);
            wr.Write(prms.Length);
            wr.Write(prms);
            wr.Write(Recipients.Count);
            foreach (NoticeRecipient recipient in Recipients)
                recipient.Serialize(wr);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            MeasureObjectID = rd.ReadInt32();
            NotificationID  = rd.ReadInt32();
            Int64 timeBuf   = rd.ReadInt64();
            CreationTime    = new DateTime(timeBuf);
            Period          = rd.ReadInt32();
            NotifiType      = rd.ReadByte();
            State           = rd.ReadByte();
            Params          = NetPacket.DeserializeString(rd);
            // Recipients are appended to the existing list, so calling DeSerialize twice on one
            // instance keeps the first call's entries.
            int recipientsCount = rd.ReadInt32();
            for (int i = 0; i < recipientsCount; i++)
            {
                NoticeRecipient recipient = new NoticeRecipient();
                recipient.DeSerialize(rd);
                Recipients.Add(recipient);
            }
        }

        private int RecipientsDataLength()
        {
            int length = 0;
            foreach (NoticeRecipient recipient in Recipients)
                length = length + recipient.RecipientLength();
            return length;
        }
    }
}
