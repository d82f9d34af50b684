/*
 * Reply that adds an ECreateAccountResult after the header, so the outcome has its own code beside
 * ResultCode.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class CreateAccountReply : GaltavanReply
	{
		public ECreateAccountResult Result;

		public CreateAccountReply():base(RequestType.CreateAccount, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// Sent as its int value. The cast on read accepts any int, even one with no named
			// member.
			bw.Write((int)Result);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Result = (ECreateAccountResult)br.ReadInt32();
		}
	}
}
