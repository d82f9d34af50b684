/*
 * Points the shared MyCarWebService instance at a local HttpListener and answers its permission
 * requests with canned JSON. The test checks that IsPermitted follows the loaded module list and
 * that an ExternalClient reply permits every module.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using AppsLibrary.Communication.MyCarWebService;
using MyCarWebApi.Presentation.Http.Shared;
using Xunit;

namespace AppsLibrary.Tests
{
    public class MyCarWebServiceTests
    {
        private static int FreePort()
        {
            // Binding to port 0 lets the system choose a free port; the listener is stopped at
            // once so HttpListener can take that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Answers one request on the listener with the given JSON.</summary>
        private static async Task AnswerOnce(HttpListener listener, string json)
        {
            HttpListenerContext ctx = await listener.GetContextAsync();
            byte[] body = Encoding.UTF8.GetBytes(json);
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        [Fact]
        public async Task ModulesArePermittedAsLoadedAndEverythingForAnExternalClient()
        {
            IMyCarWebService ws = MyCarWebService.Instance;
            Assert.False(ws.IsPermitted(EMyCarPermission.Module_ReportVAT));

            string url = "http://127.0.0.1:" + FreePort() + "/api/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            try
            {
                ws.SetWebApiUrl(url);

                // The answer is started before the call so the listener is already waiting; it is
                // awaited afterwards, which also surfaces any error from serving.
                Task served = AnswerOnce(listener, "{\"ErrorCode\":0,\"Status\":200,\"Result\":{\"Permissions\":{\"Modules\":[\"Module_ReportVAT\"]}}}");
                Assert.Equal(ResultCode.Ok, await ws.GetUserPermissions("C", "u", "p"));
                await served;
                Assert.True(ws.IsPermitted(EMyCarPermission.Module_ReportVAT));
                Assert.False(ws.IsPermitted(EMyCarPermission.Module_EcoSafeDriving));

                served = AnswerOnce(listener, "{\"ErrorCode\":" + (int)ResultCode.ExternalClient + "}");
                Assert.Equal(ResultCode.ExternalClient, await ws.GetUserPermissions("C", "u", "p"));
                await served;
                Assert.True(ws.IsPermitted(EMyCarPermission.Module_EcoSafeDriving));
            }
            finally
            {
                listener.Stop();
                // The instance is shared, so its URL is set back to the default even when an
                // assertion fails.
                ws.SetDefaultWebApiUrl();
            }
        }
    }
}
