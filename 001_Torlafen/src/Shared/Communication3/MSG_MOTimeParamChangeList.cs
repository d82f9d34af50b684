/*
 * A list packet of timestamped parameter values, where each MSG_TimeParamData keeps its value in
 * the slot its ParamType selects: S_BParam for boolean types, S_LParam for integer types,
 * S_DParam1 for scalar measurements, and S_DParam1 with S_DParam2 for Location. SetParam fills the
 * slot and GetParam reads it back. The copy constructor and GetParamData convert to and from
 * MSG_ParamData, field for field, without the time.
 */
using System;
using FentaTo.Communication;
using Torlafen.DataTypes;

namespace Shared.Communication3
{
	public class MSG_MOTimeParamChangeListMsgPacket : MsgBase
	{
        public static uint ClassID = 464;
        
		public MsgList<MSG_TimeParamData> S_MOTimeParamData;
	}

	public class MSG_TimeParamData : MsgBase 
	{
        public static uint ClassID = 465;
        
		public DateTime S_Time;

		public Int32 S_ParamID;

		public Int32 S_ParamType;

		public Boolean S_BParam;
		public Int64 S_LParam;
		public Double S_DParam1;
		public Double S_DParam2;

        public ParamTypes ParamType
        {
            get{ return (ParamTypes)S_ParamType; }
            set{ S_ParamType = (int)value; }
        }

		public MSG_TimeParamData() 
		{ 
			// Starts as ParamTypes.None, which no case handles, so GetParam returns null until
			// SetParam is called.
			S_ParamID = 0; ParamType = ParamTypes.None;
		}

		public MSG_TimeParamData(MSG_ParamData pd, DateTime time)
		{
			S_Time = time;
			S_ParamID = pd.S_ParamID;
			S_ParamType = pd.S_ParamType;
			S_BParam = pd.S_BParam;
			S_LParam = pd.S_LParam;
			S_DParam1 = pd.S_DParam1;
			S_DParam2 = pd.S_DParam2;
		}

		/// <summary>
		/// Each value is unboxed with an exact cast, so the boxed type must match. For example,
		/// SetParam(7, ParamTypes.Digital, 3) throws InvalidCastException because 3 is an int,
		/// while 3L works. Location needs two doubles, and a missing argument throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void SetParam(Int32 id, ParamTypes type, params object[] args)
		{
			// The ID and type are stored before the switch, so an unhandled type still updates
			// them and leaves every value slot unchanged. Slots the chosen case does not touch
			// keep whatever they held before.
			S_ParamID = id; ParamType = type;

			switch (ParamType)
			{
				case ParamTypes.Binary:
				case ParamTypes.Ignition: 
				case ParamTypes.MoveBinary: 
				case ParamTypes.Crash: 
					S_BParam = (Boolean)args[0]; break;
				case ParamTypes.Digital: 
				case ParamTypes.VisibleSatellites: 
				case ParamTypes.GSMLevel: 
				case ParamTypes.RFID: 
					S_LParam = (Int64)args[0]; break;
				case ParamTypes.Fuel: 
				case ParamTypes.Speed: 
				case ParamTypes.EngineSpeed: 
				case ParamTypes.Temperature: 
				case ParamTypes.Voltage: 
				case ParamTypes.Analog: 
				case ParamTypes.Pressure: 
                case ParamTypes.Humidity:
				case ParamTypes.ElectricCurrent: 
				case ParamTypes.Distance: 
				case ParamTypes.Move: 
				case ParamTypes.Direction: 
				case ParamTypes.Acceleration:	
				case ParamTypes.FuelUsage:
                case ParamTypes.WorkTime:
					S_DParam1 = (Double)args[0]; break;
				case ParamTypes.Location: 
					S_DParam1 = (Double)args[0];
					S_DParam2 = (Double)args[1]; break;
				default: break;
			}
		}

		public object GetParam()
		{
			// These case groups must match SetParam's. A type added to one switch but not the
			// other breaks the round trip.
			switch (ParamType)
			{
				case ParamTypes.Binary: 
				case ParamTypes.Ignition: 
				case ParamTypes.MoveBinary: 
				case ParamTypes.Crash: 
					return S_BParam;
				case ParamTypes.Digital: 
				case ParamTypes.VisibleSatellites: 
				case ParamTypes.GSMLevel: 
				case ParamTypes.RFID: 
					return S_LParam;
				case ParamTypes.Fuel: 
				case ParamTypes.Speed: 
				case ParamTypes.EngineSpeed: 
				case ParamTypes.Temperature: 
				case ParamTypes.Voltage: 
				case ParamTypes.Analog: 
				case ParamTypes.Pressure: 
                case ParamTypes.Humidity:
				case ParamTypes.ElectricCurrent: 
				case ParamTypes.Distance: 
				case ParamTypes.Move: 
				case ParamTypes.Direction: 
				case ParamTypes.Acceleration:	
				case ParamTypes.FuelUsage:
                case ParamTypes.WorkTime:
					return S_DParam1;
				case ParamTypes.Location: 
					return new double[] { S_DParam1, S_DParam2 };
					
				default:
					return null;
			}
		}

		public MSG_ParamData GetParamData()
		{
			return new MSG_ParamData
				{
					S_BParam = S_BParam,
					S_DParam1 = S_DParam1,
					S_DParam2 = S_DParam2,
					S_LParam = S_LParam,
					S_ParamID = S_ParamID,
					S_ParamType = S_ParamType,
				};
		}
	}
}
