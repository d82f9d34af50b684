/*
 * Request for the parameters of alarm IdAlarm, written as one Int32 after the base fields.
 * AlarmParamsReply answers it.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class AlarmParamsRequest : GaltavanRequest
	{
		public int IdAlarm;

		public AlarmParamsRequest():base(RequestType.AlarmParams)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdAlarm);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdAlarm = br.ReadInt32();
		}
	}
}
