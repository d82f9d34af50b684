/*
 * Reply with CardFileChange records: an int count, then each change in list order, read back into
 * Changes in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class CardFileChangesReply : GaltavanReply
	{
		public List<CardFileChange> Changes = new List<CardFileChange>();

		public CardFileChangesReply():base(RequestType.CardFileChanges, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Changes.Count);
			for (int i = 0; i < Changes.Count; i++)
			{
				Changes[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// With a count of 0 the reply is just the 8-byte header plus these 4 bytes.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				CardFileChange item = new CardFileChange();
				item.Deserialize(br);
				Changes.Add(item);
			}
		}
	}
}
