/*
 * Builds a table of client selector permissions from an XML list, keyed by selector id.
 * SetSelectorList parses each Sel element with ParseSelector into an array of quality slots, then
 * passes each filled slot to AddPermission, which creates an entry or extends an existing one.
 * SelectorCache exposes the table. An exception during parsing makes SetSelectorList return false,
 * but entries added before the failure stay in the table.
 */
using System;
using System.Xml;
using System.Collections;

namespace GALSATO.MarketServer.Core
{
    public class galsatoPermissionSelectorList 
    {
        private System.Collections.Hashtable m_htClientSelectorPermissions = new Hashtable();

        public galsatoPermissionSelectorList() 
        {
        }

        /// <summary>
        /// Expects a Selectors root with Sel children. A Sel without an id attribute is skipped
        /// without failing the call. Calling this again adds to the existing table rather than
        /// replacing it.
        /// </summary>
        public bool SetSelectorList(string strSelectorListXML)
        {

            try
            {
                XmlDocument x = new XmlDocument();

                x.InnerXml = strSelectorListXML;

                XmlNodeList selectors = x.SelectNodes("Selectors/Sel");

                foreach (System.Xml.XmlElement nodeSelector in selectors)
                {
                    string strSelector = "";
                    string strName = null;
                    // The slots are indexed by quality value, so only qualities 0 to 9 fit. For
                    // example, qlt="10" throws IndexOutOfRangeException, which the catch below
                    // turns into false.
                    galsatoClientSelectorPermission.PermissionsAttributes[] pattribs = new galsatoClientSelectorPermission.PermissionsAttributes[10];

                    bool fSuccess = ParseSelector(nodeSelector, ref strSelector, ref strName ,pattribs);

                    if (fSuccess)
                    {
                        // Slots never written by ParseSelector stay null and are skipped, so only
                        // qualities actually listed in mq elements become permissions.
                        for(int idx=0;idx<10;idx++)
                        {
                            galsatoClientSelectorPermission.PermissionsAttributes pa = pattribs[idx];

                            if (pa != null)
                            {
                                AddPermission(strSelector, strName, pa.quality, pa.mode);
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The id is required; the name is optional and stays null when absent. Each mq child
        /// writes the slot at its quality. Quality and mode start at 1 and carry over from the
        /// previous mq when an attribute is missing. For example, &lt;mq qlt="2"
        /// mode="3"/&gt;&lt;mq mode="4"/&gt; first fills slot 2 with mode 3 and then overwrites it
        /// with mode 4.
        /// </summary>
        private bool ParseSelector(System.Xml.XmlNode nodeSelector, ref string strSelectors, ref string strName, galsatoClientSelectorPermission.PermissionsAttributes[] pattribs)
        {
            ushort usQuality = 1;
            ushort usMode = 1;

            System.Xml.XmlNode attrName = nodeSelector.Attributes["name"];
            System.Xml.XmlNode attrId = nodeSelector.Attributes["id"];

            XmlNodeList mq = nodeSelector.SelectNodes("mq");

            
            if (attrId != null)
            {
                strSelectors = attrId.InnerText;
            }
            else
            {
                return false;
            }

            if (attrName != null)
            {
                strName = attrName.InnerText;
            }


            foreach (System.Xml.XmlNode node in mq)
            {
                

                if (node != null)
                {
                    System.Xml.XmlNode attrQlt = node.Attributes["qlt"];

                    if (attrQlt != null)
                    {
                        // Convert.ToUInt16 throws on non-numeric text or on values above 65535.
                        // The exception is caught in SetSelectorList.
                        usQuality = Convert.ToUInt16(attrQlt.InnerText);
                    }

                    System.Xml.XmlNode attrMode = node.Attributes["mode"];

                    if (attrMode != null)
                    {
                        usMode = Convert.ToUInt16(attrMode.InnerText);
                    }
                    
                }

                pattribs[usQuality] = new galsatoClientSelectorPermission.PermissionsAttributes();

                pattribs[usQuality].mode = usMode;
                pattribs[usQuality].quality = usQuality;
                
            }

            return true;

            
        }


        public System.Collections.Hashtable SelectorCache
        {
            get { return m_htClientSelectorPermissions; }
        }

        /// <summary>
        /// The first call for a selector creates the entry with its name. Later calls only add
        /// quality and mode to that entry and ignore the name passed in. Returns true in every
        /// case.
        /// </summary>
        public bool AddPermission(string strSelector, string strName, ushort usQuality,ushort usMode)
        {
            galsatoClientSelectorPermission perm = (galsatoClientSelectorPermission)m_htClientSelectorPermissions[strSelector];

            if (perm != null)
            {
                perm.AddPermissionAttributes(usQuality, usMode);
            }
            else
            {
                galsatoClientSelectorPermission newPerm = new galsatoClientSelectorPermission(strSelector,strName,usQuality,usMode);
                m_htClientSelectorPermissions[strSelector] = newPerm;
            }

            return true;
        }

    }
}
