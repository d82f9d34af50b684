/*
 * Request with a vehicle id followed by a CounterState that writes and reads its own fields.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// Sets the vehicle's counter to Counter.Value at Counter.Time.
	/// </summary>
	public class CounterSynchRequest : GaltavanRequest
	{
		public int IdVehicle;
		/// <summary>
		/// This instance is made up front so Deserialize can fill it. If it were null, both
		/// Serialize and Deserialize would throw.
		/// </summary>
		public CounterState Counter = new CounterState();

		public CounterSynchRequest():base(RequestType.CounterSynch)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdVehicle);
			Counter.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdVehicle = br.ReadInt32();
			Counter.Deserialize(br);
		}
	}
}
