/*
 * Message classes for aggregation status and recalculation: a bare status request and an
 * error-flag reply, a list packet and a single-status packet that both carry MSG_AggregObjSatus
 * entries, and a recalculation request with its acceptance reply. Each class extends MsgBase and
 * declares its own distinct static ClassID.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_GetAggregStatusPacket : MsgBase 
	{
        public static uint ClassID = 656;
	}

	public class MSG_GetAggregStatusReply : MsgBase 
	{
        public static uint ClassID = 657;

		public bool S_Error;
	}

	/// <summary>
	/// Список статусов агрегации
	/// </summary>
	public class MSG_AggregStatusLstPacket : MsgBase 
	{
        public static uint ClassID = 658;
        
		public MsgList<MSG_AggregObjSatus> S_AggList;
	}

	/// <summary>
	/// Отправка статуса агрегации
	/// </summary>
	public class MSG_AggregStatusMsgPacket : MsgBase 
	{
        public static uint ClassID = 659;

		public MSG_AggregObjSatus	S_AggregStatus;
	}

	public class MSG_AggregObjSatus : MsgBase 
	{
        public static uint ClassID = 660;
        
		public string	S_BaseName = "";
		public Int32	S_AggregID;

        public Int32 S_AggregType;

        /// <summary>
        /// Typed view over S_AggregType, which holds the raw int. The cast in either direction does
        /// no range check, so an int with no matching AggregationModules member reads back as an
        /// unnamed enum value instead of failing.
        /// </summary>
        public AggregationModules AggregType
        {
            get { return (AggregationModules)S_AggregType; }
            set { S_AggregType = (int)value; }
        }

		public Int32	S_IdMeasureObject;
		public Int32	S_IdParameter;
		public Int32	S_AggCount;
		public DateTime	S_StartTime = DateTime.MinValue;
		public DateTime	S_StopTime = DateTime.MinValue;
		public DateTime	S_LastRecordTime = DateTime.MinValue;
		public bool		S_Off;
	}

	#region Messages

	public class MSG_RecalcAggregPacket : MsgBase 
	{
        public static uint ClassID = 672;
        
		public string S_BaseName = "";

		public int S_AggregID;

		public int S_AggregType;

		public AggregationModules AggregType
        {
            get { return (AggregationModules)S_AggregType; }
            set { S_AggregType = (int)value; }
        }

		public int S_IdDBUser;
		/// <summary>
		/// Filled from the local clock when the object is built, so a sender that never sets it
		/// sends the construction time.
		/// </summary>
		public DateTime S_RecalcDate = DateTime.Now;
	}

	public class MSG_RecalcAggregReply : MsgBase 
	{
        public static uint ClassID = 673;

		/// <summary>
		/// Starts true, so a reply that is not changed reports acceptance.
		/// </summary>
		public bool S_Accepted = true;
        }
	#endregion
}
