using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FentaTo.Communication;
using Shared.Communication3;
using Xunit;

namespace Torlafen.Tests
{
    public class GaltavanCliMgrTests
    {
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void GaltavanCliMgr_RefusedByApplicationServer_EndsRefusedAndNotConnected()
        {
            MsgInitialization.Initialize();
            int port = FreePort();
            var hellos = new BlockingCollection<MSG_HelloPacketNew>();
            // The application server that judges licences is not here: this one refuses every login.
            var srv = new SrvMgr("refusing srv", "127.0.0.1:" + port);
            srv.SetNewClientConnectedFN(c => c.SetExtendedAuthorizationFN((msg, cc) =>
            {
                if (msg is MSG_HelloPacketNew hello)
                {
                    hellos.Add(hello);
                    cc.AddToSendingQueue(new MSG_HelloReplyNew { Status = AuthorizationStatus.LicenseFail, S_Version = 7 });
                }
                return CommClient.EState.Initialization;
            }));
            var cli = new GaltavanCliMgr("galtavan cli")
            {
                Port = port, LicenceKey = "no-such-licence", Login = "jan", DBName = "fleet", AppVersion = "1.2.3",
            };
            try
            {
                srv.Start();
                cli.Start();

                Assert.True(hellos.TryTake(out MSG_HelloPacketNew sent, 20000));
                Assert.Equal("no-such-licence", sent.S_LicenceKey);
                Assert.Equal("jan", sent.S_Login);
                Assert.Equal("fleet", sent.S_DBName);
                Assert.Equal("1.2.3", sent.S_AppVersion);

                ThreadTests.WaitFor(() => cli.AuthorizationState == AuthorizationStatus.LicenseFail);
                Assert.Equal(AuthorizationStatus.LicenseFail, cli.AuthorizationState);
                Thread.Sleep(200);
                Assert.False(cli.IsConnected);
            }
            finally
            {
                cli.Stop();
                srv.Stop();
            }
        }
    }
}
