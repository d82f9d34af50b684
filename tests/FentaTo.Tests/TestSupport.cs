/*
 * Test helpers: polling a condition within a time bound, and making a uniquely named temp folder
 * that the caller deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace FentaTo.Tests
{
    static class Wait
    {
        /// <summary>Polls the condition until it holds or the bound passes; returns its last value.</summary>
        public static bool Until(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!condition())
            {
                // The condition is tested once more after the bound, so a change during the last
                // sleep still counts.
                if (sw.ElapsedMilliseconds > timeoutMs)
                    return condition();
                Thread.Sleep(10);
            }
            return true;
        }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "fentato-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
