/*
 * Parses a parameter string such as "FMT=PDL;SECTYPE=3" once, in the constructor, into a lookup
 * keyed by upper-cased names, and keeps the raw input unchanged. While it parses, it also sets two
 * typed values: DataFormat (through MapDataFormat) and the integer SecType. Lookup and AsString
 * only read what the constructor stored. An empty input string leaves both defaults in place: an
 * Unknown format and a SecType of -1.
 */
using System;
using System.Collections.Specialized;

using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core.Contributions
{
    /// <summary>Parses parameter pairs for contribution parameters and provides primary accessors
    /// for required fields.</summary>
    public class ContributionParameters
    {
        /// <summary>The data format.</summary>
        public ContributionSession.ContributionDataFormat DataFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_Unknown;

        /// <summary>Gets or sets the security type.</summary>
        public int SecType = -1;

        /// <summary>The m_sd parameters.</summary>
        private StringDictionary m_sdParameters = new StringDictionary();

        /// <summary>The m_str parameters.</summary>
        private string m_strParameters = "";

        /// <summary>Initialises a new instance of the <see cref="ContributionParameters"/> class.</summary>
        /// <param name="strParameters">The str parameters.</param>
        public ContributionParameters(string strParameters)
        {
            // The raw string is kept before parsing, so AsString returns the exact input,
            // including any pairs the loop skips.
            m_strParameters = strParameters;
            if (strParameters != "")
            {
                char[] csDelimiters = { ';', ',' };

                // Both delimiters split items, so "FMT=PDL,SECTYPE=3" parses the same as the
                // semicolon form, and neither character can appear inside a value.
                string[] strItems = strParameters.Split(csDelimiters); // assume semicolon and comma delimited.

                foreach (string strItem in strItems)
                {
                    // Only the first '=' splits an item, so "A=b=c" gives key A and value "b=c".
                    // Items with no '=', including the empty items left by ";;", are skipped.
                    int iEqualPos = strItem.IndexOf('=');
                    if (iEqualPos == -1)
                    {
                        continue; // invalid pairing.
                    }

                    string strKey = strItem.Substring(0, iEqualPos);
                    string strValue = strItem.Substring(iEqualPos + 1);

                    // An item like "=x" has an empty key and is dropped. If a key repeats in any
                    // letter case, the last value wins, and the last FMT sets DataFormat.
                    if (!string.IsNullOrEmpty(strKey))
                    {
                        m_sdParameters[strKey.ToUpper()] = strValue;

                        if (strKey.ToUpper() == "FMT")
                        {
                            DataFormat = MapDataFormat(strValue);
                        }

                        if (strKey.ToUpper() == "SECTYPE")
                        {
                            try
                            {
                                // A value such as "abc" or "" throws here and is swallowed, so
                                // SecType keeps its earlier value, which is -1 if no valid SECTYPE
                                // came before.
                                SecType = Convert.ToInt32(strValue);
                            }
                            catch (Exception)
                            {}
                        }
                    }
                }
            }
        }

        /// <summary>The map data format.</summary>
        /// <param name="strFormat">The str format.</param>
        /// <returns>The GALSATO.MarketServer.Core.Contributions.ContributionSession+ContributionDataFormat.</returns>
        public static ContributionSession.ContributionDataFormat MapDataFormat(string strFormat)
        {
            ContributionSession.ContributionDataFormat cdfFormat;

            // Matching ignores case, so "pdl" maps to PDL. Any other value, including an empty
            // one, maps to Quote, so Unknown survives only when no FMT key is given.
            switch (strFormat.ToUpper())
            {
                case "PDL":
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_PDL;
                    break;
                case "TXTPAGE":
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_TextPage;
                    break;
                case "RTRPAGE":
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_ReutersPage;
                    break;
                case "QUOTE":
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_Quote;
                    break;
                case "CHAIN":
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_Chain;
                    break;
                default:
                    cdfFormat = ContributionSession.ContributionDataFormat.ContributionsFormat_Quote;
                    break;
            }

            return cdfFormat;
        }

        /// <summary>The lookup.</summary>
        /// <param name="strParameter">The str parameter.</param>
        /// <returns>The System.String.</returns>
        public string Lookup(string strParameter)
        {
            // Upper-casing the name matches how keys were stored, so "fmt" finds FMT. A name that
            // was never stored returns null.
            return this.m_sdParameters[strParameter.ToUpper()];
        }

        /// <summary>The as string.</summary>
        /// <returns>The System.String.</returns>
        public string AsString()
        {
            return this.m_strParameters;
        }
    }

    public class ContributionRequestID
    {
        
    }
}
