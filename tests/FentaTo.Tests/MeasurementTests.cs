/*
 * Tests the usage-measurement senders and the monitoring sender. One test starts an HttpListener
 * on a free loopback port and points the static EndPoint at it, then checks the form-encoded body
 * of one posted hit. Another test builds payloads straight from a config to check which keys
 * appear, in what order, and when a payload is refused. The monitoring tests capture console
 * output to read what the sender writes. They also check that count keys are equal when
 * application, parameter and whole minute match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using FentaTo.Measurement;
using FentaTo.Measurement.MyCarMeasurement;
using FentaTo.Monitoring;
using Xunit;

namespace FentaTo.Tests
{
    public class MeasurementTests
    {
        [Fact]
        public void AnalyticsHitIsPostedToTheConfiguredEndPoint()
        {
            string url = "http://127.0.0.1:" + CommunicationTests.FreePort() + "/collect/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // EndPoint is static, so it must be set before the hit is triggered. Client id,
                // version, user agent and language later appear in the body as cid, av, ua and ul.
                MeasurementSender.EndPoint = url;
                MyCarMeasurement.Initialize("client-1", "2.0", "tests", "pl-PL");
                MyCarMeasurement.SetCurrentUser("user-9");

                MyCarMeasurement.Event.OtherCategory.PickLoginAction();

                // HttpListener queues requests that arrive after Start, so asking for the context
                // after the hit was triggered still finds it; the wait is up to 15 seconds.
                IAsyncResult ar = listener.BeginGetContext(null, null);
                Assert.True(ar.AsyncWaitHandle.WaitOne(15000));
                HttpListenerContext ctx = listener.EndGetContext(ar);
                string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                // Answering 200 and closing ends the sender's request.
                ctx.Response.StatusCode = 200;
                ctx.Response.Close();

                Assert.Equal("POST", ctx.Request.HttpMethod);
                Assert.StartsWith("v=1&t=event&tid=", body);
                Assert.Contains("&an=MyCar&av=2.0&uid=user-9&cid=client-1&ua=tests&ul=pl-PL", body);
                Assert.EndsWith("&ec=Inne&ea=Logowanie", body);
            }
        }

        [Fact]
        public void PayloadNeedsTheUserIdAndLeavesOutEmptyOptions()
        {
            // Options given as empty strings are left out of the payload. The page "/home" is
            // URL-encoded to dp=%2Fhome and the load time becomes plt=120.
            var cfg = new MeasureTrackConfig("1", "UA-1", "", "u", "App", "1.0", "", "");
            Assert.Equal("v=1&t=pageview&tid=UA-1&an=App&av=1.0&uid=u&dp=%2Fhome&plt=120",
                         new MeasurementPageElement(cfg, "/home", "", 120).payload());
            // The true flag is written as exf=1.
            Assert.Equal("v=1&t=exception&tid=UA-1&an=App&av=1.0&uid=u&exd=boom&exf=1",
                         new MeasurementExceptionElement(cfg, "boom", "", true).payload());

            // An empty Uid makes payload throw a plain Exception whose message contains "Absent
            // uid".
            cfg.Uid = "";
            var e = Assert.Throws<Exception>(() => new MeasurementTimingElement(cfg, "c", "v", 5).payload());
            Assert.Contains("Absent uid", e.Message);
        }

        [Fact]
        public void MonitorSenderWritesEachValueToTheConsole()
        {
            var outText = new StringWriter();
            TextWriter old = Console.Out;
            // The test polls for output, so writes may come from another thread; the synchronized
            // wrapper keeps the StringWriter consistent.
            Console.SetOut(TextWriter.Synchronized(outText));
            try
            {
                MonitorSender.getInstance().SetValue("tests", "speed", 42);
                MonitorSender.getInstance().AddValue("tests", "trips");
                MonitorSender.getInstance().Count("tests", "hits");

                // The test waits for the second value. By then the first value is expected as
                // well, with AddValue sending 1 of type Add.
                Assert.True(Wait.Until(() => outText.ToString().Contains("Parameter=trips")));
                string text = outText.ToString();
                Assert.Contains("MonitoredElement[ Application=tests, Parameter=speed, Value=42, Type=Set]", text);
                Assert.Contains("MonitoredElement[ Application=tests, Parameter=trips, Value=1, Type=Add]", text);
            }
            finally
            {
                // The original console writer is put back even if an assertion fails.
                Console.SetOut(old);
            }
        }

        [Fact]
        public void CountsOfOneParameterInOneMinuteShareAKey()
        {
            DateTime minute = new DateTime(2024, 1, 1, 10, 15, 0);
            var counts = new Dictionary<MonitoredCountKey, int>();
            counts[new MonitoredCountKey { Application = "a", Parameter = "p", Minute = minute }] = 1;

            Assert.True(counts.ContainsKey(new MonitoredCountKey { Application = "a", Parameter = "p", Minute = minute }));
            Assert.False(counts.ContainsKey(new MonitoredCountKey { Application = "a", Parameter = "q", Minute = minute }));
            Assert.False(counts.ContainsKey(new MonitoredCountKey { Application = "a", Parameter = "p", Minute = minute.AddMinutes(1) }));
            // GetKey cuts the current time down to the whole minute.
            DateTime keyMinute = new MonitoredCountElement("a", "p", 1).GetKey().Minute;
            // Whole minutes only, so two counts in the same minute get equal keys and are added up.
            Assert.Equal(0, keyMinute.Ticks % TimeSpan.TicksPerMinute);
        }
    }
}
