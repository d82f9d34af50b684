/*
 * Tests the Request life cycle: a reply set on another thread releases WaitForResult, and a wait
 * with no reply ends as Timeout with code None. A passed deadline wins over a late reply, and
 * ExtendTimeout moves the deadline again.
 */
using System.Threading;
using Galtavan.Requests;
using Xunit;

namespace AppsLibrary.Tests
{
    public class RequestTests
    {
        [Fact]
        public void WaitForResultReturnsTheReplySetFromAnotherThread()
        {
            var req = new Request("q", null, 30);
            Assert.Equal(ReqResult.None, req.RequestResult);
            new Thread(() => req.SetReply("a", ReqResult.Ok, ResultCodes.Ok)).Start();

            req.WaitForResult(20);

            Assert.Equal(ReqResult.Ok, req.RequestResult);
            Assert.Equal(ResultCodes.Ok, req.ResultCode);
            Assert.Equal(ReqProgress.Done, req.RequestProgress);
        }

        [Fact]
        public void WaitWithoutReplyEndsAsTimeoutWithCodeNone()
        {
            var req = new Request("q", null, 30);
            req.WaitForResult(0);
            Assert.Equal(ReqResult.Timeout, req.RequestResult);
            Assert.Equal(ResultCodes.None, req.ResultCode);
        }

        [Fact]
        public void PastDeadlineReadsAsTimeoutAndALateReplyIsIgnored()
        {
            // A timeout of -1 puts the deadline in the past, so the result reads Timeout before
            // any reply arrives.
            var req = new Request("q", null, -1);
            Assert.Equal(ReqResult.Timeout, req.RequestResult);

            req.SetReply("late", ReqResult.Ok, ResultCodes.Ok);

            Assert.Equal(ReqResult.Timeout, req.RequestResult);
            Assert.Equal(ResultCodes.None, req.ResultCode);
            Assert.Equal(ReqProgress.Done, req.RequestProgress);
            // Waiters are still released by the ignored reply.
            req.WaitForResult(20);
        }

        [Fact]
        public void ExtendTimeoutSetsANewDeadlineFromNow()
        {
            var req = new Request("q", null, -1);
            // Once the deadline has moved forward the result reads None again, since no reply has
            // come.
            req.ExtendTimeout(30);
            Assert.Equal(ReqResult.None, req.RequestResult);
        }
    }
}
