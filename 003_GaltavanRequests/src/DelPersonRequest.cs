/*
 * Request carrying one person id as a single int body.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelPersonRequest : GaltavanRequest
	{
		public int PersonID;

		public DelPersonRequest():base(RequestType.DelPerson)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// Together with the 12-byte header, this makes 16 bytes.
			bw.Write(PersonID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			PersonID = br.ReadInt32();
		}
	}
}
