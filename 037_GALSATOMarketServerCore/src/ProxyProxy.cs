using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// A ProxyProxy will listen for incoming connections and proxy any reads and writes directed
	/// at the listener to a fuffer instance of a machine on the market service's behalf.
	/// 
	/// A good example of the likely usage of this class is a loopback concept where clients
	/// send all data requests to localhost:{PortNo}, so you need an instance of this class
	/// listening for incoming connections on port {PortNo} and proxying traffic to the
	/// remote host on port 80.
	/// </summary>
	public class ProxyProxy
	{
		/// <summary>
		/// Accepts loopback connections one at a time. Each client is joined to a new TCP
		/// connection to the configured host and port, and bytes are copied both ways. Only one
		/// client and proxy socket pair is held at a time.
		/// </summary>
		private ILog log = LoggerFactory.GetLogger( "ProxyProxy" );
		/// <summary>
		/// If m_nListenerPort in Start() is 0, the listener will find whatever port is available.
		/// If m_nListenerPort is something else, the behaviour is as before, i.e. the listener
		/// is only available at exactly this port (if it is available on this machine).
		/// </summary>
		private bool LISTENER_PORT_OLD_BEHAVIOUR = false;

		private System.AsyncCallback m_callbackOnProxyRead;
		private System.AsyncCallback m_callbackOnClientRead;

		private bool	m_fShutdown			= false;
		private int		m_nListenerPort		= 0;
		private string	m_strProxyHost		= "";
		private int		m_nProxyPort		= 80;
		private Thread	m_threadListener	= null;
		private TcpListener	m_tcpl			= null;
		private Socket	m_sockClient		= null;
		private Socket	m_sockProxy			= null;

		/// <summary>
		/// Keep 64K Buffers per connection
		/// </summary>
		byte[] m_bytesProxyReadBuffer		= new byte[64000];
		byte[] m_bytesClientReadBuffer		= new byte[64000];

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="strListenerPort">Port to listen on.</param>
		/// <param name="strProxyHost">Host to forward traffic to.</param>
		/// <param name="strProxyPort">Port to connect to for host.</param>
		public ProxyProxy( string strListenerPort, string strProxyHost, string strProxyPort )
		{
			// With the flag false, the port argument is ignored and port 0 is used. The OS then
			// picks a free port, which is read back in Start.
			if ( LISTENER_PORT_OLD_BEHAVIOUR )
				m_nListenerPort = Convert.ToInt32( strListenerPort );
			else
				m_nListenerPort = 0;
			m_strProxyHost		= strProxyHost;
			m_nProxyPort		= Convert.ToInt32( strProxyPort );
			m_sockProxy			= null;
			m_sockClient 		= null;

			// Setup callbacks for all async network operations
			m_callbackOnProxyRead	= new System.AsyncCallback( OnProxyReadComplete );
			m_callbackOnClientRead	= new System.AsyncCallback( OnClientReadComplete );
		}

		/// <summary>
		/// Start the proxy.
		/// </summary>
		/// <returns></returns>
		public bool Start()
		{
			try
			{
				log.Debug( "Starting component ...", Logging.Component.None );

				// Listen on loopback interface only
				m_tcpl = new System.Net.Sockets.TcpListener( System.Net.IPAddress.Loopback, m_nListenerPort );
				m_tcpl.Start();
				
				//set m_nListenerPort
				m_nListenerPort = ((System.Net.IPEndPoint)m_tcpl.Server.LocalEndPoint).Port;

				// Start thread to handle incoming connection requests
				m_threadListener			= new Thread( new ThreadStart( ListenerThread ) );
				m_threadListener.Name		= "ProxyProxy";
				m_threadListener.Start();
			}
			catch (Exception ex)
			{
				log.Error( "Error ProxyProxy in Start: " + ex.Message, ex, Logging.Component.Core );
				return false;
			}
			return true;
		}
		
		
		/// <summary>
		/// Just stop the ProxyProxy without locking or saving anything to do with stopping everything else.
		/// </summary>
		public void StopProxy()
		{
			// Sets the flag before closing the listener. This lets the listener thread treat the
			// resulting accept exception as a shutdown and not as an error.
			m_fShutdown = true;

			if (m_threadListener != null)
			{
				m_threadListener.Interrupt();
				m_threadListener = null;
			}

			// Close the listener socket
			if (m_tcpl != null)
			{
				m_tcpl.Stop();
				m_tcpl = null;
			}

			// Close the client connected socket
			if (m_sockClient != null)
			{
				m_sockClient.Close();
				m_sockClient = null;
			}
		}
		
		/// <summary>
		/// Prepare for shutdown.
		/// </summary>
		public void Stop()
		{
			m_fShutdown = true;	
			
			try
			{
				// Stop listener thread
				if( m_threadListener != null && m_threadListener.IsAlive && m_threadListener != Thread.CurrentThread )
				{
					m_threadListener.Abort();
					m_threadListener = null;
				}

				// Close the listener socket
				if( m_tcpl != null )
				{
					m_tcpl.Stop();
					m_tcpl = null;
				}

				// Close the client connected socket
				if( m_sockClient != null )
				{
					m_sockClient.Close();
					m_sockClient = null;
				}

				// Close the proxy socket
				if( m_sockProxy != null )
				{
					m_sockProxy.Close();
					m_sockProxy = null;
				}
			}
			catch ( Exception e )
			{
				log.Error( "Exception in Stop(): " + e.Message, e, Logging.Component.None );
			}
		}

		/// <summary>
		/// Connection level thread.  Listens for incoming connections and passes I/O over to callback functions.
		/// </summary>
		private void ListenerThread()
		{
			try 
			{ 
				// Process connection requests as long as server is alive
				while( !m_fShutdown )
				{
					try
					{
						// Accept incoming connections
						Socket sockAccepted = m_tcpl.AcceptSocket();
						// A new accept replaces m_sockClient. The earlier client and proxy sockets
						// are closed first.
						CloseConnection( new Socket[] { m_sockProxy, m_sockClient } );
						m_sockProxy = null;
						m_sockClient = sockAccepted;
						log.Debug( "ProxyProxy accepting connection from " + m_sockClient.RemoteEndPoint.ToString() + " on port " + ListenerPort, Logging.Component.Core );
					}
					catch ( Exception e )
					{
						// The listener thread has probably been aborted
						if( !m_fShutdown )
							log.Error( "ProxyProxy stopped accepting connections. Exception caught: " + e.Message, e, Component.None );

						return;
					}

					// A failure to accept calls Stop, which shuts down the whole listener. A failed
					// connect only drops that one client.
					if( m_sockClient == null )
					{
						// Error
						Stop();
						return;
					}


					log.Info( "Connecting to " + m_strProxyHost + ":" + m_nProxyPort.ToString() + " ...", Component.Core );
					try
					{
						// Open a connection to the proxy
						m_sockProxy = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
						// Connect blocks the listener thread, so no further clients are accepted
						// until the proxy host answers or the connect fails.
						m_sockProxy.Connect( m_strProxyHost, m_nProxyPort );
					}
					catch ( ThreadAbortException )		// This can happen when the service stops - ignore it
					{
						return;
					}
					catch ( Exception e )
					{
						log.Error( "Failed to connect to proxy " + m_strProxyHost + ":" + m_nProxyPort + ":" + e.Message, e, Logging.Component.None );
						if( m_sockClient != null )
						{
							// Close the client connected socket
							m_sockClient.Close();
							m_sockClient = null;
						}

						continue;
					}


					if( m_sockProxy == null )
					{
						// Error
						Stop();
						return;
					}
					if( !m_sockProxy.Connected )
					{
						m_sockProxy = null;
						Stop();
						return;
					}

					log.Info( "Successfully connecet to proxy server.", Logging.Component.None );

					// Start I/O on both sockets with async I/O
					StartClientRead();
					StartProxyRead();
				}
			}
			catch ( ThreadAbortException )		// This can happen when the service stops - ignore it
			{
				Stop();
			}
			catch ( Exception e )
			{
				log.Error( "Exception in ListenerThread(): " + e.Message, e, Logging.Component.None );
				Stop();
			}
		}

		private void StartProxyRead()
		{
			try
			{
				m_sockProxy.BeginReceive( m_bytesProxyReadBuffer, 0, m_bytesProxyReadBuffer.Length, SocketFlags.None, m_callbackOnProxyRead, new Socket[] { m_sockProxy, m_sockClient } );
			}
			catch ( Exception e )
			{
				log.Error( "ProxyProxy :StartProxyRead: Error starting read : " + e.Message, e, Logging.Component.Core );
				Stop();
			}
		}

		private void OnProxyReadComplete( IAsyncResult ar )
		{
			bool fDead = false;
			int nBytesRead = 0; 

			Socket[] pair = (Socket[])ar.AsyncState;

			try
			{
				nBytesRead = pair[0].EndReceive( ar );
				if( nBytesRead > 0 )
				{
					// Sends synchronously from the shared buffer. The next receive is only posted
					// after Send returns, so the buffer is not overwritten while in use.
					pair[1].Send( m_bytesProxyReadBuffer, 0, nBytesRead, SocketFlags.None );
				}
				else
				{
					// When the other end of the connection is closed, a zero-length buffer is written to this callback.
					fDead = true;
				}
			}
			catch // To support both synchronous and non-blocking (WouldBlock) sockets
			{
				fDead = true;
			}

			// A closed or failed connection stops this read chain and closes both sockets of
			// the pair.
			if ( fDead == true )
			{
				// Closed
				CloseConnection( pair );
				return;
			}

			// Another call to StartProxyRead is needed until the full message from the
			// first query is delivered from proxy.
			// To know when a full message is delivered, we check
			// whether the string "Connection established" has been received or not.
			// It's the last part of the status message sent by the proxy server.
			string s = MarketServerCore.MarketServerEncoding.GetString(m_bytesProxyReadBuffer, 0, nBytesRead);
			if ( s.IndexOf("Connection established") == -1 )
			{
				// After the confirmation text is seen, no further proxy read is posted. Any data
				// the proxy sends after that is not forwarded to the client.
				if ( pair[0] == m_sockProxy )
					StartProxyRead();
			}
			else
			{
				log.Info( "Proxy server confirmed connection to remote server.", Logging.Component.None );
			}
		}

		private void StartClientRead()
		{
			try
			{
				m_sockClient.BeginReceive( m_bytesClientReadBuffer, 0, m_bytesClientReadBuffer.Length, SocketFlags.None, m_callbackOnClientRead, new Socket[] { m_sockProxy, m_sockClient } );
			}
			catch ( Exception e )
			{
				log.Error( "ProxyProxy :StartClientRead: Error starting read : " + e.Message, e, Logging.Component.Core );
				Stop();
			}
		}

		private void OnClientReadComplete( IAsyncResult ar )
		{
			bool fDead = false;
			int nBytesRead = 0; 

			Socket[] pair = (Socket[])ar.AsyncState;

			try
			{
				nBytesRead = pair[1].EndReceive( ar );
				if( nBytesRead > 0 )
				{
					pair[0].Send( m_bytesClientReadBuffer, 0, nBytesRead, SocketFlags.None );
				}
				else
				{
					// When the other end of the connection is closed, a zero-length buffer is written to this callback.
					fDead = true;
				}
			}
			catch // To support both synchronous and non-blocking (WouldBlock) sockets
			{
				fDead = true;
			}

			if ( fDead == true )
			{
				// Closed. The proxy socket stays open: HTTPConnectSocket takes it over as the
				// tunnel after StopProxy has closed the client socket.
				return;
			}

			// Posts the next receive only after forwarding, so client data reaches the proxy in
			// the order it arrived.
			if ( pair[1] == m_sockClient )
				StartClientRead();
		}

		private void CloseConnection( Socket[] pair )
		{
			foreach ( Socket sock in pair )
			{
				if ( sock != null )
					sock.Close();
			}
		}

		public Socket ProxySocket
		{
			get { return m_sockProxy; }
		}

		public int ListenerPort
		{
			get { return m_nListenerPort; }
		}
	}
}
