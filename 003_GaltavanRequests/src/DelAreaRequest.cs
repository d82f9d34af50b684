/*
 * Request naming one area by id; the body is a single int.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelAreaRequest : GaltavanRequest
	{
		public int AreaID;

		public DelAreaRequest():base(RequestType.DelArea)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// With the 12-byte header, the request totals 16 bytes.
			bw.Write(AreaID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			AreaID = br.ReadInt32();
		}
	}
}
