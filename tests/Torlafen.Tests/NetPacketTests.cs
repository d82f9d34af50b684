/*
 * Runs the packet manager on both ends of a loopback TCP pair: RSA/AES key negotiation, encrypted
 * typed packets carrying non-ASCII text, and compressed data each way. The Peer subclass handles
 * every packet it receives on the manager's own thread. It completes the key exchange itself and
 * queues all other packets for the test, which takes them with a 20-second limit. Tests that use
 * the base manager without its thread call ReceivePacket themselves to see what happens to a hello
 * sent before any keys exist. They also check a connection cut halfway through a packet and a
 * silent peer timing out.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using Torlafen.CliSrvComm;
using Torlafen.Log;
using Xunit;

namespace Torlafen.Tests
{
    public class NetPacketTests
    {
        /// <summary>
        /// How long Take waits for a packet before the test fails.
        /// </summary>
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        // The library's caller subclasses NetPacketMngrThread: this one negotiates the keys,
        // unpacks compressed data packets and hands every other packet to the test.
        class Peer : NetPacketMngrThread
        {
            /// <summary>
            /// Packets are added on the manager's thread and taken by the test thread; the blocking
            /// collection lets Take wait across the two.
            /// </summary>
            public readonly BlockingCollection<NetPacket> Received = new BlockingCollection<NetPacket>();
            /// <summary>
            /// Set only by OfferKey, so only the side that offered its key can decrypt the
            /// symmetric key packet later.
            /// </summary>
            private RSAParameters mPrivKey;

            public Peer(TcpClient conn) { SetConnection(conn); }

            // Server side: sends its public RSA key.
            public void OfferKey()
            {
                string pubKey;
                CreateRSAKeys(out mPrivKey, out pubKey);
                // The public key goes into the send queue before any encryption is on, so the
                // other side can read it.
                AddToSendingQueue(new RSAPublicKeyPacket { RSAPublicKey = pubKey });
            }

            public DataMMCPacket Packed(byte[] data)
            {
                // DataLen keeps the uncompressed length; the test checks it arrives unchanged next
                // to the decompressed bytes.
                return new DataMMCPacket { DataLen = data.Length, Data = Compress(data), Compressed = true };
            }

            protected override void ProcessFromThread()
            {
                NetPacket p = ReceivePacket();
                // The first packet from the offering side starts the exchange on the other side.
                if (p is RSAPublicKeyPacket pub)
                {   // client side: the AES key goes out under RSA, in clear, then both ways are encrypted
                    CreateSimmetricKeys();
                    var keys = new SymmetricKeyPacket();
                    EncryptKeys(pub.RSAPublicKey, out keys.Key, out keys.IV);
                    // SendPacket is called before StartEncrypt, so this packet goes out before
                    // encryption is on for this side.
                    SendPacket(keys);
                    StartEncrypt();
                }
                else if (p is SymmetricKeyPacket sym)
                {
                    DecryptKeys(mPrivKey, sym.Key, sym.IV);
                    StartEncrypt();
                }
                else if (p != null)
                {
                    // Compressed data is unpacked here, so the test compares the bytes it sent
                    // with plain bytes.
                    if (p is DataMMCPacket data && data.Compressed)
                    {
                        data.Data = Decompress(data.Data);
                        data.Compressed = false;
                    }
                    // ReceivePacket can return null, and only non-null packets reach the test.
                    Received.Add(p);
                }
            }
        }

        class ListLog : ILogBase
        {
            public readonly List<string> Lines = new List<string>();
            public LogLevel CurrentLogLevel { get; set; }
            /// <summary>
            /// Lines are stored as level, a colon and the message, so tests can look for exact
            /// warning lines. The lock is needed because the manager logs from its own thread.
            /// </summary>
            public bool Log(LogLevel level, string message) { lock (Lines) Lines.Add(level + ": " + message); return true; }
            public bool Log(LogLevel level, string message, byte[] buff) { return Log(level, message); }
            public bool Log(LogLevel level, string msgFormat, params object[] args) { return Log(level, string.Format(msgFormat, args)); }
            public bool Log(LogLevel level, Exception exp) { return Log(level, exp.Message); }
            public bool Log(LogLevel level, Exception exp, string message) { return Log(level, message); }
        }

        static void Connect(out TcpClient server, out TcpClient client)
        {
            // Port 0 lets the system pick a free port, which is then read back from the listener's
            // endpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            client = new TcpClient();
            client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            server = listener.AcceptTcpClient();
            // Only the listening socket stops here; the accepted connection stays open.
            listener.Stop();
        }

        static T Take<T>(Peer peer) where T : NetPacket
        {
            NetPacket p;
            // TryTake waits up to Wait; the message names the limit when nothing arrives.
            Assert.True(peer.Received.TryTake(out p, Wait), "no packet within " + Wait);
            return Assert.IsType<T>(p);
        }

        [Fact]
        public void NetPacketMngr_KeyExchange_EncryptedHelloAndCompressedDataBothWays()
        {
            TcpClient srvConn, cliConn;
            Connect(out srvConn, out cliConn);
            var server = new Peer(srvConn);
            var client = new Peer(cliConn);
            try
            {
                server.Start();
                client.Start();

                server.OfferKey();
                // Hello is queued only once both sides report encryption, so it never goes out
                // under half-set keys.
                Assert.True(ThreadTests.WaitFor(() => server.IsEncrypted && client.IsEncrypted));

                client.AddToSendingQueue(new HelloPacketNew { LicenceKey = "LIC-TEST", Login = "jan", DBName = "fleet", AppVersion = "2.1" });
                var hello = Take<HelloPacketNew>(server);
                Assert.Equal(new[] { "LIC-TEST", "jan", "fleet", "2.1" }, new[] { hello.LicenceKey, hello.Login, hello.DBName, hello.AppVersion });

                server.AddToSendingQueue(new HelloReplyNew { Status = AuthorizationStatus.UnknownDatabase, Version = 7 });
                var reply = Take<HelloReplyNew>(client);
                Assert.Equal(AuthorizationStatus.UnknownDatabase, reply.Status);
                Assert.Equal(7u, reply.Version);
                // An UnknownDatabase status is expected not to count as an accepted request.
                Assert.False(reply.RequestAccepted());

                // SMS text and names keep their letters beyond ASCII both ways.
                client.AddToSendingQueue(new UserSMSReq { SMSID = 5, Phone = "+48500100100", Message = "Zażółć gęślą jaźń" });
                Assert.Equal("Zażółć gęślą jaźń", Take<UserSMSReq>(server).Message);
                server.AddToSendingQueue(new UserSMSReplyMsg { ForIdUser = 2, Msg = "Już jadę", Sender = "Łukasz" });
                var smsReply = Take<UserSMSReplyMsg>(client);
                Assert.Equal(new[] { "Już jadę", "Łukasz" }, new[] { smsReply.Msg, smsReply.Sender });

                // 200 copies of a 29-byte line make 5800 bytes; the check below needs the
                // compressed form to be under 1450 bytes.
                byte[] up = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("GPS;52.2297;21.0122;speed=54;", 200)));
                DataMMCPacket packed = client.Packed(up);
                Assert.True(packed.Data.Length < up.Length / 4);
                client.AddToSendingQueue(packed);
                var gotUp = Take<DataMMCPacket>(server);
                Assert.Equal(up, gotUp.Data);
                Assert.Equal(up.Length, gotUp.DataLen);

                byte[] down = new byte[3000];
                // 3000 bytes repeating 0 to 6 test the other direction with binary data rather
                // than text.
                for (int i = 0; i < down.Length; i++) down[i] = (byte)(i % 7);
                server.AddToSendingQueue(server.Packed(down));
                Assert.Equal(down, Take<DataMMCPacket>(client).Data);

                // No status packet was sent, so both sides are expected to still report Unknown.
                Assert.Equal(NetPacketMngrBase.Status.Unknown, server.ClientStatus);
                Assert.Equal(NetPacketMngrBase.Status.Unknown, client.ClientStatus);
            }
            finally
            {
                client.Dispose();
                server.Dispose();
            }
        }

        [Fact]
        public void NetPacketMngr_HelloBeforeKeyExchange_ReportedCorruptedAndDropped()
        {
            TcpClient srvConn, cliConn;
            Connect(out srvConn, out cliConn);
            var server = new NetPacketMngrBase();
            var client = new NetPacketMngrBase();
            var log = new ListLog();
            server.Log = log;
            server.SetConnection(srvConn);
            client.SetConnection(cliConn);
            try
            {
                // Hello packets lead with a block the decryption swallows; in clear it stands where
                // the header's magic byte belongs.
                Assert.True(client.SendPacket(new HelloPacketNew { Login = "jan" }));

                Exception error = null;
                // The server is polled until a packet or an exception comes. If a packet arrives,
                // error stays null and the type check fails.
                Assert.True(ThreadTests.WaitFor(() =>
                {
                    try { return server.ReceivePacket() != null; }
                    catch (Exception e) { error = e; return true; }
                }));
                Assert.IsType<ConnCloseException>(error);
                lock (log.Lines)
                    Assert.Contains("Warning: NetPacketMngr: Receive corrupted data!", log.Lines);
                // After the corrupted data the server has dropped its connection.
                Assert.Null(server.ClientConn);
            }
            finally
            {
                client.Dispose();
                server.Dispose();
            }
        }

        [Fact]
        public void NetPacketMngr_PeerGoneMidPacket_ClosesTheConnectionFromItsThread()
        {
            TcpClient srvConn, cliConn;
            Connect(out srvConn, out cliConn);
            var server = new Peer(srvConn);
            var log = new ListLog();
            server.Log = log;
            try
            {
                server.Start();
                // Three bytes and then a close leave the server thread waiting for the rest of a
                // packet on a connection that has gone.
                cliConn.GetStream().Write(new byte[] { 0x5A, 1, 0 }, 0, 3);
                cliConn.Close();
                Assert.True(ThreadTests.WaitFor(() => server.ClientConn == null));
                // The thread stops itself without waiting for itself and being aborted.
                lock (log.Lines)
                    Assert.DoesNotContain(log.Lines, l => l.Contains("AbordThread"));
            }
            finally { server.Dispose(); }
        }

        [Fact]
        public void NetPacketMngr_IdlePeer_TimesOutAfterTheTransmitionTimeout()
        {
            TcpClient srvConn, cliConn;
            Connect(out srvConn, out cliConn);
            var server = new NetPacketMngrBase();
            server.SetConnection(srvConn);
            // The 200 ms limit keeps the test short; the client never sends anything.
            server.TransmitionTimeout = TimeSpan.FromMilliseconds(200);
            try
            {
                Exception error = null;
                Assert.True(ThreadTests.WaitFor(() =>
                {
                    // Every poll before the limit must return null; only the TimeoutException ends
                    // the wait.
                    try { Assert.Null(server.ReceivePacket()); return false; }
                    catch (TimeoutException e) { error = e; return true; }
                }));
                Assert.NotNull(error);
            }
            finally
            {
                // The client end is closed here, since the test never handed it to a manager that
                // would close it.
                cliConn.Close();
                server.Dispose();
            }
        }
    }
}
