/*
 * Reply with a list of Area records, sent as an int count followed by each Area's own serialized
 * bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AreasListReply : GaltavanReply
	{
		public List<Area> Areas = new List<Area>();

		public AreasListReply():base(RequestType.AreasList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Areas.Count);
			for (int i = 0; i < Areas.Count; i++)
			{
				Areas[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// The count comes before the items so the reader knows how many Area objects to read.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				Area item = new Area();
				item.Deserialize(br);
				Areas.Add(item);
			}
		}
	}
}
