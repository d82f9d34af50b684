/*
 * Empty reply to a SetPersonRFID request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class SetPersonRFIDReply : GaltavanReply
	{
		public SetPersonRFIDReply():base(RequestType.SetPersonRFID, ResultCodes.Ok)
		{
		}
	}
}
