/*
 * Reads named request filter tables from the configuration and keeps them for lookup by name. Each
 * RequestFilter node gives one table: its Filter children become allow patterns and its
 * NegativeFilter children become deny patterns, each made case-insensitive. LoadTables must run
 * before Locate can find anything, and Locate compares names without case.
 */
using System;
using System.Collections;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core
{
	public class FilterTableManager
	{
        private ILog log = LoggerFactory.GetLogger("RequestFilter");
		/// <summary>
		/// Tables are kept in configuration order; names are not checked for uniqueness, so if two
		/// tables share a name Locate returns the first.
		/// </summary>
		private ArrayList				m_FilterTables = new ArrayList();

        #region Construction

        public FilterTableManager() { }

        #endregion

        #region Table Loading

        public void LoadTables(MarketServerConfig msConfig)
        {
            log.Info("Loading RequestFilter Tables...", Logging.Component.None);

            System.Xml.XmlNodeList nlPaths = msConfig.LocateList("/MarketServerConfig/RequestFilters/RequestFilter");
            if (nlPaths == null || nlPaths.Count == 0)
            {
                log.Info("No RequestFilters defined in configuration.", Logging.Component.None);
                return;
            }

            foreach (System.Xml.XmlNode nRequestFilter in nlPaths)
            {
                // A RequestFilter node without a name attribute is skipped and no table is created
                // for it.
                System.Xml.XmlAttribute attr = nRequestFilter.Attributes["name"];
                if (attr == null)
                {
                    continue;
                }

                string strFilterName = attr.InnerText;
                log.Debug("Loading Filter Table '" + strFilterName + "'", Logging.Component.None);

                RequestFilter rf = new RequestFilter(strFilterName);

                // Positive regex's first

                System.Xml.XmlNodeList nlPositiveFilters = nRequestFilter.SelectNodes("Filter");
                // An invalid pattern is logged and rejected inside AddPositiveFilter, but the
                // count logged after this loop is the number of nodes, not the number of patterns
                // accepted.
                foreach (System.Xml.XmlNode npn in nlPositiveFilters)
                {
                    // Patterns are compiled as written but match without case, so an escape such as
                    // "\d" keeps its meaning and a lower-case pattern still matches the upper-cased requests.
                    rf.AddPositiveFilter("(?i)" + npn.InnerText);
                }

                log.Debug("Filter Table : " + strFilterName + " : Positive Filter Count : " + nlPositiveFilters.Count, Logging.Component.None);

                // Negative regexes next.

                nlPositiveFilters = nRequestFilter.SelectNodes("NegativeFilter");
                foreach (System.Xml.XmlNode npn in nlPositiveFilters)
                {
                    rf.AddNegativeFilter("(?i)" + npn.InnerText);
                }

                log.Debug("Filter Table : " + strFilterName + " : Negative Filter Count : " + nlPositiveFilters.Count, Logging.Component.None);

                // A table is kept even if it has no patterns; such a table refuses every request,
                // because CanPublish returns true only on a positive match.
                m_FilterTables.Add(rf);
            }

            // The total counts every RequestFilter node, including any skipped for a missing name.
            log.Info("A total of " + nlPaths.Count + " request filters loaded.", Logging.Component.None);
        }

        #endregion

        /// <summary>
        /// Compares the upper-cased names, so "Quotes" finds a table named "QUOTES"; a null name
        /// throws from ToUpper, and no match returns null.
        /// </summary>
        public RequestFilter Locate(string strName)
        {
            foreach (RequestFilter rf in m_FilterTables)
            {
                if (rf.Name.ToUpper() == strName.ToUpper())
                {
                    return rf;
                }
            }

            return null;
        }
	}
}
