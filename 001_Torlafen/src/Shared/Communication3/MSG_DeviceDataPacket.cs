/*
 * Carries raw device bytes tagged with a device type, kept as a raw int behind a DeviceType
 * property, and a serial number.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_DeviceDataPacket : MsgBase 
	{
        public static uint ClassID = 624;
        
		public Int32 S_DevType;

		public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }

		public byte[] S_DeviceData;
		/// <summary>
		/// Starts as UInt64.MaxValue, with all bits set, rather than zero.
		/// </summary>
		public UInt64 S_SerialNr = 0xffffffffffffffff;
	}
}
