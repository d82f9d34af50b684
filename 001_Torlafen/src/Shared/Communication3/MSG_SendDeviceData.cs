/*
 * Messages for sending a binary data item to a device identified by serial number and type: a
 * request, a boolean-status reply, and an info message whose S_Sended starts true. Device type is
 * kept as a raw int behind a DeviceType property in both the request and the info message.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_SendDeviceDataRequest : MsgBase 
	{
        public static uint ClassID = 480;
        
		/// <summary>Ser. Nr.</summary>
		public UInt64 S_SerialNo;
		/// <summary>Device type.</summary>
		public Int32 S_DevType;
		/// <summary>ID of data.</summary>
		public Int32 S_DataId;
		/// <summary>Data in binary format.</summary>
		public byte[] S_DataBin;
		
		public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }
		
		public MSG_SendDeviceDataRequest() 
		{ 
			S_SerialNo = 0; 
			DevType = DeviceType.Unknown; 
			S_DataId = 0; 
			S_DataBin = null; 
		}

		/// <summary>
		/// Stores the caller's array reference as given, so later changes to that array show in the
		/// message, and null is accepted.
		/// </summary>
		public MSG_SendDeviceDataRequest(UInt64 serialNo, DeviceType devType, Int32 id, byte[] data)
		{
			S_SerialNo = serialNo;
			DevType = devType;
			S_DataId = id;
			S_DataBin = data;
		}
	}

    

	public class MSG_SendDeviceDataReply : MsgBase 
	{
        public static uint ClassID = 481;
        
		public Boolean S_Status;
	}

    

    public class MSG_SendDeviceDataInfo : MsgBase
    {
        public static uint ClassID = 482;

        public UInt64 S_SerialNo;

        public Int32 S_DevType;

        public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }

        public Int32 S_DataId;

        public Boolean S_Sended = true;
    }
}
