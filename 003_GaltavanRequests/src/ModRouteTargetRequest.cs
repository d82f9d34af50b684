/*
 * Carries one RoutesTarget. It is written after the base request's fields and read back in that
 * order; Deserialize fills the instance the field initializer created.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class ModRouteTargetRequest : GaltavanRequest
	{
		public RoutesTarget RouteTarget = new RoutesTarget();

		public ModRouteTargetRequest():base(RequestType.ModRouteTarget)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			RouteTarget.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			RouteTarget.Deserialize(br);
		}
	}
}
