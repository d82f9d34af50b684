/*
 * Carries one User after the base request's fields. Deserialize reads them in the same order into
 * the User created at construction.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModUserRequest : GaltavanRequest
	{
		public User User = new User();

		public ModUserRequest():base(RequestType.ModUser)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			User.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			User.Deserialize(br);
		}
	}
}
