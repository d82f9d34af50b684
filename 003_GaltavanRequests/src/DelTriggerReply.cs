using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body; the 8-byte header is all it sends.
	/// </summary>
	public class DelTriggerReply : GaltavanReply
	{
		public DelTriggerReply():base(RequestType.DelTrigger, ResultCodes.Ok)
		{
		}
	}
}
