/*
 * SMS messages: a request with an ID, send time, phone and text, a boolean-status reply, a send
 * confirmation with a status byte and SMS ID, and a reply message with a target user, text and
 * sender.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_UserSMSReq : MsgBase 
	{
        public static uint ClassID = 528;
        
		public Int32 S_SMSID;
		public DateTime S_SendTime = DateTime.MinValue;
		public String S_Phone = "";
		public String S_Message = "";
	}

    public class MSG_UserSMSReply : MsgBase
    {
        public static uint ClassID = 529;

        public bool S_Status;
    }

	public class MSG_UserSMSSConfirmMsg : MsgBase 
	{
        public static uint ClassID = 530;
        
		public Byte S_SendStatus;
		public Int32 S_SMSID;

        /// <summary>
        /// Zeroes both fields, the same values they hold by default.
        /// </summary>
        public MSG_UserSMSSConfirmMsg() 
		{ 
			S_SendStatus = 0; S_SMSID = 0; 
		}

		public MSG_UserSMSSConfirmMsg(byte status, int idSMS)
		{
			S_SendStatus = status; 
			S_SMSID = idSMS;
		}
	}

	public class MSG_UserSMSReplyMsg : MsgBase
	{
        public static uint ClassID = 531;
        
		public Int32 S_ForIdUser;
		public String S_Msg;
		public String S_Sender;
	}
}
