/*
 * Tests the static logger through delegate sinks that stay registered for the whole process. The
 * static constructor registers two sinks once. One sink takes warnings and above; the other takes
 * everything on one line and feeds the rate-limit test. Each test tags its entries with a fresh
 * GUID token, so it counts only its own lines among those left by other tests. The tests cover
 * file output, level filtering, line and exception layout, bad format strings, rate limiting by
 * id, level-name parsing and hex dumps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FentaTo.Log;
using Xunit;

namespace FentaTo.Tests
{
    public class LogsTests
    {
        // Sinks cannot be removed, so each one is added once for the whole run.
        static readonly List<string> Delivered = new List<string>();
        static readonly List<string> RateLimited = new List<string>();

        static LogsTests()
        {
            // Each sink locks its list, and Lines reads under the same lock, because entries may
            // arrive on another thread while a test reads.
            Logs.AddNewDelegateLog(m => { lock (Delivered) Delivered.Add(m); }, Logs.LogLevel.Warning);
            Logs.AddNewDelegateLog(m => { lock (RateLimited) RateLimited.Add(m); }, Logs.LogLevel.Trace,
                                   Logs.EFormatFlags.OneLineLog, "", "", 60);
        }

        static string[] Lines(List<string> sink, string token)
        {
            // ToArray runs inside the lock. Where is lazy and would otherwise enumerate the list
            // after the lock was released.
            lock (sink) return sink.Where(m => m.Contains(token)).ToArray();
        }

        [Fact]
        public void FileLogWritesTheEntryIntoAFileInItsFolder()
        {
            string dir = Wait.NewTempDir();
            Logs.AddNewFileLog(dir, "fentato");
            string token = Guid.NewGuid().ToString("N");

            Logs.Log(Logs.LogLevel.Warning, "file entry {0}", token);

            // The folder is new, so exactly one log file must appear in it.
            string file = Directory.GetFiles(dir).Single();
            Assert.StartsWith("fentato__", Path.GetFileName(file));
            Assert.EndsWith(".log", file);
            string text;
            // FileShare.ReadWrite lets the test open the file while the logger may still hold it
            // open for writing.
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                text = new StreamReader(fs).ReadToEnd();
            Assert.Contains("Warning \r\n", text);
            Assert.Contains("file entry " + token + "\r\n", text);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void DelegateLogGetsOneLinePerEntryAtOrAboveItsLevel()
        {
            string token = Guid.NewGuid().ToString("N");

            // Debug is below the Warning level of the Delivered sink, so this entry never reaches
            // it.
            Logs.Log(Logs.LogLevel.Debug, "dropped " + token);
            Logs.Log(Logs.LogLevel.Error, "first {0}\r\nsecond", token);
            Logs.Log(Logs.LogLevel.Error, new InvalidOperationException("boom " + token), "context");
            // A format that does not fit its arguments is not logged and does not throw.
            Logs.Log(Logs.LogLevel.Error, "stray {1} " + token, "one");

            string[] got = Lines(Delivered, token);
            Assert.Equal(2, got.Length);
            // The CR LF inside the message comes out as a tab, so the entry stays on one line
            // ending in CR LF.
            Assert.EndsWith("Error first " + token + "\tsecond\r\n", got[0]);
            Assert.Contains("Exception: boom " + token, got[1]);
            Assert.Contains("Message  : context", got[1]);
        }

        [Fact]
        public void RateLimitedEntriesShareTheirIntervalId()
        {
            string token = Guid.NewGuid().ToString("N");

            // The second entry with id 7001 falls inside the same interval and is dropped. Id 7002
            // and the plain Log call still pass, which leaves 3 lines: a, c and d.
            Logs.LogWMI(7001, Logs.LogLevel.Warning, "a " + token);
            Logs.LogWMI(7001, Logs.LogLevel.Warning, "b " + token);
            Logs.LogWMI(7002, Logs.LogLevel.Warning, "c " + token);
            Logs.Log(Logs.LogLevel.Warning, "d " + token);

            string[] got = Lines(RateLimited, token);
            Assert.Equal(3, got.Length);
            Assert.DoesNotContain(got, m => m.Contains("b " + token));
        }

        [Fact]
        public void LevelNamesParseIgnoringCaseAndFallBackToDebug()
        {
            Assert.Equal(Logs.LogLevel.FatalError, Logs.GetLogLevel("fatalerror"));
            // A name that matches no level gives Debug instead of throwing.
            Assert.Equal(Logs.LogLevel.Debug, Logs.GetLogLevel("loud"));
            // The count 2 limits the dump to the first two bytes, each written as two uppercase
            // hex digits and a space.
            Assert.Equal("HEX: 0A FF ", Logs.GetHex(new byte[] { 0x0A, 0xFF, 0x01 }, 2));
        }
    }
}
