/*
 * Decides whether a contributor may open a contribution session for a given instrument, exchange
 * and data format. SetContributorPermission loads a galsatoContributorPermission XML element into
 * PermissionRule objects. Each rule holds symbol, exchange, format and sectype lists, which
 * SynchRegEx turns into case-insensitive regexes and mapped format values.
 * ContributorPermissions.IsSessionPermissioned tries the rules in load order and returns the first
 * that accepts the request, or throws a MarketServerException carrying the last rule's failure
 * code. ContributorDataPermission is a separate single-pattern check whose regexes are compiled
 * when its properties are set.
 */
using System;
using System.Net.Sockets;
using System.Xml;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Collections;

namespace GALSATO.MarketServer.Core.Contributions
{
    public class ContributorDataPermission
    {
        private string m_strName;
        private string m_strPermissionedSymbol;
        private string m_strPermissionedExchange;
        private string m_strPermissionedSecType;

        Regex m_regexPermissionedSymbol;
        Regex m_regexPermissionedExchange;
        string[] m_asPermissionedSecType;

        public string Name
        {
            get { return m_strName; }
            set
            {
                m_strName = value;
            }
        }


        public string PermissionedSymbol
        {
            get { return m_strPermissionedSymbol; }
            set
            {
                // The pattern compiles when the property is assigned, so an invalid pattern throws
                // here rather than at match time, and until it is assigned IsSymbolPermissioned
                // has no regex to call.
                m_regexPermissionedSymbol = new Regex(value);
                m_strPermissionedSymbol = value;
            }
        }

        public string PermissionedExchange
        {
            get { return m_strPermissionedExchange; }
            set
            {
                m_regexPermissionedExchange = new Regex(value);
                m_strPermissionedExchange = value;
            }
        }

        public string PermissionedSecType
        {
            get { return m_strPermissionedSecType; }
            set
            {
                m_asPermissionedSecType = value.Split(new char[] {',', ';'});
                m_strPermissionedSecType = value;
            }
        }

        //------------------------------------------------------------------
        // IsSymbolPermissioned
        // Return TRUE if the given symbol is permissioned OK
        public bool IsSymbolPermissioned(string strSymbol)
        {
            // The match is case-sensitive and unanchored: pattern "VOD" accepts "VOD.L" and "XVOD"
            // but not "vod"; a full match needs ^ and $ in the pattern.
            return m_regexPermissionedSymbol.IsMatch(strSymbol);
        }

        //------------------------------------------------------------------
        // IsExchangePermissioned
        // Return TRUE if the given exchange is permissioned OK
        public bool IsExchangePermissioned(string strExchange)
        {

            return m_regexPermissionedExchange.IsMatch(strExchange);
        }
    }


    public class ContributorPermissions
    {
        /// <summary>
        /// These result codes are shared with PermissionRule.IsSessionPermissioned. Only OK is
        /// positive, and a failure code becomes the code of the thrown MarketServerException.
        /// </summary>
        internal const int CONTRIB_PERMISSION_OK = 1;
        internal const int CONTRIB_PERMISSION_INSTRUMENT_FAIL = -160;
        internal const int CONTRIB_PERMISSION_EXCHANGE_FAIL = -170;
        internal const int CONTRIB_PERMISSION_FORMAT_FAIL = -180;

        public String PermissionsDocument;
        public String UserID;
        public String Description;
        public ArrayList PermissionRules = new ArrayList();
        public ThrottleRule  GlobalThrottle = new ThrottleRule();


        public bool SetContributorPermission(XmlNode nodeContribPerm)
        {
            // A missing userid or desc attribute makes this throw; this overload has no catch,
            // while the string overload turns the exception into false.
            String UID = nodeContribPerm.Attributes["userid"].InnerText;
            String dsc = nodeContribPerm.Attributes["desc"].InnerText;

            UserID = UID;
            Description = dsc;
            PermissionsDocument = nodeContribPerm.OuterXml;

            // The path is relative, so only the PermissionRule children of this node are loaded.
            XmlNodeList pr = nodeContribPerm.SelectNodes("PermissionRule");

            // Rules accumulate: a second call appends to PermissionRules without clearing the
            // rules already there.
            foreach (XmlNode nodePermissionRule in pr)
            {
                PermissionRule pr2 = new PermissionRule();
               
                 
                // Entries are kept as written and their regexes match without regard to case.
                AddStringList(nodePermissionRule, pr2.Symbols, "symbols/symbol");
                AddStringList(nodePermissionRule, pr2.Exchanges, "exchanges/exchange");
                AddStringList(nodePermissionRule, pr2.Formats, "formats/format");
                AddStringList(nodePermissionRule, pr2.SecTypes, "sectypes/sectype");

                    // throttles
                XmlNode ThrottleRuleNode = nodePermissionRule.SelectSingleNode("ThrottleRule");
                if (ThrottleRuleNode != null)
                {
                    pr2.Throttle = new ThrottleRule(ThrottleRuleNode);
                }

                // A pattern that fails to compile makes SynchRegEx return false, and the rule is
                // still added. The list being built stops at that pattern and the later lists stay
                // empty, so checks against them reject every request.
                pr2.SynchRegEx();
                PermissionRules.Add(pr2);
            }

            // The leading // searches the whole owner document, not just this node. The
            // ThrottleRule constructor reads children of the node it is given, so a document
            // without this element throws here.
            XmlNode gtr = nodeContribPerm.SelectSingleNode("//galsatoContributorPermission/ThrottleRule");
            GlobalThrottle = new ThrottleRule(gtr);

            return true;
        }


        public bool SetContributorPermission(string strPermDoc)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(strPermDoc);

                // This takes the first galsatoContributorPermission anywhere in the document.
                // Malformed XML, a missing element or any exception from the node overload is
                // swallowed, and the method returns false.
                XmlNode nodeContribPerm = doc.SelectSingleNode("//galsatoContributorPermission");
                return SetContributorPermission(nodeContribPerm);
            }

            catch (Exception e)
            {
            }

            return false;
        }

        private bool AddStringList(XmlNode nodePerm, StringCollection sc, string strXMLPath)
        {
            // The path is relative: "symbols/symbol" collects every symbol under each symbols
            // child of this rule. Entries with empty text are skipped, and the method always
            // returns true.
            XmlNodeList nl = nodePerm.SelectNodes(strXMLPath);

            foreach (XmlNode nodeExchange in nl)
            {
                string s = nodeExchange.InnerText;
                if (!string.IsNullOrEmpty(s))
                {
                    sc.Add(s);
                }
            }
            return true;
        }

        ///
        /// Checks the given session request against the permissions held with this object
        /// Will return the PermissionRule that matches the given request, this Rule is then used to 
        /// setup a Remote publisher.

        public PermissionRule IsSessionPermissioned(string strInstrument, string strExchange, ContributionParameters cp)
        {
            string strCombinedErr = "Not Permissioned";
            string strRes = "Not Permissioned";
            // This stays OK only when there are no rules. In that case the method returns null
            // instead of throwing, so callers must handle a null rule.
            int iNextPermission = CONTRIB_PERMISSION_OK;

            foreach (PermissionRule testRule in this.PermissionRules)
            {
                int res = testRule.IsSessionPermissioned(strInstrument, strExchange, cp, ref strRes);

                if (res == CONTRIB_PERMISSION_OK)
                {
                    return testRule;
                }
                else
                {
                    // Each failure overwrites the previous one, so the exception reports only the
                    // last rule tried. If rule 1 fails on exchange (-170) and rule 2 on format
                    // (-180), the throw carries -180 and the format message.
                    strCombinedErr = strRes;
                    iNextPermission = res;
                }
            }

            if (iNextPermission != CONTRIB_PERMISSION_OK)
            {
                throw new MarketServerException(strCombinedErr, iNextPermission);
            }

            return null;
        }
    }


    public class PermissionRule
    {
        public StringCollection Symbols = new StringCollection();
        public StringCollection Exchanges = new StringCollection();
        public StringCollection Formats = new StringCollection();
        public StringCollection SecTypes = new StringCollection();
        public ThrottleRule Throttle;

        public ArrayList regexSymbols = new ArrayList();
        public ArrayList regexExchanges = new ArrayList();
        public ArrayList dataFormats = new ArrayList();
        public ArrayList regexSecTypes = new ArrayList();

        public bool SynchRegEx()
        {
            try
            {

                SynchRegExList(this.Symbols, ref this.regexSymbols);
                SynchRegExList(this.Exchanges, ref this.regexExchanges);
                SynchDataFormats(this.Formats, ref this.dataFormats);
                SynchRegExList(this.SecTypes, ref this.regexSecTypes);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        private bool SynchRegExList(StringCollection sc, ref ArrayList al)
        {
            // The field is replaced before it is filled, so calling SynchRegEx again after editing
            // the string lists rebuilds each list from scratch rather than appending.
            al = new ArrayList();

            foreach (string s in sc)
            {
                al.Add(new Regex(s, RegexOptions.IgnoreCase));
            }

            return true;
        }

        private bool SynchDataFormats(StringCollection sc, ref ArrayList al)
        {
            al = new ArrayList();

            foreach (string s in sc)
            {
                al.Add(ContributionParameters.MapDataFormat(s.ToUpper()));
            }

            return true;
        }

        /// 
        /// Checks the given strInstrument and strExchange strings against the Permissions held in this
        /// object instance.
        public int IsSessionPermissioned(string strInstrument, string strExchange, ContributionParameters cp, ref string strError)
        {
            bool bSymbolPermissioned = false;
            bool bExchangePermissioned = false;
            bool bFormatPermissioned = false;
            bool bSecTypePermissionedd = false;
            // The error is cleared on entry, so the caller's string holds only this rule's result
            // and stays empty on success.
            strError = "";

            // Checks run in a fixed order: symbol, exchange, format, then sectype for quotes. The
            // first failure returns its code, and an empty list fails its check.
            foreach (Regex er in regexSymbols)
            {
                if (er.IsMatch(strInstrument))
                {
                    bSymbolPermissioned = true;
                    break;
                }
            }

            if (!bSymbolPermissioned)
            {
                strError = "Instrument [" + strInstrument + "] Not Permissioned";
                return ContributorPermissions.CONTRIB_PERMISSION_INSTRUMENT_FAIL;
            }

            // permissioned symbol
            foreach (Regex er in regexExchanges)
            {
                if (er.IsMatch(strExchange))
                {
                    bExchangePermissioned = true;
                    break;
                }
            }

            if (!bExchangePermissioned)
            {
                strError = "Exchange [" + strExchange + "] Not Permissioned";
                return ContributorPermissions.CONTRIB_PERMISSION_EXCHANGE_FAIL;
            }

            // permissioned exchange - now check the data format

            foreach (ContributionSession.ContributionDataFormat df in dataFormats)
            {
                if (cp.DataFormat == df)
                {
                    bFormatPermissioned = true;
                    break;
                }
            }

            if (!bFormatPermissioned)
            {
                strError = "Format [" + cp.DataFormat.ToString() + "] Not Permissioned";
                return ContributorPermissions.CONTRIB_PERMISSION_FORMAT_FAIL;
            }

            // Only the Quote format is checked against sectypes; other formats pass without any
            // sectype entry.
            if (cp.DataFormat == ContributionSession.ContributionDataFormat.ContributionsFormat_Quote)
            {
                foreach (Regex er in regexSecTypes)
                {
                    if (er.IsMatch(cp.SecType.ToString()))
                    {
                        bSecTypePermissionedd = true;
                    }
                }

                if (!bSecTypePermissionedd)
                {
                    strError = "Sectype [" + cp.SecType.ToString() + "] Not Permissioned";
                    // A sectype failure reuses the format failure code, -180, so callers can tell
                    // the two apart only by the message text.
                    return ContributorPermissions.CONTRIB_PERMISSION_FORMAT_FAIL;
                }
            }
    

            return ContributorPermissions.CONTRIB_PERMISSION_OK;
        }
    }
}
