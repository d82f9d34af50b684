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
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// The fleet server's stand-in, started in-process on free ports, with the app library pointed
    /// at it and CacheMgr initialised on a fresh cache folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly ServerData Data = ServerData.Load(global::GaltavanServer.GaltavanServer.DefaultDataFile);
        public readonly global::GaltavanServer.GaltavanServer Server;
        public readonly string CacheDir = Path.Combine(Path.GetTempPath(), "ServerTests_" + Guid.NewGuid().ToString("N"));
        public readonly Dictionary<string, string> Params = new Dictionary<string, string>();

        public ServerFixture()
        {
            Server = new global::GaltavanServer.GaltavanServer(ServerData.Load(global::GaltavanServer.GaltavanServer.DefaultDataFile));
            Server.Start();
            CommRequestMgr.SetDispatcherUrl(Server.DispatcherUrl);
            MyCarWebService.Instance.SetWebApiUrl(Server.WebApiUrl);
            Directory.CreateDirectory(CacheDir);
            StartCache();
            // CacheMgr is static: a test class before this one may have left the same client's caches
            // loaded. A (refused) login to another client first makes the next login load this folder.
            CacheMgr.LoginAsync("other", "x", "x", "", NotificationDeviceType.Android, null).WaitForResult(30);
        }

        public void StartCache()
        {
            Assert.True(CacheMgr.Initialize(CacheDir, "/", ParamStore, null, null, null, null, null, null));
        }

        public void ParamStore(string name, CacheMgr.ELocalParamOeration op, ref string value)
        {
            lock (Params)
            {
                if (op == CacheMgr.ELocalParamOeration.Write) Params[name] = value;
                else if (Params.TryGetValue(name, out string v)) value = v;
            }
        }

        /// <summary>Logs in through CacheMgr as the app does and waits for the end; returns the progress values seen.</summary>
        public CacheRequest Login(string login, string password, List<double> progress = null)
        {
            CacheRequest req = CacheMgr.LoginAsync(Data.ClientID, login, password, "push-token-1", NotificationDeviceType.Android,
                r => { if (progress != null) lock (progress) progress.Add(((CacheRequest)r).ProgressInPercent); });
            req.WaitForResult(120);
            return req;
        }

        public string Param(string name)
        {
            lock (Params) return Params.TryGetValue(name, out string v) ? v : null;
        }

        public bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            for (DateTime end = DateTime.UtcNow.AddSeconds(seconds); DateTime.UtcNow < end; System.Threading.Thread.Sleep(50))
                if (condition()) return true;
            return condition();
        }

        public void Dispose()
        {
            Server.Stop();
            try { Directory.Delete(CacheDir, true); } catch (Exception) { }
        }
    }

    public class LoginTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture F;

        public LoginTests(ServerFixture fixture) { F = fixture; }

        private Account Anna { get { return F.Data.Accounts.First(a => a.User.Login == "anna"); } }

        [Fact]
        public void Login_FillsTheCacheFromTheServer_AndWritesTheCacheFiles()
        {
            var progress = new List<double>();
            CacheRequest req = F.Login("anna", Anna.Password, progress);

            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            Assert.Contains(100.0, progress);
            LoginReply reply = (LoginReply)req.RequestReply;
            Assert.Equal(Anna.User.IdPerson, reply.UserData.IdPerson);
            Assert.False(reply.IsProVersion);

            Assert.Equal(F.Data.Vehicles.Select(v => v.RegistrationNr).OrderBy(x => x), CacheMgr.GetVehicles().Vehicles.Select(v => v.RegistrationNr).OrderBy(x => x));
            Assert.Equal(F.Data.Persons.Select(p => p.RFID).OrderBy(x => x), CacheMgr.GetPersons().Persons.Select(p => p.RFID).OrderBy(x => x));
            Assert.Equal(F.Data.Areas.Select(a => a.Name).OrderBy(x => x), CacheMgr.GetAreas().Areas.Select(a => a.Name).OrderBy(x => x));
            Assert.Equal(F.Data.AreaTags[0].Name, CacheMgr.GetAreaTag(F.Data.AreaTags[0].IdTag).Name);
            Assert.Equal(F.Data.RoutesTargets[1].Name, CacheMgr.GetRoutesTarget(F.Data.RoutesTargets[1].IdRoutesTarget).Name);
            Assert.Equal(F.Data.Devices[0].SerialNR, CacheMgr.GetDevice(F.Data.Devices[0].IdDevice).SerialNR);
            Assert.Equal(F.Data.Triggers.Count, CacheMgr.GetTriggers().Trigers.Count);
            // After the reply the push token is registered through the web API (the client signs in
            // there by itself first) and kept in the local store.
            Assert.True(F.WaitFor(() => F.Param("NotificationToken") == "push-token-1"));

            string clientDir = Path.Combine(F.CacheDir, F.Data.ClientID);
            foreach (string file in new[] { "vehicles2.dat", "persons.dat", "areas.dat", "orgunits.dat", "devices.dat", "area_tags.dat", "routes_targets.dat" })
                Assert.True(File.Exists(Path.Combine(clientDir, file)), file);
        }

        [Fact]
        public void SecondStart_LoadsTheCacheFilesBack()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);

            F.StartCache();
            CacheMgr.LoadCacheObjects();

            Assert.Equal(F.Data.Vehicles.Count, CacheMgr.GetVehicles().Vehicles.Count);
            Assert.Equal(F.Data.Persons.Count, CacheMgr.GetPersons().Persons.Count);
            Assert.Equal(F.Data.Areas.Select(a => a.Points.Count), CacheMgr.GetAreas().Areas.OrderBy(a => a.IdArea).Select(a => a.Points.Count));
        }

        [Fact]
        public void WrongPassword_IsRefused()
        {
            // Through the cache manager the web API refuses first.
            CacheRequest req = F.Login("anna", "wrong");
            Assert.Equal(ReqResult.Fail, req.RequestResult);
            Assert.Equal(ResultCodes.WebAPILoginFail, req.ResultCode);

            // The binary login refuses with its own code, unknown user alike.
            foreach (string login in new[] { "anna", "nobody" })
            {
                CommRequest cr = CommRequestMgr.SendRequest(new LoginRequest { ClientID = F.Data.ClientID, Login = login, Password = "wrong" });
                Assert.Null(cr.AReply);
                Assert.Equal(ResultCodes.BL_UserNotFound, cr.ResultCode);
            }
        }

        [Fact]
        public void RequestAfterTheServerDroppedTheSession_LogsInAgainAndSucceeds()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);
            int loginsBefore = F.Server.Received().Count(t => t == RequestType.Login);

            F.Server.DropSessions();
            CommRequest cr = CommRequestMgr.SendRequest(new VehicleListRequest());

            Assert.Equal(ReqResult.Ok, cr.RequestResult);
            Assert.Equal(ResultCodes.Ok, cr.ResultCode);
            Assert.Equal(F.Data.Vehicles.Count, ((VehicleListReply)cr.AReply).Vehicles.Count);
            Assert.True(F.Server.Received().Count(t => t == RequestType.Login) > loginsBefore);
        }

        [Fact]
        public void WebSocket_PushesTheTachographStatuses()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);

            Assert.True(MyCarWebService.Instance.ConnectToWebSocket().Result);

            var expected = F.Data.TachoStatuses[0];
            Assert.True(F.WaitFor(() => MyCarWebService.Instance.CachedTachoStatuses.ContainsKey(expected.IdVehicle)));
            var got = MyCarWebService.Instance.CachedTachoStatuses[expected.IdVehicle];
            Assert.Equal(expected.Slot1.IDCard, got.Slot1.IDCard);
            Assert.Equal(expected.Slot1.DayTime_Drive, got.Slot1.DayTime_Drive);
        }

        [Fact]
        public void Logout_UnregistersThePushToken_AndEndsTheSessions()
        {
            Assert.Equal(ResultCodes.Ok, F.Login("anna", Anna.Password).ResultCode);
            Assert.True(F.WaitFor(() => F.Param("NotificationToken") == "push-token-1"));

            CacheRequest req = CacheMgr.Logout();
            req.WaitForResult(30);

            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            Assert.Equal("", F.Param("NotificationToken"));
            Assert.DoesNotContain("push-token-1", F.Server.Tokens());
            Assert.Contains(RequestType.Logout, F.Server.Received());
        }
    }
}
