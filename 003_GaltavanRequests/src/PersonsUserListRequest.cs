/*
 * Has no payload beyond the base fields; it shares its RequestType with PersonsUserListReply.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class PersonsUserListRequest : GaltavanRequest
	{
		public PersonsUserListRequest():base(RequestType.PersonsUserList)
		{
		}
	}
}
