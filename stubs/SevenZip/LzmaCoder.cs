// Stand-in for the LZMA SDK's SevenZip.Compression.LZMA.Encoder and Decoder (the SDK's
// Compress/LZMA files are not in 001_Torlafen/src/SevenZip). Only the members that
// Torlafen/Compression/CompressionLZMA.cs and Torlafen/CliSrvComm/NetPacketMngrBase.cs call are
// here; the coding itself is handed on to SharpCompress's LzmaStream, which reads and writes the
// same raw LZMA stream and the same 5 property bytes.
using System;
using System.IO;

using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Encoder
    {
        // LzmaStream always codes with lc=3, lp=0, pb=2, bt4 (the values the callers set), and
        // takes the dictionary size, the number of fast bytes and the end marker.
        private const int sLitContextBits = 3;
        private const int sLitPosBits = 0;
        private const int sPosStateBits = 2;

        private int mDictionarySize = 1 << 22;
        private int mNumFastBytes = 32;
        private bool mEndMarker = false;

        public void SetCoderProperties(CoderPropID[] propIDs, object[] properties)
        {
            for (int i = 0; i < propIDs.Length; i++)
            {
                switch (propIDs[i])
                {
                    case CoderPropID.DictionarySize: mDictionarySize = (int)properties[i]; break;
                    case CoderPropID.NumFastBytes: mNumFastBytes = (int)properties[i]; break;
                    case CoderPropID.EndMarker: mEndMarker = (bool)properties[i]; break;
                }
            }
        }

        public void WriteCoderProperties(Stream outStream)
        {
            outStream.WriteByte((byte)((sPosStateBits * 5 + sLitPosBits) * 9 + sLitContextBits));
            for (int i = 0; i < 4; i++)
                outStream.WriteByte((byte)(mDictionarySize >> (8 * i)));
        }

        public void Code(Stream inStream, Stream outStream, Int64 inSize, Int64 outSize, ICodeProgress progress)
        {
            var lzma = new LzmaStream(new LzmaEncoderProperties(mEndMarker, mDictionarySize, mNumFastBytes), false, outStream);
            inStream.CopyTo(lzma);
            // Finishes the stream; in this mode LzmaStream leaves outStream open.
            lzma.Dispose();
        }
    }

    public class Decoder
    {
        private byte[] mProperties;

        public void SetDecoderProperties(byte[] properties)
        {
            mProperties = (byte[])properties.Clone();
        }

        public void Code(Stream inStream, Stream outStream, Int64 inSize, Int64 outSize, ICodeProgress progress)
        {
            // Nothing to decode; LzmaStream would call the 5 range-coder bytes of an empty
            // stream a data error, where the SDK decoder just reads them.
            if (outSize == 0)
                return;
            // Not disposed: disposing a reading LzmaStream would close inStream, which the caller owns.
            var lzma = new LzmaStream(mProperties, inStream, inSize, outSize);
            lzma.CopyTo(outStream);
        }
    }
}
