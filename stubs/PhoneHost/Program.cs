// Stands in for the phone that runs the app: sets up the platform services, creates App with
// the settings a phone would give it, starts it and prints the pages it shows. Each line read
// from standard input as "push <title>|<text>" is handed to the app as a push notification.
using System;
using System.Collections.Generic;
using System.IO;
using MyCar;
using MyCar.Shared.Firebase;

namespace PhoneHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>
            {
                ["cache"] = Path.Combine(Directory.GetCurrentDirectory(), "phone-cache"),
                ["dispatcher"] = "http://127.0.0.1:5080",
                ["webapi"] = "http://127.0.0.1:5082/api/",
                ["analytics"] = "http://127.0.0.1:5082/collect",
                ["client"] = "demo",
                ["login"] = "anna",
                ["password"] = "demo123",
            };
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (!args[i].StartsWith("--") || !settings.ContainsKey(args[i].Substring(2)))
                {
                    Console.Error.WriteLine("Usage: PhoneHost.exe [--cache DIR] [--dispatcher URL] [--webapi URL] [--analytics URL] [--client C] [--login L] [--password P]");
                    return 2;
                }
                settings[args[i].Substring(2)] = args[i + 1];
            }
            Directory.CreateDirectory(settings["cache"]);

            PhonePlatformServices platform = PhonePlatformServices.Init();
            var store = new PhoneParamStore(Path.Combine(settings["cache"], "params.txt"));
            App app = platform.InvokeOnMainThread(() =>
            {
                var a = new App(settings["cache"], store.Store, null, PhoneImages.CreateImage, PhoneImages.LoadImage, PhoneImages.SaveImage, PhoneImages.GetImageCopy, PhoneImages.ReleaseImage, settings["dispatcher"], settings["webapi"], settings["analytics"], settings["client"], settings["login"], settings["password"]);
                platform.Attach(a);
                platform.AlertShown += alert => Console.WriteLine("Alert: " + alert.Message);
                a.ModalPushed += (s, e) => Console.WriteLine("Shown: " + e.Modal.GetType().Name);
                a.ModalPopped += (s, e) => Console.WriteLine("Closed: " + e.Modal.GetType().Name);
                Console.WriteLine("Main page: " + a.MainPage.GetType().Name);
                a.SendStart();
                return a;
            });

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("push "))
                {
                    string[] parts = line.Substring(5).Split(new[] { '|' }, 2);
                    var push = new PushNotification { Title = parts[0], Text = parts.Length > 1 ? parts[1] : "" };
                    platform.BeginInvokeOnMainThread(() => app.ShowPush(push));
                }
            }
            // The app keeps running after standard input ends, until the process is stopped.
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
