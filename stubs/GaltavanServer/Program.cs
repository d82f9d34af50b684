// Stand-in for the fleet server (not in the repository): starts GaltavanServer on 127.0.0.1 with the
// ports given on the command line and runs until Ctrl+C.
using System;
using System.Threading;

namespace GaltavanServer
{
    public static class Program
    {
        private const string Usage = "GaltavanServer --dispatcher <port> --api <port> --web <port> [--data <file.json>]";

        public static int Main(string[] args)
        {
            int dispatcher = 5080, api = 5081, web = 5082;
            string dataFile = GaltavanServer.DefaultDataFile;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--dispatcher": dispatcher = int.Parse(args[i + 1]); break;
                    case "--api": api = int.Parse(args[i + 1]); break;
                    case "--web": web = int.Parse(args[i + 1]); break;
                    case "--data": dataFile = args[i + 1]; break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            if (args.Length % 2 != 0) { Console.Error.WriteLine(Usage); return 2; }

            var server = new GaltavanServer(ServerData.Load(dataFile), dispatcher, api, web);
            server.Start();
            Console.WriteLine("GaltavanServer: dispatcher {0}, API http://127.0.0.1:{1}, web API {2}, WebSocket {3}<id>, analytics {4}",
                server.DispatcherUrl, server.ApiPort, server.WebApiUrl, server.WebSocketUrl, server.CollectUrl);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
