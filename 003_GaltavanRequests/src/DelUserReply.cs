using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body beyond the 8-byte base header.
	/// </summary>
	public class DelUserReply : GaltavanReply
	{
		public DelUserReply():base(RequestType.DelUser, ResultCodes.Ok)
		{
		}
	}
}
