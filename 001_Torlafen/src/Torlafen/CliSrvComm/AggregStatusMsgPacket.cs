using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///Type of Big Client packet. Please, take look on "CliSrvComm" diagram for more information about Client/Server protocol.
    ///<summary>
	///AggregStatusMsgPacket - Packet contains Aggregation Modules Status.
	/// 
	///This packet is sent by Server as a message when aggregation module changed it's status (typically to archive).
    ///Packet contain only one Event Aggregation Modules status.
	/// 
	///More information about protocol packet you will find on "Packet sender/receiver - C# class" and "Protocol packet Server and Big client" diagrams.
    ///</summary>
	[Serializable]
	public class AggregStatusMsgPacket : NetPacket
	{				
		#region Fields
        /// <summary>
        /// Status of event aggregation module.
        /// </summary>
        public AggregObjSatus AggregStatus;
		#endregion  

		#region Constructor		
		/// <summary>
		/// Constructor.		
		/// </summary>
		public AggregStatusMsgPacket()
			:base()
		{            
            // This is pushed by the server on a status change. It is not an answer to a request.
            this.mType = PacketType.AggregStatusMsg;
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
			// AggregStatus must be set before sending. The payload is exactly one serialized
			// status, so its size is the whole length.
			this.mDataLength = (AggregStatus.GetSerializeDataLength());

			base.Serialize(wr);

			AggregStatus.Serialize(wr);			

			SerializeEnd(wr);		
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		public override void DeSerialize(BinaryReader rd)
		{
			// A fresh object is made for each read, so nullable times left unset stay null.
			AggregStatus = new AggregObjSatus();
			AggregStatus.DeSerialize(rd);
		}
		#endregion

	}
}
