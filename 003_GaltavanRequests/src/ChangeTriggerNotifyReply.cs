/*
 * Reply with no body; it is only the 8-byte base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ChangeTriggerNotifyReply : GaltavanReply
	{
		public ChangeTriggerNotifyReply():base(RequestType.ChangeTriggerNotify, ResultCodes.Ok)
		{
		}
	}
}
