/*
 * Reply with a list of AreaTag records: an int count, then each tag serialized in list order,
 * mirrored by Deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AreaTagsListReply : GaltavanReply
	{
		public List<AreaTag> AreaTags = new List<AreaTag>();

		public AreaTagsListReply():base(RequestType.AreaTagsList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(AreaTags.Count);
			for (int i = 0; i < AreaTags.Count; i++)
			{
				AreaTags[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Each of the count iterations builds a fresh AreaTag, which reads its own fields from
			// the stream.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				AreaTag item = new AreaTag();
				item.Deserialize(br);
				AreaTags.Add(item);
			}
		}
	}
}
