/*
 * Checks that CacheMgr's area, area tag, route target, trigger and alarm calls change both the
 * test server's data and the cache. AreasFixture builds on ServerFixture by putting a route and
 * two alarms into the server's store before any test runs. xUnit shares one fixture across the
 * class but makes a new AreasJobsTests for each test, so each test logs in as anna first. Requests
 * are passed to Done with 60 and judged with the ServerFixture helpers Ok and Refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AppsLibrary;
using AppsLibrary.Cache;
using DataObjects;
using Galtavan.Requests;
using GaltavanServer;
using Xunit;
using static Server.Tests.ServerFixture;

namespace Server.Tests
{
    /// <summary>
    /// The stand-in with a route ending inside area 2 and two unread alarms of the last hour added:
    /// one of entering an area, one other.
    /// </summary>
    public class AreasFixture : ServerFixture
    {
        /// <summary>
        /// Vehicle 2's route, 3600 apart from start to stop, ends at the point that AreaEnters
        /// expects inside area 2; its RFID and stop time reappear in the enter found.
        /// </summary>
        public readonly RouteSegment RouteToArea2 = new RouteSegment { IdSegment = 50, IdVehicle = 2, StartTime = 829900000, StopTime = 829903600, IdDriver = 4, RFID = 9876543210987,
            LatitudeStart = 50.2, LongitudeStart = 19.8, LatitudeStop = 50.06, LongitudeStop = 19.947 };
        public readonly AlarmObj AreaAlarm, Alert;

        public AreasFixture()
        {
            // Both alarms were detected an hour ago in the app's time form, the second 1000 later;
            // one has the entry-area type and counts as an area alarm, the other has a low-voltage
            // type and is counted among the other alarms.
            long detected = Tools.ToMyCarTimeLong(DateTime.Now.AddHours(-1));
            AreaAlarm = new AlarmObj { ID = 101, IdTrigger = 1, IdVehicle = 1, Type = TriggerType.alertEntryArea, IdArea = 1, DetectTime = detected };
            Alert = new AlarmObj { ID = 102, IdTrigger = 2, IdVehicle = 3, Type = TriggerType.alertVoltageLow, DetectTime = detected + 1000 };
            // Added to the server's data directly, before any test in the class logs in.
            Server.Store.Data.Routes.Add(RouteToArea2);
            Server.Store.Data.Alarms.Add(AreaAlarm);
            Server.Store.Data.Alarms.Add(Alert);
        }
    }

    /// <summary>Areas, area tags, route targets, triggers and alarms through CacheMgr against the stand-in.</summary>
    public class AreasJobsTests : IClassFixture<AreasFixture>
    {
        private readonly AreasFixture F;
        private ServerData Data { get { return F.Server.Store.Data; } }

        public AreasJobsTests(AreasFixture fixture)
        {
            F = fixture;
            // The password is read from the server's account data.
            Assert.Equal(ResultCodes.Ok, F.Login("anna", F.Data.Accounts.First(a => a.User.Login == "anna").Password).ResultCode);
        }

        [Fact]
        public void Areas_AddModifyDelete_ChangeTheServerAndTheCache()
        {
            // The reply's area count must equal the server's, so the cache starts in step with the
            // server.
            Assert.Equal(Data.Areas.Count, ((CObjAreas)Done(CacheMgr.GetAreasAsync(null), 60).RequestReply).Areas.Count);

            // A circle area given by two points, under area tag 2.
            var area = new Area { Name = "Parking Łódź", IdAreaType = AreaTester.circle, IdAreaTag = 2 };
            area.Points.Add(new AreaPointObj { Latitude = 51.7592, Longitude = 19.456 });
            area.Points.Add(new AreaPointObj { Latitude = 51.7602, Longitude = 19.456 });
            CacheRequest add = Done(CacheMgr.AddAreasAsync(area, null), 60);
            Ok(add);
            // The add reply carries the id the server gave the new area.
            int id = (int)add.RequestReply;
            Assert.Equal("Parking Łódź", Data.Areas.Single(a => a.IdArea == id).Name);
            Assert.Equal(2, CacheMgr.GetArea(id).Points.Count);
            Assert.Contains(CacheMgr.GetAreas().Areas, a => a.IdArea == id);

            // The name change is made on the area the cache returns and then sent.
            var changed = CacheMgr.GetArea(id);
            changed.Name = "Parking Łódź 2";
            Ok(Done(CacheMgr.ModAreasAsync(changed, null), 60));
            Assert.Equal("Parking Łódź 2", Data.Areas.Single(a => a.IdArea == id).Name);
            Assert.Equal("Parking Łódź 2", CacheMgr.GetArea(id).Name);

            Ok(Done(CacheMgr.DelAreasAsync(id, null), 60));
            Assert.DoesNotContain(Data.Areas, a => a.IdArea == id);
            Assert.Null(CacheMgr.GetArea(id));

            // An area the server does not have: refused, the cache is left as it was.
            CacheRequest mod = Done(CacheMgr.ModAreasAsync(new Area { IdArea = id, Name = "x" }, null), 60);
            Refused(mod, ResultCodes.NotExists);
            Assert.Null(CacheMgr.GetArea(id));
        }

        [Fact]
        public void AreaEnters_AreTheRoutesEndingInTheArea()
        {
            RouteSegment route = F.RouteToArea2;
            // The window is exactly the route's start and stop, and exactly one enter must come
            // back, for the route's vehicle, card and end time.
            CacheRequest req = Done(CacheMgr.GetAreaEntersAsync(new AreaEntersRequest { IdArea = 2, From = route.StartTime, To = route.StopTime }, null), 60);

            Ok(req);
            AreaEnter enter = Assert.Single(((AreaEntersReply)req.RequestReply).AreaEnters);
            Assert.Equal(route.IdVehicle, enter.IdVehicle);
            Assert.Equal(route.RFID, enter.RFID);
            Assert.Equal(route.StopTime, enter.RouteEnd);

            // An unknown area is refused even over the widest window, and the reply is then null.
            req = Done(CacheMgr.GetAreaEntersAsync(new AreaEntersRequest { IdArea = 999, From = 0, To = int.MaxValue }, null), 60);
            Refused(req, ResultCodes.NotExists);
            Assert.Null(req.RequestReply);
        }

        [Fact]
        public void AreaTags_GetAddModifyDelete()
        {
            Assert.Equal(Data.AreaTags.Count, ((CObjAreaTags)Done(CacheMgr.GetAreaTagsAsync(null), 60).RequestReply).AreaTags.Count);

            // A new tag linked to route target 2; the reply again holds the new id.
            CacheRequest add = Done(CacheMgr.AddAreaTagAsync(new AreaTag { Name = "Stacje", IdRouteTarget = 2 }, null), 60);
            Ok(add);
            int id = (int)add.RequestReply;
            Assert.Equal("Stacje", Data.AreaTags.Single(t => t.IdTag == id).Name);
            Assert.Equal(2, CacheMgr.GetAreaTag(id).IdRouteTarget);

            Ok(Done(CacheMgr.ModAreaTagAsync(new AreaTag { IdTag = id, Name = "Stacje paliw", IdRouteTarget = 2 }, null), 60));
            Assert.Equal("Stacje paliw", Data.AreaTags.Single(t => t.IdTag == id).Name);
            Assert.Equal("Stacje paliw", CacheMgr.GetAreaTag(id).Name);

            Ok(Done(CacheMgr.DelAreaTagAsync(id, null), 60));
            Assert.DoesNotContain(Data.AreaTags, t => t.IdTag == id);
            Assert.Null(CacheMgr.GetAreaTag(id));

            // Deleting a tag the server does not have is refused.
            CacheRequest del = Done(CacheMgr.DelAreaTagAsync(id, null), 60);
            Refused(del, ResultCodes.NotExists);
        }

        [Fact]
        public void RouteTargets_GetAddModifyDelete()
        {
            // The route targets go through the same get, add, modify and delete path as the tags,
            // checked on server and cache after each step.
            Assert.Equal(Data.RoutesTargets.Count, ((CObjRoutesTargets)Done(CacheMgr.GetRoutesTargetAsync(null), 60).RequestReply).RoutesTargets.Count);

            CacheRequest add = Done(CacheMgr.AddRoutesTargetAsync(new RoutesTarget { Name = "Tankowanie" }, null), 60);
            Ok(add);
            int id = (int)add.RequestReply;
            Assert.Equal("Tankowanie", Data.RoutesTargets.Single(t => t.IdRoutesTarget == id).Name);
            Assert.Equal("Tankowanie", CacheMgr.GetRoutesTarget(id).Name);

            Ok(Done(CacheMgr.ModRoutesTargetAsync(new RoutesTarget { IdRoutesTarget = id, Name = "Myjnia" }, null), 60));
            Assert.Equal("Myjnia", Data.RoutesTargets.Single(t => t.IdRoutesTarget == id).Name);
            Assert.Equal("Myjnia", CacheMgr.GetRoutesTarget(id).Name);

            Ok(Done(CacheMgr.DelRoutesTargetAsync(id, null), 60));
            Assert.DoesNotContain(Data.RoutesTargets, t => t.IdRoutesTarget == id);
            Assert.Null(CacheMgr.GetRoutesTarget(id));
        }

        [Fact]
        public void Triggers_AddModifyNotifyDelete_AndTheAreaTrigger()
        {
            // Only the logged-in user's triggers are counted, and both the fresh reply and the
            // cached list must hold that many.
            int mine = F.Server.Store.Triggers.Count(t => t.IdPerson == CacheMgr.IdLoggedUser);
            Assert.Equal(mine, ((CObjTriggers)Done(CacheMgr.GetTriggersAsync(null), 60).RequestReply).Trigers.Count);
            Assert.Equal(mine, CacheMgr.GetTriggers().Trigers.Count);

            // A low-voltage trigger for vehicle 1 with a minimum of 12.0; after the add the server
            // holds 12.0 and the cache has the new id with the low-voltage type.
            var trigger = new TriggerVoltageLow { Active = true };
            trigger.Params.MinVoltage = 12.0;
            trigger.Params.VehicleID = 1;
            CacheRequest add = Done(CacheMgr.AddTriggerAsync(trigger, null), 60);
            Ok(add);
            int id = (int)add.RequestReply;
            Assert.Equal(12.0, ((TriggerVoltageLow)F.Server.Store.Triggers.Single(t => t.IdTrigger == id)).Params.MinVoltage);
            Assert.Equal(TriggerType.alertVoltageLow, CacheMgr.GetTriggerByID(id).Type);

            // The change to 12.5 is made on a Clone of the cached trigger; both server and cache
            // must hold 12.5 once the modify is accepted.
            var changed = (TriggerVoltageLow)CacheMgr.GetTriggerByID(id).Clone();
            changed.Params.MinVoltage = 12.5;
            Ok(Done(CacheMgr.ModTriggerAsync(changed, null), 60));
            Assert.Equal(12.5, ((TriggerVoltageLow)F.Server.Store.Triggers.Single(t => t.IdTrigger == id)).Params.MinVoltage);
            Assert.Equal(12.5, ((TriggerVoltageLow)CacheMgr.GetTriggerByID(id)).Params.MinVoltage);

            Ok(Done(CacheMgr.ChangeTriggerNotifyAsync(new ChangeTriggerNotifyRequest { IdTrigger = id, Notify = true }, null), 60));
            Assert.True(F.Server.Store.Triggers.Single(t => t.IdTrigger == id).Notify);
            Assert.True(CacheMgr.GetTriggerByID(id).Notify);

            // SetAreaTrigger ties area 2 in the cache to the new trigger id.
            CacheMgr.SetAreaTrigger(2, id);
            Assert.Equal(id, CacheMgr.GetArea(2).IdTrigger);

            // Deleting removes the trigger from the server's triggers and from the cached list.
            Ok(Done(CacheMgr.DelTriggerAsync(id, null), 60));
            Assert.DoesNotContain(F.Server.Store.Triggers, t => t.IdTrigger == id);
            Assert.DoesNotContain(CacheMgr.GetTriggers().Trigers, t => t.IdTrigger == id);
        }

        [Fact]
        public void Triggers_ASimilarTriggerOrAnUnknownOneIsRefused()
        {
            // The same area entry as the data file's trigger 1: refused before the server is asked.
            var similar = new TriggerEntryArea { Active = true };
            similar.Params.AreaID = 1;
            similar.Params.PersonID = 0;
            similar.Params.IsAreaMonitoring = true;
            // AddTrigger requests are counted before and after; an equal count shows CacheMgr
            // refused the similar trigger itself, with reply -1 and TriggerExists.
            int sent = F.Server.Received().Count(t => t == RequestType.AddTrigger);
            CacheRequest add = Done(CacheMgr.AddTriggerAsync(similar, null), 60);
            Refused(add, ResultCodes.TriggerExists);
            Assert.Equal(-1, add.RequestReply);
            Assert.Equal(sent, F.Server.Received().Count(t => t == RequestType.AddTrigger));

            // The notify flag of a trigger the server does not know: refused, the cached flag stays.
            bool notify = CacheMgr.GetTriggerByID(1).Notify;
            // The request itself succeeds (RequestResult Ok) while the server answers
            // UnknownTrigger, and trigger 1's cached flag, whose inverse was sent, stays as it
            // was.
            CacheRequest change = Done(CacheMgr.ChangeTriggerNotifyAsync(new ChangeTriggerNotifyRequest { IdTrigger = 999, Notify = !notify }, null), 60);
            Assert.Equal(ReqResult.Ok, change.RequestResult);
            Assert.Equal(ResultCodes.UnknownTrigger, change.ResultCode);
            Assert.Equal(notify, CacheMgr.GetTriggerByID(1).Notify);
        }

        [Fact]
        public void Alarms_CountListsPerTypeInTheirFiles_AndReadingOneDropsTheCount()
        {
            // Unread entry-area alarms are counted as AreaAlarms and all other unread alarms as
            // Alarms.
            CObjAlarmsCnt before = (CObjAlarmsCnt)Done(CacheMgr.GetAlarmsCntAsync(null), 60).RequestReply;
            Assert.Equal(Data.Alarms.Count(a => !a.Readed && a.Type == TriggerType.alertEntryArea), before.Reply.AreaAlarms);
            Assert.Equal(Data.Alarms.Count(a => !a.Readed && a.Type != TriggerType.alertEntryArea), before.Reply.Alarms);

            CacheRequest area = Done(CacheMgr.GetAlarmsListAsync(AlarmUserType.Area, null), 60);
            Ok(area);
            // The area list holds only the fixture's area alarm and the alerts list only its other
            // alarm.
            Assert.Equal(new[] { F.AreaAlarm.ID }, ((List<AlarmObj>)area.RequestReply).Select(a => a.ID));
            CacheRequest alerts = Done(CacheMgr.GetAlarmsListAsync(AlarmUserType.Alerts, null), 60);
            Assert.Equal(new[] { F.Alert.ID }, ((List<AlarmObj>)alerts.RequestReply).Select(a => a.ID));

            // Each list is kept in its own file in the user's folder.
            var kept = new CObjAlarmsList(AlarmUserType.Area);
            // Read loads the kept area list from the user's cache folder; the alerts list lies
            // beside it in alerts_Alerts.dat, joined to CacheDirClientUser by plain concatenation.
            Assert.True(kept.Read(CacheMgr.CacheDirClientUser));
            Assert.Equal(F.AreaAlarm.ID, Assert.Single(kept.Alarms).ID);
            Assert.True(File.Exists(CacheMgr.CacheDirClientUser + "alerts_Alerts.dat"));

            Ok(Done(CacheMgr.SetAlarmReadedAsync(new AlarmReadedRequest { IdAlarm = F.Alert.ID, ListType = AlarmUserType.Alerts }, null), 60));
            // The file may change after the reply, so it is polled until its one alarm is marked
            // read; the list is then fetched again before the counts are compared.
            Assert.True(F.WaitFor(() => { var k = new CObjAlarmsList(AlarmUserType.Alerts); return k.Read(CacheMgr.CacheDirClientUser) && k.Alarms.Count == 1 && k.Alarms[0].Readed; }));
            Done(CacheMgr.GetAlarmsListAsync(AlarmUserType.Alerts, null), 60);
            // With n other alarms before, the count is now n-1, while the area alarm count is
            // unchanged.
            Assert.Equal(before.Reply.Alarms - 1, CacheMgr.GetAlarmsCnt().Reply.Alarms);
            Assert.Equal(before.Reply.AreaAlarms, CacheMgr.GetAlarmsCnt().Reply.AreaAlarms);

            // An alarm the server does not have.
            CacheRequest refused = Done(CacheMgr.SetAlarmReadedAsync(new AlarmReadedRequest { IdAlarm = 999, ListType = AlarmUserType.Alerts }, null), 60);
            Refused(refused, ResultCodes.NotExists);
        }

        [Fact]
        public void AlarmParams_AreTheValuesRecordedWithTheAlarm()
        {
            // The parameters the server data records for alarm 2, exactly one, are compared field
            // by field with the reply's single entry.
            AlarmParam expected = Data.AlarmParams[2].Single();
            CacheRequest req = Done(CacheMgr.AlarmParamsAsync(2, null), 60);

            Ok(req);
            AlarmParam got = Assert.Single(((AlarmParamsReply)req.RequestReply).Params);
            Assert.Equal(expected.IdParameter, got.IdParameter);
            Assert.Equal(expected.MeasureValue, got.MeasureValue);
            Assert.Equal(expected.AlarmValue, got.AlarmValue);

            // An alarm id the server does not have is refused with NotExists.
            req = Done(CacheMgr.AlarmParamsAsync(999, null), 60);
            Refused(req, ResultCodes.NotExists);
        }
    }
}
