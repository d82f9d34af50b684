/*
 * Returns a rendered map image as raw bytes together with MapSC. CheckSC compares MapSC with the
 * value Tools.CalcSC computes from the bytes. The stream holds MapSC, an int length, then the
 * bytes.
 */
using System;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
	public class MapImageReply : GaltavanReply
	{
		public byte[] Map;
		public int MapSC;

		public MapImageReply():base(RequestType.MapImage, ResultCodes.Ok)
		{
		}

		public MapImageReply(ResultCodes code):base(RequestType.MapImage, code)
		{
		}

		public MapImageReply Clone()
		{
			MapImageReply rep=new MapImageReply(this.ResultCode);
			rep.MapSC = this.MapSC;
			if(this.Map != null)
			{
				// Clone gives the copy its own array, so changing one image does not change the
				// other.
				rep.Map = new byte[this.Map.Length];
				System.Array.Copy(this.Map, rep.Map, this.Map.Length);
			}
			return rep;
		}		

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(MapSC);
			// A null image is written as length 0, and Deserialize leaves Map untouched for 0. On
			// a new reply, null and an empty array therefore both arrive as null.
			if(Map != null)
			{
				bw.Write(Map.Length);
				bw.Write(Map);
			}
			else
			{
				bw.Write((int)0);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			MapSC = br.ReadInt32();
			int lenMap =  br.ReadInt32();
			if(lenMap>0)
			{
				Map = br.ReadBytes(lenMap);
			}
		}

		public bool CheckSC()
		{
			return Tools.CalcSC(Map) == this.MapSC;
		}
	}
}
