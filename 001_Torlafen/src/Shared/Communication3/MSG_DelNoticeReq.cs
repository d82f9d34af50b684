/*
 * A notice-deletion request keyed by measure object and notification IDs, and its reply carrying a
 * single boolean status.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_DelNoticeReq : MsgBase 
	{
        public static uint ClassID = 560;
        
		public Int32 S_MeasureObjectID;
		public Int32 S_NotificationID;
	}

	public class MSG_DelNoticeReply : MsgBase 
	{
        public static uint ClassID = 561;
        
		public Boolean S_Status;
	}
}
