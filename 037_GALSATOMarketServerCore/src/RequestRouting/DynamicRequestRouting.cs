/*
 * Builds a named table of exchange codes and quality levels from XML of the form
 * Exchanges/Exchange with id and quality attributes, then turns it into a RequestFilter of regular
 * expressions. The constructor loads entries through AddEntry, and GenerateRequestFilter reads
 * them later. Both lock the Entries list, so entries added at run time and filter generation do
 * not overlap.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using GALSATO.MarketServer.Core.Logging;

namespace GALSATO.MarketServer.Core.RequestRouting
{
    using System.Diagnostics.CodeAnalysis;

    public class ExchangeTable
    {
        public string Name;
        public List<ExchangeTableEntry> Entries;
        public int DefaultQuality;
        private static ILog log = LoggerFactory.GetLogger("ExchangeTable");
        
        public ExchangeTable(string _name, string _strExchangeTable)
        {
            Name = _name;
            Entries = new List<ExchangeTableEntry>();
            DefaultQuality = 0; // unsupported

            // A parse error is logged and leaves the table empty; an entry with a missing
            // attribute or a non-numeric quality is logged and skipped, and the others load.
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // Setting InnerXml parses the text. Malformed XML throws, and the outer catch logs
                // it, leaving Entries empty.
                xmlDoc.InnerXml = _strExchangeTable;
                XmlNodeList xmnlDocList = xmlDoc.SelectNodes("/Exchanges/Exchange");
                
                if (xmnlDocList != null)
                {
                    foreach (XmlNode n in xmnlDocList)
                    {
                        try
                        {
                        // Retrieve exchange id and quality for each entry
                        string sExchange = n.Attributes["id"].InnerText;

                        // A missing attribute gives a null node, so InnerText throws. A quality
                        // like "high" throws in Convert.ToInt32. Either way only this entry is
                        // skipped.
                        string sQuality = n.Attributes["quality"].InnerText;

                        ExchangeTableEntry e = new ExchangeTableEntry();
                        e.Exchange = sExchange;
                        e.Quality = Convert.ToInt32(sQuality);
                        AddEntry(e);
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exchange table " + Name + " : entry skipped : " + n.OuterXml + " : " + ex.Message, ex, Component.None);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Exchange table " + Name + " : not loaded : " + ex.Message, ex, Component.None);
            }
        }

        /// <summary>
        /// Returns the count after the add, for example 3 for the third entry.
        /// </summary>
        public int AddEntry(ExchangeTableEntry _e)
        {
            lock (Entries)
            {
                Entries.Add(_e);
                return Entries.Count;
            }
        }

        public RequestFilter GenerateRequestFilter()
        {
            RequestFilter filter = new RequestFilter(Name);

            lock (Entries)
            {
                foreach (ExchangeTableEntry xte in Entries)
                {
                    // Each pattern needs word characters or slashes, a dot, the exchange code,
                    // then a dot or the end. With exchange L, quality 1 matches "VOD.L" and
                    // "VOD.L.X" but not "VOD.LN". Quality 2 requires a leading "/D", and quality 3
                    // requires a leading "/E". Any other quality adds no pattern.
                    switch (xte.Quality)
                    {
                        case 1: filter.AddPositiveFilter(@"^(\w|\\|/)+\.{1}" + xte.Exchange + @"(\.|$)"); break;
                        case 2: filter.AddPositiveFilter(@"^/D(\w|\\|/)+\.{1}" + xte.Exchange + @"(\.|$)"); break;
                        case 3: filter.AddPositiveFilter(@"^/E(\w|\\|/)+\.{1}" + xte.Exchange + @"(\.|$)"); break;
                    }

                    // The quality-1 pattern also matches names such as "/DVOD.L", because '/' and
                    // letters are allowed. So the /D and /E forms of the same exchange are added
                    // as negative patterns. Qualities 2 and 3 add none.
                    switch (xte.Quality)
                    {
                        case 1:
                            filter.AddNegativeFilter(@"^/D(\w|\\|/)+\.{1}" + xte.Exchange + @"(\.|$)");
                            filter.AddNegativeFilter(@"^/E(\w|\\|/)+\.{1}" + xte.Exchange + @"(\.|$)");
                            break;
                        case 2:
                            break;
                        case 3:
                            break;
                    }
                }
            }

            return filter;
        }
    }

    public class ExchangeTableEntry
    {
        public string Exchange;
        public int Quality;
    }

}
