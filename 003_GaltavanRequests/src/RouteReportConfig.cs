/*
 * Turns route segments into rows of display strings for a tabular route report, one cell per
 * requested column, and supplies the column headers, translated words and relative column widths
 * such a report uses. Callers pick a list of Columns values. GetColumnsVaues formats one segment
 * per row, while Summary folds a list of segments into a single RouteSegment that GetSummaryVaues
 * then formats as a totals row. LandScape compares the summed widths of the chosen columns with
 * the width of all columns to pick the page orientation. Names and Translator are keyed by the
 * "PL" or "EN" language code, and ColumnsWith by Columns value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataObjects;

namespace Galtavan.Requests
{
  /// <summary>
  /// Static holder for the formatting methods, the Columns and Words enums and the lookup tables;
  /// it keeps no per-call state.
  /// </summary>
  public static class RouteReportConfig
  {
    /// <summary>
    /// Builds one report row for a segment, adding exactly one string per entry in cols and in the
    /// same order, so the row lines up with a header built from the same list; a repeated column
    /// gives a repeated cell. When p is given it names the driver; otherwise the segment's RFID is
    /// shown, split in half by a space when splitRFID is true.
    /// </summary>
    public static List<string> GetColumnsVaues(List<Columns> cols, RouteSegment segm, Person p, bool splitRFID = true)
    {
      var row = new List<string>();
      // Only the address and time columns are filled for every segment; all measured values and
      // the driver stay blank unless the segment is flagged as a complete route.
      var isdet = segm.IsCompleteRoute;
      foreach (var item in cols)
      {
        switch (item)
        {
          case Columns.LocationStart:
            row.Add(segm.AddressStart);
            break;

          case Columns.LocationStop:
            row.Add(segm.AddressStop);
            break;

          case RouteReportConfig.Columns.StartTime:
            // The raw segment time is converted by Tools.FromMyCarTime and shifted to local time;
            // the "\n" in the format puts date and time on separate lines within one cell.
            row.Add(DataObjects.Tools.FromMyCarTime(segm.StartTime).ToLocalTime().ToString("yyyy-MM-dd\nHH:mm:ss"));
            break;

          case RouteReportConfig.Columns.StopTime:
            row.Add(DataObjects.Tools.FromMyCarTime(segm.StopTime).ToLocalTime().ToString("yyyy-MM-dd\nHH:mm:ss"));
            break;

          case RouteReportConfig.Columns.RouteTime:
            // Duration is the difference of the raw times taken as seconds. Above one day it is
            // written as days.hours:minutes:seconds, e.g. 90061 s gives "01.01:01:01"; otherwise
            // hours are total hours, e.g. 3725 s gives "01:02:05", and exactly 86400 s, where
            // TotalDays is 1 and not above it, gives "24:00:00".
            var tss = TimeSpan.FromSeconds(segm.StopTime - segm.StartTime);
            if (tss.TotalDays > 1)
              row.Add(String.Format("{0:D2}.{1:D2}:{2:D2}:{3:D2}", (int)tss.TotalDays, tss.Hours, tss.Minutes, tss.Seconds));
            else
              row.Add(String.Format("{0:D2}:{1:D2}:{2:D2}", (int)tss.TotalHours, tss.Minutes, tss.Seconds));
            break;

          default:
            if (isdet)
            {
              switch (item)
              {
                case RouteReportConfig.Columns.Distance:
                  // Numbers use the current culture's decimal separator; F1 rounds to one decimal
                  // place.
                  row.Add(segm.Length.ToString("F1"));
                  break;

                case RouteReportConfig.Columns.SpeedAvg:
                  row.Add(segm.SpeedAvg.ToString("F1"));
                  break;

                case RouteReportConfig.Columns.SpeedMax:
                  row.Add(segm.SpeedMax.ToString("F1"));
                  break;

                case RouteReportConfig.Columns.OverSpeedCnt:
                  row.Add(segm.OverSpeedLimitsCnt.ToString());
                  break;

                case RouteReportConfig.Columns.OverSpeedMax:
                  row.Add(segm.OverSpeedLimit.ToString("F0"));
                  break;

                case RouteReportConfig.Columns.AvgBreak:
                  row.Add(segm.AvgBreak.ToString("F3"));
                  break;

                case RouteReportConfig.Columns.AvgAcc:
                  row.Add(segm.AvgAcc.ToString("F3"));
                  break;

                case RouteReportConfig.Columns.Over120Distance:
                  row.Add(segm.Over120Distance.ToString("F1"));
                  break;

                case RouteReportConfig.Columns.UsedEnergy:
                  row.Add(segm.UsedEnergy.ToString("F0"));
                  break;

                case RouteReportConfig.Columns.SharpCurve:
                  row.Add(segm.TurnsCnt.ToString("F0"));
                  break;

                case RouteReportConfig.Columns.BrakingCnt:
                  row.Add(segm.BrakingCnt.ToString("F0"));
                  break;

                case RouteReportConfig.Columns.FuelUsage:
                  // Zero or negative fuel readings leave the cell blank rather than printing
                  // "0.0", which also keeps the unit from being appended.
                  if (segm.FuelUsed > 0)
                    row.Add(segm.FuelUsed.ToString("F1"));
                  else
                    row.Add("");
                  break;

                case RouteReportConfig.Columns.Combustion:
                  if (segm.FuelCombustion > 0)
                    row.Add(segm.FuelCombustion.ToString("F1"));
                  else
                    row.Add("");
                  break;

                case RouteReportConfig.Columns.DriverName:
                  // A known person takes precedence over the RFID; a zero or negative RFID leaves
                  // the cell empty.
                  if (p != null)
                    row.Add(p.ToString());
                  else
                    if (segm.RFID > 0)
                  {
                    string ss = segm.RFID.ToString();
                    if( splitRFID)
                      row.Add(ss.Insert(ss.Length / 2, " "));
                    else
                      row.Add(ss);
                  }
                  else
                    row.Add("");
                  break;
                // Any column without its own case still gets an empty cell so later positions stay
                // aligned.
                default:
                  row.Add("");
                  break;
              }
            }
            else
              row.Add("");
            break;
        }

        // row.Last() is the cell just added for item, since every branch adds exactly one; units
        // are appended only to non-empty cells so blank cells stay blank.
        if (!string.IsNullOrEmpty(row.Last()))
          row[row.Count - 1] += GetValueUnit(item);

      }

      return row;
    }

    /// <summary>
    /// Maps a column to the unit suffix appended after its value; columns with no unit, such as
    /// times, counts, addresses and the driver, get an empty string.
    /// </summary>
    private static string GetValueUnit (Columns col)
    {
      switch (col)
      {
        case Columns.Distance:
          return " km";

        case Columns.SpeedAvg:
          return " km/h";

        case Columns.SpeedMax:
          return " km/h";

        case Columns.OverSpeedMax:
          return " km/h";

        case Columns.FuelUsage:
          return " l";

        case Columns.Combustion:
          return " l/100km";

        case Columns.Over120Distance:
          return " km";

        case Columns.AvgBreak:
          return " g";

        case Columns.AvgAcc:
          return " g";

        case Columns.UsedEnergy:
          return "/1km";
      }

      return "";
    }

    /// <summary>
    /// Formats a totals row, normally from the RouteSegment built by Summary, with one cell per
    /// column as in GetColumnsVaues but without the complete-route check; address, start time, stop
    /// time and driver columns always come out blank.
    /// </summary>
    public static List<string> GetSummaryVaues(List<Columns> cols, RouteSegment segm)
    {
      var row = new List<string>();
      foreach (var item in cols)
      {
        switch (item)
        {
          case RouteReportConfig.Columns.RouteTime:
            // With a Summary result StartTime is 0 and StopTime the summed seconds, so this shows
            // total driving time.
            var tss = TimeSpan.FromSeconds(segm.StopTime - segm.StartTime);
            if (tss.TotalDays > 1)
              row.Add(String.Format("{0:D2}.{1:D2}:{2:D2}:{3:D2}", (int)tss.TotalDays, tss.Hours, tss.Minutes, tss.Seconds));
            else
              row.Add(String.Format("{0:D2}:{1:D2}:{2:D2}", (int)tss.TotalHours, tss.Minutes, tss.Seconds));
            break;

          case RouteReportConfig.Columns.Distance:
            row.Add(segm.Length.ToString("F1"));
            break;

          case RouteReportConfig.Columns.SpeedAvg:
            row.Add(segm.SpeedAvg.ToString("F1"));
            break;

          case RouteReportConfig.Columns.SpeedMax:
            row.Add(segm.SpeedMax.ToString("F1"));
            break;

          case RouteReportConfig.Columns.OverSpeedCnt:
            row.Add(segm.OverSpeedLimitsCnt.ToString());
            break;

          case RouteReportConfig.Columns.OverSpeedMax:
            row.Add(segm.OverSpeedLimit.ToString("F0"));
            break;

          case RouteReportConfig.Columns.AvgBreak:
            row.Add(segm.AvgBreak.ToString("F3"));
            break;

          case RouteReportConfig.Columns.AvgAcc:
            row.Add(segm.AvgAcc.ToString("F3"));
            break;

          case RouteReportConfig.Columns.Over120Distance:
            row.Add(segm.Over120Distance.ToString("F1"));
            break;

          case RouteReportConfig.Columns.UsedEnergy:
            row.Add(segm.UsedEnergy.ToString("F0"));
            break;

          case RouteReportConfig.Columns.SharpCurve:
            row.Add(segm.TurnsCnt.ToString("F0"));
            break;

          case RouteReportConfig.Columns.BrakingCnt:
            row.Add(segm.BrakingCnt.ToString("F0"));
            break;

          case RouteReportConfig.Columns.FuelUsage:
            // Fuel values below 0.0001 are blank here, whereas GetColumnsVaues blanks only zero or
            // negative values.
            if (segm.FuelUsed >= 0.0001)
              row.Add(segm.FuelUsed.ToString("F1"));
            else
              row.Add("");
            break;

          case RouteReportConfig.Columns.Combustion:
            if (segm.FuelCombustion >= 0.0001)
              row.Add(segm.FuelCombustion.ToString("F1"));
            else
              row.Add("");
            break;

          default:
            row.Add("");
            break;
        }
        if (!string.IsNullOrEmpty(row.Last()))
          row[row.Count - 1] += GetValueUnit(item);
      }
      return row;
    }

    /// <summary>
    /// Sprawdza czy raport lepiej zrobić poziomo czy pionowo napisiany
    /// </summary>
    /// <param name="cols">Lista kolumn czyli jakie będą dane w raporcie</param>
    /// <returns>true jeżeli poziomo czyli landscape</returns>
    public static bool LandScape(List<Columns> cols)
    {
      // Widths sum to 1480 over all columns, so the report turns landscape once the selected
      // columns exceed about 992; the two addresses, two times and route time total 550, a ratio
      // of about 0.37, which stays portrait.
      return SelectedWidth(cols) / (double)ColumnsWidth() > 0.67;
    }

    /// <summary>
    /// Adds the ColumnsWith entry of each selected column; a repeated column is counted each time,
    /// and an empty list gives 0.
    /// </summary>
    public static int SelectedWidth(List<Columns> cols)
    {
      int sum = 0;
      foreach (var item in cols)
      {
        sum += ColumnsWith[item];
      }
      return sum;

    }

    /// <summary>
    /// Folds segments into one synthetic RouteSegment: durations, distances, counts and fuel are
    /// summed, maximum speeds are taken as maxima, and braking, acceleration and energy are
    /// averaged over only the segments where those values are positive. Non-positive values of any
    /// field are skipped, so they neither lower a sum nor count toward an average.
    /// </summary>
    public static RouteSegment Summary(List<RouteSegment> segm)
    {
      RouteSegment res = new RouteSegment();
      int ss = 0;
      res.FuelCombustion = 0;
      res.FuelUsed = 0;
      int cntb = 0;
      int cnta = 0;
      int cnte = 0;
      foreach (var item in segm)
      {
        // ss accumulates segment time in seconds as an int; zero or negative durations are
        // ignored.
        if (item.StopTime - item.StartTime > 0)
          ss += item.StopTime - item.StartTime;
        if (item.Length > 0)
          res.Length += item.Length;

        if (item.SpeedMax > 0)
          if (item.SpeedMax > res.SpeedMax)
            res.SpeedMax = item.SpeedMax;

        if (item.OverSpeedLimitsCnt > 0)
          res.OverSpeedLimitsCnt += item.OverSpeedLimitsCnt;

        if (item.OverSpeedLimit > 0)
          if (item.OverSpeedLimit > res.OverSpeedLimit)
            res.OverSpeedLimit = item.OverSpeedLimit;

        if (item.FuelUsed > 0)
          res.FuelUsed += item.FuelUsed;

        if (item.AvgBreak > 0)
        {
          res.AvgBreak += item.AvgBreak;
          cntb++;
        }

        if (item.AvgAcc > 0)
        {
          res.AvgAcc += item.AvgAcc;
          cnta++;
        }

        if (item.Over120Distance > 0)
          res.Over120Distance += item.Over120Distance;

        if (item.UsedEnergy > 0)
        {
          res.UsedEnergy += item.UsedEnergy;
          cnte++;
        }

        if (item.BrakingCnt > 0)
          res.BrakingCnt += item.BrakingCnt;

        if (item.TurnsCnt > 0)
          res.TurnsCnt += item.TurnsCnt;
      }
      // Start is set to 0 and stop to the total seconds, so StopTime - StartTime yields the summed
      // duration used by the RouteTime column; with no positive duration both keep the values of a
      // new RouteSegment.
      if (ss > 0)
      {
        res.StartTime = 0;
        res.StopTime = ss;
      }
      // Average speed comes from total distance over total time, not from segment averages;
      // multiplying per-second distance by 3600 gives a per-hour figure, matching the km and km/h
      // units in GetValueUnit.
      if (res.Length > 0 && ss > 0)
        res.SpeedAvg = res.Length / ss * 3600;
      else
        res.SpeedAvg = 0;

      // Combustion is fuel per 100 units of distance, derived from the sums rather than averaged
      // per segment; it becomes 0 when there is no distance.
      if (res.Length > 0)
        res.FuelCombustion = res.FuelUsed / res.Length * 100;
      else
        res.FuelCombustion = 0;

      // Each average divides by the number of segments that contributed a positive value, e.g.
      // AvgAcc values 0.2, 0 and 0.4 give 0.6 / 2 = 0.3; with no contributors the result is 0.
      if (cnta != 0)
        res.AvgAcc = res.AvgAcc / cnta;
      else
        res.AvgAcc = 0;

      if (cntb != 0)
        res.AvgBreak = res.AvgBreak / cntb;
      else
        res.AvgBreak = 0;

      if (cnte != 0)
        res.UsedEnergy = res.UsedEnergy / cnte;
      else
        res.UsedEnergy = 0;

      return res;
    }

    /// <summary>
    /// Total width of every column in ColumnsWith, used as the denominator in LandScape.
    /// </summary>
    private static int ColumnsWidth()
    {
      int sum = 0;
      foreach (var item in ColumnsWith.Values)
      {
        sum += item;
      }
      return sum;
    }

    /// <summary>
    /// Header labels per language code, "PL" or "EN"; each inner table has an entry for every
    /// Columns value.
    /// </summary>
    public static Dictionary<string, Dictionary<Columns, string>> Names = new Dictionary<string, Dictionary<Columns, string>>
    {
      {"PL", new Dictionary<Columns, string>{
        {Columns.LocationStart,"Start"},
        {Columns.LocationStop,"Stop"},
        {Columns.StartTime,"Początek"},
        {Columns.StopTime,"Koniec"},
        {Columns.RouteTime,"Czas"},
        {Columns.Distance,"Dystans"},
        {Columns.SpeedAvg,"V śred."},
        {Columns.SpeedMax,"V max"},
        {Columns.OverSpeedCnt,"Przekr."},
        {Columns.OverSpeedMax,"Max przekr."},
        {Columns.FuelUsage,"Zużycie"},
        {Columns.Combustion,"Spalanie"},
        {Columns.DriverName,"Kierowca"},
        {Columns.AvgBreak,"Śr. hamow."},
        {Columns.AvgAcc,"Śr. przyspie."},
        {Columns.Over120Distance,"Dyst. >120"},
        {Columns.UsedEnergy,"Zuzy. ener."},
        {Columns.BrakingCnt,"Hamowania"},
        {Columns.SharpCurve,"O. zakręty"}
        }},

      {"EN", new Dictionary<Columns, string>{
        {Columns.LocationStart,"Start"},
        {Columns.LocationStop,"Stop"},
        {Columns.StartTime,"Begin"},
        {Columns.StopTime,"End"},
        {Columns.RouteTime,"Time"},
        {Columns.Distance,"Length"},
        {Columns.SpeedAvg,"V avg."},
        {Columns.SpeedMax,"V max"},
        {Columns.OverSpeedCnt,"Over speeds."},
        {Columns.OverSpeedMax,"Max over"},
        {Columns.FuelUsage,"Fuel usage"},
        {Columns.Combustion,"Combustion"},
        {Columns.DriverName,"Driver"},
        {Columns.AvgBreak,"Avg braking"},
        {Columns.AvgAcc,"Avg acceleration"},
        {Columns.Over120Distance,"Dist. >120"},
        {Columns.UsedEnergy,"Cnsum. energy"},
        {Columns.BrakingCnt,"Braking"},
        {Columns.SharpCurve,"Dang. courve"}
        }}
    };

    /// <summary>
    /// Report columns that callers choose from; each value has a label in Names and a width in
    /// ColumnsWith.
    /// </summary>
    public enum Columns
    {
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
    }

    /// <summary>
    /// Keys for report words other than column headers, translated through Translator.
    /// </summary>
    public enum Words
    {
      Subject,
      Generate,
      hour,
      MailSubject,
      MailBody
    }

    /// <summary>
    /// Report words per language code, with the same "PL" and "EN" keys as Names and an entry for
    /// each Words value.
    /// </summary>
    public static Dictionary<string, Dictionary<Words, string>> Translator = new Dictionary<string, Dictionary<Words, string>>{
      {"PL", new Dictionary<Words, string>{
        {Words.Subject, "Raport tras"},
        {Words.Generate,"Wygenerowano"},
        {Words.hour,"godz."},
        {Words.MailSubject, "Raport systemu MyCar Biznes"},
        {Words.MailBody, "Raport systemu MyCar Biznes"}
        }},

      {"EN", new Dictionary<Words, string>{
        {Words.Subject, "Routes report"},
        {Words.Generate,"Generated"},
        {Words.hour,"hour"},
        {Words.MailSubject, "Report from MyCar Biznes"},
        {Words.MailBody, "Report from MyCar Biznes"}
        }}
    };


    /// <summary>
    /// Relative widths per column; LandScape uses only their ratio, so scaling every value alike
    /// leaves its result unchanged. SelectedWidth indexes this table directly, so a column value
    /// without an entry here would throw.
    /// </summary>
    public static Dictionary<RouteReportConfig.Columns, int> ColumnsWith = new Dictionary<RouteReportConfig.Columns, int>
    {
      {Columns.LocationStart,150},
      {Columns.LocationStop,150},
      {Columns.StartTime,90},
      {Columns.StopTime,90},
      {Columns.RouteTime,70},
      {Columns.Distance,70},
      {Columns.SpeedAvg,60},
      {Columns.SpeedMax,60},
      {Columns.OverSpeedCnt,60},
      {Columns.OverSpeedMax,80},
      {Columns.FuelUsage,60},
      {Columns.Combustion,60},
      {Columns.DriverName,60},
      {Columns.AvgBreak,70},
      {Columns.AvgAcc,70},
      {Columns.Over120Distance,70},
      {Columns.UsedEnergy,70},
      {Columns.BrakingCnt,70},
      {Columns.SharpCurve,70},
    };

  }
}
