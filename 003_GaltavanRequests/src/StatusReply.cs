/*
 * Returns one vehicle's FullStatus after the shared header, handing both reading and writing to
 * FullStatus. Deserialize fills the FullStatus created at construction rather than creating a new
 * one.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class StatusReply : GaltavanReply
	{
		public FullStatus FullStatus = new FullStatus();

		public StatusReply():base(RequestType.Status,  ResultCodes.Ok)
		{
		}

		public StatusReply(ResultCodes code):base(RequestType.Status, code)
		{
		}

		public StatusReply Clone()
		{
			// Type and ResultCode are copied by hand, because the parameterless constructor starts
			// from Status and Ok.
			return new StatusReply()
			{
				FullStatus = FullStatus.Clone(),
				Type = this.Type,
				ResultCode = this.ResultCode
			};
		}

		/// <summary>
		/// Shows only four FullStatus fields; any others are left out.
		/// </summary>
		public override string ToString()
		{
			return String.Format("IdVehicle:{0}   State:{1}   Time:{2}  IgnChTime:{3} ", FullStatus.IdVehicle, FullStatus.State, FullStatus.Time, FullStatus.IgnChTime);
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			FullStatus.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			FullStatus.Deserialize(br);
		}
	}
}
