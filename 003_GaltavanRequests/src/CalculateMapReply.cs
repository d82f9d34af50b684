/*
 * Carries the answer to a map calculation: four integers for tile numbers and tile positions in X
 * and Y, written after the shared reply header. Serialize and Deserialize must keep the same
 * TileXNo, TileYNo, TileXPos, TileYPos order, because the stream has no field tags.
 */
using System.IO;

namespace Galtavan.Requests
{
	public class CalculateMapReply : GaltavanReply
	{
		public int TileXNo;	
		public int TileYNo;	
		public int TileXPos;	
		public int TileYPos;	

		public CalculateMapReply():base(RequestType.CalculateMap, ResultCodes.Ok)
		{
		}

		public CalculateMapReply(ResultCodes code):base(RequestType.CalculateMap, code)
		{
		}

		public CalculateMapReply Clone()
		{
			// The code constructor keeps ResultCode in the copy, and that constructor sets Type to
			// CalculateMap.
			return new CalculateMapReply(this.ResultCode)
			{
				TileXNo = this.TileXNo,
				TileXPos = this.TileXPos,
				TileYNo = this.TileYNo,
				TileYPos = this.TileYPos
			};		
		}	

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(TileXNo);
			bw.Write(TileYNo);
			bw.Write(TileXPos);
			bw.Write(TileYPos);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			TileXNo = br.ReadInt32();
			TileYNo = br.ReadInt32();
			TileXPos = br.ReadInt32();
			TileYPos = br.ReadInt32();
		}
	}
}
