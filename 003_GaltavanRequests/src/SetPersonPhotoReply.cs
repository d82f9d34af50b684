/*
 * Empty reply to a SetPersonPhoto request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class SetPersonPhotoReply : GaltavanReply
	{
		public SetPersonPhotoReply():base(RequestType.SetPersonPhoto, ResultCodes.Ok)
		{
		}
	}
}
