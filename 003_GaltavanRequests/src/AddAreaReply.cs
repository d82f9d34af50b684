using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new record.
	/// </summary>
	public class AddAreaReply : GaltavanReply
	{
		public int AreaID;

		public AddAreaReply():base(RequestType.AddArea, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(AreaID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			AreaID = br.ReadInt32();
		}
	}
}
