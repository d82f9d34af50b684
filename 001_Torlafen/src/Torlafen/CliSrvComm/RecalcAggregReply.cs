using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///RecalcAggregReply - Server reply packet on recalc Event Aggregation module command.
	/// 
	///Accepted field define acceptation of the serevr command order for given aggregation module.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class RecalcAggregReply : NetPacket
	{
		#region Fields
		/// <summary>
		/// Accepted info.
		/// </summary>
		public bool Accepted;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public RecalcAggregReply()
			:base()
		{
			this.mType = PacketType.RecalcAggreg;
			this.mDataType = PacketDataType.Reply;
			// The default is true, so the server must clear it explicitly to refuse.
			this.Accepted = true;
		}
		#endregion

		#region Functions
		/// <summary>
		/// Check reply.
		/// </summary>
		/// <returns>True if command has been accepted.</returns>
		public override bool RequestAccepted()
		{
			return this.Accepted;
		}
		#endregion
		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>
		public override void Serialize(BinaryWriter wr)
		{
			// The payload is the single bool byte written below.
			this.mDataLength = 1;
			
			base.Serialize(wr);

			wr.Write(this.Accepted);

			SerializeEnd(wr);
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{
			Accepted = rd.ReadBoolean();
		}
		#endregion
	}
}
