// Part of the HTTP stand-in (see HttpServer): the XML interface's blocks that name the instruments
// related to one instrument, as its line in instruments.txt lists them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketServer.Http
{
    public partial class XmlInterfaceService
    {
        /// <summary>
        /// CER_AnalogInstruments: the instruments that the symbol's line names as "Analogs=A,B", in
        /// that order.
        /// </summary>
        private BlockType AnalogInstruments(string symbol)
        {
            List<DataFolder.Instrument> related = Related(symbol, "Analogs").Select(r => r.Key).ToList();
            return new CER_AnalogInstruments { element = related.Select(i => new IdentifierData { instrumentdata = InstrumentData(i), quotedata = QuoteData(i) }).ToArray() };
        }

        /// <summary>
        /// MSC_AlternativeInstruments: the instruments that the symbol's line names as
        /// "Alternatives=A:0.8,B:0.3" with their weights, paged by offset and count.
        /// </summary>
        private BlockType AlternativeInstruments(string symbol, Dictionary<string, string> parameters)
        {
            List<KeyValuePair<DataFolder.Instrument, float>> related = Related(symbol, "Alternatives");
            int offset = int.Parse(Get(parameters, "offset") ?? "0", CultureInfo.InvariantCulture);
            int count = int.Parse(Get(parameters, "count") ?? related.Count.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            MSC_AlternativeInstruments block = new MSC_AlternativeInstruments
            {
                element = related.Skip(offset).Take(count).Select(r => new AlternativeInstrument { instrumentdata = InstrumentData(r.Key), weight = r.Value }).ToArray()
            };
            SetCounts(block, parameters, related.Count, block.element.Length);
            return block;
        }

        private List<KeyValuePair<DataFolder.Instrument, float>> Related(string symbol, string field)
        {
            List<DataFolder.Instrument> instruments = data.Instruments();
            DataFolder.Instrument instrument = instruments.FirstOrDefault(i => new[] { i.Symbol, i.Isin, i.Wkn }.Any(v => string.Equals(v, symbol, StringComparison.OrdinalIgnoreCase)));
            if (instrument == null)
            {
                throw new InvalidOperationException("Unknown symbol '" + symbol + "'.");
            }
            List<KeyValuePair<DataFolder.Instrument, float>> related = new List<KeyValuePair<DataFolder.Instrument, float>>();
            foreach (string entry in (instrument.Get(field) ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                DataFolder.Instrument other = instruments.FirstOrDefault(i => string.Equals(i.Symbol, parts[0].Trim(), StringComparison.OrdinalIgnoreCase));
                if (other != null)
                {
                    related.Add(new KeyValuePair<DataFolder.Instrument, float>(other, parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : float.NaN));
                }
            }
            return related;
        }
    }
}
