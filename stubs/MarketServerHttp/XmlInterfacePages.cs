// Part of the HTTP stand-in (see HttpServer): the XML interface's page search over the page files
// of the data folder (pages/<NAME>.txt, first line the title, as the market server serves them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketServer.Http
{
    public partial class XmlInterfaceService
    {
        /// <summary>
        /// MSC_PageSearch: the pages whose file holds the terms (its "text" and "usedSymbol"
        /// parameters; every term with andQuery=True, else any), case ignored, in the order of
        /// their names, paged by offset and count. A page's number is its name without the
        /// language suffix (100.P: 100), its heading its title.
        /// </summary>
        private BlockType PageSearch(RequestedBlockType block, Dictionary<string, string> parameters)
        {
            string[] terms = block.parameter.Where(p => p.key == "text" || p.key == "usedSymbol")
                .Select(p => p.value.Trim()).Where(t => t.Length > 0).ToArray();
            bool all = string.Equals(Get(parameters, "andQuery"), "True", StringComparison.OrdinalIgnoreCase);
            string folder = Path.Combine(data.Folder, "pages");
            List<PageSummary> hits = new List<PageSummary>();
            foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.OrdinalIgnoreCase) : Enumerable.Empty<string>())
            {
                string content = File.ReadAllText(file, Encoding.UTF8);
                Func<string, bool> holds = term => content.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0;
                if (terms.Length > 0 && (all ? terms.All(holds) : terms.Any(holds)))
                {
                    int end = content.IndexOf('\n');
                    hits.Add(new PageSummary
                    {
                        pagenumber = Regex.Replace(Path.GetFileNameWithoutExtension(file), @"\.[A-Za-z]$", ""),
                        heading = (end < 0 ? content : content.Substring(0, end)).Trim(),
                    });
                }
            }
            int offset, count;
            int.TryParse(Get(parameters, "offset"), out offset);
            if (!int.TryParse(Get(parameters, "count"), out count) || count <= 0)
            {
                count = hits.Count;
            }
            MSC_PageSearch search = new MSC_PageSearch { pagesummary = hits.Skip(offset).Take(count).ToArray() };
            SetCounts(search, parameters, hits.Count, search.pagesummary.Length);
            return search;
        }
    }
}
