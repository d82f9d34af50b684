/*
 * Empty reply to a SetBuzzerState request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class SetBuzzerStateReply : GaltavanReply
	{
		public SetBuzzerStateReply():base(RequestType.SetBuzzerState, ResultCodes.Ok)
		{
		}
	}
}
