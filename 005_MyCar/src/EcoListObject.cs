/*
 * Holds one vehicle's row of safety and eco-driving statistics, built from a RepEcoRecord. The
 * constructor takes the vehicle's name and registration from the cache and then calls ChangeStats.
 * ChangeStats turns raw counts into per-100 km values and ratings through RepEcoReply. Throughout,
 * -2 marks a value that is missing or invalid.
 */
using AppsLibrary.Cache;
using Galtavan.Requests;
using DataObjects;

namespace MyCar
{
	public class EcoListObject
	{
		/// <summary>
		/// This is the record last passed to ChangeStats and is replaced on each update.
		/// </summary>
		public RepEcoRecord Source;

		public int Id;
		public string VehName;
		public string RegNum;

		public double? TurnsCnt100km;
		public double? BrakingCnt100km;
		public double? SpeedLimitCnt100km;

		public double TurnsRating;
		public double BrakingRating;
		public double SpeedLimitRating;
		public double SafeRating;

		public double EcoRating1;

		public double AccIntensitySumRating1;
		public double AvgAccelerationRating1;
		public double AvgDecelerationRating1;
		public double OverSpeedLenRating1;

		public float RoutesLen;
		public int RoutesCount;
		public float AvgSpeed;
		public float MaxSpeed;

		public int RoutesLenTo10Cnt;
		public int RoutesLenTo100Cnt;
		public int RoutesLenOver100Cnt;

		public EcoListObject()
		{
		}

		public EcoListObject(RepEcoRecord source)
		{
			Id = source.IdVehicle;
			Vehicle vehicle = CacheMgr.GetVehicle(source.IdVehicle);

			// If the vehicle is not in the cache, VehName and RegNum stay null, but Id is still
			// set.
			if (vehicle != null)
			{
				VehName = vehicle.UniqName;
				RegNum = vehicle.RegistrationNr;
			}

			ChangeStats(source);
		}

		public void ChangeStats(RepEcoRecord source)
		{
			Source = source;

			// Any single negative count makes the whole safety group invalid, and every field in
			// it becomes -2.
			if (source.TurnsCnt >= 0 && source.BrakingCnt >= 0 && source.SpeedLimitCnt >= 0)
			{
				TurnsCnt100km = RepEcoReply.Count100km(source.TurnsCnt, source.RoutesLen);
				BrakingCnt100km = RepEcoReply.Count100km(source.BrakingCnt, source.RoutesLen);
				SpeedLimitCnt100km = RepEcoReply.Count100km(source.SpeedLimitCnt, source.RoutesLen);
				// A null per-100 km value and a null rating both fall back to -2, so these ratings
				// are never null.
				TurnsRating = TurnsCnt100km != null ? RepEcoReply.TurnsRating((double)TurnsCnt100km) ?? -2 : -2;
				BrakingRating = BrakingCnt100km != null ? RepEcoReply.BrakingRating((double)BrakingCnt100km) ?? -2 : -2;
				SpeedLimitRating = SpeedLimitCnt100km != null ? RepEcoReply.SpeedLimitRaiting((double)SpeedLimitCnt100km) ?? -2 : -2;
				SafeRating = RepEcoReply.SafeRating(TurnsRating, BrakingRating, SpeedLimitRating) ?? -2;
			}
			else
				NoSafeStats();

			// The eco group is checked on its own, so safety ratings can be valid while eco
			// ratings are -2, or the other way round.
			if (source.AccIntensitySum >= 0 && source.AvgAcceleration >= 0 && source.AvgDeceleration >= 0 && source.OverSpeedLen >= 0)
			{
				AccIntensitySumRating1 = RepEcoReply.AccIntensitySumRating(source.AccIntensitySum) ?? -2;
				AvgAccelerationRating1 = RepEcoReply.AvgAccelerationRating(source.AvgAcceleration) ?? -2;
				AvgDecelerationRating1 = RepEcoReply.AvgDecelerationRating(source.AvgDeceleration) ?? -2;
				OverSpeedLenRating1 = RepEcoReply.OverSpeedLenRating(source.OverSpeedLen) ?? -2;

				EcoRating1 = RepEcoReply.EcoRating(AvgDecelerationRating1, AvgAccelerationRating1, OverSpeedLenRating1, AccIntensitySumRating1) ?? -2;
			}
			else
				NoEcoStats(Source);
		}

		/// <summary>
		/// Besides the ratings, this writes -2 into three raw fields of the record it is passed,
		/// but not into OverSpeedLen.
		/// </summary>
		public void NoEcoStats(RepEcoRecord source)
		{
			source.AccIntensitySum = -2;
			source.AvgAcceleration = -2;
			source.AvgDeceleration = -2;
			AccIntensitySumRating1 = -2;
			AvgAccelerationRating1 = -2;
			AvgDecelerationRating1 = -2;
			OverSpeedLenRating1 = -2;
			EcoRating1 = -2;
		}

		/// <summary>
		/// The per-100 km values are set to -2 rather than null, which matches the ratings.
		/// </summary>
		public void NoSafeStats()
		{
			TurnsCnt100km = -2;
			BrakingCnt100km = -2;
			SpeedLimitCnt100km = -2;
			TurnsRating = -2;
			BrakingRating = -2;
			SpeedLimitRating = -2;
			SafeRating = -2;
		}
	}
}
