/*
 * Reply to ModUser that adds an EModUserResult after the base reply's fields. It is written as an
 * int32 and cast back when read; the cast keeps values the enum does not name.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModUserReply : GaltavanReply
	{
		public EModUserResult Result;

		public ModUserReply():base(RequestType.ModUser, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write((int)Result);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Result = (EModUserResult)br.ReadInt32();
		}
	}
}
