/*
 * Round-trips data through the managed zlib pair: CompressionStream writes a zlib stream into
 * memory and keeps a CRC and byte counts, and Decompress reads it back and keeps matching counts.
 * Pack takes the bytes only after disposing the packer and hands the packer out, so that its
 * counters can still be read.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using ManagedZLib;
using Xunit;

namespace MarketManager.Tests.ZLib
{
    public class CompressionStreamTests
    {
        /// <summary>
        /// The packer is returned through out so a test can read its CRC and counts after disposal.
        /// </summary>
        static byte[] Pack(byte[] data, CompressionOptions options, out CompressionStream packer)
        {
            MemoryStream packed = new MemoryStream();
            using (packer = new CompressionStream(packed, options))
                packer.Write(data, 0, data.Length);
            return packed.ToArray();
        }

        [Fact]
        public void DecompressReadsBackWhatWasCompressedWithCrcAndCounts()
        {
            byte[] data = Encoding.ASCII.GetBytes("123456789");
            CompressionStream packer;
            byte[] packed = Pack(data, CompressionOptions.CompressLevelNine, out packer);

            // zlib header of level 9: 0x78 0xDA; CRC-32 of "123456789" is the check value 0xCBF43926
            Assert.Equal(new byte[] { 0x78, 0xDA }, new[] { packed[0], packed[1] });
            Assert.Equal(0xCBF43926u, packer.CRC);
            Assert.Equal(9ul, packer.BytesIn);
            // BytesOut equals the whole packed length, header and trailer included.
            Assert.Equal((ulong)packed.Length, packer.BytesOut);

            using (Decompress reader = new Decompress(new MemoryStream(packed)))
            {
                Assert.Equal(data, reader.ReadBytes(100));
                Assert.Equal(0xCBF43926u, reader.CRC);
                Assert.Equal((ulong)packed.Length, reader.BytesIn);
                Assert.Equal(9ul, reader.BytesOut);
                // The ratio is plain bytes over packed bytes: 9 divided by the packed length.
                Assert.Equal(9.0 / packed.Length, reader.CompressionRatio, 9);
            }
        }

        [Fact]
        public void LongDataCrossesBuffersAndIsPlainZlib()
        {
            // 100000 bytes, several 4 KB buffers each way; a deflate body any inflater reads
            byte[] data = new byte[100000];
            // Where i / 1000 % 3 is 0, a block of 1000 bytes is all zeros; the other blocks repeat
            // every 251 bytes, so the data compresses well.
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(i % 251 * (i / 1000 % 3));
            CompressionStream packer;
            byte[] packed = Pack(data, CompressionOptions.Compress, out packer);
            // The zlib header of the default level.
            Assert.Equal(new byte[] { 0x78, 0x9C }, new[] { packed[0], packed[1] });

            MemoryStream plain = new MemoryStream();
            // Skipping the two header bytes and the four-byte Adler-32 trailer leaves the raw
            // deflate body that DeflateStream reads.
            using (DeflateStream inflater = new DeflateStream(new MemoryStream(packed, 2, packed.Length - 6), CompressionMode.Decompress))
                inflater.CopyTo(plain);
            Assert.Equal(data, plain.ToArray());

            using (Decompress reader = new Decompress(new MemoryStream(packed)))
            {
                Assert.Equal(data, reader.ReadBytes(200000));
                Assert.Equal(packer.CRC, reader.CRC);
                Assert.Equal(100000ul, reader.BytesOut);
                // A ratio above 4 means the 100000 bytes were packed into fewer than 25000.
                Assert.True(reader.CompressionRatio > 4);
            }
        }
    }
}
