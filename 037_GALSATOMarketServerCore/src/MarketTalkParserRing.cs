/*
 * Turns a stream of socket bytes into MarketTalk messages and hands each valid one to
 * OnMessageParsed subscribers. Uncompressed input goes through AddBytes into a fixed-size receive
 * buffer, where ParseMessagesInBufferShort cuts messages running from an STX byte to the next ETX
 * byte and shifts any unfinished tail back to index 0. With a compression algorithm set, input
 * first collects in a compressed buffer, where ParseMessagesInCompressBuffer reads 10-byte
 * headers, decompresses each complete payload and feeds the output to AddBytes, so both paths end
 * in the same framing code. Bytes that cannot start a frame are skipped and reported through
 * OnErrorParsed. The constructor calls Reset, which allocates the compression buffers before any
 * parsing.
 */
using System;
using System.Linq;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
    /// <summary>
    /// Keeps two independent byte queues, one compressed and one uncompressed, each filled at its
    /// end and compacted toward index 0 after parsing, so each count measures the data held from
    /// the buffer start.
    /// </summary>
    public class MarketTalkParserRing:MarketServerObject
    {
        #region delegate defs
        /// <summary>
        /// Receives each MarketTalk cut from an STX..ETX frame whose Valid property is true.
        /// </summary>
        public delegate void MessageParsedHandler(MarketTalk mt);
        /// <summary>
        /// The event args carry a description and the bytes the parser reports as discarded.
        /// </summary>
        public delegate void ErrorParsedHandler(object src, ErrorParsedEventArgs ErrorParsed);
        #endregion

        #region event defs
        /// <summary>
        /// Raised synchronously from the framing loop while AddBytes holds its lock; a handler
        /// exception is logged and parsing goes on with the next message.
        /// </summary>
        public event MessageParsedHandler OnMessageParsed;
        /// <summary>
        /// Raised only when bytes are skipped; when nobody subscribes the bytes are still dropped,
        /// and several of the detailed error logs sit inside the same subscriber check, so they are
        /// skipped too.
        /// </summary>
        public event ErrorParsedHandler OnErrorParsed;
        #endregion

        #region msg constants

        /// <summary>
        /// Reset allocates both compression buffers at twice this size, 524288 bytes each, which
        /// bounds how much compressed input can wait for a frame and how large one decompressed
        /// block can be.
        /// </summary>
        public const int MAX_COMPRESSED_MESSAGE_LEN = 262144;
        #endregion
        #region variables
        /// <summary>
        /// Logger for the uncompressed framing path; the compressed path writes to
        /// MarketServerCore.TraceLog instead.
        /// </summary>
        ILog log = LoggerFactory.GetLogger("MTParserRing");
        /// <summary>Buffer to store Data before Decompression and Parsing</summary>
        private Byte[] m_CompressedMessageBuffer = null;

        /// <summary>Number of bytes stored in CompressedBuffer</summary>
        public int m_nBytesInCompressedBuffer = 0;

        /// <summary>MarketTalk Uncompression Work area</summary>
        private Byte[] m_uncompressedMessageBuffer = null;

        /// <summary>Total Number of Bytes Recieved corrected for Decompression</summary>
        public ulong m_in_bytes_uncompressed_this_second = 0;

        /// <summary>Total Number of Bytes Recieved corrected for Decompression</summary>
        public ulong m_in_bytes_uncompressed_total = 0;

        /// <summary>
        /// Selects the path in ReadDataFromSocket: None sends bytes straight to AddBytes, any other
        /// value sends them through the compressed buffer, where only ZLib has a decompressor.
        /// </summary>
        private enumCompressionAlgorithm m_CompressionAlgorithm = enumCompressionAlgorithm.None;
        /// <summary>
        /// Uncompressed bytes waiting to be framed; valid data starts at index 0 and spans
        /// m_uBytesInReceiveBuffer bytes.
        /// </summary>
        private Byte[] m_bytesReceiveBuffer = null;
        /// <summary>
        /// Count of valid bytes at the front of m_bytesReceiveBuffer, also exposed by
        /// ByteInParseBuffer.
        /// </summary>
        uint m_uBytesInReceiveBuffer = 0;
        /// <summary>
        /// Capacity fixed by the constructor; AddBytes refuses any chunk that would push the count
        /// past it.
        /// </summary>
        uint m_uReceiveBufferSz = 0;
        /// <summary>
        /// Source of raw bytes for ReadDataFromSocket.
        /// </summary>
        MarketTalkRingSocket m_sockEndPoint = null;
        #endregion

        //******************************************************************************

        public MarketTalkParserRing(string strParserName, int nReceiveBufferSz, enumCompressionAlgorithm CompressionAlgorithm, MarketTalkRingSocket socket)
        {
            Name = strParserName;
            m_uReceiveBufferSz = (uint)nReceiveBufferSz;
            m_sockEndPoint = socket;
            // The receive buffer is sized once and never grows, so it must hold an unfinished tail
            // plus the next chunk, and a decompressed block can reach 524288 bytes; otherwise
            // AddBytes drops the chunk.
            m_bytesReceiveBuffer = new Byte[m_uReceiveBufferSz];
            m_CompressionAlgorithm = CompressionAlgorithm;
            // Reset allocates the compression buffers; its discard warning cannot fire here since
            // the count starts at zero.
            Reset();
        }

        //******************************************************************************

        public bool ReadDataFromSocket()
        {
            byte[] ReadData;
            // Only the returned count of bytes in ReadData is passed on.
            int nBytesRead = m_sockEndPoint.ReadFromInputBuffer(out ReadData);
            if (nBytesRead > 0)
            {
                if (m_CompressionAlgorithm == enumCompressionAlgorithm.None)
                    AddBytes(ReadData, nBytesRead);
                else
                    AddCompressedBytes(ReadData, nBytesRead);
                // True means data was handed on, not that a message completed; a chunk AddBytes
                // rejects for overflow still yields true here.
                return true;
            }
            // Zero or a negative count leaves every buffer untouched.
            return false;
        }

        //******************************************************************************

        public void Reset()
        {
            // Only the uncompressed backlog is warned about; compressed bytes waiting for a frame
            // are dropped without a message.
            if (this.m_uBytesInReceiveBuffer != 0)
            {
                log.Warn("MarketTalk Parser : " + this.Name + " : Reset disgarding " + this.m_uBytesInReceiveBuffer + " bytes", Component.Parser);
            }

            // The receive buffer array itself is kept; zeroing the count is enough because data is
            // only read within the count.
            m_uBytesInReceiveBuffer = 0;
            // New arrays replace the old ones rather than being cleared, each 2 × 262144 = 524288
            // bytes, so any partial compressed frame is lost.
            m_CompressedMessageBuffer = new Byte[MAX_COMPRESSED_MESSAGE_LEN * 2];
            m_uncompressedMessageBuffer = new Byte[MAX_COMPRESSED_MESSAGE_LEN * 2];
            m_nBytesInCompressedBuffer = 0;
        }

        //******************************************************************************

        public bool AddBytes(Byte[] inBytes, int nBytesRead)
        {
            // Locking on the instance serializes appends and parsing, so the parse loop and
            // OnMessageParsed handlers run under this lock and other callers wait.
            lock (this)
            {
                // uint plus int is evaluated as long in C#, so the sum does not wrap. Example:
                // capacity 1000, 900 held, 200 arriving: 1100 > 1000, the whole chunk is rejected
                // and the bytes already buffered stay as they were.
                if ((m_uBytesInReceiveBuffer + nBytesRead) > m_uReceiveBufferSz)
                {
                    log.Error("MarketTalk Parser : " + this.Name + " : Buffer Overflow", null, Component.Parser);
                    return false;
                }
                // Appends after the unfinished tail that the previous parse left at the front.
                Array.Copy(inBytes, 0, m_bytesReceiveBuffer, m_uBytesInReceiveBuffer, nBytesRead);
                m_uBytesInReceiveBuffer += (uint)nBytesRead;
                // Parses everything now complete, including new bytes joined to an older tail; an
                // incomplete message is moved to index 0 for the next call.
                ParseMessagesInBufferShort();
            }
            return true;
        }

        //******************************************************************************

        private uint ParseMessagesInBuffer()
        {
            // Message found
            uint mKey = 0;
            // Variant of the framing loop that looks for STX only before the next ETX: with no STX
            // there, bytes up to and including the ETX are dropped, otherwise only those before
            // the STX; compaction afterwards runs only when at least one frame was cut and uses
            // the index of the last ETX consumed.
            uint uiParsedBytes = 0;
            uint uiStartOfMessageIndex = 0;
            uint uiEndOfMessageIndex = 0;
            uint uMsgLen = 0;
            uint uiReleasedBytes = 0;
            // Snapshot for the debug consistency check at the end: bytes left plus bytes released
            // as messages are compared against it.
            uint m_uBytesInReceiveBufferAtStart = m_uBytesInReceiveBuffer;

            if (m_uBytesInReceiveBuffer == 0)
                return 0;

            log.Debug("ParseMessages : BytesInParseBuffer on enter " + m_uBytesInReceiveBuffer, Component.Parser);
            try
            {
                while (uiParsedBytes < m_uBytesInReceiveBuffer)
                {
                    // Find the position of ETX (last MarkTalk char)
                    int iEndMarkTalk = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_ETX, (int)uiParsedBytes, (int)(m_uBytesInReceiveBuffer - uiParsedBytes));
                    if (iEndMarkTalk == -1)     // Could not find ETX - buffer contains incomplete message
                        break;
                    if (m_bytesReceiveBuffer[uiParsedBytes] != ASCII.bASCII_STX)
                    {
                        // Length iEndMarkTalk - uiParsedBytes stops the search just before the
                        // ETX, so an STX lying after it cannot pair with this ETX.
                        var iStartMarkTalk = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_STX, (int)uiParsedBytes, (int)(iEndMarkTalk - uiParsedBytes));
                        uint uDiscardLen = 0;
                        if (iStartMarkTalk == -1)
                        {
                            // Example: parse position 5 and ETX at 9 with no STX between: 9 - 5 +
                            // 1 = 5 bytes, indices 5 to 9, are dropped including the ETX.
                            uDiscardLen = (uint)(iEndMarkTalk - uiParsedBytes + 1);
                            if (OnErrorParsed != null)
                            {
                                Byte[] Discarded = new Byte[uDiscardLen];
                                Array.Copy(m_bytesReceiveBuffer, uiParsedBytes, Discarded, 0, uDiscardLen);
                                ErrorParsedEventArgs ErrorParsed = new ErrorParsedEventArgs(this.Name + " STX not detected at start of message, discarding [" + uDiscardLen + "] bytes", Discarded);
                                OnErrorParsed(this, ErrorParsed);
                                log.Error(this.Name + ": ParseError : Parsedbytes " + uiParsedBytes, null, Component.Parser);
                                log.Error("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, null, Component.Parser);
                                log.Error("ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart, null, Component.Parser);
                                log.Error("ParseError : usMessagesParsed " + mKey, null, Component.Parser);
                            }
                            uiParsedBytes += uDiscardLen;
                            uiEndOfMessageIndex = uiParsedBytes;
                            continue;
                        }
                        else
                        {
                            // Only the junk before the STX is dropped; control falls through and
                            // frames the message from that STX to the ETX already found.
                            uDiscardLen = (uint)(iStartMarkTalk - uiParsedBytes);
                            if (OnErrorParsed != null)
                            {
                                Byte[] Discarded = new Byte[uDiscardLen];
                                Array.Copy(m_bytesReceiveBuffer, uiParsedBytes, Discarded, 0, uDiscardLen);
                                ErrorParsedEventArgs ErrorParsed = new ErrorParsedEventArgs(this.Name + " STX not detected at start of message, discarding [" + uDiscardLen + "] bytes", Discarded);
                                OnErrorParsed(this, ErrorParsed);
                            }
                            log.Error(this.Name + ": ParseError : Parsedbytes " + uiParsedBytes, null, Component.Parser);
                            log.Error("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, null, Component.Parser);
                            log.Error("ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart, null, Component.Parser);
                            log.Error("ParseError : usMessagesParsed " + mKey, null, Component.Parser);
                            uiParsedBytes += uDiscardLen;
                        }
                    }
                    uiStartOfMessageIndex = uiParsedBytes;
                    uiEndOfMessageIndex = (uint)iEndMarkTalk;
                    // Inclusive length: STX at 10 and ETX at 19 give 10 bytes.
                    uMsgLen = uiEndOfMessageIndex - uiStartOfMessageIndex + 1;
                    uiParsedBytes += uMsgLen;
                    log.Debug("Found MessageLen : " + uMsgLen + ": idxStart " + uiStartOfMessageIndex + " idxEnd " + uiEndOfMessageIndex + " idxParsed " + uiParsedBytes, Component.Parser);

                    // Counted before construction, so the return value and the consistency check
                    // include frames that fail to build or are invalid.
                    uiReleasedBytes += uMsgLen;
                    mKey += 1;

                    MarketTalk mt = null;
                    try
                    {
                        mt = new MarketTalk(m_bytesReceiveBuffer, (int)uiStartOfMessageIndex, (int)uMsgLen);
                    }
                    catch (Exception e)
                    {
                        log.Error("MarketTalkParser : Exception Detected while instantiating markettalk : " + e.Message + " MessageLen : " + uMsgLen, null, Component.Parser);
                        log.Error("MarketTalkParser : Receive Buffer length" + m_bytesReceiveBuffer.Length, null, Component.Parser);
                        log.Error("MarketTalkParser : StartOfMessageIndex : " + uiStartOfMessageIndex, null, Component.Parser);
                        log.Error("MarketTalkParser : MessageLength : " + uMsgLen, null, Component.Parser);
                        if (uMsgLen != 0)
                        {
                            Byte[] conv = new Byte[uMsgLen];
                            Array.Copy(m_bytesReceiveBuffer, uiStartOfMessageIndex, conv, 0, uMsgLen);
                            LoggingUtils.LogBytes(log, Severity.ERROR, Component.Parser, conv);
                        }
                    }
                    // A frame whose construction threw is dropped; its bytes are already behind
                    // uiParsedBytes, so parsing moves on.
                    if (mt == null)
                        continue;
                    if (LoggerFactory.Configuration.LogProtocol == true)
                        LoggingUtils.LogProtocol(this.Name, true, mt);
                    // Invalid messages are logged and dumped but never reach OnMessageParsed.
                    bool success = mt.Valid;
                    if (!success)
                    {
                        log.Warn("MT Parsed an invalid message : " + mt.LastErrorString, Component.Parser);
                        LoggingUtils.Dump(log, Severity.WARN, mt);
                        continue;
                    }
                    if (OnMessageParsed != null)
                    {
                        try
                        {
                            // A throwing handler stops the remaining subscribers of this multicast
                            // call for this message only; later messages are still parsed and
                            // delivered. ThreadAbortException is caught without logging.
                            OnMessageParsed(mt);
                        }
                        catch (System.Threading.ThreadAbortException)
                        {
                            // NO LOGGING WANTED AND NEEDED
                        }
                        catch (Exception e)
                        {
                            log.Error("Exception Detected while processing OnMessageParsed : " + e.Message, e, Component.Parser);
                            LoggingUtils.Dump(log, Severity.ERROR, mt);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An unexpected exception abandons the loop; the compaction below still runs with
                // the indexes reached so far.
                log.Error("ProcessMTMessage:Exception:" + e.Message, e, Component.Parser);
            }

            // All messages parsed
            if (mKey > 0)
            {
                // copy unparsed bytes to start of receive buffer 
                int BytesNotParsed = (int)m_uBytesInReceiveBuffer - (int)uiEndOfMessageIndex - 1;
                // Leftover counts from just after the last ETX consumed. Example: 50 bytes held,
                // last ETX at 39: 50 - 39 - 1 = 10 bytes move to the front.
                if (BytesNotParsed < 0)
                    log.Error(this.Name + ": ParseCompressedMessages: NotParsed negative " + BytesNotParsed + " bytes", null, Component.Parser);

                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                    log.Debug(this.Name + ": ParseMessages: NotParsed " + BytesNotParsed, Component.Parser);
                if (BytesNotParsed > 0)
                {
                    // Source and destination overlap in the same array; Array.Copy handles that as
                    // if through a temporary copy.
                    Array.Copy(m_bytesReceiveBuffer, uiEndOfMessageIndex + 1, m_bytesReceiveBuffer, 0, BytesNotParsed);
                    m_uBytesInReceiveBuffer = (uint)BytesNotParsed;
                }
                else
                    m_uBytesInReceiveBuffer = 0;
            }
            else
            {
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                    log.Debug("ParseMessages : no complete messages found in buffer", Component.Parser);
            }

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                log.Debug("ParseMessages : BytesInParseBuffer on exit " + m_uBytesInReceiveBuffer, Component.Parser);

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
                // Skipped junk is not added to uiReleasedBytes, so any discard in this call also
                // shows up as a mismatch here; the check runs only at debug level.
                if (((m_uBytesInReceiveBuffer + uiReleasedBytes) != m_uBytesInReceiveBufferAtStart))
                {
                    log.Error("ParseError: Parsedbytes " + uiParsedBytes, null, Component.Parser);
                    log.Error("ParseError: BytesInReceiveBuffer " + m_uBytesInReceiveBuffer, null, Component.Parser);
                    log.Error("ParseError: BytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart, null, Component.Parser);
                    log.Error("ParseError: MessagesParsed " + mKey, null, Component.Parser);
                }
            }

            // Returns frames cut, valid or not, rather than messages delivered.
            return mKey;
        }

        //******************************************************************************

        private uint ParseMessagesInBufferShort()
        {
            // Message found
            uint mKey = 0;
            // The framing step used by AddBytes. Each pass finds the next ETX, then the next STX
            // anywhere in the rest of the buffer; the bytes form a message only when that STX sits
            // exactly at the parse position, otherwise everything before the STX is dropped, or
            // the whole remainder when no STX exists.
            uint uiParsedBytes = 0;
            uint uiStartOfMessageIndex = 0;
            uint uiEndOfMessageIndex = 0;
            uint uMsgLen = 0;
            uint uiReleasedBytes = 0;
            // Snapshot for the debug consistency check at the end.
            uint m_uBytesInReceiveBufferAtStart = m_uBytesInReceiveBuffer;

            if (m_uBytesInReceiveBuffer == 0)
                return 0;

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                log.Debug("ParseMessages : BytesInParseBuffer on enter " + m_uBytesInReceiveBuffer, Component.Parser);
            try
            {
                while (uiParsedBytes < m_uBytesInReceiveBuffer)
                {
                    // Find the position of ETX (last MarkTalk char)
                    int iEndMarkTalk = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_ETX, (int)uiParsedBytes, (int)(m_uBytesInReceiveBuffer - uiParsedBytes));
                    // No ETX means the last message is still arriving; the loop stops and its
                    // bytes stay for the next call.
                    if (iEndMarkTalk == -1)     // Could not find ETX - buffer contains incomplete message
                        break;
                    // if the first char is not STX
                    // we have to save the bytes from begining till the endof message 
                    // till we find an STX
                    var iStartMarkTalk = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_STX, (int)uiParsedBytes, (int)(m_uBytesInReceiveBuffer - uiParsedBytes));
                    uint uDiscardLen = 0;
                    if (iStartMarkTalk == -1)
                    {
                        // With no STX left, nothing can frame a message, so the whole remainder
                        // goes. Example: 20 bytes held, parse position 8: 12 bytes dropped, the
                        // loop ends at 20 and the count becomes zero.
                        uDiscardLen = (uint)m_uBytesInReceiveBuffer - uiParsedBytes;
                    }
                    else
                    {
                        // Example: parse position 0, ETX at 6, STX at 9: bytes 0 to 8 are dropped,
                        // that stray ETX included, and the next pass starts at the STX.
                        uDiscardLen = (uint)iStartMarkTalk - uiParsedBytes;
                    }
                    // iStartMarkTalk is int and uiParsedBytes is uint, so C# compares them as long
                    // and -1 never equals a position; a missing STX always takes this branch.
                    if ((iStartMarkTalk != uiParsedBytes) || (iStartMarkTalk > iEndMarkTalk))
                    {
                        if (OnErrorParsed != null)
                        {
                            Byte[] Discarded = new Byte[uDiscardLen];
                            Array.Copy(m_bytesReceiveBuffer, uiParsedBytes, Discarded, 0, uDiscardLen);
                            ErrorParsedEventArgs ErrorParsed = new ErrorParsedEventArgs(this.Name + " STX not detected at start of message, discarding [" + uDiscardLen + "] bytes", Discarded);
                            OnErrorParsed(this, ErrorParsed);
                            log.Error(this.Name + ": ParseError: Parsedbytes " + uiParsedBytes, null, Component.Parser);
                            LoggingUtils.LogBytes(log, Severity.ERROR, Component.Parser, Discarded);
                            log.Error("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, null, Component.Parser);
                            log.Error("ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart, null, Component.Parser);
                            log.Error("ParseError : usMessagesParsed " + mKey, null, Component.Parser);
                        }
                        // as no valid markettalk is found move the parse pointer by the number of bytes we
                        // consider invalid
                        uiParsedBytes += uDiscardLen;
                        continue;
                    }

                    uiStartOfMessageIndex = uiParsedBytes;
                    uiEndOfMessageIndex = (uint)iEndMarkTalk;
                    // Inclusive length: STX at 0 and ETX at 24 give 25 bytes, and the parse
                    // position lands on the byte after the ETX.
                    uMsgLen = uiEndOfMessageIndex - uiStartOfMessageIndex + 1;
                    uiParsedBytes += uMsgLen;
                    if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                        log.Debug(this.Name + ": Found MessageLen : " + uMsgLen + ": idxStart " + uiStartOfMessageIndex + " idxEnd " + uiEndOfMessageIndex + " idxParsed " + uiParsedBytes, Component.Parser);

                    uiReleasedBytes += uMsgLen;
                    // Counted before the message is built, so frames that throw or fail validation
                    // still count in the return value.
                    mKey += 1;

                    MarketTalk mt = null;
                    try
                    {
                        mt = new MarketTalk(m_bytesReceiveBuffer, (int)uiStartOfMessageIndex, (int)uMsgLen);
                    }
                    catch (Exception e)
                    {
                        log.Error("MarketTalkParser : Exception Detected while instantiating markettalk : " + e.Message + " MessageLen : " + uMsgLen, e, Component.Parser);
                        log.Error("MarketTalkParser : Receive Buffer length" + m_bytesReceiveBuffer.Length, null, Component.Parser);
                        log.Error("MarketTalkParser : StartOfMessageIndex : " + uiStartOfMessageIndex, null, Component.Parser);
                        log.Error("MarketTalkParser : MessageLength : " + uMsgLen, null, Component.Parser);
                        if (uMsgLen != 0)
                        {
                            Byte[] conv = new Byte[uMsgLen];
                            Array.Copy(m_bytesReceiveBuffer, uiStartOfMessageIndex, conv, 0, uMsgLen);
                            LoggingUtils.LogBytes(log, Severity.ERROR, Component.Parser, conv);
                        }
                    }
                    // A frame whose construction threw is dropped; its bytes are already behind
                    // the parse position.
                    if (mt == null)
                        continue;
                    if (LoggerFactory.Configuration.LogProtocol == true)
                        LoggingUtils.LogProtocol(this.Name, true, mt);
                    // Invalid frames are logged and dumped, then skipped; OnMessageParsed never
                    // sees them.
                    bool success = mt.Valid;
                    if (!success)
                    {
                        log.Warn("MT Parsed an invalid message : " + mt.LastErrorString, Component.None);
                        LoggingUtils.Dump(log, Severity.WARN, mt);
                        continue;
                    }
                    if (OnMessageParsed != null)
                    {
                        try
                        {
                            // A throwing handler stops the remaining subscribers for this message
                            // only; the loop continues with the next frame. ThreadAbortException
                            // is caught without logging.
                            OnMessageParsed(mt);
                        }
                        catch (System.Threading.ThreadAbortException)
                        {
                            // NO LOGGING WANTED AND NEEDED
                        }
                        catch (Exception e)
                        {
                            log.Error("MarketTalkParser : Exception Detected while processing OnMessageParsed : " + e.Message, e, Component.Parser);
                            LoggingUtils.Dump(log, Severity.ERROR, mt);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any other exception ends the loop early; compaction below still uses how far
                // uiParsedBytes got, so messages already delivered are not parsed again.
                log.Error("Exception:" + e.Message, e, Component.Parser);
            }

            // All messages parsed
            if ((uiParsedBytes > 0) && (uiParsedBytes < m_uBytesInReceiveBuffer))
            {
                // This shifts from the parse position, so dropped junk and framed messages are
                // both removed. Example: 100 bytes held, 70 parsed: the last 30 move to index 0
                // and the count becomes 30.
                int toShift = (int)m_uBytesInReceiveBuffer - (int)uiParsedBytes;
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                    log.Debug(this.Name + ": ParseMessages: NotParsed " + toShift, Component.Parser);
                Array.Copy(m_bytesReceiveBuffer, uiParsedBytes, m_bytesReceiveBuffer, 0, toShift);
                m_uBytesInReceiveBuffer = (uint)toShift;
            }
            else if (uiParsedBytes == m_uBytesInReceiveBuffer)
            {
                // Everything was consumed or dropped, including the no-STX case, so the buffer is
                // empty.
                m_uBytesInReceiveBuffer = 0;
            }
            else
            {
                // uiParsedBytes is zero here: the buffer starts with an incomplete message and
                // stays as it is.
                if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                    log.Debug(this.Name + ": ParseMessages: no complete messages found in buffer", Component.Parser);
            }

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
                // Dropped junk is not counted in uiReleasedBytes, so this mismatch also appears
                // whenever bytes were discarded; it is checked only at debug level.
                if (((m_uBytesInReceiveBuffer + uiReleasedBytes) != m_uBytesInReceiveBufferAtStart))
                {
                    log.Debug("ParseError : Parsedbytes " + uiParsedBytes, Component.Parser);
                    log.Debug("ParseError : BytesInReceiveBuffer " + m_uBytesInReceiveBuffer, Component.Parser);
                    log.Debug("ParseError : BytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart, Component.Parser);
                    log.Debug("ParseError : MessagesParsed " + mKey, Component.Parser);
                }
            }

            // Returns frames cut, valid or not.
            return mKey;
        }

        //******************************************************************************
        public bool AddCompressedBytes(Byte[] inBytes, int nBytesRead)
        {
            // Position in inBytes; the loop copies as much as fits and parses after each copy so
            // space is freed before the next one.
            int offset = 0;
            // Locks the buffer array rather than the instance; AddBytes takes the instance lock
            // inside this one, so both are held while decompressed data is framed.
            lock (this.m_CompressedMessageBuffer)
            {
                while (offset < nBytesRead)
                {
                    // startPos holds the free space at the end of the compressed buffer.
                    int startPos = this.m_CompressedMessageBuffer.Length - this.m_nBytesInCompressedBuffer;
                    int bytesToCopy = nBytesRead - offset;
                    // Example: 524288-byte buffer holding 524000 bytes and 1000 arriving: 288 are
                    // copied and parsed, and the other 712 go in on a later pass once parsing has
                    // shifted leftovers forward.
                    if (bytesToCopy > startPos)
                        bytesToCopy = startPos;
                    System.Array.Copy(inBytes, offset, this.m_CompressedMessageBuffer, this.m_nBytesInCompressedBuffer, bytesToCopy);
                    this.m_nBytesInCompressedBuffer += bytesToCopy;
                    // Parsing moves the unfinished tail to index 0, which is what frees room for
                    // the next pass.
                    ParseMessagesInCompressBuffer();
                    offset += bytesToCopy;
                }
            }
            // Always true; input that cannot be framed is reported through OnErrorParsed and trace
            // logs instead.
            return true;
        }
        //******************************************************************************

        private unsafe int ParseMessagesInCompressBuffer()
        {
            // Frames compressed blocks: a 10-byte header of STX, a marker byte equal to 1, a
            // 4-byte payload length and a 4-byte CRC32 of the payload, then the payload. Complete
            // frames are decompressed and handed to AddBytes, a partial frame is moved to index 0,
            // and the return counts frames consumed whether or not they decompressed.
            // uTotalRawMsgCompressed keeps the entry count for the final check.
            uint uTotalRawMsgCompressed = (uint)this.m_nBytesInCompressedBuffer;
            // Message found
            uint uiParsedBytes = 0;
            uint uiEndOfMessageIndex = 0;
            uint uErrorBytes = 0;
            uint MessagesParsed = 0;
            uint uMsgLen = 0;
            uint uiSecKey = 0;

            if (this.m_nBytesInCompressedBuffer <= 0)
                return 0;

            if (MarketServerCore.TraceLog.Options.DebugParser)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0}ParseMessagesInCompressBuffer : BytesInCompressParseBuffer on enter {1}", this.Name, this.m_nBytesInCompressedBuffer);
            }
            // Header size: STX, marker, length and CRC.
            int MinBytesForMessage = 10;
            while (uiParsedBytes < this.m_nBytesInCompressedBuffer)
            {
                // Find STX - start of MarkTalk
                int RemainingBytes = this.m_nBytesInCompressedBuffer - (int)uiParsedBytes;
                // Uses <=, so at least one byte past the header must be present before a new frame
                // is examined.
                if (RemainingBytes <= MinBytesForMessage)
                    break;
                // Skips to the next STX, counting each skipped byte as an error byte.
                while (uiParsedBytes < this.m_nBytesInCompressedBuffer && m_CompressedMessageBuffer[uiParsedBytes] != ASCII.bASCII_STX)
                {
                    uErrorBytes++;
                    uiParsedBytes += 1;
                }


                // An STX not followed by the marker byte 1 is treated as junk and stepped over as
                // well.
                if (uiParsedBytes + 1 < this.m_nBytesInCompressedBuffer && m_CompressedMessageBuffer[uiParsedBytes + 1] != 1)
                {
                    uErrorBytes += 1;
                    uiParsedBytes += 1;
                }

                // Setting uiEndOfMessageIndex to the byte before the parse position lets the
                // compaction below drop skipped bytes even when no frame follows; an all-junk
                // buffer ends with nothing left.
                if (uErrorBytes != 0)
                {
                    if (OnErrorParsed != null)
                    {
                        try
                        {
                            Byte[] Discarded = new Byte[uErrorBytes];
                            System.Array.Copy(m_CompressedMessageBuffer, 0, Discarded, 0, (int)uErrorBytes);
                            ErrorParsedEventArgs ErrorParsed = new ErrorParsedEventArgs(this.Name + " : STX not detected at start of compressed message, discarding [" + uErrorBytes + "] bytes :", Discarded);
                            OnErrorParsed(this, ErrorParsed);
                            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "{0} ParseError : Parsedbytes " + uiParsedBytes, this.Name);
                            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : m_nBytesInCompressedBuffer " + this.m_nBytesInCompressedBuffer);
                            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : m_nBytesInCompressedBufferAtStart " + uTotalRawMsgCompressed);
                            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : usMessagesParsed " + MessagesParsed);
                        }
                        catch (Exception)
                        {
                            MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0}Error dumping invalid message : len : " + uErrorBytes, this.Name);
                        }
                    }
                    uiEndOfMessageIndex = uiParsedBytes - 1;
                }

                // the header (STX, marker, length and crc) must be complete before it is read
                RemainingBytes = this.m_nBytesInCompressedBuffer - (int)uiParsedBytes;
                if (RemainingBytes <= MinBytesForMessage)
                    break;

                // Checked again because skipping can stop at the buffer end or on an STX whose
                // marker failed; one byte is stepped over and the search restarts.
                if (m_CompressedMessageBuffer[uiParsedBytes] != (char)ASCII.bASCII_STX || m_CompressedMessageBuffer[uiParsedBytes + 1] != 1)
                {
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "{0} Invalid Message Header detected, discarding bytes", this.Name);
                    uiParsedBytes += 1;
                    continue;
                }
                // fixed pins the array for pointer reads; the two uint reads are unaligned and use
                // the machine's byte order.
                fixed (Byte* unmanagedBuffer = this.m_CompressedMessageBuffer)
                {
                    // Example: bytes 2 to 5 holding 00 01 00 00 on a little-endian host give a
                    // length of 256.
                    uint* uiPtr = (uint*)(unmanagedBuffer + uiParsedBytes + 2); uMsgLen = *uiPtr;
                    uint* uiPtrLRC = (uint*)(unmanagedBuffer + uiParsedBytes + 6); uiSecKey = *uiPtrLRC;
                }

                RemainingBytes = this.m_nBytesInCompressedBuffer - (int)uiParsedBytes;
                // A frame at this limit, 10 + 393216 bytes, still fits the 524288-byte buffer; a
                // larger length is treated as a false header, so only the STX is stepped over and
                // the search resumes.
                if (uMsgLen > 393216)
                {
                    string error = string.Format("{0}ParseCompressedMessage: invalid message length : uMessageLen[{1}]", this.Name, (int)uMsgLen);
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.High, error);
                    uiParsedBytes += 1;
                    uiEndOfMessageIndex = uiParsedBytes - 1;
                    continue;
                }

                // Frame incomplete, kept for the next call. Example: length 1000 with 600 bytes
                // from the STX onward: 600 < 1010, so it waits.
                if (RemainingBytes < (MinBytesForMessage + (int)uMsgLen))
                    break;

                // The payload starts right after the 10-byte header.
                int MessageBufferStart = (int)uiParsedBytes + MinBytesForMessage;
                if (MarketServerCore.TraceLog.Options.DebugParser)
                {
                    string logmsg = "";
                    logmsg = string.Format("{0} Found Compressed Message: idxNextByteToBeParsed[{1}] nBytesRemaining[{2}] DataLen[{3}]", this.Name, uiParsedBytes, RemainingBytes, uMsgLen);
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.High, logmsg);
                }

                // CRC32 over the payload only, header excluded.
                uint crc1 = CRC32.Crc32(m_CompressedMessageBuffer, (int)uiParsedBytes + MinBytesForMessage, (int)uMsgLen);
                // A mismatch is only logged; the payload is still decompressed and passed on.
                if (uiSecKey != crc1)
                {
                    string strLRC = string.Format("{0} Decompress: CRC Error expected[{1}] received[{2}] start[{3}] len[{4}]", this.Name, uiSecKey, crc1, MessageBufferStart, (int)uMsgLen);
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.High, strLRC);
                }
                // if we can decompress process the message;
                int outBytes = -1;
                // Only ZLib is handled; for any other algorithm outBytes stays -1 and the frame is
                // consumed as an invalid block.
                switch (m_CompressionAlgorithm)
                {
                    case enumCompressionAlgorithm.ZLib:
                        {
                            if (MessageBufferStart == 0)
                            {
                                MarketServerCore.Decompress_Zlib(m_uncompressedMessageBuffer, m_uncompressedMessageBuffer.Length, this.m_CompressedMessageBuffer, (int)uMsgLen, out outBytes);
                            }
                            else
                            {
                                // The payload is copied into its own array so the decompressor
                                // gets exactly uMsgLen bytes starting at offset 0.
                                Byte[] in1 = new Byte[uMsgLen];
                                Array.Copy(this.m_CompressedMessageBuffer, MessageBufferStart, in1, 0, uMsgLen);
                                MarketServerCore.Decompress_Zlib(m_uncompressedMessageBuffer, m_uncompressedMessageBuffer.Length, in1, (int)uMsgLen, out outBytes);
                            }
                        }
                        break;
                }
                // -1 is the no-output value set before the switch.
                if (outBytes != -1)
                {
                    if (MarketServerCore.TraceLog.Options.DebugParser)
                        MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0} Decompressed Block : clen[{1}] olen[{2}]", this.Name, uMsgLen, outBytes);

                    // Decompressed bytes enter the STX/ETX framing path, so one block may carry
                    // several messages or end partway through one, and AddBytes keeps that tail.
                    this.AddBytes(this.m_uncompressedMessageBuffer, outBytes);

                    // Counts decompressed size plus the 10 header bytes. Example: 200 output bytes
                    // add 210. This class only ever adds to the per-second counter.
                    m_in_bytes_uncompressed_this_second += (uint)(outBytes + MinBytesForMessage);
                    m_in_bytes_uncompressed_total += (uint)(outBytes + MinBytesForMessage);
                }
                else
                {
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0} Invalid decompression block detected", this.Name);
                }
                // The frame counts as consumed whether or not it decompressed.
                MessagesParsed++;
                // Example: frame at 0 with length 100 ends at 0 + 10 + 100 - 1 = 109, and parsing
                // resumes at 110.
                uiEndOfMessageIndex = uiParsedBytes + (uint)MinBytesForMessage + uMsgLen - 1;
                uiParsedBytes = uiEndOfMessageIndex + 1;
            }

            // All messages parsed
            if (MarketServerCore.TraceLog.Options.DebugParser)
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0} ParseCompressedMessages : complete messages parsed : " + MessagesParsed, this.Name);

            // Zero here means no frame or skip recorded an end, and the buffer is left as it is.
            if (uiEndOfMessageIndex != 0)
            {
                // Example: 150 bytes held, last frame ending at 109: 150 - 109 - 1 = 40 bytes move
                // to index 0.
                int BytesNotParsed = this.m_nBytesInCompressedBuffer - (int)uiEndOfMessageIndex - 1;
                if (BytesNotParsed < 0)
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "{0} ParseCompressedMessages : NotParsed negative {1} bytes", this.Name, BytesNotParsed);

                if (MarketServerCore.TraceLog.Options.DebugParser)
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "ParseCompressedMessages : NotParsed {0} bytes", BytesNotParsed);

                if (uiEndOfMessageIndex > 0 && BytesNotParsed > 0)
                {
                    // A leftover not starting with STX is only logged; the next call skips it as
                    // junk.
                    if (this.m_CompressedMessageBuffer[uiEndOfMessageIndex + 1] != ASCII.bASCII_STX)
                        MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "{0} ParseCompressedMessages : Moving block not starting with STX", this.Name);

                    // Overlapping copy within one array, which Array.Copy handles.
                    Array.Copy(this.m_CompressedMessageBuffer, uiEndOfMessageIndex + 1, this.m_CompressedMessageBuffer, 0, BytesNotParsed);
                }
                // Set even when nothing is left, which empties the buffer.
                this.m_nBytesInCompressedBuffer = BytesNotParsed;
            }

            if (MarketServerCore.TraceLog.Options.DebugParser)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0} ParseMessages : BytesInParseBuffer on exit " + m_nBytesInCompressedBuffer, this.Name);
            }
            // Runs without a debug guard: bytes left plus bytes parsed are compared with the count
            // on entry, and any difference is logged as an error.
            if (this.m_nBytesInCompressedBuffer + (int)uiParsedBytes != uTotalRawMsgCompressed)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "{0} ParseError : Parsedbytes " + uiParsedBytes, this.Name);
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : m_nBytesInCompressedBuffer " + m_nBytesInCompressedBuffer);
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : m_nBytesInCompressedBufferAtStart " + uTotalRawMsgCompressed);
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.err, enumTraceLogLevel.Medium, "ParseError : usMessagesParsed " + MessagesParsed);
            }
            // Frames consumed, including those that failed to decompress.
            return (int)MessagesParsed;
        }

        #region properties
        /// <summary>
        /// Reads the uncompressed count without taking the lock, so during a concurrent AddBytes
        /// the value may be from before or after that call's parse.
        /// </summary>
        public uint ByteInParseBuffer
        {
            get
            {
                return m_uBytesInReceiveBuffer;
            }
        }
        #endregion
    }
}
