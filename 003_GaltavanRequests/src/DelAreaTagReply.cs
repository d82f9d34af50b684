using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body beyond the 8-byte base header.
	/// </summary>
	public class DelAreaTagReply : GaltavanReply
	{
		public DelAreaTagReply():base(RequestType.DelAreaTag, ResultCodes.Ok)
		{
		}
	}
}
