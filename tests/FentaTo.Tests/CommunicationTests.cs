/*
 * Tests the message layer and the TCP client and server over loopback. MsgBase is initialized with
 * this assembly, so the three test messages and their ClassID values are known to Deserialize. One
 * test round-trips a message through a byte buffer at an offset. Another runs a real server and
 * client that swap keys before the client counts as connected, then trade one message each way. A
 * raw-socket test reads the server's first frame and checks that the server closes the link when
 * the first message it gets is not a key.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using FentaTo.Communication;
using Xunit;

namespace FentaTo.Tests
{
    public class MSG_TestItem : MsgBase
    {
        public static uint ClassID = 0x7001;
        public int S_Id;
        public string S_Name;
    }

    /// <summary>
    /// One message covers a date, a byte array, a nested message, a list of messages, a string left
    /// null and a double.
    /// </summary>
    public class MSG_TestBatch : MsgBase
    {
        public static uint ClassID = 0x7002;
        public DateTime S_When;
        public byte[] S_Data;
        public MSG_TestItem S_Head;
        public MsgList<MSG_TestItem> S_Items;
        public string S_Missing;
        public double S_Ratio;
    }

    public class MSG_TestText : MsgBase
    {
        public static uint ClassID = 0x7003;
        public string S_Text;
    }

    public class CommunicationTests
    {
        /// <summary>
        /// MsgBase state is shared by the whole process, so it is set up only if nothing has done
        /// so yet.
        /// </summary>
        static CommunicationTests()
        {
            if (!MsgBase.IsInitialized)
                MsgBase.Initialize(typeof(CommunicationTests).Assembly);
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port; the listener is stopped at once so
        /// the test can bind that port itself.
        /// </summary>
        internal static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void MessageWithNestedListRoundTrips()
        {
            var msg = new MSG_TestBatch
            {
                S_When = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc),
                S_Data = new byte[] { 1, 2, 3 },
                S_Head = new MSG_TestItem { S_Id = 1, S_Name = "głowa" },
                S_Items = new MsgList<MSG_TestItem>
                {
                    new MSG_TestItem { S_Id = 2, S_Name = new string('x', 200) },
                    new MSG_TestItem { S_Id = 3 },
                },
                S_Ratio = 0.25,
            };
            // The buffer is far smaller than the message. Serialize takes it by ref and can swap
            // in a larger array, which Deserialize then reads.
            byte[] buff = new byte[16];

            // Writing starts at offset 3 and leaves the first 3 bytes alone. The returned length
            // must equal the size Deserialize reports it read from the same offset.
            int len = msg.Serialize(ref buff, 3);
            var back = (MSG_TestBatch)MsgBase.Deserialize(buff, 3, out int size);

            Assert.Equal(len, size);
            Assert.Equal(msg.S_When, back.S_When);
            // The kind is kept along with the ticks, not only the ticks.
            Assert.Equal(DateTimeKind.Utc, back.S_When.Kind);
            Assert.Equal(msg.S_Data, back.S_Data);
            Assert.Equal("głowa", back.S_Head.S_Name);
            Assert.Equal(2, back.S_Items.Count);
            Assert.Equal(msg.S_Items[0].S_Name, back.S_Items[0].S_Name);
            Assert.Equal(3, back.S_Items[1].S_Id);
            // Strings that were null come back null, not empty.
            Assert.Null(back.S_Items[1].S_Name);
            Assert.Null(back.S_Missing);
            Assert.Equal(0.25, back.S_Ratio);
        }

        [Fact]
        public void UnknownClassIdIsReportedWithTheId()
        {
            // Only the four bytes of an unregistered class id are given; Deserialize reads the id
            // first and throws before it needs any body.
            byte[] buff = BitConverter.GetBytes(0x7FFFu);

            var e = Assert.Throws<UnknownClassIDException>(() => MsgBase.Deserialize(buff, 0, out int _));
            Assert.Equal(0x7FFFu, e.ClassID);
        }

        [Fact]
        public void ClientAndServerExchangeKeysThenAMessageEachWay()
        {
            int port = FreePort();
            var atServer = new BlockingCollection<string>();
            var atClient = new BlockingCollection<string>();
            var srv = new SrvMgr("test srv", "127.0.0.1:" + port);
            // Each client that connects to the server gets its own handler. The handler ignores
            // anything but text and answers "pong" through that client's send queue.
            srv.SetNewClientConnectedFN(c => c.SetProcessMsgFN((m, cc) =>
            {
                var t = m as MSG_TestText;
                if (t == null) return;
                atServer.Add(t.S_Text);
                cc.AddToSendingQueue(new MSG_TestText { S_Text = "pong" });
            }));
            var cli = new CliMgr("test cli") { Port = port };
            cli.SetProcessMsgFN((m, cc) => { if (m is MSG_TestText t) atClient.Add(t.S_Text); });
            try
            {
                srv.Start();
                cli.Start();
                // IsConnected turns true only after the key exchange; slow machines get up to 20
                // seconds.
                Assert.True(Wait.Until(() => cli.IsConnected, 20000));

                Assert.True(cli.SendMsg(new MSG_TestText { S_Text = "ping ąę" }));

                Assert.True(atServer.TryTake(out string s, 10000));
                Assert.Equal("ping ąę", s);
                Assert.True(atClient.TryTake(out string c2, 10000));
                Assert.Equal("pong", c2);
                // The version and the server time are learnt during the handshake. The time check
                // allows 60 seconds of skew.
                Assert.Equal(0x01010101, cli.ServerVerssion);
                Assert.True(Math.Abs((cli.ServerTimeUtc - DateTime.UtcNow).TotalSeconds) < 60);
            }
            finally
            {
                // The client is stopped before the server, and both are stopped even when an
                // assertion fails.
                cli.Stop();
                srv.Stop();
            }
        }

        [Fact]
        public void ServerDropsAClientWhoseFirstMessageIsNoKey()
        {
            int port = FreePort();
            var srv = new SrvMgr("test srv", "127.0.0.1:" + port);
            srv.Start();
            try
            {
                using (var raw = new TcpClient())
                {
                    raw.Connect(IPAddress.Loopback, port);
                    raw.ReceiveTimeout = 10000;
                    NetworkStream ns = raw.GetStream();
                    byte[] buff = new byte[4096];
                    // The server speaks first, so its key frame can be read before the client
                    // sends anything.
                    int got = ns.Read(buff, 0, buff.Length);
                    Assert.True(got > 10);
                    // The frame layout is two marker bytes, then a four-byte length at offset 2,
                    // then the class id at offset 6.
                    Assert.Equal(new byte[] { 0xA5, 0x5A }, new[] { buff[0], buff[1] });
                    Assert.Equal(MSG_RsaPublicKey.ClassID, BitConverter.ToUInt32(buff, 6));

                    byte[] frame = new byte[64];
                    // Serializing at offset 6 leaves room for the marker and length written next.
                    // len covers only the message, so len + 6 bytes make the frame.
                    int len = new MSG_TestText { S_Text = "no key" }.Serialize(ref frame, 6);
                    frame[0] = 0xA5; frame[1] = 0x5A;
                    BitConverter.GetBytes(len).CopyTo(frame, 2);
                    ns.Write(new byte[] { 0x00, 0x13 }, 0, 2);
                    ns.Write(frame, 0, len + 6);

                    int rest;
                    // Reads until the server closes the link. Read gives 0 only at end of stream,
                    // and the 10-second ReceiveTimeout would throw and fail the test instead.
                    do rest = ns.Read(buff, 0, buff.Length); while (rest > 0);
                    Assert.Equal(0, rest);
                }
            }
            finally
            {
                srv.Stop();
            }
        }
    }
}
