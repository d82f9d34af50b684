/*
 * Request carrying a trigger id and a Notify flag after the base header.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class ChangeTriggerNotifyRequest : GaltavanRequest
	{
		public int IdTrigger;
		public bool Notify;

		public ChangeTriggerNotifyRequest():base(RequestType.ChangeTriggerNotify)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdTrigger);
			// The bool takes one byte, so the whole request is 12 + 4 + 1 = 17 bytes.
			bw.Write(Notify);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdTrigger = br.ReadInt32();
			Notify = br.ReadBoolean();
		}
	}
}
