/*
 * Reply that carries a list of int ids after the header: a count, then each id as 4 bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Base of the replies that carry only record ids.
	/// </summary>
	public class IdsListReply : GaltavanReply
	{
		public List<int> IDs = new List<int>();

		public IdsListReply(RequestType type):base(type, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// For example, ids 5, 9 and 12 give 8 header bytes, 4 for the count and 12 for the
			// ids, 24 bytes in all.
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
