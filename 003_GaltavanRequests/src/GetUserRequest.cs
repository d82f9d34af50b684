/*
 * Request naming one user by id; the body is a single int.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class GetUserRequest : GaltavanRequest
	{
		public int IdUser;

		public GetUserRequest():base(RequestType.GetUser)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus 4 bytes gives 16 bytes.
			bw.Write(IdUser);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdUser = br.ReadInt32();
		}
	}
}
