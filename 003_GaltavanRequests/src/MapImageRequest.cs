/*
 * Requests a rendered map image for a point, zoom and pixel size. Longitude is written before
 * Latitude here, the reverse of CalculateMapRequest, and Deserialize must mirror that order. Width
 * and Height go out as 2-byte shorts.
 */
using System.IO;

using DataObjects;

namespace Galtavan.Requests
{
	public class MapImageRequest : GaltavanRequest
	{
		/// <summary>
		/// Upper bounds for Width and Height; nothing in this class checks values against them.
		/// </summary>
		public const int MaxWith  = 1920;
		public const int MaxHeight= 1080;

		public int  Longitude;
		public int	Latitude;
		public byte Zoom;
		public short Width;
		public short Height;

		public MapImageRequest():base(RequestType.MapImage)
		{
		}

		public MapImageRequest Clone()
		{
			MapImageRequest rep=new MapImageRequest();
			rep.SessionID= SessionID;
			rep.Longitude = Longitude;
			rep.Latitude=Latitude;
			rep.Zoom = Zoom;	
			rep.Width = Width;
			rep.Height = Height;
			return rep;
		}		

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Longitude);
			bw.Write(Latitude);
			bw.Write(Zoom);
			bw.Write(Width);
			bw.Write(Height);
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			Longitude=br.ReadInt32();
			Latitude = br.ReadInt32();
			Zoom = br.ReadByte();
			Width = br.ReadInt16();
			Height = br.ReadInt16();
		}
	}
}
