using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;

namespace GALSATO.MarketServer.Core
{
    public class MarketTalkRingSocket
    {
        protected Socket m_sockEndPoint = null;
        private AsyncCallback m_callbackOnRead;
        private AsyncCallback m_callbackOnWrite;
        private IAsyncResult m_arSend = null;

        private Int32 m_RingSizeInData;
        private Int32 m_actualRingSizeIn;
        private Int32 m_WritePosInBuffer, m_ReadPosInBuffer;
        private byte[] m_RingBufferInData;
        private object m_lockInBuffer = new object();

        private Int32 m_RingSizeOutData;
        private Int32 m_actualRingSizeOut;
        private Int32 m_WritePosOutBuffer, m_ReadPosOutBuffer;
        private byte[] m_RingBufferOutData;
        private object m_lockOutBuffer = new object();

        private string m_strName = null;
        private byte[] inputBuffer = null;
        private byte[] outputBuffer = null;

        private int m_nSendBufferSz = 0;
        private int m_nReceiveBufferSz = 0;
        private int m_nBlockingInterval = 0;

        private MarketTalkEndPointRing m_callingEndPoint;

        // properties
        public int BytesInInputBuffer { get { return (m_RingSizeInData - m_actualRingSizeIn); } }

        public int BytesInOutputBuffer { get { return (m_RingSizeOutData - m_actualRingSizeOut); } }
        public bool IsSending { get { return (m_arSend != null); } }

        public Socket GetSocket()
        {
            return m_sockEndPoint; 
        }


        public MarketTalkRingSocket(Socket _socket, string _name, int _bufferSizeInput, int _bufferSizeOutput,
            int _nSendBufferSz, int _nReceiveBufferSz, int _nBlockingInterval, MarketTalkEndPointRing _callingEndPoint)
            : this(  _name, _bufferSizeInput, _bufferSizeOutput, _nSendBufferSz, _nReceiveBufferSz, _nBlockingInterval, _callingEndPoint)
        {
            m_sockEndPoint = _socket;
        }


        private bool isWriting = false;
        private bool isReading = false;

        public MarketTalkRingSocket(string _name, int _bufferSizeInput, int _bufferSizeOutput,
            int _nSendBufferSz, int _nReceiveBufferSz, int _nBlockingInterval, 
            MarketTalkEndPointRing _callingEndPoint)
        {
            m_strName = _name;
            m_RingSizeInData = _bufferSizeInput;
            m_RingSizeOutData = _bufferSizeOutput;
            m_nSendBufferSz = _nSendBufferSz;
            m_nReceiveBufferSz = _nReceiveBufferSz;
            m_nBlockingInterval = _nBlockingInterval; 
            m_callingEndPoint = _callingEndPoint;
            Initialize();

            if (MarketServerCore.TraceLog.Options.DebugParser)
            {
                MarketServerCore.TraceLog.Write( enumTraceLogComponent.Parser, enumTraceLogType.dbg,
                enumTraceLogLevel.Lowest,
                "MarketTalkRingSocket initialized with InBufferSize {0} and OutBufferSize {1} bytes", new object[2] { m_RingSizeInData, m_RingSizeOutData });
            }
        }


        private void Initialize()
        {
            m_RingBufferInData = new byte[m_RingSizeInData];
            m_actualRingSizeIn = m_RingSizeInData;
            m_ReadPosInBuffer = 0;
            m_WritePosInBuffer = 0;


            m_RingBufferOutData = new byte[m_RingSizeOutData];
            m_actualRingSizeOut = m_RingSizeOutData;
            m_ReadPosOutBuffer = 0;
            m_WritePosOutBuffer = 0;


            m_callbackOnRead = new System.AsyncCallback(OnReadComplete);
            m_callbackOnWrite = new System.AsyncCallback(OnWriteComplete);

            inputBuffer = new byte[m_nReceiveBufferSz];
            outputBuffer = new byte[m_nSendBufferSz];
        }

        /// <summary>
        /// Starts the ring socket processing. Should be called if the socket was connected, reconnected
        /// after having been disconnected or successfully restarted.
        /// Has no effect if socket is not connected.
        /// </summary>
        /// <returns>True if socket is operational, false if socket still not connected (waits for a call to restart
        /// when the connection is back up).</returns>
        public bool StartSocketProcessing()
        {
            // check endpoint
            if ( ( m_sockEndPoint == null ) || ( m_sockEndPoint.Connected == false ) )
            {
                // not connected, restart processing once the connection is recovered
                return false;
            }

            // isReading stays true from StartRead until EndReceive completes. That keeps a restart
            // from issuing a second concurrent receive into the shared staging buffer.
            if ( false == isReading )
            {
                // start asynchronous socket read waiting for input data
                StartRead();
            }

            return true;
        }


        /// <summary> 
        /// StartRead
        /// Called when ready to read from socket, copies up to the free space of the ring buffer from the socket
        /// to the ring buffer, if the data to read can't be copied to the end of circular buffer it 
        /// reads only up to the end. There is no way to overwrite data (the endpoint is killed if
        /// the buffer is full).
        /// </summary>. 
        private void StartRead()
        {
            isReading = true;

            if (m_sockEndPoint == null)
            {
                return; 
            }

            Int32 numBytesToRead;            
           

            // Lock the read buffer so to read the amount available for reading.
            numBytesToRead = m_RingSizeInData;
            lock (m_lockInBuffer)
            {
                // Check if ringbuffer readbuffer is full. This situation occures if the received
                // data is too big to fit into ringbuffer
                if (m_actualRingSizeIn == 0)
                {
                    // With no free space left, nothing can be received without overwriting unread
                    // data. The endpoint is dropped instead, so a consumer that stops draining the
                    // input ends its connection.
                    m_callingEndPoint.Kill("RingBufferSocket. Error at StartRead, buffer already full.", true);
                    return;
                }

                // Get Number of bytes to read
                numBytesToRead = m_actualRingSizeIn;
            }

            try
            {
                // Check into how many chunks we have to split the data we read from
                // the socket. Test if the ring buffer is about to wrap.
                if (m_WritePosInBuffer >= m_ReadPosInBuffer)
                {
                    // When the write position is at or past the read position, the free space runs
                    // to the end of the array and then wraps, so one receive may only fill up to
                    // the end. Example: ring size 100, write at 90, read at 20, free 30, so this
                    // read is limited to 10 bytes and the rest goes in on the next pass after the
                    // write position wraps to 0.
                    if (m_RingSizeInData - m_WritePosInBuffer < numBytesToRead)
                    {
                        numBytesToRead = m_RingSizeInData - m_WritePosInBuffer;
                    }
                }

                    // The receive also has to fit the fixed staging buffer that BeginReceive
                    // fills, so the request is capped at the socket receive buffer size. Example:
                    // free 5000 bytes and a receive buffer of 4096, so 4096 bytes are requested.
                    if( numBytesToRead > m_nReceiveBufferSz )
                    {
                        numBytesToRead = m_nReceiveBufferSz; 
                    }

                // Start reading from the socket
                m_sockEndPoint.BeginReceive(inputBuffer, 0, numBytesToRead, SocketFlags.None, m_callbackOnRead, null);
            }
            catch (System.Exception e)
            {
                m_callingEndPoint.Kill("RingBufferSocket. Error at StartRead. Message: " + e.ToString(), true);
            }
        }


        private void OnReadComplete(IAsyncResult ar)
        {
            int numBytesRead = 0;

            if (m_sockEndPoint == null)
            { 
                return; 
            }

            try
            {
                // EndReading, is copied down here from the top, so that we now know actually how many bytes were received
                numBytesRead = m_sockEndPoint.EndReceive(ar);
                isReading = false;

                if (MarketServerCore.TraceLog.Options.DebugParser)
                {
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg,
                    enumTraceLogLevel.Lowest,
                    "EndPoint {0} : read {1} bytes", new object[2] { m_strName, numBytesRead });
                }

            }
            catch (System.Exception e)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Protocol, enumTraceLogType.dbg,
                                enumTraceLogLevel.Medium, "EndPoint " + m_strName + " : read error : " + e.Message);

                m_callingEndPoint.Kill("Error Reading Socket " + m_strName + " : Connection lost...", true);
                
                return;
            }




            // A completed receive of zero bytes means the peer closed the connection, so the
            // endpoint is killed and no further read is started.
            if (numBytesRead == 0)
            {
                m_callingEndPoint.Kill("Socket not connected for : " + m_strName + " : Connection lost : read 0 bytes", true);
                return;
            }

            // Store read bytes in ringbuffer
            Array.Copy(inputBuffer, 0, m_RingBufferInData, m_WritePosInBuffer, numBytesRead);

            lock (m_lockInBuffer)
            {
                // The free count drops only after the bytes are copied, so ReadFromInputBuffer
                // never sees bytes that have not been written yet. The write position itself is
                // moved outside the lock and is only changed on the receive path.
                m_actualRingSizeIn -= numBytesRead;
            }

            // Adjust writepointer
            m_WritePosInBuffer += numBytesRead;

            // Check for overflow
            if (m_WritePosInBuffer == m_RingSizeInData)
            {
                m_WritePosInBuffer = 0;
            }
            else if (m_WritePosInBuffer > m_RingSizeInData)
            {
                m_callingEndPoint.Kill("Error Reading Socket " + m_strName + " : ring buffer overflow.", true);
                return; 
            }


            if (isReading == false)
            {
                // Start Asynchronous listen on socket
                StartRead();
            }
               
        }



        private bool StartWrite()
        {
            isWriting = true;

            int numBytesToWrite = 0;

            lock (m_lockOutBuffer)
            {
                // A full free count means the output ring is empty, and nothing to send is not an
                // error. isWriting is cleared so that the next WriteDataToEndPoint or send
                // completion can start a write.
                // A send still in flight also returns here, because its completion starts the
                // next write and outputBuffer must not be refilled before then.
                if (m_actualRingSizeOut == m_RingSizeOutData || m_sockEndPoint == null
                    || ( m_arSend != null && m_arSend.IsCompleted == false ) )
                {
                    isWriting = false;
                    return false;
                }

                numBytesToWrite = m_RingSizeOutData - m_actualRingSizeOut;
            }

            try
            {
                // Pending bytes are contiguous unless the read position is ahead of the write
                // position. In that case they run from the read position to the end of the array
                // and then restart at 0. Example: size 100, read 80, write 10, 30 pending, and
                // only the 20 bytes up to the end are sent now.
                if (m_ReadPosOutBuffer > m_WritePosOutBuffer)
                {
                    if (m_RingSizeOutData - m_ReadPosOutBuffer < numBytesToWrite)
                    {
                        numBytesToWrite = m_RingSizeOutData - m_ReadPosOutBuffer;
                    }
                }

                if (MarketServerCore.TraceLog.Options.DebugParser)
                {
                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg,
                        enumTraceLogLevel.Lowest,
                        "EndPoint {0} : write {1} bytes", new object[2] { m_strName, numBytesToWrite });
                }

                
                    // A single send is also capped at the staging buffer size, because the bytes
                    // are copied into outputBuffer before BeginSend.
                    if (numBytesToWrite > m_nSendBufferSz)
                    {
                        numBytesToWrite = m_nSendBufferSz; 
                    }
                



                // The pending bytes are copied out of the ring before the send starts, so the slot
                // can be released as free space right after BeginSend without waiting for
                // completion.
                Array.Copy(m_RingBufferOutData, m_ReadPosOutBuffer, outputBuffer, 0, numBytesToWrite);


                m_arSend = m_sockEndPoint.BeginSend(outputBuffer, 0, numBytesToWrite, SocketFlags.None, m_callbackOnWrite, null);

                // Adjust read position 
                m_ReadPosOutBuffer += numBytesToWrite;

                // Check if the readpointer jumps from the buffer
                if (m_ReadPosOutBuffer == m_RingSizeOutData)
                {
                    m_ReadPosOutBuffer = 0;
                }

                lock (m_lockOutBuffer)
                {
                    // Space is handed back to the writer only after BeginSend is accepted. If
                    // BeginSend throws, the bytes stay counted as pending and the endpoint is
                    // killed.
                    m_actualRingSizeOut += numBytesToWrite;
                }

                isWriting = false;
                return true;
            }
            catch (Exception e)
            {         
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Protocol, enumTraceLogType.dbg,
                    enumTraceLogLevel.Medium, "EndPoint " + m_strName + " : write error : " + e. ToString());

                m_callingEndPoint.Kill("Error Writing Socket " + m_strName + " : Write error", true);
                
                this.isWriting = false;
                return false;
            }

        }



        /// <summary> 
        /// OnWriteComplete
        /// Completes the pending send and starts the next write.
        /// </summary>. 
        private void OnWriteComplete(System.IAsyncResult ar)
        {
            int numBytesWritten; 

            if (m_sockEndPoint == null)
            {
                m_arSend = null;
                return; 
            }

            // A callback that is not yet completed is treated as a broken send and kills the
            // endpoint.
            if ( ar.IsCompleted == true )
            {
                try
                {
                    numBytesWritten = m_sockEndPoint.EndSend(ar);
                    m_arSend = null;
                    
                    if (MarketServerCore.TraceLog.Options.DebugParser)
                    {
                        MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser,
                            enumTraceLogType.dbg,
                                enumTraceLogLevel.Lowest,
                                    "EndPoint {0} : sent {1} bytes", new object[2] { m_strName, numBytesWritten });
                    }

                }
                catch (System.Exception e)
                {
                    m_arSend = null;

                    MarketServerCore.TraceLog.Write(enumTraceLogComponent.Protocol, enumTraceLogType.dbg,
                        enumTraceLogLevel.Medium, 
                            "EndPoint " + m_strName + " : write complete error : "
                                + e.Message);

                    m_callingEndPoint.Kill("Error Writing Socket " + m_strName + " : OnWriteComplete...", true);
                    return;
                }
            }
            else
            {
                m_callingEndPoint.Kill("RingBufferSocket. Error writing to socket, not completed.", true);
                return; 
            }
            m_arSend = null;

            // Each completed send chains into the next one, so the output ring drains without
            // further calls as long as data keeps arriving in it.
            if (isWriting == false)
            {
                StartWrite();
            }
                        
        }



        /// <summary> 
        /// StopSocketProcessing 
        /// 
        /// Should be called in clean up process. Shutsdown and closes the socket.
        /// </summary>. 
        public void StopSocketProcessing()
        {
            if (m_sockEndPoint != null)
            {
                try
                {
                    m_sockEndPoint.Shutdown(SocketShutdown.Both);
                    m_sockEndPoint.Close();
                }
                catch (Exception)
                {
                }

                // The ring arrays are released along with the socket. Callbacks that arrive later
                // check m_sockEndPoint for null and return before touching them.
                m_sockEndPoint = null;

                m_RingBufferInData = null;
                m_RingBufferOutData = null;
            }

            m_arSend = null; 
        }


        /// <summary>
        /// Starts a write and waits a short time for a pending send to complete.
        /// </summary>
        public void Flush()
        {
            this.StartWrite();

            if (m_sockEndPoint == null)
            {
                return;
            }


            // No pending send (we'll just have to live with it then)
            if (m_arSend == null)
            {
                return;
            }

            // Detect blocking send, if it take to long we'll chance
            // a blocked process inside the socket layer
            int nNoOfRetries = 0;

            // The wait is bounded at 20 sleeps of 10 ms, about 200 ms, after which it returns
            // whether or not the send has finished.
            while ((m_arSend != null) && (nNoOfRetries < 20))
            {
                nNoOfRetries++;
                try
                {
                    System.Threading.Thread.Sleep(10);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// StartWriteData
        /// </summary>
        public bool StartWriteData()
        {
            if (isWriting == false)
                return this.StartWrite();
            else
                return false;
        }


        /// <summary>
        /// ReadFromInputBuffer
        /// Used if a MarketServerEndpoint object holts MarketTalkRingSocket object
        /// </summary>.
        public int ReadFromInputBuffer(out byte[] _data)
        {
            int numBytesRead = 0;

            lock (m_lockInBuffer)
            {
                // Check if ringbuffer is empty.
                if (m_actualRingSizeIn == m_RingSizeInData)
                {
                    _data = null; 
                    if (MarketServerCore.TraceLog.Options.DebugParser)
                    {
                        MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg,
                        enumTraceLogLevel.Lowest,
                        "EndPoint {0} : {1} bytes read from ring buffer", new object[2] { m_strName, numBytesRead });
                    }
                    return 0;
                }

                // Get Number of bytes to read
                numBytesRead = m_RingSizeInData - m_actualRingSizeIn;
            }

                // One call returns at most the receive buffer size. Any remaining bytes stay in
                // the ring for the next call.
                if (numBytesRead > m_nReceiveBufferSz)
                {                    
                    numBytesRead = m_nReceiveBufferSz; 
                }



            // Allocate databuffer
            _data = new byte[numBytesRead];

            // Test if the ring buffer is about to wrap
            if (numBytesRead + m_ReadPosInBuffer > m_RingSizeInData)
            {
                // Yes: Split in two chunks

                // Copy data read so far to buffer
                Array.Copy(m_RingBufferInData, m_ReadPosInBuffer, _data, 0, m_RingSizeInData - m_ReadPosInBuffer);

                // Copy data read at the begining of the buffer
                Array.Copy(m_RingBufferInData, 0, _data, m_RingSizeInData - m_ReadPosInBuffer,
                    m_ReadPosInBuffer + numBytesRead - m_RingSizeInData);

                // Adjust read position 
                m_ReadPosInBuffer = m_ReadPosInBuffer + numBytesRead - m_RingSizeInData;

            }

            else
            {
                // Copy data read from ring buffer
                Array.Copy(m_RingBufferInData, m_ReadPosInBuffer, _data, 0, numBytesRead);

                // Adjust read position 
                m_ReadPosInBuffer += numBytesRead;
            }

            if (MarketServerCore.TraceLog.Options.DebugParser)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg,
                    enumTraceLogLevel.Lowest, "EndPoint {0} : {1} bytes read from ring buffer",
                        new object[2] { m_strName, numBytesRead });
            }


            // Adjust numBytesRead
            lock (m_lockInBuffer)
            {
                // Space is given back only after the bytes are copied out, so the receive path
                // cannot overwrite them before then.
                m_actualRingSizeIn += numBytesRead;
            }

            // return number of bytes we actually read from the buffer
            return numBytesRead;
        }


        // Only, used used if a MarketServerEndpoint object holts MarketTalkRingSocket object
        public bool WriteDataToEndPoint( byte[] _data )
        {
            if ( MarketServerCore.TraceLog.Options.DebugParser)
            {
                MarketServerCore.TraceLog.Write(enumTraceLogComponent.Parser, enumTraceLogType.dbg, 
                    enumTraceLogLevel.Lowest, "WriteDataToEndPoint {0} : sending {1} bytes",
                        new object[2] { m_strName, _data.Length });
            }            


            // Test if the client is too slow in processing the output buffer of the ringsocket
            // in that case wait for a given time
            lock ( m_lockOutBuffer )
            {
                // If the data does not fit the free space, one send is started and the call waits
                // up to about 200 ms for it to complete, then starts the next send. If the data
                // still does not fit, nothing is copied and false is returned.
                if (m_actualRingSizeOut < _data.Length )
                {
                    // Wait for pending write Async operation to finish
                    Flush();            
                    if (m_actualRingSizeOut < _data.Length)
                    {
                        StartWrite();
                    }
                    if (m_actualRingSizeOut < _data.Length)
                    {
                        return false;
                    }
                }
            }

            // When the write position is behind the read position, the free space is a single gap
            // before the read position, so a plain copy is used.
            if( m_WritePosOutBuffer < m_ReadPosOutBuffer )
            {
                Array.Copy( _data, 0, m_RingBufferOutData, m_WritePosOutBuffer, _data.Length);
                m_WritePosOutBuffer += _data.Length;
            }
            else
            {   // calculate the pinto and wrap the writer around the buffer , the offest can work over to the start
                // Otherwise the free space runs to the end and wraps to 0, and data that crosses
                // the end is split in two. Example: size 100, write 95, 12 bytes, so 5 bytes go at
                // 95, 7 at 0, and the write position becomes 7.
                if ( m_WritePosOutBuffer + _data.Length > m_RingSizeOutData )
                {
                    // data is copied in 2 stages and split at the borders
                    // copy data to the end of the circular buffer
                    Array.Copy(_data, 0, m_RingBufferOutData, m_WritePosOutBuffer, m_RingSizeOutData - m_WritePosOutBuffer );
                    // copy data to the begining of the circular buffer
                    Array.Copy(_data,  m_RingSizeOutData - m_WritePosOutBuffer, m_RingBufferOutData, 0,  _data.Length - m_RingSizeOutData + m_WritePosOutBuffer);

                    m_WritePosOutBuffer = _data.Length - m_RingSizeOutData + m_WritePosOutBuffer;
                }
                else
                {
                    Array.Copy(_data, 0, m_RingBufferOutData, m_WritePosOutBuffer, _data.Length);
                    m_WritePosOutBuffer += _data.Length;
                }
            }


            lock (m_lockOutBuffer)
            {
                // Free space is reduced only after the bytes are in the ring, so StartWrite never
                // sends bytes that have not been written yet.
                m_actualRingSizeOut -= _data.Length;
            }
            
            // Start async write operation
            if (m_nBlockingInterval == 0 && isWriting == false )
            {
                this.StartWrite();
            }

            return true; 
        }
    }


    /// <summary> 
    /// Caches the recap and the delta updates of a price object.
    /// </summary>. 
    internal class PriceDataCache : IDataCache
    {
        private Dictionary<uint, NumericFieldDataCache> m_CacheDelta;

        public Boolean Reset()
        {
            m_CacheRecap = new Dictionary<uint, FastFieldDataSet>();
            m_CacheDelta = new Dictionary<uint, NumericFieldDataCache>();
            m_fComplete = false;
            m_ulMergeCount = 0;
            m_ulShiftCount = 0;
            m_GlobalPermissions = null;

            return false;
        }

        

        // Update Cache with data
        public Boolean UpdateCacheData(MarketTalk mtUpdate)
        {

            lock ( this )
            {
                // Messages with no header or no body list are ignored and leave the cache
                // unchanged. The method returns false on every path.
                if ((mtUpdate == null) || (mtUpdate.Body == null) || (mtUpdate.Body.m_listBody == null))
                    return false; ;

                if (mtUpdate.Header == null)
                    return false; ;



                // new objects (Recapture)
                if (mtUpdate.DataResponseType == enumDataResponseType.Recap)
                {
                    // Save Recap
                    m_strObjectName = mtUpdate.Request;

                    // Replace cached header
                    m_RecapHeader = new MarketTalkHeader(mtUpdate.Header);
                    if (mtUpdate.Header.m_Data != null)
                    {
                        m_RecapHeaderDataField = new NumericFieldDataCache();
                        m_RecapHeaderDataField.ProcessUpdate(mtUpdate.Header.m_Data);
                    }

                    // Replace cached body
                    m_CacheRecap = new Dictionary<uint, FastFieldDataSet>();
                    m_CacheDelta = new Dictionary<uint, NumericFieldDataCache>();

                    LinkedListNode<FastFieldDataSet> llnRecapBody = mtUpdate.Body.m_listBody.First;

                    // we should be able to assume that everything comes out in one update chunk
                    while (llnRecapBody != null)
                    {
                        FastFieldDataSet ffdsDataSetIn = llnRecapBody.Value;
                        FastFieldDataSet ffdsCacheSet = new FastFieldDataSet();
                        ffdsCacheSet.SetData(llnRecapBody.Value.Data, 0, llnRecapBody.Value.DataLength);

                        // A data set without a permission is cached under selector "0" so that it
                        // still gets a key.
                        if (ffdsDataSetIn.Permission == null)
                        {
                            ffdsCacheSet.Permission = new galsatoSelectorPermission("0");
                        }
                        else
                        {
                            ffdsCacheSet.Permission = new galsatoSelectorPermission(ffdsDataSetIn.Permission.Selector, ffdsDataSetIn.Permission.Quality);
                        }
                        try
                        {
                            // The cache is keyed by selector, so only the first body data set for
                            // each selector is kept. Later ones with the same selector are logged
                            // and dropped.
                            if (m_CacheRecap.ContainsKey(ffdsCacheSet.Permission.Selector))
                            {
                                log.Debug("Update recap cache for " + mtUpdate.Request + " dropping fields with selector " + ffdsCacheSet.Permission.AsString(), GALSATO.MarketServer.Core.Logging.Component.Update);
                            }
                            else
                            {
                                m_CacheRecap.Add(ffdsCacheSet.Permission.Selector, ffdsCacheSet);
                            }

                        }
                        catch (System.Exception)
                        {

                        }

                        llnRecapBody = llnRecapBody.Next;
                    }
                    m_GlobalPermissions = new galsatoPermission(mtUpdate.Permission);
                    m_fComplete = true;
                }
                else
                {
                    // Update cached header
                    if (m_RecapHeaderDataField != null)
                    {
                        m_RecapHeaderDataField.ProcessUpdate(mtUpdate.Header.m_Data);
                    }

                    // Update cached body
                    LinkedListNode<FastFieldDataSet> llnUpdateBody = mtUpdate.Body.m_listBody.First;

                    // we should be able to assume that everything comes out in one update chunk
                    while (llnUpdateBody != null)
                    {
                        NumericFieldDataCache nfdcDelta = null;
                        FastFieldDataSet ffdsDataSetIn = llnUpdateBody.Value;

                        // A data set in an update that has no permission aborts the rest of this
                        // update. Data sets already applied earlier in the same loop stay in the
                        // delta cache.
                        if (ffdsDataSetIn.Permission == null)
                        {
                            log.Warn("No permissioning information found in update message. Error! IQS misconfigured?", GALSATO.MarketServer.Core.Logging.Component.None);
                            return false;
                        }

                        foreach (KeyValuePair<uint, NumericFieldDataCache> kvp in m_CacheDelta)
                        {
                            if (kvp.Key == llnUpdateBody.Value.Permission.Selector)
                            {
                                nfdcDelta = kvp.Value;
                            }
                        }

                        if (nfdcDelta == null)
                        {
                            nfdcDelta = new NumericFieldDataCache();
                            // A new delta entry takes its selector from the data set and its
                            // quality from the message-level permission.
                            nfdcDelta.Permission = new galsatoSelectorPermission(llnUpdateBody.Value.Permission.Selector, mtUpdate.Permission.Quality);

                            m_CacheDelta.Add(nfdcDelta.Permission.Selector, nfdcDelta);
                        }

                        // Deltas only build up per selector here. They reach the recap data when
                        // MergeDelta runs.
                        nfdcDelta.ProcessUpdate(llnUpdateBody.Value);

                        llnUpdateBody = llnUpdateBody.Next;
                    }
                }

                return false; 
            }
        }

        // Update Cache with request status
        public Boolean UpdateCacheStatus(MarketServerRequestStatus mtStatus)
        {    
            // The broadcast flag is set only on an Ok status with all-permission. Nothing here
            // clears it, not even Reset.
            if (mtStatus.Status == enumRequestStatus.Ok && mtStatus.Permission != null)
            {
                if (mtStatus.Permission.AllPerm)
                {
                    m_fBroadcast = true;
                }
            }

            return false;
        }


        public MarketTalk BuildBroadcastRecap(uint uServiceID)
        {
            lock (this)
            {
                if (m_RecapHeader == null)
                {
                    return null;
                }

                // Pending deltas are folded into the recap before it is serialized, so the output
                // reflects the latest updates. The delta cache is then cleared.
                MergeDelta(true);

                MarketTalkBuilder builder = new MarketTalkBuilder();
                builder.StartMessage();

                builder.AddField(1, 63); // Data Response Type 
                builder.AddField(8, m_strObjectName); // Object name
                builder.AddField(74, (char)'R'); // Recap

                builder.AddField( 11, uServiceID.ToString() );  // service ID

                // Fill header fields
                builder.AddField(5, m_RecapHeader.SecurityType.ToString()); // Security type
                // When no recap has set global permissions, "0" is sent.
                builder.AddField(10, (m_GlobalPermissions==null)?"0":m_GlobalPermissions.AsString()); // Global Permission

                builder.AddField(75, (char)'C');

                // Fill non-mandatory fields
                if (m_RecapHeaderDataField!=null)
                {
                    foreach(int key in m_RecapHeaderDataField.m_dictData.Keys)
                    {
                        builder.AddField(key, m_RecapHeaderDataField.m_dictData[key]);
                    }
                }

                builder.StartBody();
                foreach (KeyValuePair<uint, FastFieldDataSet> kvp in m_CacheRecap)
                {
                    bool emptySet = builder.AddBodyDataSet(kvp.Value);
                    if (!emptySet)
                    { // special fields get dropped for recaps, but this should never happen here since they should never be in a delta queue.
                        log.Warn("BuildBroadcastRecap: FastFieldDataSet contains no fields for instrument " + m_strObjectName + kvp.Value.Permission.AsString(), GALSATO.MarketServer.Core.Logging.Component.Publisher);
                    }
                }

                builder.EndBody();

                return new MarketTalk(builder);
            }
        }

        public MarketTalk GenerateRecap(MarketServerRequestID rid, uint uServiceID)
        {
            string Qualifiers = "";

            lock (this)
            {
                if (m_RecapHeader == null)
                {
                    return null;
                }

                MergeDelta(true);

                MarketTalkBuilder builder = new MarketTalkBuilder();
                builder.StartMessage();

                builder.AddField(1, 3); // Data Response Type 
                builder.AddField(8, m_strObjectName); // Object name
                builder.AddField(73, MarketTalkUtils.EnumToMarketServerDataRequest(rid.DataRequestType));
                builder.AddField(74, (char)'R'); // Recap

                builder.AddField( 11, uServiceID.ToString() ); // the service ID, uniquely distinguishes each vendor connection  

                // Fill header fields
                builder.AddField(5, m_RecapHeader.SecurityType.ToString()); // Security type
                builder.AddField(10, (m_GlobalPermissions==null)?"0":m_GlobalPermissions.AsString()); // Global Permission

                // The "D" qualifier is appended to "C" only for explicit recap requests, giving
                // "CD".
                if (rid.DataRequestType == enumDataRequestType.Recap)
                {
                    Qualifiers += (char)'D';
                }

                builder.AddField(75, (char)'C' + Qualifiers);

                if ( !String.IsNullOrEmpty(rid.UserData))
                {
                    builder.AddField(7, rid.UserData);
                }


                // Fill non-mandatory fields
                if ( m_RecapHeaderDataField != null )
                {
                    foreach (int key in m_RecapHeaderDataField.m_dictData.Keys)
                    {
                        builder.AddField(key, m_RecapHeaderDataField.m_dictData[key]);
                    }
                }

                builder.StartBody();
                foreach (KeyValuePair<uint, FastFieldDataSet> kvp in m_CacheRecap)
                {
                    bool emptySet = builder.AddBodyDataSet(kvp.Value);
                    if (!emptySet)
                    { // special fields get dropped for recaps, but this should never happen here since they should never be in a delta queue.
                        log.Warn("GenerateRecap: FastFieldDataSet contains no fields for instrument " + m_strObjectName + kvp.Value.Permission.AsString(), GALSATO.MarketServer.Core.Logging.Component.Publisher);
                    }
                }

                builder.EndBody();

                return new MarketTalk(builder);
            }
        }

        private bool MergeDelta( bool fResetDelta )
        {
            lock ( this )
            {
                FastFieldDataSet ffds = null;

                if( m_CacheDelta == null )
                    return true;

                if (m_CacheDelta.Count == 0)
                {
                    return true;
                    }

                m_ulMergeCount ++; // count
                foreach (KeyValuePair<uint, NumericFieldDataCache> kvpDelta in m_CacheDelta)
                {
                    ffds = null;

                    // Find the corresponding recap : slow find
                    foreach (KeyValuePair<uint, FastFieldDataSet> kvpRecap in m_CacheRecap)
                    {
                        if (kvpDelta.Key == kvpRecap.Key)
                        {
                            ffds = kvpRecap.Value;
                            break;
                        }
                    }

                    // Add recap if recap not found
                    if (ffds == null)
                    {
                        ffds = new FastFieldDataSet();
                        ffds.Permission = new galsatoSelectorPermission(kvpDelta.Value.Permission.Selector, kvpDelta.Value.Permission.Quality);
                        m_CacheRecap.Add(ffds.Permission.Selector, ffds);
                    }

                    // Update recap with delta
                    UpdateRecap(ffds, kvpDelta.Value);
                }
            }

            // This reset is done outside the lock. Dumps pass false so that inspecting the cache
            // does not consume pending deltas.
            if (fResetDelta)
            {
                m_CacheDelta = new Dictionary<uint, NumericFieldDataCache>();
            }

            return true;
        }

        private int UpdateRecap(FastFieldDataSet fdsDest, NumericFieldDataCache fdsSrc)
        {
            int nFieldNo = 0, nFieldPos = 0;
            int nLength = 0;
            int numFields = 0;
            HashSet<int> seenFields = new HashSet<int>();
            
            fdsiRecap.SetFieldDataSet( fdsDest );

            // Fields already present in the recap are updated in place. Fields that appear only
            // in the delta are appended after the loop.
            while ( fdsiRecap.GetNextField(ref nFieldNo, ref nFieldPos, ref nLength ) )
            {
                seenFields.Add(nFieldNo);
                Byte[] update;

                fdsSrc.m_dictData.TryGetValue( nFieldNo, out update );
                if ( update != null )
                {
                     // Field lengths are the same, copy directly into dataset
                    if ( update.Length == nLength )
                    {
                        Array.Copy(update,0, fdsDest.Data, nFieldPos, nLength);
                    }
                    else // Shift the buffers
                    {                   
                        // The buffer is grown before the tail is shifted right, so a longer value
                        // has room. A shorter value shifts the tail left within the existing
                        // buffer.
                        if( update.Length > nLength )
                        {
                            fdsDest.AdjustDataBufferSz( update.Length );
                        }

                        // Example: old field 4 bytes, new 6, so nDifference is 2. Bytes after the
                        // field move 2 to the right, DataLength grows by 2, and the iterator skips
                        // ahead by 2 so the next field is read at its new position.
                        int nDifference = update.Length - nLength;

                             // Shift the remainder of the dataset
                             Array.Copy(fdsDest.Data, nFieldPos + nLength, 
                                 fdsDest.Data, nFieldPos + nLength + nDifference, 
                                 fdsDest.DataLength - nFieldPos - nLength );
                             fdsDest.DataLength += nDifference;

                             fdsiRecap.ShiftIterator(nDifference);

                             // Copy the new data to the field position
                             Array.Copy(update, 0, fdsDest.Data, nFieldPos, update.Length);
                         
                        
                        m_ulShiftCount++;
                    }
                }
                numFields++;
            }
            foreach (KeyValuePair<int, Byte[]> kvpNew in fdsSrc.m_dictData)
            {
                if (!seenFields.Contains(kvpNew.Key) && kvpNew.Value != null)
                {
                    Byte[] bFieldId = MarketServerCore.MarketServerEncoding.GetBytes(kvpNew.Key.ToString());
                    fdsDest.AddField(bFieldId, 0, bFieldId.Length, kvpNew.Value, 0, kvpNew.Value.Length);
                    numFields++;
                }
            }
            return numFields;
        }

        public String DumpXML()
        {
            MergeDelta(false);

            FieldDataSetIterator fdsiDump = new FieldDataSetIterator();

            System.Text.StringBuilder strbuilder = new System.Text.StringBuilder();

            int count = 0;
            string FieldNo = "";
            string FieldValue = "";

            lock (this)
            {
                foreach (KeyValuePair<uint, FastFieldDataSet> kvpDTLog in m_CacheRecap)
                {
                    FastFieldDataSet ffdsDTLog = kvpDTLog.Value;

                    // Print permission info
                    strbuilder.AppendFormat(@"<fieldgroup permissions=""xxxbbb"">", (ffdsDTLog.Permission == null) ? "0" : ffdsDTLog.Permission.AsString());


                    fdsiDump.SetFieldDataSet(ffdsDTLog);

                    while (fdsiDump.GetNextField(ref FieldNo, ref FieldValue))
                    {
                        strbuilder.AppendFormat(@"<field name=""{0,4}"" data=""{1}""/>" + "\r",
                            FieldNo,
                            FieldValue ); 

                        count++;
                    }
                    // count is not reset for each group, and Replace hits every remaining
                    // placeholder, so each group shows the running total. Only one closing tag is
                    // appended, after the last group.
                    strbuilder.Replace("xxxbbb", count.ToString());
                }
                
                strbuilder.Append("</fieldgroup>");

                return strbuilder.ToString();
            }
        }

        public String DumpAsText()
        {
            // The delta field count is taken before MergeDelta so that the dump shows how many
            // fields were pending.
            int numDeltaFields = 0;
            if (m_CacheDelta != null)
            {
                foreach (uint key in m_CacheDelta.Keys)
                {
                    numDeltaFields += m_CacheDelta[key].m_dictData.Count;
                }
            }

            MergeDelta(false);

            FieldDataSetIterator fdsiDump = new FieldDataSetIterator();
            System.Text.StringBuilder strbuilder = new System.Text.StringBuilder();

            int numTotalFields = 0;
            string FieldNo = "";
            string FieldValue = "";
            string strAllPerm = "";

            lock (this)
            {

                // Print global permission and status info

                strbuilder.AppendFormat("Global Permissions [{0}] calc[aaabbb]\n", (m_GlobalPermissions == null) ? "NULL" : m_GlobalPermissions.AsString() );
                // "aaaccc" and "aaabbb" are filled in after the loop, once the totals and the
                // permission list are known.
                strbuilder.AppendFormat("Total Field Count  [aaaccc]\n" );
                strbuilder.AppendFormat("Merge Count        [{0}]        Shift Count[{1}] DeltaFields [{2}]\n",
                    m_ulMergeCount, m_ulShiftCount, numDeltaFields );
                strbuilder.AppendFormat("Flags : Complete[{0}] Broadcast[{1}]\n", IsComplete().ToString(), Broadcast.ToString());


                if (m_RecapHeaderDataField != null)
                {
                    strbuilder.AppendFormat("Header Fields : Count [{0}]\n", m_RecapHeaderDataField.m_dictData.Count);

                    if (m_RecapHeaderDataField != null)
                    {
                        foreach (int key in m_RecapHeaderDataField.m_dictData.Keys)
                        {
                            strbuilder.AppendFormat(@"[{0,4}] [{1}]" + "\r", key, MarketServerCore.MarketServerEncoding.GetString(m_RecapHeaderDataField.m_dictData[key]));
                        }
                    }
                }
                


                foreach (KeyValuePair<uint, FastFieldDataSet> kvpDTLog in m_CacheRecap)
                {
                    FastFieldDataSet ffdsDTLog = kvpDTLog.Value;

                    int count = 0;
                    string strPerm = (ffdsDTLog.Permission == null) ? "NULL" : ffdsDTLog.Permission.AsString();
                    // Print permission info
                    strbuilder.AppendFormat("\n[fieldgroup] fieldcount[xxxbbb] permissions[{0}]\n\n", strPerm );
                    strAllPerm += strPerm + ",";

                   
                    fdsiDump.SetFieldDataSet(ffdsDTLog);

                    while (fdsiDump.GetNextField(ref FieldNo, ref FieldValue ))
                     {
                        strbuilder.AppendFormat(@"[{0,4}] [{1}]" + "\r", 
                            FieldNo, 
                            FieldValue );

                        numTotalFields++;
                        count++;
                    }
                    strbuilder.Replace("xxxbbb", count.ToString());
                }
                // Trailing commas are trimmed from the joined list of per-group permissions.
                // Example: "1,2," becomes "1,2".
                strbuilder.Replace("aaabbb", strAllPerm.Trim(new char[]{','}));
                strbuilder.Replace("aaaccc", numTotalFields.ToString());
                strbuilder.Append("\n\n");

                return strbuilder.ToString();
            }
        }


        public Boolean IsComplete()
        {
            return m_fComplete;
        }
        private GALSATO.MarketServer.Core.Logging.ILog log = GALSATO.MarketServer.Core.Logging.LoggerFactory.GetLogger("PriceCache");
        private FieldDataSetIterator fdsiRecap = new FieldDataSetIterator();
        private Dictionary<uint, FastFieldDataSet> m_CacheRecap = new Dictionary<uint, FastFieldDataSet>();
        private bool m_fComplete = false;
        private string m_strObjectName = "Unknown";
        private MarketTalkHeader m_RecapHeader = null;
        /// <summary>
        /// This starts non-null, so before any recap, deltas still update the header fields.
        /// </summary>
        private NumericFieldDataCache m_RecapHeaderDataField = new NumericFieldDataCache();
        private ulong m_ulMergeCount = 0;
        private ulong m_ulShiftCount = 0;
        private galsatoPermission m_GlobalPermissions = null;
        private bool m_fBroadcast = false;

        public PriceDataCache()
        {
        }
            
        public galsatoPermission GlobalPermission
        {
            get 
            {
                return m_GlobalPermissions;
            }
        }


        public Boolean Broadcast
        {
            get
            {
                return m_fBroadcast;
            }
        }


        public uint SecurityType
        {
            get
            {
                if (m_RecapHeader != null)
                    return m_RecapHeader.SecurityType;
                else
                    return 0;
            }
        }
        public String Request
        {
            get { return m_strObjectName; }
        }
    }
}
