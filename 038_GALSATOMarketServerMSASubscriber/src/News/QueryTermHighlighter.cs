/*
 * Marks query terms in a matched record's headline or text with a caller-supplied formatter. Token
 * streams are rebuilt from the term vectors in the record's one-document index, so the record must
 * already have been matched. Missing text or a missing query returns the input unchanged, and any
 * highlighting failure returns null.
 */
using System;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Search.Highlight;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Directory = Lucene.Net.Store.Directory;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  internal class QueryTermHighlighter : IQueryTermHighlighter
  {
    private readonly Query _query;
    private readonly NewsRecord _record;
    private readonly IFormatter _formatter;

    internal QueryTermHighlighter(Query query, NewsRecord record, IFormatter formatter)
    {
      _query = query;
      _record = record;
      _formatter = formatter;
    }

    public string HighlightedText
    {
      get { return Highlighted(News2Document.FieldText, _record.Text); }
    }

    public string HighlightedHeadline
    {
      get { return Highlighted(News2Document.FieldHeadline, _record.Headline); }
    }

    private string Highlighted(string field, string text)
    {
      return string.IsNullOrEmpty(text) || _query == null
               ? text
               : DoHighlight(text, field);
    }

    private string DoHighlight(string text, string field)
    {
      var hl = new Highlighter(_formatter, new QueryScorer(_query, field));

      hl.TextFragmenter = new SimpleFragmenter();

      try
      {
        // Document 0 is the only document in the record's index.
        var stream = TokenSources.GetTokenStreamWithOffsets(_record.IndexReader, 0, field);
        // Up to 2000 fragments are joined with no separator, and only fragments containing query
        // terms are returned.
        return hl.GetBestFragments(stream, text, 2000, "");
      }
      catch (Exception)
      {
        return null;
      }
    }
  }
}
