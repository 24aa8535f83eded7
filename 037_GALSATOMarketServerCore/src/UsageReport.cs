/*
 * Collects one user's usage events in four keyed dictionaries for selectors, symbols, pages and
 * statistics, and writes them out as XML or rebuilds them from that XML. Events enter through
 * AddEvent or Merge, which route each event by type to a Process method. That method keeps the
 * first event per key, except for statistics, where the latest value replaces the old one.
 * m_usEventCount follows the number of stored entries. DumpPartialXML drains a capped number of
 * entries and issues a new report ID; DumpAsXML leaves the contents in place and can skip events
 * marked by SetCommittedStatus. MidnightReset empties every list and restarts the interval.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Globalization;

namespace GALSATO.MarketServer.Core
{
    public class UsageReport
    {
        /// <summary>
        /// Day.month.year with a 24-hour time. Dates are written with this pattern and parsed back
        /// with it under the invariant culture, so a dumped report can be reloaded by the XML
        /// constructor.
        /// </summary>
        private const string USAGE_REPORT_DATE_FORMAT = @"dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// SUBSCRIBER is an alias that shares the numeric value of UsageReport_UserRequest, not a
        /// separate report type.
        /// </summary>
        public enum enumUsageReportType
        {
            UsageReport_NotDefined,
            UsageReport_UserRequest,
            UsageReport_Statistic,
        	SUBSCRIBER = UsageReport_UserRequest
        }

        /// <summary>
        /// COMMITTED is an alias with the same value as finalized. InternDumpAsXML writes the
        /// status with ToString, and the XML constructor recognises only the texts partial,
        /// partial_finalized and finalized.
        /// </summary>
        public enum enumUsageReportStatus
        {
            partial,
            partial_finalized,
            finalized,
        	COMMITTED = finalized
        }


        /// <summary>
        /// The interval start is set at construction, from XML, or by MidnightReset. Each dump
        /// overwrites the interval end with the current time.
        /// </summary>
        private DateTime m_startDate;
        private DateTime m_endDate;

        /// <summary>
        /// A new GUID is assigned at construction and after every DumpPartialXML. When the report
        /// is loaded from XML, the ID is read from the reportid attribute.
        /// </summary>
        private string m_strReportID;
        private string m_userID = string.Empty;
        private string m_guid = string.Empty;
        private string m_source = string.Empty;
        private string m_userType = string.Empty;

        private UsageReport.enumUsageReportType m_reportType = enumUsageReportType.UsageReport_NotDefined;
        private enumUsageReportStatus m_Status = enumUsageReportStatus.partial;

        /// <summary>
        /// Key formats: selectors use "Selector:Quality" (selector 9 with quality 1 gives "9:1"),
        /// symbols use "Symbol:Quality", pages use the symbol alone, and statistics use the
        /// statistic name.
        /// </summary>
        private Dictionary<string, UsageEvent> m_dictPages = new Dictionary<string, UsageEvent>();
        private Dictionary<string, UsageEvent> m_dictSymbols = new Dictionary<string, UsageEvent>();
        private Dictionary<string, UsageEvent> m_dictSelectors = new Dictionary<string, UsageEvent>();
        private Dictionary<string, UsageEvent> m_dictStatistics = new Dictionary<string, UsageEvent>();

        private ArrayList m_alSessions = new ArrayList();

        /// <summary>
        /// Number of stored entries across the four dictionaries. It rises when a key is first
        /// added, falls for each entry DumpPartialXML removes, and is set to zero by MidnightReset.
        /// NonCommittedCount uses zero here as a shortcut to return zero.
        /// </summary>
        private uint m_usEventCount = 0;


        /// <summary>
        /// Starts a live report. The status is partial, the start is now, and the end keeps its
        /// default until the first dump sets it.
        /// </summary>
        public UsageReport(enumUsageReportType _type, string _userId, string _source, string _guid, string _userType)
        {
            m_strReportID = System.Guid.NewGuid().ToString();
            m_reportType = _type;
            m_userID = _userId;
            m_source = _source;
            m_guid = _guid;
            m_userType = _userType;
            m_startDate = DateTime.Now;

            m_Status = enumUsageReportStatus.partial;
        }

        /// <summary>
        /// Rebuilds a report from the XML that the dump methods produce. ExtractValue turns a
        /// missing node or attribute into "", so the switches below fall back to NotDefined and
        /// partial. LoadXml throws on malformed input, and that exception leaves this constructor.
        /// </summary>
        public UsageReport(string _xmlUsageReport)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_xmlUsageReport);

            string strReportType = ExtractValue(doc, "/UsageReport", "reporttype");
            m_strReportID = ExtractValue(doc, "/UsageReport", "reportid");

            m_source = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='Source']", "value");
            m_userID = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='UserID']", "value");
            m_guid = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='GUID']", "value");
            m_userType = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='UserType']", "value");

            string strReportStart = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='ReportIntervalStart']", "value");
            string strReportEnd = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='ReportIntervalEnd']", "value");

            string strStatus = ExtractValue(doc, "/UsageReport/ReportMeta/Meta[@name='Status']", "value");


            // These strings are the ones the dump methods write for the two known report types.
            // Any other text, including "Unknown", maps back to NotDefined.
            switch (strReportType)
            {
                case "UserRequest":
                    m_reportType = enumUsageReportType.UsageReport_UserRequest;
                    break;
                case "UserStatistic":
                    m_reportType = enumUsageReportType.UsageReport_Statistic;
                    break;
                default:
                    m_reportType = enumUsageReportType.UsageReport_NotDefined;
                    break;
            }

            switch (strStatus)
            {
                case "partial":
                    m_Status = enumUsageReportStatus.partial;
                    break;
                case "partial_finalized":
                    m_Status = enumUsageReportStatus.partial_finalized;
                    break;
                case "finalized":
                    m_Status = enumUsageReportStatus.finalized;
                    break;
                default:
                    m_Status = enumUsageReportStatus.partial;
                    break;
            }


            // A missing or malformed date is ignored. If the start fails to parse, neither date is
            // set; if only the end fails, the start keeps its parsed value and the end stays at
            // the default DateTime.
            try
            {
                IFormatProvider fmtProvider = CultureInfo.InvariantCulture;

                m_startDate = DateTime.ParseExact(strReportStart, USAGE_REPORT_DATE_FORMAT, fmtProvider);
                m_endDate = DateTime.ParseExact(strReportEnd, USAGE_REPORT_DATE_FORMAT, fmtProvider);

            }
            catch (Exception)
            {
            }


            XmlNodeList nodes;

            nodes = doc.SelectNodes("/UsageReport/ReportElement[@type='SelectorList']/SelectorList/Selector");

            // Each Selector node needs both a value and a quality attribute. If one is missing,
            // the indexer returns null and reading InnerText throws out of the constructor.
            // Because the indexer assignment overwrites, a later node with the same key replaces
            // an earlier one.
            foreach (XmlNode node in nodes)
            {
                UsageEvent er = new UsageEvent();

                string strSelector = node.Attributes["value"].InnerText;
                string strQuality = node.Attributes["quality"].InnerText;
                string key = strSelector + ":" + strQuality;

                er.CreateSelectorUsageEvent(strSelector, strQuality);

                m_dictSelectors[key] = er;
                m_usEventCount++;
            }

            // Symbol nodes also carry a selector attribute, but only the symbol and the quality
            // form the key, so two selectors for the same symbol and quality collapse into one
            // entry.
            nodes = doc.SelectNodes("/UsageReport/ReportElement[@type='SymbolList']/SymbolList/Symbol");

            foreach (XmlNode node in nodes)
            {
                UsageEvent er = new UsageEvent();

                string strSymbol = node.Attributes["value"].InnerText;
                string strSelector = node.Attributes["selector"].InnerText;
                string strQuality = node.Attributes["quality"].InnerText;

                string key = strSymbol + ":" + strQuality;

                er.CreateSymbolUsageEvent(strSymbol, strSelector, strQuality);

                m_dictSymbols[key] = er;
                m_usEventCount++;
            }

            // Page entries reuse the Symbol element name inside PageList. They are keyed by symbol
            // alone, so a later page with the same symbol replaces the earlier one whatever its
            // selector.
            nodes = doc.SelectNodes("/UsageReport/ReportElement[@type='PageList']/PageList/Symbol");

            foreach (XmlNode node in nodes)
            {
                UsageEvent er = new UsageEvent();

                string strSymbol = node.Attributes["value"].InnerText;
                string strSelector = node.Attributes["selector"].InnerText;

                string key = strSymbol;

                er.CreatePageUsageEvent(strSymbol, strSelector);

                m_dictPages[key] = er;
                m_usEventCount++;
            }

            // Statistics are keyed by name, so a repeated name keeps the last value in document
            // order.
            nodes = doc.SelectNodes("/UsageReport/ReportElement[@type='Statistics']/Statistics/s");

            foreach (XmlNode node in nodes)
            {
                UsageEvent er = new UsageEvent();

                string strName = node.Attributes["name"].InnerText;
                string strValue = node.Attributes["value"].InnerText;

                er.CreateStatisticUserEvent(strName, strValue);

                m_dictStatistics[strName] = er;
                m_usEventCount++;
            }


        }

        /// <summary>
        /// Reads an attribute of the first node that matches the XPath. It returns "" instead of
        /// null when either the node or the attribute is absent.
        /// </summary>
        private String ExtractValue(XmlDocument _xmlDoc, String _path, String _attr)
        {
            XmlNode node = _xmlDoc.SelectSingleNode(_path);

            if (node == null)
                return "";


            XmlAttribute attr = node.Attributes[_attr];

            if (attr == null)
                return "";


            return attr.InnerText;
        }

        /// <summary>
        /// SecurityElement.Escape turns &lt;, &gt;, &amp;, double quotes and apostrophes into
        /// entities, so any value can sit inside the double-quoted attributes these methods build
        /// by concatenation.
        /// </summary>
        private static string XmlEscape(string _value)
        {
            return System.Security.SecurityElement.Escape(_value);
        }


        /// <summary>
        /// Sets the same flag on every stored event in all four dictionaries. DumpAsXML(true) and
        /// NonCommittedCount then treat the events accordingly. Events added later keep whatever
        /// flag they already carry. The method returns true in every case.
        /// </summary>
        public bool SetCommittedStatus(bool _committed)
        {
            foreach (UsageEvent ev in m_dictSymbols.Values)
            {
                ev.Commited = _committed;
            }

            foreach (UsageEvent ev in m_dictPages.Values)
            {
                ev.Commited = _committed;
            }

            foreach (UsageEvent ev in m_dictSelectors.Values)
            {
                ev.Commited = _committed;
            }

            foreach (UsageEvent ev in m_dictStatistics.Values)
            {
                ev.Commited = _committed;
            }


            return true;
        }

        /// <summary>
        /// Passes each event of the other report through AddEvent. For selectors, symbols and
        /// pages, an entry already present here wins; for statistics, the incoming value replaces
        /// the local one. The other report is only read, and the method returns true in every case.
        /// </summary>
        public bool Merge(UsageReport _ur)
        {
            foreach (UsageEvent ev in _ur.m_dictSymbols.Values)
            {
                AddEvent(ev);
            }

            foreach (UsageEvent ev in _ur.m_dictPages.Values)
            {
                AddEvent(ev);
            }

            foreach (UsageEvent ev in _ur.m_dictSelectors.Values)
            {
                AddEvent(ev);
            }

            foreach (UsageEvent ev in _ur.m_dictStatistics.Values)
            {
                AddEvent(ev);
            }

            return true;
        }


        /// <summary>
        /// Returns false only for an event type it does not handle. The Process methods' own return
        /// values, which are always false, are ignored here.
        /// </summary>
        public bool AddEvent(UsageEvent _ev)
        {
            switch (_ev.UsageType)
            {
                case UsageEvent.enumUsageEventType.UsageType_Selector:
                    ProcessSelectorUsageEvent(_ev);
                    break;
                case UsageEvent.enumUsageEventType.UsageType_Symbol:
                    ProcessSymbolUsageEvent(_ev);
                    break;
                case UsageEvent.enumUsageEventType.UsageType_Page:
                    ProcessPageUsageEvent(_ev);
                    break;
                case UsageEvent.enumUsageEventType.UsageType_Statistic:
                    ProcessStatisticUsageEvent(_ev);
                    break;
                default:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Both dates are set from TimeServer.TimeNow rather than DateTime.Now. The dictionaries
        /// are replaced by new instances, so references taken earlier through Symbols, Pages,
        /// Selectors or Statistics keep the old contents. The report ID and status are left
        /// unchanged.
        /// </summary>
        public bool MidnightReset()
        {
            m_startDate = TimeServer.TimeNow;
            m_endDate = m_startDate;

            m_usEventCount = 0;
            m_dictPages = new Dictionary<string, UsageEvent>();
            m_dictSelectors = new Dictionary<string, UsageEvent>();
            m_dictStatistics = new Dictionary<string, UsageEvent>();
            m_dictSymbols = new Dictionary<string, UsageEvent>();

            return true;
        }

        /// <summary>
        /// Only the first event per key is stored; later ones are dropped and do not change the
        /// count. The method locks the dictionary instance itself, which the dump methods lock as
        /// well.
        /// </summary>
        public bool ProcessSelectorUsageEvent(UsageEvent _ev)
        {


            string key = _ev.Selector + ":" + _ev.Quality;

            lock (m_dictSelectors)
            {
                if (!m_dictSelectors.ContainsKey(key))
                {
                    m_dictSelectors[key] = _ev;
                    m_usEventCount++;
                }
            }

            return false;
        }

        /// <summary>
        /// Same first-wins rule as selectors, keyed by symbol and quality, for example "ABC:2".
        /// </summary>
        public bool ProcessSymbolUsageEvent(UsageEvent _ev)
        {
            string key = _ev.Symbol + ":" + _ev.Quality;

            lock (m_dictSymbols)
            {
                if (!m_dictSymbols.ContainsKey(key))
                {
                    m_dictSymbols[key] = _ev;
                    m_usEventCount++;
                }
            }
            return false;
        }

        /// <summary>
        /// Keyed by symbol alone, so the first page event for a symbol blocks later ones with other
        /// selectors.
        /// </summary>
        public bool ProcessPageUsageEvent(UsageEvent _ev)
        {
            string key = _ev.Symbol;

            lock (m_dictPages)
            {
                if (!m_dictPages.ContainsKey(key))
                {
                    m_dictPages[key] = _ev;
                    m_usEventCount++;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike the other lists, the latest value always replaces the stored one. The count rises
        /// only when a name is new: setting "x" to 1 and then to 2 leaves one entry with value 2
        /// and adds one to the count.
        /// </summary>
        public bool ProcessStatisticUsageEvent(UsageEvent _ev)
        {
            lock (m_dictStatistics)
            {
                if (!m_dictStatistics.ContainsKey(_ev.Name))
                {
                    m_usEventCount++;
                }

                m_dictStatistics[_ev.Name] = _ev;
            }
            return false;
        }

        /// <summary>
        /// Writes at most _nMax entries in all, taking them in this order: selectors, symbols,
        /// pages, statistics. Each written entry is removed, so repeated calls walk through the
        /// whole backlog. For example, with _nMax 3, two selectors and five symbols, one call
        /// writes both selectors and one symbol and leaves four symbols. The status is always
        /// written as partial_finalized, and the report gets a new ID after each call.
        /// </summary>
        public string DumpPartialXML(uint _nMax)
        {
            StringBuilder sb = new StringBuilder(128000);
            int nDumped = 0;

            string strReportType;

            switch (m_reportType)
            {
                case enumUsageReportType.UsageReport_UserRequest:
                    strReportType = "UserRequest";
                    break;
                case enumUsageReportType.UsageReport_Statistic:
                    strReportType = "UserStatistic";
                    break;
                default:
                    strReportType = "Unknown";
                    break;
            }


            // The interval end moves to now, but the start does not change, so each chunk's
            // interval runs from the same start to the time of its dump.
            m_endDate = DateTime.Now;

            string strStart = m_startDate.ToString(USAGE_REPORT_DATE_FORMAT);
            string strEnd = m_endDate.ToString(USAGE_REPORT_DATE_FORMAT);


            sb.AppendLine("<" + "?xml version=\"1.0\" encoding=\"UTF-8\"?" + ">");
            // This is the ID in effect before this call. It is replaced only after the XML has
            // been built, further down.
            sb.AppendLine("<UsageReport reporttype=\"" + strReportType + "\" reportid=\"" + ReportID + "\">");
            sb.AppendLine("<ReportMeta>");
            sb.AppendLine("<Meta name=\"Source\" value=\"" + XmlEscape(m_source) + "\"/>");
            sb.AppendLine("<Meta name=\"UserID\" value=\"" + XmlEscape(m_userID) + "\"/>");
            sb.AppendLine("<Meta name=\"Status\" value=\"partial_finalized\"/>");
            sb.AppendLine("<Meta name=\"GUID\" value=\"" + XmlEscape(m_guid) + "\"/>");
            sb.AppendLine("<Meta name=\"UserType\" value=\"" + XmlEscape(m_userType) + "\"/>");
            sb.AppendLine("<Meta name=\"ReportIntervalStart\" value=\"" + strStart + "\"/>");
            sb.AppendLine("<Meta name=\"ReportIntervalEnd\" value=\"" + strEnd + "\"/>");

            sb.AppendLine("</ReportMeta>");

            if (m_dictSelectors.Count > 0)
            {
                // Written keys are collected and removed only after the loop, because a Dictionary
                // cannot be modified while its keys are being enumerated.
                ArrayList alKeys = new ArrayList();
                
                sb.AppendLine("<ReportElement type=\"SelectorList\">");
                sb.AppendLine("<SelectorList>");

                lock (m_dictSelectors)
                {

                    foreach (string key in m_dictSelectors.Keys)
                    {
                        UsageEvent ev = m_dictSelectors[key];

                        sb.AppendLine("<Selector value=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                        nDumped++;
                        alKeys.Add(key);

                        // Stops as soon as the cap is reached. The later sections are skipped by
                        // their nDumped < _nMax test, so the total across all lists never exceeds
                        // _nMax once the cap is hit here.
                        if (nDumped >= _nMax)
                            break;
                    }

                    foreach (string key in alKeys)
                    {
                        m_dictSelectors.Remove(key);
                        // The count goes down by one for each removed entry, so it stays equal to
                        // the entries still waiting.
                        m_usEventCount--;
                    }
                }

                sb.AppendLine("</SelectorList>");
                sb.AppendLine("</ReportElement>");
            }


            // Like the selector list, this list and the following ones are read and trimmed
            // under their lock.
            if (m_dictSymbols.Count > 0 && nDumped < _nMax)
            {
                ArrayList alKeys = new ArrayList();

                sb.AppendLine("<ReportElement type=\"SymbolList\">");
                sb.AppendLine("<SymbolList>");

                lock (m_dictSymbols)
                {
                foreach (string key in m_dictSymbols.Keys)
                {
                    UsageEvent ev = m_dictSymbols[key];

                    sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                    nDumped++;
                    alKeys.Add(key);

                    if (nDumped >= _nMax)
                        break;
                }

                foreach (string key in alKeys)
                {
                    m_dictSymbols.Remove(key);
                    m_usEventCount--;
                }
                }

                sb.AppendLine("</SymbolList>");
                sb.AppendLine("</ReportElement>");
            }

            // Page entries are written as Symbol elements inside PageList, which matches the path
            // the XML constructor reads.
            if (m_dictPages.Count > 0 && nDumped < _nMax)
            {
                ArrayList alKeys = new ArrayList();

                sb.AppendLine("<ReportElement type=\"PageList\">");
                sb.AppendLine("<PageList>");

                lock (m_dictPages)
                {
                foreach (string key in m_dictPages.Keys)
                {
                    UsageEvent ev = m_dictPages[key];

                    sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" />");
                    nDumped++;
                    alKeys.Add(key);

                    if (nDumped >= _nMax)
                        break;
                }

                foreach (string key in alKeys)
                {
                    m_dictPages.Remove(key);
                    m_usEventCount--;
                }
                }


                sb.AppendLine("</PageList>");
                sb.AppendLine("</ReportElement>");
            }

            if (m_dictStatistics.Count > 0 && nDumped < _nMax)
            {
                ArrayList alKeys = new ArrayList();

                sb.AppendLine("<ReportElement type=\"Statistics\">");
                sb.AppendLine("<Statistics>");

                lock (m_dictStatistics)
                {
                foreach (string key in m_dictStatistics.Keys)
                {
                    UsageEvent ev = m_dictStatistics[key];

                    sb.AppendLine("<s name=\"" + XmlEscape(ev.Name) + "\" value=\"" + XmlEscape(ev.Value) + "\" />");
                    nDumped++;
                    alKeys.Add(key);

                    if (nDumped >= _nMax)
                        break;
                }

                foreach (string key in alKeys)
                {
                    m_dictStatistics.Remove(key);
                    m_usEventCount--;
                }
                }


                sb.AppendLine("</Statistics>");
                sb.AppendLine("</ReportElement>");
            }

            sb.AppendLine("</UsageReport>");
            // The returned XML keeps the old ID. The next chunk, and UniqueKey, use the new one.
            m_strReportID = System.Guid.NewGuid().ToString();

            return sb.ToString();
        }



        /// <summary>
        /// Writes every stored event and removes nothing.
        /// </summary>
        public string DumpAsXML()
        {
            return InternDumpAsXML(false);
        }

        /// <summary>
        /// With true, events whose Commited flag is set are left out of the output.
        /// </summary>
        public string DumpAsXML(bool _nonCommittedOnly)
        {
            return InternDumpAsXML(_nonCommittedOnly);
        }

        /// <summary>
        /// Builds the full report without changing any dictionary, although it does move the
        /// interval end to now. A section header is written whenever its dictionary is non-empty,
        /// so with filtering on, a list whose events are all committed comes out as an empty
        /// element. The status is written from the current m_Status.
        /// </summary>
        private string InternDumpAsXML(bool _nonCommittedOnly)
        {

            StringBuilder sb = new StringBuilder(1024);

            string strReportType;

            switch (m_reportType)
            {
                case enumUsageReportType.UsageReport_UserRequest:
                    strReportType = "UserRequest";
                    break;
                case enumUsageReportType.UsageReport_Statistic:
                    strReportType = "UserStatistic";
                    break;
                default:
                    strReportType = "Unknown";
                    break;
            }


            m_endDate = DateTime.Now;

            string strStart = m_startDate.ToString(USAGE_REPORT_DATE_FORMAT);
            string strEnd = m_endDate.ToString(USAGE_REPORT_DATE_FORMAT);


            sb.AppendLine("<" + "?xml version=\"1.0\" encoding=\"UTF-8\"?" + ">");
            sb.AppendLine("<UsageReport reporttype=\"" + strReportType + "\" reportid=\"" + ReportID + "\">");
            sb.AppendLine("<ReportMeta>");
            sb.AppendLine("<Meta name=\"Source\" value=\"" + XmlEscape(m_source) + "\"/>");
            sb.AppendLine("<Meta name=\"UserID\" value=\"" + XmlEscape(m_userID) + "\"/>");
            sb.AppendLine("<Meta name=\"Status\" value=\"" + m_Status.ToString() + "\"/>");
            sb.AppendLine("<Meta name=\"GUID\" value=\"" + XmlEscape(m_guid) + "\"/>");
            sb.AppendLine("<Meta name=\"UserType\" value=\"" + XmlEscape(m_userType) + "\"/>");
            sb.AppendLine("<Meta name=\"ReportIntervalStart\" value=\"" + strStart + "\"/>");
            sb.AppendLine("<Meta name=\"ReportIntervalEnd\" value=\"" + strEnd + "\"/>");

            sb.AppendLine("</ReportMeta>");

            if (m_dictSelectors.Count > 0)
            {
                sb.AppendLine("<ReportElement type=\"SelectorList\">");
                sb.AppendLine("<SelectorList>");

                lock (m_dictSelectors)
                {

                    foreach (UsageEvent ev in m_dictSelectors.Values)
                    {
                        if (_nonCommittedOnly)
                        {
                            if (!ev.Commited)
                            {
                                sb.AppendLine("<Selector value=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                            }
                        }
                        else
                        {
                            sb.AppendLine("<Selector value=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                        }
                        
                    }
                }

                sb.AppendLine("</SelectorList>");
                sb.AppendLine("</ReportElement>");
            }


            if (m_dictSymbols.Count > 0)
            {
                sb.AppendLine("<ReportElement type=\"SymbolList\">");
                sb.AppendLine("<SymbolList>");

                lock (m_dictSymbols)
                {

                    foreach (UsageEvent ev in m_dictSymbols.Values)
                    {
                        if (_nonCommittedOnly)
                        {
                            if (!ev.Commited)
                            {
                                sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                            }
                        }
                        else
                        {
                            sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" quality=\"" + XmlEscape(ev.Quality) + "\" />");
                        }
                    
                    }
                }

                sb.AppendLine("</SymbolList>");
                sb.AppendLine("</ReportElement>");
            }

            if (m_dictPages.Count > 0)
            {
                sb.AppendLine("<ReportElement type=\"PageList\">");
                sb.AppendLine("<PageList>");

                lock (m_dictPages)
                {
               
                    foreach (UsageEvent ev in m_dictPages.Values)
                    {
                        if (_nonCommittedOnly)
                        {
                            if (!ev.Commited)
                            {
                                sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" />");
                            }
                        }
                        else
                        {
                            sb.AppendLine("<Symbol value=\"" + XmlEscape(ev.Symbol) + "\" selector=\"" + XmlEscape(ev.Selector) + "\" />");
                        }
                    }
                }

                sb.AppendLine("</PageList>");
                sb.AppendLine("</ReportElement>");
            }

            if (m_dictStatistics.Count > 0)
            {
                sb.AppendLine("<ReportElement type=\"Statistics\">");
                sb.AppendLine("<Statistics>");

                lock (m_dictStatistics)
                {
                    foreach (UsageEvent ev in m_dictStatistics.Values)
                    {
                        if (_nonCommittedOnly)
                        {
                            if (!ev.Commited)
                            {
                                sb.AppendLine("<s name=\"" + XmlEscape(ev.Name) + "\" value=\"" + XmlEscape(ev.Value) + "\" />");
                            }
                        }
                        else
                        {
                            sb.AppendLine("<s name=\"" + XmlEscape(ev.Name) + "\" value=\"" + XmlEscape(ev.Value) + "\" />");
                        }
                    }
                }

                sb.AppendLine("</Statistics>");
                sb.AppendLine("</ReportElement>");
            }


            sb.AppendLine("</UsageReport>");


            return sb.ToString();
        }


        /// <summary>
        /// Returns zero at once when the stored-entry count is zero. Otherwise it walks all four
        /// dictionaries and counts the events whose Commited flag is false.
        /// </summary>
        public int NonCommittedCount()
        {
            int nCommittedCount = 0;

            if (m_usEventCount == 0)
                return 0;

            foreach (UsageEvent ev in m_dictSymbols.Values)
            {
                if (!ev.Commited)
                {
                    nCommittedCount++;
                }               
            }

            foreach (UsageEvent ev in m_dictPages.Values)
            {
                if (!ev.Commited)
                {
                    nCommittedCount++;
                }               
            }

            foreach (UsageEvent ev in m_dictSelectors.Values)
            {
                if (!ev.Commited)
                {
                    nCommittedCount++;
                }
            }

            foreach (UsageEvent ev in m_dictStatistics.Values)
            {
                if (!ev.Commited)
                {
                    nCommittedCount++;
                }
            }

            return nCommittedCount;
        }

        public enumUsageReportType ReportType
        {
            get { return m_reportType; }
        }

        public string UserID
        {
            get { return m_userID; }
        }

        public string UserType
        {
            get { return m_userType; }
        }

        public string Source
        {
            get { return m_source; }
        }

        public string GUID
        {
            get { return m_guid; }
        }

        public DateTime StartDate
        {
            get { return m_startDate; }
        }

        public DateTime EndDate
        {
            get { return m_endDate; }
        }

        public string ReportID
        {
            get { return m_strReportID; }
        }


        /// <summary>
        /// Returns the live dictionary instance rather than a copy, so changes made through it show
        /// up in the report, but the reference goes stale after MidnightReset.
        /// </summary>
        public Dictionary<string, UsageEvent> Symbols
        {
            get { return m_dictSymbols; }
        }

        public Dictionary<string, UsageEvent> Pages
        {
            get { return m_dictPages; }
        }

        public Dictionary<string, UsageEvent> Selectors
        {
            get { return m_dictSelectors; }
        }

        public Dictionary<string, UsageEvent> Statistics
        {
            get { return m_dictStatistics; }
        }

        /// <summary>
        /// Changes after every DumpPartialXML because the report ID does. For example, user "u1"
        /// with ID g gives "u1.g".
        /// </summary>
        public string UniqueKey
        {
            get
            {
                return m_userID + "." + ReportID;
            }
        }

        public uint EventCount
        {
            get { return m_usEventCount; }
        }

        public enumUsageReportStatus Status
        {
            get { return m_Status; }
            set { m_Status = value; }
        }

    }
}
