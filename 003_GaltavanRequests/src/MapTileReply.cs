/*
 * Returns a list of map tiles after the shared header, written as an int count followed by each
 * tile's own serialization. Clone deep copies the tiles through MapTile.Clone. Deserialize appends
 * to Tiles, so it expects a newly constructed reply whose list is still empty.
 */
using System;
using System.IO;
using System.Collections.Generic;

using DataObjects;

namespace Galtavan.Requests
{
	public class MapTileReply : GaltavanReply
	{
		public List<MapTile>	Tiles = new List<MapTile>();

		public MapTileReply():base(RequestType.MapTile, ResultCodes.Ok)
		{
		}

		public MapTileReply(ResultCodes code):base(RequestType.MapTile, code)
		{
		}

		public MapTileReply Clone()
		{
			MapTileReply rep=new MapTileReply(this.ResultCode);
			for (int i =0; i<Tiles.Count;i++)
			{
				rep.Tiles.Add(Tiles[i].Clone());
			}
			return rep;
		}

		public override void Serialize(System.IO.BinaryWriter bw)
		{
			base.Serialize (bw);

			bw.Write(Tiles.Count);
			for(int i=0; i<Tiles.Count; i++)
			{
				Tiles[i].Serialize(bw);
			}
		}

		public override void Deserialize(System.IO.BinaryReader br)
		{
			base.Deserialize (br);

			int count = br.ReadInt32();
			for(int i=0; i<count; i++)
			{
				MapTile l = new MapTile();
				l.Deserialize(br);
				Tiles.Add(l);
			}
		}
	}
}
