/*
 * Runs the server's report, mail, counter, settings, geocoding, map, account and vehicle-switch
 * requests end to end through CacheMgr. xUnit builds one ServerFixture for the whole class but a
 * new class instance for each test. The constructor therefore logs in again before every test.
 * Data a test adds to D, such as routes, VAT descriptions or counters, stays in place for the
 * tests that run after it. Each request's task is passed to Done, and its reply is cast to the
 * type that request answers with. Refusals are checked through Refused, or through ResultCode
 * where the server answers Ok but carries a code.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

using AppsLibrary;
using AppsLibrary.Cache;
using DataObjects;
using Galtavan.Requests;
using GaltavanServer;
using PhoneHost;
using Torlafen.DataTypes;
using Xunit;
using static Server.Tests.ServerFixture;

namespace Server.Tests
{
    /// <summary>
    /// Reports, mail, counters, settings, geocoding, maps, account, catalogues, e-toll/SENT-GEO,
    /// logout and password change, each through CacheMgr after a login, answered by the stand-in.
    /// </summary>
    public class ReportsJobsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The shared fixture: the same server, store and login state for every test in the class.
        /// </summary>
        private readonly ServerFixture F;
        /// <summary>
        /// Read through F on each access, so it always points at whatever Data object the server's
        /// store holds at that moment.
        /// </summary>
        private ServerData D { get { return F.Server.Store.Data; } }
        /// <summary>
        /// Current time in the units Tools.ToMyCarTime returns; offsets such as Now - 60 in the
        /// tests are counted in the same units.
        /// </summary>
        private static int Now { get { return Tools.ToMyCarTime(DateTime.UtcNow); } }

        public ReportsJobsTests(ServerFixture fixture)
        {
            F = fixture;
            // Logs in before every test, because each CacheMgr call below needs a session; a
            // failed login fails the test before its body runs.
            Assert.Equal(ResultCodes.Ok, F.Login("anna", "demo123").ResultCode);
        }

        /// <summary>
        /// Appends one half-hour route from Łódź to Kraków for the given vehicle and driver, so a
        /// report test can count or sum routes. The stop time is start + 1800.
        /// </summary>
        private void AddRoute(int idVehicle, int idDriver, int start, float length)
        {
            // The lock keeps the Count read for IdSegment and the Add together, so two routes
            // never get the same id. With 5 routes already stored, the new one gets 1005.
            lock (D.Routes)
                D.Routes.Add(new RouteSegment
                {
                    IdSegment = 1000 + D.Routes.Count, IdVehicle = idVehicle, IdDriver = idDriver, StartTime = start, StopTime = start + 1800,
                    Length = length, SpeedMax = 80, AddressStart = "Łódź", AddressStop = "Kraków",
                });
        }

        [Fact]
        public void Statistics_CountEachDriversRoutesPerPeriod()
        {
            // Start of the current UTC day in server time units; the offsets below are in seconds,
            // as the 3600 and 86400 factors show.
            int today = Tools.ToMyCarTime(DateTime.UtcNow.Date);
            // Twelve hours before midnight falls inside yesterday, so it counts both for yesterday
            // and for the week.
            AddRoute(2, 4, today - 12 * 3600, 10.5f);
            // Three days back is outside yesterday but inside the week, so yesterday sees 1 route
            // and the week sees 2, with length 10.5 + 20 = 30.5.
            AddRoute(2, 4, today - 3 * 86400, 20f);

            CacheRequest req = Done(CacheMgr.GetStatisticsAsync(null));

            Assert.Equal(ReqResult.Ok, req.RequestResult);
            var stats = (ClientDriversStats)req.RequestReply;
            Assert.Equal(1, stats.Yestarday.Stats.Single(s => s.IdPerson == 4).RouteCount);
            DriverStat week = stats.Week.Stats.Single(s => s.IdPerson == 4);
            Assert.Equal(2, week.RouteCount);
            Assert.Equal(30.5f, week.Length);
        }

        [Fact]
        public void EcoReport_HoldsTheRecordsOfTheVehiclesAsked()
        {
            // Two vehicles get records, but only vehicle 2 is asked for, so the reply must leave
            // out vehicle 3's record.
            D.EcoRecords.Add(new RepEcoRecord { IdVehicle = 2, RoutesCount = 3, RoutesLen = 80, BrakingCnt = 4 });
            D.EcoRecords.Add(new RepEcoRecord { IdVehicle = 3, RoutesCount = 1 });

            // From 0 to int.MaxValue spans every time, so only the vehicle list filters the
            // records.
            var r = new RepEcoRequest { From = 0, To = int.MaxValue, VehiclesIDs = new List<int> { 2 } };
            var reply = (RepEcoReply)Done(CacheMgr.GetRepEcoAsync(r, null)).RequestReply;

            RepEcoRecord vehicle = reply.VehiclesRecords.Single();
            Assert.Equal(2, vehicle.IdVehicle);
            Assert.Equal(80.0, vehicle.RoutesLen);
            Assert.Equal(4, vehicle.BrakingCnt);
        }

        [Fact]
        public void VatReport_HeaderAndRecordsFromTheCounter_NoEvidencePeriodUntilOneIsSet()
        {
            // Vehicle 1: reading 152300 at 829900000, one route of 84.5 km ending at 829993600.
            var header = (RepVatHeaderReply)Done(CacheMgr.GetRepVatHeaderAsync(new RepVatHeaderRequest { VehicleId = 1, From = 829900000, To = 830000000 }, null)).RequestReply;
            // The period starts at the counter reading, and ends at that reading plus the one
            // route: 152300 + 84.5 = 152384.5.
            Assert.Equal(152300.0, header.StartPeriod.Value);
            Assert.Equal(152384.5, header.EndPeriod.Value);
            Assert.Equal(150000.0, header.StartEvidence.Value);

            CacheRequest req = Done(CacheMgr.GetRepVatAsync(new RepVatRequest { VehicleId = 1, From = 829900000, To = 830000000 }, null));
            RepVatRecord rec = ((RepVatReply)req.RequestReply).Records.Single();
            Assert.Equal("Łódź", rec.RouteFrom);
            Assert.Equal(152384.5, rec.Odometer);

            // Vehicle 2 has no evidence period: the code reaches the caller inside an Ok result.
            req = Done(CacheMgr.GetRepVatAsync(new RepVatRequest { VehicleId = 2, From = 829900000, To = 830000000 }, null));
            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.Equal(ResultCodes.NoEvidencePeriod, req.ResultCode);

            // Sets a start-of-evidence reading for vehicle 2 dated before the report range, which
            // lifts the NoEvidencePeriod result seen above.
            req = Done(CacheMgr.SetVatPeriodAsync(new SetVatPeriodRequest { IdMeasureObject = 2, EppDate = 829000000, IsStart = true, Value = 48000f }, null));
            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            header = (RepVatHeaderReply)Done(CacheMgr.GetRepVatHeaderAsync(new RepVatHeaderRequest { VehicleId = 2, From = 829900000, To = 830000000 }, null)).RequestReply;
            Assert.Equal(48000.0, header.StartEvidence.Value);
            Assert.Equal(829000000, header.StartEvidence.Time);
        }

        [Fact]
        public void VatRecords_DescribedLinkedAndDescriptionDeleted()
        {
            // Two routes of 12 and 8 km, an hour apart, give two separate VAT records in the range
            // below.
            AddRoute(1, 3, 200000000, 12f);
            AddRoute(1, 3, 200003600, 8f);
            var vat = new RepVatRequest { VehicleId = 1, From = 200000000, To = 200010000 };
            List<RepVatRecord> recs = ((RepVatReply)Done(CacheMgr.GetRepVatAsync(vat, null)).RequestReply).Records;
            Assert.Equal(2, recs.Count);

            var link = new RepVatModRecRequest { IdMeasureObject = 1, ModType = FModRecordType.All };
            // Joining the two records into one description; the linked record afterwards carries
            // their summed distance, 12 + 8 = 20.
            Assert.True(link.LinkRecords(recs[0], recs[1]));
            link.RecDesc.RouteTarget = "Dostawa";
            CacheRequest req = Done(CacheMgr.RepVatModRecAsync(link, null));
            // The reply of a modification is the id of the description it wrote; the later modify
            // and delete calls use it.
            int idDesc = (int)req.RequestReply;

            RepVatRecord linked = ((RepVatReply)Done(CacheMgr.GetRepVatAsync(vat, null)).RequestReply).Records.Single();
            Assert.Equal(idDesc, linked.IdEventDesc);
            Assert.Equal(20f, linked.Distance);
            Assert.Equal("Dostawa", linked.RouteTarget);

            // ModType Target changes only the target: the Distance of 1 in this request is ignored
            // and the record keeps 20.
            var mod = new RepVatModRecRequest { IdMeasureObject = 1, ModType = FModRecordType.Target, RecDesc = new VatRecDesc { IdDescription = idDesc, RouteTarget = "Serwis", Distance = 1f } };
            Assert.Equal(idDesc, (int)Done(CacheMgr.RepVatModRecAsync(mod, null)).RequestReply);
            linked = ((RepVatReply)Done(CacheMgr.GetRepVatAsync(vat, null)).RequestReply).Records.Single();
            Assert.Equal("Serwis", linked.RouteTarget);
            Assert.Equal(20f, linked.Distance);

            // Deleting the description splits the record back into the two original routes.
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.RepVatDelRecAsync(new RepVatDelRecRequest { IdDesc = idDesc }, null)).RequestResult);
            Assert.Equal(2, ((RepVatReply)Done(CacheMgr.GetRepVatAsync(vat, null)).RequestReply).Records.Count);
            // A second delete of the same id finds nothing, so it is refused with NotExists.
            req = Done(CacheMgr.RepVatDelRecAsync(new RepVatDelRecRequest { IdDesc = idDesc }, null));
            Refused(req, ResultCodes.NotExists);
        }

        [Fact]
        public void Mails_AreWrittenToTheOutbox_AnEmptyAddressIsRefused()
        {
            // The outbox keeps mails from earlier tests, so only the entries added after this
            // count are checked.
            int before = F.Server.Outbox().Count;
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SendRepVatMailAsync(new RepVatMailRequest { VehicleId = 1, From = 829900000, To = 830000000, Email = "vat@example.com" }, null)).RequestResult);
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SendRoutesMailAsync(new RoutesMailRequest { Email = "r@example.com", Lang = "EN", RoutesRequest = new RoutesRequest { VehicleId = 1, From = 829900000, To = 830000000 } }, null)).RequestResult);
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SendRoutesPersonMailAsync(new RoutesPersonMailRequest { Email = "p@example.com", RoutesPersonRequest = new RoutesPersonRequest { IdPerson = 3, From = 829900000, To = 830000000 } }, null)).RequestResult);
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SendMailAsynch(new SendMailRequest { Email = "m@example.com", Subject = "Raport", AttachmentName = "a.pdf", Attachment = new byte[1234] }, null)).RequestResult);
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SendChartParamsMailAsynch(new SendChartParamsMailRequest { Email = "c@example.com", Subject = "Wykres", Chart = new byte[10], Legend = new byte[5] }, null)).RequestResult);

            // Five calls give six mails, because the chart mail sends the chart and its legend as
            // two mails to the same address.
            List<SentMail> sent = F.Server.Outbox().Skip(before).ToList();
            Assert.Equal(new[] { "vat@example.com", "r@example.com", "p@example.com", "m@example.com", "c@example.com", "c@example.com" }, sent.Select(m => m.To));
            Assert.Equal("Raport systemu MyCar Biznes", sent[0].Subject);
            // The VAT attachment name begins with the vehicle id, here 1.
            Assert.StartsWith("VAT_1_", sent[0].AttachmentName);
            Assert.Equal("Report from MyCar Biznes", sent[1].Subject);
            // Driver 3's report holds the route; driver 4 has none in the range, only the header.
            Done(CacheMgr.SendRoutesPersonMailAsync(new RoutesPersonMailRequest { Email = "p@example.com", RoutesPersonRequest = new RoutesPersonRequest { IdPerson = 4, From = 829900000, To = 830000000 } }, null));
            Assert.True(F.Server.Outbox().Last().AttachmentSize < sent[2].AttachmentSize);
            Assert.Equal(1234, sent[3].AttachmentSize);
            Assert.Equal(new[] { 10, 5 }, sent.Skip(4).Select(m => m.AttachmentSize));

            // An empty address is refused with DataFail, and nothing is expected in the outbox for
            // it.
            CacheRequest req = Done(CacheMgr.SendMailAsynch(new SendMailRequest { Email = "", Subject = "x" }, null));
            Refused(req, ResultCodes.DataFail);
        }

        [Fact]
        public void Counter_NoneUntilSynchronised_ThenReadBack()
        {
            // Vehicle 3 has no counter until one is synchronised, so the read is refused with
            // NotExists.
            CacheRequest req = Done(CacheMgr.GetVehicleCounterAsync(new VehicleCounterRequest { IdVehicle = 3 }, null));
            Refused(req, ResultCodes.NotExists);

            // The reading is dated a minute ago, in server time units.
            var sync = new CounterSynchRequest { IdVehicle = 3, Counter = new CounterState { Value = 12345.6, Time = Now - 60 } };
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.CounterSynchronizeAsync(sync, null)).RequestResult);

            var reply = (VehicleCounterReply)Done(CacheMgr.GetVehicleCounterAsync(new VehicleCounterRequest { IdVehicle = 3 }, null)).RequestReply;
            Assert.Equal(12345.6, reply.Counter.Value);
        }

        [Fact]
        public void GlobalConfig_SavedAndReadBack()
        {
            int type = (int)GlobalConfigTypes.RepVatCfg;
            var cfg = new RepVatCfg { Mail = "ksiegowosc@example.com", HideRoutesShorter = 2 };
            // The configuration is stored as XML text under its type id; the read below parses it
            // back with FromXml.
            var save = new GlobalCfgSaveRequest { Config = new GlobalConfig { IdConfigType = type, ConfigXml = cfg.ToXml() } };
            Assert.Equal(ReqResult.Ok, Done(CacheMgr.SaveGlobalCfgAsync(save, null)).RequestResult);

            var read = (GlobalConfig)Done(CacheMgr.ReadGlobalCfgAsync(new GlobalCfgReadRequest { GlobalConfigType = type }, null)).RequestReply;
            var back = new RepVatCfg();
            Assert.True(back.FromXml(read.ConfigXml));
            Assert.Equal("ksiegowosc@example.com", back.Mail);
            Assert.Equal(2, back.HideRoutesShorter);
            // The saved configuration comes back with owner 1.
            Assert.Equal(1, read.IdOwner);
        }

        [Fact]
        public void Geocode_AndBack_UnknownPlaceComesAsItsCode()
        {
            // The city is given in lower case and is still found.
            var geo = (GeocodeReply)Done(CacheMgr.GetGeocodeAsync(new GeocodeRequest { City = "kraków", Street = "Rynek Główny 1" }, null)).RequestReply;
            Assert.Equal(50061400, geo.Latitude);

            // A point 500 units off in each axis still resolves to the same address as the
            // geocoded point.
            var back = (DegeocodeReply)Done(CacheMgr.GetDegeocodeAsync(new DegeocodeRequest { Latitude = geo.Latitude + 500, Longitude = geo.Longitude - 500 }, null)).RequestReply;
            Assert.Equal("Rynek Główny 1, 31-001 Kraków", back.Address);

            // An unknown place does not fail the request: it comes back Ok with NotExists in
            // ResultCode.
            CacheRequest req = Done(CacheMgr.GetGeocodeAsync(new GeocodeRequest { City = "Atlantyda" }, null));
            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.Equal(ResultCodes.NotExists, req.ResultCode);
        }

        [Fact]
        public void MapForStops_IsFetchedInTheBackgroundIntoTheImageCache()
        {
            // A fresh cache with the phone's image functions, and no areas, so the stop's map is
            // the only one queued.
            foreach (int id in D.Areas.Select(a => a.IdArea).ToList())
                F.Server.Store.Del(D.Areas, a => a.IdArea, CardFiles.Areas, id);
            string dir = Path.Combine(F.CacheDir, "maps");
            Directory.CreateDirectory(dir);
            // Reinitialises the cache in its own directory, with the phone's functions for
            // creating, loading, saving, copying and releasing images.
            Assert.True(CacheMgr.Initialize(dir, "/", new PhoneParamStore(null).Store, null,
                PhoneImages.CreateImage, PhoneImages.LoadImage, PhoneImages.SaveImage, PhoneImages.GetImageCopy, PhoneImages.ReleaseImage));
            // The order matters: load the cache objects, set the map sizes, then log in again,
            // since the re-initialised cache has no session yet.
            CacheMgr.LoadCacheObjects();
            // Sets the big map to 320 by 240 and the small stop map to 64 by 48, as the size
            // assertions below check.
            CacheMgr.SetMapsProperty(320, 240, 64, 48, 14);
            Assert.Equal(ResultCodes.Ok, F.Login("anna", "demo123").ResultCode);

            // The first requests find nothing in the cache and only queue the fetch, so both
            // return null.
            Assert.Null(CacheMgr.GetSmallMapForStops(51.7592, 19.456));
            Assert.Null(CacheMgr.GetMap(51.7592, 19.456));

            // Polls until the background fetch has stored the map.
            Assert.True(F.WaitFor(() => CacheMgr.GetMap(51.7592, 19.456) != null));
            // A point a hair away from the first one is served from the same cached map.
            var small = (Bitmap)CacheMgr.GetSmallMapForStops(51.7593, 19.4561);
            var big = (Bitmap)CacheMgr.GetMap(51.7592, 19.456);
            Assert.Equal(new Size(320, 240), big.Size);
            Assert.Equal(new Size(64, 48), small.Size);
            // Exactly one map file is written for both sizes.
            Assert.Single(Directory.GetFiles(F.CacheDir, "MAP_*_.png", SearchOption.AllDirectories));
        }

        [Fact]
        public void CreateAccount_UniqueLoginAndKnownDevice_AndTheCatalogues()
        {
            var create = new CreateAccountRequest { ClientName = "Firma", Login = "nowy", Password = "nowe123", Email = "n@example.com", SerialNR = "356307042441013" };
            var reply = (CreateAccountReply)Done(CacheMgr.CreateAccountAsync(create, null)).RequestReply;
            Assert.Equal(ECreateAccountResult.OK, reply.Result);
            // The new account is stored under the fixture's client with the given password.
            Assert.Equal("nowe123", F.Server.Store.FindAccount(F.Data.ClientID, "nowy").Password);

            reply = (CreateAccountReply)Done(CacheMgr.CreateAccountAsync(create, null)).RequestReply;
            // Repeating the same login is reported inside the reply as NotUniqLogin rather than as
            // a refused request.
            Assert.Equal(ECreateAccountResult.NotUniqLogin, reply.Result);
            create.Login = "inny";
            // A fresh login with an unknown device serial is refused with RP_DeviceNotExists.
            create.SerialNR = "000";
            CacheRequest req = Done(CacheMgr.CreateAccountAsync(create, null));
            Refused(req, ResultCodes.RP_DeviceNotExists);

            var marks = (List<VehicleMark>)Done(CacheMgr.GetVehiclesMarksAsync(null)).RequestReply;
            int skoda = marks.Single(m => m.Name == "Skoda").IdMark;
            var models = (List<VehicleModel>)Done(CacheMgr.GetVehicleModelsAsync(new VehicleModelsRequest { IdMark = skoda }, null)).RequestReply;
            // The names are sorted before comparing, so the order the server returns them in does
            // not matter.
            Assert.Equal(new[] { "Fabia", "Octavia" }, models.Select(m => m.Name).OrderBy(x => x));
        }

        [Fact]
        public void EtollAndSentGeo_SwitchTheVehicle_OnTheServerAndInTheCache()
        {
            CacheRequest req = Done(CacheMgr.EtollActivationChanage(1, true, null));
            Assert.Equal(ReqResult.Ok, req.RequestResult);
            // The switch must show both in the cached vehicle and in the server's vehicle data.
            Assert.True(CacheMgr.GetVehicle(1).SendToEtoll);
            Assert.True(D.Vehicles.Single(v => v.IdMeasureObject == 1).SendToEtoll);

            req = Done(CacheMgr.SentGeoActivationChanage(2, true, null));
            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.True(CacheMgr.GetVehicle(2).SentgeoActive);
            Assert.True(D.Vehicles.Single(v => v.IdMeasureObject == 2).SentgeoActive);

            // An unknown vehicle id is refused with VehicleNotFound.
            req = Done(CacheMgr.SentGeoActivationChanage(99, true, null));
            Refused(req, ResultCodes.VehicleNotFound);
        }

        [Fact]
        public void PasswordChange_WrongOldPasswordIsRefused()
        {
            CacheRequest req = Done(CacheMgr.PasswordChangeAsync(new PasswordChangeRequest { Login = "anna", OldPsswd = "zle", NewPsswd = "nowe123" }, null));
            Refused(req, ResultCodes.AccessDenied);

            Account anna = F.Server.Store.FindAccount(F.Data.ClientID, "anna");
            // The password is put back in finally, because the constructor of every later test
            // logs in as anna with the old password.
            try
            {
                req = Done(CacheMgr.PasswordChangeAsync(new PasswordChangeRequest { Login = "anna", OldPsswd = "demo123", NewPsswd = "nowe123" }, null));
                Assert.Equal(ReqResult.Ok, req.RequestResult);
                Assert.Equal("nowe123", anna.Password);
            }
            finally
            {
                anna.Password = "demo123";
            }
        }
    }
}
