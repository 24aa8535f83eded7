/*
 * Answers entitlement questions for market-data clients and wraps a native tunnelling library.
 * galsatoPermissionRule_SelectorList keeps a selector-keyed table filled through AddPermission and
 * decides single-selector or selector-list requests against it. galsatoPermissionsRenderer turns
 * permission XML into a galsatoPermissionDocument, builds XML nodes and maps selector strings to
 * numeric IDs. galsatoTerminalPermissions stores a terminal's XML from SetXml, caches its limits
 * and hands each check to a galsatoPermissionDocument, which it rebuilds from the stored XML
 * whenever the field is null. galsatoUtilsWrapper turns the native int results into booleans.
 */
using System;
using System.Collections;
using System.Xml;
using System.Management;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	#region Base class
	public class galsatoPermissionNamedObject
	{
		private string m_strName;
		public galsatoPermissionNamedObject()
		{}

		public string Name
		{
			get { return m_strName;}
			set {m_strName = value;}
		}
	}
	#endregion

	#region Permission Rules
	public class galsatoPermissionRule : galsatoPermissionNamedObject
	{
		#region Constructor
		public galsatoPermissionRule()
		{}
		#endregion

		private enum PermissionRuleType
		{
			Function = 0x00,
			DataService = 0x01,
			Product = 0x02
		};
	}
	#endregion

	#region Permission Lists
	public class galsatoPermissionRule_ExchangeList
	{
		public galsatoPermissionRule_ExchangeList()
		{}
	}

	public class galsatoPermissionRule_SelectorList : galsatoPermissionRule
	{
		#region Variable Declaration
		/// <summary>
		/// Keyed by selector string, holding galsatoClientSelectorPermission values; AddPermission
		/// fills it and SelectorCache exposes it.
		/// </summary>
		private Hashtable m_htClientSelectorPermissions = new Hashtable();
		#endregion

		#region Constructor
		public galsatoPermissionRule_SelectorList()
		{}
		#endregion

		/// <summary>
		/// Decides like the two-argument overload, but also returns through pa the best quality
		/// attributes seen. A null vp or AllPerm grants with pa null. A single selector sets pa to
		/// that entry's HighestQuality even when access is granted. For a list, suppose "5A" has
		/// quality 2 and "7B" has quality 4, and neither grants the request: pa ends as 7B's
		/// attributes and the result is NotPermissionedForQuality. NotPermissioned is returned only
		/// when no listed selector is in the table.
		/// </summary>
		public enumPermissionState IsPermissioned(galsatoPermission vp, ushort usMode, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
		{
			// Cleared first so the caller never sees a value from an earlier call, and because the
			// list loop treats null as "no entry matched yet".
			pa = null;
			if (vp == null)
				return enumPermissionState.Permissioned;
			else if (vp.AllPerm)
			{
				pa = null;
				return enumPermissionState.Permissioned;
			}
			
			// A Selector-type permission is looked up by its Selector's string form; any other
			// type walks SelectorList in order.
			if (vp.Type == PermissionType.Selector)
			{
				galsatoClientSelectorPermission cp = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[vp.Selector.ToString()];
				if (cp==null)
				{
					pa = null;
					return enumPermissionState.NotPermissioned;
				}

				pa = cp.HighestQuality();
				return cp.IsPermissioned(vp.Quality, usMode);
			}
			else
			{
				foreach(string strSelector in vp.SelectorList)
				{
					// A "0" entry grants access as soon as the loop reaches it, without a table
					// lookup; entries before it can still return first.
					if (strSelector=="0")
						return enumPermissionState.Permissioned;

					galsatoClientSelectorPermission cp = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[strSelector];
					if (cp!=null)
					{
						if (cp.IsPermissioned(vp.Quality, usMode)==enumPermissionState.Permissioned)
							return enumPermissionState.Permissioned;

						if (pa==null)
							pa = cp.HighestQuality();
						else
						{
							galsatoClientSelectorPermission.PermissionsAttributes tpa = cp.HighestQuality();
							// Only a strictly higher quality replaces pa, so on a tie the earlier
							// selector's attributes are kept.
							if (pa.quality<tpa.quality)
								pa = tpa;
						}
					}
				}
				if (pa!=null)
					return enumPermissionState.NotPermissionedForQuality;
                
				return enumPermissionState.NotPermissioned;
			}
		}
        
		/// <summary>
		/// In the list branch the first table entry whose state is anything but NotPermissioned
		/// ends the search. A quality refusal on an earlier selector is therefore returned even if
		/// a later selector would grant.
		/// </summary>
		public enumPermissionState IsPermissioned(galsatoPermission vp, ushort usMode)
		{
			if (vp == null)
				return enumPermissionState.Permissioned;
			else if (vp.AllPerm)
				return enumPermissionState.Permissioned;
			
			if (vp.Type == PermissionType.Selector)
			{
				galsatoClientSelectorPermission cp = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[vp.Selector.ToString()];
				if (cp==null)
					return enumPermissionState.NotPermissioned;

				return cp.IsPermissioned(vp.Quality, usMode);
			}
			else
			{
				foreach(string strSelector in vp.SelectorList)
				{
					if (strSelector=="0")
						return enumPermissionState.Permissioned;

					galsatoClientSelectorPermission cp = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[strSelector];
					if (cp!=null)
					{
						enumPermissionState state = cp.IsPermissioned(vp.Quality, usMode);
						if (state != enumPermissionState.NotPermissioned)
                            return state;
					}
				}
				return enumPermissionState.NotPermissioned;
			}
		}

		/// <summary>
		/// Same single-selector decision for a galsatoSelectorPermission.
		/// </summary>
		public enumPermissionState IsPermissioned(galsatoSelectorPermission vp, ushort usMode)
		{
			if (vp == null)
				return enumPermissionState.Permissioned;
			else if (vp.AllPerm)
				return enumPermissionState.Permissioned;
			
			galsatoClientSelectorPermission cp = (galsatoClientSelectorPermission) m_htClientSelectorPermissions[vp.Selector.ToString()];
			if (cp == null)
				return enumPermissionState.NotPermissioned;

			return cp.IsPermissioned(vp.Quality, usMode);
		}

		
		#region Public Methods
		/// <summary>
		/// Returns the live table, so changes made through it affect later checks.
		/// </summary>
		public Hashtable SelectorCache
		{
			get { return m_htClientSelectorPermissions;}
		}

		/// <summary>
		/// For a selector already in the table the quality and mode are merged into the existing
		/// entry and strName is ignored; otherwise a new entry is stored. Returns true on both
		/// paths.
		/// </summary>
		public bool AddPermission(string strSelector, string strName, ushort usQuality, ushort usMode)
		{
			galsatoClientSelectorPermission csp = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[strSelector];
			if (csp != null)
				csp.AddPermissionAttributes(usQuality, usMode);
			else
			{
				csp = new galsatoClientSelectorPermission(strSelector, strName, usQuality, usMode);
				m_htClientSelectorPermissions[strSelector] = csp;
			}
			return true;
		}
		#endregion
	}
	#endregion

	#region Permission Document factory
	public class galsatoPermissionsFactory
	{
		public galsatoPermissionsFactory()
		{}

		public galsatoPermissionDocument CreatePermissionsFromXMLDocument()
		{
			return null;
		}

		public galsatoPermissionDocument CreatePermissionsFromvwdSelectorMatrix(byte[] array_selectorlist)
		{
			return null;
		}
	}
	#endregion

	#region Permission Document holder
	public class galsatoPermissionsRenderer
	{
		public galsatoPermissionsRenderer()
		{}

		/// <summary>
		/// Registers one galsatoPermissionedService per Services/Service element, keyed by its name
		/// attribute, so a repeated name overwrites the earlier one. The entity comes from
		/// Header/Entity. Any exception returns null rather than a partly filled document. Setting
		/// XmlResolver to null stops the loader from resolving external resources.
		/// </summary>
		public static galsatoPermissionDocument ParseXMLDocument(string strXML)
		{
			galsatoPermissionDocument galsatoPermDoc = new galsatoPermissionDocument();
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			try
			{
				doc.InnerXml = strXML;
				string strXpath_HeaderEntity = "//galsatoPermissions/Header/Entity";
				string strXpath_ServiceList = "//galsatoPermissions/Services/Service";

				XmlNodeList serviceList = doc.SelectNodes(strXpath_ServiceList);
				foreach (XmlElement serviceNode in serviceList)
				{
					galsatoPermissionedService pSvc = new galsatoPermissionedService();
					// GetNamedItem yields null when the attribute is missing, so reading InnerText
					// throws and the whole parse returns null.
					pSvc.Name = serviceNode.Attributes.GetNamedItem("name").InnerText;

					galsatoPermDoc.PermissionedServiceTable[pSvc.Name] = pSvc;
				}

				// SelectSingleNode yields null when there is no Entity element, which also ends in
				// the catch and a null result.
				XmlNode entityNode = doc.SelectSingleNode(strXpath_HeaderEntity);
				galsatoPermDoc.PermissionedEntity = entityNode.InnerText;
			}
			catch(Exception)
			{
				return null;
			}
			return galsatoPermDoc;
		}

		public static XmlNode AddElement(XmlDocument doc, XmlNode node, string strNodeName, string strValue)
		{
			// Creates an element with an empty namespace and the given text, appends it as the
			// last child of node, and returns it so callers can nest further elements.
			XmlNode nNode = doc.CreateNode(XmlNodeType.Element, strNodeName, "");
			nNode.InnerText = strValue;
			node.AppendChild(nNode);
			return nNode;
		}

		/// <summary>
		/// Like AddElement, but adds a "name" attribute, the same attribute ParseXMLDocument reads
		/// for services.
		/// </summary>
		public static XmlNode AddNamedElement(XmlDocument doc, XmlNode node, string strNodeName, string strName, string strValue)
		{
			XmlNode nNode = doc.CreateNode(XmlNodeType.Element, strNodeName, "");
			XmlAttribute nName = doc.CreateAttribute("name");
			nName.InnerText = strName;
			nNode.Attributes.Append(nName);
			nNode.InnerText = strValue;
			node.AppendChild(nNode);
			return nNode;
		}

		/// <summary>
		/// Reads the leading digits as N and the first non-digit as letter L, then returns (N-1)*26
		/// + (L-'A') + 1. Example: "12C" gives (12-1)*26 + (67-65) + 1 = 289. Strings shorter than
		/// two characters return -1. An all-digit string leaves strExchange empty, so indexing it
		/// throws. A leading non-digit leaves strSelection empty, so Convert.ToInt32 throws
		/// FormatException.
		/// </summary>
		public static int galsatoSelectorToPermID(string strSelector)
		{
			if (strSelector.Length < 2)
				return -1;
				
			string strSelection="";
			string strExchange="";
			bool fSelection = true;

			for(int i = 0; i < strSelector.Length; i++)
			{
				if (fSelection)
				{
					if (Char.IsNumber(strSelector[i]))
					{
						strSelection = strSelection + strSelector[i].ToString();
					}
					else
						fSelection = false;
				}
				// The first non-digit is taken and the loop stops, so "12CD" maps the same as
				// "12C".
				if (!fSelection)
				{
					strExchange = strExchange + strSelector[i].ToString();
					break;
				}			
			}

			int iPermID = (Convert.ToInt32(strSelection)-1) * 26;
			// 65 is the code of 'A', so 'A' to 'Z' add 0 to 25; any other character is used by its
			// code unchanged.
			iPermID = iPermID + (int)strExchange[0] - 65;
			iPermID = iPermID + 1;

			return iPermID;
		}
	}
	#endregion

	#region galsatoPermissionUserInfo
	public class galsatoPermissionUserInfo
	{
		public galsatoPermissionUserInfo()
		{}
	}
	#endregion

	public class galsatoTerminalPermissions
	{
		private string m_strPermissionedEntity;

		/// <summary>
		/// Starts as an empty-constructed document. SetXml sets it to null so that it is rebuilt
		/// from m_strXmlDocument.
		/// </summary>
		private galsatoPermissionDocument m_galsatoPermissionsDocument = new galsatoPermissionDocument();

		private string m_strXmlDocument = null;
		private bool m_fInitialised = true;
		private int m_nMaxRequestedInstruments = 10;
		private int m_nMaxConcurrentLogins = 1;
		private enumUserType m_UserType = enumUserType.Standard;
		private static ILog log = LoggerFactory.GetLogger("galsatoTerminalPermissions");

		public galsatoTerminalPermissions()
		{
		}

		/// <summary>
		/// Returns false when the document's Status is "INACTIVE" in any case. In that case the
		/// cached limits and stored XML stay as they were, but the inactive document stays in the
		/// field and later checks use it. Otherwise it copies the limits, user type and entity,
		/// stores the XML and rebuilds the document.
		/// </summary>
		public bool SetXml(string strXML)
		{
			//Build new permission document.
			m_galsatoPermissionsDocument = new galsatoPermissionDocument(strXML);
			if (m_galsatoPermissionsDocument.Status.ToUpper() == "INACTIVE")
			{
				log.Warn("Inactive user found with Terminal  " + m_galsatoPermissionsDocument.TerminalName);
				return false;
			}
			//get odd values...
			m_nMaxRequestedInstruments = m_galsatoPermissionsDocument.MaxRequests;
			m_nMaxConcurrentLogins = m_galsatoPermissionsDocument.MaxLogins;
			m_UserType = m_galsatoPermissionsDocument.UserType;
			m_strPermissionedEntity = m_galsatoPermissionsDocument.PermissionedEntity;

			// ParseXmlDoc rebuilds the document from the stored string, so each successful SetXml
			// constructs it twice from the same text.
			m_galsatoPermissionsDocument = null;
			
			m_strXmlDocument = strXML;
			ParseXmlDoc();

			// A MaxRequests of 0 from the document is replaced by CalcMaxRequests. The null test
			// covers a null strXML, where ParseXmlDoc leaves the field null.
			if ((m_nMaxRequestedInstruments == 0) && (m_galsatoPermissionsDocument != null))
			{
				m_nMaxRequestedInstruments = m_galsatoPermissionsDocument.CalcMaxRequests();
			}
			return true;
		}

		public string GetXmlDoc()
		{
			return m_strXmlDocument; 
		}

		#region Parsing
		/// <summary>
		/// With no stored XML it logs, returns false and leaves the field untouched; otherwise it
		/// replaces the document.
		/// </summary>
		private bool ParseXmlDoc()
		{
			if (m_strXmlDocument == null )
			{
				log.Warn ("ParseXmlDoc(): No valid xml entitlement document supplied.");
				return false;
			}
			m_galsatoPermissionsDocument = new galsatoPermissionDocument (m_strXmlDocument);

			return true;
		}
		#endregion

		#region Public Interface

		/// <summary>
		/// Administrator is read from the document, not from the cached m_UserType, and it grants
		/// before the document's own function check runs.
		/// </summary>
		public enumPermissionState IsFunctionPermissioned(galsatoPermission vp)
		{
			if (m_galsatoPermissionsDocument == null)
				ParseXmlDoc();
			
			if (m_galsatoPermissionsDocument == null)
			{
				log.Error("IsFunctionPermissioned(): No permissioning document available, bailing out.");
				return enumPermissionState.NotKnown;
			}
			else if (m_galsatoPermissionsDocument.UserType == enumUserType.Administrator)
				return enumPermissionState.Permissioned;
			else if (!m_fInitialised)
				return enumPermissionState.NotKnown;

			return m_galsatoPermissionsDocument.IsFunctionPermissioned(vp);
		}

		public MarketServerParameterSet GetFunctionParameterSet(string strSelector, string strParameterSetName)
		{
			return m_galsatoPermissionsDocument.GetFunctionParameterSet(strSelector, strParameterSetName);
		}

		/// <summary>
		/// Recap maps to mode 2, Update to mode 1, and any other response type keeps the default 1.
		/// </summary>
		public enumPermissionState GetHighestDataQuality(string strService, galsatoPermission perm,
			enumDataResponseType drt, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
		{
			ushort usMode=1;
			switch (drt)
			{
				case enumDataResponseType.Recap:
					usMode=2;
					break;
				case enumDataResponseType.Update:
					usMode = 1;
					break;
			}

			return GetHighestDataQuality(strService, perm, usMode, ref pa);
		}

		/// <summary>
		/// A null perm gives NotKnown before any parsing. Administrator or AllPerm grants without
		/// touching pa, so pa keeps whatever the caller passed in.
		/// </summary>
		public enumPermissionState GetHighestDataQuality(string strService, galsatoPermission perm,
			ushort usMode, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
		{
			if (perm==null) return enumPermissionState.NotKnown;

			if (m_galsatoPermissionsDocument == null)
			{
				ParseXmlDoc();
				if (m_galsatoPermissionsDocument == null)
				{
					log.Error("GetHighestDataQuality(): No permissioning document available, bailing out.");
					return enumPermissionState.NotKnown;
				}
			}

			if (m_galsatoPermissionsDocument.UserType == enumUserType.Administrator || perm.AllPerm)
			{
				return enumPermissionState.Permissioned;
			}
			else if (!m_fInitialised)
				return enumPermissionState.NotKnown;
			
            return m_galsatoPermissionsDocument.GetHighestDataQuality(strService, perm, usMode, ref pa);
		}

		/// <summary>
		/// Uses the same response-type to mode mapping as GetHighestDataQuality.
		/// </summary>
		public enumPermissionState IsDataPermissioned(string strServiceName, galsatoPermission perm, enumDataResponseType drt)
		{
			ushort usMode=1;
			switch (drt)
			{
				case enumDataResponseType.Recap:
					usMode=2;
					break;
				case enumDataResponseType.Update:
					usMode = 1;
					break;
			}

			return IsDataPermissioned(strServiceName, perm, usMode);
		}

		/// <summary>
		/// Administrator or AllPerm grants; otherwise the document decides for the named service,
		/// permission and mode.
		/// </summary>
		public enumPermissionState IsDataPermissioned(string strService, galsatoPermission perm, ushort usMode)
		{
			if (m_galsatoPermissionsDocument == null)
				ParseXmlDoc();
			
			if (m_galsatoPermissionsDocument == null)
			{
				log.Error("IsDataPermissioned(): No permissioning document available, bailing out.");		
				return enumPermissionState.NotKnown;
			}
			else if (m_galsatoPermissionsDocument.UserType == enumUserType.Administrator || perm.AllPerm)
			{
				return enumPermissionState.Permissioned;
			}
			else if (!m_fInitialised)
                return enumPermissionState.NotKnown;

			return m_galsatoPermissionsDocument.IsDataServiceSelectorPermissioned(strService, perm, usMode);
		}

        /// <summary>
        /// Has no Administrator short-circuit, so the document alone decides at service level.
        /// </summary>
        public enumPermissionState IsServicePermissioned(string strService)
        {
            if (m_galsatoPermissionsDocument == null)
                ParseXmlDoc();

            if (m_galsatoPermissionsDocument == null)
            {
                log.Error("IsServicePermissioned(): No permissioning document available, bailing out.");
                return enumPermissionState.NotKnown;
            }                

            return m_galsatoPermissionsDocument.IsServicePermissioned(strService);
        }

		/// <summary>
		/// Returns null when no document can be built; otherwise the result comes from the
		/// document's name lookup.
		/// </summary>
		public galsatoPermissionedService LocatePermissionedService(string strService)
		{
			if (m_galsatoPermissionsDocument == null)
				ParseXmlDoc();
			
			if (m_galsatoPermissionsDocument == null)
			{
				log.Error("LocatePermissionedService(): No permissioning document available, bailing out.");		
				return null;
			}                
			return m_galsatoPermissionsDocument.FindServiceByName(strService);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reading the property may rebuild the document, and it returns null when no XML has been
		/// stored.
		/// </summary>
		public galsatoPermissionDocument PermissionsDocument
		{
			get
			{
				if (m_galsatoPermissionsDocument == null)
					ParseXmlDoc();
				return m_galsatoPermissionsDocument;
			}
		}

		/// <summary>
		/// Cached by SetXml. The default values stay in place if SetXml was never called or found
		/// the user inactive.
		/// </summary>
		public string PermissionedEntity
		{
			get{return m_strPermissionedEntity;}
		}

		public int MaxLogins
		{
			get {return m_nMaxConcurrentLogins;}
		}

		public int MaxRequests
		{
			get{return m_nMaxRequestedInstruments;}
		}
		
		/// <summary>
		/// Cached at SetXml, while the permission checks read UserType from the current document
		/// instead.
		/// </summary>
		public enumUserType UserType
		{
			get{return m_UserType;}
		}

		#endregion
	}

	public class galsatoUtilsWrapper
	{
		private static ILog log = LoggerFactory.GetLogger("galsatoUtils");

		#region DLLImports
		/// <summary>
		/// Ansi marshals strings as single-byte characters, and SetLastError keeps the native error
		/// code for Marshal.GetLastWin32Error.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("galsato.MarketServer.Win32.NetGateLib.dll",
						  EntryPoint = "galsatoNetGateLib_Start",
						  CharSet = System.Runtime.InteropServices.CharSet.Ansi,
						  SetLastError = true)]
		static extern private int NetGateLib_Start();

		[System.Runtime.InteropServices.DllImport("galsato.MarketServer.Win32.NetGateLib.dll",
					EntryPoint = "galsatoNetGateLib_SetOption",
					CharSet = System.Runtime.InteropServices.CharSet.Ansi ,
					SetLastError = true)]
		static extern private int NetGateLib_SetOption(string strOption, string strValue);

		[System.Runtime.InteropServices.DllImport("galsato.MarketServer.Win32.NetGateLib.dll",
					EntryPoint = "galsatoNetGateLib_Stop",
					CharSet = System.Runtime.InteropServices.CharSet.Ansi ,
					SetLastError = true)]
		static extern private int NetGateLib_Stop();
		#endregion

		#region External_wrappers
		#region Tunneling
		/// <summary>
		/// True exactly when the native call returns non-zero. A missing DLL or entry point is
		/// logged as Fatal and gives false; other exceptions propagate.
		/// </summary>
		public static bool vwdutil_StartTunneling()
		{
			int i=0;
			try
			{
				i = NetGateLib_Start();
			}
			catch (System.DllNotFoundException dllex)
			{
				log.Fatal("Failed to locate galsato.MarketServer.Util32.NetGate.dll : Start : " + dllex.Message);
			}
			catch (System.EntryPointNotFoundException epex)
			{
				log.Fatal ("Failed to locate function in galsato.MarketServer.Util32.NetGate.dll : Start : " + epex.Message);
			}
			return Convert.ToBoolean (i);
		}

		/// <summary>
		/// Uses the same non-zero-means-true mapping and the same handling for a missing DLL or
		/// entry point as vwdutil_StartTunneling.
		/// </summary>
		public static bool vwdutil_StopTunneling()
		{
			int i=0;
			try
			{
				i = NetGateLib_Stop();
			}
			catch (System.DllNotFoundException)
			{
				log.Fatal ("Failed to locate galsato.MarketServer.Util32.NetGate.dll : vwdutil_StopTunneling");
			}
			catch (System.EntryPointNotFoundException)
			{
				log.Fatal ("Failed to locate function in galsato.MarketServer.Util32.NetGate.dll : vwdutil_StopTunneling");
			}
			return Convert.ToBoolean (i);
		}

		/// <summary>
		/// Passes both strings to the native setter and maps its result the same way as the other
		/// two wrappers.
		/// </summary>
		public static bool vwdutil_SetOption(string strOption, string strValue)
		{
			int i=0;
			try
			{
				i = NetGateLib_SetOption (strOption, strValue);
			}
			catch (System.DllNotFoundException)
			{
				log.Fatal("Failed to locate galsato.MarketServer.Util32.NetGate.dll : SetOption");
			}
			catch (System.EntryPointNotFoundException)
			{
				log.Fatal ("Failed to locate function in galsato.MarketServer.Util32.NetGate.dll : SetOption");
			}
			return Convert.ToBoolean (i);
		}
		#endregion
		#endregion
	}
}
