using System;
using System.Linq;
using System.Text;
using Torlafen.Compression;
using Xunit;

namespace Torlafen.Tests
{
    public class CompressionTests
    {
        [Fact]
        public void CompressionLZMA_CompressesAndDecompressesBufferBack()
        {
            var rnd = new Random(7);
            var sb = new StringBuilder();
            for (int i = 0; i < 5000; i++)
                sb.AppendFormat("frame {0};speed={1};fuel={2}\n", i, rnd.Next(0, 140), rnd.Next(0, 400));
            byte[] data = Encoding.ASCII.GetBytes(sb.ToString());

            var lzma = new CompressionLZMA();
            byte[] packed = lzma.Compress(data);

            // .lzma layout: 5 property bytes (lc=3, lp=0, pb=2, dictionary 8 MB), 8-byte length.
            Assert.Equal(new byte[] { 0x5D, 0x00, 0x00, 0x80, 0x00 }, packed.Take(5).ToArray());
            Assert.Equal((long)data.Length, BitConverter.ToInt64(packed, 5));
            Assert.True(packed.Length < data.Length / 2);

            // The same instance reuses its buffers for the way back.
            Assert.Equal(data, lzma.Decompress(packed));
            Assert.Equal(new byte[0], lzma.Decompress(lzma.Compress(new byte[0])));
        }

        [Fact]
        public void CompressionLZMA_Decompress_TooShortHeaderThrows()
        {
            var lzma = new CompressionLZMA();
            Assert.Throws<Exception>(() => lzma.Decompress(new byte[] { 0x5D, 0, 0 }));
            Assert.Throws<Exception>(() => lzma.Decompress(new byte[] { 0x5D, 0, 0, 0x80, 0, 1, 2 }));
        }
    }
}
