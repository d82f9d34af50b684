/*
 * A notice-deletion request that, unlike MSG_DelNoticeReq, also names a database in S_DBName,
 * which defaults to an empty string.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_DelNoticeExReq : MsgBase 
	{
        public static uint ClassID = 562;
        
		public Int32 S_MeasureObjectID;
		public Int32 S_NotificationID;
		public String S_DBName = "";
	}

}
