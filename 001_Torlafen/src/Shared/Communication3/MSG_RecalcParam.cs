/*
 * A parameter recalculation request over a time span for one parameter, device type, serial and
 * database, and a reply whose status starts true.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_RecalcParamRequest : MsgBase 
	{
        public static uint ClassID = 496;
        
		public DateTime	S_Begin;
		public DateTime S_End;
		public Int32	S_DevType;
		public Int32 S_IdParam;
		public String S_DevSerialNo;
		public String S_DBName;

        public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }

		public MSG_RecalcParamRequest() 
		{ 
			// Leaves S_Begin and S_End at DateTime.MinValue. It sets the device type through the
			// property, so S_DevType gets Unknown's int, and sets both strings to empty rather
			// than null.
			S_IdParam = 0; DevType = Torlafen.DataTypes.DeviceType.Unknown; S_DevSerialNo = "";  S_DBName = ""; 
		}

		public MSG_RecalcParamRequest(DateTime begin, DateTime end, int idParam, DeviceType devType, string serial, string baseName)
		{
			S_Begin = begin;
			S_End = end;
			S_IdParam = idParam;
			DevType = devType;
			S_DevSerialNo = serial;
			S_DBName = baseName;
		}
	}

	public class MSG_RecalcParamReply : MsgBase 
	{
        public static uint ClassID = 497;
        
		public Boolean S_Status = true;
	}
}
