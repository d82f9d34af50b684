/*
 * Holds one map tile image with its grid position and zoom, plus a stored check value that CheckSC
 * compares against Tools.CalcSC of the image.
 */
using System;
using Torlafen;
using System.IO;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class MapTile : ISerialize
    {
        public int      XPos;
        public int      YPos;
        public byte     Zoom = 1;
        public byte[]   Image;
        public int      ImageSC;

        public MapTile()
        { }

        public MapTile Clone()
        {
            MapTile mt = new MapTile();

            mt.XPos       = XPos;
            mt.YPos       = YPos;
            mt.Zoom       = Zoom;
            mt.ImageSC    = ImageSC;
            // The byte array is copied, so the clone never shares Image with the source.
            if (Image != null)
            {
                mt.Image = new byte[Image.Length];
                Array.Copy(Image, mt.Image, Image.Length);
            }

            return mt;
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(XPos);
            bw.Write(YPos);
            bw.Write(Zoom);
            bw.Write(ImageSC);

            // A null Image is written as length 0 with no bytes. On read, length 0 leaves Image
            // untouched, so an empty array comes back as null on a fresh tile.
            if (Image != null)
            {
                bw.Write(Image.Length);
                bw.Write(Image);
            }
            else bw.Write(0);
        }

        public void Deserialize(BinaryReader br)
        {
            XPos    = br.ReadInt32();
            YPos    = br.ReadInt32();
            Zoom    = br.ReadByte();
            ImageSC = br.ReadInt32();
            int ln  = br.ReadInt32();
            if (ln > 0)
            {
                Image = br.ReadBytes(ln);
            }
        }

        public bool CheckSC()
        {
            return Tools.CalcSC(Image) == ImageSC;
        }
    }
}
