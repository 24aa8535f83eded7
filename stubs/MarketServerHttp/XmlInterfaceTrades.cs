// Part of the HTTP stand-in (see HttpServer): the XML interface's block trades of an exchange.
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
        /// MSC_ProfessionalTrades: the block trades of the market on the date, from
        /// blocktrades/MARKET.csv (lines "yyyy-MM-ddTHH:mm:ss;symbol;price;volume[;day volume]"; a line without the date,
        /// "THH:mm:ss;...", is a trade of every date asked for, as the shipped sample data has them), and
        /// the market's option and future classes: the market symbols (field 96) of the instruments
        /// of that exchange with SecType 7 (option) or 8 (future), in the order instruments.txt lists them.
        /// </summary>
        private BlockType ProfessionalTrades(string market, string date)
        {
            List<BlockTrade> trades = new List<BlockTrade>();
            string file = Path.Combine(data.Folder, "blocktrades", market + ".csv");
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                string[] parts = line.Split(';');
                if (parts.Length >= 4 && parts[0].Trim().StartsWith("T", StringComparison.Ordinal))
                {
                    parts[0] = date + parts[0].Trim();
                }
                if (parts.Length < 4 || !parts[0].StartsWith(date, StringComparison.Ordinal))
                {
                    continue;
                }
                trades.Add(new BlockTrade
                {
                    vwdcode = parts[1].Trim(),
                    blockTradeDate = DateTime.ParseExact(parts[0].Trim(), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                    blockTradePrice = double.Parse(parts[2], CultureInfo.InvariantCulture),
                    blockTradeVolume = long.Parse(parts[3], CultureInfo.InvariantCulture),
                    blockTradeVolumeDay = parts.Length > 4 ? long.Parse(parts[4], CultureInfo.InvariantCulture) : (long?)null
                });
            }
            List<DataFolder.Instrument> instruments = data.Instruments().Where(i => string.Equals(i.Market, market, StringComparison.OrdinalIgnoreCase) && i.Get("96") != null).ToList();
            Func<string, string[]> classes = secType => instruments.Where(i => i.Get("SecType") == secType).Select(i => i.Get("96")).Distinct().ToArray();
            return new MSC_ProfessionalTrades { blockTrade = trades.ToArray(), optionClass = classes("7"), futureClass = classes("8") };
        }
    }
}
