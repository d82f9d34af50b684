/*
 * Has no payload beyond the base fields; it shares its RequestType with VehicleUserListReply.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class VehicleUserListRequest : GaltavanRequest
	{
		public VehicleUserListRequest():base(RequestType.VehicleUserList)
		{
		}
	}
}
