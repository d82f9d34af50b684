using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///GetAggregStatusPacket - Big Client to Server Request packet.
	/// 
	///Send this packet as a request for status information about all aggregation modules.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" diagram.
    ///</summary>
	[Serializable]
	public class GetAggregStatusPacket : NetPacket
	{
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
        public GetAggregStatusPacket()
            : base()
        {
            // The request carries no body. The server answers with GetAggregStatusReply, then
            // AggregStatusLstPacket packets.
            this.mType = PacketType.GetAggregStatus;
            this.mDataType = PacketDataType.Request;
        }
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>
		public override void Serialize(BinaryWriter wr)
		{
			// Only the header and end marker are written. The request is identified by its type
			// alone.
			base.Serialize(wr);
			SerializeEnd(wr);		
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryWrite object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{			
		}
		#endregion

	}
}
