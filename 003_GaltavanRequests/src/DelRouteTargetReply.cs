using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body; only the 8-byte header goes out.
	/// </summary>
	public class DelRouteTargetReply : GaltavanReply
	{
		public DelRouteTargetReply():base(RequestType.DelRouteTarget, ResultCodes.Ok)
		{
		}
	}
}
