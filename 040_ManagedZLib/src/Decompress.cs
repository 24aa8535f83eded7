/*
 * Reads decompressed data through BinaryReader's typed read methods by wrapping the input in a
 * CompressionStream opened with CompressionOptions.Decompress; the CRC, byte-count and ratio
 * properties pass straight through to that wrapper.
 */
using System.IO;

namespace ManagedZLib
{
    public class Decompress : BinaryReader
    {
        CompressionStream pStream;

        public Decompress(Stream input) : base(new CompressionStream(input, CompressionOptions.Decompress))
        {
            // BaseStream is typed only as Stream, so this cast keeps a typed reference that the
            // counter properties below read from.
            pStream = (CompressionStream)BaseStream;
        }

        public uint CRC
        {
            get
            {
                return pStream.CRC;
            }
        }

        public ulong BytesIn
        {
            get
            {
                return pStream.BytesIn;
            }
        }

        public ulong BytesOut
        {
            get
            {
                return pStream.BytesOut;
            }
        }

        public double CompressionRatio
        {
            get
            {
                return pStream.CompressionRatio;
            }
        }
    }
}
