/*
 * Describes a vehicle parameter record that can be written to and read back from a binary stream,
 * copied, and ordered by its parameter type. Ordering maps a handful of ParamTypes to fixed ranks
 * of 1000 to 1007, and GPS_Quality to -1, then compares in descending order so the highest ranks
 * come first. Two static lookups give per-type defaults: whether a type counts as binary and what
 * precision step it uses.
 */
using System;
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
	public class Parameter : ISerialize, IComparable<Parameter>
	{
		public int IdParam;
		public int IdVehicle;
		public int IdParamType;
		public bool Binary;
		public string Name = "";
		public string JM = "";
		public double Precision = 1;
		public int IdParamSubtype = -1;
		public bool Archived;
		public int IdJM = -1;
		public bool Main = true;

		/// <summary>
		/// The other's index is compared to this one's, which reverses the usual order so higher
		/// indexes sort first; for HDOP versus RPM this yields 1004.CompareTo(1007), a negative
		/// result, so HDOP sorts ahead of RPM.
		/// </summary>
		public int CompareTo(Parameter other)
		{
			return GetSortIndex(other.IdParamType).CompareTo(GetSortIndex(IdParamType));
		}

		/// <summary>
		/// Types without a case fall back to their own numeric id, so their relative order follows
		/// the id values, with GPS_Quality given -1.
		/// </summary>
		private int GetSortIndex(int idParamType)
		{
			switch ((ParamTypes)idParamType)
			{
				case ParamTypes.HDOP:
					return 1007;
				case ParamTypes.VDop:
					return 1006;
				case ParamTypes.Speedometer:
					return 1005;
				case ParamTypes.RPM:
					return 1004;
				case ParamTypes.GroundSpeed:
					return 1003;
				case ParamTypes.Cooling_liquid:
					return 1002;
				case ParamTypes.EngineTemperature:
					return 1001;
				case ParamTypes.CANVoltage:
					return 1000;
				case ParamTypes.GPS_Quality:
					return -1;
				default:
					return idParamType;
			}
		}

		/// <summary>
		/// Copies every field one by one into a new Parameter, so later changes to the copy's
		/// fields leave this instance unchanged.
		/// </summary>
		public Parameter Clone()
		{
			return new Parameter
			{
				IdParam = IdParam,
				IdVehicle = IdVehicle,
				IdParamType = IdParamType,
				Binary = Binary,
				Name = Name,
				JM = JM,
				Precision = Precision,
				IdParamSubtype = IdParamSubtype,
				Archived = Archived,
				IdJM = IdJM,
				Main = Main
			};
		}

		/// <summary>
		/// Fields are written in a fixed order that Deserialize reads back in the same sequence, so
		/// adding, removing or reordering a field on only one side breaks every stream.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(IdParam);
			bw.Write(IdVehicle);
			bw.Write(IdParamType);
			bw.Write(Binary);
			bw.Write(Name);
			bw.Write(JM);
			bw.Write(Precision);
			bw.Write(IdParamSubtype);
			bw.Write(Archived);
			bw.Write(IdJM);
			bw.Write(Main);
		}

		public void Deserialize(BinaryReader br)
		{
			IdParam = br.ReadInt32();
			IdVehicle = br.ReadInt32();
			IdParamType = br.ReadInt32();
			Binary = br.ReadBoolean();
			Name = br.ReadString();
			JM = br.ReadString();
			Precision = br.ReadDouble();
			IdParamSubtype = br.ReadInt32();
			Archived = br.ReadBoolean();
			IdJM = br.ReadInt32();
			Main = br.ReadBoolean();
		}

		/// <summary>
		/// Only these four types report true; every other type returns false.
		/// </summary>
		public static bool IsBinary(ParamTypes pType)
		{
			switch (pType)
			{
				case ParamTypes.GPS_Quality:
				case ParamTypes.Ignition:
				case ParamTypes.WorkZone:
				case ParamTypes.DoorOpened:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Any type without a case gets 0.1; for example, DiagnosticDistance returns 0.001 and
		/// Traffic_Distance returns 0.000001.
		/// </summary>
		public static double GetPrecision(ParamTypes pType)
		{
			switch (pType)
			{
				case ParamTypes.UHFWarning:
					return 0.1;
				case ParamTypes.Line:
					return 0.1;
				case ParamTypes.GPS_Quality:
					return 1;
				case ParamTypes.DoorOpened:
					return 1;
				case ParamTypes.AccidentFactor:
					return 1;
				case ParamTypes.TrafficLaw:
					return 1;
				case ParamTypes.DiagnosticDistance:
					return 0.001;
				case ParamTypes.HDT_Battery_Duration:
					return 0.1;
				case ParamTypes.CANVoltage:
					return 1;
				case ParamTypes.GroundSpeed:
					return 0.1;
				case ParamTypes.Uptime_Day:
					return 0.1;
				case ParamTypes.HDOP:
					return 1;
				case ParamTypes.RealSpeed:
					return 0.1;
				case ParamTypes.Ignition:
					return 1;
				case ParamTypes.Traffic_Distance:
					return 0.000001;
				case ParamTypes.Driver_NumberOfViolations:
					return 1;
				case ParamTypes.WorkZone:
					return 1;
				case ParamTypes.ContinuousAcceleration:
					return 0.1;
				case ParamTypes.AccelerationFactor:
					return 0.1;
				case ParamTypes.EngineTemperature:
					return 1;
				case ParamTypes.Speedometer:
					return 0.1;
				case ParamTypes.Cooling_liquid:
					return 0.1;
				case ParamTypes.VDop:
					return 1;
				case ParamTypes.RPM:
					return 0.1;
				case ParamTypes.Uptime_Month:
					return 1;
				default:
					return 0.1;
			}
		}
	}
}
