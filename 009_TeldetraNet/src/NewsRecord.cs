/*
 * Wraps one XML news element and reads its values through XPath lookups on that node whenever a
 * property is read, without caching them. The static Create methods accept an element under a
 * pushnews or response root, a bare element, or every element under a block in a stream. Matches
 * converts the record into a Lucene document, indexes it alone in memory with the news analyzer,
 * and searches that index. The searcher is built on the first match and reused for the life of the
 * record.
 */
namespace Teldetra.Net
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using Analysis;
    using Lucene.Net.Index;
    using Lucene.Net.Search;
    using Lucene.Net.Store;

    /// <summary>
    /// Represents a news record
    /// </summary>
    public class NewsRecord
    {
        /// <summary>
        /// The only data the record holds; changes to this node show up in later property reads.
        /// </summary>
        readonly XmlNode _element;

        /// <summary>
        /// Null until the first Matches call, so reading IndexReader before that throws a
        /// NullReferenceException.
        /// </summary>
        private IndexSearcher _searcher;


        /// <summary>Create an news record from an xml string</summary>
        /// <param name="s">The xml data for the news element</param>
        public static NewsRecord Create(string s)
        {
            var xmlDoc = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(s);

            // load the <element> node from pushnews
            var element = xmlDoc.SelectSingleNode("/pushnews/element");

            // try a <response> by rest service
            if (element == null)
            {
                element = xmlDoc.SelectSingleNode("/response/element");
            }

            // try element directly
            if (element == null)
            {
                element = xmlDoc.SelectSingleNode("/element");
            }

            // Returns null rather than throwing when none of the three paths match; malformed XML
            // already threw in LoadXml.
            return (element != null) ? new NewsRecord(element) : null;
        }


        public static NewsRecord[] Create(Stream s)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(s);

            // "//" finds element children of block nodes at any depth, in document order.
            var nodeList = xmlDoc.SelectNodes("//block/element");
            if (nodeList == null)
            {
                return new NewsRecord[0];
            }

            // Each record keeps a node from the same loaded document.
            var elements = new NewsRecord[nodeList.Count];
            for (int i = 0; i < nodeList.Count; i++)
            {
                elements[i] = new NewsRecord(nodeList[i]);
            }

            return elements;
        }


        // we don't use the constructor, because we'll parse xml with different structure
        // call the static parser functions to create a record from xml
        private NewsRecord(XmlNode xElement)
        {
            _element = xElement;
        }

        public string Id
        {
            get
            {
                return NodeText("newsid");
            }
        }


        public string Provider
        {
            get
            {
                return NodeText("provider");
            }
        }


        public string Language
        {
            get
            {
                return NodeText("language");
            }
        }


        public DateTime Date
        {
            get
            {
                // Parsing uses the current culture, and a missing date child passes null, so Parse
                // throws.
                return DateTime.Parse(NodeText("date"));
            }
        }

        public int Priority
        {
            get
            {
                var s = NodeText("priority");
                // A missing or empty priority gives 0, "5" gives 5, and non-numeric text makes
                // ToInt32 throw a FormatException.
                return string.IsNullOrEmpty(s) ? 0 : Convert.ToInt32(s);
            }
        }



        public string Headline
        {
            get
            {
                return NodeText("headline");
            }
        }

        public string Teaser
        {
            get
            {
                return NodeText("teaser");
            }
        }


        public string Text
        {
            get
            {
                return NodeText("text");
            }
        }

        /// <summary>
        /// Managed selectors
        /// </summary>
        public IEnumerable<string> Selectors
        {
            get
            {
                // Yields the inner text of each child of the named container; an absent container
                // yields nothing.
                return NodeElements("selectors");
            }
        }

        /// <summary>
        /// Topics
        /// </summary>
        public IEnumerable<string> Topics
        {
            get
            {
                return NodeElements("topics");
            }
        }


        public IEnumerable<string> Isins
        {
            get
            {
                return NodeElements("isins");
            }
        }


        public IEnumerable<string> Wkns
        {
            get
            {
                return NodeElements("wkns");
            }
        }


        public IEnumerable<string> GalsatoSymbols
        {
            get
            {
                return NodeElements("vwdsymbols");
            }
        }


        public IEnumerable<string> Categories
        {
            get
            {
                return NodeElements("categories");
            }
        }


        public IEnumerable<string> Sectors
        {
            get
            {
                return NodeElements("sectors");
            }
        }


        public IEnumerable<string> MarketSectors
        {
            get
            {
                return NodeElements("marketsectors");
            }
        }


        public IEnumerable<string> Countries
        {
            get
            {
                return NodeElements("countries");
            }
        }


        /// <summary>Get list of element values</summary>
        public IEnumerable<string> GetElements(string _tag)
        {
            // The tag is an XPath expression relative to the element, so a path like "a/b" reaches
            // nested nodes.
            return NodeElements(_tag);
        }


        /// <summary>Delivers the value of the first node that matches the tagname</summary>
        public string GetText(string _tag)
        {
            return NodeText(_tag);
        }

        /// <summary>
        /// Returns the root xml node of the xml structure
        /// </summary>
        public XmlNode GetRootNode()
        {
            return _element;
        }


        private string NodeText(string name)
        {
            // Takes only the first match, and InnerText joins the text of all its descendants.
            XmlNode n = _element.SelectSingleNode(name);
            return (n != null) ? n.InnerText : null;
        }


        static readonly string[] EmptyElements = new string[0];

        private IEnumerable<string> NodeElements(string name)
        {
            var n = _element.SelectSingleNode(name);
            // An absent container returns the shared empty array, never null, so callers can
            // enumerate without checks.
            return (n != null) ? NodeElements(n.ChildNodes) : EmptyElements;
        }


        /// <summary>
        /// Runs lazily on enumeration and yields every child node, not just elements; for example,
        /// &lt;wkns&gt;&lt;wkn&gt;710000.ETR&lt;/wkn&gt;&lt;/wkns&gt; yields "710000.ETR".
        /// </summary>
        private static IEnumerable<string> NodeElements(XmlNodeList nodeList)
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                yield return nodeList[i].InnerText;
            }
        }




        internal bool Matches(Query newsQuery)
        {
            EnsureSearcher();
            // The index holds only this record, so asking for a single hit is enough to tell 0
            // from 1.
            var hits = _searcher.Search(newsQuery, 1);
            return (hits.TotalHits > 0);
        }

        internal IndexReader IndexReader
        {
            get
            {
                return _searcher.IndexReader;
            }
        }


        private void EnsureSearcher()
        {
            if (_searcher == null)
            {
                _searcher = CreateSearcher();
            }
        }


        private IndexSearcher CreateSearcher()
        {
            var ramDirectory = new RAMDirectory();
            // Each field is capped at 16000 tokens, so query terms that occur only after that cap
            // can never match.
            var indexWriter = new IndexWriter(ramDirectory, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48,
                new Lucene.Net.Analysis.Miscellaneous.LimitTokenCountAnalyzer(Analysis.NewsAnalyzer.CreateNewsAnalyzer(), MaxFieldLength)) { OpenMode = OpenMode.CREATE });

            // create single record index
            indexWriter.AddDocument(News2Document.Convert(this));
            // Disposing the writer commits the document, and the reader opened next sees only
            // committed data.
            indexWriter.Dispose();

            return new IndexSearcher(DirectoryReader.Open(ramDirectory));
        }

        private static readonly int MaxFieldLength = 16000;
    }
}
