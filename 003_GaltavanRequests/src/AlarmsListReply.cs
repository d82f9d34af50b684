/*
 * Reply with a list of alarms: after the header comes an int count, then each AlarmObj written by
 * its own Serialize, read back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class AlarmsListReply : GaltavanReply
	{
		public List<AlarmObj> Alarms = new List<AlarmObj>();

		public AlarmsListReply():base(RequestType.AlarmsList, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Alarms.Count);
			for (int i = 0; i < Alarms.Count; i++)
			{
				Alarms[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// A count of zero or less reads no items and leaves Alarms as it was.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				AlarmObj item = new AlarmObj();
				item.Deserialize(br);
				Alarms.Add(item);
			}
		}
	}
}
