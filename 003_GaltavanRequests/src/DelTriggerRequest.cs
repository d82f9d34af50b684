/*
 * Request naming one trigger by id, with a single int as its body.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelTriggerRequest : GaltavanRequest
	{
		public int IdTrigger;

		public DelTriggerRequest():base(RequestType.DelTrigger)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus this id makes 16 bytes in total.
			bw.Write(IdTrigger);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdTrigger = br.ReadInt32();
		}
	}
}
