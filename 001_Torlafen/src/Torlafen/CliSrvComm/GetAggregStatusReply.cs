using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///GetAggregStatusReply - Server reply packet to Big Client request for Aggregation Modules status.
	/// 
	///This packet must be sent after receiving of GetAggregStatusPacket from client. Server will check
	///packet validation (like client and user validation) and send back this packet with AggregStatusLstPacket packets.
    ///AggregStatusLstPacket must be sent in the same connection (Server and Client must wait for all packets before close a connection).
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class GetAggregStatusReply : NetPacket
	{
		#region Fields
        /// <summary>
        /// If set to true, the whole request has failed.
        /// </summary>
        public bool Error;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
        public GetAggregStatusReply()
            : base()
        {
            // This reply shares its PacketType with GetAggregStatusPacket. The Reply data type
            // distinguishes it.
            this.mType = PacketType.GetAggregStatus;
            this.mDataType = PacketDataType.Reply;
        }
		#endregion

		#region Functions
		/// <summary>
		/// Verify reply background request.
		/// </summary>
		/// <returns>Return true if request has been accepted with no error.</returns>
		public override bool RequestAccepted()
		{
			// Acceptance is the inverse of Error. Error defaults to false, so a new reply reports
			// accepted.
			return (!this.Error);
		}
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>		
		public override void Serialize(BinaryWriter wr)
		{
			// Only the header and end marker are written here.
			base.Serialize(wr);
			SerializeEnd(wr);		

		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{
		}
		#endregion
	}
}
