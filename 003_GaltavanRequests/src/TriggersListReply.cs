using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// Each trigger is written as its type byte and then the trigger, as CObjTriggers writes its file,
	/// so Deserialize can pick the class through TriggerFactory.
	/// </summary>
	public class TriggersListReply : GaltavanReply
	{
		public List<Trigger> Trigers = new List<Trigger>();

		public TriggersListReply():base(RequestType.TriggersList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Trigers.Count);
			foreach (Trigger item in Trigers)
			{
				bw.Write((byte)item.Type);
				item.Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Trigger item = TriggerFactory.CreateTrigger((TriggerType)br.ReadByte());
				item.Deserialize(br);
				Trigers.Add(item);
			}
		}
	}
}
