using System;
using System.IO;

namespace Torlafen.CliSrvComm
{
    ///<summary>
    ///AggregObjSatus - Class hold single aggregation module status.
    ///This packet is used by AggregStatusLstPacket selected (typically) by
    ///GetAggregStatusPacket request packet.
    ///</summary>
	[Serializable]
	public class AggregObjSatus
	{
		#region Fields
        /// <summary>
        /// Base name corespondent with Event Aggregation module.
        /// </summary>
        public string BaseName;
		/// <summary>
		/// ID for Event Aggregation module.
		/// </summary>
		public Int32 AggregID;
		/// <summary>
		/// Section id in MeasureObject table.
		/// </summary>
		public Int32 IdMeasureObject;
		/// <summary>
		/// Section id in Parameter table.
		/// </summary>
		public Int32 IdParameter;
		/// <summary>
		/// Type of Aggregation module (EA, FA, etc.)
		/// </summary>
		public AggregationModules AggregType;
        /// <summary>
        /// Status start.
        /// </summary>
        public DateTime StartTime;        
        /// <summary>
        /// If null = module is running, if DateTime contains valid
        /// value = DateTime archive status.
        /// </summary>
        public DateTime? StopTime;        
        /// <summary>
        /// Last agregation time, null means never aggregated.
        /// </summary>
        public DateTime? LastRecordTime;
        /// <summary>
        /// Current agregation count.
        /// </summary>
        public Int32 AggCount;
        /// <summary>
        /// true if agregation process is off (archived without error), false if error.
        /// </summary>
        public bool Off;
		#endregion  

		/// <summary>
		/// StopTime and LastRecordTime start as null, meaning running and never aggregated.
		/// </summary>
		public AggregObjSatus()
		{
			BaseName="";
			AggregID=0;
			AggregType = AggregationModules.Unknown;
			IdMeasureObject=0;
			IdParameter=0;
			StartTime = DateTime.MinValue;
            StopTime = null;
            LastRecordTime = null;
            AggCount = 0;
            Off = false;
		}
		#region Serialization Functions
		/// <summary>
		/// Serialize packet to stream.
		/// </summary>
		/// <param name="wr">BinaryWrite object assossiated with the stream.</param>		
		internal void Serialize(BinaryWriter wr)
		{
			// The field order here must match DeSerialize exactly, since no field tags are
			// written.
			NetPacket.SerializeString(wr, BaseName);
			wr.Write(AggregID);
			wr.Write(IdMeasureObject);
			wr.Write(IdParameter);
			wr.Write((Int32)AggregType);
			wr.Write(StartTime.Ticks);
            // A null time is written as 0 ticks. On read, 0 becomes null again, so a real
            // DateTime.MinValue cannot survive a round trip and comes back as null.
            Int64 del = (StopTime.HasValue ? StopTime.Value.Ticks : 0);
            wr.Write(del);
            del = (LastRecordTime.HasValue ? LastRecordTime.Value.Ticks : 0);
            wr.Write(del);
            wr.Write(AggCount);
            wr.Write(Off);
		}

		/// <summary>
		/// DeSerialize packet from stream.
		/// </summary>
		/// <param name="rd">BinaryReader object assossiated with the stream.</param>
		internal void DeSerialize(BinaryReader rd)
		{
			BaseName = NetPacket.DeserializeString(rd);
			AggregID = rd.ReadInt32();
			IdMeasureObject = rd.ReadInt32();
			IdParameter = rd.ReadInt32();
			AggregType = (AggregationModules)rd.ReadInt32();
			Int64 del = rd.ReadInt64();
			StartTime = new DateTime(del);
            del = rd.ReadInt64();
            // Nullable fields are left untouched on a zero value. They stay null only because the
            // constructor set them so.
            if(del != 0)
                StopTime = new DateTime(del);

            del = rd.ReadInt64();
            if (del != 0)
                LastRecordTime = new DateTime(del);

            AggCount = rd.ReadInt32();
            Off = rd.ReadBoolean();
		}

		/// <summary>
		/// Gets the size of serialized object.
		/// </summary>
		/// <returns>Lenght of serialized object.</returns>
		internal Int32 GetSerializeDataLength()
		{
                                                                            // 4 + 5*sizeof(Int32)+3*sizeof(Int64)+1*sizeof(Bool) = 49
			return (4 + (5 * 4) + (3 * 8) + (1) + (this.BaseName.Length));
		}
		#endregion

	}
}
