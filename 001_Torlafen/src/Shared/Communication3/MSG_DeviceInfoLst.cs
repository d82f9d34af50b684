/*
 * Device-info listing messages: an empty request and reply, a packet holding a list of
 * MSG_DeviceInfo entries, and the entry type itself. Each entry stores its device type, state and
 * last-error cause as raw ints behind typed properties. Its connection, error, receiving, record
 * and alarm timestamps default to DateTime.MinValue.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_DeviceInfoLstReq : MsgBase 
	{
        public static uint ClassID = 592;
	}

	public class MSG_DeviceInfoLstRep : MsgBase 
	{
        public static uint ClassID = 593;
	}

	public class MSG_DeviceInfoLstPacket : MsgBase 
	{
        public static uint ClassID = 594;
        
		public MsgList<MSG_DeviceInfo> S_DevList;
	}

	public class MSG_DeviceInfo : MsgBase 
	{
        public static uint ClassID = 595;
        
		public enum DevState
		{
			Unknown = 0,    // неизвестно
			Online = 1,     // работает
			DisableOnline = 2,     // работает но откючен
			DisableOffline = 3,     // не работает и отключен
			Offline = 4,     // не работает
		}

		public Int32 S_DevType;

		public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }

		public Int32 S_Status;

		/// <summary>
		/// Casts S_Status to the nested DevState enum. Values 0 to 4 map to named states, and any
		/// other int reads back as an unnamed DevState without error.
		/// </summary>
		public DevState Status
        {
            get { return (DevState)S_Status; }
            set { S_Status = (int)value; }
        }

		/// <summary>Ser N of device</summary>
		public UInt64 S_SerialNumber;
		/// <summary>Имя базы</summary>
		public String S_DBName = "";
		public DateTime S_ConnectedTime = DateTime.MinValue;
		public DateTime S_DisconnectedTime = DateTime.MinValue;
		public DateTime S_LastErrorTime = DateTime.MinValue;
		public Int32 S_LastErrorCause;

		public DevErrorCause LastErrorCause
        {
            get { return (DevErrorCause)S_LastErrorCause; }
            set { S_LastErrorCause = (int)value; }
        }

		/// <summary>
		/// Defaults to an empty string rather than null, like S_DBName above.
		/// </summary>
		public String S_ErrorMsg = "";
		public DateTime S_LastReceivingTime = DateTime.MinValue;
		public DateTime S_LastRecordTime = DateTime.MinValue;

		public DateTime S_LastAlarmsTime = DateTime.MinValue;
		public Int32 S_LastRecordType;
		public Int64 S_Alarms;
		public Int64 S_RemoteAddr;
		public Int32 S_RemotePort;
	}
}
