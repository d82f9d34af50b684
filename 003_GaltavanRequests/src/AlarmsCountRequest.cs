/*
 * Request that carries only the base fields. AlarmsCountReply answers it.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class AlarmsCountRequest : GaltavanRequest
	{
		public AlarmsCountRequest():base(RequestType.AlarmsCount)
		{
		}
	}
}
