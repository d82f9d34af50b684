using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body beyond the 8-byte base header.
	/// </summary>
	public class ModAreaTagReply : GaltavanReply
	{
		public ModAreaTagReply():base(RequestType.ModAreaTag, ResultCodes.Ok)
		{
		}
	}
}
