/*
 * Sends a one-byte rating and a review text. The text is written length-prefixed by BinaryWriter,
 * which ReadString reads back.
 */
using System;
using System.IO;

namespace Galtavan.Requests
{
	public class UserRatingRequest : GaltavanRequest
	{
		public byte Rating;
		/// <summary>
		/// Defaults to "" because BinaryWriter.Write(string) throws on null.
		/// </summary>
		public string Review = "";

		public UserRatingRequest():base(RequestType.UserRating)
		{
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);
			bw.Write(Rating);
			bw.Write(Review);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);
			Rating = br.ReadByte();
			Review = br.ReadString();
		}
	}
}
