using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body; only the 8-byte header is sent.
	/// </summary>
	public class CounterSynchReply : GaltavanReply
	{
		public CounterSynchReply():base(RequestType.CounterSynch, ResultCodes.Ok)
		{
		}
	}
}
