/*
 * Turns raw bytes from a transport into MarketTalk messages, using a fixed-size receive buffer
 * that can hold partial frames between reads. AddBytes appends each read under a lock and then
 * parses synchronously. The parse scans for frames delimited by STX and ETX bytes, discards stray
 * bytes while reporting them through OnErrorParsed, and builds a MarketTalk from each complete
 * frame. Valid messages are passed to OnMessageParsed on the caller's thread. Any trailing
 * incomplete frame is moved to the start of the buffer to await the next read. Reset drops
 * whatever is buffered.
 */
using System;
using System.Linq;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
   /// <summary>
   /// MarketTalkParser takes a message on its underlying transport and parses for Market Talk messages
   /// </summary>
   public class MarketTalkParser : MarketServerObject
   {

      #region event handlers

      /// <summary>
      /// Raised once for each frame that yields a valid MarketTalk, from inside AddBytes while its
      /// lock is held.
      /// </summary>
      public delegate void MessageParsedHandler(MarketTalk mt);

      public event MessageParsedHandler OnMessageParsed;

      /// <summary>
      /// Receives a description and a copy of the bytes being discarded. It is raised only when a
      /// handler is attached.
      /// </summary>
      public delegate void ErrorParsedHandler(object src, ErrorParsedEventArgs ErrorParsed);

      public event ErrorParsedHandler OnErrorParsed;
      #endregion event handlers

      private readonly ILog log = LoggerFactory.GetLogger("MTParser");

      /// <summary>
      /// Compression Algorithm to use when processing messages
      /// </summary>
      private enumCompressionAlgorithm m_CompressionAlgorithm = enumCompressionAlgorithm.None;

      /// <summary>
      /// The array is allocated once at the constructor's size and never grows.
      /// m_uBytesInReceiveBuffer counts the valid bytes from index 0, and that count never exceeds
      /// m_uReceiveBufferSz.
      /// </summary>
      private byte[] m_bytesReceiveBuffer = null;
      private uint m_uBytesInReceiveBuffer = 0;
      private uint m_uReceiveBufferSz = 0;

      /// <summary>
      /// Constructure
      /// </summary>
      public MarketTalkParser(string strParserName, int nReceiveBufferSz, 
         enumCompressionAlgorithm CompressionAlgorithm)
      {
         // Set
         Name = strParserName;
         // The capacity must hold any unfinished frame plus the next read, because AddBytes
         // rejects a read that would not fit.
         m_uReceiveBufferSz = (uint) nReceiveBufferSz;
         m_bytesReceiveBuffer = new byte[m_uReceiveBufferSz];
         m_CompressionAlgorithm = CompressionAlgorithm;
         Reset();
      }

      #region public methods

      /// <summary>
      /// Reset Parser - call when lower layer has been cleaned
      /// </summary>
      public void Reset()
      {
         // Only the byte count is zeroed; the array contents stay as they are. A warning records
         // how many buffered bytes were lost.
         if (m_uBytesInReceiveBuffer != 0)
         {
            log.Warn("MarketTalk Parser : " + Name + " : Reset disgarding " + m_uBytesInReceiveBuffer + " bytes",
               Component.Parser);
         }
         m_uBytesInReceiveBuffer = 0;
      }

      /// <summary>
      /// Add buffer, parse it and then do any callbacks needed when we have a complete message
      /// </summary>
      public bool AddBytes(byte[] inBytes, int nBytesRead)
      {
         // Need to Lock this function in case we decide to get cute with the multithreaded callbacks
         lock (this)
         {
            // The whole read is rejected and nothing is copied. For example, with a capacity of
            // 1024 and 1000 bytes buffered, a 30-byte read returns false and the buffer is
            // unchanged.
            if (m_uBytesInReceiveBuffer + nBytesRead > m_uReceiveBufferSz)
            {
               log.Error("MarketTalk Parser : " + Name + " : Buffer Overflow", null, Component.Parser);
               return false;
            }
            // New bytes are appended after the leftover partial frame, so a frame split across
            // reads is joined before parsing.
            System.Array.Copy(inBytes, 0, m_bytesReceiveBuffer, m_uBytesInReceiveBuffer, nBytesRead);
            m_uBytesInReceiveBuffer += (uint) (nBytesRead);

            // Parse and process
            ParseMessagesInBuffer();
         }
         return true;
      }


      #endregion public methods

      #region private methods

      /// <summary>
      /// Parse the current byte buffer and take the appropriate actions
      /// </summary>
      private uint ParseMessagesInBuffer()
      {
         // ulParsed is the scan cursor. uiMessageEnd is the index of the last byte consumed,
         // either a frame's ETX or the end of a discard, and it decides what is kept after the
         // loop.
         uint usMessagesParsed = 0;
         UInt32 ulParsed = 0;
         UInt32 uiMessageStart = 0;
         UInt32 uiMessageEnd = 0;
         UInt32 ulBytesProcessed = 0;
         UInt32 m_uBytesInReceiveBufferAtStart = m_uBytesInReceiveBuffer;
		 // An empty buffer parses nothing and leaves the state untouched.
		 if (m_uBytesInReceiveBuffer == 0)
		 {
			 return 0;
		 }

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("ParseMessages : BytesInParseBuffer on enter " + m_uBytesInReceiveBuffer, Component.Parser);
         }
         try
         {
            while (ulParsed < m_uBytesInReceiveBuffer)
            {
               // If the cursor is not on STX, the parser checks whether any STX follows. When one
               // does, nothing is dropped yet; the second check below skips up to it.
               if (m_bytesReceiveBuffer[ulParsed] != ASCII.bASCII_STX)
               {
                  int nstx = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_STX,
                     (int) ulParsed, (int) (m_uBytesInReceiveBuffer - ulParsed));
                  UInt32 uBytesToDisgard = 0;

                  if (nstx == -1)
                  {
                        // With no STX anywhere in the rest of the buffer, every remaining byte is
                        // discarded.
                        uBytesToDisgard = m_uBytesInReceiveBuffer - ulParsed;
                     if (OnErrorParsed != null)
                     {
                        byte[] bad = new byte[uBytesToDisgard];
                        System.Array.Copy(m_bytesReceiveBuffer, ulParsed, bad, 0, uBytesToDisgard);
                        ErrorParsedEventArgs ea = new ErrorParsedEventArgs(Name + " STX not detected at start of message, discarding [" + uBytesToDisgard + "] bytes", bad);
                        // Issue a parsing errror
                        OnErrorParsed(this, ea);
                        log.Warn(Name + "ParseError : Parsedbytes " + ulParsed,
                           Component.Parser);
                        log.Warn("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, Component.Parser);
                        log.Warn(
                           "ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart,
                           Component.Parser);
                        log.Warn("ParseError : usMessagesParsed " + usMessagesParsed, Component.Parser);
                     }

                     // Moving the cursor and uiMessageEnd to the buffer's end makes the compaction
                     // below empty the buffer.
                     ulParsed += uBytesToDisgard;
                     uiMessageEnd = ulParsed - 1;


                  }
               }
               int nIndex = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_ETX, (int) ulParsed,
                  (int) (m_uBytesInReceiveBuffer - ulParsed));

               // No ETX yet means the frame is incomplete. The loop stops and the bytes from the
               // cursor onward are kept for the next call.
               if (nIndex == -1)
               {
                  // Didn't find end of message, break use what is in the buffer to create the next market talk message

                  break;
               }

               // Handles junk that sits before the next frame, including an ETX that appears
               // before any STX.
               if (m_bytesReceiveBuffer[ulParsed] != ASCII.bASCII_STX)
               {
                  // We have an error - either ETX before STX or no start
                  int nstx = MarketServerCore.MyIndexOf(m_bytesReceiveBuffer, ASCII.bASCII_STX,
                     (int) ulParsed, (int) (nIndex - ulParsed));
                  UInt32 uBytesToDisgard = 0;

                  if (nstx == -1)
                  {

                     // With no STX before the ETX, everything through the ETX is dropped. For
                     // example, cursor 0 and ETX at 4 discard 5 bytes, and the scan restarts at 5.
                     uBytesToDisgard = (uint)(nIndex - ulParsed) + 1;
                     if (OnErrorParsed != null)
                     {

                        byte[] bad = new byte[uBytesToDisgard];
                        System.Array.Copy(m_bytesReceiveBuffer, ulParsed, bad, 0, uBytesToDisgard);
                        ErrorParsedEventArgs ea = new ErrorParsedEventArgs(Name + " STX not detected at start of message, discarding [" + uBytesToDisgard + "] bytes", bad);

                        // Issue a parsing errror
                        OnErrorParsed(this, ea);
                        log.Warn(Name + " ParseError : Parsedbytes " + ulParsed,
                           Component.Parser);
                        log.Warn("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, Component.Parser);
                        log.Warn(
                           "ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart,
                           Component.Parser);
                        log.Warn("ParseError : usMessagesParsed " + usMessagesParsed, Component.Parser);
                     }

                     ulParsed += uBytesToDisgard;
                     uiMessageEnd = ulParsed - 1;
                     continue;
                  }

                  // An STX lies before the ETX, so only the bytes before it are skipped. These
                  // warnings are logged even when no error handler is attached.
                  uBytesToDisgard = (uint)(nstx - ulParsed);

                  if(OnErrorParsed != null)
                  {

                     byte[] bad = new byte[uBytesToDisgard];
                     System.Array.Copy(m_bytesReceiveBuffer, ulParsed, bad, 0, uBytesToDisgard);
                     ErrorParsedEventArgs ea = new ErrorParsedEventArgs(Name + " STX not detected at start of message, discarding [" + uBytesToDisgard + "] bytes", bad);

                     // Issue a parsing errror
                     OnErrorParsed(this, ea);
                  }
                  log.Warn(Name + " ParseError : Parsedbytes " + ulParsed,
                     Component.Parser);
                  log.Warn("ParseError : m_uBytesInReceiveBuffer " + m_uBytesInReceiveBuffer, Component.Parser);
                  log.Warn("ParseError : m_uBytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart,
                     Component.Parser);
                  log.Warn("ParseError : usMessagesParsed " + usMessagesParsed, Component.Parser);


                  ulParsed += uBytesToDisgard;

               }
               uiMessageStart = ulParsed;

               uiMessageEnd = (uint) nIndex;

               // A frame runs from STX through ETX inclusive. For example, STX at 10 and ETX at 19
               // give a length of 10, and the cursor moves to 20.
               UInt32 uiMessageLen = uiMessageEnd - uiMessageStart + 1;


               ulParsed += uiMessageLen;

               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("Found MessageLen : " + uiMessageLen + " idxStart " + uiMessageStart + " idxEnd " + uiMessageEnd + " idxParsed " + ulParsed,
                     Component.None);
               }

               // ulBytesProcessed counts only frame bytes, not discarded ones. The message count
               // rises before construction, so it includes frames that fail to build.
               ulBytesProcessed += uiMessageLen;
               usMessagesParsed++;
               MarketTalk mt = null;
               // A frame that throws during construction is logged with its raw bytes and skipped.
               // Its bytes are still consumed, so the loop goes on with the next frame.
               try
               {
                  // Create and send back the market talk message and do any necessary decompression of body.
                     mt = new MarketTalk(m_bytesReceiveBuffer, (int) uiMessageStart,
                        (int) uiMessageLen);
                     mt.MessageReceived = HighResolutionDateTime.GetPerformanceCounter();
               }
				catch (OutOfMemoryException ex)
				{
					log.Syslog(Severity.FATAL, "Out Of memory Exception: creating incoming markettalk message");
					log.Fatal("OutOfMemoryException: " + ex.Message, ex, Component.None);
				}
				catch (Exception ex)
				{
					log.Error("ParseMessages(): Exception while instantiating: " + ex.Message + " MessageLen : " + uiMessageLen,
								 ex, Component.None);
					// make sure we log as much as we can.
					log.Error("ParseMessages(): Receive Buffer length: " + m_bytesReceiveBuffer.Length, null, Component.None);
					log.Error("ParseMessages(): StartOfMessageIndex: " + uiMessageStart + ", MessageLenght=" + uiMessageLen, null, Component.None);
					if (uiMessageLen != 0)
					{
						byte[] problemArray = new byte[uiMessageLen];
						Array.Copy(m_bytesReceiveBuffer, uiMessageStart, problemArray, 0, uiMessageLen);
						LoggingUtils.LogBytes(log, Severity.ERROR, Component.None, problemArray);
					}
				}
				// Ignore null messages //////////////////////////////////////////////////////////
				if (mt == null)
				{
					continue;
				}

				// Log incoming markettalk message
               if (LoggerFactory.Configuration.LogProtocol)
               {
                  LoggingUtils.LogProtocol(Name, true, mt);
               }
               
               // Invalid messages are logged and dumped, but never reach OnMessageParsed.
               bool fValid = mt.Valid;
               if (!fValid)
               {
                  log.Error("MT Parsed an invalid message : " + mt.LastErrorString, null, Component.Parser);
						// recreate the read-only message, if it was changed by the compression algorithm
						mt = new MarketTalk(m_bytesReceiveBuffer, (int) uiMessageStart, (int) uiMessageLen);
						mt.MessageReceived = HighResolutionDateTime.GetPerformanceCounter();
                  LoggingUtils.Dump(log, Severity.ERROR, mt);
               }
               else
               {
                  // Issue the callback
                  if (OnMessageParsed != null)
                  {
                     // A ThreadAbortException from a handler is caught without logging. Other
                     // handler exceptions are logged with a message dump, and parsing continues.
                     try
                     {
                        OnMessageParsed(mt);
                     }
                     catch(System.Threading.ThreadAbortException)
                     {
                     }
                     catch (Exception ex)
                     {
                        // We don't want to rethrow these exceptions from client code, so that the connections stay alive.
                        log.Error("MarketTalkParser : Exception Detected while processing OnMessageParsed : " + ex.Message,
                           ex, Component.None);
                        LoggingUtils.Dump(log, Severity.ERROR, mt);
                     }
                  }
               }
            }

         }
         catch (Exception ex)
         {
            // An exception outside the per-frame handling ends the scan. Compaction below still
            // runs for whatever had been consumed up to that point.
            log.Error("MarketTalkParser:ProcessMTMessage:Exception:" + ex.Message, ex, Component.None);
         }

         // The buffer is compacted when at least one frame was parsed or bytes were discarded;
         // otherwise all buffered bytes are kept for the next call.
         if (usMessagesParsed != 0 || ulParsed != 0)
         {
            // We parsed out some messages leaving some extra bytes at the end
            // of the buffer - copy these down leaving only the extra bytes in the buffer
            var remainingBytes = (int) (m_uBytesInReceiveBuffer - uiMessageEnd) - 1;
            // A negative count is logged and then treated as zero by the else branch, which
            // empties the buffer.
            if (remainingBytes < 0)
            {
               log.Error(Name + " ParseCompressedMessages : NotParsed negative " + remainingBytes + " bytes", null,
                  Component.None);
            }
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug(Name + " ParseMessages : NotParsed " + remainingBytes, Component.Parser);
            }
            if (remainingBytes > 0)
            {
               System.Array.Copy(m_bytesReceiveBuffer, uiMessageEnd + 1, m_bytesReceiveBuffer, 0, remainingBytes);
               m_uBytesInReceiveBuffer = (uint) remainingBytes;
            }
            else
            {
               m_uBytesInReceiveBuffer = 0;
            }
         }
         else
         {
            // Didn't parse any messages, this maybe because we haven't received them all
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("ParseMessages : no complete messages found in buffer",
                  Component.Parser);
            }
         }

         // When parser debugging is on, an error is logged if the remaining bytes plus the frame
         // bytes do not add up to the starting count. Because discarded bytes are not counted, a
         // discard also triggers this log.
         if (MarketServerCore.TraceLog.Options.DebugParser && (m_uBytesInReceiveBuffer + ulBytesProcessed != m_uBytesInReceiveBufferAtStart))
         {
            log.Error("ParseError : Parsedbytes " + ulParsed, null, Component.None);
            log.Error("ParseError : BytesInReceiveBuffer " + m_uBytesInReceiveBuffer, null, Component.None);
            log.Error(
               "ParseError : BytesInReceiveBufferAtStart " + m_uBytesInReceiveBufferAtStart,
               null, Component.None);
            log.Error("ParseError : MessagesParsed " + usMessagesParsed, null, Component.None);
         }

         // Returns the number of frames found, including any whose MarketTalk construction failed.
         return usMessagesParsed;
      }

      /// <summary>
      /// Accepts a frame only if it starts with STX, ends with ETX and is longer than 3 bytes. For
      /// example, STX, one byte, ETX has length 3 and is rejected.
      /// </summary>
      private bool ValidateMessage(byte[] bytes, int nStart, int nMessageLen)
      {
         if (bytes[nStart] != ASCII.bASCII_STX)
         {
            log.Error(Name + ": Protocol Violation : STX not detected : bytes in buffer " +
                      m_uBytesInReceiveBuffer,
               null, Component.Parser);

            return false;
         }
         if (bytes[nStart + nMessageLen - 1] != ASCII.bASCII_ETX)
         {
            log.Error(Name + ":Protocol Violation : STX not detected : bytes in buffer " +
                      m_uBytesInReceiveBuffer,
               null, Component.Parser);

            return false;
         }

         if (nMessageLen <= 3)
         {
            log.Error("Message with invalid length found : " + nMessageLen, null, Component.Parser);
            return false;
         }

         return true;
      }

      #endregion private methods

      #region helper methods

      /// <summary>
      /// Parsed Bytes in Parse Buffer
      /// </summary>
      public UInt32 ByteInParseBuffer
      {
         // The number of bytes still buffered, which is the unfinished frame waiting for more
         // input.
         get { return m_uBytesInReceiveBuffer; }
      }

      #endregion helper methods
   }
}
