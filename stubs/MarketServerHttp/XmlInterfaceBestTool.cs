// Part of the HTTP stand-in (see HttpServer): the XML interface's ranked lists (MSC_BestTool).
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
        /// MSC_BestTool: the instruments of the type that match the query, grouped by their
        /// underlying (the instrument whose symbol or ISIN their primaryField holds: one row a
        /// underlying, keyed by its ISIN) and by the value of their secondaryField (one column a
        /// value, "NULL" where they have none); each cell lists the first numResults of its
        /// instruments by sortField, highest first unless ascending, with that field's value.
        /// The rows are paged by offset and count.
        /// </summary>
        private BlockType BestTool(Dictionary<string, string> parameters)
        {
            List<DataFolder.Instrument> instruments = data.Instruments();
            string type = Get(parameters, "type"), primaryField = Get(parameters, "primaryField");
            string secondaryField = Get(parameters, "secondaryField"), sortField = Get(parameters, "sortField");
            bool ascending = string.Equals(Get(parameters, "ascending"), "true", StringComparison.OrdinalIgnoreCase);
            int numResults;
            if (!int.TryParse(Get(parameters, "numResults"), out numResults) || numResults <= 0)
            {
                numResults = int.MaxValue;
            }
            Func<DataFolder.Instrument, decimal?> sortValue = i =>
            {
                decimal value;
                return decimal.TryParse(i.Get(sortField ?? "") ?? "", NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (decimal?)null;
            };
            var hits = instruments
                .Where(i => (string.IsNullOrEmpty(type) || string.Equals(i.Type, type, StringComparison.OrdinalIgnoreCase)) && Matches(i, Get(parameters, "query")) && sortValue(i) != null)
                .Select(i =>
                {
                    string underlying = i.Get(primaryField ?? "");
                    return new
                    {
                        Instrument = i,
                        Underlying = instruments.FirstOrDefault(u => underlying != null && u.Isin != null && (u.Symbol == underlying || u.Isin == underlying)),
                        Column = i.Get(secondaryField ?? "") ?? "NULL"
                    };
                })
                .Where(h => h.Underlying != null)
                .ToList();
            List<DataFolder.Instrument> underlyings = hits.Select(h => h.Underlying).Distinct().ToList();
            List<string> columns = hits.Select(h => h.Column).Distinct().OrderBy(c => c, StringComparer.Ordinal).ToList();
            int offset, count;
            int.TryParse(Get(parameters, "offset"), out offset);
            if (!int.TryParse(Get(parameters, "count"), out count) || count <= 0)
            {
                count = underlyings.Count;
            }
            List<DataFolder.Instrument> page = underlyings.Skip(offset).Take(count).ToList();
            FinderGroupTable table = new FinderGroupTable
            {
                column = columns.ToArray(),
                underlying = page.Select(u => new IdentifierData { instrumentdata = InstrumentData(u), quotedata = QuoteData(u) }).ToArray(),
                row = page.Select(u => new FinderGroupRow
                {
                    key = u.Isin,
                    column = columns.Select(c =>
                    {
                        var cell = hits.Where(h => h.Underlying == u && h.Column == c).Select(h => h.Instrument);
                        cell = ascending ? cell.OrderBy(sortValue) : cell.OrderByDescending(sortValue);
                        return new FinderGroupCell
                        {
                            key = c,
                            item = cell.Take(numResults).Select(i => (FinderGroupItem)new BestToolElement { quotedata = QuoteData(i), value = sortValue(i).Value }).ToArray()
                        };
                    }).Where(cell => cell.item.Length > 0).ToArray()
                }).ToArray()
            };
            SetCounts(table, parameters, underlyings.Count, page.Count);
            return table;
        }
    }
}
