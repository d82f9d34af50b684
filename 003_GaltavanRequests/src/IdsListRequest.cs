using System;
using System.Collections.Generic;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Base of the list requests that carry only record ids: an empty IDs list asks for every
	/// record; otherwise only the records with these ids.
	/// </summary>
	public class IdsListRequest : GaltavanRequest
	{
		public List<int> IDs = new List<int>();

		public IdsListRequest(RequestType type):base(type)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IDs.Count);
			for (int i = 0; i < IDs.Count; i++)
			{
				bw.Write(IDs[i]);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				IDs.Add(br.ReadInt32());
			}
		}
	}
}
