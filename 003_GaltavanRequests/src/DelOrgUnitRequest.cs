/*
 * Request carrying one org unit id as its whole body.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelOrgUnitRequest : GaltavanRequest
	{
		public int ID;

		public DelOrgUnitRequest():base(RequestType.DelOrgUnit)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus 4 bytes gives a 16-byte request.
			bw.Write(ID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ID = br.ReadInt32();
		}
	}
}
