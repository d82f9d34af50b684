/*
 * Request naming one route target by id; its body is one int.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class DelRouteTargetRequest : GaltavanRequest
	{
		public int RouteTargetID;

		public DelRouteTargetRequest():base(RequestType.DelRouteTarget)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// The 12-byte header plus this 4-byte id makes a 16-byte request.
			bw.Write(RouteTargetID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			RouteTargetID = br.ReadInt32();
		}
	}
}
