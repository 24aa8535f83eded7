/*
 * Wraps one XML news element and reads each field through a relative XPath lookup on every
 * property access. Matching builds, on first use, an in-memory Lucene index holding only this
 * record as converted by News2Document, and keeps its searcher. Later queries and the
 * highlighter's index reader reuse that searcher, so the index reflects the XML as it was at the
 * first match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Directory = Lucene.Net.Store.Directory;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  public class NewsRecord
  {
    private readonly XmlNode _element;
    private IndexSearcher _searcher;
    private static readonly string[] EmptyElements = new string[0];
    private static readonly int MaxFieldLength = 16000;

    public static NewsRecord Create(string s)
    {
      var d = new XmlDocument();
      d.LoadXml(s);
      // Root shapes are tried in order pushnews, response, then a bare element; the first found
      // wins and none yields null.
      var e = d.SelectSingleNode("/pushnews/element");
      if (e == null)
      {
        e = d.SelectSingleNode("/response/element");
      }
      if (e == null)
      {
        e = d.SelectSingleNode("/element");
      }
      return e != null ? new NewsRecord(e) : null;
    }

    public static NewsRecord[] Create(Stream s)
    {
      var d = new XmlDocument();
      d.Load(s);
      // Collects element nodes under a block at any depth; an empty list gives an empty array.
      var e = d.SelectNodes("//block/element");
      if (e == null)
      {
        return new NewsRecord[0];
      }

      var result = new NewsRecord[e.Count];
      for (var n = 0; n < e.Count; n++)
        result[n] = new NewsRecord(e[n]);
      return result;
    }

    private NewsRecord(XmlNode xElement)
    {
      _element = xElement;
    }

    public string Id
    {
      get { return NodeText("newsid"); }
    }

    public string Provider
    {
      get { return NodeText("provider"); }
    }

    public string Language
    {
      get { return NodeText("language"); }
    }

    public DateTime Date
    {
      // A missing date element makes Parse throw, and parsing follows the current culture.
      get { return DateTime.Parse(NodeText("date")); }
    }

    public int Priority
    {
      get
      {
        var s = NodeText("priority");
        // A missing or empty priority gives 0; non-numeric text throws.
        return string.IsNullOrEmpty(s) ? 0 : Convert.ToInt32(s);
      }
    }

    public string Headline
    {
      get { return NodeText("headline"); }
    }

    public string Teaser
    {
      get { return NodeText("teaser"); }
    }

    public string Text
    {
      get { return NodeText("text"); }
    }

    public IEnumerable<string> Selectors
    {
      get { return NodeElements("selectors"); }
    }

    public IEnumerable<string> Topics
    {
      get { return NodeElements("topics"); }
    }

    public IEnumerable<string> Isins
    {
      get { return NodeElements("isins"); }
    }

    public IEnumerable<string> Wkns
    {
      get { return NodeElements("wkns"); }
    }

    public IEnumerable<string> GalsatoSymbols
    {
      get { return NodeElements("vwdsymbols"); }
    }

    public IEnumerable<string> Categories
    {
      get { return NodeElements("categories"); }
    }

    public IEnumerable<string> Sectors
    {
      get { return NodeElements("sectors"); }
    }

    public IEnumerable<string> MarketSectors
    {
      get { return NodeElements("marketsectors"); }
    }

    public IEnumerable<string> Countries
    {
      get { return NodeElements("countries"); }
    }

    public IEnumerable<string> FixedPageCodes
    {
      get { return NodeElements("fixedPageCodes"); }
    }

    public IEnumerable<string> GetElements(string _tag)
    {
      return NodeElements(_tag);
    }

    public string GetText(string _tag)
    {
      return NodeText(_tag);
    }

    public XmlNode GetRootNode()
    {
      return _element;
    }

    private string NodeText(string name)
    {
      // The name is evaluated relative to the news element, so a plain name finds only a direct
      // child.
      var n = _element.SelectSingleNode(name);
      return n != null ? n.InnerText : null;
    }

    private IEnumerable<string> NodeElements(string name)
    {
      var c = _element.SelectSingleNode(name);
      // An absent container gives an empty sequence, never null, which News2Document.AddSymbols
      // relies on.
      return c == null ? EmptyElements : NodeElements(c.ChildNodes);
    }

    private static IEnumerable<string> NodeElements(XmlNodeList nodeList)
    {
      for (var i = 0; i < nodeList.Count; i++)
        yield return nodeList[i].InnerText;
    }

    internal bool Matches(Query newsQuery)
    {
      EnsureSearcher();

      // The index holds one document, so any hit means the record matches.
      return _searcher.Search(newsQuery, 1).TotalHits > 0;
    }

    internal IndexReader IndexReader
    {
      // Valid only after Matches has built the searcher; before that _searcher is null.
      get { return _searcher.IndexReader; }
    }

    private void EnsureSearcher()
    {
      if (_searcher == null)
        _searcher = CreateSearcher();
    }

    private IndexSearcher CreateSearcher()
    {
      var d = new RAMDirectory();

      // LimitTokenCountAnalyzer stops after 16000 tokens per field, so terms past that point in a
      // long text cannot match or be highlighted.
      var w = new IndexWriter(d, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48,
        new Lucene.Net.Analysis.Miscellaneous.LimitTokenCountAnalyzer(NewsAnalyzer.CreateNewsAnalyzer(), MaxFieldLength)) { OpenMode = OpenMode.CREATE });

      w.AddDocument(News2Document.Convert(this));
      // Disposing commits the document so the reader opened next can see it.
      w.Dispose();

      return new IndexSearcher(DirectoryReader.Open(d));
    }
  }
}
