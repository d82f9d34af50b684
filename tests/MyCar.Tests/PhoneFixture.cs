using System;
using System.IO;
using System.Linq;
using System.Threading;
using PhoneHost;
using Xunit;

namespace MyCar.Tests
{
    /// <summary>
    /// One fleet-server stand-in and the phone platform stand-in for all tests that run the app;
    /// the library behind the app is static, so these tests run one at a time.
    /// </summary>
    public class PhoneFixture : IDisposable
    {
        public const string Client = "demo", Login = "anna", Password = "demo123";

        public readonly PhonePlatformServices Platform = PhonePlatformServices.Init();
        public readonly GaltavanServer.GaltavanServer Server;
        public readonly string CacheDir = Path.Combine(Path.GetTempPath(), "mycar-tests-" + Guid.NewGuid().ToString("N"));

        public PhoneFixture()
        {
            Directory.CreateDirectory(CacheDir);
            var data = GaltavanServer.ServerData.Load(GaltavanServer.GaltavanServer.DefaultDataFile);
            // A lower-case name, so the vehicle rows' order shows the case-blind comparison.
            data.Vehicles.Single(v => v.IdMeasureObject == 3).UniqName = "autobus 3";
            // Eco report records: one with full data, one with no route length.
            data.EcoRecords.Add(new DataObjects.RepEcoRecord { IdVehicle = 1, RoutesCount = 4, RoutesLen = 200, TurnsCnt = 10, BrakingCnt = 20, SpeedLimitCnt = 0, AvgDeceleration = 0.12, AvgAcceleration = 0.08, OverSpeedLen = 30, AccIntensitySum = 7000 });
            data.EcoRecords.Add(new DataObjects.RepEcoRecord { IdVehicle = 2, RoutesLen = 0, TurnsCnt = 1, BrakingCnt = 0, SpeedLimitCnt = 0, AvgDeceleration = 0.3, AvgAcceleration = 0.18, OverSpeedLen = 60, AccIntensitySum = 12000 });
            Server = new GaltavanServer.GaltavanServer(data);
            Server.Start();
        }

        /// <summary>
        /// Creates the app on the main thread with the given store, as a phone would, and starts
        /// it against the given server (this fixture's unless given); returns once its login has
        /// been counted.
        /// </summary>
        public App StartApp(PhoneParamStore store, GaltavanServer.GaltavanServer server = null)
        {
            server = server ?? Server;
            int loginsBefore = int.TryParse(store[App.LoginCountKey], out int n) ? n : 0;
            App app = Platform.InvokeOnMainThread(() =>
            {
                var a = new App(CacheDir, store.Store, null, PhoneImages.CreateImage, PhoneImages.LoadImage, PhoneImages.SaveImage, PhoneImages.GetImageCopy, PhoneImages.ReleaseImage, server.DispatcherUrl, server.WebApiUrl, server.CollectUrl, Client, Login, Password);
                Platform.Attach(a);
                a.SendStart();
                return a;
            });
            WaitFor(() => store[App.LoginCountKey] == (loginsBefore + 1).ToString(), "login");
            return app;
        }

        public T OnMain<T>(Func<T> func) => Platform.InvokeOnMainThread(func);

        public void OnMain(Action action) => Platform.InvokeOnMainThread(() => { action(); return 0; });

        public static void WaitFor(Func<bool> condition, string what, int seconds = 60)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            Server.Stop();
            try { Directory.Delete(CacheDir, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<PhoneFixture> { }
}
