/*
 * Asks for speed limit data of one vehicle between From and To, written as three ints (12 bytes)
 * after the shared header.
 */
using System.IO;

namespace Galtavan.Requests
{
	public class SpeedLimitsRequest : GaltavanRequest
	{
		/// <summary>
		/// A day count bound for the From–To span; this class does not check it.
		/// </summary>
		public const int DaysLimit = 31;

		public int IdVehicle;
		public int From,To;

		public SpeedLimitsRequest():base(RequestType.SpeedLimits)
		{
		}

		public SpeedLimitsRequest Clone()
		{
			SpeedLimitsRequest req = new SpeedLimitsRequest();
			req.SessionID = this.SessionID;
			req.IdVehicle = this.IdVehicle;
			req.From = this.From;
			req.To = this.To;
			return req;
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdVehicle);
			bw.Write(From);
			bw.Write(To);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdVehicle = br.ReadInt32();
			From = br.ReadInt32();
			To = br.ReadInt32();
		}
	}
}
