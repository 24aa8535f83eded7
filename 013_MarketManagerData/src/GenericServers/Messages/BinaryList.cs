/*
 * Parses a tagged binary list into a name, a deserializer type and a list of object arrays.
 * CreateFromByteArray loads the bytes into a MemoryManager and checks the header, then
 * ReadListEntrys walks the entry stream. CreateEntry and StoreValue bound each entry's size and
 * how many values it may take. The MemoryManager and the current data length live on the instance
 * between calls, so one instance parses one array at a time and can be reused.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Data.GenericServers.Messages
{
    public class BinaryList : IDisposable
    {
        private MemoryManager memoryManager;
        /// <summary>
        /// Byte length of the array being parsed. CreateEntry uses it as the upper bound for any
        /// declared entry length.
        /// </summary>
        private int dataLength;

        public BinaryList()
        {
            this.memoryManager = new MemoryManager();
        }

        public void Reset()
        {
            this.memoryManager.Reset();
        }

        /// <summary>
        /// After the header the stream holds either EndOfList, which leaves the result's empty
        /// list, or a StartOfListEntry tag with a uint32 slot count. In the loop each value tag is
        /// followed by its value. EndOfListEntry appends the current array and rewinds the slot
        /// index, and a further StartOfListEntry allocates the next array.
        /// </summary>
        private void ReadListEntrys(ref BinaryListParseResult parseResult)
        {
            FieldType type = (FieldType)this.memoryManager.ReadByte();

            if (type == FieldType.EndOfList)
            {
                return;
            }

            if (type != FieldType.StartOfListEntry)
            {
                throw new ApplicationException("BinaryList.ReadListEntry: StartOfList tag not found");
            }

            uint lenOfEntry = this.memoryManager.ReadUInt32();
            parseResult.listEntrys = new List<object[]>();

            object[] objects = this.CreateEntry(lenOfEntry);
            type = FieldType.Undefined;
            int objectsIndex = 0;

            while (type != FieldType.EndOfList)
            {
                type = (FieldType)this.memoryManager.ReadByte();

                switch (type)
                {
                    case FieldType.Double:
                        {
                            double value = this.memoryManager.ReadDouble();
                            StoreValue(objects, ref objectsIndex, value);
                            break;
                        }
                    case FieldType.Long:
                        {
                            long value = this.memoryManager.ReadInt64();
                            StoreValue(objects, ref objectsIndex, value);
                            break;
                        }
                    case FieldType.Int32:
                        {
                            int value = this.memoryManager.ReadInt32();
                            StoreValue(objects, ref objectsIndex, value);
                            break;
                        }
                    case FieldType.String:
                        {
                            string value = this.memoryManager.ReadString();
                            StoreValue(objects, ref objectsIndex, value);
                            break;
                        }
                    case FieldType.StartOfListEntry:
                        {
                            uint length = this.memoryManager.ReadUInt32();
                            // Slots never filled stay null, so an entry declared with 3 slots that
                            // gets two values yields [a, b, null].
                            objects = this.CreateEntry(length);

                            break;
                        }
                    case FieldType.EndOfListEntry:
                        {
                            parseResult.listEntrys.Add(objects);
                            objectsIndex = 0;
                            break;
                        }
                    case FieldType.EndOfList:
                        break;
                    default:
                        throw new ApplicationException("BinaryList.ReadListEntry: Not supported data type: " + type);
                }
            }
        }

        /// <summary>
        /// The declared slot count may not exceed the total byte count of the input. With 40 bytes
        /// of data, a length of 41 throws, so a corrupt length cannot allocate a huge array.
        /// </summary>
        private object[] CreateEntry(uint length)
        {
            if (length > (uint)this.dataLength)
            {
                throw new ApplicationException("BinaryList.ReadListEntry: Entry length exceeds data size");
            }
            return new Object[length];
        }

        /// <summary>
        /// Writes at the current slot and advances the index. A value beyond the declared length,
        /// such as a fourth value for a 3-slot entry, throws.
        /// </summary>
        private static void StoreValue(object[] objects, ref int objectsIndex, object value)
        {
            if (objectsIndex < 0 || objectsIndex >= objects.Length)
            {
                throw new ApplicationException("BinaryList.ReadListEntry: Too many fields in list entry");
            }
            objects[objectsIndex] = value;
            objectsIndex++;
        }

        public BinaryListParseResult CreateFromByteArray(byte[] data)
        {
            BinaryListParseResult parseResult = new BinaryListParseResult();

            // A null array counts as length 0, so any entry that declares a non-zero length then
            // fails in CreateEntry.
            this.dataLength = data == null ? 0 : data.Length;
            this.memoryManager.Reset();
            this.memoryManager.WriteByteArray(data);
            this.memoryManager.Reset();

            // The header is a StartOfList byte and a uint32 length, then two String-tagged strings
            // for the name and the deserializer type. Each tag is checked before its string is
            // read.
            if (this.memoryManager.ReadByte() != (byte)FieldType.StartOfList)
            {
                throw new ApplicationException(
                    "BinaryList.CreateFromByteArray: StartOfList tag not found");
            }

            uint length = this.memoryManager.ReadUInt32();

            if (this.memoryManager.ReadByte() != (byte)FieldType.String)
            {
                throw new ApplicationException(
                    "BinaryList.CreateFromByteArray: Field type for name entry is wrong");
            }

            string name = this.memoryManager.ReadString();
            parseResult.Name = name;

            if (this.memoryManager.ReadByte() != (byte)FieldType.String)
            {
                throw new ApplicationException(
                    "BinaryList.CreateFromByteArray: Field type for deserializerType entry is wrong");
            }

            string deserializerType = this.memoryManager.ReadString();
            parseResult.DeserializerType = deserializerType;

            this.ReadListEntrys(ref parseResult);

            return parseResult;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.memoryManager.Dispose();
        }
        #endregion
    }

    /// <summary>
    /// These defaults hold only until CreateFromByteArray assigns the name and type. The entry list
    /// stays empty when EndOfList directly follows the header.
    /// </summary>
    public class BinaryListParseResult
    {
        private string name;
        private string deserializerType;

        public List<Object[]> listEntrys;

        public String Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public String DeserializerType
        {
            get { return this.deserializerType; }
            set { this.deserializerType = value; }
        }

        public BinaryListParseResult()
        {
            this.name = "";
            this.deserializerType = "unknown";
            this.listEntrys = new List<Object[]>();
        }
    }
}
