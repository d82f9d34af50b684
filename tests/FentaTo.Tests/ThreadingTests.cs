/*
 * Tests the looping worker thread, the timeout helper, a blocking buffer and the hourly counter.
 * Loop functions run on the worker's thread, so counters are raised with Interlocked and read with
 * Volatile. Each pause or stop is checked by sampling the count, sleeping and sampling again.
 * Start-up and resume are awaited with Wait.Until, so a slow machine only takes longer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FentaTo.Threads;
using Xunit;

namespace FentaTo.Tests
{
    public class ThreadingTests
    {
        [Fact]
        public void LoopFunctionsRunPauseContinueAndBreak()
        {
            int n = 0;
            var th = new ThreadBase { Name = "test loop" };
            th.AddLoopFunction(() => Interlocked.Increment(ref n));
            // A 2 ms sleep between passes keeps the loops fast enough for the tests.
            th.SetSleepTimeMS(2);

            th.Init();
            Assert.True(Wait.Until(() => Volatile.Read(ref n) > 0));

            th.Pause();
            // The count read right after Pause must stay the same 100 ms later, so Pause has to
            // return only once no pass is running.
            Assert.Equal(ThreadBase.LoopState.Paused, th.ThreadState);
            int paused = Volatile.Read(ref n);
            Thread.Sleep(100);
            Assert.Equal(paused, Volatile.Read(ref n));

            th.Continue();
            Assert.True(Wait.Until(() => Volatile.Read(ref n) > paused));

            th.Break();
            Assert.Equal(ThreadBase.LoopState.Stoped, th.ThreadState);
            int stopped = Volatile.Read(ref n);
            Thread.Sleep(100);
            Assert.Equal(stopped, Volatile.Read(ref n));

            // A paused loop stops too.
            th.Init();
            th.Pause();
            th.Break();
            Assert.Equal(ThreadBase.LoopState.Stoped, th.ThreadState);
        }

        [Fact]
        public void OneLoopOnlyRunsOnceAndAThrowingFunctionDoesNotEndTheLoop()
        {
            int once = 0;
            var single = new ThreadBase();
            single.AddLoopFunction(() => Interlocked.Increment(ref once));
            // Init(true) runs the loop functions for a single pass.
            single.Init(true);

            int calls = 0;
            var th = new ThreadBase();
            th.AddLoopFunction(() =>
            {
                // Only the first call throws; reaching 3 calls shows the loop went on after the
                // exception.
                if (Interlocked.Increment(ref calls) == 1)
                    throw new InvalidOperationException("first pass fails");
            });
            th.SetSleepTimeMS(2);
            th.Init();
            try
            {
                Assert.True(Wait.Until(() => Volatile.Read(ref calls) >= 3));
            }
            finally
            {
                // Break runs in finally so the worker stops even when the wait fails.
                th.Break();
            }
            Assert.Equal(1, Volatile.Read(ref once));
        }

        [Fact]
        public void TimeoutRunsOutAndResetStartsItAgain()
        {
            // With false, the 500 ms count starts at construction, so the timeout is not out yet.
            var to = new Timeout(500, Timeout.ETimeUnit.MLSEC, false);
            Assert.False(to.IsTimeout(false));

            Thread.Sleep(1000);
            Assert.True(to.IsTimeout(false));
            // IsTimeout() reports true and restarts the count, so the next IsTimeout(false), which
            // only peeks, gives false.
            Assert.True(to.IsTimeout());
            Assert.False(to.IsTimeout(false));

            Thread.Sleep(1000);
            // Reset restarts the count even after the time has run out.
            to.Reset();
            Assert.False(to.IsTimeout());
        }

        [Fact]
        public void TimeoutStartedNowIsOutAtOnceAndAFixedTimeReplacesARandomOne()
        {
            // With true, a new timeout is out at once.
            Assert.True(new Timeout(TimeSpan.FromHours(1), true).IsTimeout());

            // The time to run out is taken from the range of one to two hours.
            var to = new Timeout(TimeSpan.FromHours(1), TimeSpan.FromHours(2), false);
            Assert.False(to.IsTimeout(false));
            // The fixed 1 ms takes effect with Reset, which the 50 ms sleep then exceeds.
            to.ChangeTimeToOut(1, Timeout.ETimeUnit.MLSEC);
            to.Reset();
            Thread.Sleep(50);
            Assert.True(to.IsTimeout(false));
        }

        [Fact]
        public void BufferBlockHandsItemsOverInOrderAcrossThreads()
        {
            var block = new BufferBlock<int>();
            // Receive blocks while the buffer is empty; after 50 ms the task must still be
            // waiting.
            Task<int> waiting = Task.Run(() => block.Receive());
            Thread.Sleep(50);
            Assert.False(waiting.IsCompleted);

            // Items must come out in the order posted, the first one to the waiting Receive.
            for (int i = 1; i <= 150; i++)
                block.Post(i);

            Assert.True(waiting.Wait(10000));
            Assert.Equal(1, waiting.Result);
            for (int i = 2; i <= 150; i++)
                Assert.Equal(i, block.Receive());
        }

        [Fact]
        public void HourCounterCountsTheCurrentHour()
        {
            var hc = new HourCounter();
            // A new counter starts at 0, and each Increment within the same hour adds 1.
            Assert.Equal(0, hc.CounterValue);

            hc.Increment();
            hc.Increment();
            hc.Increment();

            Assert.Equal(3, hc.CounterValue);
        }
    }
}
