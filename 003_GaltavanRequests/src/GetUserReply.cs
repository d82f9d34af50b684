/*
 * Reply whose body is one User object, which writes and reads its own fields.
 */
using System;
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class GetUserReply : GaltavanReply
	{
		/// <summary>
		/// Created up front so Deserialize fills an existing instance.
		/// </summary>
		public User User = new User();

		public GetUserReply():base(RequestType.GetUser, ResultCodes.Ok)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			User.Serialize(bw);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			User.Deserialize(br);
		}
	}
}
