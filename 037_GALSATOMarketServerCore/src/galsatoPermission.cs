/*
 * Holds one market-data permission parsed from text. It is either a single numeric selector or a
 * list of selectors, and one data quality (realtime, delayed or end of day) applies to the whole
 * permission. The string constructors go through ParsePermissionString, which takes the
 * single-selector path when the text has no comma, semicolon or space and otherwise hands off to
 * ParseSelectorList, which also builds a checksum of the list. AsString and AsStringV2 write the
 * permission back out, and the copy constructor relies on AsString producing text the parser reads
 * back the same way. IsEqual compares type and quality, then either the selector or the list
 * checksum.
 */
using System;

namespace GALSATO.MarketServer.Core
{
    public class galsatoPermission
    {
        /// <summary>
        /// Selector 0 means every selector is permitted. The parser sets AllPerm for null, empty or
        /// "0" text and for "0:quality".
        /// </summary>
        public const int VWDPERM_ALLPERM = 0;
        public const ushort PERMISSIONS_MAX_DATA_QUALITIES = 5;
        public const ushort PERMISSIONS_DATAQUALITY_REALTIME = 1;
        public const ushort PERMISSIONS_DATAQUALITY_DELAYED = 2;
        public const ushort PERMISSIONS_DATAQUALITY_ENDOFDAY = 3;
        private System.Array m_strSelectorList;
        private string m_strName;
        /// <summary>
        /// AsString and AsStringV2 return an empty string while the type is Undefined.
        /// </summary>
        private PermissionType m_Type = PermissionType.Undefined;
        private uint m_usPermission_Selector = 0;
        /// <summary>
        /// Defaults to realtime. One quality covers every selector of a list, so in a list the last
        /// parsed entry decides it.
        /// </summary>
        public ushort m_usQuality = PERMISSIONS_DATAQUALITY_REALTIME;
        private bool m_fAllPerm = false;

        /// <summary>
        /// Filled only by CalcChecksum for selector lists and stays 0 for single selectors.
        /// </summary>
        private uint m_usSelectorCheckSum = 0;

        /////////////////////////////////////////////////////////
        public galsatoPermission(PermissionType type, string strPermission)
        {
            // The Selector setter also sets the type, and the quality keeps its realtime default.
            // Convert.ToUInt32 throws on anything but a plain number, so "12:2" is rejected on
            // this path.
            if (type == PermissionType.Selector)
            {
                Selector = System.Convert.ToUInt32(strPermission);
            }
            else if (type == PermissionType.SelectorList)
            {
                // Even when SelectorList is requested, text without delimiters becomes a single
                // selector, because ParsePermissionString decides the type from the text itself.
                ParsePermissionString(strPermission);
            }
            else
            {
                throw new System.Exception("invalid permissioning type");
            }
        }

        /// <summary>
        /// The explicit quality is assigned after parsing, so it overrides any quality the text
        /// carried.
        /// </summary>
        public galsatoPermission(string strPermission, ushort usQuality)
        {
            ParsePermissionString(strPermission);
            m_usQuality = usQuality;
        }

        public galsatoPermission(string strPerm)
        {
            // selective constructor
            ParsePermissionString(strPerm);
        }

        /// <summary>
        /// Splits on comma, semicolon or space, strips any ":quality" suffix from each entry and
        /// rebuilds a comma-joined list. m_usQuality is overwritten for every entry, and an entry
        /// without a suffix resets it to realtime, so only the last entry counts. Example:
        /// "10:2,20" gives 10 with quality 2, then 20 with quality 1, leaving the list [10, 20]
        /// with quality 1.
        /// </summary>
        private void ParseSelectorList(string strPerm)
        {
            char[] delimiters = new char[] { ',', ';', ' ' };
            string strQuality;
            string[] aSels = strPerm.Split(delimiters);
            string strSel;
            string strCombinedList = "";

            foreach (string s in aSels)
            {
                int qual = s.IndexOf(':');

                if (qual != -1)
                {
                    strSel = s.Substring(0, qual);


                    strCombinedList += strSel + ",";
                    strQuality = s.Substring(qual + 1);
                    // A non-numeric suffix throws here. List parsing runs outside the try in
                    // ParsePermissionString, so the exception leaves the constructor.
                    m_usQuality = System.Convert.ToUInt16(strQuality);
                }
                else
                {
                    strCombinedList += s + ",";
                    m_usQuality = 1;
                }
            }
            // Drops the comma added after the last entry, along with any trailing delimiters from
            // the input, before the list is split again.
            strCombinedList = strCombinedList.TrimEnd(delimiters);
            m_Type = PermissionType.SelectorList;
            m_strSelectorList = strCombinedList.Split(delimiters);

            // Must run after the list and the final quality are set, because each step of the
            // checksum shifts by the quality.
            CalcChecksum();
        }

        public galsatoPermission(galsatoPermission perm)
        {
            // Copies by writing the source out with AsString and parsing that text again. Name is
            // not copied, and a list's checksum is recomputed from the reparsed entries.
            string strPermission = perm.AsString();
            ParsePermissionString(strPermission);
        }


        /// <summary>
        /// Returns false only when number conversion fails on the single-selector path; list
        /// parsing errors throw instead. None of the constructors look at the result.
        /// </summary>
        private bool ParsePermissionString(string strPermissioning)
        {
            char[] delimiters = new char[] { ',', ';', ' ' };
            if (strPermissioning == null || strPermissioning.IndexOfAny(delimiters) == -1)
            {
                // normal selector
                m_Type = PermissionType.Selector;

                // Null, empty and "0" all mean every permission. Text such as "0:2" reaches the
                // same flag through the check further down and keeps its quality.
                if (               // quick check for all perm
                    (strPermissioning == null) ||
                    strPermissioning == "" ||
                    strPermissioning == "0")
                {
                    m_fAllPerm = true;
                    Selector = 0; // VWDPERM_ALLPERM;
                }
                else
                {
                    try
                    {
                        // A colon splits "selector:quality". For example, "42:3" gives selector 42
                        // with end-of-day quality 3.
                        int qual = strPermissioning.IndexOf(':');
                        if (qual != -1)
                        {
                            string str = strPermissioning.Substring(0, qual);
                            Selector = System.Convert.ToUInt32(str);
                            string strQuality = strPermissioning.Substring(qual + 1);
                            m_usQuality = System.Convert.ToUInt16(strQuality);
                            if (Selector == VWDPERM_ALLPERM)
                                m_fAllPerm = true;
                        }
                        else
                        {
                            Selector = System.Convert.ToUInt32(strPermissioning);
                            // Without a suffix the quality goes back to realtime.
                            m_usQuality = 1;
                        }
                    }
                    catch (Exception)
                    {
                        // If only the quality part fails to convert, the selector has already been
                        // stored by this point.
                        return false;
                    }
                }
            }
            else
            {
                // list of selectors
                ParseSelectorList(strPermissioning);
            }
            return true;
        }




        /// <summary>
        /// Setting Selector, or SelectorList below, also switches the type, so whichever is set
        /// last decides how AsString and IsEqual treat the object. Assigning SelectorList does not
        /// recompute the checksum.
        /// </summary>
        public uint Selector
        {
            get { return m_usPermission_Selector; }
            set
            {
                m_Type = PermissionType.Selector;
                m_usPermission_Selector = value;
            }
        }
        public System.Array SelectorList
        {
            get { return m_strSelectorList; }
            set
            {
                m_Type = PermissionType.SelectorList;
                m_strSelectorList = value;
            }
        }

        public bool AllPerm
        {
            get { return m_fAllPerm; }
        }

        public string Name
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        public ushort Quality
        { get { return m_usQuality; } }

        /////////////////////////////////////////////////////////
        public bool IsEqual(galsatoPermission _vp)
        {
            // Lists are compared by checksum and quality, not entry by entry. Name plays no part,
            // and the same entries in another order usually give a different checksum.
            if (m_Type != _vp.m_Type)
                return false;

            if (m_Type == PermissionType.Selector)
                return (Selector == _vp.Selector) && (Quality == _vp.Quality);
            else
                return (this.SelectorChecksum == _vp.SelectorChecksum) && (Quality == _vp.Quality);
        }


        /// <summary>
        /// A single selector is written as "123", or "123:2" when the quality is not realtime. In a
        /// list every entry gets the same suffix, so "10,20" with quality 2 becomes "10:2,20:2",
        /// which ParseSelectorList reads back to the same list and quality.
        /// </summary>
        public string AsString()
        {
            string strRet = "";

            switch (m_Type)
            {
                case PermissionType.Selector:
                    strRet = m_usPermission_Selector.ToString();
                    if (m_usQuality != PERMISSIONS_DATAQUALITY_REALTIME)
                    {
                        strRet += ":" + m_usQuality.ToString("");
                    }
                    break;
                case PermissionType.SelectorList:

                    foreach (string strSelector in m_strSelectorList)
                    {
                        if (m_usQuality != PERMISSIONS_DATAQUALITY_REALTIME)
                        {
                            strRet += strSelector + ":" + m_usQuality.ToString("") + ",";
                        }
                        else
                        {
                            strRet += strSelector + ",";

                        }
                    }


                    strRet = strRet.TrimEnd(new char[] { ',', ' ' });
                    break;
            }
            return strRet;
        }




        /// <summary>
        /// Adds 520 to selectors and never writes a quality suffix. A single selector is shifted
        /// for any non-realtime quality, so 15 with quality 3 becomes "535". List entries are
        /// shifted only for delayed quality, and a list entry of 0 stays "0".
        /// </summary>
        public string AsStringV2()
        {
            string strRet = "";

            switch (m_Type)
            {
                case PermissionType.Selector:
                    if (m_usQuality == PERMISSIONS_DATAQUALITY_REALTIME)
                    {
                        strRet = m_usPermission_Selector.ToString();
                    }
                    else //Delayed Data has a diffrend Selector Range in V2.00
                    {
                        strRet = ((m_usPermission_Selector + 520)).ToString();
                    }
                    break;
                case PermissionType.SelectorList:
                    foreach (string strSelector in m_strSelectorList)
                    {
                        if (m_usQuality == PERMISSIONS_DATAQUALITY_DELAYED)     //Delayed Data has a diffrend Selector Range in V2.00
                        {
                            // Throws for any list entry that is not a number.
                            uint selector = Convert.ToUInt32(strSelector);
                            if (selector == 0)
                                strRet += "0" + ",";
                            else
                                strRet += (selector + 520).ToString() + ",";
                        }
                        else
                        {
                            strRet += strSelector + ",";
                        }
                    }

                    strRet = strRet.TrimEnd(new char[] { ',', ' ' });
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// For each entry in order, adds the string hash, then shifts left by one plus the quality,
        /// so realtime shifts 2 bits per entry. Bits pushed past the top of the 32-bit value are
        /// lost, so the order of entries matters. string.GetHashCode is only guaranteed stable
        /// within one process, so checksums should only be compared there.
        /// </summary>
        private void CalcChecksum()
        {
            foreach (string str in m_strSelectorList)
            {
                m_usSelectorCheckSum += (uint)(str.GetHashCode());

                m_usSelectorCheckSum <<= 1;
                m_usSelectorCheckSum <<= (int)(m_usQuality);


            }
        }

        public PermissionType Type
        {
            get { return m_Type; }
        }
        public uint SelectorChecksum
        {
            get { return m_usSelectorCheckSum; }
        }

    }
}
