/*
 * Parses query text into a Lucene query over several fields and tests single news records against
 * it. The builder gathers the default operator (OR unless changed), the fields (headline, text and
 * teaser by default) and optional date bounds, then hands the text to a multi-field parser that
 * uses the news analyzer. Matches applies the date bounds first and only then runs the Lucene
 * query. Each Matches call overwrites the stored record and result on the instance.
 */
namespace Teldetra.Net
{
    using System;
    using Analysis;
    using Lucene.Net.Index;
    using Lucene.Net.QueryParsers.Classic;
    using Lucene.Net.Search;

    public class NewsQuery
    {
        public class Builder
        {
            private Operator _operator = Operator.OR;
            private string[] _fields = DefaultFields;
            private DateTime? _from;
            private DateTime? _to;

            internal Builder()
            {
            }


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


            /// <summary>
            /// The given array replaces the default fields entirely instead of being added to them.
            /// </summary>
            public Builder WithFields(params string[] fields)
            {
                _fields = fields;
                return this;
            }


            /// <summary>
            /// With AND, every bare term becomes required; under the default OR, a term without "+"
            /// or "-" is optional.
            /// </summary>
            public Builder WithAndOperator()
            {
                _operator = Operator.AND;
                return this;
            }


            public NewsQuery Build(string query)
            {
                // Each Build creates a new analyzer and parser, and malformed query text makes
                // Parse throw a ParseException.
                var parser = new MultiFieldQueryParser(Lucene.Net.Util.LuceneVersion.LUCENE_48, _fields, NewsAnalyzer.CreateNewsAnalyzer());
                parser.DefaultOperator = _operator;
                return new NewsQuery(parser.Parse(query), _from, _to);
            }
        }


        public static Builder CreateBuilder()
        {
            return new Builder();
        }


        public static NewsQuery Create(string s)
        {
            return new Builder().Build(s);
        }


        private NewsRecord _record;
        private bool _match;


        public readonly DateTime? From;
        public readonly DateTime? To;
        public readonly Query Query;

        static readonly string[] DefaultFields = { News2Document.FieldHeadline, News2Document.FieldText, News2Document.FieldTeaser };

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
            _match = IsMatching();
            return _match;
        }


        private bool IsMatching()
        {
            // Both bounds are inclusive, so a record dated exactly From or To passes; Date parses
            // the record's text on every read and throws if it is missing or malformed.
            if (From.HasValue && _record.Date < From)
            {
                return false;
            }


            if (To.HasValue && _record.Date > To)
            {
                return false;
            }

            // With a null query, the date bounds alone decide the result.
            if (Query == null)
            {
                return true;
            }

            // The record builds and caches its own one-document index the first time this runs.
            return _record.Matches(Query);
        }

        private void EnsureMatch()
        {
            if (!_match)
            {
                throw new Exception("no match");
            }
        }
    }
}
