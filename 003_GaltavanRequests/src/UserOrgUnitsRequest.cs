/*
 * Has no payload beyond the base fields; it shares its RequestType with UserOrgUnitsReply.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class UserOrgUnitsRequest : GaltavanRequest
	{
		public UserOrgUnitsRequest():base(RequestType.UserOrgUnits)
		{
		}
	}
}
