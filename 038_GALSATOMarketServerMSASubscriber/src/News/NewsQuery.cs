/*
 * Parses a query string into a Lucene query over chosen fields, optionally bounded by dates, and
 * tests news records against it. Builder keeps defaults (headline and text, OR) until Build parses
 * with the same analyzer used for indexing. Matches remembers the record and its result, and
 * GetHighlighter needs the latest Matches call to have returned true, so calls on one instance
 * depend on order.
 */
using System;
using Lucene.Net.Search.Highlight;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Version = Lucene.Net.Util.LuceneVersion;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  public class NewsQuery
  {
    private static readonly string[] DefaultFields = { News2Document.FieldHeadline, News2Document.FieldText };
    private NewsRecord _record;
    private bool _match;

    public readonly DateTime? From;
    public readonly DateTime? To;
    public readonly Query Query;

    public static Builder CreateBuilder()
    {
      return new Builder();
    }
    public static NewsQuery Create(string s)
    {
      return new Builder().Build(s);
    }

    public class Builder
    {
      private string[] _fields = DefaultFields;
      private Operator _operator = Operator.OR;
      private DateTime? _from;
      private DateTime? _to;

      public Builder WithFrom(DateTime from)
      {
        _from = from;
        return this;
      }

      public Builder WithTo(DateTime to)
      {
        _to = to;
        return this;
      }

      public Builder WithFields(params string[] fields)
      {
        _fields = fields;
        return this;
      }


      public Builder WithAndOperator()
      {
        _operator = Operator.AND;
        return this;
      }

      internal Builder()
      {
      }


      public NewsQuery Build(string query)
      {
        // Non-tokenized fields such as symbol get one lower-cased token here, so "symbol:DE0001"
        // becomes the term "de0001", matching how News2Document indexed it.
        var p = new MultiFieldQueryParser(Version.LUCENE_48, _fields, NewsAnalyzer.CreateNewsAnalyzer());
        p.DefaultOperator = _operator;
        return new NewsQuery(p.Parse(query), _from, _to);
      }
    }

    internal NewsQuery(Query query, DateTime? from, DateTime? to)
    {
      Query = query;
      From = from;
      To = to;
    }

    public override string ToString()
    {
      return Query.ToString();
    }

    public bool Matches(NewsRecord record)
    {
      _record = record;
      // The result is kept so a later GetHighlighter can check that the current record matched.
      return _match = IsMatching();
    }

    public IQueryTermHighlighter GetHighlighter(IFormatter f)
    {
      // Throws on a fresh instance or when the last Matches returned false.
      EnsureMatch();
      return new QueryTermHighlighter(Query, _record, f);
    }

    public IQueryTermHighlighter GetHighlighter(string preTag, string postTag)
    {
      return GetHighlighter(new SimpleHTMLFormatter(preTag, postTag));
    }


    private bool IsMatching()
    {
      // Both bounds are inclusive; a record dated exactly From or To passes, and the date is read
      // only when a bound is set.
      if (From != null && _record.Date < From)
        return false;

      if (To != null && _record.Date > To)
        return false;

      // With no query, the date range alone decides.
      if (Query == null)
        return true;

      return _record.Matches(Query);
    }

    private void EnsureMatch()
    {
      if (!_match)
        throw new Exception("no match");
    }
  }
}
