/*
 * Carries one device's raw data block, tagged with its device type and serial number. Serialize
 * writes these fields after the NetPacket header and closes with SerializeEnd, and DeSerialize
 * reads them back in the same order.
 */
using System;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.CliSrvComm
{	/* przesłanie danych urządzenia */
	[Serializable]
	public class DeviceDataPacket : NetPacket
	{		
		public DeviceType DevType;
		public UInt64 SerialNr;
		public Byte[] DeviceData;
//________________________________________________________________________________________________________
		public DeviceDataPacket() : base()
		{
			mType = PacketType.DeviceData;
			mDataType = PacketDataType.Message;
			DeviceData = null;
			DevType = DeviceType.Unknown;
			SerialNr = UInt64.MaxValue;
		}
//________________________________________________________________________________________________________
		public override void Serialize(System.IO.BinaryWriter wr)
		{
			// Payload length is 4 for the type, 8 for the serial and 4 for the byte count, plus
			// the data. For example, 10 data bytes give 26, and null data counts as 0.
			mDataLength = 16 + ((DeviceData == null)
				? (0) : (DeviceData.Length));
			base.Serialize(wr);
			wr.Write((int)DevType);
			wr.Write(SerialNr);
			wr.Write((DeviceData == null)
				? (0) : (DeviceData.Length));
			if(DeviceData != null) wr.Write(DeviceData);
			SerializeEnd(wr);
		}
//________________________________________________________________________________________________________
		public override void DeSerialize(System.IO.BinaryReader rd)
		{
			DevType = (DeviceType)rd.ReadInt32();
			SerialNr = rd.ReadUInt64();
			int n = rd.ReadInt32();
			// A count of zero or less leaves DeviceData as it was, which is null for a new packet.
			if( n > 0 )
			{
				using(MemoryStream ms = new MemoryStream())
				{
					int left = n;
					while(left > 0)
					{
						byte[] chunk = rd.ReadBytes(Math.Min(left, 4096));
						// ReadBytes returns an empty array at end of stream, so a short stream
						// ends the loop and DeviceData keeps fewer than n bytes.
						if(chunk.Length == 0) break;
						ms.Write(chunk, 0, chunk.Length);
						left -= chunk.Length;
					}
					DeviceData = ms.ToArray();
				}
			}
		}
	}
}
