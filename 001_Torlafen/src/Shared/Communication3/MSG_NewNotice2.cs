/*
 * A second form of the new-notice request, whose recipients each add a person ID and a list of
 * push tokens with device types. The recipient and token lists start empty rather than null, so a
 * sender can add to them at once.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_NewNotice2Req : MsgBase 
	{
        public static uint ClassID = 548;

		public Int32 S_MeasureObjectID;
		public Int32 S_NotificationID;
		public DateTime S_CreationTime = DateTime.MinValue;
		public Int32 S_Period;
		public Byte S_NotifiType;
		public Byte S_State;
		public String S_Params = "";

		public MsgList<MSG_NoticeRecipient2> S_Recipients = new MsgList<MSG_NoticeRecipient2>();
	}

	public class MSG_NoticeRecipient2 : MsgBase 
	{
        public static uint ClassID = 549;

		public Int32	S_IdRecipient;
		public Byte		S_MsgType;
		public Int32	S_IDPerson;
		public String	S_CellPhone = "";
		public String	S_Mail = "";
		public MsgList<MSG_PUSHToken> S_PUSHTokens = new MsgList<MSG_PUSHToken>();
	}

	public class MSG_PUSHToken : MsgBase 
	{
        public static uint ClassID = 550;

		public String	S_Token = "";
		public String	S_DeviceType = "";
	}
}
