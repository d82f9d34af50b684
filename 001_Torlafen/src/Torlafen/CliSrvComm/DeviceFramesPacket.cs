using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///DeviceFramesPacket - Packet hold device frames/records. This packet is sent
	///by Server to client as a reply for GetDevDataPacket packet.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class DeviceFramesPacket : NetPacket
	{
		//Deklaracja pól
		public byte[] Data;
		public DevDataFilter Filter;

		/// <summary>
		/// Constructor.
		/// </summary>
		public DeviceFramesPacket()
			:base()
		{
            // This packet is a Message, not a Reply. It follows GetDevDataReply on the same
            // connection.
            this.mType = PacketType.DeviceFrames;
			this.mDataType = PacketDataType.Message;

			Data = null;
            Filter = null;
		}
	

		public override void Serialize(BinaryWriter wr)
		{
			// The length is 4 for the Data count, plus the filter, plus the Data bytes. A 32-byte
			// filter with 100 data bytes gives 4 + 32 + 100 = 136. Filter and Data must both be
			// set before sending.
			mDataLength = (4 + (Filter.GetSerializeDataLength()) + (Data.Length));
			
			base.Serialize(wr);
			
			Filter.Serialize(wr);
			// The count is written even when it is zero, so the reader knows whether any bytes
			// follow.
			wr.Write(Data.Length);
			
			if(Data.Length > 0)
				wr.Write(Data);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			
			this.Filter = new DevDataFilter();
			this.Filter.DeSerialize(rd);

			Int32 ileDat = rd.ReadInt32();
			
			// When the count is zero or negative, nothing is read and Data stays as it was (null
			// on a new packet).
			if(ileDat > 0)
				this.Data = rd.ReadBytes(ileDat);
		}
		


	}
}
