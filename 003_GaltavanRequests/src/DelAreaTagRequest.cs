/*
 * Request naming one area tag by id, sent as a single int.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelAreaTagRequest : GaltavanRequest
	{
		public int AreaTagID;

		public DelAreaTagRequest():base(RequestType.DelAreaTag)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus this int makes a 16-byte request.
			bw.Write(AreaTagID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			AreaTagID = br.ReadInt32();
		}
	}
}
