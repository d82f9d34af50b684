/*
 * Tests two kinds of static report logic. RepEcoRatingsTests feeds fixed counts into the
 * RepEcoReply rating functions and checks the scores and the null cases. ReportConfigTests builds
 * route and VAT report rows and summaries from segments and records, and checks the formatted cell
 * texts and the choice of landscape layout. xUnit creates a new ReportConfigTests instance for
 * each test and disposes it afterwards, so the invariant culture set in the constructor holds for
 * exactly one test. That keeps "." as the decimal separator in texts such as "120.0 km".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DataObjects;
using Galtavan.Requests;
using Xunit;

namespace GaltavanRequests.Tests
{
    public class RepEcoRatingsTests
    {
        [Fact]
        public void SafeAndEcoRatingsFromCounts()
        {
            // 3 turns over 150 km is 2 per 100 km, which rates (20 - 2) / 20 = 90.
            double? turns = RepEcoReply.TurnsRating(RepEcoReply.Count100km(3, 150).Value);
            // Ratings come back as nullable doubles; the third argument compares to nine decimal
            // places.
            Assert.Equal(90.0, turns.Value, 9);
            // Five braking events rate 75.
            Assert.Equal(75.0, RepEcoReply.BrakingRating(5).Value, 9);
            // A count of 45 gives 0 rather than a negative score.
            Assert.Equal(0.0, RepEcoReply.SpeedLimitRaiting(45).Value, 9);
            // Three top ratings combine into a top safety rating of 100.
            Assert.Equal(100.0, RepEcoReply.SafeRating(100, 100, 100).Value, 9);
            // A missing rating counts as 0: 90 * 0.4 + 0 + 0 * 0.2.
            Assert.Equal(36.0, RepEcoReply.SafeRating(turns, null, 0).Value, 9);

            Assert.Equal(75.0, RepEcoReply.AvgDecelerationRating(0.12).Value, 9);
            Assert.Equal(100.0, RepEcoReply.AvgAccelerationRating(0.01).Value, 9);
            Assert.Equal(0.0, RepEcoReply.OverSpeedLenRating(100).Value, 9);
            Assert.Equal(50.0, RepEcoReply.AccIntensitySumRating(7000).Value, 9);
            // Four eco ratings combine into one weighted score; this set of inputs gives 77.5.
            Assert.Equal(77.5, RepEcoReply.EcoRating(100, 100, 50, 75).Value, 9);
        }

        [Fact]
        public void RatingsOfNoDistanceOrNegativeCountsAreMissing()
        {
            // Zero distance gives null, so no per-100-km value is divided out.
            Assert.Null(RepEcoReply.Count100km(3, 0));
            // A negative count gives 0 per 100 km, not a negative rate.
            Assert.Equal(0.0, RepEcoReply.Count100km(-3, 100).Value);
            // A negative input to a rating function yields null, a missing rating, instead of a
            // score.
            Assert.Null(RepEcoReply.TurnsRating(-1));
            Assert.Null(RepEcoReply.AvgDecelerationRating(-0.1));
            // Unlike the single ratings, the combined eco rating with every input missing is 0,
            // not null.
            Assert.Equal(0.0, RepEcoReply.EcoRating(null, null, null, null).Value);
        }
    }

    public class ReportConfigTests : IDisposable
    {
        /// <summary>
        /// Captured when the instance is built, before the constructor switches the thread to the
        /// invariant culture, so Dispose can put it back.
        /// </summary>
        readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public ReportConfigTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }

        [Fact]
        public void RouteReportSummaryRow()
        {
            var segs = new List<RouteSegment>
            {
                new RouteSegment { StartTime = 0, StopTime = 3600, Length = 50, SpeedMax = 100, OverSpeedLimitsCnt = 2, OverSpeedLimit = 20, FuelUsed = 4, AvgBreak = 0.2, UsedEnergy = 10, BrakingCnt = 1, TurnsCnt = 2 },
                new RouteSegment { StartTime = 4000, StopTime = 7600, Length = 70, SpeedMax = 120, OverSpeedLimit = 15, FuelUsed = -1, AvgBreak = 0.4, AvgAcc = 0.3, BrakingCnt = 3 },
                new RouteSegment { StartTime = 8000, StopTime = 8000, Length = 0, SpeedMax = -5, BrakingCnt = -2 },
            };
            // StopTime comes out as 7200, the summed driving time 3600 + 3600 + 0, not the latest
            // stop at 8000. The average speed is then 120 km over 2 h, which is 60.
            RouteSegment sum = RouteReportConfig.Summary(segs);
            Assert.Equal(60f, sum.SpeedAvg, 4);
            // Length is 50 + 70 + 0 = 120. SpeedMax is 120, with -5 ignored. BrakingCnt is 1 + 3 =
            // 4, with -2 ignored. FuelUsed is 4, with the -1 reading skipped. AvgBreak is (0.2 +
            // 0.4) / 2 = 0.3 and AvgAcc is 0.3, so zero values do not lower the averages.
            Assert.Equal(new object[] { 0, 7200, 120f, 120f, 2, 20f, 4f, 0.3, 0.3, 10.0, 4, 2 },
                         new object[] { sum.StartTime, sum.StopTime, sum.Length, sum.SpeedMax, sum.OverSpeedLimitsCnt, sum.OverSpeedLimit, sum.FuelUsed, Math.Round(sum.AvgBreak, 9), sum.AvgAcc, sum.UsedEnergy, sum.BrakingCnt, sum.TurnsCnt });
            // Combustion is fuel per 100 km: 4 / 120 × 100 ≈ 3.33, printed below as "3.3 l/100km".
            Assert.Equal(4.0 / 120 * 100, sum.FuelCombustion, 5);

            var cols = new List<RouteReportConfig.Columns>
            {
                RouteReportConfig.Columns.RouteTime, RouteReportConfig.Columns.Distance, RouteReportConfig.Columns.SpeedAvg,
                RouteReportConfig.Columns.FuelUsage, RouteReportConfig.Columns.Combustion, RouteReportConfig.Columns.UsedEnergy,
                RouteReportConfig.Columns.DriverName, RouteReportConfig.Columns.LocationStart
            };
            // Cells are formatted per column in the given order. Driver name and start location
            // have no summary value and come out as empty strings.
            Assert.Equal(new[] { "02:00:00", "120.0 km", "60.0 km/h", "4.0 l", "3.3 l/100km", "10/1km", "", "" },
                         RouteReportConfig.GetSummaryVaues(cols, sum));

            // No fuel reading: fuel cells stay empty, without a unit.
            RouteSegment noFuel = RouteReportConfig.Summary(new List<RouteSegment> { new RouteSegment { StopTime = 90000, Length = 10 } });
            // 90000 s is 25 h, so the time span prints with a day part as "01.01:00:00". The fuel
            // and combustion cells stay empty.
            Assert.Equal(new[] { "01.01:00:00", "", "" },
                         RouteReportConfig.GetSummaryVaues(new List<RouteReportConfig.Columns> { RouteReportConfig.Columns.RouteTime, RouteReportConfig.Columns.FuelUsage, RouteReportConfig.Columns.Combustion }, noFuel));
        }

        [Fact]
        public void RouteReportRowsAndLayout()
        {
            var cols = new List<RouteReportConfig.Columns>
            {
                RouteReportConfig.Columns.LocationStart, RouteReportConfig.Columns.RouteTime, RouteReportConfig.Columns.Distance,
                RouteReportConfig.Columns.FuelUsage, RouteReportConfig.Columns.DriverName
            };
            // FuelUsed is 0 here, which prints as an empty cell rather than "0.0 l".
            var seg = new RouteSegment { AddressStart = "Baza", StartTime = 0, StopTime = 5400, Length = 12.34f, FuelUsed = 0, RFID = 12345678 };
            // 12.34 is rounded to one decimal, giving "12.3 km". With no person, the driver cell
            // shows the RFID split into groups of four digits.
            Assert.Equal(new[] { "Baza", "01:30:00", "12.3 km", "", "1234 5678" }, RouteReportConfig.GetColumnsVaues(cols, seg, null));
            // The extra false argument turns off the digit grouping.
            Assert.Equal("12345678", RouteReportConfig.GetColumnsVaues(cols, seg, null, false)[4]);
            // With a person given, the driver cell shows the last name followed by the first name.
            Assert.Equal("Kowalski Jan", RouteReportConfig.GetColumnsVaues(cols, seg, new Person(1, "Kowalski", "Jan", 0))[4]);

            // A segment that is no complete route keeps place and time but no measurements.
            seg.IsCompleteRoute = false;
            // Place and duration stay; the measurement cells and the driver cell go empty.
            Assert.Equal(new[] { "Baza", "01:30:00", "", "", "" }, RouteReportConfig.GetColumnsVaues(cols, seg, null));

            var starts = new List<RouteReportConfig.Columns> { RouteReportConfig.Columns.StartTime };
            // The start time is shown in local time, with a newline between the date and the time.
            Assert.Equal(Tools.FromMyCarTime(0).ToLocalTime().ToString("yyyy-MM-dd\nHH:mm:ss"), RouteReportConfig.GetColumnsVaues(starts, seg, null)[0]);

            // Five columns fit the portrait layout; the full set of columns needs landscape.
            Assert.False(RouteReportConfig.LandScape(cols));
            Assert.True(RouteReportConfig.LandScape(new List<RouteReportConfig.Columns>((RouteReportConfig.Columns[])Enum.GetValues(typeof(RouteReportConfig.Columns)))));
        }

        [Fact]
        public void VatReportRowsSummaryAndLayout()
        {
            var recs = new List<RepVatRecord>
            {
                new RepVatRecord { RouteStart = 1000, RouteTarget = "Klient", RouteFrom = "Baza", RouteTo = "Magazyn", Distance = 1.04f, Odometer = 1234.56 },
                new RepVatRecord { Distance = 1.04f },
            };
            // Each distance is rounded before it is added, as printed.
            double total = VatReportConfig.Summary(recs);
            // 1.04 is rounded to 1.0 twice, giving 2.0 rather than the rounded raw sum 2.08 → 2.1.
            Assert.Equal(2.0, total, 9);

            var cols = new List<VatReportConfig.Columns>
            {
                VatReportConfig.Columns.Lp, VatReportConfig.Columns.Date, VatReportConfig.Columns.Target, VatReportConfig.Columns.LocationStart,
                VatReportConfig.Columns.LocationStop, VatReportConfig.Columns.Distance, VatReportConfig.Columns.DriverName,
                VatReportConfig.Columns.Counter, VatReportConfig.Columns.Signature
            };
            // The Lp cell shows the row number passed in (3), and the date shows only the local
            // day. The distance 1.04 prints as "1.0" and the odometer 1234.56 as "1234.6". The
            // signature cell is empty.
            Assert.Equal(new[] { "3", Tools.FromMyCarTime(1000).ToLocalTime().ToString("yyyy-MM-dd"), "Klient", "Baza", "Magazyn", "1.0", "Kowalski Jan", "1234.6", "" },
                         VatReportConfig.GetColumnsVaues(cols, recs[0], new Person(1, "Kowalski", "Jan", 0), 3));
            // Without a person, the driver cell of a VAT row is empty.
            Assert.Equal("", VatReportConfig.GetColumnsVaues(cols, recs[0], null, 3)[6]);
            // Only the distance cell is filled in the summary row; every other column gives an
            // empty string.
            Assert.Equal(new[] { "", "", "", "", "", "2.0", "", "", "" },
                         VatReportConfig.GetSummaryVaues(cols, new RepVatRecord { Distance = (float)total }));

            // These nine columns need landscape, while the three-column set fits portrait.
            Assert.True(VatReportConfig.LandScape(cols));
            Assert.False(VatReportConfig.LandScape(new List<VatReportConfig.Columns> { VatReportConfig.Columns.Lp, VatReportConfig.Columns.Date, VatReportConfig.Columns.Distance }));
            // Column titles are looked up first by language code, then by column.
            Assert.Equal("Podpis pracownika", VatReportConfig.Names["PL"][VatReportConfig.Columns.Signature]);
        }
    }
}
