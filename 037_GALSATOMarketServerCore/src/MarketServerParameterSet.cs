using System;
using System.Collections.Specialized;
using System.Xml;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	/// <summary>
	/// Summary description for MarketServerParameterSet.
	/// </summary>
	public class MarketServerParameterSet
	{
		private const string MARKETSERVER_TAG_PARAMETERSET		= "ParameterSet"; 
		private const string MARKETSERVER_TAG_PARAMETER			= "Parameter";
		private const string MARKETSERVER_TAG_NAME				= "name";
		private const string MARKETSERVER_TAG_VALUE				= "value";
		private const string MARKETSERVER_TAG_EXTERNALPARAMETER		= "ExternalParameter";

		private MarketServerConfig m_Config;
		/// <summary>
		/// Keys are stored upper-cased, so every lookup below upper-cases the requested name before
		/// checking.
		/// </summary>
		private System.Collections.Specialized.StringDictionary m_ParameterSet = new StringDictionary() ;

		private ILog log = LoggerFactory.GetLogger("MSParameterSet");

		/// <summary>
		/// Empty set; any Get call returns the caller's default.
		/// </summary>
		public MarketServerParameterSet()
		{
			m_ParameterSet = new StringDictionary() ;
		}

		/// <summary>Constructor taking the tag from within the Configuration to search
		/// for parameter tags within
		/// </summary>
		public MarketServerParameterSet(MarketServerConfig msConfig, XmlElement xmlConfig)
		{
			if (xmlConfig == null)
				return ;
            m_Config = msConfig;
			string PARAMETER_XPATH = MARKETSERVER_TAG_PARAMETERSET+"/"+MARKETSERVER_TAG_PARAMETER;

			XmlNodeList xmlParameters = xmlConfig.SelectNodes(PARAMETER_XPATH);

			foreach(XmlElement xmlParameter in xmlParameters)
			{
				XmlNode n = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_NAME) ;
				XmlNode v = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_VALUE) ;
				XmlNode e = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_EXTERNALPARAMETER);

				// With an ExternalParameter attribute, a value found in the config's external sets
				// replaces the inline value, and a repeated name overwrites the earlier entry.
				// Errors in this branch are swallowed.
				if(n != null && e != null && e.InnerText != "")
				{
					string strParam = n.Value.ToString();
					string strValue = v != null ? v.Value.ToString() : null;

					string strValueExt = null;
					if(m_Config != null)
						strValueExt = m_Config.ExternalParameterSets.Lookup(e.InnerText.ToUpper());

					if(strParam.Length > 0)
					{						
						try
						{
							if (strValueExt != null)
							{
								strValue = strValueExt;
							}
							if (m_ParameterSet.ContainsKey(strParam.ToUpper()))
							{
								log.Info("Parameter " + strParam.ToUpper() + " with value " + m_ParameterSet[strParam.ToUpper()] + " overwritten by value : " + strValue);
								m_ParameterSet.Remove(strParam.ToUpper());
							}
							m_ParameterSet.Add(strParam.ToUpper(), strValue);
						}
						catch(Exception ){}
					}
				}
				else if(n != null & v != null)
				{
					string strParam = n.Value.ToString() ;
					string strValue = v.Value.ToString() ;

					if (strParam.Length > 0)
					{
						m_ParameterSet.Add(strParam.ToUpper(), strValue) ; // to upper
					}
				}
			}
		}

		/// <summary>
		/// Same parsing as the XmlElement overload, but it accepts any XmlNode.
		/// </summary>
		public MarketServerParameterSet(MarketServerConfig msConfig, XmlNode xmlConfig)
		{
			if (xmlConfig == null)
				return ;
            m_Config = msConfig;
			string PARAMETER_XPATH = MARKETSERVER_TAG_PARAMETERSET+"/"+MARKETSERVER_TAG_PARAMETER;

			XmlNodeList xmlParameters = xmlConfig.SelectNodes(PARAMETER_XPATH);

			foreach(XmlElement xmlParameter in xmlParameters)
			{
				XmlNode n = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_NAME) ;
				XmlNode v = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_VALUE) ;
				XmlNode e = xmlParameter.GetAttributeNode(MARKETSERVER_TAG_EXTERNALPARAMETER);

				if(n != null && e != null && e.InnerText != "")
				{
					string strParam = n.Value.ToString();
					string strValue = v != null ? v.Value.ToString() : null;

					string strValueExt = null;
					if(m_Config != null)
						strValueExt = m_Config.ExternalParameterSets.Lookup(e.InnerText.ToUpper());

					if(strParam.Length > 0)
					{						
						try
						{
							if (strValueExt != null)
							{
								strValue = strValueExt;
							}
							if (m_ParameterSet.ContainsKey(strParam.ToUpper()))
							{
							    log.Info("Parameter " + strParam.ToUpper() + " with value " + m_ParameterSet[strParam.ToUpper()] + " overwritten by value : " + strValue);
								m_ParameterSet.Remove(strParam.ToUpper());
							}
							m_ParameterSet.Add(strParam.ToUpper(), strValue);
						}
						catch(Exception ){}
					}
				}
				else if(n != null & v != null)
				{
					string strParam = n.Value.ToString() ;
					string strValue = v.Value.ToString() ;

					if (strParam.Length > 0)
					{
						m_ParameterSet.Add(strParam.ToUpper(), strValue) ; // to upper
					}
				}
			}
		}


		/// <summary>Allows you to set a parameter by name by value.  Used by Merge function
		/// but available to you as the app user if you need to set paramters directly
		/// on a MarketServerParameterSet object.
		/// </summary>
		public bool SetParameter(string strParameter, string strValue)
		{
			// Upper-cased so the key matches those stored from XML.
			strParameter = strParameter.ToUpper() ;
			// Because it is a key-value pairing and keys are 
			// chosen by the application developer, there 
			// exists the possibility of a collision, 
			// so this function not only returns false in case of exception,
			// but it also will overwrite an existing parameter in the 
			// dictionary
			try
			{
				// this allows overwriting values that may have been
				// initialized from file.
				m_ParameterSet[strParameter] = strValue ;
            }
			catch(Exception )
			{
				return false ;
			}
			return true ;
		}

		/// <summary>Get a parameter from the ParameterSet structure. Returns a default
		/// value on error. Normally it's going to be -1 or 0, but it could be anything.
		/// </summary>
		public int GetParameterAsInt(string strParameter, int nDefault)
		{
			strParameter = strParameter.ToUpper() ;
			if (this.m_ParameterSet.ContainsKey(strParameter))
			{
				string s = this.m_ParameterSet[strParameter] ;
				try
				{
					// Missing keys and values that do not convert both fall back to nDefault.
					int nRet = Convert.ToInt32(s);
					return nRet ;
				}
                catch(Exception)
				{
					return nDefault ;
				}
			}
			else
				return nDefault;
		}

		/// <summary>Get a parameter from the ParameterSet structure. Returns a default
		/// value on error. Normally it's going to be -1 or 0, but it could be anything.
		/// </summary>
		public string GetParameterAsStr(string strParameter, string strDefault)
		{
			strParameter = strParameter.ToUpper() ;
			if (this.m_ParameterSet.ContainsKey(strParameter))
			{
				return this.m_ParameterSet[strParameter] ;
			}
			else
				return strDefault;
		}

		/// <summary>Get a parameter from the ParameterSet structure. Returns a default
		/// value on error. Normally it's going to be -1 or 0, but it could be anything.
		/// </summary>
		public bool GetParameterAsBool(string strParameter, bool fDefault)
		{
			strParameter = strParameter.ToUpper() ;
			if (this.m_ParameterSet.ContainsKey(strParameter))
			{
				string s = this.m_ParameterSet[strParameter] ;
				try
				{
					// Convert.ToBoolean accepts only "True" or "False" in any case; "1" or "yes"
					// returns fDefault.
					bool fret = Convert.ToBoolean(s);
					return fret ;
				}
				catch(Exception )
				{
					return fDefault ;
				}
			}
			else
				return fDefault;
		}
	}
}
