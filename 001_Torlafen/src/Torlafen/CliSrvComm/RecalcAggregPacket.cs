using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
    ///This packet must be sent to the server when user would like recalculate particular aggregator (helper base).
    /// 
	///This is client to server packet. This packet must be sent after receiving of
    ///GetAggregStatusPacket reply from server. Server will check packet validation (like agregation object exist,
    ///user validation) and send back the RecalcAggregReply packet.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class RecalcAggregPacket : NetPacket
	{
		#region Fields
        /// <summary>
        /// Base name.
        /// </summary>
        public string BaseName;
		/// <summary>
		/// ID for Aggregation module.
		/// </summary>
		public Int32 AggregID;
		/// <summary>
		/// Type of Aggregation Module (EA, FA, an so on)
		/// </summary>
		public AggregationModules AggregType;
		/// <summary>
		/// Value of date from when data to recalculate.
		/// </summary>
		public DateTime RecalcDate;
		/// <summary>
        ///  Section ID  of user that have to recalculates EventHelpTbl.
		/// </summary>
		public Int32 IdDBUser;
		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public RecalcAggregPacket()
			:base()
		{
			// RecalcAggregReply answers this request with the same PacketType.
			this.mType = PacketType.RecalcAggreg;
			this.mDataType = PacketDataType.Request;

            this.BaseName = "";
			this.AggregID = 0;
			this.IdDBUser = 0;
			this.AggregType = AggregationModules.Unknown;
			// RecalcDate defaults to the current time when not set.
			this.RecalcDate = System.DateTime.Now;
		}
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>
		public override void Serialize(BinaryWriter wr)
		{
			// The length is 24 plus the BaseName length. The fixed fields take 4 + 4 + 8 + 4 = 20
			// bytes of that. With BaseName "Base1" the result is 29.
			this.mDataLength = 24 + this.BaseName.Length;

			base.Serialize(wr);

            // The field order must match DeSerialize: BaseName, AggregID, AggregType, RecalcDate,
            // IdDBUser.
            NetPacket.SerializeString(wr, BaseName);
			wr.Write(this.AggregID);
			wr.Write((Int32)this.AggregType);
			wr.Write(this.RecalcDate.Ticks);
			wr.Write(this.IdDBUser);

			SerializeEnd(wr);
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{
            BaseName = NetPacket.DeserializeString(rd);
			AggregID = rd.ReadInt32();
			AggregType = (AggregationModules)rd.ReadInt32();
			// Only ticks travel, so the Kind of RecalcDate is lost.
			Int64 a = rd.ReadInt64();
			RecalcDate = new DateTime(a);
			IdDBUser = rd.ReadInt32();
		}
		#endregion
	}
}
