using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new trigger.
	/// </summary>
	public class AddTriggerReply : GaltavanReply
	{
		public int IdTrigger;

		public AddTriggerReply():base(RequestType.AddTrigger, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdTrigger);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdTrigger = br.ReadInt32();
		}
	}
}
