/*
 * Describes one vehicle stop with its time span, client, address and coordinates, and supports
 * copying and a binary round trip through ISerialize.
 */
using System.IO;

using Torlafen.DataTypes;

namespace DataObjects
{
    public class StopPlace : ISerialize
	{
		public int IdVehicle;
		public int StartTime;
		public int StopTime;
		public int IdClient;
		public string AddressStart = "";
		/// <summary>
		/// 361 is outside any valid latitude or longitude and marks coordinates that are not yet
		/// set.
		/// </summary>
		public double LatitudeStart = 361;
		public double LongitudeStart = 361;

		public StopPlace Clone()
		{
			StopPlace sp = new StopPlace
			{
				IdVehicle = this.IdVehicle,
				StartTime = this.StartTime,
				StopTime = this.StopTime,
				IdClient = this.IdClient,
				AddressStart = this.AddressStart,
				LatitudeStart = this.LatitudeStart,
				LongitudeStart = this.LongitudeStart,
			};

			return sp;
		}

		#region ISerialize Members

		/// <summary>
		/// This field sequence is the wire format, and Deserialize must read the same sequence; a
		/// null AddressStart would make BinaryWriter throw.
		/// </summary>
		public void Serialize(BinaryWriter bw)
		{
			bw.Write(this.IdVehicle);
			bw.Write(this.StartTime);
			bw.Write(this.StopTime);
			bw.Write(this.IdClient);
			bw.Write(this.AddressStart);
			bw.Write(this.LatitudeStart);
			bw.Write(this.LongitudeStart);
		}

		public void Deserialize(BinaryReader br)
		{
			this.IdVehicle = br.ReadInt32();
			this.StartTime = br.ReadInt32();
			this.StopTime = br.ReadInt32();
			this.IdClient = br.ReadInt32();
			this.AddressStart = br.ReadString();
			this.LatitudeStart = br.ReadDouble();
			this.LongitudeStart = br.ReadDouble();
		}

		#endregion
	}

}
