using System;
using System.Threading;
using FentaTo;

namespace AppsLibrary
{
	/// <summary>
	/// A pending request with a deadline; the result is set once by SetReply and waiters are
	/// released by DoneEvent.
	/// </summary>
	public class Request
	{
		public delegate void DResultFn(Request request);

		protected object MRequestObj;
		protected object MReplyObj;
		protected ReqProgress MRProgress;
		private ReqResult MRResult;       //AFTER Done!!! as result of timeout or something else - publish for UI after request is done
		private Galtavan.Requests.ResultCodes MResultCode; //request result - if completed

		private DResultFn MResultFN;

		private DateTime TimeToOut;

		public ReqProgress RequestProgress { get { return MRProgress; } }
		/// <summary>
		/// Timeout is set lazily when read after the deadline while no result exists; it then
		/// sticks.
		/// </summary>
		public ReqResult RequestResult { get { if ((MRResult == ReqResult.None) && (DateTime.UtcNow > TimeToOut))MRResult = ReqResult.Timeout; return MRResult; } }
		public Galtavan.Requests.ResultCodes ResultCode { get { return MResultCode; } }
		public DResultFn ResultFN { get { return MResultFN; } }

		private ManualResetEvent DoneEvent;

		public Request(object reqObj, DResultFn resultFN, int timeoutSec)
		{
			MRequestObj = reqObj;
			MReplyObj = null;
			MRProgress = ReqProgress.None;
			MRResult = ReqResult.None;
			MResultCode = Galtavan.Requests.ResultCodes.None;
			MResultFN = resultFN;
			TimeToOut = DateTime.UtcNow.AddSeconds(timeoutSec);
			DoneEvent = new ManualResetEvent(false);
		}

        /// <summary>
        /// Sets a new deadline from now, not an extension of the old one.
        /// </summary>
        public void ExtendTimeout(int seconds)
        {
            TimeToOut = DateTime.UtcNow.AddSeconds(seconds);
        }

		public void ChangeProgress(ReqProgress progress)
		{
			MRProgress = progress;
		}

		/// <summary>
		/// A reply after a timeout is ignored, but Done is still set and waiters are released.
		/// </summary>
		public void SetReply(object replyObj, ReqResult rResult, Galtavan.Requests.ResultCodes resultCode)
		{
			if (RequestResult != ReqResult.Timeout)
			{
				MReplyObj = replyObj;
				MRResult = rResult;
				MResultCode = resultCode;
			}
			MRProgress = ReqProgress.Done;
			DoneEvent.Set();
		}

		/// <summary>
		/// Blocks up to timeoutSec; if nothing arrives, it is recorded as a timeout with code
		/// None.
		/// </summary>
		public void WaitForResult(int timeoutSec)
		{
			//wait for event or timeout
			if (!DoneEvent.WaitOne(timeoutSec * 1000))
			{
				//timeout
				SetReply(null, ReqResult.Timeout, Galtavan.Requests.ResultCodes.None);
			}
		}
	}
}
