using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new user.
	/// </summary>
	public class AddUserReply : GaltavanReply
	{
		public int IdUser;

		public AddUserReply():base(RequestType.AddUser, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdUser);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdUser = br.ReadInt32();
		}
	}
}
