using System;
using System.Collections;
using System.Net.Sockets;
using System.Xml;

using GALSATO.MarketServer.Core;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// ExternalParameterSet : Component that holds the external settings made available by a server
	/// </summary>
	public class ExternalParameterSet
	{
    private ILog log = LoggerFactory.GetLogger("ExtParamSet");

		// Maintain a hashtable
		private Hashtable	m_ExternalParameterSet = new Hashtable();
		private MarketServerConfig		m_MyConfig = null;
    private MarketServerProxyConfig m_MyProxyConfig = null;
		private MarketServerCredentials m_MyCredentials = null;

		/// <summary>
		/// default c'tor
		/// </summary>
		public ExternalParameterSet()
		{
		}

		/// <summary>
		/// overloaded Initialise function
		/// </summary>
		/// <param name="msCredentials"></param>
		/// <param name="msConfig"></param>
		/// <returns></returns>
		public bool Initialise(MarketServerCredentials msCredentials, MarketServerConfig msConfig)
		{
      log.Debug("Initialising External Parameter Sets...", Component.Core);

      m_MyCredentials = msCredentials;
			m_MyConfig = msConfig;

			// The proxy config must be set before loading, as the loads below may need it.
			SetProxyConfig(msConfig.DefaultProxyConfig);

			// Clearing first makes Initialise replace every earlier set, whereas Reload merges new
			// values over the existing ones.
			Reset();
			LoadExternalParameterSets();
			return true;
		}

		/// <summary>
		/// Reload : Reload the External Parameter Sets
		/// </summary>
		/// <returns></returns>
		public bool Reload()
		{			
			// Reload is only possible after Initialise has stored both config and credentials.
			if (m_MyConfig==null) {
				return false;
			}
		
			if (m_MyCredentials == null) {
				return false;
			}

      log.Info("Reload External Parameter Sets...");

			LoadExternalParameterSets();
			return true;
		}

		/// <summary>
		/// Resets the Internal Parameter Set
		/// </summary>
		public void Reset()
		{
			m_ExternalParameterSet.Clear();
		}

		/// <summary>
		/// LoadExternalParameterSets() : Loads each entry in the external parameter table
		/// </summary>
		/// <returns></returns>
		public void LoadExternalParameterSets()
		{
			string strXPath = "";
			XmlNodeList xeENodes = m_MyConfig.LocateList("/MarketServerConfig/ExternalParameterSets/ExternalParameterSet");

			foreach (XmlElement xeENode in xeENodes)
			{
				XmlNode xnENodeP	= xeENode.GetAttributeNode("path");
				XmlNode xnENodeU	= xeENode.GetAttributeNode("url");
				XmlNode xnENodeN	= xeENode.GetAttributeNode("name");
				XmlNode xnENodeX	= xeENode.GetAttributeNode("xpath");
				XmlNode xnENodeR  = xeENode.GetAttributeNode("urlref");

        // A missing name stops processing of all remaining entries, not just this one, unlike the
        // url checks below which skip one entry.
        if (xnENodeN == null)
				{
          log.Warn("Error loading External Parameter Set : invalid configuration specified");
					return;
				}

				if (xnENodeX != null)
					strXPath = xnENodeX.InnerText;
				else
					strXPath = "";

        log.Info("Processing External Parameter Set :" + xnENodeN.InnerText);

        URLPair up = new URLPair();

				if (xnENodeR!=null)
				{
          // A urlref takes precedence over any url attribute on the same entry.
          up = MarketServerCore.Config.URLCacheGet(xnENodeR.InnerText, null);

          if (up==null)
					{
            log.Warn("External Parameter Set : error loading set : urlref incorrect  : " + xnENodeR.InnerText);
            continue;
					}
				}
				else
				{
					if (xnENodeU==null)
					{
            log.Warn("External Parameter Set : error loading set : url not specified");
            continue;
          }

					// The default URLPair is filled only with a primary URL; its secondary URL is
					// formatted below as well.
					up.PrimaryURL.URL	 = xnENodeU.InnerText;
				}

				// Must dererefence the quoted credentials
        up.PrimaryURL.URL	= string.Format(up.PrimaryURL.URL, m_MyCredentials.User);
        // Each URL may hold a {0} placeholder that is replaced by the user name; a literal brace
        // in a URL makes string.Format throw, which is not caught here and aborts the whole load.
        up.SecondaryURL.URL	= string.Format(up.SecondaryURL.URL, m_MyCredentials.User);

        // Lets load this external table - syncronously only for the moment
				string strParameterSet = LoadExternalParameterSet(up, false, null, null);

				// Take this external paramater set and try to integrate it
				Hashtable htParameterSetTable = ParseMSExternalParameterSet(strParameterSet, strXPath);

				// A null table means nothing was downloaded; a parse failure instead yields an
				// empty or partial table, which is still merged.
				if (htParameterSetTable != null)
				{
					// Let's add this external paramter set
					AddExternalParameterSet(htParameterSetTable);
        }
      }		
		}
		
		/// <summary>
		/// LoadParameteresFromFile : Loads all Parameters found from an external file
		/// i.e. <ParameterSet name="tpds"> <Parameter name="ServiceID" value="22"/></ParameterSet>
		/// </summary>
		/// <param name="strFilename"></param>
		/// <param name="strXPath"></param>
		/// <returns></returns>
		public Hashtable LoadParameteresFromFile(string strFilename, string strXPath)
		{
    	// On any load or parse error the entries read so far are returned rather than null, so a
    	// caller cannot tell a partial file from a complete one.
    	Hashtable htParameterSetTable = new Hashtable();

			try
			{
				XmlDocument xdoc = new XmlDocument();
				
				xdoc.Load(strFilename);

				XmlNodeList xeNodes = xdoc.SelectNodes("//ParameterSet/Parameter");

				foreach (XmlElement xeNode in xeNodes)
				{
					XmlNode xnNode	= xeNode.GetAttributeNode("name");
					XmlNode xvNode	= xeNode.GetAttributeNode("value");

           // Parameters missing either attribute are skipped with a warning; duplicate names keep
           // the last value.
           if (xnNode == null || xvNode == null)
					{
            log.Warn("External Parameter Set : error loading set : invalid parameter configuration");
            continue;
					}

					string	strName	= xnNode.Value;
					string  strValue = xvNode.Value;

					htParameterSetTable[strName] = strValue;
				}
			}
			catch (Exception e)
			{
        log.Error("External Parameter Set : error loading set : " + e.Message, e);
        return htParameterSetTable;
			}
			
			return htParameterSetTable;
		}


		/// <summary>
		/// LoadExternalParameterSet : Loads an external Parameter Set from a URL
		/// </summary>
		/// <param name="urlp"></param>
		/// <param name="fServerAuthenticationRequired"></param>
		/// <param name="strUser"></param>
		/// <param name="strPassword"></param>
		/// <returns></returns>
		public string LoadExternalParameterSet(URLPair urlp, bool fServerAuthenticationRequired, string strUser, string strPassword)
		{
      log.Info("Load External Parameter Set via URLPair : " + urlp.Name);
      return MarketServerCore.GetURL(urlp, fServerAuthenticationRequired, strUser, strPassword);
		}

		/// <summary>
		/// ParseMSExternalParameterSet : Parses an external parameter set with the format
		/// <ParameterSet>
		///		<Parameter name="ServiceID" value="0"/>
		/// </ParameterSet>
		///
		/// </summary>
		/// <returns></returns>
		private Hashtable ParseMSExternalParameterSet(string strTable, string strXPath)
		{
			// First extract the parameter - via optional xpath
      Hashtable htParameterSetTable = new Hashtable();

			if (strTable == null) 
			{
				return null;
			}

			try
			{
				XmlDocument xdoc = new XmlDocument();
				// No external resolver, so DTDs or entities in the downloaded text are not
				// fetched.
				xdoc.XmlResolver = null;
				xdoc.InnerXml = strTable;
				
				// Select out parameter servers	
				if (strXPath.Length == 0)
					strXPath = "//ParameterSet/Parameter";

				XmlNodeList xeNodes = xdoc.SelectNodes(strXPath);

				foreach (XmlElement xeNode in xeNodes)
				{
					XmlNode xnNode	= xeNode.GetAttributeNode("name");
					XmlNode xvNode	= xeNode.GetAttributeNode("value");

          if (xnNode == null || xvNode == null)
          {
            log.Warn("External Parameter Set : error loading table : invalid parameter configuration");
            continue;
          }

					string	strName	= xnNode.Value;
					string  strValue = xvNode.Value;

					htParameterSetTable[strName] = strValue;
				}
			}
			catch (Exception e)
			{
        log.Error("External Parameter Set : error loading table : " + e.Message, e);
        return htParameterSetTable;
			}
			
			return htParameterSetTable;
		}

		
		/// <summary>
		/// AddExternalParameterSet :Add an external parameter set to the collection
		/// </summary>
		/// <param name="ht"></param>
		/// <returns></returns>
		public bool AddExternalParameterSet(Hashtable ht)
		{
			// Keys are stored upper-cased, so lookups are case-insensitive and a later set
			// overwrites an earlier one; for example, "serviceid" then "ServiceID" leave one entry
			// SERVICEID with the second value.
			foreach (string strParameter in ht.Keys)
			{
        log.Info("ExternalParameterSet Add : Parameter : " + strParameter.ToUpper() + " : value : " + ht[strParameter]);

        if (m_ExternalParameterSet.ContainsKey(strParameter.ToUpper()))
        {
          log.Info("External Parameter Set : overwriting  " + strParameter.ToUpper() + " with value " + m_ExternalParameterSet[strParameter.ToUpper()] + " overwritten by value : " + ht[strParameter]);
          m_ExternalParameterSet.Remove(strParameter.ToUpper());
        }

        m_ExternalParameterSet.Add(strParameter.ToUpper(), ht[strParameter]);
			}

			return true;
		}

    public void SetProxyConfig(MarketServerProxyConfig cfgProxy)
    {
      m_MyProxyConfig = cfgProxy;
    }

		/// <summary>
		/// Lookup : Find the specified parameter and return its value
		/// </summary>
		/// <param name="strParameter"></param>
		/// <returns></returns>
		public string Lookup(string strParameter)
		{
			// Returns null for an unknown parameter; a null name throws.
			return (string)m_ExternalParameterSet[strParameter.ToUpper()];
		}

    public System.Collections.ICollection Keys
    {
      get { return m_ExternalParameterSet.Keys; }
    }

    /// <summary>
    /// Returns the live table, so callers can modify the stored parameters directly.
    /// </summary>
    public Hashtable Values
    {
      get { return m_ExternalParameterSet; }
    }
  }
}
