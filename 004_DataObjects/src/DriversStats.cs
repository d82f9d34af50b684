using System;
using System.Collections.Generic;
using System.IO;

namespace DataObjects
{
	/// <summary>
	/// Statystyki pracy kierowcy w danym okresie
	/// </summary>
	public class DriverStat : ISerialize
	{
		/// <summary>
		/// Id osoby
		/// </summary>
		public int IdPerson;
		/// <summary>
		/// Numer RFID osoby
		/// </summary>
		public long RFID;
		/// <summary>
		/// Liczba przejazdów
		/// </summary>
		public int RouteCount;
		/// <summary>
		/// Liczba zdarzeń ograniczenia do 50%
		/// </summary>
		public int OverFiftyLimit;
		/// <summary>
		/// Liczba zdarzeń ogranicznia do 20%
		/// </summary>
		public int OverTwentyLimit;
		/// <summary>
		/// Całkowita długość przejazdów w km
		/// </summary>
		public float Length;
		/// <summary>
		/// Default constructor
		/// </summary>
		public DriverStat()
		{ }
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public DriverStat Clone()
		{ return (DriverStat)this.MemberwiseClone(); }
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			// Each record is 28 bytes: 4 for IdPerson, 8 for RFID, three Int32 counters and a
			// 4-byte float Length.
			bw.Write(IdPerson);
			bw.Write(RFID);
			bw.Write(RouteCount);
			// OverTwentyLimit is written before OverFiftyLimit, the reverse of declaration order.
			// Deserialize must keep this order or the two counters swap.
			bw.Write(OverTwentyLimit);
			bw.Write(OverFiftyLimit);
			bw.Write(Length);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			IdPerson = br.ReadInt32();
			RFID = br.ReadInt64();
			RouteCount = br.ReadInt32();
			OverTwentyLimit = br.ReadInt32();
			OverFiftyLimit = br.ReadInt32();
			Length = br.ReadSingle();
		}
	}
	/// <summary>
	/// Statystyki w danym okresie czasu
	/// </summary>
	public class PeriodDriverStat : ISerialize
	{
		/// <summary>
		/// Okres statystyk od
		/// </summary>
		public int PeriodFrom;
		/// <summary>
		/// Okres statystyk do
		/// </summary>
		public int PeriodTo;
		/// <summary>
		/// Statystyki
		/// </summary>
		public List<DriverStat> Stats = new List<DriverStat>();
		/// <summary>
		/// Default constructor
		/// </summary>
		public PeriodDriverStat()
		{ }
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public PeriodDriverStat Clone()
		{
			// Deep copy: each DriverStat is cloned, so edits to the copy do not reach this
			// period's statistics.
			PeriodDriverStat ret = new PeriodDriverStat();
			ret.PeriodFrom = PeriodFrom;
			ret.PeriodTo = PeriodTo;
			foreach (DriverStat driverStat in Stats)
			{ ret.Stats.Add(driverStat.Clone()); }
			return ret;
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(PeriodFrom);
			bw.Write(PeriodTo);
			bw.Write(Stats.Count);
			for (int i = 0; i < Stats.Count; i++)
			{ Stats[i].Serialize(bw); }
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			PeriodFrom = br.ReadInt32();
			PeriodTo = br.ReadInt32();
			// Stats are appended, so deserializing into a non-empty instance keeps its old
			// entries.
			int c = br.ReadInt32();
			for (int i = 0; i < c; i++)
			{
				DriverStat ds = new DriverStat();
				ds.Deserialize(br);
				Stats.Add(ds);
			}
		}
	}

	/// <summary>
	/// Statystyki wszystkich kierowców klienta
	/// </summary>
	public class ClientDriversStats : ISerialize
	{
		/// <summary>
		/// Czas generowania statystyk
		/// </summary>
		public int GenerateTime;
		/// <summary>
		/// Statystyki za wczorajszy dzień
		/// </summary>
		public PeriodDriverStat Yestarday = new PeriodDriverStat();
		/// <summary>
		/// Statystyki za ostatni tydzień
		/// </summary>
		public PeriodDriverStat Week = new PeriodDriverStat();
		/// <summary>
		/// Statystyki za ostatni miesiąc
		/// </summary>
		public PeriodDriverStat Month = new PeriodDriverStat();
		/// <summary>
		/// Statystyki za ostatnie 3 miesiące
		/// </summary>
		public PeriodDriverStat ThreeMonth = new PeriodDriverStat();
		/// <summary>
		/// Default constructor
		/// </summary>
		public ClientDriversStats()
		{ }
		/// <summary>
		/// Kopia
		/// </summary>
		/// <returns></returns>
		public ClientDriversStats Clone()
		{
			return new ClientDriversStats()
			{
				Yestarday = Yestarday.Clone(),
				Week = Week.Clone(),
				Month = Month.Clone(),
				ThreeMonth = ThreeMonth.Clone(),
				GenerateTime = GenerateTime
			};
		}
		/// <summary>
		/// Serializacja
		/// </summary>
		/// <param name="bw">BinaryWriter</param>
		public void Serialize(BinaryWriter bw)
		{
			// No count or marker separates the periods. The fixed order Yestarday, Week, Month,
			// ThreeMonth is the only framing, and Deserialize must follow it.
			bw.Write(GenerateTime);
			Yestarday.Serialize(bw);
			Week.Serialize(bw);
			Month.Serialize(bw);
			ThreeMonth.Serialize(bw);
		}
		/// <summary>
		/// Deserializacja
		/// </summary>
		/// <param name="br">BinaryReader</param>
		public void Deserialize(BinaryReader br)
		{
			GenerateTime = br.ReadInt32();
			// Fills the existing period objects and appends to their lists, so a reused instance
			// would mix old and new statistics.
			Yestarday.Deserialize(br);
			Week.Deserialize(br);
			Month.Deserialize(br);
			ThreeMonth.Deserialize(br);
		}
	}
}
