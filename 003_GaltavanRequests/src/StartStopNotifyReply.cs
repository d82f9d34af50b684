/*
 * Returns the actual StartStopNotifyState after the base reply's fields. It is written as an int32
 * and cast back on read, so values the enum does not name survive.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class StartStopNotifyReply : GaltavanReply
	{
		public StartStopNotifyState ActualState;

		public StartStopNotifyReply():base(RequestType.StartStopNotify, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write((int)ActualState);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			ActualState = (StartStopNotifyState)br.ReadInt32();
		}
	}
}
