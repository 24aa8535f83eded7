/*
 * Holds a user's permissions loaded from an XML permission document and answers whether data
 * services, their selectors, functions and products are permitted. SynchCacheToXmlDocument reads
 * the document into caches: a table of galsatoPermissionedService objects keyed by upper-cased
 * service name, selector lists for functions and for products, and header values such as limits
 * and user type. The permission checks use only these caches; GetFunctionParameterSet instead
 * queries the stored XmlDocument. SynchXmlDocumentToCache replaces the stored XmlDocument with one
 * built from header values only, and the MaxLogins, MaxRequests and UserType setters call it on
 * every change.
 */
using System;
using System.Collections;
using System.Xml;

namespace GALSATO.MarketServer.Core
{
    public class galsatoPermissionDocument
    {
        private string m_strAuthor = null;
        private string m_strPermissionedEntity = null;
        private string m_strPermissionedEntityType = null;

        private DateTime m_datetimeExpiry;

        private const string strXPathEntity = "//Header/galsatoId";
        private const string strXPathName = "//Header/TerminalName";
        /// <summary>
        /// Attribute values in these paths are matched exactly, case included, since XPath compares
        /// strings literally.
        /// </summary>
        private const string strXPathServices = "//galsatoPermissions/galsatoPermission[@type='Dataservice']";        //permissioned services
        private const string strXPathFunctions = "//galsatoPermissions/galsatoPermission[@type='Function'][@subtype='Funktion']";     //allowed functions
        private const string strXPathProducts = "//galsatoPermissions/galsatoPermission[@type='Produkt'][@subtype='Produkt']";     //allowed products
        /// <summary>
        /// {0} and {1} receive quoted literals from XPathLiteral. Unlike the function path above,
        /// this one matches any Function permission whatever its subtype.
        /// </summary>
        private const string strXPathFunctionParameterSet = "//galsatoPermissions/galsatoPermission[@type='Function']/Selectors/Sel[@id={0}]/ParameterSet[@name={1}]";
        /// <summary>
        /// A relative path, evaluated under each permission element.
        /// </summary>
        private const string strXPathSelectors = "Selectors/Sel";                            //Selector nodes
        private const string strXPathMaxLogins = "//Header/MaxLogins";
        private const string strXPathMaxRequests = "//Header/MaxRequests";
        private const string strXPathUserType = "//Header/UserType";

        private const string strXPathTerminalName = "//Header/TerminalName";

        private const string strXPathStatus = "//Header/Status";

        private string m_strContact = null;

        /// <summary>
        /// Queried only by GetFunctionParameterSet, and replaced in full by
        /// SynchXmlDocumentToCache.
        /// </summary>
        private XmlDocument m_MyXmlDocument;

        /// <summary>
        /// Keys are upper-cased service names, and every lookup upper-cases the query name too, so
        /// lookups ignore case.
        /// </summary>
        private Hashtable m_htPermissionedServices = new Hashtable();
        private galsatoPermissionRule_SelectorList m_FunctionSelectorList = new galsatoPermissionRule_SelectorList();
        private galsatoPermissionRule_SelectorList m_ProductSelectorList = new galsatoPermissionRule_SelectorList();

        /////////////////////////////////////////////////////////
        private ArrayList m_listPermissionRules = new ArrayList();

        /////////////////////////////////////////////////////////
        public galsatoPermissionDocument()
        {
        }
        /////////////////////////////////////////////////////////
        public galsatoPermissionDocument(XmlDocument dom)
        {
            // Keeps the caller's document object. The load result is not checked, so a failed load
            // leaves whatever was cached before the failure.
            m_MyXmlDocument = dom;
            SynchCacheToXmlDocument(null);
        }
        ////////////////////////////////////////////////////////				
        public galsatoPermissionDocument(string strXml)
        {
            m_MyXmlDocument = new XmlDocument();
            // Setting InnerXml parses the text and throws XmlException on malformed XML.
            m_MyXmlDocument.InnerXml = strXml;
            SynchCacheToXmlDocument(null);
        }
        /////////////////////////////////////////////////////////			
        /////////////////////////////////////////////////////////
        private DateTime m_datetimeCreated = DateTime.Now;
        private DateTime m_datetimeLastRevision = DateTime.Now;

        /////////////////////////////////////////////////////////
        private string m_strStatus = "";
        private string m_strSummary = "";

        /////////////////////////////////////////////////////////
        public enumPermissionState GetHighestDataQuality(string strService, galsatoPermission vp, ushort usMode, ref galsatoClientSelectorPermission.PermissionsAttributes pa)
        {
            // This check has no administrator shortcut, so an administrator without the service
            // still gets NotPermissioned.
            galsatoPermissionedService ps = (galsatoPermissionedService)(m_htPermissionedServices[strService.ToUpper()]);
            if (ps == null)
            {
                return (enumPermissionState.NotPermissioned);
            }
            return (ps.GetHighestDataQuality(vp, usMode, ref pa));
        }
        public enumPermissionState IsDataServiceSelectorPermissioned(string strService, galsatoPermission vp, ushort usMode)
        {
            // Administrators pass this check and the function, product and service checks without
            // the caches being consulted.
            if (UserType == enumUserType.Administrator)
            {
                return enumPermissionState.Permissioned;
            }

            galsatoPermissionedService ps = (galsatoPermissionedService)(m_htPermissionedServices[strService.ToUpper()]);
            if (ps == null)
            {
                return (enumPermissionState.NotPermissioned);
            }
            return (ps.IsDataServiceSelectorPermissioned(vp, usMode));
        }
        public enumPermissionState IsFunctionPermissioned(galsatoPermission vp)
        {
            if (UserType == enumUserType.Administrator)
            {
                return enumPermissionState.Permissioned;
            }

            // Functions and products are checked with mode 0.
            return (m_FunctionSelectorList.IsPermissioned(vp, 0));
        }
        public enumPermissionState IsProductPermissioned(galsatoPermission vp)
        {
            if (UserType == enumUserType.Administrator)
            {
                return enumPermissionState.Permissioned;
            }

            return (m_ProductSelectorList.IsPermissioned(vp, 0));
        }
        public enumPermissionState IsServicePermissioned(string strService)
        {
            if (UserType == enumUserType.Administrator)
            {
                return enumPermissionState.Permissioned;
            }

            // A service counts as permitted as soon as it is in the table, whatever selectors it
            // holds.
            if (m_htPermissionedServices[strService.ToUpper()] != null)
            {
                return (enumPermissionState.Permissioned);
            }
            return (enumPermissionState.NotPermissioned);
        }
        /// <summary>
        /// Needs a loaded document; after the parameterless constructor m_MyXmlDocument is null and
        /// this throws. Returns the Sel element that contains the matching ParameterSet, wrapped in
        /// MarketServerParameterSet, or null when nothing matches. Once MaxLogins, MaxRequests or
        /// UserType has been set, the document has been rebuilt without permission nodes, so this
        /// returns null.
        /// </summary>
        public MarketServerParameterSet GetFunctionParameterSet(string strSelector, string strParameterSetName)
        {
            string strNodeName = string.Format(strXPathFunctionParameterSet, XPathLiteral(strSelector), XPathLiteral(strParameterSetName));

            XmlNode node = m_MyXmlDocument.SelectSingleNode(strNodeName);

            if (node != null)
            {
                return new MarketServerParameterSet(null, node.ParentNode);
            }
            return null;
        }
        /// <summary>
        /// Builds an XPath 1.0 string literal. It uses single quotes when the value has none,
        /// double quotes when it has no double quote, and otherwise a concat() that emits each
        /// single quote as a separate double-quoted piece. Example: a'b"c becomes
        /// concat('a',"'",'b"c').
        /// </summary>
        private static string XPathLiteral(string strValue)
        {
            if (strValue == null)
                return "''";
            if (strValue.IndexOf('\'') == -1)
                return "'" + strValue + "'";
            if (strValue.IndexOf('"') == -1)
                return "\"" + strValue + "\"";
            return "concat('" + strValue.Replace("'", "',\"'\",'") + "')";
        }
        public galsatoPermissionedService FindServiceByName(string strService)
        {
            // Returns null for an unknown service and throws if strService is null.
            return (galsatoPermissionedService)(m_htPermissionedServices[strService.ToUpper()]);
        }


        /// <summary>
        /// Filled from Header/TerminalName at load time, and has no setter.
        /// </summary>
        public string TerminalName
        {
            get { return m_strTerminalName; }
        }



        /// <summary>
        /// Each set rebuilds the XML document from the header values and drops the loaded
        /// permission nodes. The cached services, functions and products stay as they are.
        /// </summary>
        public int MaxLogins
        {
            get
            {
                return m_nMaxConcurrentLogins;
            }
            set
            {
                m_nMaxConcurrentLogins = value;
                SynchXmlDocumentToCache();
            }
        }


        /// <summary>
        /// Triggers the same rebuild as MaxLogins.
        /// </summary>
        public int MaxRequests
        {
            get
            {
                return m_nMaxRequestedInstruments;
            }
            set
            {
                m_nMaxRequestedInstruments = value;
                SynchXmlDocumentToCache();
            }
        }




        /// <summary>
        /// Administrator short-circuits most permission checks. Setting the value also rebuilds the
        /// XML document.
        /// </summary>
        public enumUserType UserType
        {
            get
            {
                return m_UserType;
            }
            set
            {
                m_UserType = value;
                SynchXmlDocumentToCache();
            }
        }

        public string Author
        {
            get { return m_strAuthor; }
            set { m_strAuthor = value; }
        }

        public string PermissionedEntity
        {
            get { return m_strPermissionedEntity; }
            set { m_strPermissionedEntity = value; }
        }

        public string PermissionedEntityType
        {
            get { return m_strPermissionedEntityType; }
            set { m_strPermissionedEntityType = value; }
        }

        /// <summary>
        /// Starts at the time of construction and is never read from the XML.
        /// </summary>
        public DateTime CreatedDateTime
        {
            get { return m_datetimeCreated; }
            set { m_datetimeCreated = value; }
        }

        public DateTime ReviseDateTime
        {
            get { return m_datetimeLastRevision; }
            set { m_datetimeLastRevision = value; }
        }

        /// <summary>
        /// Never loaded from XML. It keeps DateTime.MinValue until set, and that value is what gets
        /// written out.
        /// </summary>
        public DateTime ExpiryDateTime
        {
            get { return m_datetimeExpiry; }
            set { m_datetimeExpiry = value; }
        }

        public string Status
        {
            get { return m_strStatus; }
            set { m_strStatus = value; }
        }

        /// <summary>
        /// Loaded from Header/TerminalName, the same element that fills TerminalName.
        /// </summary>
        public string Summary
        {
            get { return m_strSummary; }
            set { m_strSummary = value; }
        }

        public string Contact
        {
            get { return m_strContact; }
            set { m_strContact = value; }
        }

        /////////////////////////////////////////////////////////
        public Hashtable PermissionedServiceTable
        {
            get
            { return m_htPermissionedServices; }
            // A replacement table must key services by upper-cased name, because every lookup
            // upper-cases the query.
            set { m_htPermissionedServices = value; }
        }

        /////////////////////////////////////////////////////////
        public ArrayList PermissionRulesList
        {
            get
            { return m_listPermissionRules; }
            set { m_listPermissionRules = value; }
        }
        /////////////////////////////////////////////////////////
        public XmlDocument AsXmlDocument()
        {
            return m_MyXmlDocument;
        }

        /////////////////////////////////////////////////////////
        private int m_nMaxRequestedInstruments = 0;
        private int m_nMaxConcurrentLogins = 1;
        private enumUserType m_UserType = enumUserType.Standard;
        private string m_strTerminalName = "";


        /////////////////////////////////////////////////////////
        private bool ParseSelector(XmlNode nodeSelector,
            ref string strSelectors,
            ref string strName,
            galsatoClientSelectorPermission.PermissionsAttributes[] pattribs)
        {
            // Reads a data-service Sel element. The id attribute is required (false without it),
            // name is optional, and each mq child fills the pattribs slot indexed by its qlt.
            // Quality and mode carry over from one mq to the next, so a missing attribute reuses
            // the previous child's value. Example: mq qlt=1 mode=1 followed by mq qlt=2 fills slot
            // 1 (quality 1, mode 1) and slot 2 (quality 2, mode 1). A Sel with no mq child fills
            // no slot.
            ushort usQuality = 1;
            ushort usMode = 1;

            XmlNode nodeName = nodeSelector.Attributes["name"];
            XmlNode nodeId = nodeSelector.Attributes["id"];

            // Mode Quality nodes
            XmlNodeList mqNodes = nodeSelector.SelectNodes("mq");


            if (nodeId != null)
            {
                strSelectors = nodeId.InnerText;
            }
            else
            {
                return false;
            }


            if (nodeName != null)
            {
                strName = nodeName.InnerText;
            }


            foreach (XmlNode mqNode in mqNodes)
            {

                if (mqNode != null)
                {
                    XmlNode nodeQlt = mqNode.Attributes["qlt"];
                    if (nodeQlt != null)
                    {
                        // Throws on text that is not a number from 0 to 65535, which ends the
                        // whole load in SynchCacheToXmlDocument.
                        usQuality = System.Convert.ToUInt16(nodeQlt.InnerText);
                    }

                    XmlNode nodeMode = mqNode.Attributes["mode"];
                    if (nodeMode != null)
                    {
                        usMode = System.Convert.ToUInt16(nodeMode.InnerText);
                    }
                }


                // A qlt of 10 or more falls outside the ten-slot array and throws. A repeated qlt
                // overwrites the earlier slot.
                pattribs[(int)usQuality] = new galsatoClientSelectorPermission.PermissionsAttributes();
                pattribs[(int)usQuality].mode = usMode;
                pattribs[(int)usQuality].quality = usQuality;
            }
            return true;
        }


        /// <summary>
        /// Function and product variant: resets the outputs to quality 1, mode 1 and no name, then
        /// reads id, name and only the first mq child. Unlike the data-service variant, a Sel
        /// without mq is still accepted with those defaults.
        /// </summary>
        private bool ParseSelector(XmlNode nodeSelector,
            ref string strSelectors,
            ref string strName,
            ref ushort usQuality,
            ref ushort usMode)
        {
            usQuality = 1;
            usMode = 1;
            strName = null;

            XmlNode nodeName = nodeSelector.Attributes["name"];
            XmlNode nodeId = nodeSelector.Attributes["id"];
            XmlNode nodeMQ = nodeSelector.SelectSingleNode("mq");
            if (nodeId != null)
            {
                strSelectors = nodeId.InnerText;
            }
            else
            {
                return false;
            }
            if (nodeName != null)
            {
                strName = nodeName.InnerText;
            }

            if (nodeMQ != null)
            {
                XmlNode nodeQlt = nodeMQ.Attributes["qlt"];
                if (nodeQlt != null)
                {
                    usQuality = System.Convert.ToUInt16(nodeQlt.InnerText);
                }
                XmlNode nodeMode = nodeMQ.Attributes["mode"];
                if (nodeMode != null)
                {
                    usMode = System.Convert.ToUInt16(nodeMode.InnerText);
                }
            }
            return true;
        }
        /////////////////////////////////////////////////////////
        public bool SynchCacheToXmlDocument(XmlDocument dom)
        {
            // Loads into the caches from the given document, or from the stored one when dom is
            // null. Nothing is cleared first, so a second call adds to the function and product
            // lists and replaces services by name. Any exception stops the load and returns false,
            // keeping what was cached up to that point. The header fields are read last, so a bad
            // selector also leaves them unloaded.
            XmlDocument docToLoadFrom = null;

            if (dom == null)
            {
                docToLoadFrom = m_MyXmlDocument;
            }
            else
            {
                docToLoadFrom = dom;
            }
            if (docToLoadFrom == null)
            {
                return false;
            }

            /////////////////////
            // permissioned services
            try
            {
                // load services
                XmlNodeList nodeServices = docToLoadFrom.SelectNodes(strXPathServices);
                foreach (XmlElement nodeService in nodeServices)
                {
                    galsatoPermissionedService ps = new galsatoPermissionedService();
                    // A Dataservice element without a service attribute makes GetNamedItem return
                    // null, which throws here and ends the load.
                    ps.Name = nodeService.Attributes.GetNamedItem("service").InnerText;
                    // Default limit per service. It is kept when maxRequests is missing or not a
                    // valid integer, because the inner catch swallows the conversion error.
                    ps.MaxRequests = 100;

                    try
                    {
                        XmlNode nodeMaxRequests = nodeService.Attributes.GetNamedItem("maxRequests");
                        if (nodeMaxRequests != null)
                        {
                            ps.MaxRequests = System.Convert.ToInt32(nodeService.Attributes.GetNamedItem("maxRequests").InnerText);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // A later element with the same upper-cased name replaces the earlier service
                    // object.
                    m_htPermissionedServices[ps.Name.ToUpper()] = ps;

                    // load selectors
                    XmlNodeList nodeSelectors = nodeService.SelectNodes(strXPathSelectors);

                    foreach (XmlElement nodeSelector in nodeSelectors)
                    {
                        string strSelector = "";
                        string strName = null;
                        // One slot for each quality value from 0 to 9, filled by ParseSelector
                        // from the mq children.
                        galsatoClientSelectorPermission.PermissionsAttributes[] pattribs = new galsatoClientSelectorPermission.PermissionsAttributes[10];
                        bool bret = ParseSelector(nodeSelector, ref strSelector, ref strName, pattribs);
                        if (bret == true)
                        {
                            // Adds one permission per filled slot, in ascending quality order, all
                            // under the same selector id and name.
                            for (int i = 0; i < 10; i++)
                            {
                                galsatoClientSelectorPermission.PermissionsAttributes cspattrs = pattribs[i];
                                if (cspattrs != null)
                                {
                                    ps.SelectorList.AddPermission(strSelector, strName, cspattrs.quality, cspattrs.mode);
                                }
                            }
                        }
                    }

                }

                    //////////////////
                    //Functions


                    XmlNodeList nodeFunctions = docToLoadFrom.SelectNodes(strXPathFunctions);
                    // Function selectors from every Function element with subtype Funktion are
                    // merged into one list, each with the quality and mode of its first mq child.
                    foreach (XmlElement nodeFunction in nodeFunctions)
                    {
                        XmlNodeList nodeSelectors1 = nodeFunction.SelectNodes(strXPathSelectors);

                        foreach (XmlElement nodeSelector in nodeSelectors1)
                        {
                            string strSelectors = "";
                            string strName = null;
                            ushort usQuality = 1;
                            ushort usMode = 1;
                            bool bret = ParseSelector(nodeSelector, ref strSelectors, ref strName,
                                ref usQuality, ref usMode);
                            if (bret == true)
                            {
                                // Repeated ids are all passed to AddPermission; the selector list
                                // decides how duplicates combine.
                                m_FunctionSelectorList.AddPermission(strSelectors, strName,
                                    usQuality, usMode);
                            }
                        }
                    }


                    ////////////////////
                    // Products
                    XmlNodeList nodeProducts = docToLoadFrom.SelectNodes(strXPathProducts);
                    // Product selectors are gathered the same way into their own list.
                    foreach (XmlElement nodeProduct in nodeProducts)
                    {
                        XmlNodeList nodeSelectors2 = nodeProduct.SelectNodes(strXPathSelectors);

                        foreach (XmlElement sNode in nodeSelectors2)
                        {
                            string strSelectors = "";
                            string strName = null;
                            ushort usQuality = 1;
                            ushort usMode = 1;
                            bool bret = ParseSelector(sNode, ref strSelectors, ref strName,
                                ref usQuality, ref usMode);
                            if (bret == true)
                            {
                                m_ProductSelectorList.AddPermission(strSelectors, strName,
                                    usQuality, usMode);
                            }
                        }
                    }

                /////////////////////
                // entity
                XmlNode nodeEntity = docToLoadFrom.SelectSingleNode(strXPathEntity);
                if (nodeEntity != null)
                {
                    // The entity comes from Header/galsatoId.
                    PermissionedEntity = nodeEntity.InnerText;
                }

                XmlNode nodeTerminalName = docToLoadFrom.SelectSingleNode(strXPathName);
                if (nodeTerminalName != null)
                {
                    Summary = nodeTerminalName.InnerText;
                }

                XmlNode maxLogins = docToLoadFrom.SelectSingleNode(strXPathMaxLogins);
                if (maxLogins != null)
                {
                    // Non-numeric values here throw and end the load with false.
                    m_nMaxConcurrentLogins = System.Convert.ToInt32(maxLogins.InnerText);
                }

                XmlNode maxRequests = docToLoadFrom.SelectSingleNode(strXPathMaxRequests);
                if (maxRequests != null)
                {
                    m_nMaxRequestedInstruments = System.Convert.ToInt32(maxRequests.InnerText);
                }


                XmlNode nodeStatus = docToLoadFrom.SelectSingleNode(strXPathStatus);
                if (nodeStatus != null)
                {
                    m_strStatus = nodeStatus.InnerText;
                }

                XmlNode nodeTName = docToLoadFrom.SelectSingleNode(strXPathTerminalName);
                if (nodeTName != null)
                {
                    m_strTerminalName = nodeTName.InnerText;
                }


                XmlNode nodeUserType = docToLoadFrom.SelectSingleNode(strXPathUserType);
                if (nodeUserType != null)
                {
                    // The comparison ignores case. "Administrator" and "Admin" both give
                    // administrator rights, any other text makes the user Standard, and a missing
                    // element keeps the current value.
                    if (nodeUserType.InnerText.ToUpper() == "ADMINISTRATOR")
                    {
                        m_UserType = enumUserType.Administrator;
                    }
                    else if (nodeUserType.InnerText.ToUpper() == "ADMIN")
                    {
                        m_UserType = enumUserType.Administrator;
                    }
                    else
                    {
                        m_UserType = enumUserType.Standard;
                    }
                }

            }
            catch (Exception)
            {
                return (false);
            }
            return (true);
        }
        /////////////////////////////////////////////////////////
        public bool SynchXmlDocumentToCache()
        {
            // Writes the cached header values into the stored document rather than reading from
            // it, creating the document if there is none.
            if (m_MyXmlDocument == null)
            {
                m_MyXmlDocument = new XmlDocument();
            }

            XmlDocument doc = m_MyXmlDocument;

            // LoadXml replaces all existing content, so loaded Dataservice, Function and Product
            // nodes are lost. The root and Header names match the load paths, so MaxLogins,
            // MaxRequests, UserType and Status written here can be read back.
            doc.LoadXml("<?xml version='1.0' standalone='yes'?> <galsatoPermissions></galsatoPermissions>");
            XmlNode header = doc.CreateNode(XmlNodeType.Element, "Header", "");
            XmlNode services = doc.CreateNode(XmlNodeType.Element, "Services", "");
            XmlNode root = doc.DocumentElement;
            root.AppendChild(header);

            XmlNode node = galsatoPermissionsRenderer.AddElement(doc, header, "Author", Author);
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Entity", PermissionedEntity);
            // Dates use the current culture's short date and short time formats.
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Created", CreatedDateTime.ToShortDateString() + " " + CreatedDateTime.ToShortTimeString());
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Revised", ReviseDateTime.ToShortDateString() + " " + ReviseDateTime.ToShortTimeString());
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Expiry", ExpiryDateTime.ToShortDateString() + " " + ExpiryDateTime.ToShortTimeString());
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Status", Status);
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Summary", Summary);
            node = galsatoPermissionsRenderer.AddElement(doc, header, "Contact", Contact);
            node = galsatoPermissionsRenderer.AddElement(doc, header, "MaxLogins", m_nMaxConcurrentLogins.ToString());
            node = galsatoPermissionsRenderer.AddElement(doc, header, "MaxRequests", m_nMaxRequestedInstruments.ToString());
            // Written as the enum name, which the loader maps back: "Administrator" to
            // Administrator and anything else to Standard.
            node = galsatoPermissionsRenderer.AddElement(doc, header, "UserType", m_UserType.ToString());

            // Services is appended empty; no service data is written.
            root.AppendChild(services);
            return true;
        }
        public int CalcMaxRequests()
        {
            // Sums MaxRequests over the cached services and ignores the header MaxRequests.
            // Example: two loaded services, one without the attribute and one with
            // maxRequests="50", give 100 + 50 = 150.
            int iCalcRequest = 0;
            foreach (string strName in m_htPermissionedServices.Keys)
            {
                galsatoPermissionedService ps = (galsatoPermissionedService)(m_htPermissionedServices[strName]);
                if (ps != null)
                {
                    iCalcRequest += ps.MaxRequests;
                }
            }
            return iCalcRequest;
        }
    }
}
