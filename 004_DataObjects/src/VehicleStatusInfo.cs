/*
 * Holds a vehicle's latest status snapshot, converts it to and from a binary stream, and makes
 * shallow copies. Optional values are written as a boolean presence flag followed by the value
 * only when the flag is true. Deserialize must therefore read the same flags, widths and order
 * that Serialize writes.
 */
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
	public class VehicleStatusInfo : ISerialize
	{
		public int IdVehicle;
		public int Time;
		public int Speed;
		public int Latitude = 361000000;
		public int Longitude = 361000000;
		public string ShortAddress = "";
		public string Address = "";
		public VehicleState State = VehicleState.Unknown;
		public long RFID;
		public int LastCorrectLocationTime;

		public int? SentGeoStateTime;
		public SentgeoState? SentGeoState;
		public int? EtollStateTime;
		public ETollStatus EtollState;


		public void Serialize(BinaryWriter bw)
		{
			bw.Write(IdVehicle);
			bw.Write(Time);
			bw.Write(Speed);
			bw.Write(Latitude);
			bw.Write(Longitude);
			bw.Write(ShortAddress);
			bw.Write(Address);
			// State goes out as a single byte, while EtollState at the end is written as a full
			// int32; Deserialize reads each back with the matching width.
			bw.Write((byte)State);
            bw.Write(RFID);
			bw.Write(LastCorrectLocationTime);
			// A false flag writes nothing after it, so the stream's length depends on which
			// optional values are present.
			bool hasSentGeoStatusTime = SentGeoStateTime.HasValue;
			bw.Write(hasSentGeoStatusTime);
			if (hasSentGeoStatusTime)
			{
				bw.Write(SentGeoStateTime.Value);
			}
			bool hasSentGeoStatus = SentGeoState.HasValue;
			bw.Write(hasSentGeoStatus);
			if (hasSentGeoStatus)
			{
				bw.Write((byte)SentGeoState.Value);
			}
			bw.Write(EtollStateTime.HasValue);
			if (EtollStateTime.HasValue)
			{
				bw.Write(EtollStateTime.Value);
			}
			bw.Write((int)EtollState);
		}

		public void Deserialize(BinaryReader br)
		{
			IdVehicle = br.ReadInt32();
			Time = br.ReadInt32();
			Speed = br.ReadInt32();
			Latitude = br.ReadInt32();
			Longitude = br.ReadInt32();
			ShortAddress = br.ReadString();
			Address = br.ReadString();
			State = (VehicleState)br.ReadByte();
            RFID = br.ReadInt64();
			LastCorrectLocationTime = br.ReadInt32();
			// When a flag is false the matching nullable field is left as it was, so an instance
			// that is reused for reading keeps its earlier value.
			bool hasSentGeoStatusTime = br.ReadBoolean();
			if (hasSentGeoStatusTime)
			{
				SentGeoStateTime = br.ReadInt32();
			}
			bool hasSentGeoStatus = br.ReadBoolean();
			if (hasSentGeoStatus)
			{
				SentGeoState = (SentgeoState)br.ReadByte();
			}
			bool hasEtollStateTime = br.ReadBoolean();
			if (hasEtollStateTime)
			{
				EtollStateTime = br.ReadInt32();
			}
			// EtollState has no presence flag and is always read, whatever the EtollStateTime flag
			// said.
			EtollState = (ETollStatus)br.ReadInt32();
		}

		/// <summary>
		/// MemberwiseClone gives a shallow copy of every field, which here are numbers, enums,
		/// nullables and strings.
		/// </summary>
		public VehicleStatusInfo Clone()
		{
			return (VehicleStatusInfo)MemberwiseClone();
		}
	}
}
