using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// LastChange is in milliseconds since 2000-01-01 (Tools.ToMyCarTimeLong); only newer changes come back.
	/// </summary>
	public class CardFileChangesRequest : GaltavanRequest
	{
		public long LastChange;

		public CardFileChangesRequest():base(RequestType.CardFileChanges)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(LastChange);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			LastChange = br.ReadInt64();
		}
	}
}
