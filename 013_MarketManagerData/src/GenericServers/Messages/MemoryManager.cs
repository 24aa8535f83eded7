/*
 * Wraps one growable MemoryStream with a UTF-8 BinaryWriter and a UTF-8 BinaryReader that share
 * its single position, for writing and reading the tagged binary field format. Writes and reads
 * move the same cursor, so after writing a caller must call Reset or Initialize before reading, as
 * BinaryMessageList does. Typed writes emit a one-byte FieldType, an optional four-byte field id
 * and then the value. The read methods return only raw values and leave tag and id handling to the
 * caller.
 */
using System;
using System.Text;
using System.IO;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages
{
    class MemoryManager : IDisposable
    {
        /// <summary>
        /// Both the reader and the writer wrap this stream, so they always share the same position.
        /// </summary>
        private MemoryStream memoryStream;
        /// <summary>
        /// Holds one saved position; a second SaveMemoryPosition call overwrites the first.
        /// </summary>
        private long saveMemoryPosition;
        private BinaryWriter binaryWriter;
        private BinaryReader binaryReader;

        /// <summary>
        /// Generic serializer/deserializer
        /// </summary>
        public MemoryManager()
        {
            this.memoryStream = new MemoryStream(512);
            this.binaryWriter = new BinaryWriter(memoryStream, Encoding.UTF8);
            this.binaryReader = new BinaryReader(memoryStream, Encoding.UTF8);
        }

        /// <summary>
        /// Returns the current memory position
        /// </summary>
        public uint MemoryPosition
        {
            get
            {
                return (uint)this.memoryStream.Position;
            }
        }

        public void SaveMemoryPosition()
        {
            this.saveMemoryPosition = this.memoryStream.Position;
        }

        /// <summary>
        /// Returns to the last saved position. Before any save, the field is 0, so the cursor goes
        /// to the start.
        /// </summary>
        public void RestoreMemoryPostion()
        {
            this.memoryStream.Position = this.saveMemoryPosition;
        }

        /// <summary>
        /// Has the same effect as Reset: it rewinds to the start without clearing data or changing
        /// Length.
        /// </summary>
        public void Initialize()
        {
            this.memoryStream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Returns true on success. Every failure is rethrown as an ApplicationException with a
        /// message for its cause, so the method never returns false.
        /// </summary>
        public bool Seek(int postionFromBegin)
        {
            bool result = false;

            try
            {
                this.memoryStream.Seek(postionFromBegin, SeekOrigin.Begin);
                result = true;
            }
            catch (IOException)
            {
                throw new ApplicationException("MemoryManager: Seek request before the beginning of memory");
            }
            catch (ArgumentOutOfRangeException)
            {
                throw new ApplicationException("MemoryManager: Seek request exceeds max value");
            }
            catch (ObjectDisposedException)
            {
                throw new ApplicationException("MemoryManager: Seek request for disposed memory manager");
            }

            return result;
        }

        public void Reset()
        {
            this.memoryStream.Seek(0, SeekOrigin.Begin);
        }

        /// <summary>
        /// Writes at the current position, overwriting or extending the stream, and does not rewind
        /// first.
        /// </summary>
        public void WriteByteArray(byte[] data)
        {
            binaryWriter.Write(data, 0, data.Length);
        }

        public void WriteByte(byte data)
        {
            binaryWriter.Write(data);
        }

        public void WriteUInt32(UInt32 data)
        {
            binaryWriter.Write(data);
        }

        /// <summary>
        /// Layout is the FieldType byte, then the uint field id only when writeFieldID is true,
        /// then the 8-byte double. A reader has to know which of the two forms was written.
        /// </summary>
        public void WriteDouble(ref FieldType fieldType, ref uint fieldID, ref double value, bool writeFieldID)
        {
            this.binaryWriter.Write((byte)fieldType);
            if (writeFieldID)
            {
                this.binaryWriter.Write(fieldID);
            }
            this.binaryWriter.Write(value);
        }

        public void WriteInt32(ref FieldType fieldType, ref uint fieldID, ref int value, bool writeFieldID)
        {
            this.binaryWriter.Write((byte)fieldType);
            if (writeFieldID)
            {
                this.binaryWriter.Write(fieldID);
            }
            this.binaryWriter.Write(value);
        }

        public void WriteDateTime(ref FieldType fieldType, ref uint fieldID, ref DateTime value, bool writeFieldID)
        {
            // Dates travel as their Ticks in an Int64 through WriteLong, with whatever fieldType
            // the caller passes. DateTimeKind is lost, and ReadDateTime rebuilds the date with new
            // DateTime(ticks).
            long ticksValue = value.Ticks;
            this.WriteLong(ref fieldType, ref fieldID, ref ticksValue, writeFieldID);
        }

        public void WriteLong(ref FieldType fieldType, ref uint fieldID, ref long value, bool writeFieldID)
        {
            this.binaryWriter.Write((byte)fieldType);
            if (writeFieldID)
            {
                this.binaryWriter.Write(fieldID);
            }
            this.binaryWriter.Write(value);
        }

        public void WriteString(ref FieldType fieldType, ref uint fieldID, ref string value, bool writeFieldID)
        {
            this.binaryWriter.Write((byte)fieldType);
            if (writeFieldID)
            {
                this.binaryWriter.Write(fieldID);
            }
            // The prefix is the UTF-16 char count, not the byte count, so under UTF-8 non-ASCII
            // text writes more bytes than the prefix. For example, "ü" gives prefix 1 and 2 bytes.
            // A null value throws here.
            this.binaryWriter.Write((UInt32)value.Length);
            this.binaryWriter.Write(value.ToCharArray());
        }

        public byte ReadByte()
        {
            return this.binaryReader.ReadByte();
        }

        public UInt32 ReadUInt32()
        {
            return this.binaryReader.ReadUInt32();
        }

        public Int32 ReadInt32()
        {
            return this.binaryReader.ReadInt32();
        }

        public double ReadDouble()
        {
            return this.binaryReader.ReadDouble();
        }

        public DateTime ReadDateTime()
        {
            return new DateTime(this.binaryReader.ReadInt64());
        }

        public Int64 ReadInt64()
        {
            return this.binaryReader.ReadInt64();
        }

        public string ReadString()
        {
            UInt32 charArrayLength = this.ReadUInt32();
            // This compares a char count with the remaining bytes. Each char takes at least one
            // UTF-8 byte, so a count larger than the remaining bytes cannot fit. ReadChars then
            // decodes that many chars, not bytes.
            if (charArrayLength > this.memoryStream.Length - this.memoryStream.Position)
            {
                throw new ApplicationException("MemoryManager: String length exceeds available data");
            }
            char[] stringChars = this.binaryReader.ReadChars((int)charArrayLength);
            // ReadChars can return fewer chars at the end of the stream, so the string is built
            // from the actual array length.
            return new string(stringChars, 0, stringChars.Length);
        }

        public byte[] GetAsByteArrayFromActualPosition(int length)
        {
            // Rejects negative lengths and lengths beyond Length minus Position. For example, with
            // Length 100 and Position 90, a length of 10 is allowed and 11 throws.
            if (length < 0 || length > this.memoryStream.Length - this.memoryStream.Position)
            {
                throw new ApplicationException("MemoryManager: Requested length exceeds available data");
            }
            byte[] binaryData = new byte[length];
            // Read advances the position past the copied bytes, so the caller continues right
            // after the payload.
            this.memoryStream.Read(binaryData, 0, length);
            return binaryData;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // After this, any read, write or Seek fails; Seek reports the failure as an
            // ApplicationException.
            this.memoryStream.Dispose();
        }

        #endregion
    }
}
