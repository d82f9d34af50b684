/*
 * Returns speed limit records as an int count followed by each SpeedLimit's own serialization,
 * after the shared reply header. Clone keeps ResultCode through the code constructor and clones
 * every record through SpeedLimit.Clone. Deserialize appends, so a count of 0 leaves Limits empty.
 */
using System;
using System.IO;
using System.Collections.Generic;

using DataObjects;

namespace Galtavan.Requests
{
	public class SpeedLimitsReply : GaltavanReply
	{
		public List<SpeedLimit> Limits = new List<SpeedLimit>();

		public SpeedLimitsReply():base(RequestType.SpeedLimits, ResultCodes.Ok)
		{
		}

		public SpeedLimitsReply(ResultCodes code):base(RequestType.SpeedLimits, code)
		{
		}

		public SpeedLimitsReply Clone()
		{
			SpeedLimitsReply rep = new SpeedLimitsReply(this.ResultCode);
			foreach(SpeedLimit dr in Limits)
			{
				rep.Limits.Add(dr.Clone());
			}
			return rep;
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Limits.Count);
			for(int i=0; i<Limits.Count; i++)
			{
				Limits[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				SpeedLimit s = new SpeedLimit();
				s.Deserialize(br);
				Limits.Add(s);
			}
		}
	}
}
