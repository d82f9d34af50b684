/*
 * Reply to AlarmReadedRequest that carries only the base reply fields.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class AlarmReadedReply : GaltavanReply
	{
		public AlarmReadedReply():base(RequestType.AlarmReaded, ResultCodes.Ok)
		{
		}
	}
}
