/*
 * A new-notice request for a measure object and notification, with creation time, period, type,
 * state, a parameter string and recipients that hold a message type, phone and mail, plus a
 * boolean-status reply. Strings default to empty and the recipient list starts empty, not null.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_NewNoticeReq : MsgBase 
	{
        public static uint ClassID = 544;
        
		public Int32 S_MeasureObjectID;
		public Int32 S_NotificationID;
		public DateTime S_CreationTime = DateTime.MinValue;
        public Int32 S_Period;
		public Byte S_NotifiType;
		public Byte S_State;
		public String S_Params = "";

		public MsgList<MSG_NoticeRecipient> S_Recipients = new MsgList<MSG_NoticeRecipient>();
	}

	public class MSG_NoticeRecipient : MsgBase 
	{
        public static uint ClassID = 545;
        
		public Int32	S_IdRecipient;
		public Byte		S_MsgType;
		public String	S_CellPhone = "";
		public String	S_Mail = "";
	}

    public class MSG_NewNoticeReply : MsgBase
    {
        public static uint ClassID = 546;

        public bool S_Status;
    }
}
