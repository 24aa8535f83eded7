/*
 * Decodes a binary message, made of a fixed header and a stream of typed, numbered fields, into a
 * ParseResult. CreateFromByteArray loads the bytes into a MemoryManager, reads the header and
 * checks the StartOfMessage tag. It then calls the virtual ParseMessageAfterHeader, which by
 * default runs ReadFields to sort each field into a per-type list. The header values replace the
 * type and subtype given to the constructor.
 */
using System;

namespace MarketManager.Data.GenericServers.Messages
{
    public class BinaryMessageBase : IDisposable
    {
        private MemoryManager memoryManager;
        protected byte version;
        protected byte subversion;
        /// <summary>
        /// ReadFields both stores its latest result here and returns it.
        /// </summary>
        private ParseResult parseResult;

        private BinaryMessageType messageType;
        private uint messageSubType;

        public BinaryMessageBase(BinaryMessageType messageType, uint subMessageType)
        {
            this.messageType = messageType;
            this.messageSubType = subMessageType;

            this.memoryManager = new MemoryManager();
            this.Initialize();
        }

        public BinaryMessageType MessageType
        {
            get { return this.messageType; }
        }

        public uint MessageSubType
        {
            get { return this.messageSubType; }
        }

        public void Reset()
        {
            this.memoryManager.Reset();
        }

        protected internal void Initialize()
        {
            this.memoryManager.Initialize();
            this.version = 1;
            this.subversion = 0;
        }

        public ParseResult CreateFromByteArray(byte[] data)
        {
            this.memoryManager.Reset();
            this.memoryManager.WriteByteArray(data);
            this.memoryManager.Reset();

            // The header is a uint32 total length, a uint32 message type and a uint32 subtype,
            // followed by one StartOfMessage byte.
            UInt32 messageLength = this.memoryManager.ReadUInt32();
            // Only the low 16 bits of the type word survive the ushort cast, so 0x00010005 becomes
            // 5.
            this.messageType = (BinaryMessageType)(ushort)this.memoryManager.ReadUInt32();
            this.messageSubType = this.memoryManager.ReadUInt32();

            bool correctFormat = this.memoryManager.ReadByte() == (byte)FieldType.StartOfMessage;

            if (!correctFormat)
            {
                throw new ApplicationException(
                    "BaseBinaryMessage.CreateFromByteArray: StartOfMessage tag not found");
            }

            return this.ParseMessageAfterHeader();
        }


        /// <summary>
        /// Derived messages can override this to parse the body differently. The stream is
        /// positioned just after the StartOfMessage tag.
        /// </summary>
        public virtual ParseResult ParseMessageAfterHeader()
        {
            return this.ReadFields();
        }

        /// <summary>
        /// Each field is a type byte, a uint32 field ID and the value. EndOfMessage carries no ID
        /// and ends the loop. An unknown type byte throws, so no result is returned for that
        /// message.
        /// </summary>
        protected virtual ParseResult ReadFields()
        {
            this.parseResult = new ParseResult();
            parseResult.MessageType = this.messageType;
            parseResult.MessageSubType = this.messageSubType;

            FieldType type = FieldType.Undefined;

            while (type != FieldType.EndOfMessage)
            {
                type = (FieldType)this.memoryManager.ReadByte();
                uint fieldID = 0;

                if (type != FieldType.EndOfMessage)
                {
                    fieldID = this.memoryManager.ReadUInt32();
                }
                switch (type)
                {
                    case FieldType.Double:
                        {
                            double value = this.memoryManager.ReadDouble();
                            BinaryField<double> t = new BinaryField<double>(FieldType.Double, fieldID, value);
                            parseResult.DoubleList.Add(t);
                            break;
                        }
                    case FieldType.Long:
                        {
                            parseResult.LongList.Add(this.ReadInt64(type, fieldID));
                            break;
                        }
                    // All three date kinds go into DateTimeList. Each BinaryField keeps its own
                    // FieldType, so callers can tell date, time and date-time apart.
                    case FieldType.DateTimeWithKind:
                        {
                            parseResult.DateTimeList.Add(this.ReadDateTime(type, fieldID));
                            break;
                        }
                    case FieldType.DateWithKind:
                        {
                            parseResult.DateTimeList.Add(this.ReadDateTime(type, fieldID));
                            break;
                        }
                    case FieldType.TimeWithKind:
                        {
                            parseResult.DateTimeList.Add(this.ReadDateTime(type, fieldID));
                            break;
                        }
                    case FieldType.String:
                        {
                            String value = this.memoryManager.ReadString();
                            BinaryField<String> t = new BinaryField<String>(FieldType.String, fieldID, value);
                            parseResult.StringList.Add(t);
                            break;
                        }
                    case FieldType.EndOfMessage:
                        break;
                    default:
                        throw new ApplicationException("FieldType " + type + " ist not supported");
                }
            }

            return parseResult;
        }

        /// <summary>
        /// The passed type tag is stored in the field; ReadFields only passes Long here.
        /// </summary>
        private BinaryField<long> ReadInt64(FieldType type, uint fieldID)
        {
            long value = this.memoryManager.ReadInt64();
            return new BinaryField<long>(type, fieldID, value);
        }

        private BinaryField<DateTime> ReadDateTime(FieldType type, uint fieldID)
        {
            DateTime value = this.memoryManager.ReadDateTime();
            return new BinaryField<DateTime>(type, fieldID, value);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.memoryManager.Dispose();
        }
        #endregion
    }
}
