/*
 * Reply listing an alarm's parameters. After the base reply fields it writes an Int32 count, then
 * each AlarmParam in list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	/// <summary>
	/// The parameter values recorded with the alarm.
	/// </summary>
	public class AlarmParamsReply : GaltavanReply
	{
		public List<AlarmParam> Params = new List<AlarmParam>();

		public AlarmParamsReply():base(RequestType.AlarmParams, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Params.Count);
			for (int i = 0; i < Params.Count; i++)
			{
				Params[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			// Deserialize appends to Params, so a reused reply keeps its earlier items. A count of
			// zero or less reads nothing more.
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				AlarmParam item = new AlarmParam();
				item.Deserialize(br);
				Params.Add(item);
			}
		}
	}
}
