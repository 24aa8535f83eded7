/*
 * Holds the proxy settings for reaching the market server: whether a proxy, the system proxy or a
 * PAC file is used, host and port, SSL, credentials, user agent and tunnel data. The public
 * option-name constants are plain string keys and are not read by this class. Settings are cloned
 * field by field through CopySettings or the copy constructor. ToString flattens them to a
 * pipe-delimited string and FromString restores them, so the two must agree on field order.
 */
using System;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerProxyConfig.
	/// </summary>
	public class MarketServerProxyConfig
	{
		public const string MARKETSERVER_OPTION_PROXY_USEPROXY = "ProxyInUse";
		public const string MARKETSERVER_OPTION_PROXY_HOST = "ProxyHost";
		public const string MARKETSERVER_OPTION_PROXY_PORT = "ProxyPort";
		public const string MARKETSERVER_OPTION_PROXY_USERAGENT = "UserAgent";
		public const string MARKETSERVER_OPTION_PROXY_AUTHENTICATION = "AuthenticationRequired";
		public const string MARKETSERVER_OPTION_PROXY_DEFAULTCREDENTIALS = "DefaultCredentials";
		public const string MARKETSERVER_OPTION_PROXY_USESYSTEMPROXY = "UseSystemProxy";
		public const string MARKETSERVER_OPTION_PROXY_USERNAME = "UserName";
		public const string MARKETSERVER_OPTION_PROXY_PASSWORD = "Password";
		public const string MARKETSERVER_OPTION_PROXY_USESSL = "UseSSL";
		public const string MARKETSERVER_OPTION_PROXY_DOMAIN = "Domain";
		public const string MARKETSERVER_OPTION_PROXY_BASEPORT = "BasePort";
		public const string MARKETSERVER_OPTION_PROXY_PAC = "ProxyAutoConfig";

		const string PROXYCONFIG_DEFAULT_HOST = "proxy";
		const string PROXYCONFIG_DEFAULT_PORT = "80";
		const string PROXYCONFIG_DEFAULT_USERAGENT = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";

		private bool m_fProxyInUse = false;
		private string m_strProxyHost = PROXYCONFIG_DEFAULT_HOST;
		/// <summary>
		/// The port is kept as text, so no number or range check happens here.
		/// </summary>
		private string m_strProxyPort = PROXYCONFIG_DEFAULT_PORT;
		private bool m_fUseSSL = true;
		private bool m_fUseDefaultCredentials = false;
		private bool m_fAuthenticationRequired = false;
		private bool m_fUseSystemProxy = false;
		private string m_strUserName = "";
		private string m_strPassword = "";
		private string m_strDomain = "";
		private string m_strUserAgent = PROXYCONFIG_DEFAULT_USERAGENT;

		// Tunnel Manager, not required reaaly, but kept here for easy of setting Proxy config
		private bool m_fTunnelManagerEnabled = false;
		/// <summary>
		/// Base port for the tunnel manager, 5130 unless changed through CopySettings or
		/// FromString; no public property exposes it.
		/// </summary>
		private int m_nTunnelBase = 5130; // default
		private string m_strTunnelStatus = "";

		// Support PAC File
		private bool m_fUsePAC = false;
		private string m_strPAC = "http://localhost/GetProxy.pac";

		public MarketServerProxyConfig()
		{
		}

		public MarketServerProxyConfig(MarketServerProxyConfig pc)
		{
			CopySettings(pc);
		}

		/// <summary>
		/// Copies every field from pc into this instance, PAC settings included; pc must not be
		/// null.
		/// </summary>
		public void CopySettings(MarketServerProxyConfig pc)
		{
			m_fAuthenticationRequired = pc.m_fAuthenticationRequired;
			m_fProxyInUse = pc.m_fProxyInUse ;
			m_fTunnelManagerEnabled = pc.m_fTunnelManagerEnabled;
			m_fUseDefaultCredentials = pc.m_fUseDefaultCredentials;
			m_fUseSystemProxy = pc.m_fUseSystemProxy;
			m_fUseSSL = pc.m_fUseSSL;
			m_fUsePAC = pc.m_fUsePAC;

			m_nTunnelBase = pc.m_nTunnelBase;
			m_strDomain = pc.m_strDomain;
			m_strPassword = pc.m_strPassword;
			m_strProxyHost = pc.m_strProxyHost;
			m_strProxyPort = pc.m_strProxyPort;
			m_strTunnelStatus = pc.m_strTunnelStatus;
			m_strUserAgent = pc.m_strUserAgent;
			m_strUserName = pc.m_strUserName;
			m_strPAC = pc.m_strPAC;
		}

		/// <summary>
		/// Joins fourteen fields with '|' in a fixed order: the six flags, the tunnel base, then
		/// domain, password, host, port, tunnel status, user agent and user name. The PAC flag and
		/// address are not written.
		/// </summary>
		public static string ToString(MarketServerProxyConfig _pc)
		{
			string strPC = string.Empty;
			string dlm = "|";
			strPC = 
				 _pc.m_fAuthenticationRequired.ToString() + dlm +
				 _pc.m_fProxyInUse.ToString() + dlm +				
				 _pc.m_fTunnelManagerEnabled.ToString() + dlm +
				 _pc.m_fUseDefaultCredentials.ToString() + dlm +
				 _pc.m_fUseSystemProxy.ToString() + dlm +
				 _pc.m_fUseSSL.ToString() + dlm +

				_pc.m_nTunnelBase + dlm +
				_pc.m_strDomain + dlm +
				_pc.m_strPassword + dlm +
				_pc.m_strProxyHost + dlm +
				_pc.m_strProxyPort + dlm +
				_pc.m_strTunnelStatus + dlm +
				_pc.m_strUserAgent + dlm +
				_pc.m_strUserName;

			return strPC;
		}

		public static MarketServerProxyConfig FromString(string _string)
		{
			MarketServerProxyConfig pc = null;
			// A value containing '|' splits into extra pieces, so any field holding the delimiter
			// makes the count differ from 14 and the method returns null.
			string[] arrS = _string.Split(new char[]{'|'});
			if(arrS.Length == 14)
			{
				pc = new MarketServerProxyConfig();
				// Flags compare case-insensitively with TRUE, so "True" from bool.ToString reads
				// back as true and any other text becomes false.
				pc.m_fAuthenticationRequired = (arrS[0].ToUpper() == "TRUE");
				pc.m_fProxyInUse = (arrS[1].ToUpper() == "TRUE");
				pc.m_fTunnelManagerEnabled = (arrS[2].ToUpper() == "TRUE");
				pc.m_fUseDefaultCredentials = (arrS[3].ToUpper() == "TRUE");
				pc.m_fUseSystemProxy = (arrS[4].ToUpper() == "TRUE");
				pc.m_fUseSSL = (arrS[5].ToUpper() == "TRUE");

				// int.Parse throws on a non-numeric tunnel base, so a 14-part string can still
				// fail with an exception rather than returning null.
				pc.m_nTunnelBase = int.Parse(arrS[6]);
				pc.m_strDomain = arrS[7];
				pc.m_strPassword = arrS[8];
				pc.m_strProxyHost = arrS[9];
				pc.m_strProxyPort = arrS[10];
				pc.m_strTunnelStatus = arrS[11];
				pc.m_strUserAgent = arrS[12];
				pc.m_strUserName = arrS[13];
			}

			// Null when the piece count is wrong; on a returned config the PAC fields keep the
			// constructor defaults.
			return pc;
		}

		public bool ProxyInUse
		{
			get { return m_fProxyInUse; }
			set { m_fProxyInUse = value; }
		}

		public bool PACInUse
		{
			get { return m_fUsePAC; }
			set { m_fUsePAC = value; }
		}

		public bool UseSystemProxy
		{
			get { return m_fUseSystemProxy; }
			set { m_fUseSystemProxy = value; }
		}

		public string PACAddress
		{
			get { return m_strPAC; }
			set { m_strPAC = value; }
		}

		public string ProxyHost
		{
			get { return m_strProxyHost; }
			set { m_strProxyHost = value; }
		}

		public string ProxyPort
		{
			get { return m_strProxyPort; }
			set { m_strProxyPort = value; }
		}

		public bool UseSSL
		{
			get { return m_fUseSSL; }
			set { m_fUseSSL = value; }
		}

		public bool UseDefaultCredentials
		{
			get { return m_fUseDefaultCredentials; }
			// Turning default credentials on also forces AuthenticationRequired to true; turning
			// it off leaves AuthenticationRequired unchanged.
			set { m_fUseDefaultCredentials = value; if (value) m_fAuthenticationRequired = true; }
		}

		public bool AuthenticationRequired
		{
			get { return m_fAuthenticationRequired; }
			set { m_fAuthenticationRequired = value; }
		}

		public string UserName
		{
			get { return m_strUserName; }
			set { m_strUserName = value; }
		}

		public string Password
		{
			get { return m_strPassword; }
			set { m_strPassword = value; }
		}

		public string Domain
		{
			get { return m_strDomain; }
			set { m_strDomain = value; }
		}

		public string UserAgent
		{
			get { return m_strUserAgent; }
			set { m_strUserAgent = value; }
		}
	}
}
