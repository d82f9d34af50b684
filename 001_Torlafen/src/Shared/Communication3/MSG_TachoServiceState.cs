/*
 * Tachograph service messages: a state kept as a raw int behind an ETachoServiceState property, a
 * data block with an error code, and reader info with an inserted card number. An extended state
 * lists card readers, and an extended data block adds the card number.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_TachoServiceState : MsgBase 
	{
        public static uint ClassID = 741;
        
		public Int32 S_State;

		public ETachoServiceState State
        {
            get { return (ETachoServiceState)S_State; }
            set { S_State = (int)value; }
        }
	}

	public class MSG_TachoServiceData : MsgBase 
	{
        public static uint ClassID = 743;
        
		public Byte[] S_Data;
		public Byte S_ErrorCode;
	}

	public class MSG_TachoServiceReaderInfo : MsgBase 
	{
        public static uint ClassID = 744;
        
		public UInt64 S_InsertedCardNumber;
	}

	public class MSG_TachoServiceStateEx : MsgBase 
	{
        public static uint ClassID = 745;
        
		public MsgList<MSG_TachoServiceReaderInfo> S_TachoCardReaders;
	}

	public class MSG_TachoServiceDataEx : MsgBase 
	{
        public static uint ClassID = 746;
        
		public UInt64 S_CardNumber;
		public Byte[] S_Data;
		public Byte S_ErrorCode;
	}
}
