/*
 * Defines an area-entry alert trigger that adds a 9-byte parameter block to the base Trigger
 * record. Cloning and binary round-trips handle the base fields first and then the nested TParams,
 * so writing and reading must keep the same order.
 */
using System;
using System.IO;


namespace DataObjects
{
	public class TriggerEntryArea : Trigger
	{
		//======================================================================================
		#region ==== Params class =============================================================
		public class TParams : ISerialize
		{
			/// <summary>
			/// The running totals give the serialized size: BinaryWriter writes an int as 4 bytes
			/// and a bool as 1, so the block is 9 bytes.
			/// </summary>
			public int		AreaID;				// +4 = 4
			public int		PersonID;			// +4 = 8
			public Boolean	IsAreaMonitoring;	// +1 = 9

			/// <summary>
			/// MemberwiseClone is enough because every field is a value type, so the copy shares no
			/// state with the source.
			/// </summary>
			public TParams Clone()		{	return((TParams)MemberwiseClone());		}

			public void Serialize(BinaryWriter bw)
			{
				bw.Write((int)	AreaID);
				bw.Write((int)	PersonID);
				bw.Write((bool) IsAreaMonitoring);
			}
			public void Deserialize(BinaryReader br)
			{
				// Reads follow the exact write order in Serialize, because the stream holds no
				// field tags.
				AreaID				= br.ReadInt32();
				PersonID			= br.ReadInt32();
				IsAreaMonitoring	= br.ReadBoolean();
			}
		}
		#endregion

		//======================================================================================
		public TParams Params = new TParams();

		//======================================================================================
		public TriggerEntryArea() : base(TriggerType.alertEntryArea)
		{
		}

		//--------------------------------------------------------------------------------------
		public override Trigger Clone()
		{
			return new TriggerEntryArea()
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
			// Base data is read first, as Serialize writes it, which leaves the reader positioned
			// at the parameter block.
			base.Deserialize(br);
			Params.Deserialize(br);
		}
		#endregion
	}
}
