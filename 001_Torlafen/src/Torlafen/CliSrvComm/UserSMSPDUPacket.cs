/*
 * Defines four packet classes for user SMS traffic: a send request, its reply, a delivery
 * confirmation and an incoming reply message. Each fixes its packet type and data kind in its
 * constructor. Serialize stores the payload byte count in mDataLength before calling
 * base.Serialize, then writes the fields and ends with SerializeEnd. DeSerialize reads the same
 * fields back in the same order. Strings are written as a 32-bit byte count followed by UTF-8
 * bytes and are read back with DeserializeString.
 */
using System;
using System.IO;
using Torlafen.DataTypes;
using System.Text;
using System.Data.Common;
//--------------------------------------------------------------------

namespace Torlafen.CliSrvComm
{
    [Serializable()]
    public class UserSMSReq : NetPacket
    {
        public DateTime SendTime = DateTime.MinValue;
        public Int32 SMSID = 0;
        public String Phone = "";
        public String Message = "";

        public UserSMSReq() : base()
        {
            mType = PacketType.UserSMS;
            mDataType = PacketDataType.Request;
        }

        public override void Serialize(BinaryWriter wr)
        {
            byte[] phone = System.Text.Encoding.UTF8.GetBytes(Phone);
            byte[] Msg = System.Text.Encoding.UTF8.GetBytes(Message);
            // The size counts 4 bytes for SMSID, 8 for the ticks, and a 4-byte length plus the
            // encoded bytes for each string. For example, phone "+123" and an empty message give
            // 4+8+4+4+4+0=24. It uses encoded array lengths, because non-ASCII characters take
            // more than one UTF-8 byte.
            mDataLength = 4 + 8 + 4 + phone.Length + 4 + Msg.Length;
            base.Serialize(wr);

            wr.Write(SMSID);
            // The time is sent as raw ticks, so DateTimeKind is lost and the rebuilt value has
            // Kind Unspecified.
            wr.Write(SendTime.Ticks);
            wr.Write(phone.Length);
            // Write(byte[]) emits only the bytes, so the explicit length written before it is what
            // marks where the string ends.
            wr.Write(phone);
            wr.Write(Msg.Length);
            wr.Write(Msg);
            
            SerializeEnd(wr);
        }

        /// <summary>
        /// The read order must match Serialize exactly; a change to either method must be made in
        /// both.
        /// </summary>
        public override void DeSerialize(BinaryReader rd)
        {
            SMSID = rd.ReadInt32();
            Int64 timeBuff1 = rd.ReadInt64();
            SendTime = new DateTime(timeBuff1);
            Phone = DeserializeString(rd, Encoding.UTF8);
            Message = DeserializeString(rd, Encoding.UTF8);
        }
    }
    //--------------------------------

    [Serializable()]
    public class UserSMSReply : NetPacket
    {
        public bool Status;

        public UserSMSReply() : base()
        {
            mType = PacketType.UserSMS;
            mDataType = PacketDataType.Reply;
            // A new reply reports acceptance unless Status is cleared before sending.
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
            // BinaryWriter stores a bool as a single byte.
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
    //--------------------------------

    [Serializable()]
    public class UserSMSSConfirmMsg : NetPacket
    {
        /// <summary>
        /// Статус отправки
        /// </summary>
        public Byte SendStatus;
        /// <summary>
        /// Id отправленного сообщения
        /// </summary>
        public Int32 SMSID;

        public UserSMSSConfirmMsg() : base()
        {
            mType = PacketType.UserSMSConfirm;
            mDataType = PacketDataType.Message;
            SendStatus = 0;
            SMSID = 0;
        }

        public UserSMSSConfirmMsg(Byte status, Int32 idSMS): base()
        {
            mType = PacketType.UserSMSConfirm;
            mDataType = PacketDataType.Message;
            SendStatus = status;
            SMSID = idSMS;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // 4 bytes for SMSID and 1 for SendStatus. The wire order is SMSID first, even though
            // the fields are declared the other way round.
            mDataLength = 5;
            base.Serialize(wr);

            wr.Write(SMSID);
            wr.Write(SendStatus);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            SMSID      = rd.ReadInt32();
            SendStatus = rd.ReadByte();
        }
    }
    //--------------------------------
    
    [Serializable()]
    public class UserSMSReplyMsg : NetPacket
    {
        public Int32 ForIdUser;
        public string Msg;
        public string Sender;

        public UserSMSReplyMsg() : base()
        {
            mType = PacketType.UserSMSReply;
            mDataType = PacketDataType.Message;
            ForIdUser = 0;
            Msg = "";
            Sender = "";
        }

        public override void Serialize(BinaryWriter wr)
        {
            byte[] msg = System.Text.Encoding.UTF8.GetBytes(Msg);
            byte[] sender = System.Text.Encoding.UTF8.GetBytes(Sender);
            // 4 bytes for ForIdUser, then a length prefix plus bytes for each string. For example,
            // Msg "hi" and an empty Sender give 4+4+2+4+0=14.
            mDataLength = 4 + 4 + msg.Length + 4 + sender.Length;
            base.Serialize(wr);

            wr.Write(ForIdUser);
            wr.Write(msg.Length);
            wr.Write(msg);
            wr.Write(sender.Length);
            wr.Write(sender);

            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            ForIdUser = rd.ReadInt32();            
            Msg = DeserializeString(rd, Encoding.UTF8);
            Sender = DeserializeString(rd, Encoding.UTF8);
        }
    }
}
