/*
 * Reply carrying a list of RoutesTarget records. After the base reply's fields it writes an int32
 * count, then each target in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class RoutesTargetsListReply : GaltavanReply
	{
		public List<RoutesTarget> RoutesTargets = new List<RoutesTarget>();

		public RoutesTargetsListReply():base(RequestType.RoutesTargetsList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(RoutesTargets.Count);
			for (int i = 0; i < RoutesTargets.Count; i++)
			{
				RoutesTargets[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Deserialize adds to the existing list rather than replacing it, so the count read
			// here must match the items that follow exactly.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				RoutesTarget item = new RoutesTarget();
				item.Deserialize(br);
				RoutesTargets.Add(item);
			}
		}
	}
}
