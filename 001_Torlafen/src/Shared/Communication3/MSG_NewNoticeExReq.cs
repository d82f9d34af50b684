/*
 * A new-notice request that adds S_DBName to the fields of MSG_NewNoticeReq. Its strings default
 * to empty and its recipient list is created empty.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_NewNoticeExReq : MsgBase 
	{
        public static uint ClassID = 547;
        
		public Int32 S_MeasureObjectID;
		public Int32 S_NotificationID;
		public String S_DBName = "";
		public DateTime S_CreationTime = DateTime.MinValue;
		public Int32 S_Period;
		public Byte S_NotifiType;
		public Byte S_State;
		public String S_Params = "";

		public MsgList<MSG_NoticeRecipient> S_Recipients = new MsgList<MSG_NoticeRecipient>();
	}
}
