/*
 * Manages one MarketTalk connection over a ring-buffered socket. It parses incoming messages and
 * passes them on to subscribers. Outgoing messages are sent either raw or batched into zlib
 * blocks, each with a 10-byte header. StartSocketProcessing builds the ring socket and parser;
 * after that, PollOften must be called repeatedly to read input, compress pending output and start
 * writes, and PollSecond runs heartbeat supervision. Heartbeat requests are answered and responses
 * are timed before subscribers see them, and silence for two heartbeat intervals ends the
 * connection through Kill. Per-second counters and running totals feed the text, XML and admin
 * status reports.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;



namespace GALSATO.MarketServer.Core
{
	//=======================================================================================
	//  class MarketTalkEndPointRing
	//---------------------------------------------------------------------------------------
	public class MarketTalkEndPointRing : StatisticsGeneratorObject
	{
		public delegate void ConnectionStatusHandler(object src, EventArgs ea);
		public delegate void MessageParsedHandler(MarketTalk mt);
		public delegate void ErrorParsedHandler(object src, ErrorParsedEventArgs ErrorParsed);
		public delegate void SocketStatusHandler(object src, EventArgs ea);

		/// <summary>
		/// Fixed at construction. Only EndPoint_Server changes behaviour here: it names the
		/// connection after the peer as an unknown client rather than as a market server.
		/// </summary>
		public enum enumEndPointType
		{
			EndPoint_Unknown = 0,
			EndPoint_Client,
			EndPoint_Server
		}

		/// <summary>
		/// Raised at the end of a successful StartSocketProcessing, with a null EventArgs.
		/// </summary>
		public event SocketStatusHandler OnConnectionAvailable;
		/// <summary>
		/// Raised from Kill when it is asked to generate an event, also with a null EventArgs.
		/// </summary>
		public event SocketStatusHandler OnConnectionUnavailable;
		/// <summary>
		/// Receives every parsed message, heartbeat requests and responses included, after this
		/// class has done its own handling of them.
		/// </summary>
		public event MessageParsedHandler OnMessageParsed = null;
		public event ErrorParsedHandler OnErrorParsed = null;
				
		public const int DEFAULT_MAX_SOCKET_READ_BYTES		= 262144;

		/// <summary>
		/// Largest block passed to one compression call; WriteCompressedDataToEndPoint refuses any
		/// message this size or larger. The pending and compressed buffers are twice this size,
		/// 524288 bytes.
		/// </summary>
		public const int MAX_COMPRESSED_MESSAGE_LEN			= 262144;

		public const int MARKETTALK_VERSION_100_MMF2		= 100;
		public const int MARKETTALK_VERSION_110_MMF3		= 110;

		/// <summary>
		/// Created by each StartSocketProcessing and set to null by Reset, so incoming processing
		/// stops until the next start.
		/// </summary>
		private MarketTalkParserRing					m_MyMarketTalkParser			= null;
        private MarketTalkRingSocket                    m_sockEndPoint					= null;
		/// <summary>
		/// Replaced by a fresh array for each compressed block, and also used as the lock that
		/// serialises building and writing a block.
		/// </summary>
		private byte[]									m_bytesToBeSentBuffer			= new Byte[0];
		/// <summary>
		/// Seconds of silence before a heartbeat request is sent; twice this with no message ends
		/// the connection. Zero turns the checks in PollSecond off.
		/// </summary>
		private int										m_nHeartbeatInterval			= 30;

		private int										m_nReceiveBufferSz				= 0;
		private int										m_nSendBufferSz					= 0;

        private  bool                                   m_fLoggedOn                     = false;
        /// <summary>
        /// Plain outgoing bytes gathered for the next compression pass. It is allocated in the
        /// constructor when compression is on, or on the first compressed write otherwise. It also
        /// serves as the lock for itself and its byte count.
        /// </summary>
        private Byte[]                                  m_bytesToBeCompressedBuffer     = null;
        private enumCompressionAlgorithm                m_CompressionAlgorithm          = enumCompressionAlgorithm.None;
        /// <summary>
        /// Zero makes each compressed write compress and queue at once. Any other value leaves
        /// pending bytes for the next ProcessSendBuffers call, so several messages can share one
        /// block. The value is also passed to the ring socket.
        /// </summary>
        public int                                      m_nBlockingInterval             = 50;
        private enumEndPointType                        m_EndPointType                  = enumEndPointType.EndPoint_Unknown;
        /// <summary>
        /// Output of one zlib call, giving the compressor twice the block limit of room.
        /// </summary>
        private Byte[]                                  m_CompressedBuffer              = new Byte[MAX_COMPRESSED_MESSAGE_LEN * 2];
		/// <summary>
		/// Updated on every parsed message and on Reset; CheckForSessionTimeout measures silence
		/// from this moment.
		/// </summary>
		private DateTime								m_dateTimeLastMessageReceived	= DateTime.Now;
		/// <summary>
		/// Set once a heartbeat request is queued. It is cleared by a heartbeat response, by Reset,
		/// or by any poll that finds traffic within the interval.
		/// </summary>
		private bool									m_fWaitingForHeartbeatResponse	= false;
		private int                                     m_nBytesInToBeCompressedBuffer  = 0;   // bytes waiting to be compressed
		
		/// <summary>
		/// Ten-byte header reused for every compressed block: two fixed bytes, then the compressed
		/// size at offset 2 and the CRC32 at offset 6, each four bytes in BitConverter's byte
		/// order.
		/// </summary>
		private Byte[]                                  bytesMsgHeader                  = new Byte[10];
		
		private string									m_strName						= "";
        private bool                                    m_fShutdown                     = false;

		/// <summary>
		/// Both ring sizes are overwritten in the constructor with the receive and send buffer
		/// sizes, and the ring socket uses them as its capacities.
		/// </summary>
		private int										m_nRingSizeInput				= 1048576;
		private int										m_nRingSizeOutput				= 1048576;
		private int										m_nRequiredVersion				= MARKETTALK_VERSION_110_MMF3;

		/// <summary>
		/// Each this_second counter builds up during a second. CalcSecondBasedStatistics copies it
		/// to the matching last_second field and ResetSecondBasedStatistics zeroes it. The totals
		/// below are not cleared by Reset.
		/// </summary>
		private ulong									m_in_messages_last_second		= 0;
		private ulong									m_out_messages_last_second		= 0;
		private ulong									m_in_messages_this_second		= 0;
		private ulong									m_out_messages_this_second		= 0;
		private ulong									m_in_bytes_last_second			= 0;
		private ulong									m_out_bytes_last_second			= 0;
		private ulong                                   m_in_bytes_uncompressed_last_second     = 0;
		private ulong                                   m_out_bytes_uncompressed_last_second    = 0;
		private ulong									m_in_bytes_this_second			= 0;
		private ulong									m_out_bytes_this_second			= 0;
		private ulong                                   m_out_bytes_uncompressed_this_second    = 0;
		private ulong									m_out_bytes_uncompressed_total			= 0;
		private ulong									m_in_bytes_total				= 0;
		private ulong									m_out_bytes_total				= 0;

		/// <summary>
		/// Counts outgoing messages that got past the null socket check since the last Reset. It is
		/// reported as msgs and used in the blocking ratio.
		/// </summary>
		private UInt64									m_u64MessageSequence			= 0;
		/// <summary>
		/// Counts ProcessSendBuffers calls that found bytes in the ring socket's output and started
		/// a write.
		/// </summary>
		private UInt64  					            m_nBlockSends					= 0;
		/// <summary>
		/// Half of the last measured heartbeat round trip, in milliseconds.
		/// </summary>
		private int										m_nLatencyMS					= 0;

		/// <summary>
		/// Number of ReadDataFromSocket calls made by ProcessIncomingData.
		/// </summary>
		public Int64									m_ProcessInQueueCount			= 0;

		/// <summary>
		/// Static, so one 131072-byte render buffer is shared by every instance. The second
		/// SendMessageToServer overload renders into it and then copies the result out.
		/// </summary>
		private static Byte[]							bytesRenderBuffer				= new Byte[MAX_COMPRESSED_MESSAGE_LEN/2];
		//=======================================================================================
        //  MarketTalkEndPointRing
		//---------------------------------------------------------------------------------------
        public MarketTalkEndPointRing( enumEndPointType endPointType, string strName, int nReceiveBufferSz, int nSendBufferSz,
				int nHeartbeatInterval, enumCompressionAlgorithm CompressionAlgorithm, int nBlockingInterval, MarketServerCredentials msCredentials)
		{

			MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "MarketTalkEndPointRing: Create");
			// The send and receive sizes also become the output and input ring sizes, so one
			// setting controls both the socket buffers and the rings.
			m_nSendBufferSz				= nSendBufferSz;
			m_nReceiveBufferSz			= nReceiveBufferSz;
			m_nRingSizeInput			= m_nReceiveBufferSz;
			m_nRingSizeOutput			= m_nSendBufferSz;

			m_nBlockingInterval			= nBlockingInterval;

			// No parser exists until StartSocketProcessing runs, so ProcessIncomingData does
			// nothing before then.
			m_MyMarketTalkParser		= null;
			
			m_strName					= strName;
			m_dateTimeLastMessageReceived = TimeServer.TimeNow;
			
            m_EndPointType              = endPointType;

            m_CompressionAlgorithm      = CompressionAlgorithm;
			m_nHeartbeatInterval		= nHeartbeatInterval;

			// The pending buffer is only preallocated when compression is on; otherwise
			// WriteCompressedDataToEndPoint allocates it on first use.
			if(CompressionAlgorithm != enumCompressionAlgorithm.None)
			{
				m_bytesToBeCompressedBuffer = new Byte[MAX_COMPRESSED_MESSAGE_LEN*2];
			}			
			m_nBytesInToBeCompressedBuffer = 0;
			
		}
		//=======================================================================================
        //  Stop
		//---------------------------------------------------------------------------------------
		public void Stop()
		{
			// Marks the endpoint as shut down, which ends the read loop in ProcessIncomingData,
			// and unregisters it from statistics. Any exception from the statistics manager is
			// swallowed.
			try
			{
				MarketServerCore.StatisticsManager.RemoveComponent(this);
				m_fShutdown = true;
			}
			catch(Exception)
			{

			}
		}
		//=======================================================================================
        //  StartSocketProcessing
		//---------------------------------------------------------------------------------------
		public bool StartSocketProcessing(System.Net.Sockets.Socket	sock)
		{
			
            // A null or disconnected socket is refused before any state changes, so a refused
            // start leaves the endpoint as it was.
            if( sock == null || !sock.Connected)
            {
                return false;
            }

            // Clears heartbeat state, the sequence count and the per-second counters, and drops
            // any earlier parser before the new connection is built.
            Reset();
 
            
            // Both names end with the remote endpoint in host:port form. A server-side endpoint
            // keeps the unknown-client name until something sets Name.
            if( m_EndPointType == enumEndPointType.EndPoint_Server)
            {
                m_strName = "UnknownClient@" + sock.RemoteEndPoint.ToString();
            }
            else
            {
                m_strName = "MarketServer@" + sock.RemoteEndPoint.ToString();
            }
			
			

            // The parser is built over the ring socket, so the socket has to be created first.
            m_sockEndPoint = new MarketTalkRingSocket(sock, m_strName,m_nRingSizeInput,m_nRingSizeOutput,m_nSendBufferSz,m_nReceiveBufferSz,m_nBlockingInterval,this);
            m_MyMarketTalkParser = new MarketTalkParserRing("parser of :" + m_strName, m_nReceiveBufferSz, m_CompressionAlgorithm, m_sockEndPoint);
			// Parser events are routed through this class so heartbeats are handled and counters
			// updated before subscribers are called.
			m_MyMarketTalkParser.OnMessageParsed		+= new MarketTalkParserRing.MessageParsedHandler(MyMarketTalkParser_OnMessageParsed);
			m_MyMarketTalkParser.OnErrorParsed			+= new MarketTalkParserRing.ErrorParsedHandler(MyMarketTalkParser_OnErrorParsed);
			

			m_sockEndPoint.StartSocketProcessing();
        

			
			// Registered only after processing has started; Stop removes the registration.
			MarketServerCore.StatisticsManager.RegisterComponent(this);

            if( OnConnectionAvailable != null)
            {
                OnConnectionAvailable(this, null);
            }

            return true;

		}
		//=======================================================================================
        //  MyMarketTalkParser_OnMessageParsed
		//---------------------------------------------------------------------------------------
		private void MyMarketTalkParser_OnMessageParsed(MarketTalk msUpdate)
		{
			
			// Any parsed message counts as activity. This is what stops CheckForSessionTimeout
			// from sending heartbeats on a busy link.
			m_dateTimeLastMessageReceived				= TimeServer.TimeNow;
			m_in_messages_this_second++;

			switch( msUpdate.MessageType)
			{
				// A heartbeat request is answered first and then still forwarded to subscribers.
				case MTProtocol.VMT_MSG_HEARTBEAT_REQUEST :
					ProcessHeartbeatRequestMessage       ( msUpdate);
					if( OnMessageParsed != null )
					{
						OnMessageParsed( msUpdate );
					}
					break;						    
				
				// A response updates Latency and clears the waiting flag before it is forwarded.
				case MTProtocol.VMT_MSG_HEARTBEAT_RESPONSE :
					ProcessHeartbeatResponseMessage      ( msUpdate);
					if( OnMessageParsed != null )
					{
						OnMessageParsed( msUpdate );
					}
					break;						    

				
				default :
					if( OnMessageParsed != null )
					{
						OnMessageParsed( msUpdate );
					}
					break;						    
			
			}

			
		}
		//=======================================================================================
        //  MyMarketTalkParser_OnErrorParsed
		//---------------------------------------------------------------------------------------
		private void MyMarketTalkParser_OnErrorParsed(object src, ErrorParsedEventArgs ErrorParsed)
		{
			if( OnErrorParsed != null)
			{
				OnErrorParsed ( src, ErrorParsed);
			}
		}
	
		//=======================================================================================
        //  ProcessHeartbeatRequestMessage
		//---------------------------------------------------------------------------------------
		private void ProcessHeartbeatRequestMessage( MarketTalk msUpdate)
		{
			// Both fields are echoed unchanged in the response, so the requester can match the
			// reply and time the round trip.
			string strTimestamp				= msUpdate.Header.GetField( MTProtocol.VMT_FID_HB_REQUEST_TIMESTAMP );
			string strRequestID				= msUpdate.Header.GetField( MTProtocol.VMT_FID_REQUEST_ID     );
					   
			if( MarketServerCore.TraceLog.Options.DebugAPI)
			{
				MarketServerCore.TraceLog.Write( enumTraceLogComponent.Api, enumTraceLogType.dbg, enumTraceLogLevel.Medium, 
					"VMT_MSG_HEARTBEAT_REQUEST : EndPoint " + Name+ " received heartbeat request from " + Name + " : timestamp : " + strTimestamp);
			}
			MarketTalk	mtResponse 	= MarketTalkMessageBuilder.BuildHeartbeatResponseMessage( strRequestID ,strTimestamp );
						
			// The reply takes the normal send path, so it may be compressed and batched like any
			// other message.
			SendMessageToServer( mtResponse);
		}
		//=======================================================================================
        //  ProcessHeartbeatResponseMessage
		//---------------------------------------------------------------------------------------
		private void ProcessHeartbeatResponseMessage( MarketTalk msUpdate)
		{
			// Latency is computed from the request timestamp that the peer echoes back; the
			// response timestamp is only logged.
			string strRequestIDTimestamp				= msUpdate.Header.GetField( MTProtocol.VMT_FID_HB_REQUEST_TIMESTAMP );
            string strTimestamp                     = msUpdate.Header.GetField(MTProtocol.VMT_FID_HB_RESPONSE_TIMESTAMP);
			
			m_fWaitingForHeartbeatResponse			= false;

			// calc latency
			try
			{
				// Only the first two space-separated parts are parsed, as date and time. Fewer
				// than two parts, or an unparsable value, throws and is caught below, which leaves
				// the previous Latency in place.
				string [] requestIDTimestbreakup = strRequestIDTimestamp.Split(' ');
                string time = requestIDTimestbreakup[0] + " " + requestIDTimestbreakup[1];
				DateTime dtTimestamp = DateTime.Parse(time);
				DateTime dtTimeNow   = DateTime.Now;
				TimeSpan diff = dtTimeNow - dtTimestamp;
				// Half the round trip. For example, a request stamped 10:00:00.000 and answered at
				// 10:00:00.240 gives 240 ms and a latency of 120. A negative result is logged but
				// still stored.
				m_nLatencyMS = (int)(diff.TotalMilliseconds/2.0);
				if( m_nLatencyMS < 0)
				{
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Api, enumTraceLogType.err, enumTraceLogLevel.Low, 
						"VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name+ " latency err: " + strRequestIDTimestamp + " : now " + dtTimeNow.ToLongTimeString() + "." + dtTimeNow.Millisecond.ToString());
			
				}
			}
			catch( Exception ex)
			{
				MarketServerCore.TraceLog.Write( enumTraceLogComponent.Api, enumTraceLogType.err, enumTraceLogLevel.Low, 
					    "VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name+ " received response from " + Name + " : Failed to parse Timestamp : " + ex.Message);
				return;
			}
			


			if( MarketServerCore.TraceLog.Options.DebugAPI)
			{
				MarketServerCore.TraceLog.Write( enumTraceLogComponent.Api, enumTraceLogType.dbg, enumTraceLogLevel.Low, 
					    "VMT_MSG_HEARTBEAT_RESPONSE : EndPoint " + Name+ " received response from " + Name + " : timestamp : " + strTimestamp + " : Latency  : " + m_nLatencyMS );
			}
		}
		//=======================================================================================
        //  Kill
		//---------------------------------------------------------------------------------------
		public virtual void Kill( string strErrorMessage, bool fGenerateEvent)
		{
			// Order matters: Stop unregisters and flags shutdown, then the ring socket is halted,
			// then Reset clears state, including the parser, which stops further reads.
			MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, strErrorMessage);

			MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "Closing socket connections for : " + Name);
			Stop();
			if( m_sockEndPoint!= null)
			{
				m_sockEndPoint.StopSocketProcessing();
			}

			// Reset has just cleared m_fShutdown again, so the check below raises
			// OnConnectionUnavailable whenever fGenerateEvent is true and a handler is attached.
			Reset();

			if( fGenerateEvent && !m_fShutdown)
			{
				if( OnConnectionUnavailable != null)
				{
					OnConnectionUnavailable( this, null);
				}
			}

		}
		//=======================================================================================
		//  Reset
		//---------------------------------------------------------------------------------------
		public void Reset()
		{
			// Leaves the ring socket, the byte totals and the logged-on flag untouched. A new
			// parser only comes from a later StartSocketProcessing.
			m_fWaitingForHeartbeatResponse = false;
			m_dateTimeLastMessageReceived = TimeServer.TimeNow;
			m_nBytesInToBeCompressedBuffer = 0;
			m_MyMarketTalkParser = null;		
			m_u64MessageSequence = 0;
			m_fShutdown = false;
			ResetSecondBasedStatistics();

		}
		
		//=======================================================================================
		//  GetSocket()
		//---------------------------------------------------------------------------------------
		public System.Net.Sockets.Socket GetSocket()
		{
			// Needs a started endpoint; before StartSocketProcessing m_sockEndPoint is null.
			return m_sockEndPoint.GetSocket();
		}
	
		//=======================================================================================
		//  LoggedOn
		//---------------------------------------------------------------------------------------
		public bool LoggedOn
		{
            get{ return m_fLoggedOn;}
            set{ m_fLoggedOn = value;}
		}

        //==================================================================================
        //  Flush
        //----------------------------------------------------------------------------------
        public void Flush()
        {
            // Does nothing before a socket exists. Bytes still waiting to be compressed are not
            // compressed by this call.
            if (m_sockEndPoint != null)
            {
                m_sockEndPoint.Flush();
            }
        }
        //==================================================================================
        //  WriteCompressedDataToEndPoint
        //----------------------------------------------------------------------------------
        private bool WriteCompressedDataToEndPoint(Byte[] bytesMsg)
        {
			
            // Covers an endpoint built without compression that is now sending compressed data.
            if (m_bytesToBeCompressedBuffer == null)
            {
                m_bytesToBeCompressedBuffer = new Byte[MAX_COMPRESSED_MESSAGE_LEN*2];
                m_nBytesInToBeCompressedBuffer = 0;
            }

			// A single message must be smaller than one block, 262144 bytes. A larger message ends
			// the connection rather than being split.
			if( bytesMsg.Length >= MAX_COMPRESSED_MESSAGE_LEN)
			{
				string strError = string.Format("EndPoint [{0}] Buffer Overflow : message too large : writing [{1}] bytes, max [{2}]", Name, bytesMsg.Length, m_bytesToBeCompressedBuffer.Length);
				Kill( strError, true);
				return false;
			}
			lock (m_bytesToBeCompressedBuffer)
            {
                // If the new message would fill the 524288-byte pending buffer, everything pending
                // is compressed and queued first. For example, 400000 pending plus 150000 new
                // makes 550000, so the 400000 bytes go out as blocks of 262144 and 137856 before
                // the copy.
                if (m_nBytesInToBeCompressedBuffer + bytesMsg.Length >= m_bytesToBeCompressedBuffer.Length)
                {
					Compress_BytesToBeCompressedBuffer();
                }
				
				//====================

				if( m_nBytesInToBeCompressedBuffer + bytesMsg.Length >= m_bytesToBeCompressedBuffer.Length)
				{
					string strError = string.Format("EndPoint [{0}] Buffer Overflow : writing [{1}] bytes, in buffer [{2}] bytes", Name, bytesMsg.Length, m_nBytesInToBeCompressedBuffer);
					Kill( strError, true);
					return false;
				}
      
				
				Array.Copy(bytesMsg, 0, m_bytesToBeCompressedBuffer, m_nBytesInToBeCompressedBuffer, bytesMsg.Length);
                m_nBytesInToBeCompressedBuffer += bytesMsg.Length;
				
				if( MarketServerCore.TraceLog.Options.DebugParser)
				{
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Protocol, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "{0} WriteCompressedDataToEndPoint : BytesInToBeCompressedBuffer[{1}]", Name, m_nBytesInToBeCompressedBuffer);
				}
			}
			//======================
			// trigger a compress immediately
			//======================
			if( m_nBlockingInterval == 0) 
			{
				Compress_BytesToBeCompressedBuffer();
			}
            return true;
        }
		//==================================================================================
        //  Compress_BytesToBeCompressedBuffer
        //----------------------------------------------------------------------------------
        public void Compress_BytesToBeCompressedBuffer()
        {
			// Splits the pending bytes into blocks of at most 262144 and compresses each with zlib
			// into m_CompressedBuffer. Each block gets the 10-byte header and is written to the
			// ring socket. The pending count is zeroed only after every block has been handled.
			lock (m_bytesToBeCompressedBuffer)
			{
			int nBytesRemainingToBeCompressed = m_nBytesInToBeCompressedBuffer;
			
			while (nBytesRemainingToBeCompressed > 0)
			{
				uint nCRC32 = 0;
				int nCompressedSize = 0;

				int nCompressedBytesInBlock = 0;
				

				// Blocks are always taken from the front of the buffer, and any bytes left over
				// are shifted down after each block.
				int nBytesToBeCompressed = nBytesRemainingToBeCompressed;
				if( nBytesToBeCompressed > MAX_COMPRESSED_MESSAGE_LEN)
				{
					nBytesToBeCompressed = MAX_COMPRESSED_MESSAGE_LEN;
				}

				try
				{	
						lock (m_bytesToBeSentBuffer)
						{
							switch (m_CompressionAlgorithm)
							{
								// With None, no block is built or written; the bytes are still
								// counted as processed below.
								case enumCompressionAlgorithm.None:
								{
									break;
								}
								case enumCompressionAlgorithm.ZLib:                            
								{
									
									nCompressedBytesInBlock = MarketServerCore.Compress_Zlib(m_bytesToBeCompressedBuffer, (uint)(nBytesToBeCompressed), m_CompressedBuffer, out nCRC32, out nCompressedSize);
									// A return of -1 from the compressor ends the connection, and
									// the Reset inside Kill zeroes the pending count.
									if( nCompressedBytesInBlock == -1)
									{
										Kill("Buffer overflow while compressing block  : Bytes in buffer : " + m_bytesToBeSentBuffer, fGenerateEvent:true);
										return;
									}
									// The block must fit in the output ring together with the
									// bytes already queued; otherwise the connection is killed
									// rather than overrunning the ring.
									if (m_sockEndPoint.BytesInOutputBuffer + nCompressedBytesInBlock > m_nRingSizeOutput)
									{
										Kill("Buffer overflow while compressing block  : Bytes in buffer : " + m_bytesToBeSentBuffer, fGenerateEvent:true);
										return;
									}

									try
									{
                                    bytesLen = BitConverter.GetBytes(nCompressedSize);
                                    bytesCRC = BitConverter.GetBytes(nCRC32);

                                    bytesMsgHeader[0] = (Byte)2;
                                    bytesMsgHeader[1] = (Byte)1;
                                    bytesLen.CopyTo(bytesMsgHeader, 2);
                                    bytesCRC.CopyTo(bytesMsgHeader, 6);

                                    // Header first, then the compressed payload, in one new array,
                                    // so the ring socket receives a single contiguous write.
                                    m_bytesToBeSentBuffer = new Byte[nCompressedBytesInBlock + bytesMsgHeader.Length];
                                    Array.Copy(bytesMsgHeader, 0, m_bytesToBeSentBuffer, 0, bytesMsgHeader.Length);
                                    Array.Copy(m_CompressedBuffer, 0, m_bytesToBeSentBuffer, bytesMsgHeader.Length, nCompressedBytesInBlock);                                    

									m_sockEndPoint.WriteDataToEndPoint(m_bytesToBeSentBuffer);
									
									// Outgoing byte counters include the 10 header bytes of each
									// block.
									m_out_bytes_this_second += (ulong)(nCompressedBytesInBlock + bytesMsgHeader.Length);
									m_out_bytes_total += (ulong)(nCompressedBytesInBlock + bytesMsgHeader.Length);
                                    
									}
									catch (Exception ex)
									{
										MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest, "CompressAndSendBuffer: exception : " + ex.Message);
										MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest, "m_bytesToBeSentBuffer: " + m_bytesToBeSentBuffer);
										MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest, "nCompressedBytesInBlock: " + nCompressedBytesInBlock);
										MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest, "nCompressedBytesInBlock: " + nCompressedBytesInBlock);
									}
									break;
								}
							}//switch
							//remove what has just been processed
							
							nBytesRemainingToBeCompressed -= nBytesToBeCompressed;

							// Happens only when more than one block was pending. For example,
							// 400000 bytes leave 137856, which are copied from offset 262144 down
							// to 0 for the next pass.
							if (nBytesRemainingToBeCompressed > 0)
							{
								Array.Copy(m_bytesToBeCompressedBuffer, MAX_COMPRESSED_MESSAGE_LEN, m_bytesToBeCompressedBuffer, 0, nBytesRemainingToBeCompressed);
							}
						}//lock m_bytesToBeSentBuffer

					if( MarketServerCore.TraceLog.Options.DebugParser)
					{
						MarketServerCore.TraceLog.Write( enumTraceLogComponent.Protocol, enumTraceLogType.dbg, enumTraceLogLevel.Medium,
                            "{0} CompressAndSendBuffer : olen[{1}] clen[{2}] CRC [{3}]", Name, nBytesToBeCompressed, nCompressedSize, nCRC32);
					}

                    
					// Uncompressed counters take the plain block size, for the compression ratios
					// in the reports.
					m_out_bytes_uncompressed_this_second	+= (uint)(nBytesToBeCompressed);
					m_out_bytes_uncompressed_total			+= (uint)(nBytesToBeCompressed);
				}
				catch (Exception ex)
				{
					// An exception ends the pass and leaves m_nBytesInToBeCompressedBuffer
					// unchanged.
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest,"CompressAndSendBuffer:Failed to compress message block : exception : " + ex.Message);
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest,"BytesRemainingToBeCompressed: " + nBytesRemainingToBeCompressed);
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.err, enumTraceLogLevel.Highest,"nBytesToBeCompressed: " + nBytesToBeCompressed);
					nCompressedBytesInBlock = -1;
					return;
				}
			}// while bytes to be compressed
            
            m_nBytesInToBeCompressedBuffer = 0;
            }//lock m_bytesToBeCompressedBuffer
        }

		//==================================================================================
        //  SendMessageToServer
        //----------------------------------------------------------------------------------
		public bool SendMessageToServer( MarketTalk mt)
		{
				// Counted before the null check, so dropped messages still appear in the
				// per-second out count.
				m_out_messages_this_second++;
				
				if( m_sockEndPoint == null)
				{
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "Dropping Message : Cannot send bytes : sock null : " + mt.Request);
					return false;
				}

				// just use raw messages for the moment as these have been preconstructed

				if( MarketServerCore.TraceLog.Options.DebugProtocol)
				{
					MarketServerCore.TraceLog.LogProtocol( Name, false, mt);
				}
				Byte[] bytesMsg = mt.AsBytes();
				// The sequence counts only messages that got past the null check, and Reset sets
				// it back to zero.
				m_u64MessageSequence = m_u64MessageSequence + 1;

				bool fSendSucceeded = false;
                // Symbol list requests always go uncompressed straight to the ring socket, as
                // every message does when compression is None. Only this raw branch counts bytes
                // here; the compressed path counts them per block.
                if (mt.MessageType != (int)VMT.PARSE_MSG_LIST_SYMBOL_REQUEST && m_CompressionAlgorithm != enumCompressionAlgorithm.None)
				{
					fSendSucceeded = WriteCompressedDataToEndPoint( bytesMsg);
				}
				else
				{
                    
					fSendSucceeded = m_sockEndPoint.WriteDataToEndPoint( bytesMsg);
				    m_out_bytes_this_second	+= (ulong)bytesMsg.Length;
				    m_out_bytes_total		+= (ulong)bytesMsg.Length;
				}
				return fSendSucceeded;
		}
		
        //==================================================================================
        //  SendMessageToServer
        //----------------------------------------------------------------------------------
		public bool SendMessageToServer( IMarketTalkPermissionRenderer mtpr, MarketTalkHeader mtHeader, MarketTalkBody mtBody)
		{
				m_out_messages_this_second++;
				

				if( m_sockEndPoint == null)
				{
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "Dropping Message : Cannot send bytes : sock null : " + mtHeader.Request);
					return false;
				}

				
				if( MarketServerCore.TraceLog.Options.DebugProtocol)
				{
					// A MarketTalk is assembled only for protocol logging; the send itself uses
					// the header and body directly.
					MarketTalk mt = new MarketTalk();
					mt.Header = mtHeader;
					mt.Body = mtBody;
					MarketServerCore.TraceLog.LogProtocol( Name, false, mt);
				}
				// RenderTo writes into the shared static buffer and returns the length, or -1 when
				// the message does not fit in 131072 bytes, which ends the connection.
				int nRenderBufferSz = mtpr.RenderTo( mtHeader, mtBody, ref bytesRenderBuffer, 0, bytesRenderBuffer.Length);
				if( nRenderBufferSz == -1)
				{
					string strError = string.Format("EndPointRing [{0}] Buffer Overflow : in buffer [{1}] bytes", Name, bytesRenderBuffer);
					Kill( strError, true);
					return false;
				}

				m_u64MessageSequence = m_u64MessageSequence + 1;

				bool fSendSucceeded = false;
				// The rendered bytes are copied out because the static buffer is reused by the
				// next render on any instance.
				Byte[] bytesRendered = new Byte[nRenderBufferSz];
				Array.Copy(bytesRenderBuffer, 0, bytesRendered, 0, nRenderBufferSz);
				if (mtHeader.MessageType != (int)VMT.PARSE_MSG_LIST_SYMBOL_REQUEST && m_CompressionAlgorithm != enumCompressionAlgorithm.None)
				{
					// Only the nRenderBufferSz bytes that were rendered are passed here.
					fSendSucceeded = WriteCompressedDataToEndPoint( bytesRendered);
				}
				else
				{
					fSendSucceeded = m_sockEndPoint.WriteDataToEndPoint( bytesRendered);
					m_out_bytes_this_second	+= (ulong)(bytesRendered.Length);
					m_out_bytes_total		+= (ulong)(bytesRendered.Length);
				}

				return fSendSucceeded;
		}
		

		//=======================================================================================
        //  ProcessIncomingData
		//---------------------------------------------------------------------------------------
        private void ProcessIncomingData()
        {
			// Keeps asking the parser to read until it reports no more data, the endpoint is shut
			// down, or a read throws. Nothing happens before StartSocketProcessing or after Kill,
			// since the parser is null then.
			bool fMoreData = true;

			if( m_MyMarketTalkParser != null && m_sockEndPoint != null) 
			{
				while( fMoreData == true && !m_fShutdown) 
				{
					try
					{
						fMoreData = m_MyMarketTalkParser.ReadDataFromSocket();
						m_ProcessInQueueCount++;
					} 
					catch (Exception e)
					{
						MarketServerCore.TraceLog.Write( enumTraceLogComponent.Core, enumTraceLogType.dbg, enumTraceLogLevel.Medium, "Error in ProcessIncomingUpdateThread : " + e.Message);
						fMoreData = false;
					}
				}//while
			}			

        }
		
		//=======================================================================================
        //  CalcSecondBasedStatistics
		//---------------------------------------------------------------------------------------
		public override void CalcSecondBasedStatistics()
        {  
			// Takes a snapshot of the running per-second counters; zeroing them is left to
			// ResetSecondBasedStatistics.
			m_in_bytes_last_second		= m_in_bytes_this_second;
			m_out_bytes_last_second		= m_out_bytes_this_second;

			m_in_messages_last_second	= m_in_messages_this_second;
			m_out_messages_last_second  = m_out_messages_this_second;
			
			// The inbound uncompressed count is kept in the parser, which must exist when this
			// runs.
			m_in_bytes_uncompressed_last_second	= m_MyMarketTalkParser.m_in_bytes_uncompressed_this_second;
			
			m_out_bytes_uncompressed_last_second = m_out_bytes_uncompressed_this_second;
			
		}
		//=======================================================================================
        //  ResetSecondBasedStatistics
		//---------------------------------------------------------------------------------------
		public override void ResetSecondBasedStatistics()
		{
			// Totals and the message sequence are left alone.
			m_in_bytes_this_second						= 0;
			m_out_bytes_this_second						= 0;
			m_out_bytes_uncompressed_this_second		= 0;

			m_in_messages_this_second					= 0;
			m_out_messages_this_second					= 0;

		}
		//=======================================================================================
        //  GetShortStatstics
		//---------------------------------------------------------------------------------------
		public override string GetShortStatistics()
        {
            StringBuilder strb = new StringBuilder();

            strb.AppendFormat("Statistics MarketTalkEndPoint[{0}] Time. {1} {2}\n\n", Name, DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
			strb.AppendFormat("Bytes waiting to be processed {0}. ProcessCount {1}.\n\n", m_sockEndPoint == null ? 0 : m_sockEndPoint.BytesInInputBuffer,m_ProcessInQueueCount );
			
            
			
			// In this text report in_comp_ratio is compressed over uncompressed, or 1 when nothing
			// has been received, so 1000 bytes that inflate to 4000 print 0.25. The outbound ratio
			// is uncompressed over compressed. The blocking ratio is messages per started write,
			// and {4,5} pads to five characters.
			strb.AppendFormat("total  :\n    in_bytes[{0}] out_bytes[{1}]\n    in_uncomp_bytes[{2}] out_uncomp_bytes[{3}]\n    in_comp_ratio[{4,5}] out_comp_ration[{5,5}]\n    msgs[{6}] blocked sends[{7}] blocking ratio[{8}]\n\n",
				m_in_bytes_total,m_out_bytes_total, 
				m_MyMarketTalkParser == null ? 0 : m_MyMarketTalkParser.m_in_bytes_uncompressed_total, m_out_bytes_uncompressed_total, ( m_MyMarketTalkParser == null || m_MyMarketTalkParser.m_in_bytes_uncompressed_total == 0 ) ? 1 : (double)m_in_bytes_total/(double)m_MyMarketTalkParser.m_in_bytes_uncompressed_total, m_out_bytes_uncompressed_total == 0 ? 0 : (double)m_out_bytes_uncompressed_total/(double)m_out_bytes_total,
				m_u64MessageSequence , m_nBlockSends, m_nBlockSends == 0 ? 0 : (double)((double)m_u64MessageSequence/(double)m_nBlockSends));
            
			
			// Per-second figures come from the last snapshot. The inbound ratio is compressed over
			// uncompressed and the outbound one uncompressed over compressed, each 0 when its
			// uncompressed count is 0.
			strb.AppendFormat("second :\n    in_bytes[{0}] out_bytes[{1}]\n    in_uncomp_bytes[{2}] out_uncomp_bytes[{3}]\n    in_comp_ratio[{4,5}] out_comp_ration[{5,5}]\n",
				m_in_bytes_last_second,m_out_bytes_last_second, 
				m_in_bytes_uncompressed_last_second, m_out_bytes_uncompressed_last_second, m_in_bytes_uncompressed_last_second == 0 ?0 : (double)((double)m_in_bytes_last_second/(double)m_in_bytes_uncompressed_last_second), m_out_bytes_uncompressed_last_second == 0 ? 0 : (double)((double)m_out_bytes_uncompressed_last_second/(double)m_out_bytes_last_second));

			return strb.ToString();
		}
		//=======================================================================================
        //  GetLongStatistics
		//---------------------------------------------------------------------------------------
		public override string GetLongStatistics()
		{
			return GetShortStatistics();
		}
		//=======================================================================================
        //  xmlGetShortStatstics
		//---------------------------------------------------------------------------------------
		public override string xmlGetShortStatistics()
		{
			StringBuilder strb = new StringBuilder();

			strb.AppendFormat("<MarketTalkEndPoint name=\"{0}\" type=\"MarketTalkEndPoint\">", Name);
            
			strb.Append("<Total>");
			strb.AppendFormat("<in_bytes>{0}</in_bytes><out_bytes>{1}</out_bytes>",m_in_bytes_total,m_out_bytes_total);
			strb.AppendFormat("<in_uncomp_bytes>{0}</in_uncomp_bytes><out_uncomp_bytes>{1}</out_uncomp_bytes>",m_MyMarketTalkParser == null ? 0 : m_MyMarketTalkParser.m_in_bytes_uncompressed_total,m_out_bytes_uncompressed_total);
			// Unlike the text report, both XML ratios are uncompressed over compressed, so the
			// 1000-to-4000 example gives 4. A zero denominator or a missing parser gives 0.
			strb.AppendFormat("<in_comp_ratio>{0}</in_comp_ratio><out_comp_ratio>{1}</out_comp_ratio>", ( m_in_bytes_total == 0 || m_MyMarketTalkParser == null ) ? 0 : (double)((double)m_MyMarketTalkParser.m_in_bytes_uncompressed_total/(double)m_in_bytes_total), m_out_bytes_total == 0 ? 0 : ((double)m_out_bytes_uncompressed_total/(double)m_out_bytes_total));
			strb.Append("</Total>");

			strb.AppendFormat("<Second time=\"{0} {1}\">", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString());
			strb.AppendFormat("<in_bytes>{0}</in_bytes><out_bytes>{1}</out_bytes>",m_in_bytes_last_second,m_out_bytes_last_second);
			strb.AppendFormat("<in_uncomp_bytes>{0}</in_uncomp_bytes><out_uncomp_bytes>{1}</out_uncomp_bytes>",m_in_bytes_uncompressed_last_second, m_out_bytes_uncompressed_last_second);
			strb.AppendFormat("<in_comp_ratio>{0}</in_comp_ratio><out_comp_ratio>{1}</out_comp_ratio>", m_in_bytes_last_second == 0 ? 0 : (double)((double)m_in_bytes_uncompressed_last_second/(double)m_in_bytes_last_second), m_out_bytes_last_second == 0 ? 0 : ((double)m_out_bytes_uncompressed_last_second/(double)m_out_bytes_last_second));
			strb.Append("</Second>");
			strb.Append("</MarketTalkEndPoint>"); 

			return strb.ToString();
		}
		//=======================================================================================
        //  xmlGetLongStatistics
		//---------------------------------------------------------------------------------------
		public override string xmlGetLongStatistics()
		{
			return xmlGetShortStatistics();
		}

		//=======================================================================================
        //  Name
		//---------------------------------------------------------------------------------------
		public string Name 
		{
			get { return m_strName;}
			// Renaming also renames the current parser, so its log lines carry the same name.
			set { m_strName = value; if(m_MyMarketTalkParser != null) m_MyMarketTalkParser.Name = value;}
		}
		//=======================================================================================
        //  CompressionAlgorithm
		//---------------------------------------------------------------------------------------
        public enumCompressionAlgorithm CompressionAlgorithm
        {
            get { return m_CompressionAlgorithm; }
            // Affects only later sends. Turning compression on after construction makes
            // WriteCompressedDataToEndPoint allocate its buffer on first use.
            set { m_CompressionAlgorithm = value; }
        }
		//=======================================================================================
        //  Latency
		//---------------------------------------------------------------------------------------
		public int Latency	{get{return m_nLatencyMS;}}

		//=======================================================================================
        //  BytesSentPerSecond
		//---------------------------------------------------------------------------------------
		public ulong BytesSentPerSecond	{get{return m_out_bytes_last_second;}}

		//=======================================================================================
        //  BytesReceivedPerSecond
		//---------------------------------------------------------------------------------------
		public ulong BytesReceivedPerSecond	{get{return m_in_bytes_last_second;}}

		//=======================================================================================
        //  MessagesSentPerSecond
		//---------------------------------------------------------------------------------------
		public ulong MessagesSentPerSecond	{get{return m_out_messages_last_second;}}

		//=======================================================================================
        //  MessagesReceivedPerSecond
		//---------------------------------------------------------------------------------------
		public ulong MessagesReceivedPerSecond	{get{ return m_in_messages_last_second;}}


		//=======================================================================================
        //  PollSecond
		//  
		//  Performs the following the tasks : 
		//  - 1 Second based processing
		//---------------------------------------------------------------------------------------
		public bool PollSecond()
		{
			// Heartbeat supervision only; always returns false.
			if( m_nHeartbeatInterval != 0)
				CheckForSessionTimeout();

			return false;
		}

		//=======================================================================================
        //  CheckForSessionTimeout
		//---------------------------------------------------------------------------------------
		private void CheckForSessionTimeout()
		{

			// With an interval of 30: under 30 s of silence the waiting flag is cleared. At 30 s
			// one request is sent and the flag set. Until 60 s nothing more happens, and at 60 s
			// or more with no message the connection is killed.
			TimeSpan ts = TimeServer.TimeNow - m_dateTimeLastMessageReceived;
			if( ts.TotalSeconds >= m_nHeartbeatInterval)
			{
				if( m_fWaitingForHeartbeatResponse == true)
				{
					if( ts.TotalSeconds >= (2*m_nHeartbeatInterval))
					{
						// no message has been received from the client for 2 heartbeat intervals, drop the client
						Kill( "Heartbeat timeout detected for client " + Name, true);
					}
				}
				else
				{
					// issue a heartbeat request
					if( MarketServerCore.TraceLog.Options.DebugAPI )
					{
						MarketServerCore.TraceLog.Write( enumTraceLogComponent.Api, enumTraceLogType.dbg, enumTraceLogLevel.Low, 
							"Send Heartbeat request : EndPoint " + Name+ " no activity for " + ts.TotalSeconds.ToString() + " sec from client " + Name);
				
					}
					IssueHeartbeatRequest();

				}
			}
			else
			{
				// no need to wait for a heartbeat response as messages have been received within the heartbeat interval
				m_fWaitingForHeartbeatResponse	= false;
			}
		}

		//=======================================================================================
        //  IssueHeartbeatRequest
		//---------------------------------------------------------------------------------------
		private void IssueHeartbeatRequest() 
		{
			// Each request carries a fresh unique ID. The flag is set after queueing whatever the
			// send returned.
			MarketTalk mtHeartbeat = MarketTalkMessageBuilder.BuildHeartbeatRequestMessage( MarketServerCore.GetUniqueRequestID().ToString() ); 
			
			SendMessageToServer( mtHeartbeat);
			m_fWaitingForHeartbeatResponse = true;
		}

		//=======================================================================================
        //  PollOften
		//  
		//  Performs the following the tasks : 
		//  - high resolution poll functionality
		//---------------------------------------------------------------------------------------
		public bool PollOften()
		{
			// Incoming data is drained first, then pending output is compressed and writing is
			// started; always returns false.
			ProcessIncomingData();

			ProcessSendBuffers();
			
			return false;
		
		}
		//=======================================================================================
        //  ProcessSendBuffers
		//---------------------------------------------------------------------------------------
		public bool ProcessSendBuffers()
		{
			// Returns true when it compressed pending bytes or when StartWriteData reports more to
			// do. When both happen, the write's result is the one returned.
			bool fMoreProcessing = false;

			if( m_nBytesInToBeCompressedBuffer > 0)
			{
				if( MarketServerCore.TraceLog.Options.DebugParser)
				{
					MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium,"PollOften :{0} Bytes to be compressed : {1}", Name, m_nBytesInToBeCompressedBuffer.ToString());
				}

				MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium,"ProcessSendBuffers - Compress");
				Compress_BytesToBeCompressedBuffer();

				fMoreProcessing = true;
			}

			if( m_sockEndPoint != null)
			{
				if( m_sockEndPoint.BytesInOutputBuffer > 0 )
				{
					if( MarketServerCore.TraceLog.Options.DebugParser)
					{
						MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg, enumTraceLogLevel.Medium,"PollOften :{0} Bytes to be sent : {1}", Name, m_sockEndPoint.BytesInInputBuffer.ToString());
					}

					fMoreProcessing = m_sockEndPoint.StartWriteData();
					// Counts each started write, which feeds the blocked sends and blocking ratio
					// figures.
					m_nBlockSends++;
				}
			}

			return fMoreProcessing;
		}
		//=======================================================================================
        //  OnAdminCommand_Status
		//---------------------------------------------------------------------------------------
		public string OnAdminCommand_Status(AdminCommand cmd)
		{
			StringBuilder strb = new StringBuilder();

			// Reports configuration, buffer fill levels and then the short statistics; a missing
			// socket or parser shows as 0.
			strb.AppendFormat("HBinterval:{0}, compression:{1}, blocking interval:{2} latency:{3} sending:{4}\n", 
				m_nHeartbeatInterval, m_CompressionAlgorithm.ToString(), m_nBlockingInterval, m_nLatencyMS, m_sockEndPoint != null && m_sockEndPoint.IsSending );
			strb.AppendFormat("BytesInSendBuffer:{0}, BytesInToBeCompressedBuffer:{1}, BytesInCompressedBuffer:{2} BytesInParseBuffer:{3}\n", 
				m_sockEndPoint == null ? 0 : m_sockEndPoint.BytesInOutputBuffer, m_nBytesInToBeCompressedBuffer, m_MyMarketTalkParser == null ? 0 : m_MyMarketTalkParser.m_nBytesInCompressedBuffer, m_MyMarketTalkParser == null ? 0 : m_MyMarketTalkParser.ByteInParseBuffer );

			strb.Append( GetShortStatistics());
			return strb.ToString();
		}
		//=======================================================================================
        //  ProtocolVersion
		//---------------------------------------------------------------------------------------
		public int ProtocolVersion
		{
			// Stored and reported only; no method of this class consults it.
			get{ return m_nRequiredVersion;}
			set{ m_nRequiredVersion = value;}
		}


       	/// <summary>
       	/// Scratch arrays for the header fields; BitConverter.GetBytes replaces them with new
       	/// four-byte arrays for each block.
       	/// </summary>
       	private Byte[] bytesLen = new Byte[4];
        private Byte[] bytesCRC = new Byte[4];
	}
}
