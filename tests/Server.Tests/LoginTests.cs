/*
 * Provides ServerFixture, the shared setup for these tests, and LoginTests, which check login,
 * reloading the cache files, refused logins, session recovery, WebSocket pushes and logout. The
 * fixture loads the server's data file, starts the server and points the request manager and web
 * service at it. It then initialises CacheMgr on a new temporary folder and, because CacheMgr is
 * static, sends a refused login first so the next real login loads this folder. Tests log in with
 * Login, wait with Done or WaitFor, and judge results with Ok and Refused. Dispose logs out while
 * the server still runs, then disposes the cache, stops the server and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using AppsLibrary;
using AppsLibrary.Cache;
using AppsLibrary.Communication;
using AppsLibrary.Communication.MyCarWebService;
using AppsLibrary.Communication.MyCarWebService.RequestObjects;
using Galtavan.Requests;
using GaltavanServer;
using PhoneHost;
using Xunit;
using static Server.Tests.ServerFixture;

namespace Server.Tests
{
    /// <summary>
    /// The fleet server's stand-in, started in-process on free ports, with the app library pointed
    /// at it and CacheMgr initialised on a fresh cache folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Data is a separate load of the same file the server starts from. Tests compare against
        /// these starting values even after the server's own copy has changed.
        /// </summary>
        public readonly ServerData Data = ServerData.Load(global::GaltavanServer.GaltavanServer.DefaultDataFile);
        public readonly global::GaltavanServer.GaltavanServer Server;
        /// <summary>
        /// Every fixture instance gets its own uniquely named folder under the temporary path.
        /// </summary>
        public readonly string CacheDir = Path.Combine(Path.GetTempPath(), "ServerTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Params holds the app's local settings. The tests read the stored NotificationToken from
        /// it.
        /// </summary>
        public readonly PhoneParamStore Params = new PhoneParamStore(null);

        public ServerFixture()
        {
            Server = new global::GaltavanServer.GaltavanServer(ServerData.Load(global::GaltavanServer.GaltavanServer.DefaultDataFile));
            Server.Start();
            // The request manager and the web service are pointed at this server before the cache
            // starts and before any login is sent.
            CommRequestMgr.SetDispatcherUrl(Server.DispatcherUrl);
            MyCarWebService.Instance.SetWebApiUrl(Server.WebApiUrl);
            Directory.CreateDirectory(CacheDir);
            // StartCache is virtual. An override in a derived fixture runs here, before that
            // class's own constructor body.
            StartCache();
            // CacheMgr is static: a test class before this one may have left the same client's caches
            // loaded. A (refused) login to another client first makes the next login load this folder.
            CacheMgr.LoginAsync("other", "x", "x", "", NotificationDeviceType.Android, null).WaitForResult(30);
        }

        public virtual void StartCache()
        {
            // No callbacks are passed here, unlike the FleetFixture override, which supplies the
            // image ones.
            Assert.True(CacheMgr.Initialize(CacheDir, "/", Params.Store, null, null, null, null, null, null));
        }

        /// <summary>Logs in through CacheMgr as the app does and waits for the end; returns the progress values seen.</summary>
        public CacheRequest Login(string login, string password, List<double> progress = null)
        {
            // The progress callback may run on another thread, so the list is locked while adding.
            // Without a list the callback does nothing.
            CacheRequest req = CacheMgr.LoginAsync(Data.ClientID, login, password, "push-token-1", NotificationDeviceType.Android,
                r => { if (progress != null) lock (progress) progress.Add(((CacheRequest)r).ProgressInPercent); });
            req.WaitForResult(120);
            return req;
        }

        /// <summary>Waits for a cache request's end and returns it.</summary>
        public static CacheRequest Done(CacheRequest req, int seconds = 30)
        {
            // The return value of WaitForResult is not checked. Callers judge the request by its
            // codes afterwards.
            req.WaitForResult(seconds);
            return req;
        }

        public static void Ok(CacheRequest req)
        {
            // Both the result code and the request result must report success.
            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            Assert.Equal(ReqResult.Ok, req.RequestResult);
        }

        public static void Refused(CacheRequest req, ResultCodes code)
        {
            // The expected code must match and the request must have ended as Fail.
            Assert.Equal(code, req.ResultCode);
            Assert.Equal(ReqResult.Fail, req.RequestResult);
        }

        public bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            // Polls the condition every 50 ms until the deadline.
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; System.Threading.Thread.Sleep(50))
                if (condition()) return true;
            // One last check after the deadline lets a condition that turns true at the very end
            // still pass.
            return condition();
        }

        public void Dispose()
        {
            // Leave the static client logged out (push token, web API and server sessions ended)
            // and its cache threads stopped, while the server is still up.
            CacheMgr.Logout().WaitForResult(30);
            // The cache is disposed before the server stops, and any error from deleting the
            // folder is ignored.
            CacheMgr.Dispose();
            Server.Stop();
            try { Directory.Delete(CacheDir, true); } catch (Exception) { }
        }
    }

    public class LoginTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture F;

        public LoginTests(ServerFixture fixture) { F = fixture; }

        /// <summary>
        /// The fixture data's account with that login, read for its password and user ids.
        /// </summary>
        private Account Anna { get { return F.Data.Accounts.First(a => a.User.Login == "anna"); } }

        [Fact]
        public void Login_FillsTheCacheFromTheServer_AndWritesTheCacheFiles()
        {
            var progress = new List<double>();
            // Passing a list collects every progress value the login reports.
            CacheRequest req = F.Login("anna", Anna.Password, progress);

            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            // Somewhere in the reported progress, 100 must appear; the order is not checked.
            Assert.Contains(100.0, progress);
            LoginReply reply = (LoginReply)req.RequestReply;
            Assert.Equal(Anna.User.IdPerson, reply.UserData.IdPerson);
            Assert.False(reply.IsProVersion);

            // Both sides are sorted before comparing, so only content counts and not the order the
            // cache keeps.
            Assert.Equal(F.Data.Vehicles.Select(v => v.RegistrationNr).OrderBy(x => x), CacheMgr.GetVehicles().Vehicles.Select(v => v.RegistrationNr).OrderBy(x => x));
            Assert.Equal(F.Data.Persons.Select(p => p.RFID).OrderBy(x => x), CacheMgr.GetPersons().Persons.Select(p => p.RFID).OrderBy(x => x));
            Assert.Equal(F.Data.Areas.Select(a => a.Name).OrderBy(x => x), CacheMgr.GetAreas().Areas.Select(a => a.Name).OrderBy(x => x));
            Assert.Equal(F.Data.AreaTags[0].Name, CacheMgr.GetAreaTag(F.Data.AreaTags[0].IdTag).Name);
            Assert.Equal(F.Data.RoutesTargets[1].Name, CacheMgr.GetRoutesTarget(F.Data.RoutesTargets[1].IdRoutesTarget).Name);
            Assert.Equal(F.Data.Devices[0].SerialNR, CacheMgr.GetDevice(F.Data.Devices[0].IdDevice).SerialNR);
            Assert.Equal(F.Data.Triggers.Count, CacheMgr.GetTriggers().Trigers.Count);
            // After the reply the push token is registered through the web API (the client signs in
            // there by itself first) and kept in the local store.
            Assert.True(F.WaitFor(() => F.Params["NotificationToken"] == "push-token-1"));

            // Cache files are written to a subfolder named after the client id. The assertion
            // message names any missing file.
            string clientDir = Path.Combine(F.CacheDir, F.Data.ClientID);
            foreach (string file in new[] { "vehicles2.dat", "persons.dat", "areas.dat", "orgunits.dat", "devices.dat", "area_tags.dat", "routes_targets.dat" })
                Assert.True(File.Exists(Path.Combine(clientDir, file)), file);
        }

        [Fact]
        public void SecondStart_LoadsTheCacheFilesBack()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);

            // The cache is initialised again and the objects are reloaded from the files the login
            // wrote. The counts must then match the data file.
            F.StartCache();
            CacheMgr.LoadCacheObjects();

            Assert.Equal(F.Data.Vehicles.Count, CacheMgr.GetVehicles().Vehicles.Count);
            Assert.Equal(F.Data.Persons.Count, CacheMgr.GetPersons().Persons.Count);
            // The cache's areas are sorted by IdArea and compared, point count by point count,
            // with the data file's list in its own order.
            Assert.Equal(F.Data.Areas.Select(a => a.Points.Count), CacheMgr.GetAreas().Areas.OrderBy(a => a.IdArea).Select(a => a.Points.Count));
        }

        [Fact]
        public void WrongPassword_IsRefused()
        {
            // Through the cache manager the web API refuses first.
            CacheRequest req = F.Login("anna", "wrong");
            Refused(req, ResultCodes.WebAPILoginFail);

            // The binary login refuses with its own code, unknown user alike.
            foreach (string login in new[] { "anna", "nobody" })
            {
                // SendRequest goes straight to the binary server without CacheMgr. A refused login
                // carries no reply, and both the known and the unknown login get BL_UserNotFound.
                CommRequest cr = CommRequestMgr.SendRequest(new LoginRequest { ClientID = F.Data.ClientID, Login = login, Password = "wrong" });
                Assert.Null(cr.AReply);
                Assert.Equal(ResultCodes.BL_UserNotFound, cr.ResultCode);
            }
        }

        [Fact]
        public void ApiAddressWithoutScheme_IsAskedOverHttps_SoNoLoginGoesOutInClear()
        {
            // The login count taken here is the baseline, so only this test's requests are
            // measured.
            int loginsBefore = F.Server.Received().Count(t => t == RequestType.Login);
            F.Server.ApiAddress = "127.0.0.1:" + F.Server.ApiPort;
            // Pausing the background thread keeps any login of its own from changing the count
            // during the check.
            CacheMgr.PauseBackgroundThread();
            try
            {
                CommRequest cr = CommRequestMgr.SendRequest(new LoginRequest { ClientID = F.Data.ClientID, Login = "anna", Password = Anna.Password });
                Assert.NotEqual(ResultCodes.Ok, cr.ResultCode);
                // The request must fail, and the server's login count must be unchanged, so the
                // login never arrived.
                Assert.Equal(loginsBefore, F.Server.Received().Count(t => t == RequestType.Login));
            }
            finally { F.Server.ApiAddress = null; CacheMgr.ResumeBackgroundThread(); }
            // With the address restored and the thread resumed, a normal login must work again for
            // the tests that follow.
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);
        }

        [Fact]
        public void RequestAfterTheServerDroppedTheSession_LogsInAgainAndSucceeds()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);
            int loginsBefore = F.Server.Received().Count(t => t == RequestType.Login);

            // CacheMgr's background thread is paused as around its own logins: a session recovery
            // of its own at the same moment blanks the remembered login this one reads.
            CommRequest cr;
            CacheMgr.PauseBackgroundThread();
            try
            {
                F.Server.DropSessions();
                // This request is sent after the server has forgotten every session.
                cr = CommRequestMgr.SendRequest(new VehicleListRequest());
            }
            finally { CacheMgr.ResumeBackgroundThread(); }

            Assert.Equal(ReqResult.Ok, cr.RequestResult);
            Assert.Equal(ResultCodes.Ok, cr.ResultCode);
            Assert.Equal(F.Data.Vehicles.Count, ((VehicleListReply)cr.AReply).Vehicles.Count);
            // The list must still come back complete, and the higher login count shows the client
            // logged in again on its own.
            Assert.True(F.Server.Received().Count(t => t == RequestType.Login) > loginsBefore);
        }

        [Fact]
        public void WebSocket_PushesTheTachographStatuses()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);

            // Result blocks until the connection attempt finishes.
            Assert.True(MyCarWebService.Instance.ConnectToWebSocket().Result);

            var expected = F.Data.TachoStatuses[0];
            // The first tacho status in the fixture data must reach the service's cache through
            // the socket. Its first slot's card and daily drive time must match the data.
            Assert.True(F.WaitFor(() => MyCarWebService.Instance.CachedTachoStatuses.ContainsKey(expected.IdVehicle)));
            var got = MyCarWebService.Instance.CachedTachoStatuses[expected.IdVehicle];
            Assert.Equal(expected.Slot1.IDCard, got.Slot1.IDCard);
            Assert.Equal(expected.Slot1.DayTime_Drive, got.Slot1.DayTime_Drive);
        }

        [Fact]
        public void Logout_UnregistersThePushToken_AndEndsTheSessions()
        {
            CacheRequest login = F.Login("anna", Anna.Password);
            Assert.Equal(ResultCodes.Ok, login.ResultCode);
            // The binary session id from the login reply is checked open now and closed after
            // logout.
            long sessionID = ((LoginReply)login.RequestReply).SessionID;
            Assert.True(F.WaitFor(() => F.Params["NotificationToken"] == "push-token-1"));
            Assert.True(F.WaitFor(() => ((MyCarWebService)MyCarWebService.Instance).IsLoggedIn));
            // The number of web sessions before logout. Afterwards it must drop by exactly one.
            int webSessions = F.Server.WebSessionsOf("anna");
            Assert.True(F.Server.SessionOpen(sessionID));

            CacheRequest req = Done(CacheMgr.Logout());

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            // Logout clears the stored token to an empty string and removes it from the server's
            // token list.
            Assert.Equal("", F.Params["NotificationToken"]);
            Assert.DoesNotContain("push-token-1", F.Server.Tokens());
            Assert.Contains(RequestType.Logout, F.Server.Received());
            Assert.False(F.Server.SessionOpen(sessionID));
            Assert.True(F.WaitFor(() => F.Server.WebSessionsOf("anna") == webSessions - 1));
            Assert.True(F.WaitFor(() => !((MyCarWebService)MyCarWebService.Instance).IsLoggedIn));
        }
    }
}
