using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new record.
	/// </summary>
	public class AddPersonReply : GaltavanReply
	{
		public int PersonID;

		public AddPersonReply():base(RequestType.AddPerson, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(PersonID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			PersonID = br.ReadInt32();
		}
	}
}
