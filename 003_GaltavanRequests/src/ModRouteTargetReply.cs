/*
 * Empty reply to a ModRouteTarget request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ModRouteTargetReply : GaltavanReply
	{
		public ModRouteTargetReply():base(RequestType.ModRouteTarget, ResultCodes.Ok)
		{
		}
	}
}
