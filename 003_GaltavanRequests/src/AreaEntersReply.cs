/*
 * Reply with a list of AreaEnter records: an int count, then each record's own serialized form,
 * read back in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AreaEntersReply : GaltavanReply
	{
		public List<AreaEnter> AreaEnters = new List<AreaEnter>();

		public AreaEntersReply():base(RequestType.AreaEnters, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(AreaEnters.Count);
			for (int i = 0; i < AreaEnters.Count; i++)
			{
				AreaEnters[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// This count decides how many AreaEnter objects are created; a count of zero gives an
			// empty list.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				AreaEnter item = new AreaEnter();
				item.Deserialize(br);
				AreaEnters.Add(item);
			}
		}
	}
}
