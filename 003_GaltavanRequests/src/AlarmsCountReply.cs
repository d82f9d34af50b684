using System;
using System.IO;

namespace Galtavan.Requests
{
	/// <summary>
	/// Unread alarms of each list: Alarms for the alerts list, AreaAlarms for the area list and
	/// Notifications for the notice list.
	/// </summary>
	public class AlarmsCountReply : GaltavanReply
	{
		public int Alarms;
		public int AreaAlarms;
		public int Notifications;

		public AlarmsCountReply():base(RequestType.AlarmsCount, ResultCodes.Ok)
		{
		}

		public AlarmsCountReply Clone()
		{
			return new AlarmsCountReply()
			{
				Alarms = this.Alarms,
				AreaAlarms = this.AreaAlarms,
				Notifications = this.Notifications,
				Type = this.Type,
				ResultCode = this.ResultCode
			};
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Alarms);
			bw.Write(AreaAlarms);
			bw.Write(Notifications);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Alarms = br.ReadInt32();
			AreaAlarms = br.ReadInt32();
			Notifications = br.ReadInt32();
		}
	}
}
