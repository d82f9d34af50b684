/*
 * Empty reply to a PasswordChange request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class PasswordChangeReply : GaltavanReply
	{
		public PasswordChangeReply():base(RequestType.PasswordChange, ResultCodes.Ok)
		{
		}
	}
}
