/*
 * Request naming alarm IdAlarm and the list ListType. Both are written as Int32 after the base
 * fields, and ListType is cast back to its enum on reading.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AlarmReadedRequest : GaltavanRequest
	{
		public int IdAlarm;
		public AlarmUserType ListType;

		public AlarmReadedRequest():base(RequestType.AlarmReaded)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(IdAlarm);
			bw.Write((int)ListType);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			IdAlarm = br.ReadInt32();
			ListType = (AlarmUserType)br.ReadInt32();
		}
	}
}
