/*
 * Defines a car-start alert trigger that adds a 13-byte parameter block (vehicle, start and stop
 * values, day option) to the base Trigger record. Clone copies the base fields and gives the new
 * trigger its own Params copy. Serialize and Deserialize both handle the base data before the
 * parameters.
 */
using System.IO;


namespace DataObjects
{
	public class TriggerStartCar : Trigger
	{
		//======================================================================================
		#region ==== Params nested class ======================================================
		public class TParams : ISerialize
		{
			public int			VehicleID;		// +4 = 4
			public int			TimeStart;		// +4 = 8
			public int			TimeStop;		// +4 = 12
			/// <summary>
			/// DayOption is written as a single byte through its byte-backed enum, which brings the
			/// block total from 12 to 13 bytes.
			/// </summary>
			public EDaysOptions DayOption;		// +1 = 13

			public TParams Clone()		{	return((TParams)MemberwiseClone());		}

			public void Serialize(BinaryWriter bw)
			{
				bw.Write((int)		VehicleID);
				bw.Write((int)		TimeStart);
				bw.Write((int)		TimeStop);
				bw.Write((byte)		DayOption);
			}
			public void Deserialize(BinaryReader br)
			{
				VehicleID			= br.ReadInt32();
				TimeStart			= br.ReadInt32();
				TimeStop			= br.ReadInt32();
				// The raw byte is cast straight back to EDaysOptions, so the stored value maps to
				// the member with the same number.
				DayOption			= (EDaysOptions)br.ReadByte();
			}
		}
		#endregion

		//======================================================================================
		#region ==== Enums ====================================================================
		public enum EDaysOptions : byte
		{
			/// <summary>
			/// Implicit numbering gives FullWeek 0, Monday through Friday 1 to 5, and Weekend 6.
			/// These are the byte values stored on disk.
			/// </summary>
			FullWeek,
			Monday, Tuesday, Wednesday, Thursday, Friday,
			Weekend
		}
		#endregion

		//======================================================================================
		public TParams Params = new TParams();

		//======================================================================================
		public TriggerStartCar() : base(TriggerType.alertStartCar)
		{
		}

		//--------------------------------------------------------------------------------------
		public override Trigger Clone()
		{
			// The clone gets its own Params copy, so changes to it do not affect this trigger.
			return new TriggerStartCar()
			{
				IdTrigger		= this.IdTrigger,
				Active			= this.Active,
				Notify			= this.Notify,
				IdPerson		= this.IdPerson,

				Params			= Params.Clone()
			};
		}

		#region ==== Serialization ============================================================
		public override void Serialize(BinaryWriter bw)
		{
			base.Serialize(bw);
			Params.Serialize(bw);
		}
		public override void Deserialize(BinaryReader br)
		{
			base.Deserialize(br);
			Params.Deserialize(br);
		}
		#endregion
	}
}
