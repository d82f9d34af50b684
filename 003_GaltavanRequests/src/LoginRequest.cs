/*
 * Request with a client id, a login, the encrypted password and an app version after the base
 * header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// The password travels as ReqTools.Encrypt gives it, as in PasswordChangeRequest.
	/// </summary>
	public class LoginRequest : GaltavanRequest
	{
		public string ClientID = "";
		public string Login = "";
		/// <summary>
		/// Holds the only copy of the password, already encrypted. This is the value written to the
		/// stream.
		/// </summary>
		string PasswordCrypted = "";

		public string Password
		{
			get
			{
				// Decrypts on every read, so the plain text is rebuilt from the encrypted string
				// each time.
				return ReqTools.Decrypt(PasswordCrypted);
			}
			set
			{
				PasswordCrypted = ReqTools.Encrypt(value);
			}
		}

		public int AppVersion;

		public LoginRequest():base(RequestType.Login)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(ClientID);
			bw.Write(Login);
			bw.Write(PasswordCrypted);
			bw.Write(AppVersion);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ClientID = br.ReadString();
			Login = br.ReadString();
			PasswordCrypted = br.ReadString();
			AppVersion = br.ReadInt32();
		}
	}
}
