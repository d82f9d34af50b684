using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Reply with no body; it is only the 8-byte header.
	/// </summary>
	public class DelOrgUnitReply : GaltavanReply
	{
		public DelOrgUnitReply():base(RequestType.DelOrgUnit, ResultCodes.Ok)
		{
		}
	}
}
