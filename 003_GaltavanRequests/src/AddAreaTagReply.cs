using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new record.
	/// </summary>
	public class AddAreaTagReply : GaltavanReply
	{
		public int AreaTagID;

		public AddAreaTagReply():base(RequestType.AddAreaTag, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(AreaTagID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			AreaTagID = br.ReadInt32();
		}
	}
}
