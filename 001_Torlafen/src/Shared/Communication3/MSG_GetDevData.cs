/*
 * Device-data messages built around MSG_DevDataFilter: the request packet creates a filter up
 * front, and the frames packet pairs returned bytes with a filter. The filter overrides both
 * Equals and GetHashCode, so instances compare by value and can serve as dictionary keys.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
    #region Messages

	public class MSG_GetDevDataPacket : MsgBase 
	{
        public static uint ClassID = 640;
        
		/// <summary>
		/// Created here, so a new request never has a null filter. MSG_DeviceFramesPacket.S_Filter
		/// has no initializer and starts null.
		/// </summary>
		public MSG_DevDataFilter S_Filter = new MSG_DevDataFilter();
	}

	public class MSG_GetDevDataReply : MsgBase 
	{
        public static uint ClassID = 641;
    }

	public class MSG_DeviceFramesPacket : MsgBase 
	{
        public static uint ClassID = 642;
        
		public byte[] S_Data;
		public MSG_DevDataFilter S_Filter;
	}

    #endregion

    #region Classes 

    public class MSG_DevDataFilter : MsgBase
	{
        public static uint ClassID = 643;
   
		public enum FilterBy { ByFrame, ByRecord }

		public Int32 S_FilterType;

		public FilterBy FilterType
        {
            get { return (FilterBy)S_FilterType; }
            set { S_FilterType = (int)value; }
        }

		public String S_SerialNo = "";
		public Int32 S_DevType;

		public DeviceType DevType
        {
            get { return (DeviceType)S_DevType; }
            set { S_DevType = (int)value; }
        }

		public DateTime S_BeginTime;
		/// <summary>
		/// Each range end reads the local clock separately when the object is constructed, so the
		/// two defaults can differ by a few ticks.
		/// </summary>
		public DateTime S_RangeFrom = DateTime.Now;
		public DateTime S_RangeTo = DateTime.Now;

		/// <summary>
		/// Compares filter type, serial, device type and range. S_BeginTime is not compared. Null or
		/// an object of another type returns false. GetHashCode uses the same fields.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is MSG_DevDataFilter))
				return false;
			MSG_DevDataFilter objCast = (MSG_DevDataFilter)obj;

			if (this.S_FilterType != objCast.S_FilterType)
				return false;
			if (this.S_SerialNo != objCast.S_SerialNo)
				return false;
			if (this.DevType != objCast.DevType)
				return false;
			if (this.S_RangeFrom != objCast.S_RangeFrom)
				return false;
			if (this.S_RangeTo != objCast.S_RangeTo)
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// XORs the hashes of exactly the fields Equals compares and treats a null serial as 0,
			// so any two equal filters hash alike.
			return S_FilterType.GetHashCode() ^ (S_SerialNo == null ? 0 : S_SerialNo.GetHashCode()) ^ DevType.GetHashCode() ^ S_RangeFrom.GetHashCode() ^ S_RangeTo.GetHashCode();
		}
	}
    #endregion
}
