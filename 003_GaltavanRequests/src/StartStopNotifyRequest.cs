using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// State Unknown only asks for the actual state; any other value sets it.
	/// </summary>
	public class StartStopNotifyRequest : GaltavanRequest
	{
		public int IdVehicle;
		public StartStopNotifyState State;

		public StartStopNotifyRequest():base(RequestType.StartStopNotify)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdVehicle);
			bw.Write((int)State);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdVehicle = br.ReadInt32();
			State = (StartStopNotifyState)br.ReadInt32();
		}
	}
}
