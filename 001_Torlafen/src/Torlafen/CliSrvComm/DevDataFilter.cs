using System;
using System.Text;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.CliSrvComm
{
    /// <summary>
    /// DevDataFilter - Class hold data filter used for data download from
    /// the server.
	/// </summary>
	[Serializable]
	public class DevDataFilter
	{
		#region Types

		/// <summary>
		/// Type of additional filter operation.
		/// ByFrame = Send all records to all frames that match other filter properties.
		/// ByRecord = Send all frames that holds records match other filter property.
		/// </summary>
		public enum FilterBy
		{
			/// <summary>
			/// ByFrame = Send all records to all frames that match other filter properties.
			/// </summary>
			ByFrame,

			/// <summary>
			/// ByRecord = Send all frames that holds records match other filter property.
			/// </summary>
			ByRecord
		};

		#endregion
		#region Fields
		/// <summary>
		/// Empty string means no filter.
		/// </summary>
		public string SerialNo;
		/// <summary>
		/// Setup additional filter operation.
		/// <br/>ByFrame = Send all records to all frames that match other filter properties.
		/// <br/>ByRecord = Send all frames that holds records match other filter property.
		/// </summary>
		public FilterBy FilterType;
		/// <summary>
		/// If set to DeviceType.Unknown filter is disabled.
		/// </summary>
		public DeviceType DevType;
		/// <summary>
		///  Period of time for which criteria is included.
		/// </summary>
		public DateTime RangeFrom, RangeTo;

		/// <summary>
		/// Starting time for filtered data (used at server to send data).
		/// </summary>
		public DateTime BeginTime;

        #endregion
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public DevDataFilter()
		{
			// An empty SerialNo and DeviceType.Unknown both mean that criterion is not filtered.
			SerialNo = "";
			FilterType = FilterBy.ByFrame;
			DevType = DeviceType.Unknown;
			// Both range ends start at the same current time. Callers must set RangeFrom and
			// RangeTo themselves for a useful period.
			RangeFrom = DateTime.Now;
			RangeTo = DateTime.Now;
        }
        #endregion

        /// <summary>
        /// Override Equlas for copare operation.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>'true' if this and obj is equlas - otherwice 'false'</returns>
		public override bool Equals(Object obj)
		{
			if(!(obj is DevDataFilter))
				return false;

			DevDataFilter f = (DevDataFilter)obj;

			if(this.FilterType != f.FilterType)
				return false;
			if(this.SerialNo != f.SerialNo)
				return false;
			if(this.DevType != f.DevType)
				return false;
			if(this.RangeFrom != f.RangeFrom)
				return false;
			if(this.RangeTo != f.RangeTo)
				return false;
			return true;

		}

        /// <summary>
        /// Returns a hash code for a current instance of a Filter object.
        /// </summary>
        /// <returns>Hash code of current command.</returns>
		public override int GetHashCode()
		{
			return FilterType.GetHashCode() ^ (SerialNo == null ? 0 : SerialNo.GetHashCode()) ^ DevType.GetHashCode() ^ RangeFrom.GetHashCode() ^ RangeTo.GetHashCode();
		}

		#region Serialization Functions
		/// <summary>
		/// Seriazlize filter object.
		/// </summary>
		/// <param name="wr">BinaryWriter associated with destionation.</param>
		internal void Serialize(BinaryWriter wr)
		{
			// The wire order is SerialNo, FilterType, DevType, RangeFrom, RangeTo. DeSerialize
			// reads the same order, so the two must change together.
			NetPacket.SerializeString(wr, SerialNo);
			wr.Write((Int32)FilterType);
			wr.Write((Int32)DevType);
			// Only Ticks are written, not DateTime.Kind. Values read back through new
			// DateTime(ticks) have Kind Unspecified.
			wr.Write(RangeFrom.Ticks);
			wr.Write(RangeTo.Ticks);
		}

		/// <summary>
		/// DeSeriazlize filter object.
		/// </summary>
		/// <param name="rd">BinaryReader associated with source.</param>
		internal void DeSerialize(BinaryReader rd)
		{
			// The enum values are cast from raw Int32 without a range check. Unknown numbers come
			// through as undefined enum values.
			SerialNo = NetPacket.DeserializeString(rd);
			FilterType =(FilterBy)rd.ReadInt32();
			DevType = (DeviceType)rd.ReadInt32();
			Int64 tt = rd.ReadInt64();
			RangeFrom = new DateTime(tt);
			tt = rd.ReadInt64();
			RangeTo = new DateTime(tt);
		}

		/// <summary>
		/// Calculate number of bytes to store serialized DevDataFilter object..
		/// </summary>
		/// <returns>Lenght of serialized object.</returns>
		internal Int32 GetSerializeDataLength()
		{
			// The size is counted in ASCII bytes of SerialNo. For "AB12" the result is 28 + 4 =
			// 32.
			byte[] s = Encoding.ASCII.GetBytes(SerialNo);

			// 2 sizeof(Int32) + 2 sizeof(Int64) + serlen o SerialNo
			return (28 + s.Length); 
		
		}
		#endregion
	}
}
