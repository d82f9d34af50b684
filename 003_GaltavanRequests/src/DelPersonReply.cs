using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body beyond the 8-byte header.
	/// </summary>
	public class DelPersonReply : GaltavanReply
	{
		public DelPersonReply():base(RequestType.DelPerson, ResultCodes.Ok)
		{
		}
	}
}
