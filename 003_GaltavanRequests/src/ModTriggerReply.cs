/*
 * Empty reply to a ModTrigger request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ModTriggerReply : GaltavanReply
	{
		public ModTriggerReply():base(RequestType.ModTrigger, ResultCodes.Ok)
		{
		}
	}
}
