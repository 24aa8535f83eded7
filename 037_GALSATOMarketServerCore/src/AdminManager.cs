/*
 * Runs an optional admin console: a TCP listener on the loopback address accepts up to a set
 * number of clients, each served on its own thread, and takes STX/ETX-framed text commands from
 * them. Commands are looked up in a table that RegisterCommand fills and ProcessAdminCommand
 * reads, keyed by uppercase component and command. ProcessAdminCommand can also be called directly
 * or through IssueAdminCommand. Start must run before clients can connect, and Shutdown sets the
 * stop flag, closes client sockets and stops the listener. The acceptor thread, the client threads
 * and Shutdown all read and change the client list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// This object represents the admin manager object
	/// which allows client communication on an admin port.
	/// </summary>
	public class AdminManager
	{
		#region Private Members
		private ILog log = LoggerFactory.GetLogger("AdminManager");
		private const string ADMIN_MANAGER_COMMAND_NOT_RECOGNISED = "command not recognised";
		private const int ADMIN_MANAGER_DEFAULT_PORT = 9010;
		private const int ADMIN_MANAGER_MAX_CONCURRENT_CLIENTS = 20;
		/// <summary>
		/// Stays at 9010 unless Start reads a "port" setting.
		/// </summary>
		private int m_nPort = ADMIN_MANAGER_DEFAULT_PORT;
		private TcpListener m_TcpListener;
		private Thread m_AcceptorThread;
		private bool m_fTCPServer = false;
		private string m_strPassword = "";
		private string m_strAdminPrompt = "";
		/// <summary>
		/// Maps an uppercase key ("COMMAND", or "COMPONENT+COMMAND" such as "FEED+STATUS") to its
		/// AdminCommandDefinition; a key that is already present cannot be registered again.
		/// </summary>
		private Hashtable m_AdminCommands = new Hashtable();
		/// <summary>
		/// Used as a set of component names, each mapped to itself.
		/// </summary>
		private Hashtable m_AdminComponents = new Hashtable();
		/// <summary>
		/// Static, so connection numbers are shared by every instance; only the acceptor thread
		/// increments it.
		/// </summary>
		static long connectId = 0;
		private List<AdminManagerClient> m_Clients = new List<AdminManagerClient>();
		private bool m_fShutdown = false;
		private int m_MaxClients = ADMIN_MANAGER_MAX_CONCURRENT_CLIENTS;
		private bool m_fEchoRequired = false;

		/// <summary>
		/// Per-connection record: the id that RemoveClient looks up, the accepted socket, the peer
		/// address captured at accept time, and the thread that runs AdminClientMainMethod.
		/// </summary>
		private class AdminManagerClient
		{
			public long m_id = 0;
			public DateTime m_timeConnected = DateTime.Now;
			public Socket m_ClientSocket = null;
			public string m_ClientRemoteAddr = "";
			public Thread m_ClientThread = null;
		}

		#endregion

		#region Public Methods.

		/// <summary>
		///  Constructs an admin manager.
		/// </summary>
		public AdminManager()
		{
			// Do nothing
		}

		/// <summary>
		/// Starts an admin manager - if desired (and configured)
		/// </summary>
		/// <param name="msConfig"></param>
		public bool Start(MarketServerConfig msConfig)
		{
			// A missing AdminConsole section is not an error; Start still returns true, and false
			// is returned only when the listener or acceptor thread cannot be started.
			XmlNode AdminConsoleNode = msConfig.LocatePath("//MarketServerConfig/AdminConsole");
			if (AdminConsoleNode == null)
			{
				log.Info("Admin Command Manager : Disabled (not configured)");
				return true;
			}

			//
			// Retrieve our configuration from the XML.
			//
			MarketServerParameterSet mspsAdminConfig = new MarketServerParameterSet(null, AdminConsoleNode);

			m_fTCPServer = mspsAdminConfig.GetParameterAsBool("TCPServer", false);

			if (!m_fTCPServer)
			{
				log.Info("Admin Command Manager : Disabled by configuration");
				return true;
			}

			// Start always appends ">", so the default prompt becomes "pub.api>"; setting the
			// Prompt property later replaces the whole string without adding it.
			m_strAdminPrompt = mspsAdminConfig.GetParameterAsStr("prompt", "pub.api") + ">";
			m_fEchoRequired = mspsAdminConfig.GetParameterAsBool("EchoOn", false);
			m_nPort = mspsAdminConfig.GetParameterAsInt("port", ADMIN_MANAGER_DEFAULT_PORT);


			//
			// OK - startup the TCP server.

			log.Info("Creating TCP Server on Port " + m_nPort);

			try
			{
				// Bound to IPAddress.Loopback, so only connections from the same machine are
				// accepted.
				m_TcpListener = new TcpListener(IPAddress.Loopback, m_nPort);
				m_TcpListener.Start();
				// The flag must be cleared before the acceptor thread starts, because
				// WaitForClient exits as soon as it reads true.
				m_fShutdown = false;
				m_AcceptorThread = new Thread(new ThreadStart(WaitForClient));
				m_AcceptorThread.Name = "AdminMgr";
				m_AcceptorThread.Start();

			}
			catch (Exception e)
			{
				log.Error("Failed to create TCP server: " + e.Message, e);
				return false;

			}

			log.Info("Successfully initialized.");
			return true;

		}

		/// <summary>
		///  WaitForClient waits for connections - and makes sure all of them are serviced.
		/// </summary>
		public void WaitForClient()
		{
			while (!m_fShutdown)
			{
				try
				{
					// Blocks until a client connects; when Shutdown stops the listener, this
					// throws and the catch below returns because m_fShutdown is already set.
					Socket newSocket = this.m_TcpListener.AcceptSocket();

					// Dead entries are purged before the capacity check, so dropped connections do
					// not count toward the limit of 20.
					RemoveDeadClients();
					if (m_Clients.Count >= m_MaxClients)
					{
						try
						{
							log.Info("Disconnect client from " + newSocket.RemoteEndPoint.ToString() + ", too many active clients.");

							newSocket.Send(Encoding.ASCII.GetBytes("Too many active clients, access denied.\r\n"));
							newSocket.Close();
							continue;

						}
						catch (Exception)
						{
							continue;
						}
					}

					// The lambda captures newClient before its fields are set; they are filled
					// before clientThread.Start, so the thread sees a complete record.
					connectId++;
					var newClient = new AdminManagerClient();
					Thread clientThread = new Thread(() => AdminClientMainMethod(newClient));

					newClient.m_id = connectId;
					newClient.m_timeConnected = DateTime.Now;
					newClient.m_ClientSocket = newSocket;
					newClient.m_ClientThread = clientThread;
					newClient.m_ClientRemoteAddr = newSocket.RemoteEndPoint.ToString();

					// Added before the thread starts, so RemoveClient, called when the thread
					// ends, can find it by id.
					m_Clients.Add(newClient);

					clientThread.Name = "AdmClt#" + connectId;
					clientThread.Start();

					log.Info("New client connected from " + newSocket.RemoteEndPoint.ToString(), Component.Admin);
				}
				catch (Exception e)
				{
					if (m_fShutdown) return;
					log.Error("FATAL: Error while accepting connections on AdminPort: " + e.Message, e);
				}
			}
		}

		private void RemoveDeadClients()
		{
			try
			{
				// Decrementing i after RemoveAt keeps the next entry from being skipped when it
				// shifts into slot i.
				for (int i = 0; i < m_Clients.Count; i++)
				{
					if (!m_Clients[i].m_ClientSocket.Connected)
					{
						log.Info("Client #" + m_Clients[i].m_id + " as dead detected. Abort.", Component.Admin);
						m_Clients[i].m_ClientThread.Abort();
						m_Clients.RemoveAt(i);
						i--;
					}
				}
			}
			catch (Exception e)
			{
				log.Error("RemoveDeadClients(): Caught exception: " + e.Message, e, Component.Admin);
			}
		}

		/// <summary>
		///  This method to be a main method of a thread
		///  Processed connection on a specified socket and command string
		///  
		/// </summary>
		private void AdminClientMainMethod(AdminManagerClient client)
		{
			try
			{
				log.Info("Start processing client from " + client.m_ClientRemoteAddr + ".", Component.Admin);

				long thisConnection = client.m_id;
				Socket newSocket = client.m_ClientSocket;
				// Accumulates received text across Receive calls, so a frame split over several
				// reads is assembled here.
				string strBuffer = "";

				SendString(newSocket, m_strAdminPrompt);

				while (true)
				{
					byte[] byReceive = new byte[1024];

					try
					{
						if (!newSocket.Connected)
						{
							log.Debug("Abort, socket is not connected.", Component.Admin);
							break;
						}
						// Reads at most 1024 bytes; zero means the peer closed the connection and
						// ends the loop.
						int ce = newSocket.Receive(byReceive, byReceive.Length, SocketFlags.None);
						if (ce <= 0)
						{
							log.Debug("Failed to read from socket, abort.", Component.Admin);
							break;
						}
						String strLine = Encoding.ASCII.GetString(byReceive, 0, ce);

						log.Debug("Read from client: " + strLine, Component.Admin);

						if (m_fEchoRequired)
						{
							// Echo sends back the raw bytes exactly as received, before any
							// framing is parsed.
							newSocket.Send(byReceive, ce, SocketFlags.None);

						}

						// Pull received characters out of the incoming string.
						// Once we've got a command, then we parse it.

						strBuffer += strLine;

						// Read until we find an STX.

						int n2A = strBuffer.IndexOf(ASCII.ASCII_STX);
						int n2B = strBuffer.IndexOf(ASCII.ASCII_ETX);

						// Each pass takes the text between STX and ETX as one command. Example:
						// buffer "\x02STATUS\x03\x02HE" gives n2A=0, n2B=7, command
						// Substring(1,6)="STATUS"; the buffer becomes "\x02HE", n2B is -1, and the
						// partial frame waits for more bytes. With no STX, n2A is -1 and the
						// command starts at index 0.
						while (n2B > 0)
						{
							string strCommand = strBuffer.Substring(n2A + 1, n2B - n2A - 1);
							ExecuteCommand(client, strCommand);

							if (n2B == strBuffer.Length - 1)
							{
								// When ETX is the last character the buffer is cleared, and
								// setting n2B to -1 lets the continue leave the loop.
								strBuffer = string.Empty;
								n2A = -1; n2B = -1;
								continue;
							}
							else
							{
								strBuffer = strBuffer.Substring(n2B + 1);
								n2A = strBuffer.IndexOf(ASCII.ASCII_STX);
								n2B = strBuffer.IndexOf(ASCII.ASCII_ETX);
							}
						}
					}
					catch (SocketException e)
					{
						log.Warn("Socket error while processing admin client: " + e.Message, Component.Admin);
						try
						{
							newSocket.Close();
						}
						catch (Exception)
						{
							// Not interested in anything.
						}
						break;
					}
					catch (Exception e)
					{
						log.Error("Exception while processing admin client: " + e.Message, e, Component.Admin);
						if (!newSocket.Connected)
						{
							break;
						}
					}
				}

				log.Info("Client from " + client.m_ClientRemoteAddr + " disconnected.", Component.Admin);

				// Passing false keeps the thread from aborting itself; it only closes the socket
				// and drops the list entry.
				RemoveClient(thisConnection, false);

			}
			catch (Exception e)
			{
				log.Error("Unknown error in admin client processing: " + e.Message, e);

			}

			}

		private void ExecuteCommand(AdminManagerClient client, string command)
		{
			// Client demands a response.

			// Process the command.

			string strResult = ProcessAdminCommand(command);

			// Send a response - to extend the protocol, we can send 0x02, source, hdr, xmldata, newline, 0x03,
			// and TCP clients will know what to do with it.
			// Terminate it with 0x03

			string strHeader = "source," + MarketServerCore.Credentials.m_strUser;
			// The header is comma-separated name/value pairs: source user, local date and time,
			// and the raw request text.
			strHeader += ",datetime," + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString();
			strHeader += ",request," + command;

			// Read G Data Format: starts with 0x02, then Source, then 0x1d, then result.

			SendByte(client.m_ClientSocket, ASCII.ASCII_STX);
			SendString(client.m_ClientSocket, strHeader);
			SendByte(client.m_ClientSocket, ASCII.ASCII_GS);

			if (strResult.Length > 0)
			{
				// Splitting on '\n' alone leaves any '\r' from the handler at the end of each
				// line.
				string[] astrLines = strResult.Split('\n');
				foreach (string strLine in astrLines)
				{
					SendString(client.m_ClientSocket, strLine);

					// The old-style command prompt keyed off \n\r. So until we've
					// provided an alternative access method, this will have to stay.

					SendString(client.m_ClientSocket, "\n\r");
				}
			}

			SendByte(client.m_ClientSocket, ASCII.ASCII_ETX);
			SendString(client.m_ClientSocket, "\n\r");
			SendString(client.m_ClientSocket, m_strAdminPrompt);
		}


		/// <summary>
		/// Send failures are swallowed and true is always returned, so a broken connection only
		/// shows up in the client loop on the next Receive.
		/// </summary>
		private bool SendString(Socket s, string strMessage)
		{
			byte[] byResponse = Encoding.ASCII.GetBytes(strMessage);
			if (byResponse != null)
			{
				try
				{
					s.Send(byResponse);

				}
				catch (Exception)
				{
					// Not interesting.
				}
			}
			return true;
		}

		// Send a single byte to a client.
		private bool SendByte(Socket s, byte bByte)
		{
			byte[] byResponse = new byte[1];
			byResponse[0] = bByte;

			try
			{
				s.Send(byResponse);
			}
			catch (Exception)
			{
				// Not interesting.
			}

			return true;
		}

		// Send a single byte to a client.
		private bool SendByte(Socket s, char cChar)
		{
			// The cast keeps only the low byte of the char; it is used for the ASCII control
			// characters STX, GS and ETX.
			byte[] byResponse = new byte[1];
			byResponse[0] = (byte)cChar;

			try
			{
				s.Send(byResponse);
			}
			catch (Exception)
			{
				// Not interesting.
			}

			return true;
		}

		/// <summary>
		/// IssueAdminCommand issues admin commands
		/// </summary>
		/// <param name="strCommands">Command(s) string</param>
		/// <returns>String containing response</returns>
		public string IssueAdminCommand(string strCommands)
		{
			string strResult = "";

			// Empty input yields one empty segment after the split and returns "".
			strCommands = strCommands.Trim();

			// Commands can be separated using ampersands:

			string[] astrCommands = strCommands.Split('&');

			foreach (string strCmd in astrCommands)
			{
				if (strCmd.Trim().Length > 0)
				{
					// Each result is followed by "\r\r". Example: "a & b" gives result(a) + "\r\r"
					// + result(b) + "\r\r".
					strResult += ProcessAdminCommand(strCmd) + "\r\r";
				}
				else
				{
					// A blank segment, as in "a&&b" or a trailing "&", returns "" and discards any
					// results already gathered.
					return "";
				}

			}

			return strResult;

		}

		private void RemoveClient(long realId, bool killThread)
		{
			try
			{
				AdminManagerClient client = m_Clients.Find((AdminManagerClient c) => c.m_id == realId);

				if (client == null)
				{
					log.Warn("AdminClient with id " + realId + " not found.");
					return;
				}

				// Only a record with neither socket nor thread is skipped here; every record built
				// by WaitForClient has both.
				if (client.m_ClientSocket == null && client.m_ClientThread == null) return;


				if (client.m_ClientSocket.Connected)
				{
					try
					{
						client.m_ClientSocket.Close();
					}
					catch (Exception)
					{
						// who cares...
					}
				}

				// Abort is only attempted for a thread in the Running state; a thread blocked in
				// Receive is in another state and is left alone.
				if (killThread && client.m_ClientThread.ThreadState == ThreadState.Running)
					client.m_ClientThread.Abort();

				m_Clients.Remove(client);
			}
			catch (Exception e)
			{
				log.Warn("RemoveClient(): Internal error: Didn't find client for id " + realId + ": Exception: " + e.Message, Component.Admin);
			}
		}
		// Shuts down the admin manager.
		public bool Shutdown()
		{
			try
			{
				// Set first so WaitForClient treats the exception from the stopped listener as a
				// normal exit.
				m_fShutdown = true;

				for (int i = 0; i < m_Clients.Count; i++)
				{
					var client = m_Clients[i];
					if (client.m_ClientThread != null)
					{
						// Interrupt wakes a thread blocked in a wait or sleep; a thread blocked in
						// Receive is released instead by closing its socket below.
						client.m_ClientThread.Interrupt();
					}

					if (client.m_ClientSocket != null && client.m_ClientSocket.Connected)
					{
						client.m_ClientSocket.Close();
					}
				}

				// After this, each client thread that ends calls RemoveClient, finds no entry and
				// logs a "not found" warning.
				m_Clients.Clear();

				// Close down the TCP acceptor.

				if (m_TcpListener != null)
				{
					m_TcpListener.Stop();
				}

				return true;
			}
			catch (Exception e)
			{
				log.Error("Shutdown(): Exception caught: " +e.Message, e, Component.Admin);
				return false;
			}
		}

		#endregion

		#region Public properties

		public string Password
		{
			set
			{
				m_strPassword = value;
			}
			get
			{
				return m_strPassword;
			}
		}

		public string Prompt
		{
			set
			{
				m_strAdminPrompt = value;
			}
			get
			{
				return m_strAdminPrompt;
			}
		}

		public int ServerPort
		{
			get
			{
				return m_nPort;
			}
		}

		public bool TCPServerEnabled
		{
			get
			{
				return m_fTCPServer;
			}
		}

		/// <summary>
		/// Registers an admin command
		/// </summary>
		/// <param name="ac">Definition of the command, its component, help text and handler</param>
		/// <returns>True if registration is successful, False otherwise</returns>
		public bool RegisterCommand(AdminCommandDefinition ac)
		{
			string strCmd;

			// A definition with no component is keyed by its command alone, as HELP is; otherwise
			// the key is "COMPONENT+COMMAND".
			if (ac.Component == null && ac.Command != null)
				strCmd = ac.Command.ToUpper();
			else
				strCmd = ac.Component.ToUpper() + "+" + ac.Command.ToUpper();

			if (m_AdminCommands[strCmd] != null)
			{
				return false;
			}

			m_AdminCommands[strCmd] = ac;

			 if (ac.Component != null)
				m_AdminComponents[ac.Component] = ac.Component;

			// Runs after every successful registration. When MarketServerCore.Admin is this
			// manager, the nested calls stop because HELP and HELP.XML are rejected as duplicates
			// before this line is reached again.
			RegisterInternalCommands();

			return true;
		}

		private void RegisterInternalCommands()
		{
			CommandHandler ch = new CommandHandler(OnAdminCommand_HELP);
			AdminCommandDefinition ac = new AdminCommandDefinition(null, "HELP", "List all admin commands", ch);
			MarketServerCore.Admin.RegisterCommand(ac);

			ch = new CommandHandler(OnAdminCommand_HELPXML);
			ac = new AdminCommandDefinition(null, "HELP.XML", "List all admin commands (xml)", "help", ch);
			MarketServerCore.Admin.RegisterCommand(ac);

		}

		/// <summary>
		/// Lists only definitions that are not XML commands, one per line as "component - command -
		/// help.", with angle brackets in the help turned into square brackets; a null component
		/// leaves the line starting with " - ".
		/// </summary>
		private string OnAdminCommand_HELP(AdminCommand cmd)
		{
			StringBuilder sb = new StringBuilder(32000);
			foreach (AdminCommandDefinition ac in m_AdminCommands.Values)
			{
				if (!ac.XmlCommand)
				{
					var strHelp = ac.Help.Replace("<", "[");
					strHelp = strHelp.Replace(">", "]");

					sb.AppendFormat(ac.Component + " - " + ac.Command + " - " + strHelp + ".");
					sb.Append("\n");
				}
			}

			sb.Append("\n\n");

			return sb.ToString();
		}

		/// <summary>
		/// Lists every definition, XML or not, as admincommand elements with the same bracket
		/// replacement.
		/// </summary>
		private string OnAdminCommand_HELPXML(AdminCommand cmd)
		{
			StringBuilder sb = new StringBuilder(32000);
			foreach (AdminCommandDefinition ac in m_AdminCommands.Values)
			{
				var strHelp = ac.Help.Replace("<", "[");
				strHelp = strHelp.Replace(">", "]");

				sb.Append("<admincommand>" +
						  "<component>" + ac.Component + "</component>" +
						  "<command>" + ac.Command + "</command>" +
						  "<help> " + strHelp + " </help>" +
						  "<format>" + ac.XMLFormat + "</format>" +
						  "</admincommand>");
			}
			return sb.ToString();
		}

		/// <summary>
		/// Intended to be used to issue admin commands
		/// </summary>
		/// <param name="strCommand">Command string. Can contain spaces and String in quotes "at the end</param>
		/// <returns>String that is the result of execution</returns>
		public string ProcessAdminCommand(string strCommand)
		{
			log.Debug( "Admin Command Manager : Issue admin command : " + strCommand, Component.Admin);
			string strResult = "";
			AdminCommand cmd = new AdminCommand();
			bool fParseSucceeded = cmd.Parse(strCommand, ref strResult);

			if (!fParseSucceeded)
			{
				return strResult;
			}

			string strCmd;

			// When Parse leaves Command null, the lookup uses the component text alone, which
			// matches keys registered with a null component such as "HELP".
			if (cmd.Command == null)
				strCmd = cmd.Component.ToUpper();
			else
				strCmd = cmd.Component.ToUpper() + "+" + cmd.Command.ToUpper();

			AdminCommandDefinition ac = (AdminCommandDefinition)m_AdminCommands[strCmd];

			if (ac != null)
			{
				try
				{
					StringBuilder sb = new StringBuilder();
					// XML commands get an envelope: a header that echoes the source user, the time
					// and the raw request, then a data element tagged with the definition's
					// XMLFormat that wraps the handler output.
					if (ac.XmlCommand)
					{
						sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?>\n\r");
						sb.Append("<admresponse version =\"1.0\"> <header>\n\r");
						sb.AppendFormat("<admrequest source=\"{0}\" datetime=\"{1}\">", MarketServerCore.Credentials.m_strUser, DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToLongTimeString());
						sb.Append(strCommand);
						sb.Append("</admrequest></header>\n\r");
						sb.AppendFormat("<data responsetype=\"{0}\">\n\r", ac.XMLFormat);

						sb.Append(ac.AdminCommandHandler.Invoke(cmd));

						sb.Append("</data></admresponse>");

						return sb.ToString();

					}
					else

					{
						return ac.AdminCommandHandler.Invoke(cmd);
					}

				}
				catch (Exception e)
				{
					// A handler exception becomes the reply text, so callers always receive a
					// string.
					return "Error executing admin command : " + e.Message;
				}

			}
			else
			{
				return ADMIN_MANAGER_COMMAND_NOT_RECOGNISED;
			}
		}

		#endregion
	}
}
