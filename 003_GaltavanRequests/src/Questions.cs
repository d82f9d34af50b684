/*
 * Builds cell text and page-orientation decisions for two tabular reports, a per-person route
 * report and a vehicle mileage (VAT) register, and defines the binary messages for editing,
 * deleting and fetching VAT register entries. Each report config pairs a language-keyed label
 * table with a column enum, a width table and value builders. The builders return one string per
 * requested column in the caller's order, so header, width and cell lists built from the same
 * column list stay index-aligned. LandScape compares the width of the chosen columns against the
 * width of all columns. Each message class writes its own fields after the base class fields and
 * reads them back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// Static tables and helpers for the route report. Every member shares the three dictionaries
	/// below, which are filled once by their static initializers.
	/// </summary>
	public static class RoutesPersonReportCfg
	{
		/// <summary>
		/// Header labels keyed first by language code ("PL" or "EN") and then by column. Both inner
		/// tables cover all twenty Columns values. Indexing with any other language code throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<string, Dictionary<Columns, string>> Names = new Dictionary<string, Dictionary<Columns, string>>
		{
			{
				"PL", new Dictionary<Columns, string>
				{
					{ Columns.VehicleName, "Pojazd" },
					{ Columns.LocationStart, "Start" },
					{ Columns.LocationStop, "Stop" },
					{ Columns.StartTime, "Początek" },
					{ Columns.StopTime, "Koniec" },
					{ Columns.RouteTime, "Czas" },
					{ Columns.Distance, "Dystans" },
					{ Columns.SpeedAvg, "V śred." },
					{ Columns.SpeedMax, "V max" },
					{ Columns.OverSpeedCnt, "Przekr." },
					{ Columns.OverSpeedMax, "Max przekr." },
					{ Columns.FuelUsage, "Zużycie" },
					{ Columns.Combustion, "Spalanie" },
					{ Columns.DriverName, "Kierowca" },
					{ Columns.AvgBreak, "Śr. hamow." },
					{ Columns.AvgAcc, "Śr. przyspie." },
					{ Columns.Over120Distance, "Dyst. >120" },
					{ Columns.UsedEnergy, "Zuzy. ener." },
					{ Columns.BrakingCnt, "Hamowania" },
					{ Columns.SharpCurve, "O. zakręty" }
				}
			},
			{
				"EN", new Dictionary<Columns, string>
				{
					{ Columns.VehicleName, "Vehicle" },
					{ Columns.LocationStart, "Start" },
					{ Columns.LocationStop, "Stop" },
					{ Columns.StartTime, "Begin" },
					{ Columns.StopTime, "End" },
					{ Columns.RouteTime, "Time" },
					{ Columns.Distance, "Length" },
					{ Columns.SpeedAvg, "V avg." },
					{ Columns.SpeedMax, "V max" },
					{ Columns.OverSpeedCnt, "Over speeds." },
					{ Columns.OverSpeedMax, "Max over" },
					{ Columns.FuelUsage, "Fuel usage" },
					{ Columns.Combustion, "Combustion" },
					{ Columns.DriverName, "Driver" },
					{ Columns.AvgBreak, "Avg braking" },
					{ Columns.AvgAcc, "Avg acceleration" },
					{ Columns.Over120Distance, "Dist. >120" },
					{ Columns.UsedEnergy, "Cnsum. energy" },
					{ Columns.BrakingCnt, "Braking" },
					{ Columns.SharpCurve, "Dang. courve" }
				}
			}
		};
		/// <summary>
		/// Report-level phrases per language, keyed the same way as Names. Every Words value has an
		/// entry in both languages.
		/// </summary>
		public static Dictionary<string, Dictionary<Words, string>> Translator = new Dictionary<string, Dictionary<Words, string>>
		{
			{
				"PL", new Dictionary<Words, string>
				{
					{ Words.Subject, "Raport tras dla osoby" },
					{ Words.Generate, "Wygenerowano" },
					{ Words.hour, "godz." },
					{ Words.MailSubject, "Raport systemu MyCar Biznes" },
					{ Words.MailBody, "Raport systemu MyCar Biznes" }
				}
			},
			{
				"EN", new Dictionary<Words, string>
				{
					{ Words.Subject, "Routes report for person" },
					{ Words.Generate, "Generated" },
					{ Words.hour, "hour" },
					{ Words.MailSubject, "Report from MyCar Biznes" },
					{ Words.MailBody, "Report from MyCar Biznes" }
				}
			},
		};
		/// <summary>
		/// Relative width of each column, one entry per Columns value. Their total of 1560 is the
		/// reference LandScape divides by. A Columns member without an entry here would make
		/// SelectedWidth throw when that column is selected.
		/// </summary>
		public static Dictionary<Columns, int> ColumnsWith = new Dictionary<Columns, int>
		{
			{ Columns.VehicleName , 110 },
			{ Columns.LocationStart , 140 },
			{ Columns.LocationStop , 140 },
			{ Columns.StartTime , 80 },
			{ Columns.StopTime , 80 },
			{ Columns.RouteTime , 70 },
			{ Columns.Distance , 70 },
			{ Columns.SpeedAvg , 60 },
			{ Columns.SpeedMax , 60 },
			{ Columns.OverSpeedCnt , 60 },
			{ Columns.OverSpeedMax , 80 },
			{ Columns.FuelUsage , 60 },
			{ Columns.Combustion , 60 },
			{ Columns.DriverName , 70 },
			{ Columns.AvgBreak , 70 },
			{ Columns.AvgAcc , 70 },
			{ Columns.Over120Distance , 70 },
			{ Columns.UsedEnergy , 70 },
			{ Columns.BrakingCnt , 70 },
			{ Columns.SharpCurve , 70 },
		};
		/// <summary>
		/// ColumnsWith and both Names tables hold an entry for every member of this enum.
		/// </summary>
		public enum Columns
		{
			VehicleName,
			LocationStart,
			LocationStop,
			StartTime,
			StopTime,
			RouteTime,
			Distance,
			SpeedAvg,
			SpeedMax,
			OverSpeedCnt,
			OverSpeedMax,
			FuelUsage,
			Combustion,
			DriverName,
			AvgBreak,
			AvgAcc,
			Over120Distance,
			UsedEnergy,
			BrakingCnt,
			SharpCurve
		};
		public enum Words
		{
			Subject,
			Generate,
			hour,
			MailSubject,
			MailBody
		};
		/// <summary>
		/// Formats one route row, returning exactly one string per entry of cols in the same order.
		/// When IsCompleteRoute is false, vehicle, addresses, times and duration are still shown,
		/// but every measured value and the driver are blank.
		/// </summary>
		public static List<string> GetColumnsVaues(List<Columns> cols, RouteSegment segm, string vehicle, Person p, bool splitRFID = true)
		{
			List<string> values = new List<string>();
			// Read once, so every column of the row uses the same completeness decision.
			bool completeRoute = segm.IsCompleteRoute;

			foreach (Columns c in cols)
			{
				switch (c)
				{
					case Columns.VehicleName:
						values.Add(vehicle);
						break;

					case Columns.LocationStart:
						values.Add(segm.AddressStart);
						break;

					case Columns.LocationStop:
						values.Add(segm.AddressStop);
						break;

					case Columns.StartTime:
						// Converts with Tools.FromMyCarTime, shifts to local time, and the
						// embedded newline puts the date and the time on separate lines.
						values.Add(Tools.FromMyCarTime(segm.StartTime).ToLocalTime().ToString("yyyy-MM-dd\nHH:mm:ss"));
						break;

					case Columns.StopTime:
						values.Add(Tools.FromMyCarTime(segm.StopTime).ToLocalTime().ToString("yyyy-MM-dd\nHH:mm:ss"));
						break;

					case Columns.RouteTime:
						// Duration is the raw stop-minus-start difference in seconds. For example,
						// 3725 s gives 01:02:05, and 90000 s is over one day and gives
						// 01.01:00:00. Exactly 86400 s is not over one day, so it gives 24:00:00.
						TimeSpan uptime = TimeSpan.FromSeconds((double)(segm.StopTime - segm.StartTime));
						if (uptime.TotalDays > 1)
						{
							values.Add(
							   string.Format(
								  "{0:D2}.{1:D2}:{2:D2}:{3:D2}",
								  (int)uptime.TotalDays,
								  uptime.Hours,
								  uptime.Minutes,
								  uptime.Seconds));
						}
						else
						{
							values.Add(
								string.Format(
								   "{0:D2}:{1:D2}:{2:D2}",
								   (int)uptime.TotalHours,
								   uptime.Minutes,
								   uptime.Seconds));
						}
						break;

					case Columns.Distance:
						if (completeRoute)
							values.Add(segm.Length.ToString("F1"));
						else
							values.Add("");
						break;

					case Columns.SpeedAvg:
						if (completeRoute)
							values.Add(segm.SpeedAvg.ToString("F1"));
						else
							values.Add("");
						break;

					case Columns.SpeedMax:
						if (completeRoute)
							values.Add(segm.SpeedMax.ToString("F1"));
						else
							values.Add("");
						break;

					case Columns.OverSpeedCnt:
						if (completeRoute)
							values.Add(segm.OverSpeedLimitsCnt.ToString());
						else
							values.Add("");
						break;

					case Columns.OverSpeedMax:
						if (completeRoute)
							values.Add(segm.OverSpeedLimit.ToString("F0"));
						else
							values.Add("");
						break;

					case Columns.AvgBreak:
						if (completeRoute)
							values.Add(segm.AvgBreak.ToString("F3"));
						else
							values.Add("");
						break;

					case Columns.AvgAcc:
						if (completeRoute)
							values.Add(segm.AvgAcc.ToString("F3"));
						else
							values.Add("");
						break;

					case Columns.Over120Distance:
						if (completeRoute)
							values.Add(segm.Over120Distance.ToString("F1"));
						else
							values.Add("");
						break;

					case Columns.UsedEnergy:
						if (completeRoute)
							values.Add(segm.UsedEnergy.ToString("F0"));
						else
							values.Add("");
						break;

					case Columns.SharpCurve:
						if (completeRoute)
							values.Add(segm.TurnsCnt.ToString("F0"));
						else
							values.Add("");
						break;

					case Columns.BrakingCnt:
						if (completeRoute)
							values.Add(segm.BrakingCnt.ToString("F0"));
						else
							values.Add("");
						break;

					case Columns.FuelUsage:
						if (completeRoute)
						{
							// A negative fuel value is shown as blank, while zero still prints
							// with its unit.
							if (segm.FuelUsed >= 0)
								values.Add(segm.FuelUsed.ToString("F1"));
							else
								values.Add("");
						}
						else
							values.Add("");
						break;

					case Columns.Combustion:
						if (completeRoute)
						{
							if (segm.FuelCombustion >= 0)
								values.Add(segm.FuelCombustion.ToString("F1"));
							else
								values.Add("");
						}
						else
							values.Add("");
						break;
					case Columns.DriverName:
						// Driver text falls back in order: blank for an incomplete route, then the
						// person's ToString, then the RFID number, then blank when RFID is zero or
						// negative.
						if (!completeRoute)
						{
							values.Add("");
						}
						else if (p != null)
						{
							values.Add(p.ToString());
						}
						else
						{
							if (segm.RFID > 0)
							{
								string s = segm.RFID.ToString();
								// With splitRFID, a space goes in at index Length / 2, rounded
								// down. So 123456 becomes 123 456 and 12345 becomes 12 345.
								if (splitRFID)
									values.Add(s.Insert(s.Length / 2, " "));
								else
									values.Add(s);
							}
							else
								values.Add("");
						}
						break;
					// Keeps the one-value-per-column rule for any value outside the cases above.
					default:
						values.Add("");
						break;
				}
				// Each case has just added exactly one value, so the last element belongs to
				// column c. The unit is appended only to non-empty text, so blank cells stay
				// blank. For example, Distance 12.34 becomes 12.3 km, using the current culture's
				// decimal separator.
				if (!string.IsNullOrEmpty(values[values.Count - 1]))
					values[values.Count - 1] = values[values.Count - 1] + GetValueUnit(c);
			}

			return values;
		}
		/// <summary>
		/// Formats the totals row from a segment holding aggregated values. Output order follows
		/// cols as in GetColumnsVaues, but there is no completeness check. Columns without a total
		/// (vehicle, addresses, times, driver) come out blank through the default case.
		/// </summary>
		public static List<string> GetSummaryVaues(List<Columns> cols, RouteSegment segm)
		{
			List<string> values = new List<string>();

			foreach (Columns c in cols)
			{
				switch (c)
				{
					case Columns.RouteTime:
						TimeSpan uptime = TimeSpan.FromSeconds((double)(segm.StopTime - segm.StartTime));
						if (uptime.TotalDays > 1)
						{
							values.Add(
							   string.Format(
								  "{0:D2}.{1:D2}:{2:D2}:{3:D2}",
								  (int)uptime.TotalDays,
								  uptime.Hours,
								  uptime.Minutes,
								  uptime.Seconds));
						}
						else
						{
							values.Add(
								string.Format(
								   "{0:D2}:{1:D2}:{2:D2}",
								   (int)uptime.TotalHours,
								   uptime.Minutes,
								   uptime.Seconds));
						}
						break;

					case Columns.Distance:
						values.Add(segm.Length.ToString("F1"));
						break;

					case Columns.SpeedAvg:
						values.Add(segm.SpeedAvg.ToString("F1"));
						break;

					case Columns.SpeedMax:
						values.Add(segm.SpeedMax.ToString("F1"));
						break;

					case Columns.OverSpeedCnt:
						values.Add(segm.OverSpeedLimitsCnt.ToString());
						break;

					case Columns.OverSpeedMax:
						values.Add(segm.OverSpeedLimit.ToString("F0"));
						break;

					case Columns.AvgBreak:
						values.Add(segm.AvgBreak.ToString("F3"));
						break;

					case Columns.AvgAcc:
						values.Add(segm.AvgAcc.ToString("F3"));
						break;

					case Columns.Over120Distance:
						values.Add(segm.Over120Distance.ToString("F1"));
						break;

					case Columns.UsedEnergy:
						values.Add(segm.UsedEnergy.ToString("F0"));
						break;

					case Columns.SharpCurve:
						values.Add(segm.TurnsCnt.ToString("F0"));
						break;

					case Columns.BrakingCnt:
						values.Add(segm.BrakingCnt.ToString("F0"));
						break;

					case Columns.FuelUsage:
						// Unlike the row builder, fuel not above 0.00001 is blanked here. A total
						// of zero therefore shows as an empty cell rather than 0.0 l.
						if (segm.FuelUsed > 0.00001f)
							values.Add(segm.FuelUsed.ToString("F1"));
						else
							values.Add("");
						break;

					case Columns.Combustion:
						if (segm.FuelCombustion > 0.00001f)
							values.Add(segm.FuelCombustion.ToString("F1"));
						else
							values.Add("");
						break;
					default:
						values.Add("");
						break;
				}
				if (!string.IsNullOrEmpty(values[values.Count - 1]))
					values[values.Count - 1] = values[values.Count - 1] + GetValueUnit(c);
			}
			return values;
		}
		/// <summary>
		/// Returns the unit suffix for a column, with a leading space except for UsedEnergy, which
		/// yields text such as 150/1km. Columns not listed return an empty string, so counts, times
		/// and names get no suffix.
		/// </summary>
		private static string GetValueUnit(Columns col)
		{
			switch(col)
			{
				case Columns.Distance:
				case Columns.Over120Distance:
					return " km";
				case Columns.SpeedAvg:
				case Columns.SpeedMax:
				case Columns.OverSpeedMax:
					return " km/h";
				case Columns.FuelUsage:
					return " l";
				case Columns.Combustion:
					return " l/100km";
				case Columns.AvgBreak:
				case Columns.AvgAcc:
					return " g";
				case Columns.UsedEnergy:
					return "/1km";
			}
			return "";
		}
		/// <summary>
		/// Chooses landscape when the selected columns need more than 67% of the full width, which
		/// with the 1560 total means above 1045.2 units. Selecting every column (factor 1.0) gives
		/// landscape. Vehicle, both locations, both times and route time add up to
		/// 110+140+140+80+80+70 = 620 (factor about 0.40), so they stay portrait.
		/// </summary>
		public static bool LandScape(List<Columns> cols)
		{
			int selectedWidth = SelectedWidth(cols);
			int columnsWidth = ColumnsWidth();
			double factor = (double)selectedWidth / (double)columnsWidth;
			bool land = factor > 0.67;

			return land;
		}
		/// <summary>
		/// Sums the widths of the given columns. A column listed twice counts twice, and an empty
		/// list gives 0.
		/// </summary>
		public static int SelectedWidth(List<Columns> cols)
		{
			int selectedWidth = 0;
			foreach (Columns c in cols)
			{
				selectedWidth += ColumnsWith[c];
			}
			return selectedWidth;
		}
		/// <summary>
		/// Total width of every defined column, recomputed on each call.
		/// </summary>
		private static int ColumnsWidth()
		{
			int widthSum = 0;
			foreach (int c in ColumnsWith.Values)
			{
				widthSum += c;
			}
			return widthSum;
		}
	};
	/// <summary>
	/// Follows the route config's pattern for the VAT mileage register, with its own column and
	/// phrase enums. The class itself is not static, but all of its members are.
	/// </summary>
	public class VatReportConfig
	{
		/// <summary>
		/// Header labels per language code. Every VAT Columns value, including Signature, has a
		/// label in both languages.
		/// </summary>
		public static Dictionary<string, Dictionary<Columns, string>> Names = new Dictionary<string, Dictionary<Columns, string>>
		{
			{
				"PL", new Dictionary<Columns, string>
				{
					{ Columns.Lp, "LP" },
					{ Columns.Date, "Data" },
					{ Columns.Target, "Cel wyjazdu" },
					{ Columns.LocationStart, "Skąd" },
					{ Columns.LocationStop, "Dokąd" },
					{ Columns.Distance, "Dystans (km)" },
					{ Columns.DriverName, "Kierowca" },
					{ Columns.Counter, "Stan licznika" },
					{ Columns.Signature, "Podpis pracownika" },

				}
			},
			{
				"EN", new Dictionary<Columns, string>
				{
					{ Columns.Lp, "No" },
					{ Columns.Date, "Date" },
					{ Columns.Target, "Target" },
					{ Columns.LocationStart, "Start" },
					{ Columns.LocationStop, "Stop" },
					{ Columns.Distance, "Distance (km)" },
					{ Columns.DriverName, "Driver" },
					{ Columns.Counter, "Odometer" },
					{ Columns.Signature, "Signature" }
				}
			}
		};
		/// <summary>
		/// Phrases for the register's heading, period and signature block. Each Words value has an
		/// entry in both languages.
		/// </summary>
		public static Dictionary<string, Dictionary<Words, string>> Translator = new Dictionary<string, Dictionary<Words, string>>
		{
			{
				"PL", new Dictionary<Words, string>
				{
					{ Words.Subject, "Ewidencja przebiegu pojazdu VAT" },
					{ Words.Generate, "Wygenerowano" },
					{ Words.hour, "godz." },
					{ Words.MailSubject, "Raport systemu MyCar Biznes" },
					{ Words.MailBody, "Raport systemu MyCar Biznes" },
					{ Words.Signature, "Pieczęć i podpis podatnika" },
					{ Words.ReportPeriod, "Okres rozliczeniowy" },
					{ Words.EvidencePeriod, "Okres prowadzenia ewidencji" },
					{ Words.From, "Od" },
					{ Words.To, "Do" },
					{ Words.Counter, "Stan licznika" },
					{ Words.Vehicle, "Pojazd" },
					{ Words.BusinessTravel, "Wyjazd służbowy" }
				}
			},
			{
				"EN", new Dictionary<Words, string>
				{
					{ Words.Subject, "VAT report" },
					{ Words.Generate, "Generated" },
					{ Words.hour, "hour" },
					{ Words.MailSubject, "Report from MyCar Biznes" },
					{ Words.MailBody, "Report from MyCar Biznes" },
					{ Words.Signature, "Stamp and signature of the taxpayer" },
					{ Words.ReportPeriod, "Period" },
					{ Words.EvidencePeriod, "Evidence period" },
					{ Words.From, "From" },
					{ Words.To, "To" },
					{ Words.Counter, "Odometer" },
					{ Words.Vehicle, "Vehicle" },
					{ Words.BusinessTravel, "Business travel" }
				}
			},
		};
		/// <summary>
		/// These widths total 1430, so LandScape switches to landscape above 958.1 selected units.
		/// </summary>
		public static Dictionary<Columns, int> ColumnsWith = new Dictionary<Columns, int>
		{
			{ Columns.Lp , 30},
			{ Columns.Date , 100},
			{ Columns.Target, 180 },
			{ Columns.LocationStart , 250},
			{ Columns.LocationStop , 250},
			{ Columns.Distance , 130 },
			{ Columns.DriverName , 180 },
			{ Columns.Counter , 130 },
			{ Columns.Signature , 180 },
		};
		public enum Columns
		{
			Lp,
			Date,
			Target,
			LocationStart,
			LocationStop,
			Distance,
			DriverName,
			Counter,
			Signature
		};
		public enum Words
		{
			Subject,
			Generate,
			hour,
			MailSubject,
			MailBody,
			Signature,
			ReportPeriod,
			EvidencePeriod,
			From,
			To,
			Counter,
			Vehicle,
			BusinessTravel
		};
		/// <summary>
		/// Builds one register row, one string per requested column in order, with no unit suffix;
		/// the unit is part of the Distance header. Signature has no case and is always blank, as
		/// is the driver when p is null. recNumber is printed as given in the Lp column.
		/// </summary>
		public static List<string> GetColumnsVaues(List<Columns> cols, RepVatRecord rec, Person p, int recNumber)
		{
			List<string> values = new List<string>();

			foreach (Columns c in cols)
			{
				switch (c)
				{
					case Columns.Lp:
						values.Add(recNumber.ToString());
						break;

					case Columns.Date:
						// Shows only the local date, without the time.
						values.Add(Tools.FromMyCarTime(rec.RouteStart).ToLocalTime().ToString("yyyy-MM-dd"));
						break;

					case Columns.Target:
						values.Add(rec.RouteTarget);
						break;

					case Columns.LocationStart:
						values.Add(rec.RouteFrom);
						break;

					case Columns.LocationStop:
						values.Add(rec.RouteTo);
						break;

					case Columns.Distance:
						values.Add(rec.Distance.ToString("F1"));
						break;

					case Columns.DriverName:
						if (p != null)
						{
							values.Add(p.ToString());
						}
						else
						{
							values.Add("");
						}
						break;

					case Columns.Counter:
						values.Add(rec.Odometer.ToString("F1"));
						break;
					default:
						values.Add("");
						break;
				}
			}
			return values;
		}
		/// <summary>
		/// Totals row: only Distance is filled, to one decimal. Every other column is blank, so the
		/// row still lines up with the headers.
		/// </summary>
		public static List<string> GetSummaryVaues(List<Columns> cols, RepVatRecord rec)
		{
			List<string> values = new List<string>();

			foreach (Columns c in cols)
			{
				switch (c)
				{
					case Columns.Distance:
						values.Add(rec.Distance.ToString("F1"));
						break;
					default:
						values.Add("");
						break;
				}
			}
			return values;
		}
		/// <summary>
		/// Applies the same 67% rule against the 1430-unit total. For example, Lp, Date, both
		/// locations and Distance add up to 30+100+250+250+130 = 760 (factor about 0.53), so they
		/// stay portrait.
		/// </summary>
		public static bool LandScape(List<Columns> cols)
		{
			int selectedWidth = SelectedWidth(cols);
			int columnsWidth = ColumnsWidth();
			double factor = (double)selectedWidth / (double)columnsWidth;
			bool land = factor > 0.67;

			return land;
		}
		public static int SelectedWidth(List<Columns> cols)
		{
			int selectedWidth = 0;
			foreach (Columns c in cols)
			{
				selectedWidth += ColumnsWith[c];
			}
			return selectedWidth;
		}
		/// <summary>
		/// Rounds each distance to one decimal before adding, so 10.04 and 10.04 add to 20.0 rather
		/// than 20.08. Math.Round uses round-half-to-even by default. An empty list gives 0.
		/// </summary>
		public static double Summary(List<RepVatRecord> records)
		{
			double sum = 0;
			foreach (RepVatRecord r in records)
			{
				sum += Math.Round(r.Distance, 1);
			}
			return sum;
		}
		private static int ColumnsWidth()
		{
			int widthSum = 0;
			foreach (int c in ColumnsWith.Values)
			{
				widthSum += c;
			}
			return widthSum;
		}
	};
	/// <summary>
	/// Request to modify a VAT register entry. Its fields follow the base request fields on the
	/// wire.
	/// </summary>
	public class RepVatModRecRequest : GaltavanRequest
	{
		public int IdMeasureObject = -1;
		public FModRecordType ModType = FModRecordType.None;
		public VatRecDesc RecDesc = new VatRecDesc();
		public int IdDescOld1 = -1;
		public int IdDescOld2 = -1;
		public RepVatModRecRequest() : base(RequestType.RepVatRecMod)
		{					
		}
		/// <summary>
		/// Merges two register records into RecDesc as one trip. It returns false and changes
		/// nothing when the two start times fall on different days of the year. The
		/// earlier-starting record supplies start time, origin, worker and target, the later one
		/// supplies stop time and destination, and the distances add. When both start at the same
		/// moment, sourceRec counts as the earlier one.
		/// </summary>
		public bool LinkRecords(RepVatRecord sourceRec, RepVatRecord recToLink)
		{
			DateTime st1 = Tools.FromMyCarTime(sourceRec.RouteStart);
			DateTime st2 = Tools.FromMyCarTime(recToLink.RouteStart);
			if (st1.DayOfYear != st2.DayOfYear)
				return false;

			// For example, a source starting at 10:00 and a link starting at 08:00 give swap true.
			// The merged trip then runs from the link's start and origin to the source's stop and
			// destination.
			bool swap = (sourceRec.RouteStart > recToLink.RouteStart);
			RecDesc.Distance = sourceRec.Distance + recToLink.Distance;
			RecDesc.StartTime = swap ? recToLink.RouteStart : sourceRec.RouteStart;
			RecDesc.StopTime = swap ? sourceRec.RouteStop : recToLink.RouteStop;
			RecDesc.FromDesc = swap ? recToLink.RouteFrom : sourceRec.RouteFrom;
			RecDesc.ToDesc = swap ? sourceRec.RouteTo : recToLink.RouteTo;
			RecDesc.IdWorker = swap ? recToLink.IdWorker : sourceRec.IdWorker;
			RecDesc.RouteTarget = swap ? recToLink.RouteTarget : sourceRec.RouteTarget;
			RecDesc.IdDescription = -1;

			// Keeps the description ids of both inputs, in argument order, and both are serialized
			// with the request.
			IdDescOld1 = sourceRec.IdEventDesc;
			IdDescOld2 = recToLink.IdEventDesc;
			return true;
		}
		/// <summary>
		/// Copies the request-specific fields into a new request. RecDesc is replaced by whatever
		/// RecDesc.Clone returns.
		/// </summary>
		public RepVatModRecRequest Clone()
		{
			return new RepVatModRecRequest()
			{
				IdMeasureObject = this.IdMeasureObject,
				ModType = this.ModType,
				RecDesc = this.RecDesc.Clone(),
				IdDescOld1 = this.IdDescOld1,
				IdDescOld2 = this.IdDescOld2,
			};
		}
		/// <summary>
		/// Write order is base fields, IdMeasureObject, ModType as a 32-bit int, RecDesc, then both
		/// old ids. Deserialize reads in exactly this order, so any change must be made in both
		/// methods.
		/// </summary>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw); 
			bw.Write(IdMeasureObject);
			bw.Write((int)ModType);
			RecDesc.Serialize(bw);
			bw.Write(IdDescOld1);
			bw.Write(IdDescOld2);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			IdMeasureObject = br.ReadInt32();
			// The int is cast without a range check, so an unknown number becomes an undefined
			// FModRecordType value rather than an error.
			ModType = (FModRecordType)br.ReadInt32();
			RecDesc.Deserialize(br);
			IdDescOld1 = br.ReadInt32();
			IdDescOld2 = br.ReadInt32();
		}

	}
	/// <summary>
	/// Reply to a modify request. IdDescription stays -1 unless the sender sets it before
	/// serializing.
	/// </summary>
	public class RepVatModRecReply : GaltavanReply
    {		
		public int IdDescription = -1;

		public RepVatModRecReply() : base(RequestType.RepVatRecMod, ResultCodes.Ok)
		{	
		}
		public RepVatModRecReply(ResultCodes code) : base(RequestType.RepVatRecMod, code)
		{
		}
		/// <summary>
		/// Carries over the result code and IdDescription.
		/// </summary>
		public RepVatModRecReply Clone()
		{
			return new RepVatModRecReply(ResultCode)
			{
				IdDescription = this.IdDescription,
			};
		}
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			bw.Write(IdDescription);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			IdDescription = br.ReadInt32();
		}
	}
	/// <summary>
	/// Request to delete one VAT register entry identified by IdDesc, which is serialized after the
	/// base request fields.
	/// </summary>
	public class RepVatDelRecRequest : GaltavanRequest
	{
		public int IdDesc = -1;
		public RepVatDelRecRequest() : base(RequestType.RepVatDelRec)
		{
		}
		public RepVatDelRecRequest Clone()
		{
			return new RepVatDelRecRequest()
			{
				IdDesc = this.IdDesc,
			};
		}
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			bw.Write(IdDesc);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			IdDesc = br.ReadInt32();
		}

	}
	/// <summary>
	/// The delete reply carries only what the base reply serializes; its Serialize and Deserialize
	/// add nothing.
	/// </summary>
	public class RepVatDelRecReply : GaltavanReply
    {		
		public RepVatDelRecReply() : base(RequestType.RepVatDelRec, ResultCodes.Ok)
		{
		}
		public RepVatDelRecReply(ResultCodes code) : base(RequestType.RepVatDelRec, code)
		{
		}
		public RepVatDelRecReply Clone()
		{
			return new RepVatDelRecReply(ResultCode);
		}
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
		}
	}
	/// <summary>
	/// Requests the VAT register of one vehicle between From and To. Lang selects the label set,
	/// and its default "PL" matches a key of the config dictionaries.
	/// </summary>
	public class RepVatRequest : GaltavanRequest
	{
		public int From;
		public int To;
		public int VehicleId;
		public string Lang = "PL";

		public RepVatRequest() : base (RequestType.RepVat)
		{
		}
		/// <summary>
		/// Copies SessionID along with the request's own fields.
		/// </summary>
		public RepVatRequest Clone()
		{
			return new RepVatRequest()
			{
				SessionID = this.SessionID,
				From = this.From,
				To = this.To,
				VehicleId = this.VehicleId,
				Lang = this.Lang,
			};
		}
		/// <summary>
		/// The three ints are written before Lang, in the same order Deserialize reads them. Lang
		/// uses BinaryWriter's length-prefixed string format, which ReadString expects.
		/// </summary>
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			bw.Write(From);
			bw.Write(To);
			bw.Write(VehicleId);
			bw.Write(Lang);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			From = br.ReadInt32();
			To = br.ReadInt32();
			VehicleId = br.ReadInt32();
			Lang = br.ReadString();
		}
	}
}
