/*
 * Turns a NewsRecord into an unstored Lucene Document. Identifier-like values (agency, language,
 * symbols, topics, categories, sectors, countries, market sectors) become lowercased, unanalyzed
 * terms without norms, indexed with documents only. Headline, teaser and text are analyzed and
 * keep term vectors with positions and offsets. Nothing is stored, so a hit can be found but its
 * values cannot be read back from the index. The field name constants are shared with
 * NewsAnalyzer, which picks its chain by these names.
 */
using System;
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Index;

namespace Teldetra.Net
{
    public static class News2Document
    {
        /// <summary>
        /// Queries must use these exact names, since both indexing and analyzer selection match on
        /// them.
        /// </summary>
        public static readonly String
            FieldAgency = "agency",
            FieldLanguage = "language",
            FieldSymbol = "symbol",
            FieldTopic = "topic",
            FieldHeadline = "headline",
            FieldTeaser = "teaser",
            FieldText = "text",
            FieldCategory = "category",
            FieldSector = "sector",
            FieldCountry = "country",
            FieldMarketSector = "marketSector";

        internal static Document Convert(NewsRecord r)
        {
            var d = new Document();
            // Provider and language are skipped when null or empty, so a missing element adds
            // no field instead of aborting the whole document.
            AddSymbol(d, FieldAgency, r.Provider);
            AddSymbol(d, FieldLanguage, r.Language);
            // WKNs and ISINs both go into the symbol field, so one symbol query matches either
            // kind of identifier.
            AddSymbols(d, FieldSymbol, r.Wkns);
            AddSymbols(d, FieldSymbol, r.Isins);
            AddSymbols(d, FieldTopic, r.Topics);
            AddSymbols(d, FieldCategory, r.Categories);
            AddSymbols(d, FieldSector, r.Sectors);
            AddSymbols(d, FieldCountry, r.Countries);
            AddSymbols(d, FieldMarketSector, r.MarketSectors);
            Tokenized(d, FieldHeadline, r.Headline);
            Tokenized(d, FieldTeaser, r.Teaser);
            Tokenized(d, FieldText, r.Text);
            return d;
        }

        private static void AddSymbols(Document d, String field, IEnumerable<String> symbols)
        {
            // A null collection throws here, unlike a null single value; null or empty entries
            // inside it are skipped by AddSymbol.
            foreach (var s in symbols)
                AddSymbol(d, field, s);
        }

        private static void AddSymbol(Document result, String field, String symbol)
        {
            if (!String.IsNullOrEmpty(symbol))
            {
                NoNorms(result, field, symbol);
            }
        }

        private static void NoNorms(Document d, String name, String value)
        {
            // Values are lowercased before indexing, so query terms for these fields must be
            // lowercased too, e.g. "ABC" is indexed as "abc".
            d.Add(Field(name, value.ToLower(), Lucene.Net.Documents.Field.Store.NO,
                Lucene.Net.Documents.Field.Index.NOT_ANALYZED_NO_NORMS));
        }

        private static Field Field(String name,
                                   String value,
                                   Field.Store store,
                                   Field.Index index)
        {
            // IndexOptions is overridden to DOCS_ONLY, so no frequencies or positions are kept;
            // phrase queries on these fields cannot match and repeated values do not raise scores.
            var d = new Field(name, value, new FieldType(Lucene.Net.Documents.Field.TranslateFieldType(store, index,
                Lucene.Net.Documents.Field.TermVector.NO)) { IndexOptions = IndexOptions.DOCS_ONLY });
            return d;
        }

        private static void Tokenized(Document d, String field, String value)
        {
            // A null or empty value adds no field at all.
            if (!String.IsNullOrEmpty(value))
                d.Add(new Field(field,
                    value,
                    Lucene.Net.Documents.Field.Store.NO,
                    Lucene.Net.Documents.Field.Index.ANALYZED,
                    Lucene.Net.Documents.Field.TermVector.WITH_POSITIONS_OFFSETS));
        }

    }
}
