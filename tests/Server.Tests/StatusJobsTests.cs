/*
 * Checks the client cache against the test server: one vehicle's full and short status, the
 * self-refreshing status timer, fleet polling, the two state managers with the start/stop alarm,
 * routes by vehicle and by driver, parameter values, speed limits and active cars. The constructor
 * puts extra dated records into the server's shared data once, sets a one-second status interval
 * and logs in before every test. Tests change that shared server data directly and then wait until
 * the cache or a manager's screen shows the change. Test bodies turn timers and managers off in
 * finally blocks so no polling carries over into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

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
    /// Vehicle and fleet status, the start/stop alarm and the two state managers, routes,
    /// parameters, speed limits and active cars, through CacheMgr after the login.
    /// </summary>
    public class StatusJobsTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Seconds in an hour; every offset below is in MyCar seconds, so 48 * H is two days.
        /// </summary>
        private const int H = 3600;
        /// <summary>
        /// The two driver RFIDs: the first belongs to driver 3 on vehicle 1's segments, the second
        /// to driver 4 on vehicle 2's segment 903.
        /// </summary>
        private const long RfidJan = 1234567890123, RfidPiotr = 9876543210987;
        /// <summary>The tests' "now" (MyCar seconds); the recent data below is placed around it.</summary>
        private static readonly int Now = Tools.ToMyCarTime(DateTime.UtcNow);

        private readonly ServerFixture F;
        private readonly ServerData D;

        /// <summary>
        /// xUnit builds a new instance for each test but shares one fixture, so the data and server
        /// here live across tests.
        /// </summary>
        public StatusJobsTests(ServerFixture fixture)
        {
            F = fixture;
            D = F.Server.Store.Data;
            D.StatusInterval = 1; // the status timer ticks every second after the login
            // The lock and the check on segment 901 keep the records from being added again when a
            // later test's constructor runs, which would duplicate routes, limits and parameter
            // samples.
            lock (D)
                if (!D.Routes.Any(s => s.IdSegment == 901)) AddRecentData();
            // Each test logs in again, so cache calls always run under a fresh login.
            Assert.Equal(ResultCodes.Ok, F.Login("anna", "demo123").ResultCode);
        }

        /// <summary>
        /// A status of the inactive vehicle 3; routes, open routes, speed limits and parameter
        /// values of the last two days (and one older).
        /// </summary>
        private void AddRecentData()
        {
            // Dated ten days back, so vehicle 3 has a status but no route in any two-day range,
            // which keeps it out of the active cars.
            D.Statuses.Add(new FullStatus { IdVehicle = 3, Time = Now - 240 * H, State = VehicleState.NoActive, Address = "Warszawa" });

            // Segments 901 and 902 fall inside the last 48 hours; 904 at 240 hours back falls only
            // inside the 288-hour range the route tests ask for second.
            D.Routes.Add(Segment(901, 1, Now - 26 * H, Now - 25 * H, 3, RfidJan));
            D.Routes.Add(Segment(902, 1, Now - 3 * H, Now - 2 * H, 3, RfidJan));
            D.Routes.Add(Segment(903, 2, Now - 5 * H, Now - 4 * H, 4, RfidPiotr));
            D.Routes.Add(Segment(904, 1, Now - 240 * H, Now - 239 * H, 3, RfidJan));
            // An open route ending five minutes ago; the route tests expect it last and marked not
            // complete.
            D.OpenRoutes.Add(Segment(905, 1, Now - 1800, Now - 300, 3, RfidJan));

            // Of vehicle 1's limits only 50 and 90 fall in the last 48 hours; the 240-hour-old 70
            // and vehicle 2's 30 must be left out.
            D.SpeedLimits.Add(new VehicleSpeedLimit { IdVehicle = 1, Start = Now - 26 * H, Stop = Now - 25 * H, Limit = 50 });
            D.SpeedLimits.Add(new VehicleSpeedLimit { IdVehicle = 1, Start = Now - 3 * H, Stop = Now - 2 * H, Limit = 90 });
            D.SpeedLimits.Add(new VehicleSpeedLimit { IdVehicle = 1, Start = Now - 240 * H, Stop = Now - 239 * H, Limit = 70 });
            D.SpeedLimits.Add(new VehicleSpeedLimit { IdVehicle = 2, Start = Now - 3 * H, Stop = Now - 2 * H, Limit = 30 });

            // Two samples on each of the last two days; parameter 102 misses one.
            int[] times = { Now - 40 * H, Now - 39 * H, Now - 10 * H, Now - 9 * H };
            // For i = 0..3, parameter 101 gets 10, 20, 30, 40. Parameter 102 skips i = 1 and gets
            // 500, 498, 497 at the first, third and fourth times.
            for (int i = 0; i < times.Length; i++)
            {
                D.ParamValues.Add(new ParamValue { IdParam = 101, Time = times[i], Value = 10 * (i + 1) });
                // The missing sample at Now - 39 H is what the merge test expects to read back as
                // 500, the value before it.
                if (i != 1) D.ParamValues.Add(new ParamValue { IdParam = 102, Time = times[i], Value = 500 - i });
            }
            D.ParamValues.Add(new ParamValue { IdParam = 103, Time = Now - 10 * H, Value = 33 });
        }

        /// <summary>
        /// Length is the id modulo 100, so segment 901 has length 1 and 905 has length 5.
        /// </summary>
        private static RouteSegment Segment(int id, int vehicle, int start, int stop, int driver, long rfid)
        {
            return new RouteSegment { IdSegment = id, IdVehicle = vehicle, StartTime = start, StopTime = stop, IdDriver = driver, RFID = rfid, Length = id % 100 };
        }

        /// <summary>
        /// First throws if the server holds no status for the vehicle, so it is only used for
        /// vehicles 1, 2 and 3.
        /// </summary>
        private FullStatus ServerStatus(int idVehicle) { return D.Statuses.First(s => s.IdVehicle == idVehicle); }
        /// <summary>
        /// Counts how many requests of one type appear in the list the fixture server returns, so a
        /// test can see whether polling reached the server.
        /// </summary>
        private int ReceivedCount(RequestType type) { return F.Server.Received().Count(t => t == type); }

        [Fact]
        public void OneVehicleStatus_FullAndShort_AndTheStatusTimerRaisesTheRefreshEvent()
        {
            // The async reply and the synchronous cached getter below are both compared with the
            // server's own record, which shows the cache kept what it fetched.
            CacheRequest full = Done(CacheMgr.GetFullStatusAsync(1, null), 60);
            Assert.Equal(ReqResult.Ok, full.RequestResult);
            FullStatus fs = ((CObjStatus)full.RequestReply).Status.FullStatus;
            Assert.Equal(ServerStatus(1).Address, fs.Address);
            Assert.Equal(ServerStatus(1).Address, CacheMgr.GetFullStatus().Status.FullStatus.Address);

            // The short status joins the vehicle's parameters (fuel x0.1) and the driver by the RFID value.
            CacheRequest shortReq = Done(CacheMgr.GetShortStatusAsync(1, null), 60);
            Assert.Equal(ResultCodes.Ok, shortReq.ResultCode);
            ShortStatus ss = (ShortStatus)shortReq.RequestReply;
            Assert.Equal(VehicleState.Move, ss.State);
            Assert.Equal(52.3, ss.Fuel);
            Assert.Equal(RfidJan, ss.RFID);
            Assert.Equal(3, ss.IdDriver);
            Assert.Equal(3, CacheMgr.GetShortStatus().IdDriver);

            // With the timer on, the cache refreshes the chosen vehicle by itself and tells.
            var refreshed = new List<int>();
            CacheMgr.StatusRefreshEventHandler onRefresh = id => { lock (refreshed) refreshed.Add(id); };
            // Moving the server's time forward by 60 s gives the refresh a new value to bring; the
            // time is kept so the assertion can compare it.
            int newTime = ServerStatus(1).Time += 60;
            // The handler is subscribed before the timer starts so the first refresh is not
            // missed; the list is locked because the event is raised off the test thread.
            CacheMgr.StatusRefreshEvent += onRefresh;
            try
            {
                CacheMgr.SetStatusTimerOn(true);
                Assert.True(F.WaitFor(() => { lock (refreshed) return refreshed.Contains(1); }));
                Assert.Equal(newTime, CacheMgr.GetFullStatus().Status.FullStatus.Time);
            }
            finally
            {
                // Turning the timer off and unsubscribing in finally keeps later tests from
                // receiving refreshes of this one.
                CacheMgr.SetStatusTimerOn(false);
                CacheMgr.StatusRefreshEvent -= onRefresh;
            }

            // A vehicle without a status: both calls fail with the server's code.
            foreach (CacheRequest failed in new[] { Done(CacheMgr.GetFullStatusAsync(99, null), 60), Done(CacheMgr.GetShortStatusAsync(99, null), 60) })
            {
                // Both the full and the short request are expected to carry VehicleNotFound and
                // leave no reply object.
                Refused(failed, ResultCodes.VehicleNotFound);
                Assert.Null(failed.RequestReply);
            }
        }

        [Fact]
        public void FleetStatus_PolledWhileActive_NotAfterDeactivation()
        {
            // Activating and then deactivating at once must leave no polling behind, which the 4.5
            // s wait below checks by the unchanged request count.
            CacheMgr.ActivateVehiclesStatus();
            CacheMgr.DeactivateVehiclesStatus();
            int before = ReceivedCount(RequestType.VehiclesStatus);
            Thread.Sleep(4500); // longer than the 3 s of the active polling
            Assert.Equal(before, ReceivedCount(RequestType.VehiclesStatus));

            CacheMgr.ActivateVehiclesStatus();
            try
            {
                // After activation the server count has to rise above the earlier value, which
                // shows polling restarted.
                Assert.True(F.WaitFor(() => ReceivedCount(RequestType.VehiclesStatus) > before));
                CacheRequest req = Done(CacheMgr.GetStatusVehiclesAsync(null), 60);
                Assert.Equal(ResultCodes.Ok, req.ResultCode);
                var vehicles = ((CObjStatusVehicles)req.RequestReply).Vehicles;
                // The fleet reply is sorted before comparing, so the test does not depend on the
                // order the server returns vehicles in.
                Assert.Equal(new[] { 1, 2, 3 }, vehicles.Select(v => v.IdVehicle).OrderBy(x => x));
                Assert.Equal(ServerStatus(2).Address, vehicles.First(v => v.IdVehicle == 2).Address);
            }
            finally
            {
                CacheMgr.DeactivateVehiclesStatus();
            }
        }

        /// <summary>Records what a state manager tells its screen.</summary>
        private class Screen : VehicleStateMgr.IVehicleState, FullVehicleStateMgr.IFullVehicleState
        {
            /// <summary>
            /// Each list is written from the managers' threads under a lock on the screen. Has
            /// reads under the same lock, so tests see a consistent snapshot.
            /// </summary>
            public readonly List<ShortStatus> States = new List<ShortStatus>();
            public readonly List<FullStatus> FullStates = new List<FullStatus>();
            public readonly List<StartStopNotifyState> Alarms = new List<StartStopNotifyState>();
            public readonly List<string> Timers = new List<string>();
            public readonly List<string> Messages = new List<string>();
            public readonly List<string> Errors = new List<string>();
            /// <summary>The indicator is hidden at the end of loading (after Start) and of an alarm change.</summary>
            public int Hidden;

            /// <summary>
            /// Every callback only records its argument, so assertions can check both the order and
            /// the count of notifications.
            /// </summary>
            public void VehicleStateChanged(DateTime updateTime, ShortStatus newStatus) { lock (this) States.Add(newStatus); }
            public void FullVehicleStateChanged(DateTime updateTime, FullStatus newStatus) { lock (this) FullStates.Add(newStatus); }
            public void AlarmStateChanged(StartStopNotifyState newAlarmState) { lock (this) Alarms.Add(newAlarmState); }
            public void VehicleStateTimerChanged(string formattedTimer) { lock (this) Timers.Add(formattedTimer); }
            public void MessageReceved(string message) { lock (this) Messages.Add(message); }
            public void ErrorMessageReceved(string message, Action lastAction) { lock (this) Errors.Add(message); }
            public void ShowIndicator() { }
            public void HideIndicator() { lock (this) Hidden++; }
            /// <summary>
            /// Runs the given query while holding the screen's lock and returns its result.
            /// </summary>
            public T Has<T>(Func<Screen, T> f) { lock (this) return f(this); }
        }

        [Fact]
        public void VehicleStateMgr_FollowsTheStatus_TogglesAndPollsTheAlarm_AndStops()
        {
            // Short poll intervals for both manager timers, so the alarm and status changes below
            // arrive within a WaitFor.
            VehicleStateMgr.ShortInterval = VehicleStateMgr.LongInterval = 300;
            // The server's alarm for vehicle 1 starts Disabled; the dictionary is locked because
            // the server reads it from its own threads.
            lock (D.StartStopNotify) D.StartStopNotify[1] = StartStopNotifyState.Disabled;
            FullStatus status = ServerStatus(1);
            status.State = VehicleState.Move;
            // An ignition change 3725 s ago is 1 h 2 min 5 s, so the one-second timer text is
            // expected to start with 01:02: during the next minute.
            status.IgnChTime = Tools.ToMyCarTime(DateTime.UtcNow) - 3725;
            var screen = new Screen();
            var mgr = new VehicleStateMgr(1, screen);
            try
            {
                mgr.VehicleID = 1; // defaults, then the short status and the alarm state, then Start
                Assert.True(F.WaitFor(() => screen.Has(s => s.Hidden > 0)));
                Assert.Equal(StartStopNotifyState.Disabled, screen.Has(s => s.Alarms.Last()));
                Assert.Equal(status.Time, screen.Has(s => s.States.Last().Time));
                // The first alarm the screen sees is the default Unknown, before the server's
                // Disabled replaces it.
                Assert.Equal(StartStopNotifyState.Unknown, screen.Alarms[0]);
                Assert.Equal(52.3, screen.Has(s => s.States.Last().Fuel));
                // The one-second timer shows the time since the ignition change.
                Assert.True(F.WaitFor(() => screen.Has(s => s.Timers.Any(t => t.StartsWith("01:02:")))));

                // Disabled while driving: the alarm is set to tell of the stop.
                mgr.ChangeAlarmState();
                // The toggle is expected to go from Disabled to NotifySTOP because the vehicle is
                // moving. The next line checks that the change reached the server's dictionary.
                Assert.True(F.WaitFor(() => screen.Has(s => s.Alarms.Last() == StartStopNotifyState.NotifySTOP)));
                lock (D.StartStopNotify) Assert.Equal(StartStopNotifyState.NotifySTOP, D.StartStopNotify[1]);

                // The vehicle stops: the status timer brings the new state...
                status.State = VehicleState.Stopped;
                // Stopping the vehicle and moving its time forward 120 s lets the wait match both
                // the new state and the new time of the same status.
                int stoppedAt = status.Time += 120;
                Assert.True(F.WaitFor(() => screen.Has(s => s.States.Last().Time == stoppedAt && s.States.Last().State == VehicleState.Stopped)));
                // ...and the alarm timer polls the server, where the alarm went off.
                lock (D.StartStopNotify) D.StartStopNotify[1] = StartStopNotifyState.Disabled;
                Assert.True(F.WaitFor(() => screen.Has(s => s.Alarms.Last() == StartStopNotifyState.Disabled)));
                Assert.Equal(StartStopNotifyState.Disabled, mgr.AlarmState);

                mgr.Stop();
                // After Stop, counts are taken only after this pause, so a reply already under way
                // does not count as polling after stopping.
                Thread.Sleep(500); // a status request under way when stopping lands first
                int statesAfterStop = screen.Has(s => s.States.Count);
                int statusRequests = ReceivedCount(RequestType.Status);
                status.Time += 60;
                // 2.5 s spans several status intervals, so an unchanged screen and request count
                // show both timers have stopped.
                Thread.Sleep(2500);
                Assert.Equal(statesAfterStop, screen.Has(s => s.States.Count));
                Assert.Equal(statusRequests, ReceivedCount(RequestType.Status));
            }
            finally
            {
                // Stop runs again in finally so a failed assertion above still leaves no manager
                // timers running.
                mgr.Stop();
            }
        }

        [Fact]
        public void FullVehicleStateMgr_LoadsAndFollowsTheFullStatus_UntilStopped()
        {
            FullStatus status = ServerStatus(2);
            var screen = new Screen();
            var mgr = new FullVehicleStateMgr(2, screen);
            try
            {
                // Setting the id starts loading; the test expects exactly two full states, an
                // empty one first and then the server's.
                mgr.VehicleID = 2; // an empty status first, then the server's
                Assert.True(F.WaitFor(() => screen.Has(s => s.Hidden > 0)));
                Assert.Equal(2, screen.FullStates.Count);
                Assert.Equal("", screen.FullStates[0].Address);
                Assert.Equal(status.Address, screen.FullStates[1].Address);

                int movedAt = status.Time += 60;
                // A time moved forward on the server has to reach the screen through the manager's
                // own polling.
                Assert.True(F.WaitFor(() => screen.Has(s => s.FullStates.Last().Time == movedAt)));

                mgr.Stop();
                Thread.Sleep(500);
                int count = screen.Has(s => s.FullStates.Count);
                // The server's time changes after Stop; the unchanged count two and a half seconds
                // later shows the manager no longer fetches.
                status.Time += 60;
                Thread.Sleep(2500);
                Assert.Equal(count, screen.Has(s => s.FullStates.Count));
                // No error may have reached the screen while loading, following and stopping.
                Assert.Empty(screen.Errors);
            }
            finally
            {
                mgr.Stop();
            }
        }

        [Fact]
        public void StateManagers_ReportAnUnknownVehicle_AndRefuseTheAlarmOfAnInactiveOne()
        {
            // Vehicle 99 is unknown to the server, and vehicle 3 is known but has the NoActive
            // status added in the constructor.
            Screen fullScreen = new Screen(), stateScreen = new Screen(), inactiveScreen = new Screen();
            var full = new FullVehicleStateMgr(99, fullScreen);
            var state = new VehicleStateMgr(99, stateScreen);
            var inactive = new VehicleStateMgr(3, inactiveScreen);
            try
            {
                full.VehicleID = 99;
                state.VehicleID = 99;
                foreach (Screen screen in new[] { fullScreen, stateScreen })
                {
                    Assert.True(F.WaitFor(() => screen.Has(s => s.Errors.Count > 0)));
                    // The error text is expected to be the result code's name, and Single requires
                    // exactly one error per screen.
                    Assert.Equal(ResultCodes.VehicleNotFound.ToString(), screen.Errors.Single());
                }

                // Vehicle 3 is inactive: its alarm can't be set.
                inactive.VehicleID = 3;
                Assert.True(F.WaitFor(() => inactiveScreen.Has(s => s.Hidden > 0)));
                Assert.Equal(VehicleState.NoActive, inactiveScreen.States.Last().State);
                // The refusal is checked right after the call with no wait, so the message for an
                // inactive vehicle is expected synchronously.
                inactive.ChangeAlarmState();
                Assert.Single(inactiveScreen.Messages);
                Assert.Equal(StartStopNotifyState.Disabled, inactive.AlarmState);
            }
            finally
            {
                full.Stop();
                state.Stop();
                inactive.Stop();
            }

            // The alarm of a vehicle the login does not have is refused.
            CacheRequest req = Done(CacheMgr.StartStopNotifyAsync(99, StartStopNotifyState.NotifySTART, null), 60);
            // The same unknown vehicle is refused when the alarm is set straight through the
            // cache.
            Refused(req, ResultCodes.VehicleNotFound);
        }

        [Fact]
        public void Routes_OfAVehicle_WithTheNotCompletePart()
        {
            // The range of the last 48 hours of vehicle 1 holds segments 901 and 902 and the open
            // 905, but not 904 or vehicle 2's 903.
            CacheRequest req = Done(CacheMgr.GetRoutesAsync(new RoutesRequest { VehicleId = 1, From = Now - 48 * H, To = Now }, null), 60);

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            var segments = (List<RouteSegment>)req.RequestReply;
            Assert.Equal(new[] { 901, 902, 905 }, segments.Select(s => s.IdSegment));
            // Only the open route 905 comes back with IsCompleteRoute false.
            Assert.Equal(new[] { true, true, false }, segments.Select(s => s.IsCompleteRoute));
            // The routes are expected to be written to a cache file with this name under the
            // client's own directory.
            Assert.True(File.Exists(Path.Combine(F.CacheDir, F.Data.ClientID, "routes31.dat")));
            // A longer range fetches only what lies before the cached routes, without the first again.
            req = Done(CacheMgr.GetRoutesAsync(new RoutesRequest { VehicleId = 1, From = Now - 288 * H, To = Now }, null), 60);
            // Widening to 288 hours adds 904 in front, with no duplicate of 901.
            Assert.Equal(new[] { 904, 901, 902, 905 }, ((List<RouteSegment>)req.RequestReply).Select(s => s.IdSegment));

            // A vehicle the login does not have.
            req = Done(CacheMgr.GetRoutesAsync(new RoutesRequest { VehicleId = 99, From = Now - 48 * H, To = Now }, null), 60);
            Assert.Equal(ResultCodes.VehicleNotFound, req.ResultCode);
            // The reply for an unknown vehicle is an empty list rather than null.
            Assert.Empty((List<RouteSegment>)req.RequestReply);
        }

        [Fact]
        public void RoutesOfADriver_ByPersonAndByRfid()
        {
            CacheRequest byPerson = Done(CacheMgr.GetRoutesPersonAsync(new RoutesPersonRequest { IdPerson = 3, From = Now - 48 * H, To = Now }, null), 60);
            Assert.Equal(ResultCodes.Ok, byPerson.ResultCode);
            var segments = (List<RouteSegment>)byPerson.RequestReply;
            // Driver 3 drove 901, 902 and 905 in the last two days, so the reply matches the
            // vehicle query above.
            Assert.Equal(new[] { 901, 902, 905 }, segments.Select(s => s.IdSegment));
            Assert.Equal(new[] { true, true, false }, segments.Select(s => s.IsCompleteRoute));
            byPerson = Done(CacheMgr.GetRoutesPersonAsync(new RoutesPersonRequest { IdPerson = 3, From = Now - 288 * H, To = Now }, null), 60);
            Assert.Equal(new[] { 904, 901, 902, 905 }, ((List<RouteSegment>)byPerson.RequestReply).Select(s => s.IdSegment));

            // Looking up by the second RFID finds only segment 903, which is on vehicle 2.
            CacheRequest byRfid = Done(CacheMgr.GetRoutesPersonAsync(new RoutesPersonRequest { RFID = RfidPiotr, From = Now - 48 * H, To = Now }, null), 60);
            Assert.Equal(ResultCodes.Ok, byRfid.ResultCode);
            Assert.Equal(new[] { 903 }, ((List<RouteSegment>)byRfid.RequestReply).Select(s => s.IdSegment));

            // A person the login may not see.
            CacheRequest refused = Done(CacheMgr.GetRoutesPersonAsync(new RoutesPersonRequest { IdPerson = 99, From = Now - 48 * H, To = Now }, null), 60);
            // An unknown person id gives NoPrivilage here, not VehicleNotFound.
            Assert.Equal(ResultCodes.NoPrivilage, refused.ResultCode);
        }

        [Fact]
        public void Parameters_OfAVehicle_AndTheirValuesMergedOverDays()
        {
            // The parameter list is read synchronously from the cache filled at login and sorted
            // before comparing.
            Assert.Equal(new[] { 101, 102, 105 }, CacheMgr.GetParams(1).Params.Select(p => p.IdParam).OrderBy(x => x));

            // Two days are asked for day by day; the replies' times (offsets after the first) are
            // made absolute and the values joined per parameter. 103 belongs to another vehicle.
            var r = new ParamsValuesRequest { IdVehicle = 1, From = Now - 48 * H, To = Now };
            r.IdParams.AddRange(new[] { 101, 102, 103 });
            CacheRequest req = Done(CacheMgr.GetParamsValuesAsync(r, null), 60);

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            // At least two ParamsValues requests show the two days were asked for separately.
            Assert.True(ReceivedCount(RequestType.ParamsValues) >= 2);
            var values = (CObjParamsValues)req.RequestReply;
            // The merged times are the union of both days' sample times, in order.
            Assert.Equal(new[] { Now - 40 * H, Now - 39 * H, Now - 10 * H, Now - 9 * H }, values.Times);
            Assert.Equal(new[] { 101, 102 }, values.Values.Select(v => v.IDParam));
            Assert.Equal(new[] { 10, 20, 30, 40 }, ((IntValuesOfParam)values.Values[0]).Values);
            // Parameter 102 had no sample at the second time; the merged series repeats the value
            // before it, giving 500, 500, 498, 497.
            Assert.Equal(new[] { 500, 500, 498, 497 }, ((IntValuesOfParam)values.Values[1]).Values);

            // An empty period is refused here, a vehicle the login does not have by the server.
            req = Done(CacheMgr.GetParamsValuesAsync(new ParamsValuesRequest { IdVehicle = 1, From = Now, To = Now }, null), 60);
            Assert.Equal(ResultCodes.DataFail, req.ResultCode);
            req = Done(CacheMgr.GetParamsValuesAsync(new ParamsValuesRequest { IdVehicle = 99, From = Now - H, To = Now }, null), 60);
            Refused(req, ResultCodes.VehicleNotFound);
        }

        [Fact]
        public void SpeedLimits_OfAVehicleInThePeriod()
        {
            // Only vehicle 1's limits inside the last 48 hours are expected, compared as bytes in
            // time order.
            CacheRequest req = Done(CacheMgr.GetSpeedLimitsAsync(new SpeedLimitsRequest { IdVehicle = 1, From = Now - 48 * H, To = Now }, null), 60);

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            Assert.Equal(new byte[] { 50, 90 }, ((List<SpeedLimit>)req.RequestReply).Select(l => l.Limit));

            req = Done(CacheMgr.GetSpeedLimitsAsync(new SpeedLimitsRequest { IdVehicle = 99, From = Now - 48 * H, To = Now }, null), 60);
            Assert.Equal(ResultCodes.VehicleNotFound, req.ResultCode);
        }

        [Fact]
        public void ActiveCars_AreTheVehiclesWithRoutesInThePeriod()
        {
            // IdRequest is echoed in the reply so a caller can match the reply to its request.
            CacheRequest req = Done(CacheMgr.ActivCarsAsync(new ActiveCarsRequest { From = Now - 48 * H, To = Now, IdRequest = 77 }, null), 60);

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            var reply = (ActiveCarsReply)req.RequestReply;
            Assert.Equal(77, reply.IdRequest);
            // Vehicles 1 and 2 have routes in the period; vehicle 3 has only a status and is left
            // out.
            Assert.Equal(new[] { 1, 2 }, reply.Vehicles.OrderBy(x => x));
        }
    }
}
