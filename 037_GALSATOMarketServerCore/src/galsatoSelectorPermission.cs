/*
 * Holds a selector number and a data quality, parsed from text of the form A[:Q] given as a
 * string, a byte array or a raw pointer, and turns them back into strings. The pointer parser also
 * treats any comma as selector 0 with quality 0. The array parser uses Convert and throws on
 * non-numeric text. AsString appends the quality only above real-time; AsStringV2 writes real-time
 * selectors as they are and shifts other non-zero selectors by a fixed offset.
 */
using System;
using System.Text;


namespace GALSATO.MarketServer.Core
{
    public class galsatoSelectorPermission 
    {
        /// <summary>
        /// Selector 0 means all permissions; AllPerm and AsStringV2 test against it.
        /// </summary>
        public const int VWDPERM_ALLPERM = 0;
        
        public const ushort PERMISSIONS_MAX_DATA_QUALITIES = 5;

        public const ushort PERMISSIONS_DATAQUALITY_REALTIME = 1;
        public const ushort PERMISSIONS_DATAQUALITY_DELAYED = 2;
        public const ushort PERMISSIONS_DATAQUALITY_ENDOFDAY = 3;

        public uint Selector = 0;
        public ushort Quality = PERMISSIONS_DATAQUALITY_REALTIME;


        public galsatoSelectorPermission()
        {
            Selector = 0;
            Quality = PERMISSIONS_DATAQUALITY_REALTIME;
        }

        public galsatoSelectorPermission(string strPermission)
        {
            byte[] abSrc = MarketServerCore.MarketServerEncoding.GetBytes(strPermission);
            ParseSelectorString(abSrc, 0, abSrc.Length);
        }



        ////////////////////////////////////////////////////////////////////////////////////////
        //
        // Parses the byte array source for the selector and the quality.
        // The selector format is A[:Q]
        // A = GALSATO Selector
        // Q = GALSATO Quality
        // Examples 9 9:1 9:99
        // If the ":" is missing then Quality is set to 1, which is the high real-time 
        // market quality.
        //
        //////////////////////////////////////////////////////////////////////////////////////////

        public unsafe galsatoSelectorPermission(byte *pSrc, int nLen)
        {
            ParseSelectorString(pSrc, nLen);

        }

        public galsatoSelectorPermission(byte[] abSrc, int nStartIdx, int nLen)
        {
            ParseSelectorString(abSrc, nStartIdx, nLen);
        }

        public galsatoSelectorPermission(uint uSelector, ushort uQuality)
        {
            Selector = uSelector;
            Quality = uQuality;
        }

        /// <summary>
        /// A comma anywhere takes precedence over a colon. With a colon, the digits before it are
        /// the selector and the bytes after it are the quality. For "9:2" with nLen 3, the colon is
        /// at offset 1, so 1 byte is read for the selector and 3 − (1 + 1) = 1 byte for the
        /// quality. Without either character, all nLen bytes are read as the selector.
        /// </summary>
        public unsafe void ParseSelectorString(byte *pSrc, int nLen)
        {
            Selector = 0;
            Quality = PERMISSIONS_DATAQUALITY_REALTIME;
            
            //
            // A comma yields selector 0 with quality 0; otherwise the format A[:B] is parsed.

            byte* pColonLocation = MarketServerCore.MyIndexOf(pSrc, (byte)':', nLen);
            byte* pCommaLocation = MarketServerCore.MyIndexOf(pSrc, (byte)',', nLen);

            if (pCommaLocation != null)
            {
                Selector = 0;
                Quality = 0;
            }
            else if(pColonLocation != null)
            {
                Selector = MarketServerCore.ConvertToUInt(pSrc, (int)((pColonLocation - pSrc) / 1));
                Quality = (ushort)MarketServerCore.ConvertToUInt(pColonLocation + 1, (int)(nLen - (((pColonLocation - pSrc) / 1) + 1)));
            }
            else
            {
                Selector = (ushort) MarketServerCore.ConvertToUInt(pSrc, nLen);
            }
            
        }

        /// <summary>
        /// MyIndexOf returns −1 when no colon is found in the range. For "9:99" with start 0 and
        /// length 4, the colon is at 1, the selector is "9", and the quality is read from index 2
        /// for 4 − 1 − 1 = 2 bytes, giving "99". Non-numeric or out-of-range text makes Convert
        /// throw.
        /// </summary>
        public void ParseSelectorString(byte[] abSrc, int nStartIdx, int nLen)
        {


            Selector = 0;
            Quality = PERMISSIONS_DATAQUALITY_REALTIME;

            int nIdxOfColon = MarketServerCore.MyIndexOf(abSrc, (byte)':', nStartIdx, nLen);

            if (nIdxOfColon != -1)
            {
                string strSelector = UTF8Encoding.UTF8.GetString(abSrc, nStartIdx, nIdxOfColon - nStartIdx);
                Selector = Convert.ToUInt32(strSelector);


                string strQuality = UTF8Encoding.UTF8.GetString(abSrc, nIdxOfColon + 1, nLen - 1 - strSelector.Length); 
                Quality = Convert.ToUInt16(strQuality);


            }
            else
            {
                Selector = Convert.ToUInt32(UTF8Encoding.UTF8.GetString(abSrc, nStartIdx, nLen));
            }
            
                

        }

        public galsatoSelectorPermission(galsatoPermission perm)
        {
            Selector = perm.Selector;
            Quality = perm.Quality;
        }

        public bool AllPerm
        {
            get
            {
                return (Selector == VWDPERM_ALLPERM);
            }
        }

        /// <summary>
        /// For selector 9, quality 1 gives "9" and quality 2 gives "9:2". Quality 0 also gives
        /// plain "9", since only values above 1 are appended.
        /// </summary>
        public string AsString()
        {
            string strPerm = "";

            strPerm = Selector.ToString();

            if (Quality > PERMISSIONS_DATAQUALITY_REALTIME)
            {
                strPerm = strPerm + ":" + Quality.ToString();
            }

            return strPerm;
        }

        /// <summary>
        /// Returns the permission string: the selector for real-time quality,
        /// 0 for the all-permission selector, otherwise the selector plus 520.
        /// </summary>
        public string AsStringV2()
        {
            // For example, selector 9 with quality 1 gives "9", and with quality 2 or 3 gives
            // "529". The quality value itself is not part of the result, so delayed and end-of-day
            // produce the same string.
            string strPerm;

            if (Quality == PERMISSIONS_DATAQUALITY_REALTIME)
            {
                strPerm = Selector.ToString();
            }
            else
            {
                if (Selector == (uint) VWDPERM_ALLPERM)
                {
                    strPerm = VWDPERM_ALLPERM.ToString();
                }
                else
                {
                    strPerm = (Selector + 520).ToString();
                }
            }

            return strPerm;
        }
    }
}
