using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new record.
	/// </summary>
	public class AddOrgUnitReply : GaltavanReply
	{
		public int ID;

		public AddOrgUnitReply():base(RequestType.AddOrgUnit, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(ID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ID = br.ReadInt32();
		}
	}
}
