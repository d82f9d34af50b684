/*
 * Request with the data for a new account: client name, login, email, device serial and PIN, all
 * as strings.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// A new client account with its first device. The password travels as ReqTools.Encrypt gives
	/// it, as in PasswordChangeRequest.
	/// </summary>
	public class CreateAccountRequest : GaltavanRequest
	{
		public string ClientName = "";
		public string Login = "";
		/// <summary>
		/// Only this encrypted form is kept and sent; no field holds the plain password.
		/// </summary>
		string PasswordCrypted = "";

		public string Password
		{
			get
			{
				// Each read of Password decrypts again, so on the receiving side the plain text
				// comes from the encrypted string that was read.
				return ReqTools.Decrypt(PasswordCrypted);
			}
			set
			{
				PasswordCrypted = ReqTools.Encrypt(value);
			}
		}

		public string Email = "";
		public string SerialNR = "";
		public string DevicePin = "";

		public CreateAccountRequest():base(RequestType.CreateAccount)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(ClientName);
			bw.Write(Login);
			// The encrypted string is written here, not Password. Deserialize reads it back in the
			// same position in the field order.
			bw.Write(PasswordCrypted);
			bw.Write(Email);
			bw.Write(SerialNR);
			bw.Write(DevicePin);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ClientName = br.ReadString();
			Login = br.ReadString();
			PasswordCrypted = br.ReadString();
			Email = br.ReadString();
			SerialNR = br.ReadString();
			DevicePin = br.ReadString();
		}
	}
}
