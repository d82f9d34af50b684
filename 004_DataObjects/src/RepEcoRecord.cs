using System.IO;

namespace DataObjects
{
	/// <summary>
	/// Pojedynczy rekord raportu EkoDriverBehaviour
	/// </summary>
	public class RepEcoRecord:ISerialize
	{
		/// <summary>
		/// Id pojazdu
		/// </summary>
		public int IdVehicle;
		/// <summary>
		/// Liczba przejazdów
		/// </summary>
		public int RoutesCount;
		/// <summary>
		/// Liczba gwałtownych hamowań
		/// </summary>
		public int BrakingCnt;
		/// <summary>
		/// Liczba gwałtownych skrętów
		/// </summary>
		public int TurnsCnt;
		/// <summary>
		/// Liczba przekroczeń ograniczenia
		/// </summary>
		public int SpeedLimitCnt;
		/// <summary>
		/// Czas przejazdów
		/// </summary>
		public int RoutesTime;
		/// <summary>
		/// Długość przejazdów
		/// </summary>
		public double RoutesLen;
		/// <summary>
		/// Największa prędkość w km/h
		/// </summary>
		public double MaxSpeed;
		/// <summary>
		/// Średnia deceleracja w km/h/s
		/// </summary>
		public double AvgDeceleration;
		/// <summary>
		/// Średnia acceleracja w km/h/s
		/// </summary>
		public double AvgAcceleration;
		/// <summary>
		/// Długość przejechana z przekroczeniem ograniczenia
		/// </summary>
		public double OverSpeedLen;
		/// <summary>
		/// Suma dla obliczenia średniej intensywności ruchu
		/// </summary>
		public double AccIntensitySum;

		public RepEcoRecord()
		{}

		public RepEcoRecord Clone()
		{
			// Copies every field. All of them are value types, so the copy is independent of this
			// record.
			return new RepEcoRecord()
			{
				IdVehicle = IdVehicle,
				RoutesCount = RoutesCount,
				BrakingCnt = BrakingCnt,
				TurnsCnt = TurnsCnt,
				SpeedLimitCnt = SpeedLimitCnt,
				RoutesTime = RoutesTime,
				RoutesLen = RoutesLen,
				MaxSpeed = MaxSpeed,
				AvgDeceleration = AvgDeceleration,
				AvgAcceleration = AvgAcceleration,
				OverSpeedLen = OverSpeedLen,
				AccIntensitySum = AccIntensitySum
			};
		}

		#region ISerialize Members

		public void Serialize(BinaryWriter bw)
		{
			// Six Int32 fields come first, then six doubles, 72 bytes per record. A new field must
			// go into Clone, Serialize and Deserialize at the same position.
			bw.Write(IdVehicle);
			bw.Write(RoutesCount);
			bw.Write(BrakingCnt);
			bw.Write(TurnsCnt);
			bw.Write(SpeedLimitCnt);
			bw.Write(RoutesTime);
			bw.Write(RoutesLen);
			bw.Write(MaxSpeed);
			bw.Write(AvgDeceleration);
			bw.Write(AvgAcceleration);
			bw.Write(OverSpeedLen);
			bw.Write(AccIntensitySum);
		}

		public void Deserialize(BinaryReader br)
		{
			IdVehicle = br.ReadInt32();
			RoutesCount = br.ReadInt32();
			BrakingCnt = br.ReadInt32();
			TurnsCnt = br.ReadInt32();
			SpeedLimitCnt = br.ReadInt32();
			RoutesTime = br.ReadInt32();
			RoutesLen = br.ReadDouble();
			MaxSpeed = br.ReadDouble();
			AvgDeceleration = br.ReadDouble();
			AvgAcceleration = br.ReadDouble();
			OverSpeedLen = br.ReadDouble();
			AccIntensitySum = br.ReadDouble();
		}

		#endregion
	}
}
