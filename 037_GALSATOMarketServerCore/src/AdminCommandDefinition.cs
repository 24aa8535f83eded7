/*
 * Describes one registered admin command: the component and command names that form its lookup
 * key, the help text shown by HELP, and the handler delegate. It also records whether AdminManager
 * wraps the handler's reply in an XML envelope, whose responsetype is the format string. The
 * constructor chosen decides the XML mode.
 */
namespace GALSATO.MarketServer.Core
{

	/// <summary>
	/// This delegate must be implemented if you wish to create an object that wishes to receive admin commands from the Admin Manager.
	/// </summary>
	/// <param name="cmd">Object containing relevant admin command</param>
	/// <returns>Text response to send back to the user</returns>
	public delegate string CommandHandler(AdminCommand cmd);

	/// <summary>
	///  This class defines an admin command supported.
	/// </summary>
	public class AdminCommandDefinition
	{

		#region Private Members

		/// <summary>
		/// Left null when the constructor receives null. AdminManager then registers the command
		/// under its bare command name.
		/// </summary>
		private string m_strComponent;
		private string m_strCommand;
		private string m_strHelp;
		private CommandHandler m_CommandHandler;
		private bool m_fXmlCommand = false;
		private string m_strXmlFormat = "xml";

		#endregion

		#region Public Methods.

		/// <summary>
		/// Constructs an Admin Command Definition
		/// </summary>
		/// <param name="strComponent">The component responsible for handling this command (e.g. "reports" </param>
		/// <param name="strCommand">The command (e.g. "report"</param>
		/// <param name="strHelp">Some help to display when someone types "help"</param>
		/// <param name="ch">The handler for this command</param>
		public AdminCommandDefinition(string strComponent,
									 string strCommand,
									 string strHelp,
									 CommandHandler ch)
		{
			if (strComponent != null)
			{
				m_strComponent = strComponent;
			}

			if (strCommand != null)
			{
				m_strCommand = strCommand;
			}

			m_strHelp = strHelp;
			m_CommandHandler = ch;
			m_fXmlCommand = false;
			// Plain commands carry an empty format, so HELP.XML shows an empty format element for
			// them.
			m_strXmlFormat = string.Empty;
		}

		/// <summary>
		/// This overload always marks the command as XML and uses strXMLFormat as the responsetype
		/// attribute of the reply.
		/// </summary>
		public AdminCommandDefinition(string strComponent,
									string strCommand,
									string strHelp,
									string strXMLFormat,
									CommandHandler ch)
		{

			if (strComponent != null)
			{
				m_strComponent = strComponent;
			}

			if (strCommand != null)
			{
				m_strCommand = strCommand;
			}

			m_strHelp = strHelp;
			m_CommandHandler = ch;
			m_fXmlCommand = true;
			m_strXmlFormat = strXMLFormat;
		}

		/// <summary>
		/// Fields keep their initializers: not XML, format "xml", and names, help and handler null
		/// until they are set through the properties.
		/// </summary>
		public AdminCommandDefinition()
		{
			// Do nothing
		}
		#endregion

		# region Public properties

		public string Component
		{
			get
			{
				return m_strComponent;
			}
			set
			{
				m_strComponent = value;
			}
		}

		public string Command
		{
			get
			{
				return m_strCommand;
			}
			set
			{
				m_strCommand = value;
			}
		}

		/// <summary>
		/// Both help listings call Replace on this text, so it is expected to be non-null.
		/// </summary>
		public string Help
		{
			get
			{
				return m_strHelp;
			}
			set
			{
				m_strHelp = value;
			}
		}

		public bool XmlCommand
		{
			get
			{
				return m_fXmlCommand;
			}
			set
			{
				m_fXmlCommand = value;
			}
		}

		public string XMLFormat
		{
			get
			{
				return m_strXmlFormat;
			}
			set
			{
				m_strXmlFormat = value;
			}
		}


		public CommandHandler AdminCommandHandler
		{
			get
			{
				return m_CommandHandler;
			}
			set
			{
				m_CommandHandler = value;
			}
		}


		#endregion
	}

}
