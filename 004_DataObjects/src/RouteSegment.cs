/*
 * Holds one trip segment of a vehicle as public fields: identifiers, times, distance, speeds,
 * fuel, driver, addresses, coordinates and driving-style counters. It converts the segment to and
 * from a fixed binary layout. Serialize and Deserialize must keep the same field order and types,
 * because the stream carries no field names, only length prefixes on strings. Clone gives a
 * separate copy for editing. LocStartCorrect and LocStopCorrect report whether coordinates hold
 * real values rather than the default 361.
 */
using System;
using System.IO;

using Torlafen.DataTypes;

namespace DataObjects
{
    public class RouteSegment : ISerialize
	{
		public int IdSegment;
		public int IdVehicle;
		public int StartTime;
		public int StopTime;
		public float Length;
		public float SpeedMax;
		public float SpeedAvg;
		public int OverSpeedLimitsCnt;
		public float OverSpeedLimit;
		/// <summary>
		/// -1 stays here until a fuel figure is assigned, and Clone and the binary layout carry it
		/// through unchanged.
		/// </summary>
		public float FuelUsed = -1;
		public float FuelCombustion = -1;
		public int IdDriver;
		public long RFID;
		public string AddressStart = "";
		public string AddressStop = "";
		/// <summary>
		/// 361 lies outside both the latitude and longitude ranges, so LocStartCorrect and
		/// LocStopCorrect return false until real coordinates are assigned.
		/// </summary>
		public double LatitudeStart = 361;
		public double LongitudeStart = 361;
		public double LatitudeStop = 361;
		public double LongitudeStop = 361;
		public int OverFiftyLimit;
		public int OverTwentyLimit;
		public int IdArea;

		public double AvgBreak;
		public double AvgAcc;
		public double Over120Distance;
		public double UsedEnergy;
		public int BrakingCnt;
		public int TurnsCnt;

		/// <summary>
		/// Clone does not copy this field and the binary layout leaves it out, so a clone always
		/// has true and Deserialize leaves the value the object already had.
		/// </summary>
		public bool IsCompleteRoute = true;  // признак строки выборки

		public RouteSegment Clone()
		{
			RouteSegment seg = new RouteSegment
			{
				IdSegment = this.IdSegment,
				IdVehicle = this.IdVehicle,
				StartTime = this.StartTime,
				StopTime = this.StopTime,
				Length = this.Length,
				SpeedMax = this.SpeedMax,
				SpeedAvg = this.SpeedAvg,
				OverSpeedLimitsCnt = this.OverSpeedLimitsCnt,
				OverSpeedLimit = this.OverSpeedLimit,
				FuelUsed = this.FuelUsed,
				FuelCombustion = this.FuelCombustion,
				IdDriver = this.IdDriver,
				RFID = this.RFID,
				AddressStart = this.AddressStart,
				AddressStop = this.AddressStop,
				LatitudeStart = this.LatitudeStart,
				LongitudeStart = this.LongitudeStart,
				LatitudeStop = this.LatitudeStop,
				LongitudeStop = this.LongitudeStop,
				OverFiftyLimit = OverFiftyLimit,
				OverTwentyLimit = OverTwentyLimit,
				IdArea = IdArea,

				AvgBreak = AvgBreak,
				AvgAcc = AvgAcc,
				Over120Distance = Over120Distance,
				UsedEnergy = UsedEnergy,
				BrakingCnt = BrakingCnt,
				TurnsCnt = TurnsCnt,
			};

			return seg;
		}

		/// <summary>
		/// Accepts the closed ranges -90..90 and -180..180; for example (-90, 180) passes, while
		/// (91, 0) or the default 361 fails.
		/// </summary>
		private bool IsLocationCorrect(double lat, double lon)
		{
			return (Math.Abs(lat) <= 90) && (Math.Abs(lon) <= 180);
		}

		public bool LocStartCorrect
		{
			get { return IsLocationCorrect(this.LatitudeStart, this.LongitudeStart); }
		}
		public bool LocStopCorrect
		{
			get { return IsLocationCorrect(this.LatitudeStop, this.LongitudeStop); }
		}

		#region ISerialize Members

		/// <summary>
		/// Writes fields in declaration order: ints and floats as 4 bytes, RFID and doubles as 8,
		/// and strings with a length prefix; a null address makes BinaryWriter throw, which the
		/// empty-string defaults avoid unless a caller assigns null.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(this.IdSegment);
			bw.Write(this.IdVehicle);
			bw.Write(this.StartTime);
			bw.Write(this.StopTime);
			bw.Write(this.Length);
			bw.Write(this.SpeedMax);
			bw.Write(this.SpeedAvg);
			bw.Write(this.OverSpeedLimitsCnt);
			bw.Write(this.OverSpeedLimit);
			bw.Write(this.FuelUsed);
			bw.Write(this.FuelCombustion);
			bw.Write(this.IdDriver);
			bw.Write(this.RFID);
			bw.Write(this.AddressStart);
			bw.Write(this.AddressStop);
			bw.Write(this.LatitudeStart);
			bw.Write(this.LongitudeStart);
			bw.Write(this.LatitudeStop);
			bw.Write(this.LongitudeStop);
			bw.Write(this.OverFiftyLimit);
			bw.Write(this.OverTwentyLimit);
			bw.Write(this.IdArea);

			bw.Write(this.AvgBreak);
			bw.Write(this.AvgAcc);
			bw.Write(this.Over120Distance);
			bw.Write(this.UsedEnergy);
			bw.Write(this.BrakingCnt);
			bw.Write(this.TurnsCnt);
		}

		/// <summary>
		/// Must read exactly the types and order that Serialize wrote; a change on either side
		/// shifts every later field and corrupts the rest of the stream.
		/// </summary>
		public void Deserialize(BinaryReader br)
		{
			this.IdSegment = br.ReadInt32();
			this.IdVehicle = br.ReadInt32();
			this.StartTime = br.ReadInt32();
			this.StopTime = br.ReadInt32();
			this.Length = br.ReadSingle();
			this.SpeedMax = br.ReadSingle();
			this.SpeedAvg = br.ReadSingle();
			this.OverSpeedLimitsCnt = br.ReadInt32();
			this.OverSpeedLimit = br.ReadSingle();
			this.FuelUsed = br.ReadSingle();
			this.FuelCombustion = br.ReadSingle();
			this.IdDriver = br.ReadInt32();
			this.RFID = br.ReadInt64();
			this.AddressStart = br.ReadString();
			this.AddressStop = br.ReadString();
			this.LatitudeStart = br.ReadDouble();
			this.LongitudeStart = br.ReadDouble();
			this.LatitudeStop = br.ReadDouble();
			this.LongitudeStop = br.ReadDouble();
			this.OverFiftyLimit = br.ReadInt32();
			this.OverTwentyLimit = br.ReadInt32();
			this.IdArea = br.ReadInt32();

			this.AvgBreak = br.ReadDouble();
			this.AvgAcc = br.ReadDouble();
			this.Over120Distance = br.ReadDouble();
			this.UsedEnergy = br.ReadDouble();
			this.BrakingCnt = br.ReadInt32();
			this.TurnsCnt = br.ReadInt32();
		}

		#endregion
	}


}
