/*
 * Tachograph data messages: a per-measure-object packet holding two MSG_TachoSlotData slots and a
 * flag for whether a tachograph is present, and the slot type with its work state and many
 * counters and times. It also holds a single long parameter item and an empty client-status packet
 * and reply.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
    #region Messages

	public class MSG_TachoDataMsgPacket : MsgBase 
	{
        public static uint ClassID = 752;
        
		public Int32 S_IdMO;
		public DateTime S_RecTime;
		public MSG_TachoSlotData S_Slot1;
		public MSG_TachoSlotData S_Slot2;
		public bool S_HaveTacho;

		/// <summary>
		/// Creates both slots, so a new packet never has a null slot. Each slot starts with every
		/// counter at -1.
		/// </summary>
		public MSG_TachoDataMsgPacket() 
		{ 
			S_Slot1 = new MSG_TachoSlotData();
			S_Slot2 = new MSG_TachoSlotData();
		}
	}
    #endregion

    #region Classes

	public class MSG_TachoSlotData : MsgBase 
	{
        public static uint ClassID = 751;
        
		public Int32 S_State;

		public ETachoWorkState State
        {
            get { return (ETachoWorkState)S_State; }
            set { S_State = (int)value; }
        }

		/// <summary>
		/// Starts at -1 like each counter below, not at the zero default. The times below start at
		/// DateTime.MinValue.
		/// </summary>
		public long S_IDCard = -1;
		public Int32 S_DayTime_Rest = -1;
		public Int32 S_DayTime_Ready = -1;
		public Int32 S_DayTime_Work = -1;
		public Int32 S_DayTime_Drive = -1;
		public DateTime S_StartDay = DateTime.MinValue;
		public DateTime S_Recommended_Rest9h = DateTime.MinValue;
		public DateTime S_Recommended_Rest11h = DateTime.MinValue;
		public Int32 S_Act_45h = -1;
		public Int32 S_Act_DayMax9h = -1;
		public Int32 S_Act_DaysOver9h = -1;
		public Int32 S_Act_DayMax10h = -1;
		public Int32 S_Act_2Weeks = -1;
		public Int32 S_Act_DaysInWeek = -1;
		public Int32 S_Work_Weekly = -1;
		public Int32 S_Rest_45min = -1;
		public Int32 S_Rest_9hToday = -1;
		public Int32 S_Rest_11hToday = -1;
		public Int32 S_Rest_Week = -1;
		public Int32 S_Rest_PrevWeek = -1;
		public Int32 S_Rest_2Weeks = -1;
		public Int32 S_Work_6h = -1;
		public Int32 S_Work_13h = -1;
		public Int32 S_Work_15h = -1;

		/// <summary>
		/// Unlike the lists in the notice messages, this one starts null, so readers must check it
		/// before iterating.
		/// </summary>
		public MsgList<MSG_TachoParam> Params = null;
	}

	/// <summary>
    /// сервер -> клиент
    /// пакет с состоянием произвольной тахографа
    /// </summary>
    public class MSG_TachoParam : MsgBase
    {
        public static uint ClassID = 755;
        
		public Int64 Param;
    }
    #endregion

    #region Messages
	public class MSG_ClientStatusObjectInitializedPacket : MsgBase 
	{
        public static uint ClassID = 753;
	}

	public class MSG_ClientStatusObjectInitializedReply : MsgBase 
	{
        public static uint ClassID = 754;
	}
    #endregion
}
