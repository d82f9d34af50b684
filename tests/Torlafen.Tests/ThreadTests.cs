/*
 * Runs ThreadBase with loop functions and checks the pause, continue and stop states and a
 * single-pass mode. WaitFor polls a condition every 5 ms for up to 20 seconds. The counter is read
 * with Volatile.Read because the loop thread changes it.
 */
using System;
using System.Threading;
using Torlafen.Threads;
using Xunit;

namespace Torlafen.Tests
{
    public class ThreadTests
    {
        internal static bool WaitFor(Func<bool> cond)
        {
            // 20 seconds is far beyond the expected time, so slow build machines do not fail the
            // test.
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!cond())
            {
                if (DateTime.UtcNow > end) return false;
                Thread.Sleep(5);
            }
            return true;
        }

        [Fact]
        public void ThreadBase_RunsLoopFunction_PausesAndStops()
        {
            int runs = 0;
            var th = new ThreadBase();
            th.SetSleepTimeMS(1);
            // Both functions run in each pass, in the order they were added.
            th.AddLoopFunction(() => Interlocked.Increment(ref runs));
            // An exception in a loop function is caught and the loop goes on.
            th.AddLoopFunction(() => { if (Volatile.Read(ref runs) == 3) throw new InvalidOperationException(); });

            th.Init();
            Assert.True(WaitFor(() => Volatile.Read(ref runs) > 10));
            Assert.Equal(ThreadBase.LoopState.Runing, th.ThreadState);

            th.Pause();
            // The state is already Paused when Pause returns, so the count taken next must not
            // change.
            Assert.Equal(ThreadBase.LoopState.Paused, th.ThreadState);
            int paused = Volatile.Read(ref runs);
            Thread.Sleep(50);
            Assert.Equal(paused, Volatile.Read(ref runs));

            th.Continue();
            Assert.True(WaitFor(() => Volatile.Read(ref runs) > paused + 5));

            // After Break the state is Stoped, and the count stays fixed over the next 50 ms.
            th.Break();
            Assert.Equal(ThreadBase.LoopState.Stoped, th.ThreadState);
            int stopped = Volatile.Read(ref runs);
            Thread.Sleep(50);
            Assert.Equal(stopped, Volatile.Read(ref runs));

            // A paused loop stops too.
            th.Init();
            // Break works from the paused state, not only from running.
            th.Pause();
            th.Break();
            Assert.Equal(ThreadBase.LoopState.Stoped, th.ThreadState);
        }

        [Fact]
        public void ThreadBase_OneLoopOnly_RunsOnce()
        {
            int runs = 0;
            var th = new ThreadBase();
            th.AddLoopFunction(() => Interlocked.Increment(ref runs));
            // With true the functions run a single time, so the count stays at 1.
            th.Init(true);
            Assert.True(WaitFor(() => Volatile.Read(ref runs) == 1));
            Thread.Sleep(50);
            Assert.Equal(1, Volatile.Read(ref runs));
        }
    }
}
