// Stand-in for Google.ProtocolBuffers.CodedInputStream (the protocol buffers runtime, not served):
// the members 017 calls to read a stream of length-prefixed messages. Each message's own bytes are
// handed to protobuf-net by the generated message classes.
using System;
using System.IO;

namespace Google.ProtocolBuffers
{
    public sealed class CodedInputStream
    {
        private readonly Stream input;
        private int position = 0;
        private int currentLimit = int.MaxValue;

        private CodedInputStream(Stream input)
        {
            this.input = input;
        }

        public static CodedInputStream CreateInstance(Stream input)
        {
            return new CodedInputStream(input);
        }

        /// <summary>
        /// Bytes left before the current limit, -1 without a limit.
        /// </summary>
        public int BytesUntilLimit
        {
            get { return currentLimit == int.MaxValue ? -1 : currentLimit - position; }
        }

        public uint ReadRawVarint32()
        {
            uint result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                int b = ReadByte();
                if (shift < 32)
                {
                    result |= (uint)(b & 0x7F) << shift;
                }
                if ((b & 0x80) == 0)
                {
                    return result;
                }
            }
            throw new InvalidDataException("Malformed varint.");
        }

        public byte[] ReadRawBytes(int size)
        {
            if (size < 0 || position + size > currentLimit)
            {
                throw new InvalidDataException("Read past the limit.");
            }
            byte[] bytes = new byte[size];
            int read = 0;
            while (read < size)
            {
                int n = input.Read(bytes, read, size - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            position += size;
            return bytes;
        }

        /// <summary>
        /// Limits reading to the next byteLimit bytes; returns the old limit for PopLimit.
        /// </summary>
        public int PushLimit(int byteLimit)
        {
            if (byteLimit < 0)
            {
                throw new InvalidDataException("Negative size.");
            }
            int oldLimit = currentLimit;
            int newLimit = position + byteLimit;
            if (newLimit > oldLimit)
            {
                throw new InvalidDataException("Truncated message.");
            }
            currentLimit = newLimit;
            return oldLimit;
        }

        public void PopLimit(int oldLimit)
        {
            currentLimit = oldLimit;
        }

        private int ReadByte()
        {
            if (position >= currentLimit)
            {
                throw new InvalidDataException("Read past the limit.");
            }
            int b = input.ReadByte();
            if (b < 0)
            {
                throw new EndOfStreamException();
            }
            position++;
            return b;
        }
    }
}
