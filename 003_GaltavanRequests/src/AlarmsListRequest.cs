/*
 * Request carrying a list type and a time value after the base header.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// TimeFrom is in milliseconds since 2000-01-01 (Tools.ToMyCarTimeLong).
	/// </summary>
	public class AlarmsListRequest : GaltavanRequest
	{
		public AlarmUserType ListType;
		public long TimeFrom;

		public AlarmsListRequest():base(RequestType.AlarmsList)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			// ListType goes out as its int value. With the 12-byte header, 4 bytes here and 8 for
			// TimeFrom, the request is 24 bytes.
			bw.Write((int)ListType);
			bw.Write(TimeFrom);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ListType = (AlarmUserType)br.ReadInt32();
			TimeFrom = br.ReadInt64();
		}
	}
}
