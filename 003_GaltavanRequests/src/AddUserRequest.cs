using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Makes a user of the worker (person) IdWorker. The password travels as ReqTools.Encrypt gives
	/// it, as in PasswordChangeRequest.
	/// </summary>
	public class AddUserRequest : GaltavanRequest
	{
		public int IdWorker;
		public string Login = "";
		string PasswordCrypted = "";

		public string Password
		{
			get
			{
				return ReqTools.Decrypt(PasswordCrypted);
			}
			set
			{
				PasswordCrypted = ReqTools.Encrypt(value);
			}
		}

		public AddUserRequest():base(RequestType.AddUser)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdWorker);
			bw.Write(Login);
			bw.Write(PasswordCrypted);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdWorker = br.ReadInt32();
			Login = br.ReadString();
			PasswordCrypted = br.ReadString();
		}
	}
}
