/*
 * Runs the app's own view models and CacheMgr jobs against the fixture's server once the app has
 * logged in: tacho rows filled from web-socket pushes, eco report rows and their ratings, vehicle
 * rows built from the fleet status, driver photos and maps made through PhoneImages, and analytics
 * hits. The tests read what the login loaded into CacheMgr, such as vehicles and persons, and wait
 * with WaitFor or WaitForResult for work that finishes in the background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using AppsLibrary;
using AppsLibrary.Cache;
using DataObjects;
using Galtavan.Requests;
using MyCar.ViewModels;
using MyCarWebAPIsrv.API;
using PhoneHost;
using Vehicle = DataObjects.Vehicle;
using Xunit;

namespace MyCar.Tests
{
    /// <summary>
    /// The app's own jobs, each run after the app has started and logged in to the fleet-server
    /// stand-in.
    /// </summary>
    [Collection("Phone")]
    public class JobsTests
    {
        readonly PhoneFixture Phone;

        public JobsTests(PhoneFixture phone)
        {
            // xUnit makes a new instance for each test, so every test starts the app and logs in
            // again first.
            Phone = phone;
            Phone.StartApp(new PhoneParamStore(null));
        }

        [Fact]
        public void TachoListStartFillsTheRowsFromTheWebSocketWithDriverNamesFromCachedPersons()
        {
            var list = new TachoListViewModel();
            // Before any push the list holds exactly one row, with a placeholder driver text.
            TachoViewModel row = Assert.Single(list.TachoVehicles);
            Assert.Equal("Ciężarówka 1", row.VehicleName);
            Assert.Equal("Trwa pobieranie danych", row.DriverName);

            Assert.True(list.Start().Wait(TimeSpan.FromSeconds(60)) && list.Started);
            try
            {
                // Worked times: a drive time of 5400 shows as 1:30 h and 01:30, a rest of 600 as
                // 10 min, 3600 as 60 min, 86400 as 24:00 h, slot 2's rest of 90000 as 1 d 1 h, and
                // a Rest_45min of -1 as a dash. The card numbers are matched to cached persons for
                // the names.
                Push(new WSTachoStatus
                {
                    IdVehicle = 1,
                    Time = DateTime.UtcNow,
                    Slot1 = new WSTachoSlotDetails { IDCard = 9876543210987, State = (int)TachoViewModel.ETachoStatus.Drive, DayTime_Drive = 5400, DayTime_Rest = 600, Act_DaysInWeek = 3, Rest_45min = -1, Act_2Weeks = 3600, Act_45h = 86400 },
                    Slot2 = new WSTachoSlotDetails { IDCard = 1234567890123, State = (int)TachoViewModel.ETachoStatus.Rest, DayTime_Rest = 90000 },
                }, () => row.DriverName == "Wiśniewski Piotr");

                Assert.Equal(TachoViewModel.ETachoStatus.Drive, row.State);
                Assert.Equal("1:30 h", row.CurrentStateTime);
                TachoSlotViewModel slot1 = row.Slot1Model, slot2 = row.Slot2Model;
                Assert.Equal("Karta 9876543210987", slot1.IDCard);
                Assert.Equal("Jazda", slot1.StateName);
                Assert.Equal("01:30", slot1.DayTime_DriveDetails);
                Assert.Equal("10 min", slot1.DayTime_Rest);
                Assert.Equal("60 min", slot1.Act_2Weeks);
                Assert.Equal("24:00 h", slot1.Act_45h);
                Assert.Equal("Brak", slot1.DayTime_WorkDetails);
                Assert.Equal("3 d", slot1.Act_DaysInWeek);
                Assert.Equal("-", slot1.Rest_45min);
                Assert.Equal("-", slot1.StartDay);
                Assert.Equal("Kowalski Jan", slot2.DriverName);
                Assert.Equal("Odpoczynek", slot2.StateName);
                Assert.Equal("1 d 1 h", slot2.CurrentStateTime);

                // A card no cached person holds shows its number; an empty slot 1 leaves no driver.
                Push(new WSTachoStatus
                {
                    IdVehicle = 1,
                    Time = DateTime.UtcNow,
                    Slot1 = new WSTachoSlotDetails { IDCard = 0 },
                    Slot2 = new WSTachoSlotDetails { IDCard = 555, State = 7 },
                }, () => row.DriverName == "Brak karty w tachografie");
                // With slot 1's card 0 the row is Empty with a dash for its time, and slot 2's
                // state 7 shows as a dash.
                Assert.Equal(TachoViewModel.ETachoStatus.Empty, row.State);
                Assert.Equal("-", row.CurrentStateTime);
                Assert.Equal("555", slot2.DriverName);
                Assert.Equal("-", slot2.StateName);
            }
            finally
            {
                list.Stop();
            }
        }

        /// <summary>
        /// The server stand-in lists a socket only just after its handshake, so the status is
        /// pushed again until it has arrived.
        /// </summary>
        void Push(WSTachoStatus status, Func<bool> arrived)
        {
            // Each round checks first, so nothing more is pushed once the status has arrived, then
            // pushes, sleeps 200 ms and checks again; WaitFor repeats rounds for up to 60 seconds.
            PhoneFixture.WaitFor(() =>
            {
                if (arrived())
                    return true;
                Phone.Server.PushTachoStatus(status);
                System.Threading.Thread.Sleep(200);
                return arrived();
            }, "tacho status");
        }

        [Fact]
        public void EcoRowsComeFromTheEcoReportWithVehicleNamesAndRatings()
        {
            // The widest range the int fields allow, so all eco records come back.
            var request = new RepEcoRequest { From = 0, To = int.MaxValue, ReqType = RepEcoRequest.EcoRequestType.Vehicles };
            CacheRequest cr = CacheMgr.GetRepEcoAsync(request, null);
            cr.WaitForResult(60);
            Assert.Equal(ResultCodes.Ok, cr.ResultCode);

            List<EcoListObject> rows = ((RepEcoReply)cr.RequestReply).VehiclesRecords.Select(r => new EcoListObject(r)).ToList();
            Assert.Equal(new[] { 1, 2 }, rows.Select(r => r.Id).OrderBy(i => i));
            EcoListObject row = rows.Single(r => r.Id == 1);
            Assert.Equal("Ciężarówka 1", row.VehName);
            Assert.Equal("WA 12345", row.RegNum);
            // Vehicle 1's fixture record has 10 turns over a route length of 200, which makes 5
            // turns per 100 km.
            Assert.Equal(5, row.TurnsCnt100km.Value, 6);
            Assert.Equal(75, row.TurnsRating, 6);
            Assert.Equal(50, row.BrakingRating, 6);
            Assert.Equal(100, row.SpeedLimitRating, 6);
            Assert.Equal(70, row.SafeRating, 6);
            Assert.Equal(61.25, row.EcoRating1, 6);

            // No route length: no per-100-km counts, so the safety ratings show no data.
            EcoListObject noRoutes = rows.Single(r => r.Id == 2);
            // Vehicle 2's record has a route length of 0, so there is no per-100-km count (null),
            // the turn rating is -2 and EcoRating1 is 0.
            Assert.Null(noRoutes.TurnsCnt100km);
            Assert.Equal(-2, noRoutes.TurnsRating);
            Assert.Equal(0, noRoutes.EcoRating1, 6);
        }

        [Fact]
        public void EcoRowMarksMissingCountsAsNoData()
        {
            // Here the length is 100 but the turn count and acceleration sum are -1; each becomes
            // -2 and the ratings built on them are -2 too. The constructor also writes -2 into the
            // record's AvgAcceleration, as Source shows. The vehicle name comes from the cached
            // vehicles by IdVehicle.
            var row = new EcoListObject(new RepEcoRecord { IdVehicle = 2, TurnsCnt = -1, BrakingCnt = 3, SpeedLimitCnt = 1, RoutesLen = 100, AccIntensitySum = -1 });

            Assert.Equal("Dostawczy 2", row.VehName);
            Assert.Equal((double?)-2, row.TurnsCnt100km);
            Assert.Equal(-2, row.SafeRating);
            Assert.Equal(-2, row.EcoRating1);
            Assert.Equal(-2, row.Source.AvgAcceleration);
        }

        [Fact]
        public void VehicleRowsComeFromTheFleetStatusSortedByVehicleComparer()
        {
            CacheRequest cr = CacheMgr.GetStatusVehiclesAsync(null);
            cr.WaitForResult(60);
            Assert.Equal(ResultCodes.Ok, cr.ResultCode);
            var status = (CObjStatusVehicles)cr.RequestReply;

            List<Vehicle> vehicles = CacheMgr.GetVehicles().Vehicles;
            // The fixture renames vehicle 3 to lower-case autobus 3, which sorts before Ciężarówka
            // 1 only if the comparer ignores case.
            vehicles.Sort(new VehicleComparer());
            // FirstOrDefault gives null for a vehicle without a status row, and its row then holds
            // only the names, with IdVehicle 0 and an empty address.
            List<VehicleLisObject> rows = vehicles.Select(v => new VehicleLisObject(status.Vehicles.FirstOrDefault(s => s.IdVehicle == v.IdMeasureObject), v)).ToList();

            Assert.Equal(new[] { "autobus 3", "Ciężarówka 1", "Dostawczy 2" }, rows.Select(r => r.ModelName));
            Assert.Equal("KR 54321", rows[2].RegistrationNumber);
            Assert.Equal("Kraków", rows[2].ShortAddress);
            Assert.Equal(2, rows[2].IdVehicle);
            Assert.Equal("Warszawa, Marszałkowska 1", rows[1].Address);
            Assert.Equal(64, rows[1].Speed);
            Assert.Equal(1234567890123L, rows[1].RFID);
            // Vehicle 3 has no status: its row keeps the names only.
            Assert.Equal("WA 77777", rows[0].RegistrationNumber);
            Assert.Equal(0, rows[0].IdVehicle);
            Assert.Equal("", rows[0].Address);
        }

        [Fact]
        public void DriverPhotoAndVehicleMapComeBackAsImagesThroughThePhonesImageFunctions()
        {
            // The photo is fetched in the background, so it is polled; once loaded it is also
            // saved as DRV3.jpg under the client's IMG/Drivers folder in the cache directory.
            PhoneFixture.WaitFor(() => CacheMgr.GetPersonsPhoto(3) != null, "driver 3's photo");
            Assert.Equal(new Size(32, 40), ((Bitmap)CacheMgr.GetPersonsPhoto(3)).Size);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Phone.CacheDir, PhoneFixture.Client, "IMG", "Drivers", "DRV3.jpg")));

            // The map at vehicle 1's position is polled the same way; the full map is 300 by 300
            // and the small map 15 by 100.
            PhoneFixture.WaitFor(() => CacheMgr.GetMap(52.2297, 21.0122) != null, "vehicle 1's map");
            Assert.Equal(new Size(300, 300), ((Bitmap)CacheMgr.GetMap(52.2297, 21.0122)).Size);
            Assert.Equal(new Size(15, 100), ((Bitmap)CacheMgr.GetSmallMap(52.2297, 21.0122)).Size);
        }

        [Fact]
        public void MobileMeasurementEventsReachTheAnalyticsCollector()
        {
            // The hit is sent in the background, so the server's collected hits are polled for the
            // event's action text, and the last such hit must carry the Status category.
            MobileMeasurement.StatusAvatarClick();

            PhoneFixture.WaitFor(() => Phone.Server.Collected().Any(h => h.Contains("ea=Kliknięcie zdjęcia kierowcy")), "analytics hit");
            string hit = Phone.Server.Collected().Last(h => h.Contains("ea=Kliknięcie zdjęcia kierowcy"));
            Assert.Contains("ec=Status", hit);
        }
    }
}
