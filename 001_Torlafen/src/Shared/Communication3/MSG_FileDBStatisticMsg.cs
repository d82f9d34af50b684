/*
 * A statistics message that wraps one MSG_FileDBStatistic snapshot with record counts, queue
 * sizes, average and maximum read and write times, and cache usage figures.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_FileDBStatisticMsgPactet : MsgBase 
	{
        public static uint ClassID = 688;
        
		public MSG_FileDBStatistic S_FileDBStat;
	}

	public class MSG_FileDBStatistic : MsgBase 
	{
        public static uint ClassID = 689;
        
		public Int64	S_RecordsCount;
		public Int32	S_QueueSize;
		public Int32	S_ReadQueueSize;
		public Double	S_AvgReadTime;
		public Double	S_MaxReadTime;
		public Double	S_AvgWriteTime;
		public Double	S_MaxWriteTime;
		public Int64	S_ReadCount;
		public Int32	S_RecordsReaded;
		public Int32	S_ReeadErrorsCounr;
		public Single	S_RecordsCacheUsing;
		public Single	S_PagesCacheUsing;
		/// <summary>
		/// Set from the local clock when the object is constructed, not when it is sent.
		/// </summary>
		public DateTime S_StatisticTime = DateTime.Now;
	}
}
