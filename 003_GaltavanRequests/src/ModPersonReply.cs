/*
 * Empty reply to a ModPerson request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ModPersonReply : GaltavanReply
	{
		public ModPersonReply():base(RequestType.ModPerson, ResultCodes.Ok)
		{
		}
	}
}
