/*
 * Compresses and decompresses byte arrays with the 7-Zip SDK LZMA coder, using the .lzma layout:
 * five property bytes, an eight-byte little-endian uncompressed size, then the compressed stream.
 * One instance reuses its two memory streams and coder objects across calls, so it cannot serve
 * overlapping calls. The size header written by Compress is what lets Decompress know where to
 * stop without an end marker.
 */
using System;
using System.IO;

using SevenZip;
using SevenZip.Compression.LZMA;

namespace Torlafen.Compression
{
    public class CompressionLZMA
    {
        private static CoderPropID[] sPropIDs =
        {
            CoderPropID.DictionarySize,
            CoderPropID.PosStateBits,
            CoderPropID.LitContextBits,
            CoderPropID.LitPosBits,
            CoderPropID.Algorithm,
            CoderPropID.NumFastBytes,
            CoderPropID.MatchFinder,
            CoderPropID.EndMarker
        };

        /// <summary>
        /// An 8 MiB dictionary: 1 &lt;&lt; 23 = 8,388,608 bytes.
        /// </summary>
        private const int sDictionary = 1 << 23;
        private const int sPosStateBits = 2;
        private const int sLitContextBitsA = 3;
        private const int sLitContextBitsB = 0;
        private const int sLitPosBitsA = 0;
        private const int sLitPosBitsB = 2;
        private const int sAlgorithm = 2;
        private const int sNumFastBytes = 128;
        private const string sMatchFinder = "bt4";
        private const bool sEos = false;

        /// <summary>
        /// These values pair with sPropIDs by position, so both arrays must change together.
        /// </summary>
        private static object[] sProperties =
        {
            sDictionary,
            sPosStateBits,
            sLitContextBitsA,
            sLitPosBitsA,
            sAlgorithm,
            sNumFastBytes,
            sMatchFinder,
            sEos
        };

        private MemoryStream mCompressIn;
        private MemoryStream mCompressOut;
        private Encoder mEncoder;
        private Decoder mDecoder;

        public CompressionLZMA()
        {
            mCompressIn = new MemoryStream();
            mCompressOut = new MemoryStream();
            mEncoder = new Encoder();
            mDecoder = new Decoder();
        }

        public byte[] Compress( byte[] buff )
        {
            // The reused stream is cleared and refilled, then rewound so the encoder reads from
            // the start.
            mCompressIn.SetLength( 0 );
            mCompressIn.Write( buff, 0, buff.Length );
            mCompressIn.Position = 0;

            mCompressOut.SetLength( 0 );

            mEncoder.SetCoderProperties( sPropIDs, sProperties );
            // Writes the five property bytes that Decompress reads back first.
            mEncoder.WriteCoderProperties( mCompressOut );
            long fileSize = mCompressIn.Length;
            // The size is written little-endian; e.g. 300 bytes gives 2C 01 followed by six zero
            // bytes.
            for (int i = 0; i < 8; i++)
                mCompressOut.WriteByte( (Byte)(fileSize >> (8 * i)) );
            // Sizes of -1 let the encoder read until the input stream ends.
            mEncoder.Code( mCompressIn, mCompressOut, -1, -1, null );
            var compressed = mCompressOut.ToArray();

            FentaTo.Log.Logs.Log( FentaTo.Log.Logs.LogLevel.Debug, "Copression data from {0} to {1}", fileSize, compressed.Length );

            return compressed;
        }

        public byte[] Decompress( byte[] buff )
        {
            mCompressIn.SetLength( 0 );
            mCompressIn.Position = 0;
            mCompressIn.Write( buff, 0, buff.Length );
            mCompressIn.Seek( 0, SeekOrigin.Begin );

            byte[] properties = new byte[5];
            // Input shorter than five bytes is rejected before any decoding.
            if (mCompressIn.Read( properties, 0, 5 ) != 5)
                throw (new Exception( "input .lzma is too short" ));
            long outSize = 0;
            for (int i = 0; i < 8; i++)
            {
                int v = mCompressIn.ReadByte();
                if (v < 0)
                    throw (new Exception( "Can't Read 1" ));
                // Rebuilds the size written by Compress; a header cut short throws.
                outSize |= ((long)(byte)v) << (8 * i);
            }

            mDecoder.SetDecoderProperties( properties );

            // Everything after the 13-byte header is compressed data.
            long compressedSize = mCompressIn.Length - mCompressIn.Position;

            FentaTo.Log.Logs.Log( FentaTo.Log.Logs.LogLevel.Debug, "Decopression data from {0} to {1}", compressedSize, outSize );

            mCompressOut.SetLength( 0 );
            mDecoder.Code( mCompressIn, mCompressOut, compressedSize, outSize, null );

            // ToArray returns a separate array, so the reused output stream can be cleared on the
            // next call.
            return mCompressOut.ToArray();
        }
    }
}
