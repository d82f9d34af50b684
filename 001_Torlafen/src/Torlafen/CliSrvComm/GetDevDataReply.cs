using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///GetDevDataReply - Server reply packet to Big Client request for Records/Frames Download.
	/// 
	///This packet must be sent after receiving of GetDevDataPacket from client. Server will check
	///packet validation (like client and user validation) and send back this packet with DeviceFrames packets.
	///DeviceFrames must be sent in the same connection (Server and Client must wait for all packets before close a connection).
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class GetDevDataReply : NetPacket
	{
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
        public GetDevDataReply()
            : base()
        {
            // The reply uses the same PacketType as GetDevDataPacket. The Reply data type marks it
            // as the server's answer.
            this.mType = PacketType.GetDevData;
            this.mDataType = PacketDataType.Reply;
        }
		#endregion

		#region Functions
		/// <summary>
		/// Check reply packet.
		/// </summary>
		/// <returns>Allways true.</returns>
		public override bool RequestAccepted()
		{
			// This reply has no failure field, so acceptance is unconditional.
			return true;
		}
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>		
		public override void Serialize(BinaryWriter wr)
		{
			// The payload is empty. mDataLength is left at whatever the base sets, and only the
			// header and end marker go out.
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
