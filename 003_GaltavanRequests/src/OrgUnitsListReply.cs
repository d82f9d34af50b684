/*
 * Reply carrying a list of OrgUnit records. After the base reply's fields it writes an int32
 * count, then each unit in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class OrgUnitsListReply : GaltavanReply
	{
		public List<OrgUnit> OrgUnits = new List<OrgUnit>();

		public OrgUnitsListReply():base(RequestType.OrgUnitsList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(OrgUnits.Count);
			for (int i = 0; i < OrgUnits.Count; i++)
			{
				OrgUnits[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Deserialize appends to OrgUnits, so reading into a reused reply keeps the earlier
			// items. A count of 0 adds nothing.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				OrgUnit item = new OrgUnit();
				item.Deserialize(br);
				OrgUnits.Add(item);
			}
		}
	}
}
