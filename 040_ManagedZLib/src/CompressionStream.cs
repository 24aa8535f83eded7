/*
 * Keeps one z_stream in unmanaged memory for the life of the stream and pins the caller's array or
 * the 4096-byte buffer only around each zlib call. Read fills the buffer from the inner stream and
 * inflates it straight into the caller's array. Write deflates the caller's bytes into the buffer
 * and writes each filled part to the inner stream. Flush and Dispose drive the same Deflate loop
 * with sync-flush and finish; Dispose then frees zlib's state and the z_stream and closes the
 * inner stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace ManagedZLib
{
    /// <summary>
    /// A zlib stream (RFC 1950) over another stream, handing the deflate work on to the machine's
    /// zlib (libz.so.1). With CompressionOptions.Decompress it reads and inflates the inner stream;
    /// with any other option it deflates what is written to it at the level the option names
    /// (option - 16; Compress is zlib's default level) and finishes the stream when closed.
    /// CRC is the CRC-32 of the uncompressed data, BytesIn and BytesOut count the bytes zlib has
    /// taken and given, CompressionRatio is uncompressed / compressed bytes.
    /// </summary>
    public class CompressionStream : Stream
    {
        // zlib's z_stream where unsigned long is as wide as a pointer (Linux, macOS).
        [StructLayout(LayoutKind.Sequential)]
        internal unsafe struct ZStream
        {
            public byte* next_in;
            public uint avail_in;
            public UIntPtr total_in;
            public byte* next_out;
            public uint avail_out;
            public UIntPtr total_out;
            public IntPtr msg, state, zalloc, zfree, opaque;
            public int data_type;
            public UIntPtr adler, reserved;
        }

        const string ZLib = "libz.so.1";
        [DllImport(ZLib)] internal static extern IntPtr zlibVersion();
        [DllImport(ZLib)] static extern unsafe int deflateInit_(ZStream* strm, int level, IntPtr version, int size);
        [DllImport(ZLib)] static extern unsafe int deflate(ZStream* strm, int flush);
        [DllImport(ZLib)] static extern unsafe int deflateEnd(ZStream* strm);
        [DllImport(ZLib)] static extern unsafe int inflateInit_(ZStream* strm, IntPtr version, int size);
        [DllImport(ZLib)] static extern unsafe int inflate(ZStream* strm, int flush);
        [DllImport(ZLib)] static extern unsafe int inflateEnd(ZStream* strm);
        [DllImport(ZLib)] static extern unsafe UIntPtr crc32(UIntPtr crc, byte* buf, uint len);

        /// <summary>
        /// Flush modes and return codes, with the values zlib.h defines.
        /// </summary>
        const int Z_NO_FLUSH = 0, Z_SYNC_FLUSH = 2, Z_FINISH = 4, Z_OK = 0, Z_STREAM_END = 1, Z_BUF_ERROR = -5;

        Stream stream;
        bool decompress;
        unsafe ZStream* zs; // zlib keeps a pointer to its z_stream: it lives outside the managed heap
        /// <summary>
        /// This is the input buffer when reading and the output buffer when writing. When reading,
        /// bufferPos up to bufferLen is the part already read from the inner stream that inflate
        /// has not yet taken.
        /// </summary>
        byte[] buffer = new byte[4096];
        int bufferPos, bufferLen;
        /// <summary>
        /// Set once inflate reports Z_STREAM_END. From then on Read returns 0 without touching the
        /// inner stream, and any bytes after the zlib stream stay unread in the buffer.
        /// </summary>
        bool ended;
        /// <summary>
        /// Running CRC-32 of the uncompressed bytes, starting at 0, the start value zlib's crc32
        /// expects.
        /// </summary>
        uint crc;
        ulong bytesIn, bytesOut;

        public unsafe CompressionStream(Stream stream, CompressionOptions options)
        {
            this.stream = stream;
            decompress = options == CompressionOptions.Decompress;
            // AllocHGlobal memory is not initialised, so the struct is zeroed next. zalloc, zfree
            // and opaque must be null for zlib to use its own allocator.
            zs = (ZStream*)Marshal.AllocHGlobal(sizeof(ZStream));
            *zs = new ZStream();
            // Example: an option with the value 22 gives level 6. Any value outside 16 to 25 gives
            // -1, which is zlib's default level.
            int level = (int)options - 16;
            // zlibVersion and sizeof(ZStream) let zlib check that the library and this struct
            // layout agree; if they differ, zlib returns an error code and the throw below
            // follows.
            int rc = decompress ? inflateInit_(zs, zlibVersion(), sizeof(ZStream))
                : deflateInit_(zs, level >= 0 && level <= 9 ? level : -1, zlibVersion(), sizeof(ZStream));
            if (rc != Z_OK)
            {
                // The memory is freed here because a constructor that throws never returns an
                // object that could be disposed.
                Marshal.FreeHGlobal((IntPtr)zs);
                zs = null;
                throw new IOException("zlib init failed: " + rc);
            }
        }

        public uint CRC { get { return crc; } }
        public ulong BytesIn { get { return bytesIn; } }
        public ulong BytesOut { get { return bytesOut; } }

        public double CompressionRatio
        {
            get
            {
                // Example: reading 1,000 compressed bytes that inflate to 4,000 gives 4,000 /
                // 1,000 = 4. Before any zlib call the ratio is 0.
                double plain = decompress ? BytesOut : BytesIn, packed = decompress ? BytesIn : BytesOut;
                return packed == 0 ? 0 : plain / packed;
            }
        }

        public override bool CanRead { get { return decompress && stream != null; } }
        public override bool CanWrite { get { return !decompress && stream != null; } }
        public override bool CanSeek { get { return false; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        public override unsafe int Read(byte[] array, int offset, int count)
        {
            if (!CanRead) throw new NotSupportedException();
            int produced = 0;
            // Both arrays are pinned only inside this block. next_in and next_out are set again
            // before every inflate call, so pointers left over from an earlier call are never
            // used.
            fixed (byte* input = buffer, output = array)
            {
                // Loops until inflate yields at least one byte, because input such as a header can
                // be consumed without any output, and returning 0 would tell callers the stream
                // had ended.
                while (produced == 0 && count > 0 && !ended)
                {
                    if (bufferPos == bufferLen)
                    {
                        bufferPos = 0;
                        bufferLen = stream.Read(buffer, 0, buffer.Length);
                        // The inner stream ending before Z_STREAM_END means the zlib stream is
                        // truncated.
                        if (bufferLen == 0) throw new EndOfStreamException("zlib stream ends early");
                    }
                    zs->next_in = input + bufferPos;
                    zs->avail_in = (uint)(bufferLen - bufferPos);
                    zs->next_out = output + offset;
                    zs->avail_out = (uint)count;
                    int rc = inflate(zs, Z_NO_FLUSH);
                    // Z_BUF_ERROR only means no progress was possible with the current input and
                    // output; the loop then reads more input.
                    if (rc != Z_OK && rc != Z_STREAM_END && rc != Z_BUF_ERROR) throw new IOException("zlib inflate failed: " + rc);
                    ended = rc == Z_STREAM_END;
                    bytesIn = (ulong)zs->total_in;
                    bytesOut = (ulong)zs->total_out;
                    // Example: bufferLen 4096 with 100 bytes still unused gives bufferPos 3996, so
                    // the next call starts there.
                    bufferPos = bufferLen - (int)zs->avail_in;
                    produced = count - (int)zs->avail_out;
                }
                // The CRC covers only the bytes handed to the caller, so it matches the data
                // returned.
                if (produced > 0) crc = (uint)crc32((UIntPtr)crc, output + offset, (uint)produced);
            }
            return produced;
        }

        public override unsafe void Write(byte[] array, int offset, int count)
        {
            if (!CanWrite) throw new NotSupportedException();
            fixed (byte* input = array)
            {
                // The CRC is taken over the caller's bytes before deflating, so a Read of the same
                // data gives the same CRC.
                if (count > 0) crc = (uint)crc32((UIntPtr)crc, input + offset, (uint)count);
                zs->next_in = input + offset;
                zs->avail_in = (uint)count;
                // Deflate returns only after zlib leaves some output room unused, which means it
                // has taken all of avail_in, so the pinned array is no longer needed after this
                // call.
                Deflate(Z_NO_FLUSH);
            }
        }

        unsafe void Deflate(int flush)
        {
            int rc;
            fixed (byte* output = buffer)
            {
                // The loop repeats while zlib fills the whole buffer, since more output may be
                // waiting. When finishing, it also repeats until Z_STREAM_END, which comes once
                // the trailer has been written.
                do
                {
                    zs->next_out = output;
                    zs->avail_out = (uint)buffer.Length;
                    rc = deflate(zs, flush);
                    if (rc != Z_OK && rc != Z_STREAM_END && rc != Z_BUF_ERROR) throw new IOException("zlib deflate failed: " + rc);
                    bytesIn = (ulong)zs->total_in;
                    bytesOut = (ulong)zs->total_out;
                    // Writes only the part zlib produced, buffer.Length minus avail_out bytes,
                    // which may be 0.
                    stream.Write(buffer, 0, buffer.Length - (int)zs->avail_out);
                } while (zs->avail_out == 0 || (flush == Z_FINISH && rc != Z_STREAM_END));
            }
        }

        public override unsafe void Flush()
        {
            // Z_SYNC_FLUSH pushes all pending output to the inner stream and ends on a byte
            // boundary, so a reader can inflate everything written so far; each call adds a few
            // bytes to the output.
            if (CanWrite) Deflate(Z_SYNC_FLUSH);
            if (stream != null) stream.Flush();
        }

        protected override unsafe void Dispose(bool disposing)
        {
            try
            {
                // Writes the final blocks and the trailer. If this throws, the finally block still
                // frees zlib's state and closes the inner stream.
                if (zs != null && stream != null && !decompress) Deflate(Z_FINISH);
            }
            finally
            {
                if (zs != null)
                {
                    if (decompress) inflateEnd(zs); else deflateEnd(zs);
                    Marshal.FreeHGlobal((IntPtr)zs);
                    zs = null;
                }
                if (disposing && stream != null) stream.Close();
                // With stream set to null, CanRead and CanWrite report false after Dispose, and a
                // second Dispose does nothing more than the base Dispose.
                stream = null;
                base.Dispose(disposing);
            }
        }
    }
}
