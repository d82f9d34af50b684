/*
 * Reply with no body beyond the 8-byte type and result-code header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class CheckDeviceReply : GaltavanReply
	{
		public CheckDeviceReply():base(RequestType.CheckDevice, ResultCodes.Ok)
		{
		}
	}
}
