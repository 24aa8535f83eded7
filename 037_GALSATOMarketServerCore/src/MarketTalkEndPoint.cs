/*
 * Runs one MarketTalk connection over a connected socket. Inbound, an async receive loop copies
 * each chunk into a locked queue. A poll-driven stage drains that queue into a MarketTalkParser,
 * first unpacking framed ZLib blocks when compression is on, and the parser's messages come back
 * out as events. Outbound, messages are rendered into a send buffer, or into a to-be-compressed
 * buffer that is packed into framed blocks, and sent by async writes either at once (blocking
 * interval 0) or when PollOften or Flush drains them. The caller must construct the endpoint, call
 * StartSocketProcessing with a connected socket, then call PollOften often and PollSecond each
 * second; PollSecond drives heartbeats and closes an idle peer, and Kill tears the connection
 * down.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GALSATO.MarketServer.Core.Logging;


namespace GALSATO.MarketServer.Core
{
   /// <summary>
   /// Registers itself with MarketServerCore.StatisticsManager while a socket is being processed
   /// and supplies per-second and total counters through the StatisticsGeneratorObject overrides
   /// below.
   /// </summary>
   public class MarketTalkEndPoint : StatisticsGeneratorObject
   {
      /// <summary>
      /// Signature shared by OnConnectionAvailable and OnConnectionUnavailable; the args are null
      /// on the available event and carry the error message on the unavailable one.
      /// </summary>
      public delegate void SocketStatusHandler(object src, ConnectionErrorEventArgs ea);
      public delegate void ConnectionStatusHandler(object src, ConnectionErrorEventArgs ea);
      public delegate void MessageParsedHandler(MarketTalk mt);
      public delegate void ErrorParsedHandler(Object src,ErrorParsedEventArgs ErrorParsed);

      /// <summary>
      /// Raised at the end of StartSocketProcessing, after the first receive has been posted and
      /// statistics registration is done.
      /// </summary>
      public event SocketStatusHandler OnConnectionAvailable;
      /// <summary>
      /// Raised by Kill only when its caller asks for an event; any exception thrown by a
      /// subscriber is caught and logged.
      /// </summary>
      public event SocketStatusHandler OnConnectionUnavailable;
      /// <summary>
      /// Raised for every message the parser produces, including heartbeat requests and responses
      /// after this class has handled them itself.
      /// </summary>
      public event MessageParsedHandler OnMessageParsed;
      /// <summary>
      /// Carries parser errors forwarded from MarketTalkParser and also framing errors found in
      /// incoming compressed data.
      /// </summary>
      public event ErrorParsedHandler OnErrorParsed;
      
      public enum enumEndPointType
      {
         EndPoint_Unknown,
         EndPoint_Client,
         EndPoint_Server
      }

      ILog log = LoggerFactory.GetLogger("MTEndPoint");

      /// <summary>
      /// Size of the single receive buffer reused by every BeginReceive, 262144 bytes (256 KiB).
      /// </summary>
      public const int DEFAULT_MAX_SOCKET_READ_BYTES = 262144;
      /// <summary>
      /// Also sets bufferSizeCompressed: 9 × 262144 = 2,359,296 bytes.
      /// </summary>
      public const int DEFAULT_MAX_BYTES_PER_SENDOP = 262144;
      /// <summary>
      /// Upper bound on a compressed block: outgoing data is cut into chunks of at most 393216
      /// bytes, and an incoming frame whose length field exceeds it is rejected.
      /// </summary>
      public const int MAX_COMPRESSED_MESSAGE_LEN = 393216;
      public const int DEFAULT_BLOCK_BYTES = 32768;
      /// <summary>
      /// Protocol version numbers; 110 is the default required version and is handed to the
      /// permission renderer through ProtocolVersion.
      /// </summary>
      public const int MARKETTALK_VERSION_100_MMF2 = 100;
      public const int MARKETTALK_VERSION_110_MMF3 = 110;

      /// <summary>
      /// 2,359,296 bytes; sizes the to-be-compressed, incoming compressed and decompressed buffers.
      /// </summary>
      protected int bufferSizeCompressed = (DEFAULT_MAX_BYTES_PER_SENDOP * 9);

      /// <summary>
      /// Scratch 10-byte header written in front of each outgoing compressed block: STX byte,
      /// algorithm byte, then the length and the CRC at the offsets given by VMTConstants.
      /// </summary>
      private byte[] bytesMsgHeader = new Byte[10];
      private byte[] bytesLen;
      private byte[] bytesCRC;

      /// <summary>
      /// Staging copy of one chunk before compression; its size is one byte more than
      /// MAX_COMPRESSED_MESSAGE_LEN, so the largest chunk fits.
      /// </summary>
      private byte[] m_ToCompressBuffer = new byte[393217];
      /// <summary>
      /// Receives Compress_Zlib output; 786432 is twice MAX_COMPRESSED_MESSAGE_LEN.
      /// </summary>
      private byte[] m_CompressedBuffer = new byte[786432];

      /// <summary>
      /// Counts ProcessInQueue calls, whether or not a chunk was waiting; shown only in statistics.
      /// </summary>
      private long m_ProcessInQueueCount = 0;

      /// <summary>
      /// Built fresh in StartSocketProcessing for each socket and set to null by Reset.
      /// </summary>
      MarketTalkParser m_MyMarketTalkParser = null;

      Socket m_sockEndPoint = null;
      /// <summary>
      /// Shared by every receive; OnReadComplete copies the bytes out before the next BeginReceive
      /// can overwrite them.
      /// </summary>
      byte[] m_bytesReceiveBuffer = new byte[DEFAULT_MAX_SOCKET_READ_BYTES];      
      
      /// <summary>
      /// Bytes waiting at the front of m_bytesToBeSentBuffer; that array is also the lock object
      /// that guards this count.
      /// </summary>
      UInt32 m_uBytesInSendBuffer = 0;
      byte[] m_bytesToBeSentBuffer = null;

      /// <summary>
      /// Seconds of silence before a heartbeat request goes out; 0 turns PollSecond off.
      /// </summary>
      int m_nHeartbeatInterval = 30;

      int m_nReceiveBufferSz = 0;
      int m_nSendBufferSz = 0;
      bool m_fLoggedOn = false;
      enumCompressionAlgorithm m_CompressionAlgorithm = enumCompressionAlgorithm.None;
      /// <summary>
      /// Zero means each message is rendered, compressed and written at once; any other value
      /// leaves bytes buffered until ProcessSendBuffers, Flush or a finished write sends them.
      /// </summary>
      public int m_nBlockingInterval = 50;


      enumEndPointType m_EndPointType = enumEndPointType.EndPoint_Unknown;
      /// <summary>
      /// Baseline for heartbeat idle time; updated by every parsed inbound message and by Reset.
      /// </summary>
      DateTime m_dateTimeLastMessageReceived = DateTime.Now;

      /// <summary>
      /// Set once a heartbeat request has been sent; cleared by a response, by Reset, or when
      /// CheckForSessionTimeout finds recent traffic.
      /// </summary>
      bool m_fWaitingForHeartbeatResponse = false;

            
      /// <summary>
      /// Rendered but not yet compressed outgoing bytes, also used as their lock; allocated in the
      /// constructor when compression is chosen, otherwise on first compressed write.
      /// </summary>
      byte[] m_bytesToBeCompressedBuffer = null;
      int m_nBytesInToBeCompressedBuffer = 0;

      /// <summary>
      /// Incoming compressed bytes that wait here until a whole frame is present;
      /// AddCompressedBytes locks on this array.
      /// </summary>
      byte[] m_CompressedMessageBuffer = null;
      int m_nBytesInCompressedBuffer = 0;
      /// <summary>
      /// Output area for each decompressed block before it is passed to the parser.
      /// </summary>
      byte[] m_uncompressedMessageBuffer = null;

      /// <summary>
      /// Bytes handed to BeginSend minus bytes confirmed by EndSend, together with the count of
      /// sends in flight; both are diagnostic only.
      /// </summary>
      Int64 m_lNotSentBytes = 0;
      UInt32 m_usSimultaneousSends = 0;
      string m_strName = "";

      /// <summary>
      /// Handle of the latest BeginSend, cleared in OnWriteComplete; Flush waits on it to become
      /// null.
      /// </summary>
      IAsyncResult m_arSend = null;
      AsyncCallback m_callbackOnRead = null;
      AsyncCallback m_callbackOnWrite = null;

      Int32 m_nLatencyMS = 0;

      /// <summary>
      /// Received chunks in arrival order, filled by OnReadComplete on the socket callback thread
      /// and drained by ProcessInQueue; both sides lock on the list itself.
      /// </summary>
      LinkedList<Byte[]> m_inQueue = new LinkedList<Byte[]>();
      int m_BytesInQueue = 0;

      /// <summary>
      /// Set by Stop and cleared by Reset; while set, ProcessIncomingData does nothing and a
      /// zero-byte read causes no Kill.
      /// </summary>
      bool m_fShutdown = false;
      /// <summary>
      /// Guards Kill against running again while it is already tearing down, for example from a
      /// socket callback.
      /// </summary>
      bool m_fKilling = false;
      bool m_fReading = false;
      /// <summary>
      /// Markers set around BeginReceive, EndReceive and the queue insert so that status output can
      /// show where a socket thread is blocked.
      /// </summary>
      bool m_fsockWaitingForEndReceive = false;
      bool m_fsockAboutToBeginReceive = false;
      bool m_fsockWaitingToWriteToInQueue = false;

      int m_nRequiredVersion = MARKETTALK_VERSION_110_MMF3;
      /// <summary>
      /// Turns header and body into bytes for every outgoing message; it can be replaced through
      /// PermissionRenderer.
      /// </summary>
      IMarketTalkPermissionRenderer m_iMarketTalkPermissionRenderer = new MarketTalkNonPermissionRenderer();

      /// <summary>
      /// The last-second fields hold snapshots copied by CalcSecondBasedStatistics from the
      /// this-second counters.
      /// </summary>
      UInt64 m_in_messages_last_second = 0;
      UInt64 m_out_messages_last_second = 0;

      UInt64 m_in_messages_this_second = 0;
      UInt64 m_out_messages_this_second = 0;
      
      UInt64 m_in_bytes_last_second = 0;
      UInt64 m_out_bytes_last_second = 0;

      UInt64 m_in_bytes_uncompressed_last_second = 0;
      UInt64 m_out_bytes_uncompressed_last_second = 0;

      UInt64 m_in_bytes_this_second = 0;
      UInt64 m_out_bytes_this_second = 0;

      UInt64 m_in_bytes_uncompressed_this_second = 0;
      UInt64 m_out_bytes_uncompressed_this_second = 0;

      UInt64 m_in_bytes_uncompressed_total = 0;
      UInt64 m_out_bytes_uncompressed_total = 0;


      UInt64 m_in_bytes_total = 0;
      UInt64 m_out_bytes_total = 0;

      UInt64 m_in_msg_total = 0;
      UInt64 m_out_msg_total = 0;

      UInt64 m_total_buffer_overflows = 0;

      /// <summary>
      /// Counts writes started by ProcessSendBuffers; used as the divisor of the blocking ratio in
      /// statistics.
      /// </summary>
      UInt64 m_nBlockSends = 0;
      /// <summary>
      /// Incremented for every SendMessageToServer call, including messages dropped for lack of a
      /// socket.
      /// </summary>
      UInt64 m_u64MessageSequence = 0;

      public MarketTalkEndPoint(
         enumEndPointType endPointType,
         string strName,
         int nReceiveBufferSz,
         int nSendBufferSz,
         int nHeartbeatInterval,
         enumCompressionAlgorithm CompressionAlgorithm,
         int nBlockingInterval,
         MarketServerCredentials msCredentials)
      {
         // Both callback delegates are made once here so that every BeginReceive and BeginSend
         // reuses them.
         m_callbackOnRead = new AsyncCallback(OnReadComplete);
         m_callbackOnWrite = new AsyncCallback(OnWriteComplete);

         m_nSendBufferSz = nSendBufferSz;
         m_nReceiveBufferSz = nReceiveBufferSz;
         m_nBlockingInterval = nBlockingInterval;

         // The send buffer size limits how much a rendered message, or a 10-byte header plus a
         // compressed block, can occupy before a write or a Kill is forced.
         m_bytesToBeSentBuffer = new byte[m_nSendBufferSz];

         m_MyMarketTalkParser = null;
         m_strName = strName;
         m_dateTimeLastMessageReceived = TimeServer.TimeNow;
         m_EndPointType = endPointType;

         m_CompressionAlgorithm = CompressionAlgorithm;

         m_nHeartbeatInterval = nHeartbeatInterval;

         // The to-be-compressed buffer is only made when compression is chosen at construction;
         // the compressed write paths allocate it later if it is still null.
         if (CompressionAlgorithm != enumCompressionAlgorithm.None)
         {
            m_bytesToBeCompressedBuffer = new byte[bufferSizeCompressed];
         }

         m_CompressedMessageBuffer = new byte[bufferSizeCompressed];
         m_uncompressedMessageBuffer = new byte[bufferSizeCompressed];

         m_nBytesInCompressedBuffer = 0;
         m_nBytesInToBeCompressedBuffer = 0;

         m_arSend = null;

      }
      /// <summary>
      /// Unregisters from statistics, ignoring any error from that, and marks the endpoint shut
      /// down; the socket is left as it is.
      /// </summary>
      public void Stop()
      {
         try
         {
            MarketServerCore.StatisticsManager.RemoveComponent(this);

         }
         catch (System.Exception) { }

         m_fShutdown = true;
      }

      /// <summary>
      /// Returns false when the socket is null or not connected, or when the parser cannot be
      /// built; in the second case the socket has already been stored and named.
      /// </summary>
      public bool StartSocketProcessing(Socket sock)
      {
         log.Debug("Start Socket Processing for : " + Name, Component.Parser);
         if (sock == null || !sock.Connected)
         {
            log.Warn("StartSocketProcessing(): Cannot start processing : socket null or not connected", Component.Parser);
            return false;
         }

         // Clears counters, flags and buffer fill levels left over from any earlier connection
         // before the new socket is taken on.
         Reset();

         m_sockEndPoint = sock;
         if (m_EndPointType == enumEndPointType.EndPoint_Server)
         {
            // The endpoint type only chooses the display-name prefix; Name can overwrite it later
            // and passes the new name on to the parser.
            m_strName = "UnknownClient@" + m_sockEndPoint.RemoteEndPoint.ToString();
         }
         else
         {
            m_strName = "MarketServer@" + m_sockEndPoint.RemoteEndPoint.ToString();
         }

         log.Debug("Create Parser for : " + Name + " ReceiveBufSz: " + m_nReceiveBufferSz, Component.Parser);
         try
         {
            // The parser gets the configured receive size and the compression setting; its two
            // events are wired to the handlers below.
            m_MyMarketTalkParser = new MarketTalkParser("parser of :" + m_strName, m_nReceiveBufferSz, m_CompressionAlgorithm);
            m_MyMarketTalkParser.OnMessageParsed += new MarketTalkParser.MessageParsedHandler(MyMarketTalkParser_OnMessageParsed);
            m_MyMarketTalkParser.OnErrorParsed += new MarketTalkParser.ErrorParsedHandler(MyMarketTalkParser_OnErrorParsed);
         }
         catch (System.Exception ee)
         {
            log.Error("CreateParser Excepton : " + Name + " : " + ee.Message,ee, Component.None);
            return false;
         }

         log.Debug("Start Read : " + Name, Component.Parser);
         // The read loop starts before OnConnectionAvailable fires, so data may already be queued
         // when subscribers run.
         StartRead();

         MarketServerCore.StatisticsManager.RegisterComponent(this);

         if (OnConnectionAvailable != null)
         {
            log.Debug("Issue Available Event for : " + Name, Component.Parser);
            OnConnectionAvailable(this, null);
         }

         log.Debug("StartSocketProcessing complete for : " + Name, Component.Parser);
         return true;
      }

      /// <summary>
      /// Runs on the thread that feeds the parser, which is the thread calling PollOften through
      /// ProcessInQueue and AddCompressedBytes.
      /// </summary>
      void MyMarketTalkParser_OnMessageParsed(MarketTalk msUpdate)
      {
         try
         {
            // Update last message timestamp...
            m_dateTimeLastMessageReceived = TimeServer.TimeNow;

            m_in_messages_this_second++;
            m_in_msg_total++;

            switch (msUpdate.MessageType)
            {
               // Heartbeat messages are answered or measured first and then forwarded like any
               // other message.
               case MTProtocol.VMT_MSG_HEARTBEAT_REQUEST:
                  ProcessHeartbeatRequestMessage(msUpdate);
                  
                  if (OnMessageParsed != null)
                  {
                     OnMessageParsed(msUpdate);
                  }
                  
                  break;
               case MTProtocol.VMT_MSG_HEARTBEAT_RESPONSE:
                  ProcessHeartbeatResponseMessage(msUpdate);

                  if (OnMessageParsed != null)
                  {
                     OnMessageParsed(msUpdate);
                  }

                  break;
               default:
                  if (OnMessageParsed != null)
                  {
                     OnMessageParsed(msUpdate);
                  }
                  break;
            } // end switch
         }
         catch (System.Exception e)
         {
            log.Error("Exception Detected while processing OnMessageParsed : " + e.Message, e, Component.None);
         }
      } // end msg parsed

      /// <summary>
      /// Passes the parser's error event through unchanged, keeping the parser as the sender.
      /// </summary>
      void MyMarketTalkParser_OnErrorParsed(object src, ErrorParsedEventArgs ErrorParsed)
      {
         if( OnErrorParsed!=null )
         {
            OnErrorParsed(src,ErrorParsed);
         }
      }

      /// <summary>
      /// Builds the reply from the peer's request id and request timestamp and sends it through the
      /// normal send path, so it is compressed when compression is on.
      /// </summary>
      private void ProcessHeartbeatRequestMessage(MarketTalk msUpdate)
      {
         string strTimestamp = msUpdate.Header.GetField(MTProtocol.VMT_FID_HB_REQUEST_TIMESTAMP);
         string strRequest = msUpdate.Header.GetField(MTProtocol.VMT_FID_REQUEST_ID);

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
         {
            log.Debug("VMT_MSG_HEARTBEAT_REQUEST : EndPoint " + Name +
               " received heartbeat request from " + Name +
               " : timestamp : " + strTimestamp,
               Component.Api);
         }

         MarketTalk mt = MarketTalkMessageBuilder.BuildHeartbeatResponseMessage(strRequest, strTimestamp);
         SendMessageToServer(mt);
      }
      /// <summary>
      /// Measures round-trip latency from the request timestamp echoed back by the peer, which is
      /// the value this endpoint placed in its own request.
      /// </summary>
      private void ProcessHeartbeatResponseMessage(MarketTalk msUpdate)
      {
         string strTimestamp = msUpdate.Header.GetField(MTProtocol.VMT_FID_HB_RESPONSE_TIMESTAMP);
         string strSendTimestamp = msUpdate.Header.GetField(MTProtocol.VMT_FID_HB_REQUEST_TIMESTAMP);

         // Cleared before parsing, so a response with an unreadable timestamp still ends the wait.
         m_fWaitingForHeartbeatResponse = false;
         try
         {
            // parse out time

            string[] strTimestampParts = strSendTimestamp.Split(' ');
            // Only the first two space-separated parts are parsed; fewer than two parts throws,
            // which is caught below and leaves the latency unchanged.
            string strSentDate = strTimestampParts[0] + " " + strTimestampParts[1];

            DateTime dtm = DateTime.Parse(strSentDate);
            DateTime dtmNow = DateTime.Now;

            TimeSpan ts = dtmNow - dtm;

            // For example, a request timestamp 120 ms before the current local time gives a
            // latency of 120; a negative result is logged but still stored.
            m_nLatencyMS = (int)ts.TotalMilliseconds;

            if (m_nLatencyMS < 0)
            {
               log.Error("VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name +
                  " latency err: " + strSendTimestamp+ 
                  " : now "+dtmNow.ToLongTimeString()+"."+dtmNow.Millisecond.ToString(),
                  null, Component.None);
            }

         }
         catch (Exception e)
         {
            log.Error("VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name +
               " received response from " + Name +
               " : Failed to parse Timestamp : " + e.Message + 
               " : " + strSendTimestamp,e,Component.None);
            return;
         }

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Api, Severity.DEBUG))
         {
            log.Debug("VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name +
               " received response from " + Name +
               " : timestamp : " + strTimestamp + 
               " : Latency  : " + m_nLatencyMS,
               Component.Api);
         }
      } // End ProcessHeartbeatResponseMessage


      /// <summary>
      /// Closes the socket, allowing up to 100 seconds for queued data to go out, but does not null
      /// it or raise events; the pending receive then completes on a closed socket and
      /// OnReadComplete calls Kill.
      /// </summary>
      public virtual void ForceClose(string strErrorMessage)
      {
         log.Debug("ForceClose:Closing socket connection for : " + Name + " : " + strErrorMessage, Component.None);
         if (m_sockEndPoint != null)
         {
            m_sockEndPoint.Close(100);
         }
      }
      /// <summary>
      /// Tears the connection down: unregisters statistics, closes and drops the socket, empties
      /// the inbound queue, resets state, and can raise OnConnectionUnavailable.
      /// </summary>
      public virtual void Kill(string strErrorMessage, bool fGenerateEvent)
      {
         log.Info("Kill:Closing socket connection for : " + Name + " : " + strErrorMessage, Component.None);
         
         // A call that arrives during teardown returns at once, so Kill reached again from Stop,
         // Close or a callback does not repeat the work.
         if(m_fKilling)
         {
            log.Debug("Kill: "  + Name + " : Kill already in progress" , Component.None);
            return; // Kill already in progress
         }

         m_fKilling = true;

         Stop();

         if (m_sockEndPoint != null)
         {
            string remsock = "RemoteSocket:NotConnected";
            try
            {
               // Reading RemoteEndPoint can throw on a socket that is already broken, so the
               // description defaults and the error is ignored.
               if (m_sockEndPoint.RemoteEndPoint != null)
               {
                  remsock = "RemoteSocket:" + m_sockEndPoint.RemoteEndPoint.ToString();
               }
            }
            catch (Exception)
            {
                
            }

            try
            {
               log.Debug("Close socket connection for : " + Name + " : " + remsock, Component.Core);
               m_sockEndPoint.Close(100);
            }
            catch (Exception e)
            {
               log.Error("Error closing socket connections for : " + Name + " : " + e.Message, e, Component.None);
            }
            // Setting the socket to null makes later read and write callbacks, StartRead and
            // SendMessageToServer stop early.
            m_sockEndPoint = null;
         }

         // Remove Contents of InQueue
         try
         {
            m_inQueue.Clear();
         }
         catch (Exception)
         {
             
         }
         // Queued chunks are discarded without being parsed.
         m_BytesInQueue = 0;

         // Reset also sets m_fShutdown back to false, so the test below is then decided by
         // fGenerateEvent alone.
         Reset();

         m_fKilling = false;


         if (fGenerateEvent && !m_fShutdown)
         {
            if (OnConnectionUnavailable != null)
            {
               try
               {
                  ConnectionErrorEventArgs ml = new ConnectionErrorEventArgs();
                  ml.errorMessage = strErrorMessage;
                  OnConnectionUnavailable(this, ml);
               }
               catch (System.Exception e)
               {
                  log.Error("MarketTalkEndpoint : Exception Detected while processing OnMessageParsed : " + e.Message,e, Component.None);
               }
            }
         }

         m_fKilling = false;
      }

      /// <summary>
      /// Only fill levels and flags are reset; buffer contents, the socket, the inbound queue and
      /// all total counters stay as they are, and the parser reference is dropped.
      /// </summary>
      public void Reset()
      {
         m_fWaitingForHeartbeatResponse = false;
         m_dateTimeLastMessageReceived = TimeServer.TimeNow;

         m_nBytesInCompressedBuffer = 0;
         m_nBytesInToBeCompressedBuffer = 0;


         m_uBytesInSendBuffer = 0;

         m_lNotSentBytes = 0;
         m_usSimultaneousSends = 0;
         m_arSend = null;
         m_MyMarketTalkParser = null;

         m_fShutdown = false;
         m_fKilling = false;

         m_fsockWaitingForEndReceive = false;
         m_fsockAboutToBeginReceive = false;
         m_fsockWaitingToWriteToInQueue = false;

         ResetSecondBasedStatistics();
      }
      public string GetSocketDesc()
      {
         if (m_sockEndPoint == null)
         {
            return "Socket not connected";
         }
         if (m_sockEndPoint.RemoteEndPoint == null)
         {
            return "Socket not connected";
         }

         return m_sockEndPoint.RemoteEndPoint.ToString();
      }

      public bool LoggedOn
      {
         get { return m_fLoggedOn; }
         set { m_fLoggedOn = value; }
      }


      /// <summary>
      /// Sends whatever is pending, then waits up to 20 × 10 ms (about 200 ms) for the outstanding
      /// send handle to clear; it returns without error if the send is still running.
      /// </summary>
      public void Flush()
      {
         if (m_sockEndPoint == null) return;
         // Pending uncompressed bytes must be packed into framed blocks in the send buffer before
         // StartWrite can take them.
         if (CompressionAlgorithm != enumCompressionAlgorithm.None)
         {
            Compress_BytesToBeCompressedBuffer();
         }
         StartWrite();

         if (m_sockEndPoint == null) { return; }
         if (m_arSend == null) { return; }

         int ni = 0;

         while (m_arSend != null && ni < 20)
         {
            ni++;
            try
            {
               Thread.Sleep(10);
            }
            catch (System.Exception)
            {
               
            }
         }


         return;
      }


      /// <summary>
      /// Completes one async send; a failing EndSend kills the connection with an event.
      /// </summary>
      private void OnWriteComplete(IAsyncResult ar)
      {
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("OnWriteComplete() for " + Name, Component.Parser);
         }

         if (m_sockEndPoint == null)
         {
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("OnWriteComplete() -  end point null", Component.None);
            }
            m_arSend = null;
            return;
         }
         int nBytes = 0;
         try
         {
            nBytes = m_sockEndPoint.EndSend(ar);
            m_lNotSentBytes -= nBytes;
            m_usSimultaneousSends--;
            m_arSend = null;
         }

         catch (Exception e)
         {
            m_arSend = null;
            Kill("Error writing to socket : " + Name + " : " + e.Message, true);
            return;
         }

         m_arSend = null;
         // start another write if not in blocking mode
         if (m_nBlockingInterval != 0)
         {
            StartWrite();
         }
      }
      /// <summary>
      /// Posts one receive into the shared buffer; OnReadComplete calls this again, so only one
      /// receive is ever outstanding.
      /// </summary>
      private void StartRead()
      {
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("StartRead() for " + Name, Component.Parser);
         }

         if (m_sockEndPoint == null)
         {
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("StartRead() for " + Name + " : Socket Null", Component.Parser);
            }
            return;
         }

         try
         {
            // The flag brackets BeginReceive so that status output shows a thread stuck inside the
            // call.
            m_fsockAboutToBeginReceive = true;
            m_sockEndPoint.BeginReceive(m_bytesReceiveBuffer, 0, m_bytesReceiveBuffer.Length, SocketFlags.None, m_callbackOnRead, null);
            m_fsockAboutToBeginReceive = false;
            m_fReading = true;
         }
         catch (Exception e)
         {
            Kill("Error reading socket : " + e.Message + " : " + Name, true);
         }
      }
      /// <summary>
      /// Overload taking an ignored state object; it just calls StartWrite().
      /// </summary>
      private bool StartWrite(object notused)
      {
         return StartWrite();
      }
      /// <summary>
      /// Takes everything pending in the send buffer under its lock, copies it into a new array and
      /// starts an async send of that copy, so the buffer can be refilled while the send runs.
      /// </summary>
      private bool StartWrite()
      {
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("Startwrite for " + Name, Component.Parser);
         }


         lock (m_bytesToBeSentBuffer)
         {
            byte[] bytesToSend = null;

            // Nothing pending returns false before the socket is checked.
            if (m_uBytesInSendBuffer == 0)
            {
               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("Startwrite : endpoint null for " + Name, Component.Parser);
               }
               return false;
            }

            if ((m_sockEndPoint == null) || (m_uBytesInSendBuffer == 0))
            {
               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("Startwrite : no bytes to write for " + Name, Component.Parser);
               }
               return false;
            }

            if ((m_uBytesInSendBuffer > 0) && (m_sockEndPoint != null))
            {
               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("StartWrite : endpoint[" + Name + "] : " +
                     "BegingWrite " + m_uBytesInSendBuffer + " bytes", Component.Parser);
               }

               bytesToSend = new byte[m_uBytesInSendBuffer];
               Array.Copy(m_bytesToBeSentBuffer, 0, bytesToSend, 0, m_uBytesInSendBuffer);
            }

            // Outgoing byte counters record bytes as they go on the wire, so they are compressed
            // sizes when compression is on.
            m_out_bytes_this_second += m_uBytesInSendBuffer;
            m_out_bytes_total += m_uBytesInSendBuffer;

            // The count is zeroed before BeginSend; if BeginSend fails the copied bytes are lost
            // and Kill runs, yet the method still returns true.
            m_uBytesInSendBuffer = 0;
            try
            {
               // Begin Send
               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("Writing bytes to socket " + "endpoint[" + Name +
                     "] bytecount[" + bytesToSend + "]", Component.Parser);
               }

               if (LoggerFactory.Configuration.LogRawProtocol)
               {
                  LoggingUtils.LogRawProtocol(Name, false,
                     bytesToSend, 0, bytesToSend.Length);
               }

               m_lNotSentBytes += bytesToSend.Length;
               // Several sends can be in flight at once; this counter tracks them while m_arSend
               // keeps only the latest handle.
               m_usSimultaneousSends++;

               m_arSend = m_sockEndPoint.BeginSend(
                           bytesToSend, 0, bytesToSend.Length,
                           SocketFlags.None, m_callbackOnWrite,
                           (object)m_sockEndPoint);
            }
            catch (System.Exception e)
            {
               log.Error("StartWrite(): Error writing to socket " + Name + ": " + e.Message,e,Component.None);
               Kill("Error writing to socket : " + Name, true);
            }
         }
         return true;
      }
      private bool WriteDataToEndPoint(MarketTalk mt)
      {
         return WriteDataToEndPoint(mt.Header, mt.Body);
      }
      // Obsolete
      private bool xWriteDataToEndPoint(byte[] bytesMsg)
      {
         // If the bytes would reach the end of the buffer, the pending bytes are sent first so the
         // copy starts at offset 0.
         lock (m_bytesToBeSentBuffer)
         {
            if (m_uBytesInSendBuffer + bytesMsg.Length >= m_bytesToBeSentBuffer.Length)
            {
               // Oops : buffer overflow!!!
               // Flush previous data to async write...
               StartWrite();
            }
            bytesMsg.CopyTo(m_bytesToBeSentBuffer, m_uBytesInSendBuffer);
            m_uBytesInSendBuffer += (UInt32)bytesMsg.Length;
         }//lock (m_bytesToBeSentBuffer)

         // write the bytes now if in blocking mode
         if (m_nBlockingInterval == 0)
         {
            StartWrite();
         }

         return true;
      }
      /// <summary>
      /// The renderer writes straight into the send buffer after the pending bytes and returns the
      /// byte count, -1 when there is not enough room, or 0 when nothing was rendered.
      /// </summary>
      private bool WriteDataToEndPoint(MarketTalkHeader mtHeader, MarketTalkBody mtBody)
      {
         lock (m_bytesToBeSentBuffer)
         {
            // Use Permission Renderer to convert the message as per MMF permissions or not before sending to socket
            int nbyteswritten = m_iMarketTalkPermissionRenderer.RenderTo(mtHeader, mtBody, ref m_bytesToBeSentBuffer, (int)m_uBytesInSendBuffer, (int)(m_bytesToBeSentBuffer.Length - m_uBytesInSendBuffer));
            // On -1 the pending bytes are sent to free the whole buffer and rendering is tried
            // once more; for example, with 65000 of 65536 bytes pending, a 1000-byte message fits
            // after the flush at offset 0.
            if (nbyteswritten == -1)
            {
               log.Warn("WriteDataToEndPoint " + Name + ": RenderTo caused Flush " + m_uBytesInSendBuffer + " bytes", Component.Parser);
               StartWrite();
               nbyteswritten = m_iMarketTalkPermissionRenderer.RenderTo(mtHeader, mtBody, ref m_bytesToBeSentBuffer, (int)m_uBytesInSendBuffer, (int)(m_bytesToBeSentBuffer.Length - m_uBytesInSendBuffer));
               // A message that still does not fit in an empty buffer is larger than the send
               // buffer, so the connection is killed.
               if (nbyteswritten == -1)
               {
                  string errMessage = String.Format("EndPoint [{0}] Buffer Overflow : in buffer [{1}] bytes", Name, m_nBytesInCompressedBuffer);
                  Kill(errMessage, true);
                  return false;
               }

            }

            // A message rendered to nothing is treated as sent.
            if (nbyteswritten == 0)
            {
               return true;
            }

            m_uBytesInSendBuffer += (UInt32)nbyteswritten;
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("WriteDataToEndPoint " + Name + ": bytes in m_bytesToBeSentBuffer " + m_uBytesInSendBuffer + " bytes", Component.Parser);
            }

         }

         // write the bytes now if in blocking mode
         if (m_nBlockingInterval == 0)
         {
            StartWrite();
         }

         return true;
      }


      /// <summary>
      /// Same render, retry and Kill sequence as WriteDataToEndPoint, but into the to-be-compressed
      /// buffer, where room is freed by compressing into the send buffer instead of sending.
      /// </summary>
      private bool WriteCompressedDataToEndPoint(MarketTalkHeader mtHeader, MarketTalkBody mtBody)
      {
         if (m_bytesToBeCompressedBuffer == null)
         {
            m_bytesToBeCompressedBuffer = new byte[bufferSizeCompressed];
         }

         lock (m_bytesToBeCompressedBuffer)
         {
            // Use Permission Renderer to convert the message as per MMF permissions or not
            // before sending to socket

            int nbyteswritten = m_iMarketTalkPermissionRenderer.RenderTo(mtHeader, mtBody,
               ref m_bytesToBeCompressedBuffer,
               m_nBytesInToBeCompressedBuffer,
               m_bytesToBeCompressedBuffer.Length - m_nBytesInToBeCompressedBuffer);
            if (nbyteswritten == -1)
            {
               // Compressing moves the pending bytes as framed blocks into the send buffer and
               // sets the to-be-compressed count to zero, so the retry starts at offset 0.
               Compress_BytesToBeCompressedBuffer();
               nbyteswritten = m_iMarketTalkPermissionRenderer.RenderTo(mtHeader, mtBody,
                                                    ref m_bytesToBeCompressedBuffer,
                                                    m_nBytesInToBeCompressedBuffer,
                                                    m_bytesToBeCompressedBuffer.Length - m_nBytesInToBeCompressedBuffer);

               if (nbyteswritten == -1)
               {
                  string errMessage = String.Format("EndPoint [{0}] Buffer Overflow : current bytes in buffer [{1}] bytes",
                    Name,
                    m_nBytesInCompressedBuffer);
                  Kill(errMessage, true);
                  return false;
               }
            }

            m_nBytesInToBeCompressedBuffer += nbyteswritten;
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("WriteCompressedDataToEndPoint Endpoint[" + Name + "] bytecount " +
                  nbyteswritten, Component.Parser);
               log.Debug("WriteCompressedDataToEndPoint EndPoint[" + Name + "] BytesInToBeCompressedBuffer " +
                  m_nBytesInToBeCompressedBuffer, Component.Parser);
            }
               
         }

         // compress the bytes now if in blocking mode
         if (m_nBlockingInterval == 0)
         {
            Compress_BytesToBeCompressedBuffer();
            StartWrite();
         }

         return true;
      }

      /// <summary>
      /// Copies an already rendered message into the to-be-compressed buffer and kills the
      /// connection if it cannot fit even in an empty buffer.
      /// </summary>
      private bool WriteCompressedDataToEndPoint(byte[] bytesMsg)
      {
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("WriteCompressedData [" + Name + "] bytecount[" +
               bytesMsg.Length + "]", Component.Parser);
         }

         if (m_bytesToBeCompressedBuffer == null)
         {
            m_bytesToBeCompressedBuffer = new byte[bufferSizeCompressed];
         }


         // A message as large as the whole buffer can never fit, so the connection is dropped
         // before any copy.
         if (bytesMsg.Length >= m_bytesToBeCompressedBuffer.Length)
         {
            // We are being pretty severe here - we just drop the endpoint 
            string errMessage = String.Format("EndPoint [{0}] Buffer Overflow : message too large : writing [{1}] bytes, max [{2}]",
                  Name,
                  bytesMsg.Length,
                  m_bytesToBeCompressedBuffer.Length); 

            m_total_buffer_overflows++;
            Kill(errMessage, true);
            return false;
         }

         lock (m_bytesToBeCompressedBuffer)
         {
            // When the message would fill the buffer, the pending bytes are compressed first; the
            // check is repeated because compression empties the buffer only if it succeeds.
            if (m_nBytesInToBeCompressedBuffer + bytesMsg.Length >= m_bytesToBeCompressedBuffer.Length)
            {
               Compress_BytesToBeCompressedBuffer();
            }
            if (m_nBytesInToBeCompressedBuffer + bytesMsg.Length >= m_bytesToBeCompressedBuffer.Length)
            {
               string errMessage = String.Format("EndPoint [{0}] Buffer Overflow : writing [{1}] bytes, in buffer [{2}] bytes",
                  Name,
                  bytesMsg.Length,
                  m_nBytesInCompressedBuffer);
               m_total_buffer_overflows++;
               Kill(errMessage, true);
               return false;
            }

            Array.Copy(bytesMsg, 0, m_bytesToBeCompressedBuffer, m_nBytesInToBeCompressedBuffer, bytesMsg.Length);
            m_nBytesInToBeCompressedBuffer += bytesMsg.Length;
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("WriteCompressedDataToEndPoint [" + Name + "]: BytesInToBeCompressedBuffer[" +
                  m_nBytesInToBeCompressedBuffer + "]", Component.Parser);
            }

         }

         // compress the bytes now if in blocking mode
         if (m_nBlockingInterval == 0)
         {
            Compress_BytesToBeCompressedBuffer();
            StartWrite();
         }

         return true;
      }

      /// <summary>
      /// Compresses pending bytes into the send buffer only; sending is left to StartWrite.
      /// </summary>
      public void CompressAndSendBuffer(Object notused)
      {
         Compress_BytesToBeCompressedBuffer();
      }

      // function for merely compressing whats currently in the buffers. 
      public void Compress_BytesToBeCompressedBuffer()
      {
         
         // Splits the pending uncompressed bytes into chunks of at most 393216 bytes and writes
         // each as its own block: a 10-byte header followed by the ZLib output, added to the send
         // buffer.
         lock (m_bytesToBeCompressedBuffer)
         {
            // For example, 900000 pending bytes become chunks of 393216, 393216 and 113568, read
            // from offsets 0, 393216 and 786432 (the total minus the bytes still remaining).
            int nBytesRemainingToBeCompressed = m_nBytesInToBeCompressedBuffer;

            // ZLib Compression is limited in function call but not message size
            // Need to split up the sendbuffer into 384K invocations to be compressed
            while (nBytesRemainingToBeCompressed > 0)
            {
               UInt32 uCRC = 0;
               int nCompressedLen = 0;

               int nBytesToBeCompressed;
               int nBytesOut = 0;

               if (nBytesRemainingToBeCompressed > MAX_COMPRESSED_MESSAGE_LEN)
               {
                  nBytesToBeCompressed = MAX_COMPRESSED_MESSAGE_LEN;
               }
               else
               {
                  nBytesToBeCompressed = nBytesRemainingToBeCompressed;
               }
               try
               {
                  // The send-buffer lock is taken inside the compress-buffer lock, the same
                  // nesting WriteCompressedDataToEndPoint creates when it calls this method.
                  lock (m_bytesToBeSentBuffer)
                  {
                     switch (CompressionAlgorithm)
                     {
                        case enumCompressionAlgorithm.ZLib:
                           {
                              try
                              {
                                 Array.Copy(m_bytesToBeCompressedBuffer, (m_nBytesInToBeCompressedBuffer - nBytesRemainingToBeCompressed), m_ToCompressBuffer, 0, nBytesToBeCompressed);
                              }
                              catch (Exception copyEx)
                              {
                                 log.Error("FATAL: ZLib: Compress_bytesInBuffer(): " + copyEx.Message, copyEx, Component.None);
                                 log.Error("m_nBytesInToBeCompressedBuffer: " + m_nBytesInToBeCompressedBuffer.ToString(), null, Component.None);
                                 log.Error("nBytesToBeCompressed: " + nBytesToBeCompressed.ToString(), null, Component.None);
                                 log.Error("nBytesRemainingToBeCompressed: " + nBytesRemainingToBeCompressed.ToString(), null, Component.None);
                              }

                              // Compress_Zlib returns the output size, or -1 when the output did
                              // not fit, and also gives the CRC and the compressed length.
                              nBytesOut = MarketServerCore.Compress_Zlib(m_ToCompressBuffer, (UInt32)nBytesToBeCompressed, m_CompressedBuffer, out uCRC, out nCompressedLen);
                              if (nBytesOut == -1)
                              {
                                 Kill("Buffer overflow while compressing block  : Bytes in buffer : " + m_bytesToBeSentBuffer, true);
                                 m_total_buffer_overflows++;
                                 return;
                              }
                              // This check counts the compressed bytes and the 10-byte header
                              // placed in front of them.
                              if (m_uBytesInSendBuffer + bytesMsgHeader.Length + nBytesOut > m_bytesToBeSentBuffer.Length)
                              {
                                 Kill("Buffer overflow while compressing block  : Bytes in buffer : " + m_bytesToBeSentBuffer, true);
                                 m_total_buffer_overflows++;
                                 return;
                              }

                              try
                              {
                                 // The compressed bytes go 10 bytes past the pending data, leaving
                                 // room for the header written below.
                                 Array.Copy(m_CompressedBuffer, 0, m_bytesToBeSentBuffer, (int)m_uBytesInSendBuffer + bytesMsgHeader.Length, nBytesOut);
                              }
                              catch (System.Exception e)
                              {
                                 log.Error("FATAL: in CompressBytesBuffer(): " + e.Message, e, Component.None);
                              }
                              break;
                           }
                        default:
                           break;

                     } // end switch(mt.Type)
                     // get length into byte array and then write it the length out into there then write it into the array.
                     bytesLen = BitConverter.GetBytes(nCompressedLen);
                     bytesCRC = BitConverter.GetBytes(uCRC);

                     this.bytesMsgHeader[0] = (Byte)VMTConstants.VMT_COMPMESSAGE_STX;
                     this.bytesMsgHeader[1] = (Byte)VMTConstants.VMT_COMPMESSAGE_ZLIB;

                     bytesLen.CopyTo(this.bytesMsgHeader, VMTConstants.VMT_COMPMESSAGE_LENGTH);
                     bytesCRC.CopyTo(this.bytesMsgHeader, VMTConstants.VMT_COMPMESSAGE_CRC);

                     Array.Copy(bytesMsgHeader, 0, m_bytesToBeSentBuffer, m_uBytesInSendBuffer, bytesMsgHeader.Length);
                     // For example, a chunk that compresses to 20000 bytes adds 20010 bytes to the
                     // send buffer.
                     m_uBytesInSendBuffer += (UInt32)(bytesMsgHeader.Length + nCompressedLen);
                     nBytesRemainingToBeCompressed -= nBytesToBeCompressed;

                  }

                  if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
                  {
                     log.Debug(Name + "CompressAndSendBuffer : olen[" + nBytesRemainingToBeCompressed + "] clen[" +
                        nCompressedLen + "] CRC [" + uCRC + "]", Component.Parser);
                  }

                  // Uncompressed counters count the input chunk size, excluding the header.
                  m_out_bytes_uncompressed_this_second += (UInt32)nBytesToBeCompressed;
                  m_out_bytes_uncompressed_total += (UInt32)nBytesToBeCompressed;
               }
               catch (System.Exception e)
               {
                  log.Error("ComressAndSend(): Exception: " + e.Message, e ,Component.None);
                  log.Error("nBytesToBeCompressed: " + nBytesToBeCompressed, null, Component.None);
                  nBytesOut = -1;
                  return;
               }


            } // End While Bytes to be compressed

            // reset the number of bytes in the buffer.
            m_nBytesInToBeCompressedBuffer = 0;
               
         }// End Lock
      }

      /// <summary>
      /// Counters and the sequence number are incremented before the socket check, so dropped
      /// messages are still counted.
      /// </summary>
      public bool SendMessageToServer(MarketTalkHeader mtHeader, MarketTalkBody mtBody)
      {
         // Update statistics...
         m_out_messages_this_second++;
         m_out_msg_total++;

         m_u64MessageSequence++;

         if (m_sockEndPoint == null)
         {
            log.Warn("Dropping Message : Cannot send bytes : sock null on '" + Name + "': " + mtHeader.Request, Component.None);
            return false;
         }

         if (LoggerFactory.Configuration.LogProtocol)
         {
            LoggingUtils.LogProtocol(Name, false, mtHeader, mtBody);
         }

         bool fSuccess = false;

         // Logon requests are always written uncompressed; every other message is compressed
         // whenever an algorithm is set.
         if (mtHeader.MessageType != MTProtocol.VMT_MSG_LOGON_REQUEST && CompressionAlgorithm != enumCompressionAlgorithm.None)
         {
            fSuccess = WriteCompressedDataToEndPoint(mtHeader, mtBody);
         }
         else
         {
            fSuccess = WriteDataToEndPoint(mtHeader, mtBody);
         }

         return fSuccess;
      }

      /// <summary>
      /// Same routing as the header/body overload, taking the type and request from the MarketTalk
      /// itself.
      /// </summary>
      public bool SendMessageToServer(MarketTalk mt)
      {
         // Update statistics...
         m_out_messages_this_second++;
         m_out_msg_total++;

         m_u64MessageSequence++;

         if (m_sockEndPoint == null)
         {
            log.Warn("SendMessageToServer(): Dropping Message : Cannot send bytes : sock null : " + mt.Request, Component.None);
            return false;
         }

         if (LoggerFactory.Configuration.LogProtocol)
         {
            LoggingUtils.LogProtocol(Name, false, mt);
         }

         bool fSuccess = false;

         if (mt.MessageType != MTProtocol.VMT_MSG_LOGON_REQUEST && CompressionAlgorithm != enumCompressionAlgorithm.None)
         {
            fSuccess = WriteCompressedDataToEndPoint(mt.Header, mt.Body);
         }
         else
         {
            fSuccess = WriteDataToEndPoint(mt);
         }
         return fSuccess;
      }
      // -------------------------------------------
      // Async Read and Write callbacks
      // 
      // -------------------------------------------
      private void OnReadComplete(IAsyncResult ar)
      {
         // Runs on the socket callback thread; a null socket means Kill has already run, so the
         // loop ends without posting another receive.
         m_fReading = false;
         bool fConnectionLost = false;

         int nBytesRead = 0;

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("OnReadComplete() for " + Name, Component.None);
         }

         if (m_sockEndPoint == null)
         {
            log.Debug("OnReadComplete : socket null: " + Name, Component.None);
            return;
         }


         byte[] bytesReceived;
         try
         {
            // A disconnected socket or a failing EndReceive both count as a lost connection and
            // lead to Kill with an event.
            if (m_sockEndPoint == null || !m_sockEndPoint.Connected)
            {
               fConnectionLost = true;
            }
            else
            {
               m_fsockWaitingForEndReceive = true;
               nBytesRead = m_sockEndPoint.EndReceive(ar);
               m_fsockWaitingForEndReceive = false;
            }

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("EndPoint " + Name + ": read " + nBytesRead + " bytes", Component.None);
            }
         }
         catch (Exception e)
         {
            log.Error("EndPoint " + Name + " : read error : " + e.Message, e, Component.None);
            fConnectionLost = true;
         }

         if (fConnectionLost)
         {
            Kill("Error Reading Socket " + Name + " : Connection lost...", true);
            return;
         }


         // Zero bytes means the peer closed the connection; no Kill follows if Stop has already
         // been called.
         if (nBytesRead == 0)
         {
            if (!m_fShutdown) Kill("OnReadComplete : Socket not connected for : " + Name + " : Connection lost : read 0 bytes", true);
            return;
         }

         try
         {
            // create a new byte array from these bytes.
            bytesReceived = new byte[nBytesRead];
            Array.Copy(m_bytesReceiveBuffer, 0, bytesReceived, 0, nBytesRead);

            if (LoggerFactory.Configuration.LogRawProtocol)
            {
               LoggingUtils.LogRawProtocol(Name, true, bytesReceived, 0, bytesReceived.Length);
            }

            m_in_bytes_this_second += (UInt32)nBytesRead;
            m_in_bytes_total += (UInt32)nBytesRead;

            m_fsockWaitingToWriteToInQueue = true;
            // Only the enqueue runs under the lock; parsing happens later on the polling thread.
            lock (m_inQueue)
            {
               m_inQueue.AddLast(bytesReceived);
               m_BytesInQueue += nBytesRead;
            }
            m_fsockWaitingToWriteToInQueue = false;

         }
         catch (System.OutOfMemoryException e)
         {
            log.Syslog(Severity.FATAL, "OnReadComplete : Out Of Memory Exception : creating incoming markettalk bytes");
            log.Error("OnReadComplete : Out Of Memory Exception : creating incoming markettalk bytes",e, Component.None);
         }
         catch (Exception e)
         {
            log.Error("Exception : creating incoming markettalk bytes",e,Component.None);
         }
         // Restart the read loop
         StartRead();
      }

      /// <summary>
      /// Drains up to 32 queued chunks per call and stops early once the queue is empty; it returns
      /// true when at least one chunk was processed.
      /// </summary>
      private bool ProcessIncomingData()
      {

         bool fdata = false;
         int nLoop = 0;

         bool fProcessedBytesThisCycle = false;

         if (m_fShutdown) return false;

         do
         {
            try
            {
               fdata = (ProcessInQueue() > 0);
            }
            catch (Exception e)
            {
               // Errors raised while Kill is tearing the endpoint down are not logged.
               if (!m_fKilling)
               {
                  log.Error(Name + " : Error in ProcessIncomingUpdateThread : " + e.Message,e,Component.None);
               }
            }

            fProcessedBytesThisCycle |= fdata;

            nLoop++;
         }
         while ((fdata) && (nLoop < 32));

         return fProcessedBytesThisCycle;
      }

      /// <summary>
      /// Takes the oldest chunk under the queue lock and parses it outside the lock, so the read
      /// callback can keep queuing meanwhile; it returns 1 if a chunk was taken and 0 if the queue
      /// was empty.
      /// </summary>
      private int ProcessInQueue()
      {
         int nMsg = 0;
         byte[] inBytes = null;


         m_ProcessInQueueCount++;

         lock (m_inQueue)
         {
            if (m_inQueue.Count > 0)
            {
               inBytes = m_inQueue.First.Value;
               m_inQueue.Remove(inBytes);
               m_BytesInQueue -= inBytes.Length;
            }
         }
         if (inBytes == null)
         {
            return nMsg;
         }

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug(Name + ": ProcessInQueue : Bytes to be processed " + inBytes.Length +
               " ProcessCount " +
               m_ProcessInQueueCount, Component.None);
         }

         nMsg++;
         // With compression on, the chunk must first be split into framed blocks; otherwise it
         // goes straight to the parser.
         if (CompressionAlgorithm != enumCompressionAlgorithm.None)
         {
            AddCompressedBytes(inBytes, inBytes.Length);
         }
         else
         {
            m_MyMarketTalkParser.AddBytes(inBytes, inBytes.Length);
         }
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug(Name + " ProcessInQueue : processed " + nMsg + " bytes", Component.None);
         }
         return nMsg;
      }

      /// <summary>
      /// Appends incoming compressed bytes in pieces that fit the free space, parsing and
      /// compacting after each piece; for example, with 296 bytes free and a 1000-byte chunk, 296
      /// are copied, frames are parsed to free space, and the rest follows on the next pass.
      /// </summary>
      public Boolean AddCompressedBytes(byte[] inBytes, int nBytesRead)
      {
         int nBytesIdx = 0;

         // Loop over the incoming bytes starting a the beginning
         // Parse out the compression STX and message length
         // handle case where only part of the header arrived...
         // DecompressBlock - CRC then parse block as markettalk

         lock (m_CompressedMessageBuffer)
         {
            while (nBytesIdx < (nBytesRead))
            {
               int nBytesInBufferRemaining = m_CompressedMessageBuffer.Length - m_nBytesInCompressedBuffer;
               int nBytesToBeCopied = nBytesRead - nBytesIdx;
               if (nBytesToBeCopied > nBytesInBufferRemaining)
               {
                  nBytesToBeCopied = nBytesInBufferRemaining;
               }
               // No free space even after parsing means a frame larger than the buffer, so the
               // connection is killed.
               if (nBytesToBeCopied <= 0)
               {
                  string errMessage = String.Format("EndPoint [{0}] Buffer Overflow : compressed buffer full [{1}] bytes",
                     Name,
                     m_nBytesInCompressedBuffer);
                  m_total_buffer_overflows++;
                  Kill(errMessage, true);
                  return false;
               }
               // Copy the bytes from the read buffer cache into the indexed compress buffer to
               // speed up decompression
               Array.Copy(inBytes, nBytesIdx, m_CompressedMessageBuffer, m_nBytesInCompressedBuffer, nBytesToBeCopied);
               m_nBytesInCompressedBuffer += nBytesToBeCopied;

               ParseMessagesInCompressBuffer();

               nBytesIdx += nBytesToBeCopied;
            }
         }
         return true;
      }

      /// <summary>
      /// Reads frames laid out as a 10-byte header (STX, algorithm, length, CRC) followed by that
      /// many bytes of ZLib data, decompresses whole frames into the parser, and moves any partial
      /// frame to the front of the buffer.
      /// </summary>
      private unsafe int ParseMessagesInCompressBuffer()
      {
         // Process all the compressed messages in the buffer until we reach the end and cannot parse any more messages
         // Need to handle case in which we find an STX but no complete message in the buffer, this is checked in the inner while loop

         UInt32 nBytesInParseBufferAtStart = (UInt32)m_nBytesInCompressedBuffer;
         UInt32 idxNextByteToBeParsed = 0;
         UInt32 usLastByteParsed = 0;
         UInt32 usCompressedBytesProcessed = 0;
         UInt32 unParsedCompressedBytesThisMessage = 0;
         UInt32 usMessagesParsed = 0;

         if (m_nBytesInCompressedBuffer <= 0) return 0;

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug("ParseMessagesInCompressBuffer [" + Name +
               "]: BytesInCompressParseBuffer on enter " +
               m_nBytesInCompressedBuffer, Component.Parser);
         }


         // 1 + 1 + 4 + 4 = 10 header bytes.
         int nLengthMessageHeader = 10; // STX + CompressType + MessageLength + CRC
         while (idxNextByteToBeParsed < m_nBytesInCompressedBuffer)
         {
            int nBytesRemainingInBuffer = m_nBytesInCompressedBuffer - (int)idxNextByteToBeParsed;
            // At least 11 bytes must remain, so a bare header is left to wait for more data.
            if (nBytesRemainingInBuffer <= nLengthMessageHeader)
            {
               break; // not enough bytes in the parse buffer
            }

            // find the next STX and increment the idxNextByteToBeParsed;
            while ((idxNextByteToBeParsed < m_nBytesInCompressedBuffer) && (m_CompressedMessageBuffer[idxNextByteToBeParsed] != VMTConstants.VMT_COMPMESSAGE_STX))
            {
               unParsedCompressedBytesThisMessage++;
               idxNextByteToBeParsed++;
            }
            // After scanning to an STX, an STX that is not followed by the ZLib marker is stepped
            // over and counted as a skipped byte.
            if (((idxNextByteToBeParsed + 1) < m_nBytesInCompressedBuffer) &&
                (m_CompressedMessageBuffer[idxNextByteToBeParsed + 1] != VMTConstants.VMT_COMPMESSAGE_ZLIB))
            {
               unParsedCompressedBytesThisMessage++;
               idxNextByteToBeParsed++;
            }

            // dump the number of unparsed bytes...
            if (unParsedCompressedBytesThisMessage != 0)
            {
               // Skipped bytes are reported as a warning and through OnErrorParsed only when there
               // are subscribers; either way usLastByteParsed moves so compaction drops them.
               if (OnErrorParsed != null)
               {
                  try
                  {
                     Byte[] bytesErrorParsed = new Byte[unParsedCompressedBytesThisMessage];
                     Array.Copy(m_CompressedMessageBuffer, 0, bytesErrorParsed, 0, unParsedCompressedBytesThisMessage);
                     log.Warn(Name + " : STX not detected at start of compressed message, discarding [" +
                        unParsedCompressedBytesThisMessage + "] bytes :" +
                        bytesErrorParsed, Component.None);
                     ErrorParsedEventArgs ErrorParsedEvent = new ErrorParsedEventArgs(Name + " : STX not detected at start of compressed message, discarding [" +
                        unParsedCompressedBytesThisMessage + "] bytes :",
                        bytesErrorParsed);
                     OnErrorParsed(this, ErrorParsedEvent);
                  }
                  catch (System.Exception e)
                  {
                     log.Error("" + Name + ": Error dumping invalid message : Length : " +
                        unParsedCompressedBytesThisMessage + ": " + e.Message,e, Component.None);
                  }
               }// end if markettalk parsing failure event != null
               usLastByteParsed = idxNextByteToBeParsed - 1; // we have parsed the bytes from 1 to idxcompressedmessageheader-1
            }// end if un parsed bytes detected
            // A header that still does not match moves forward by one byte and the scan starts
            // again.
            if (m_CompressedMessageBuffer[idxNextByteToBeParsed] != VMTConstants.VMT_COMPMESSAGE_STX ||
                m_CompressedMessageBuffer[idxNextByteToBeParsed + 1] != VMTConstants.VMT_COMPMESSAGE_ZLIB)
            {
               log.Error(Name + " Invalid Message Header detected, discarding bytes", null, Component.Parser);
               idxNextByteToBeParsed++;
               continue;
            }


            UInt32 uMessageLen;
            UInt32 uMessageCRC;
            // extract the message length and the crc from the buffer
            fixed (Byte* pidxCompressedMessage = m_CompressedMessageBuffer)
            {
               // Unsafe reads at the VMTConstants offsets, in the machine's byte order, mirror the
               // BitConverter bytes written by Compress_BytesToBeCompressedBuffer.
               uMessageLen = *((UInt32*)(pidxCompressedMessage + idxNextByteToBeParsed + VMTConstants.VMT_COMPMESSAGE_LENGTH));
               uMessageCRC = *((UInt32*)(pidxCompressedMessage + idxNextByteToBeParsed + VMTConstants.VMT_COMPMESSAGE_CRC));
            }

            nBytesRemainingInBuffer = (int)m_nBytesInCompressedBuffer - (int)idxNextByteToBeParsed;
            // A length field above 393216 is treated as a false STX: one byte is consumed and
            // scanning goes on.
            if (uMessageLen > MAX_COMPRESSED_MESSAGE_LEN)
            {
               string strMsg = String.Format("{0}ParseCompressedMessage: invalid message length : uMessageLen[{1}]", Name, (int)uMessageLen);
               log.Error(strMsg,null,Component.None);
               idxNextByteToBeParsed++;
               usLastByteParsed = idxNextByteToBeParsed - 1;
               continue;
            }
            // do we have enough bytes in the buffer to continue processing
            if (nBytesRemainingInBuffer < nLengthMessageHeader + uMessageLen)
            {
               break; // we don't have enough bytes in the buffer to continue processing so exit the loop
            }
            // Otherwise now we can process the compressed message...
            int nCompressedDataStart = (int)idxNextByteToBeParsed + nLengthMessageHeader;

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               String s = String.Format("{0} Found Compressed Message: idxNextByteToBeParsed[{1}] nBytesRemaining[{2}] DataLen[{3}]",
                  Name,
                  idxNextByteToBeParsed,
                  nBytesRemainingInBuffer,
                  uMessageLen);
               log.Debug(s, Component.Parser);
            }

            // check the CRC of the compressed data
            UInt32 lActualCRC = CRC32.Crc32(m_CompressedMessageBuffer, (int)idxNextByteToBeParsed + nLengthMessageHeader, (int)uMessageLen);

            // A mismatch is logged; the frame is still consumed below, and its data is not
            // decompressed.
            if (uMessageCRC != lActualCRC)
            {
               string strErr = String.Format("{0} Decompress: CRC Error expected[{1}] received[{2}] start[{3}] len[{4}]",
                  Name,
                  uMessageCRC,
                  lActualCRC,
                  nCompressedDataStart,
                  (int)uMessageLen);
               log.Error(strErr, null, Component.Parser);
            }

            // Then decompress the data after the CRC
            int nBytesInUncompressedBuffer = -1;

            switch (CompressionAlgorithm)
            {
               case enumCompressionAlgorithm.ZLib:
               {
                  if (uMessageCRC != lActualCRC)
                  {
                     break;
                  }
                  // Decompress to work buffer...
                  if (nCompressedDataStart == 0)
                  {
                     MarketServerCore.Decompress_Zlib(m_uncompressedMessageBuffer, m_uncompressedMessageBuffer.Length, m_CompressedMessageBuffer, (int)uMessageLen, out nBytesInUncompressedBuffer);
                  }
                  else
                  {
                     // The payload is copied into its own array because Decompress_Zlib reads its
                     // input from index 0.
                     byte[] bytesToBeUncompressed = new byte[uMessageLen];

                     Array.Copy(m_CompressedMessageBuffer, nCompressedDataStart, bytesToBeUncompressed, 0, uMessageLen);

                     MarketServerCore.Decompress_Zlib(m_uncompressedMessageBuffer, m_uncompressedMessageBuffer.Length, bytesToBeUncompressed, (int)uMessageLen, out nBytesInUncompressedBuffer);
                  }
                  break;
               }
               default:
                  break;
            } // end switch(mt.Type)
            // Still -1 when the CRC failed or the algorithm is not ZLib; otherwise it holds
            // whatever Decompress_Zlib returned.
            if (nBytesInUncompressedBuffer == -1)
            {
               log.Warn(Name + " Invalid decompression block detected",Component.Parser);
            }
            else
            {

               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug(Name + " Decompressed Block : clen[" + uMessageLen + "] olen[" + nBytesInUncompressedBuffer + "]", Component.Parser);
               }

               // Process the resultant MarketTalks
               m_MyMarketTalkParser.AddBytes(m_uncompressedMessageBuffer, nBytesInUncompressedBuffer);

               // Uncompressed inbound counters add the 10 header bytes to the decompressed size.
               m_in_bytes_uncompressed_this_second += (UInt32)(nBytesInUncompressedBuffer + nLengthMessageHeader);
               m_in_bytes_uncompressed_total += (UInt32)(nBytesInUncompressedBuffer + nLengthMessageHeader);
            }

            usMessagesParsed++;
            // Moves past the whole frame; a frame at index 0 with a 500-byte payload ends at 509,
            // and parsing goes on at 510.
            usLastByteParsed = idxNextByteToBeParsed + (UInt32)nLengthMessageHeader + uMessageLen - 1;
            idxNextByteToBeParsed = usLastByteParsed + 1;

         }// end while there are unparsed bytes remaining

         // Now we have parsed all of the compressed messages in the parse bufferm move the parsed bytes to the front of the bytesinbuffer

         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug(Name + " ParseCompressedMessages : complete messages parsed : " +
               usMessagesParsed, Component.Parser);
         }

         // Compaction runs only once something was consumed; for example, with 1200 bytes held and
         // the last consumed byte at 509, the remaining 690 bytes move to index 0.
         if (usLastByteParsed != 0)
         {
            int nBytesNotYetParsed = m_nBytesInCompressedBuffer - (int)usLastByteParsed - 1;
            if (nBytesNotYetParsed < 0)
            {
               log.Error(Name + " ParseCompressedMessages : NotParsed negative " +
                  nBytesNotYetParsed + " bytes",null, Component.None);
            }

            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug(Name + ": ParseCompressedMessages : NotParsed " +
                  nBytesNotYetParsed + " bytes", Component.Parser);
            }

            if (usLastByteParsed > 0 && nBytesNotYetParsed > 0)
            {
               // The kept tail should begin a new frame; if it does not, this is logged and the
               // bytes are moved anyway.
               if (m_CompressedMessageBuffer[usLastByteParsed + 1] != VMTConstants.VMT_COMPMESSAGE_STX)
               {
                  log.Error(Name + " ParseCompressedMessages : Moving block not starting with STX",null, Component.Parser);
               }

               Array.Copy(m_CompressedMessageBuffer, (UInt32)(usLastByteParsed + 1), m_CompressedMessageBuffer, 0, nBytesNotYetParsed);
            }
            m_nBytesInCompressedBuffer = nBytesNotYetParsed;
         }
         if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
         {
            log.Debug(Name + " ParseMessages : BytesInParseBuffer on exit " +
               m_nBytesInCompressedBuffer, Component.Parser);
         }

         // Consumed plus kept bytes should equal the starting count; a difference is logged only
         // at debug level.
         if (m_nBytesInCompressedBuffer + idxNextByteToBeParsed != nBytesInParseBufferAtStart)
         {
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug(Name + " ParseError : Parsedbytes " + idxNextByteToBeParsed, Component.Parser);
               log.Debug("ParseError : m_nBytesInCompressedBuffer " + m_nBytesInCompressedBuffer, Component.Parser);
               log.Debug("ParseError : m_nBytesInCompressedBufferAtStart " + nBytesInParseBufferAtStart, Component.Parser);
               log.Debug("ParseError : usMessagesParsed " + usMessagesParsed, Component.Parser);
            }
         }

         return (int)usMessagesParsed;
         
      }


      /// <summary>
      /// Copies the this-second counters into the last-second fields; zeroing them is left to
      /// ResetSecondBasedStatistics.
      /// </summary>
      public override void CalcSecondBasedStatistics()
      {
         m_in_bytes_last_second = m_in_bytes_this_second;
         m_out_bytes_last_second = m_out_bytes_this_second;

         m_in_messages_last_second = m_in_messages_this_second;
         m_out_messages_last_second = m_out_messages_this_second;

         m_in_bytes_uncompressed_last_second = m_in_bytes_uncompressed_this_second;
         m_out_bytes_uncompressed_last_second = m_out_bytes_uncompressed_this_second;
      }

      public override void ResetSecondBasedStatistics()
      {
         m_in_bytes_this_second = 0;
         m_out_bytes_this_second = 0;

         m_in_bytes_uncompressed_this_second = 0;
         m_out_bytes_uncompressed_this_second = 0;

         m_in_messages_this_second = 0;
         m_out_messages_this_second = 0;
      }

      /// <summary>
      /// The in ratio here is wire bytes over uncompressed bytes (1.0 when none) and the out ratio
      /// is uncompressed over wire; for example, 1000 wire bytes and 4000 uncompressed give 0.25
      /// inbound and 4.0 outbound. The blocking ratio is messages sent per ProcessSendBuffers
      /// write.
      /// </summary>
      public override string GetShortStatistics()
      {
         StringBuilder sb = new StringBuilder();
         sb.AppendFormat("Statistics MarketTalkEndPoint[{0}] Time. {1} {2}\n\n", Name, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
         sb.AppendFormat("Bytes InQueue {0}. Length {1}. ProcessQ {2}.\n", m_BytesInQueue,m_inQueue.Count,m_ProcessInQueueCount);
         sb.AppendFormat("latency:{0} sending:{1} unsentbytes:{2} activesends:{3}\n", 
            m_nLatencyMS,
            m_arSend!=null,
            m_lNotSentBytes,
            m_usSimultaneousSends);
         sb.AppendFormat("WaitingEndRcv:{0} PreBeginRcv:{1} WaitInQueue:{2}\n", m_fsockWaitingForEndReceive,
            m_fsockAboutToBeginReceive,
            m_fsockWaitingToWriteToInQueue);

         if (m_sockEndPoint == null)
         {
            sb.Append("Socket not established.\n\n");
         }
         else
         {
            sb.AppendFormat("Socket status : connected[{0}] reading[{1}] shutdown[{2}].\n", m_sockEndPoint.Connected, m_fReading, m_fShutdown);
         }
         sb.AppendFormat("total  :\n    in_bytes[{0}] out_bytes[{1}]\n    in_uncomp_bytes[{2}] out_uncomp_bytes[{3}]\n    in_comp_ratio[{4,5}] out_comp_ration[{5,5}]\n    msgs[{6}] blocked sends[{7}] blocking ratio[{8}]\n\n",
                       m_in_bytes_total, m_out_bytes_total, m_in_bytes_uncompressed_total, m_out_bytes_uncompressed_total,
                       m_in_bytes_uncompressed_total == 0 ? 1.0 : (double)m_in_bytes_total / m_in_bytes_uncompressed_total,
                       m_out_bytes_uncompressed_total == 0 ? 0.0 : (double)m_out_bytes_uncompressed_total / m_out_bytes_total,
                       m_u64MessageSequence,
                       m_nBlockSends,
                       m_nBlockSends == 0 ? 0.0 : (double)((double)m_u64MessageSequence / m_nBlockSends));
         sb.AppendFormat("second :\n    in_bytes[{0}] out_bytes[{1}]\n    in_uncomp_bytes[{2}] out_uncomp_bytes[{3}]\n    in_comp_ratio[{4,5}] out_comp_ration[{5,5}]\n",
                       m_in_bytes_last_second, m_out_bytes_last_second, m_in_bytes_uncompressed_last_second, m_out_bytes_uncompressed_last_second,
                       m_in_bytes_uncompressed_last_second == 0 ? 0.0 : (double)((double)m_in_bytes_last_second / m_in_bytes_uncompressed_last_second),
                       m_out_bytes_uncompressed_last_second == 0 ? 0.0 : (double)((double)m_out_bytes_uncompressed_last_second / m_out_bytes_last_second));
                       

         return sb.ToString();
      }
      public override string GetLongStatistics()
      {
         return GetShortStatistics();
      }

      /// <summary>
      /// Here both ratios are uncompressed over wire bytes, or 0.0 when no wire bytes were counted;
      /// for example, 4000 over 1000 gives 4.
      /// </summary>
      public override string xmlGetShortStatistics()
      {
         StringBuilder sb = new StringBuilder();
         sb.AppendFormat("<MarketTalkEndPoint name=\"{0}\" type=\"MarketTalkEndPoint\">", Name);
         sb.Append("<Total>");
         sb.AppendFormat("<in_bytes>{0}</in_bytes><out_bytes>{1}</out_bytes>", m_in_bytes_total, m_out_bytes_total);
         sb.AppendFormat("<in_uncomp_bytes>{0}</in_uncomp_bytes><out_uncomp_bytes>{1}</out_uncomp_bytes>",
            m_in_bytes_uncompressed_total, m_out_bytes_uncompressed_total);
         sb.AppendFormat("<in_comp_ratio>{0}</in_comp_ratio><out_comp_ratio>{1}</out_comp_ratio>",
            m_in_bytes_total == 0 ? 0.0 : (double)((double)m_in_bytes_uncompressed_total / m_in_bytes_total),
            m_out_bytes_total == 0 ? 0.0 : (double)m_out_bytes_uncompressed_total / m_out_bytes_total);
         sb.Append("</Total>");
         sb.AppendFormat("<Second time=\"{0} {1}\">", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
         sb.AppendFormat("<in_bytes>{0}</in_bytes><out_bytes>{1}</out_bytes>", m_in_bytes_last_second, m_out_bytes_last_second);
         sb.AppendFormat("<in_uncomp_bytes>{0}</in_uncomp_bytes><out_uncomp_bytes>{1}</out_uncomp_bytes>",
            m_in_bytes_uncompressed_last_second, m_out_bytes_uncompressed_last_second);
         sb.AppendFormat("<in_comp_ratio>{0}</in_comp_ratio><out_comp_ratio>{1}</out_comp_ratio>",
            m_in_bytes_last_second == 0 ? 0.0 : (double)m_in_bytes_uncompressed_last_second / m_in_bytes_last_second,
            m_out_bytes_last_second == 0 ? 0.0 : (double)((double)m_out_bytes_uncompressed_last_second / m_out_bytes_last_second));
         sb.Append("</Second>");
         sb.Append("</MarketTalkEndPoint>");

         return sb.ToString();
      }
      public override string xmlGetLongStatistics()
      {
         return xmlGetShortStatistics();
      }


      // Properties
      // -----------------------------
      public string Name
      {
         get { return m_strName; }
         // Renaming also renames the current parser so that its log lines match.
         set { m_strName = value; if (m_MyMarketTalkParser!=null) m_MyMarketTalkParser.Name = value; }
      }
      public enumCompressionAlgorithm CompressionAlgorithm
      {
         get { return m_CompressionAlgorithm; }
         // ProcessInQueue and SendMessageToServer read this on each call, but the current parser
         // keeps the algorithm it was built with.
         set { m_CompressionAlgorithm = value; }
      }

      public int Latency
      {
         get { return m_nLatencyMS; }
      }

      public UInt64 BytesSentPerSecond
      {
         get
         {
            return m_out_bytes_last_second;
         }
      }
      public UInt64 BytesReceivedPerSecond
      {
         get
         {
            return m_in_bytes_last_second;
         }
      }

      public UInt64 MessagesSentPerSecond
      {
         get
         {
            return m_out_messages_last_second;
         }
      }
      public UInt64 MessagesReceivedPerSecond
      {
         get
         {
            return m_in_messages_last_second;
         }
      }

      public UInt64 TotalBytesSent
      {
         get
         {
            // Adds wire totals and uncompressed totals together.
            return (m_out_bytes_total + m_out_bytes_uncompressed_total);
         }
      }
      public UInt64 TotalBytesReceived
      {
         get
         {
            return (m_in_bytes_total + m_in_bytes_uncompressed_total);
         }
      }

      public UInt64 TotalMsgSent
      {
         get { return m_out_msg_total; }
      }

      public UInt64 TotalMsgReceived
      {
         get { return m_in_msg_total; }
      }

      public UInt64 TotalBufferOverflows
      {
         get { return m_total_buffer_overflows; }
      }

      public int ProtocolVersion
      {
         get { return m_nRequiredVersion; }
         set
         {
            // The version is pushed into the current renderer only; a renderer set later through
            // PermissionRenderer does not receive it.
            m_nRequiredVersion = value;
            // Also Update the Renderer;
            m_iMarketTalkPermissionRenderer.SetProtocolVersion(value);


         }
      }
      public IMarketTalkPermissionRenderer PermissionRenderer
      {
         get { return m_iMarketTalkPermissionRenderer; }
         set { m_iMarketTalkPermissionRenderer = value; }

      }
      // Periodic Processing
      // Node Connector and the Update Worker Thread call this method to process the endpoint in addition to normal processing...
      public bool PollSecond()
      {
         // A heartbeat interval of 0 turns off all timeout checks; the returned flag is never set
         // to true here.
         if (m_nHeartbeatInterval == 0)
         {
            return false;
         }

         Boolean fEndpointDestroyed = false;

         if (m_sockEndPoint != null)
         {
            if (m_sockEndPoint.Connected)
            {
               // Process peer heartbeat and healthcheck
               CheckForSessionTimeout();
            }
         }
         return fEndpointDestroyed;
      }
      void CheckForSessionTimeout()
      {
         // With a 30-second interval: after 30 silent seconds a request is sent; if still waiting
         // at 60 seconds the socket is force-closed; any inbound message resets the clock.
         TimeSpan ts = TimeServer.TimeNow - m_dateTimeLastMessageReceived;
         if (ts.TotalSeconds >= m_nHeartbeatInterval)
         {
            // While a request is outstanding and the idle time is below twice the interval,
            // nothing more is sent.
            if (m_fWaitingForHeartbeatResponse)
            {
               if (ts.TotalSeconds >= (2 * m_nHeartbeatInterval))
               {
                  ForceClose("Heartbeat timeout detected for endpoint " + Name);
               }
            }
            else
            {
               if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
               {
                  log.Debug("Send Heartbeat request : EndPoint " + Name + " no activity for " + ts.TotalSeconds + " sec from client.", Component.Parser);
               }
               if (m_sockEndPoint != null)
               {
                  if (m_sockEndPoint.Connected)
                  {
                     IssueHeartbeatRequest();
                  }
               }
            }
         }
         else
         {
            // Recent traffic cancels any outstanding wait, even if no heartbeat response came.
            m_fWaitingForHeartbeatResponse = false;
         }
      }

      private void IssueHeartbeatRequest()
      {
         // The request id comes from MarketServerCore.GetUniqueRequestID; the waiting flag is set
         // even if the send was dropped.
         MarketTalk mt = MarketTalkMessageBuilder.BuildHeartbeatRequestMessage(MarketServerCore.GetUniqueRequestID().ToString());
         SendMessageToServer(mt);
         m_fWaitingForHeartbeatResponse = true;
      }

      /// <summary>
      /// Handles incoming data first, then outgoing; both always run, and the result is true if
      /// either did any work.
      /// </summary>
      public bool PollOften()
      {
         bool fProcessIncomingData = false;
         bool fProcessSend = false;
         fProcessIncomingData = ProcessIncomingData();
         fProcessSend = ProcessSendBuffers();

         return fProcessIncomingData || fProcessSend;
      }

      /// <summary>
      /// Compresses pending bytes into framed blocks, then starts a write of everything in the send
      /// buffer; the result reports whether a write was started, or whether compression ran when
      /// nothing was left to send.
      /// </summary>
      public bool ProcessSendBuffers()
      {
         bool fOutput = false;

         // handle send buffer flush requests...
         if (m_nBytesInToBeCompressedBuffer > 0)
         {
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("ProcessSendBuffer(): " + Name + ": Bytes to be compressed: " + m_nBytesInToBeCompressedBuffer, Component.Parser);
            }
            Compress_BytesToBeCompressedBuffer();
            fOutput = true;
         }
         if (m_uBytesInSendBuffer != 0)
         {
            if (LoggerFactory.Configuration.IsLoggingEnabled(Component.Parser, Severity.DEBUG))
            {
               log.Debug("ProcessSendBuffer(): " + Name + ": Bytes to be sent: " + m_uBytesInSendBuffer, Component.Parser);
            }
            fOutput = StartWrite();
            m_nBlockSends++;
         }
         return fOutput;

      }

      /// <summary>
      /// Builds a status text from configuration, buffer fill levels, socket-thread markers and the
      /// parser's parse-buffer count, followed by the short statistics.
      /// </summary>
      public string OnAdminCommand_Status(AdminCommand cmd)
      {
         StringBuilder sbRetVal = new StringBuilder();
         sbRetVal.AppendFormat("HBinterval:{0}, compression:{1}, blocking interval:{2} latency:{3} \n sending:{4} unsentbytes:{5} activesends:{6}\n",
            m_nHeartbeatInterval,
            CompressionAlgorithm.ToString(),
            m_nBlockingInterval,
            m_nLatencyMS,
            m_arSend != null,
            m_lNotSentBytes,
            m_usSimultaneousSends);

         sbRetVal.AppendFormat("WaitingEndRcv:{0} PerBeginRcv:{1} WaitInQueue:{2}\n", m_fsockWaitingForEndReceive, m_fsockAboutToBeginReceive, m_fsockWaitingToWriteToInQueue);
         sbRetVal.AppendFormat("BytesInSendBuffer:{0}, BytesInToBeCompressedBuffer:{1}, BytesInCompressedBuffer:{2} BytesInParseBuffer:{3}\n",
            m_uBytesInSendBuffer,
            m_nBytesInToBeCompressedBuffer,
            m_nBytesInCompressedBuffer,
            m_MyMarketTalkParser == null ? 0 : m_MyMarketTalkParser.ByteInParseBuffer);
         sbRetVal.AppendFormat("HeartbeatInterval:{0}, SendBufferSize:{1}, ReceiveBufferSize:{2}\n",
            m_nHeartbeatInterval, m_nSendBufferSz, m_nReceiveBufferSz);

         if (m_MyMarketTalkParser == null)
         {
            sbRetVal.Append("-->Parser disabled.\n");
         }
         sbRetVal.Append(GetShortStatistics());

         return sbRetVal.ToString();

      }

   }

}
