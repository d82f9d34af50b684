using System;
using System.IO;
using Torlafen.Log;
using Xunit;

namespace Torlafen.Tests
{
    public class LogTests
    {
        // The daily file is named after the day of the write; a run across midnight may use either.
        static string DailyFile(string prefix, string ext, DateTime before)
        {
            string first = prefix + "_" + before.ToString("yyyy.MM.dd") + "." + ext;
            return File.Exists(first) ? first : prefix + "_" + DateTime.Now.ToString("yyyy.MM.dd") + "." + ext;
        }

        [Fact]
        public void LogMngr_PlainAndHtmlLog_WriteEntryToDailyFile()
        {
            using (var dir = new TempDir())
            {
                DateTime before = DateTime.Now;
                var mngr = new LogMngr();
                // The prefix holds a directory that does not exist yet; the stream creates it.
                mngr.AddPlainFrmt(dir.File(Path.Combine("plain", "app")), "log").JoinLogLevel = true;
                mngr.AddHtmlLog(dir.File("web"));
                mngr.CurrentLogLevel = LogLevel.Information;

                Assert.True(mngr.Log(LogLevel.Warning, "vehicle {0} over speed", 17));
                Exception caught = null;
                try { throw new InvalidOperationException("no gps"); } catch (Exception e) { caught = e; }
                Assert.True(mngr.Log(LogLevel.Error, caught));
                // Below the current level: the plain log refuses it and the manager reports that.
                Assert.False(mngr.Log(LogLevel.Debug, "hidden"));
                mngr.Dispose();

                string plain = File.ReadAllText(DailyFile(dir.File(Path.Combine("plain", "app")), "log", before));
                Assert.Contains("Warning", plain);
                Assert.Contains("vehicle 17 over speed", plain);
                Assert.Contains("no gps", plain);
                Assert.DoesNotContain("hidden", plain);

                string html = File.ReadAllText(DailyFile(dir.File("web"), "html", before));
                Assert.StartsWith("<html><head>", html);
                Assert.Contains("<tr class=\"Warning\">", html);
                Assert.Contains("<td>vehicle 17 over speed</td></tr>", html);
                Assert.DoesNotContain("hidden", html);
            }
        }
    }
}
