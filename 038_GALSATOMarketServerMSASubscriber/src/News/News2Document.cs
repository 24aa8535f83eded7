/*
 * Builds a Lucene document from a news record so it can be indexed alone in memory and queried.
 * Identifier-like values become single untokenized, lower-cased terms without norms, frequencies
 * or positions, so a query must match a value whole. Headline and text are analyzed and keep term
 * vectors with positions and offsets for highlighting. No field is stored, so the document only
 * serves matching, never retrieval, and null or empty values add nothing.
 */
using System.Collections.Generic;
using Lucene.Net.Documents;
using Lucene.Net.Index;

namespace GALSATO.MarketServer.MSASubscriber.News
{
  public static class News2Document
  {
    public static readonly string FieldAgency = "agency";
    public static readonly string FieldLanguage = "language";
    public static readonly string FieldSymbol = "symbol";
    public static readonly string FieldTopic = "topic";
    public static readonly string FieldHeadline = "headline";
    public static readonly string FieldText = "text";
    public static readonly string FieldCategory = "category";
    public static readonly string FieldSector = "sector";
    public static readonly string FieldCountry = "country";
    public static readonly string FieldMarketSector = "marketSector";
    public static readonly string FieldFixedPageCodes = "fixedPageCodes";
    public static readonly string FieldProviderCode = "providercode";

    internal static Document Convert(NewsRecord r)
    {
      var d = new Document();

      // Provider and language are skipped when null or empty, so a missing element adds no field.
      AddSymbol(d, FieldAgency, r.Provider);
      AddSymbol(d, FieldLanguage, r.Language);

      // WKNs and ISINs share the symbol field, so a symbol query term can match either kind.
      AddSymbols(d, FieldSymbol, r.Wkns);
      AddSymbols(d, FieldSymbol, r.Isins);

      AddSymbols(d, FieldTopic, r.Topics);

      AddSymbols(d, FieldCategory, r.Categories);
      AddSymbols(d, FieldSector, r.Sectors);
      AddSymbols(d, FieldCountry, r.Countries);
      AddSymbols(d, FieldMarketSector, r.MarketSectors);
      AddSymbols(d, FieldFixedPageCodes, r.FixedPageCodes);

      // The provider code field repeats page codes, countries, categories and sectors, so one term
      // on it can match a value from any of those four lists.
      AddSymbols(d, FieldProviderCode, r.FixedPageCodes);
      AddSymbols(d, FieldProviderCode, r.Countries);
      AddSymbols(d, FieldProviderCode, r.Categories);
      AddSymbols(d, FieldProviderCode, r.Sectors);

      Tokenized(d, FieldHeadline, r.Headline);
      Tokenized(d, FieldText, r.Text);
      return d;
    }

    private static void AddSymbols(Document d, string field, IEnumerable<string> symbols)
    {
      // The sequence must not be null; NewsRecord returns an empty sequence when a list element is
      // absent.
      foreach (var s in symbols)
        AddSymbol(d, field, s);
    }

    private static void AddSymbol(Document result, string field, string symbol)
    {
      if (!string.IsNullOrEmpty(symbol))
        NoNorms(result, field, symbol);
    }

    private static void NoNorms(Document d, string name, string value)
    {
      // Untokenized fields skip the analyzer, so lower-casing happens here; the query side's
      // default analyzer lower-cases too, which keeps both sides matching.
      d.Add(Field(name, value.ToLower(), Lucene.Net.Documents.Field.Store.NO, Lucene.Net.Documents.Field.Index.NOT_ANALYZED_NO_NORMS));
    }

    private static Field Field(string name, string value, Field.Store store, Field.Index index)
    {
      // DOCS_ONLY records only whether a term occurs, not how often or where.
      var result = new Field(name, value, new FieldType(Lucene.Net.Documents.Field.TranslateFieldType(store, index,
        Lucene.Net.Documents.Field.TermVector.NO)) { IndexOptions = IndexOptions.DOCS_ONLY });
      return result;
    }

    private static void Tokenized(Document d, string field, string value)
    {
      // Term vectors with positions and offsets let the highlighter rebuild a token stream for
      // this field from the index.
      if (!string.IsNullOrEmpty(value))
        d.Add(new Field(field, value, Lucene.Net.Documents.Field.Store.NO, Lucene.Net.Documents.Field.Index.ANALYZED, Lucene.Net.Documents.Field.TermVector.WITH_POSITIONS_OFFSETS));
    }
  }
}
