/*
 * Empty reply to a UserRating request, built with result Ok.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class UserRatingReply : GaltavanReply
	{
		public UserRatingReply():base(RequestType.UserRating, ResultCodes.Ok)
		{
		}
	}
}
