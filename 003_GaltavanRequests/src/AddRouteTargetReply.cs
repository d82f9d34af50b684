using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Carries the id the server gave the new record.
	/// </summary>
	public class AddRouteTargetReply : GaltavanReply
	{
		public int RouteTargetID;

		public AddRouteTargetReply():base(RequestType.AddRouteTarget, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(RouteTargetID);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			RouteTargetID = br.ReadInt32();
		}
	}
}
