// Part of the HTTP stand-in (see HttpServer): the XML interface's finder metadata.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketServer.Http
{
    public partial class XmlInterfaceService
    {
        /// <summary>
        /// A finder's metadata block (STK_FinderMetadata, BND_FinderMetadata...: the type its key
        /// names): each of its value lists holds the values that the instruments of the finder's
        /// type (MSC: of all types) carry in the field of the list's name (country, sector...),
        /// each with the count of those instruments; a list that no instrument fills is left out.
        /// </summary>
        private BlockType FinderMetadata(string key)
        {
            Type metadataType = typeof(BlockType).Assembly.GetType(typeof(BlockType).Namespace + "." + key);
            if (metadataType == null || !typeof(BlockType).IsAssignableFrom(metadataType) || key.IndexOf('_') < 0)
            {
                return null;
            }
            string secType = key.Substring(0, key.IndexOf('_'));
            List<DataFolder.Instrument> instruments = data.Instruments()
                .Where(i => secType == "MSC" || string.Equals(i.Type, secType, StringComparison.OrdinalIgnoreCase)).ToList();
            BlockType metadata = (BlockType)Activator.CreateInstance(metadataType);
            foreach (PropertyInfo list in metadataType.GetProperties().Where(p => p.PropertyType == typeof(FinderMetaList) && p.CanWrite))
            {
                FinderMetaListElement[] elements = instruments.Select(i => i.Get(list.Name)).Where(v => !string.IsNullOrEmpty(v))
                    .GroupBy(v => v, StringComparer.OrdinalIgnoreCase).OrderBy(g => g.Key, StringComparer.OrdinalIgnoreCase)
                    .Select(g => new FinderMetaListElement { key = g.Key, name = g.Key, count = g.Count().ToString(CultureInfo.InvariantCulture) })
                    .ToArray();
                if (elements.Length > 0)
                {
                    list.SetValue(metadata, new FinderMetaList { element = elements }, null);
                }
            }
            MSC_SearchMetadata msc = metadata as MSC_SearchMetadata;
            if (msc != null)
            {
                // The common search's lists: the exchanges and the currencies of all instruments.
                msc.market = Values(instruments, i => i.Market).Select(v => new SearchMetadataMarket { vwdsymbol = v, name = v }).ToArray();
                msc.currency = Values(instruments, i => i.Currency).Select(v => new SearchMetadataCurrency { isosymbol = v, name = v }).ToArray();
            }
            return metadata;
        }

        private static IEnumerable<string> Values(List<DataFolder.Instrument> instruments, Func<DataFolder.Instrument, string> value)
        {
            return instruments.Select(value).Where(v => !string.IsNullOrEmpty(v)).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(v => v, StringComparer.OrdinalIgnoreCase);
        }
    }
}
