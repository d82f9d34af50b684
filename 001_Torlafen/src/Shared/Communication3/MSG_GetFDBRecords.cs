/*
 * Messages for reading records from a file database: a request by database, parameter, time span
 * and maximum count, and a reply and a records message that both carry an S_RequestID. MSG_DataRec
 * holds one key and data byte pair. Its decoders read from offset 0 with BitConverter in the
 * machine's byte order.
 */
using System;
using FentaTo.Communication;

namespace Shared.Communication3
{
	public class MSG_GetFDBRecordsReq : MsgBase 
	{
        public static uint ClassID = 576;
        
		public String S_DBName;
		public Int32 S_IdParameter;
		public DateTime S_Start;
		public DateTime S_Stop;
		/// <summary>Max count</summary>
		public Int16 S_Count;

		public MSG_GetFDBRecordsReq() 
		{ 
			S_DBName = "";
		}

		public MSG_GetFDBRecordsReq(string dbName, Int32 idParameter, DateTime start, DateTime stop, Int16 maxCnt)
		{
			S_DBName = dbName;
			S_IdParameter = idParameter;
			S_Start = start;
			S_Stop = stop;
			S_Count = maxCnt;
		}
	}

	public class MSG_GetFDBRecordsReply : MsgBase 
	{
        public static uint ClassID = 577;
        
		public bool S_Status;
		public Int64 S_RequestID;
	}

	public class MSG_GetFDBRecordsMsg : MsgBase 
	{
        public static uint ClassID = 578;
        
		public bool S_Error;
		public Int64 S_RequestID;
		public Int16 S_DataRecLength;
		public MsgList<MSG_DataRec> S_Records;
	}

	public class MSG_DataRec : MsgBase
	{
        public static uint ClassID = 579;

		/// <summary>
		/// These fields are readonly, so only the two-argument constructor sets them. The
		/// parameterless constructor leaves both null, and every decoder then throws.
		/// </summary>
		public readonly byte[] S_RKey;
		public readonly byte[] S_Data;

		public MSG_DataRec()
		{
		}

		public MSG_DataRec(byte[] key, byte[] data)
		{
			S_RKey = key;
			S_Data = data;
		}

        static private readonly DateTime Time2000 = new DateTime(2000, 1, 1);
		/// <summary>
		/// Обратная операция для DBRecordKey.CalcRecordKey
		/// </summary>
		public DateTime GetTime()
		{
			// Needs at least 8 key bytes. The mask keeps the low 48 bits as milliseconds after
			// Time2000, so a count of 1500 gives Time2000 plus 1.5 seconds. A count past
			// DateTime's range makes the addition throw.
			ulong mlSec = BitConverter.ToUInt64(S_RKey, 0);
			mlSec &= 0x0000FFFFFFFFFFFF;
			return Time2000 + TimeSpan.FromMilliseconds(mlSec);
		}

		public long GetLongData()
		{
			return BitConverter.ToInt64(S_Data, 0);
		}

		public float GetFloatData()
		{
			return BitConverter.ToSingle(S_Data, 0);
		}

		public bool GetBoolData()
		{
            return BitConverter.ToBoolean(S_Data, 0);
		}

		public short GetInt16Data()
		{
			return BitConverter.ToInt16(S_Data, 0);
		}

		public int GetInt32Data()
		{
			return BitConverter.ToInt32(S_Data, 0);
		}

		public byte GetByteData()
		{
			return S_Data[0];
		}

		public double GetDoubleData()
		{
			return BitConverter.ToDouble(S_Data, 0);
		}

		/// <summary>
		/// Expects at least 16 data bytes: latitude as a double at offset 0 and longitude at offset
		/// 8.
		/// </summary>
		public void GetLocationData(out double latitude, out double longiude)
		{
			latitude = BitConverter.ToDouble(S_Data, 0);
			longiude = BitConverter.ToDouble(S_Data, 8);
		}
	}
}
