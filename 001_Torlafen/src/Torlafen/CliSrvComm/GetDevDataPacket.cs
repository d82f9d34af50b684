using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
	///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
	///<summary>
	///GetDevDataPacket - Big Client to Server Request packet.
	/// 
	///This packet hold filter for data that have to send to Client. More information
	///about DevDataFilter check description for this class. Send this packet as a request for Records/Frames Download service.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" diagram.
	///</summary>
	[Serializable]
	public class GetDevDataPacket :NetPacket
	{
		#region Fields
		/// <summary>
		/// Request for download.
		/// </summary>
		public DevDataFilter Filter;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public GetDevDataPacket()
			:base()
		{
            // This packet shares its PacketType with GetDevDataReply. Only the Request data type
            // tells the two apart on the wire.
            this.mType = PacketType.GetDevData;
            this.mDataType = PacketDataType.Request;

			// The filter is never null after construction, so Serialize can call into it without a
			// null check.
			Filter = new DevDataFilter();
		}
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>
		public override void Serialize(BinaryWriter wr)
		{
			// Set the payload length before base.Serialize, because the base header is written
			// from mDataLength. Setting it afterwards would send a stale length.
			mDataLength = Filter.GetSerializeDataLength();			
			base.Serialize(wr);
			
			Filter.Serialize(wr);
			SerializeEnd(wr);		
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryWrite object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{			
			// Only the filter body is read here. Fields must be read in the exact order
			// DevDataFilter.Serialize writes them.
			Filter.DeSerialize(rd);			
		}
		#endregion

	}
}
