/*
 * Splits a framed packet of embedded binary messages into parse results. The input, Base64 text or
 * raw bytes, is copied into a reusable MemoryManager and a leading 4-byte total length is skipped.
 * Each embedded message is then read as a start tag, a kind tag, a 4-byte length and the payload,
 * followed by a closing tag. Single messages go through one shared BinaryMessageBase into
 * BinaryMessageList, and list messages go through one shared BinaryList into ListParseResults.
 * Because the buffer and parsers are shared, one instance must not parse two inputs at the same
 * time.
 */
using System;
using MarketManager.Core;

namespace MarketManager.Data.GenericServers.Messages
{
    public class BinaryMessageList : IDisposable
    {

        private MemoryManager memoryManager;
        private BinaryMessageBase defaultParserMessage;
        private BinaryList defaultParserBinaryList;

        public BinaryMessageList()
        {
            memoryManager = new MemoryManager();
            defaultParserMessage = new BinaryMessageBase(BinaryMessageType.GenericFieldValues, 0);
            defaultParserBinaryList = new BinaryList();
        }

        public ParseResultLists CreateFromBase64String(string base64String)
        {
            // Null or empty text is rejected before decoding; malformed Base64 makes
            // Convert.FromBase64String throw a FormatException.
            if (string.IsNullOrEmpty(base64String))
            {
                throw new ApplicationException("Input data are null or emtpy");
            }

            byte[] data = Convert.FromBase64String(base64String);

            return this.CreateFromByteArray(data);
        }

        public ParseResultLists CreateFromByteArray(byte[] data)
        {
            ParseResultLists outputMessageList = new ParseResultLists();

            // Rewind, copy the data in, then rewind again so that reading starts at the first byte
            // just written.
            memoryManager.Reset();
            memoryManager.WriteByteArray(data);
            memoryManager.Reset();

            // read overall packet length
            memoryManager.ReadUInt32();

            FieldType contentTag = FieldType.Undefined;
            // Each pass reads one embedded message, and the loop ends when EndOfMessageList
            // appears where a start tag is expected. Running out of bytes before that tag makes
            // BinaryReader throw EndOfStreamException.
            while (contentTag != FieldType.EndOfMessageList)
            {
                contentTag = (FieldType)memoryManager.ReadByte();
                if (contentTag != FieldType.StartOfEmbeddedMessage)
                {
                    if (contentTag == FieldType.EndOfMessageList)
                    {
                        break;
                    }
                    throw new ApplicationException("BinaryMessageList.CreateFromByteArray: StartOfEmbeddedMessage tag not found");
                }

                FieldType messageTag = (FieldType)memoryManager.ReadByte();
                // For a kind tag other than Single or List, no length or payload is read, so the
                // very next byte is taken as the closing tag.
                switch (messageTag)
                {
                    case FieldType.MessageTypeSingle:
                        uint singleMessageLength = memoryManager.ReadUInt32();
                        // The length is cast to int, so a value above int.MaxValue turns negative.
                        // That value, or any length beyond the remaining bytes, is rejected by
                        // GetAsByteArrayFromActualPosition.
                        byte[] binaryMessageData = memoryManager.GetAsByteArrayFromActualPosition((int)singleMessageLength);

                        // The parser is reset before each use because the same instance handles
                        // every single message in the packet.
                        defaultParserMessage.Reset();
                        ParseResult outputMessage = defaultParserMessage.CreateFromByteArray(binaryMessageData);
                        outputMessageList.BinaryMessageList.Add(outputMessage);
                        break;
                    case FieldType.MessageTypeList:
                        uint binaryListMessageLength = memoryManager.ReadUInt32();
                        byte[] binaryListMessageData = memoryManager.GetAsByteArrayFromActualPosition((int)binaryListMessageLength);
                        defaultParserBinaryList.Reset();
                        BinaryListParseResult listParseResults = defaultParserBinaryList.CreateFromByteArray(binaryListMessageData);

                        outputMessageList.ListParseResults.Add(listParseResults);
                        break;
                }

                // closing tag
                contentTag = (FieldType)memoryManager.ReadByte();
                // Each embedded message must be followed directly by EndOfEmbeddedMessage.
                // Anything else throws and discards the results gathered so far.
                if (contentTag != FieldType.EndOfEmbeddedMessage)
                {
                    throw new ApplicationException("BinaryMessageList.CreateFromByteArray: EndOfEmbeddedMessage tag not found");
                }
            }
            return outputMessageList;
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.defaultParserMessage.Dispose();
            this.memoryManager.Dispose();
        }

        #endregion
    }


}
