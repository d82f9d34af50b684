/*
 * Request to add an org unit. It writes the base request fields, then the OrgUnit's own fields,
 * and Deserialize reads them back in the same order.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AddOrgUnitRequest : GaltavanRequest
	{
		public OrgUnit OrgUnit = new OrgUnit();

		public AddOrgUnitRequest():base(RequestType.AddOrgUnit)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			OrgUnit.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			OrgUnit.Deserialize(br);
		}
	}
}
