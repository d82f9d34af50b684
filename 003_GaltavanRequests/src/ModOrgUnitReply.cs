/*
 * Empty reply to a ModOrgUnit request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ModOrgUnitReply : GaltavanReply
	{
		public ModOrgUnitReply():base(RequestType.ModOrgUnit, ResultCodes.Ok)
		{
		}
	}
}
