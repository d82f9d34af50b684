using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// The trigger is written as its type byte and then the trigger, as in TriggersListReply.
	/// </summary>
	public class AddTriggerRequest : GaltavanRequest
	{
		public Trigger Trigger;

		public AddTriggerRequest():base(RequestType.AddTrigger)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write((byte)Trigger.Type);
			Trigger.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Trigger = TriggerFactory.CreateTrigger((TriggerType)br.ReadByte());
			Trigger.Deserialize(br);
		}
	}
}
