using System;
using System.Collections.Generic;
using System.IO;
using Torlafen.DataTypes;


namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///AggregStatusLstPacket - Packet contains Aggregation Modules Status list.
	/// 
	///This packet is sent after GetAggregStatusReply sent successfully by Server.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" diagrams.
    ///</summary>
	[Serializable]
	public class AggregStatusLstPacket : NetPacket
	{
		#region Fields

        /// <summary>
        /// List of AggregObjStatus.
        /// </summary>
        public List<AggregObjSatus> AggList;

		#endregion
		#region Constructor
		/// <summary>
		/// Constructor.		
		/// </summary>
        public AggregStatusLstPacket()
            : base()
        {            
            // This is sent as a Message after a successful GetAggregStatusReply, not as the reply
            // itself.
            this.mType = PacketType.AggregStatusLst;
			this.mDataType = PacketDataType.Message;
		}
		#endregion

		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>
		public override void Serialize(BinaryWriter wr)
		{
			// The payload starts with 4 bytes for the item count, then adds each item's size.
			this.mDataLength = 4;

			if(AggList != null)
			{
				foreach(AggregObjSatus a in AggList)
					this.mDataLength += a.GetSerializeDataLength();
			}
			
			// The header must follow the length sum, because base.Serialize writes mDataLength.
			base.Serialize(wr);

			if(AggList != null)
			{
				wr.Write(AggList.Count);
                foreach (AggregObjSatus a in AggList)
                    a.Serialize(wr);
			}
			else wr.Write((Int32)0);

			SerializeEnd(wr);		
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{

            // The list is always created, so a count of 0 yields an empty list, never null.
            this.AggList = new List<AggregObjSatus>();
			Int32 i = rd.ReadInt32();
			// A count of zero or less reads no items.
			while(i-- > 0)
			{		
                AggregObjSatus dds = new AggregObjSatus();
				dds.DeSerialize(rd);
				this.AggList.Add(dds);
			}
		}
		#endregion
	}
}
