/*
 * Answers a login with a session id and, only when the result is Ok, the user's data and a
 * LastChange value. Version, status interval and PRO flag fields follow in both cases. Deserialize
 * relies on base.Deserialize having already filled ResultCode, because that code decides whether
 * the user block is present in the stream.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class LoginReply : GaltavanReply
	{
		public long SessionID = 0;
		public User UserData;
		public int LastChange = 0;
		/// <summary>
		/// Defaults to 10 and is on the wire for both Ok and failed replies.
		/// </summary>
		public int StatusInterval = 10;
		public int ApiClientActualVersio = 0;					// (info_api_client) poslednji verzija aplikacije

		public bool IsProVersion = false;						// Da li je PRO verzija u pitanju ili ne

		public LoginReply():base(RequestType.Login, ResultCodes.Ok)
		{
		}

		public LoginReply(ResultCodes code):base(RequestType.Login, code)
		{
		}

		public LoginReply Clone()
		{
			LoginReply reply = new LoginReply();
			reply.SessionID  = this.SessionID;
			reply.ResultCode = this.ResultCode;
			reply.Type		 = this.Type;
			// UserData is deep cloned through User.Clone, and a null UserData stays null.
			reply.UserData	 = this.UserData != null ? this.UserData.Clone() : null;
			reply.LastChange = this.LastChange;
			reply.StatusInterval = this.StatusInterval;
			reply.ApiClientActualVersio = this.ApiClientActualVersio;
			reply.IsProVersion = this.IsProVersion;
			return reply;
		}

		public override void	Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(SessionID);
			// A failed login leaves out UserData and LastChange. For example, a non-Ok reply body
			// is 8 bytes of SessionID, then 4 + 4 + 1 bytes for the trailing fields.
			if(ResultCode == ResultCodes.Ok)
			{
				UserData.Serialize(bw);
				bw.Write(LastChange);
			}
			bw.Write(ApiClientActualVersio);
			bw.Write(StatusInterval);
			bw.Write(IsProVersion);
		}

		public override void	Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			SessionID = br.ReadInt64();
			if(ResultCode == ResultCodes.Ok)
			{
				UserData = new User();
				UserData.Deserialize(br);
				LastChange = br.ReadInt32();
			}
			ApiClientActualVersio = br.ReadInt32();
			StatusInterval = br.ReadInt32();
			IsProVersion = br.ReadBoolean();
		}
	}
}
