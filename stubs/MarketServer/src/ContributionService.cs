// Stand-in for the market server (stubs/MarketServer): the contribution service (VWDCONTRIB).
// A user's contributor permissions are the document contributors/<user>.xml of the data folder:
//   <galsatoContributorPermission userid="demo" desc="...">
//     <PermissionRule><symbols><symbol>^MY</symbol></symbols><exchanges><exchange>.*</exchange></exchanges>
//       <formats><format>QUOTE</format></formats><sectypes><sectype>.*</sectype></sectypes></PermissionRule>
//     <ThrottleRule><InitialCredits>1000</InitialCredits><ReplenishCredits>10</ReplenishCredits></ThrottleRule>
//   </galsatoContributorPermission>
// Registering (VWDCONTRIB\REG\<id>) is answered with that document and the throttle, or refused
// without one; a session (VWDCONTRIB\REQ\<user>\<instrument>\<exchange>) is accepted when a rule's
// symbols and exchanges match; the fields contributed on a session are kept and served as the
// price fields of its instrument, to requests made before or after; an instrument that a rule
// permits is served without fields until then; VWDCONTRIB\DEL\... drops them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace MarketServerStandIn
{
    public class ContributionService
    {
        private readonly MarketData m_Data;
        private readonly object m_Lock = new object();
        private readonly Dictionary<string, string> m_SessionInstruments = new Dictionary<string, string>();
        private readonly Dictionary<string, List<KeyValuePair<string, string>>> m_Values = new Dictionary<string, List<KeyValuePair<string, string>>>(StringComparer.OrdinalIgnoreCase);

        public ContributionService(MarketData data)
        {
            m_Data = data;
        }

        private XmlDocument Permissions(string strUser)
        {
            string strPath = Path.Combine(Path.Combine(m_Data.Folder, "contributors"), strUser + ".xml");
            if (!File.Exists(strPath))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.Load(strPath);
            return doc;
        }

        /// <summary>
        /// The user's permissions document and throttle ("init,x,curr,x,min,x,sec,x"), or null
        /// when the user may not contribute.
        /// </summary>
        public string[] Register(string strUser)
        {
            XmlDocument doc = Permissions(strUser);
            if (doc == null)
                return null;
            XmlNode throttle = doc.SelectSingleNode("//galsatoContributorPermission/ThrottleRule");
            int nInit = Credits(throttle, "InitialCredits", 0);
            string strThrottle = "init," + nInit + ",curr," + nInit + ",min," + Credits(throttle, "MinCredits", -nInit) + ",sec," + Credits(throttle, "ReplenishCredits", 0);
            return new[] { doc.DocumentElement.OuterXml, strThrottle };
        }

        private static int Credits(XmlNode throttle, string strName, int nDefault)
        {
            XmlNode node = throttle == null ? null : throttle.SelectSingleNode(strName);
            return node == null ? nDefault : int.Parse(node.InnerText.Trim());
        }

        /// <summary>
        /// VWDCONTRIB\REQ\user\instrument\exchange: accepted (and remembered) when one of the
        /// user's rules permits the instrument and the exchange.
        /// </summary>
        public bool OpenSession(string strRequest)
        {
            string[] parts = strRequest.Split('\\');
            if (parts.Length < 5)
                return false;
            if (!Permits(Permissions(parts[2]), parts[3], parts[4]))
                return false;
            lock (m_Lock) m_SessionInstruments[strRequest] = parts[3];
            return true;
        }

        private static bool Permits(XmlDocument doc, string strInstrument, string strExchange)
        {
            if (doc == null)
                return false;
            foreach (XmlNode rule in doc.SelectNodes("//galsatoContributorPermission/PermissionRule"))
            {
                if (Matches(rule, "symbols/symbol", strInstrument) && Matches(rule, "exchanges/exchange", strExchange))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An instrument that some contributor may contribute to (its exchange the symbol's last
        /// part, OTC of MYQUOTE.OTC).
        /// </summary>
        private bool Contributable(string strSymbol)
        {
            string strFolder = Path.Combine(m_Data.Folder, "contributors");
            if (!Directory.Exists(strFolder))
                return false;
            foreach (string strFile in Directory.GetFiles(strFolder, "*.xml"))
            {
                if (Permits(Permissions(Path.GetFileNameWithoutExtension(strFile)), strSymbol, strSymbol.Substring(strSymbol.LastIndexOf('.') + 1)))
                    return true;
            }
            return false;
        }

        private static bool Matches(XmlNode rule, string strPath, string strValue)
        {
            foreach (XmlNode node in rule.SelectNodes(strPath))
            {
                if (Regex.IsMatch(strValue ?? "", node.InnerText.Trim().ToUpper()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// VWDCONTRIB\DEL\user\instrument\exchange: drops what was contributed to the instrument.
        /// </summary>
        public void Delete(string strRequest)
        {
            string[] parts = strRequest.Split('\\');
            if (parts.Length < 4)
                return;
            lock (m_Lock) m_Values.Remove(parts[3]);
        }

        /// <summary>
        /// Keeps the fields contributed on a session; returns its instrument, or null when the
        /// session is unknown.
        /// </summary>
        public string Contribute(string strSession, List<KeyValuePair<string, string>> fields)
        {
            lock (m_Lock)
            {
                string strInstrument;
                if (!m_SessionInstruments.TryGetValue(strSession, out strInstrument))
                    return null;
                List<KeyValuePair<string, string>> values;
                if (!m_Values.TryGetValue(strInstrument, out values))
                    m_Values[strInstrument] = values = new List<KeyValuePair<string, string>>();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    values.RemoveAll(v => v.Key == f.Key);
                    values.Add(f);
                }
                return strInstrument;
            }
        }

        /// <summary>
        /// An instrument's fields with what was contributed to it in place of the file's values;
        /// an instrument that a contributor may contribute to and that has none of these has no
        /// fields yet (a request of it waits for the contributions); null when it is none of these.
        /// </summary>
        public List<KeyValuePair<string, string>> Merge(string strSymbol, List<KeyValuePair<string, string>> fields)
        {
            lock (m_Lock)
            {
                List<KeyValuePair<string, string>> values;
                if (!m_Values.TryGetValue(strSymbol, out values))
                    return fields ?? (m_SessionInstruments.ContainsValue(strSymbol) || Contributable(strSymbol) ? new List<KeyValuePair<string, string>>() : null);
                List<KeyValuePair<string, string>> merged = fields ?? new List<KeyValuePair<string, string>>();
                merged.RemoveAll(f => values.Exists(v => v.Key == f.Key));
                merged.AddRange(values);
                return merged;
            }
        }
    }
}
