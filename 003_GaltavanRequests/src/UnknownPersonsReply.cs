using System;
using System.Collections.Generic;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// RFID cards read since the asked time that belong to no person, each with the time it was
	/// read (seconds since 2000-01-01). Written as a count, then RFID and time for each card.
	/// </summary>
	public class UnknownPersonsReply : GaltavanReply
	{
		public List<long> RFIDs = new List<long>();
		public List<int> Times = new List<int>();

		public UnknownPersonsReply():base(RequestType.UnknownPersons, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(RFIDs.Count);
			for (int i = 0; i < RFIDs.Count; i++)
			{
				bw.Write(RFIDs[i]);
				bw.Write(Times[i]);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				RFIDs.Add(br.ReadInt64());
				Times.Add(br.ReadInt32());
			}
		}
	}
}
