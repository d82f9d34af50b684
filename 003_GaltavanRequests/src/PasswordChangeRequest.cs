/*
 * Carries a login plus old and new passwords, keeping the passwords only in the form
 * ReqTools.Encrypt returns. The OldPsswd and NewPsswd properties encrypt on set and decrypt on
 * get. Serialize writes the stored encrypted strings as length-prefixed strings, and Clone copies
 * them directly without a decrypt and re-encrypt.
 */
using System.IO;

namespace Galtavan.Requests
{
	public class PasswordChangeRequest : GaltavanRequest
	{
		/// <summary>
		/// This minimum is not checked in this class.
		/// </summary>
		public const int MinPsswdLength = 3;

		string OldPsswdCrypted = "";
		string NewPsswdCrypted = "";
		public string Login = "";

		public string OldPsswd
		{
			get
			{
				return ReqTools.Decrypt(OldPsswdCrypted);
			}
			set
			{
				OldPsswdCrypted = ReqTools.Encrypt(value);
			}
		}

		public string NewPsswd
		{
			get
			{
				return ReqTools.Decrypt(NewPsswdCrypted);
			}
			set
			{
				NewPsswdCrypted = ReqTools.Encrypt(value);
			}
		}


		public PasswordChangeRequest():base(RequestType.PasswordChange)
		{
		}

		public PasswordChangeRequest Clone()
		{
			PasswordChangeRequest request = new PasswordChangeRequest();

			request.SessionID	  = this.SessionID;
			request.NewPsswdCrypted  = this.NewPsswdCrypted;
			request.OldPsswdCrypted  = this.OldPsswdCrypted;
			request.Login			= this.Login;

			return request;
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(OldPsswdCrypted);
			bw.Write(NewPsswdCrypted);
			bw.Write(Login);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			OldPsswdCrypted = br.ReadString();
			NewPsswdCrypted = br.ReadString();
			Login	  = br.ReadString();
		}
	}
}
