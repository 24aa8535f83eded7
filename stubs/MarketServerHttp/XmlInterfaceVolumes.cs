// Part of the HTTP stand-in (see HttpServer): the XML interface's daily volumes of an exchange.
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
        /// MSC_HistoricData of type VOLUME_AGGREGATION: the symbol's (e.g. XEUETOTAL.XEQDV) volumes
        /// a day from volumes/SYMBOL.csv, lines "yyyy-MM-dd;call options;put options;futures;block
        /// trade call options;block trade put options;block trade futures", one element a line ("#" starts a
        /// comment).
        /// </summary>
        private BlockType VolumeAggregation(string symbol)
        {
            string file = Path.Combine(data.Folder, "volumes", symbol + ".csv");
            if (!File.Exists(file))
            {
                throw new InvalidOperationException("No volumes for '" + symbol + "'.");
            }
            List<VolumeAggregationTimeseriesElement> days = new List<VolumeAggregationTimeseriesElement>();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split(';');
                if (parts.Length < 7 || line.StartsWith("#"))
                {
                    continue;
                }
                Func<int, decimal> volume = i => decimal.Parse(parts[i], CultureInfo.InvariantCulture);
                days.Add(new VolumeAggregationTimeseriesElement
                {
                    date = DateTime.ParseExact(parts[0].Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture),
                    totalVolumeCall = volume(1),
                    totalVolumePut = volume(2),
                    totalVolumeFutures = volume(3),
                    totalBlockTradeVolumeCall = volume(4),
                    totalBlockTradeVolumePut = volume(5),
                    totalBlockTradeVolumeFutures = volume(6)
                });
            }
            DataFolder.Instrument instrument = data.Instruments().FirstOrDefault(i => i.Symbol == symbol);
            return new MSC_HistoricData
            {
                instrumentdata = instrument != null ? InstrumentData(instrument) : null,
                quotedata = instrument != null ? QuoteData(instrument) : null,
                items = new VolumeAggregationTimeseries { item = days.ToArray() }
            };
        }
    }
}
