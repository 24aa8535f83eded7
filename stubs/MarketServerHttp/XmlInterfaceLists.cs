// Part of the HTTP stand-in (see HttpServer): the XML interface's blocks that read lists out of
// the data folder: an index's constituents, an instrument's quotes on every exchange, a chain's
// members, a country's yield curve.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketServer.Http
{
    public partial class XmlInterfaceService
    {
        /// <summary>
        /// MSC_List_Constituents: the instruments that the list's line in instruments.txt names
        /// ("Constituents=SAP.ETR,BMW.ETR"), in that order, or by name with sortBy=name.
        /// </summary>
        private BlockType Constituents(string listId, string sortBy)
        {
            List<DataFolder.Instrument> instruments = data.Instruments();
            DataFolder.Instrument list = instruments.FirstOrDefault(i => string.Equals(i.Symbol, listId, StringComparison.OrdinalIgnoreCase));
            string members = list == null ? null : list.Get("Constituents");
            if (members == null)
            {
                throw new InvalidOperationException("Unknown list '" + listId + "'.");
            }
            List<DataFolder.Instrument> constituents = members.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(symbol => instruments.FirstOrDefault(i => string.Equals(i.Symbol, symbol, StringComparison.OrdinalIgnoreCase)))
                .Where(i => i != null).ToList();
            if (string.Equals(sortBy, "name", StringComparison.OrdinalIgnoreCase))
            {
                constituents = constituents.OrderBy(i => i.Name ?? "", StringComparer.OrdinalIgnoreCase).ToList();
            }
            MSC_List_Constituents block = new MSC_List_Constituents
            {
                name = list.Name,
                element = constituents.Select(i => new InstrumentQuoteElement { instrumentdata = InstrumentData(i), quotedata = QuoteData(i) }).ToArray()
            };
            SetCounts(block, new Dictionary<string, string>(), block.element.Length, block.element.Length);
            return block;
        }

        /// <summary>
        /// MSC_Quotes: the instrument that the symbol (its code, ISIN or WKN) names, with a quote
        /// for each line of instruments.txt that has its ISIN.
        /// </summary>
        private BlockType Quotes(string symbol)
        {
            List<DataFolder.Instrument> instruments = data.Instruments();
            DataFolder.Instrument instrument = instruments.FirstOrDefault(i => new[] { i.Symbol, i.Isin, i.Wkn }.Any(v => string.Equals(v, symbol, StringComparison.OrdinalIgnoreCase)));
            if (instrument == null)
            {
                throw new InvalidOperationException("Unknown symbol '" + symbol + "'.");
            }
            List<DataFolder.Instrument> quotes = instrument.Isin == null ? new List<DataFolder.Instrument> { instrument }
                : instruments.Where(i => i.Isin == instrument.Isin).ToList();
            MSC_Quotes block = new MSC_Quotes { instrumentdata = InstrumentData(instrument), quotedata = quotes.Select(QuoteData).ToArray() };
            SetCounts(block, new Dictionary<string, string>(), quotes.Count, quotes.Count);
            return block;
        }

        /// <summary>
        /// MSC_Chains: the chain that the query names (chainInstrument='"#ID"') from chains/#ID.txt,
        /// its name on the first line and a member symbol on each further line, as a list chain
        /// (chain flag 3) whose members sort by their names; with elements=False without its
        /// members. A chain without a file gives an empty block (none found).
        /// </summary>
        private BlockType Chains(string query, string elements)
        {
            string id = query == null ? null : query.Split('"').Skip(1).FirstOrDefault();
            string file = string.IsNullOrEmpty(id) || id.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? null : Path.Combine(data.Folder, "chains", id + ".txt");
            MSC_Chains block = new MSC_Chains { query = query, chain = new MSCChain[0] };
            if (file != null && File.Exists(file))
            {
                string[] lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0 && !l.StartsWith("# ")).Select(l => l.Trim()).ToArray();
                List<DataFolder.Instrument> instruments = data.Instruments();
                block.chain = new[]
                {
                    new MSCChain
                    {
                        chainInstrument = id,
                        chainName = lines.FirstOrDefault() ?? id,
                        chainFlag = "3",
                        chainChangeDate = File.GetLastWriteTime(file).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                        element = string.Equals(elements, "false", StringComparison.OrdinalIgnoreCase) ? new MSCChainElement[0] : lines.Skip(1).Select(symbol =>
                        {
                            DataFolder.Instrument member = instruments.FirstOrDefault(i => string.Equals(i.Symbol, symbol, StringComparison.OrdinalIgnoreCase));
                            return new MSCChainElement { qid = member == null ? null : member.Iid, galsatoCode = symbol, sortField = member == null ? symbol : member.Name };
                        }).ToArray()
                    }
                };
            }
            block.offset = "0";
            block.count = block.total = block.chain.Length.ToString(CultureInfo.InvariantCulture);
            return block;
        }

        /// <summary>
        /// BND_YieldStructure: the country's last curve of yields/COUNTRY.csv on or before the date
        /// (yyyy-MM-dd; no date: the last curve), one value a term.
        /// </summary>
        private BlockType YieldStructure(string countryCode, string date)
        {
            DateTime until = string.IsNullOrEmpty(date) ? DateTime.MaxValue : DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            KeyValuePair<DateTime, List<KeyValuePair<string, decimal>>> curve = data.Yields(countryCode).LastOrDefault(c => c.Key <= until);
            if (curve.Value == null)
            {
                throw new InvalidOperationException("No yield structure for '" + countryCode + "' on " + date + ".");
            }
            BndYieldStructureItem[] items = curve.Value.Select(v => new BndYieldStructureItem { date = curve.Key, dateSpecified = true, term = v.Key, Value = v.Value }).ToArray();
            return new BND_YieldStructure { country = new[] { new BndYieldStructureCountry { value = items } } };
        }
    }
}
