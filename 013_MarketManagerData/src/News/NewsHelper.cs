/*
 * Connects one consumer, identified by a string id, to one news search on the shared news server,
 * and turns the server's search-cache changes into per-search Recap and Change events. Request
 * stores the parameters, raises ParameterChange, hooks SearchCache_OnChange into the cache through
 * SimulateRecapAndSubscribeChanged and registers this helper as a consumer; Release and Dispose
 * undo the hook and the registration. The nested static factory turns NewsSearchParameters into a
 * Lucene-style NewsQuery with a time window, keeping the last query built in a static field that
 * Invalidate clears.
 */
using System;
using MarketManager.Core;
using TimeZone = MarketManager.Core.TimeZone;

namespace MarketManager.Data.News
{
    /// <summary>
    /// 	Mit dem NewsHelper kann man Suchanfragen und Antworten trennen.
    /// 	Es können mehrere Request, Recap, Change Methoden aufgerufen werden.
    /// 	Dafür sind dann auch mehrere Recap und Change EventHandler nötig.
    /// </summary>
    public class NewsHelper : IDisposable
    {
        /// <summary>
        /// Payload of ParameterChange: the parameters just set by Request and the helper's id,
        /// captured at construction and exposed read-only.
        /// </summary>
        public class NewsSearchParametersChangedEventArgs : EventArgs
        {
            NewsSearchParameters nsp;
            string id;

            public NewsSearchParametersChangedEventArgs(NewsSearchParameters nsp, string id)
            {
                this.nsp = nsp;
                this.id = id;
            }

            public NewsSearchParameters GetNewsSearchParameters
            {
                get { return nsp; }
            }

            public string GetId
            {
                get { return id; }
            }
        }
        ///<summary>
        ///  Dieses event tritt auf falls die Parameter geändert werden sollen für diese Anfrage.
        ///</summary>
        public event EventHandler<NewsSearchParametersChangedEventArgs> ParameterChange;

        ///<summary>
        ///  Dieses Event tritt auf falls ein Recap für diese Anfrage zu sehen ist.
        ///</summary>
        public event EventHandler<SearchCache.SearchCacheChangedEventArgs> Recap;

        ///<summary>
        ///  Dieses Event tritt auf falls ein Change für diese Anfrage zu sehen ist.
        ///</summary>
        public event EventHandler<SearchCache.SearchCacheChangedEventArgs> Change;

        private NewsSearchParameters newsSearchPrameters;

        ///<summary>
        ///  Gibt die Parameter dieser Anfrage.
        ///</summary>
        public NewsSearchParameters GetNewsSearchParameters
        {
            get { return newsSearchPrameters; }
        }
        string id;

        ///<summary>
        ///  Identifiziert diese Anfrage.
        ///</summary>
        public string GetId
        {
            get { return id; }
        }

        DataCore dataCore;

        //  Indiziert, ob die Anfrage-Parameter in einem sehr wichtigen Control verwendet werden.
        //  Derzeit gilt dieser Wert nur für den NewsFilterHandler.
        bool newsControlReferenced;
        public bool NewsControlReferenced
        {
            get
            {
                return newsControlReferenced;
            }

            set
            {
                newsControlReferenced = value;
            }
        }

        private NewsHelper() :
            this(string.Empty, null)
        {
        }

        ///<summary>
        ///  Konstruktor für den NewsHelper.
        ///</summary>
        public NewsHelper(string id, DataCore dataCore)
        {
            // Only id and DataCore are stored here; no parameters are set and nothing is
            // requested, so this helper is neither hooked to the cache nor registered with the
            // server until Request is called.
            this.id = id;
            this.dataCore = dataCore;
        }

        ///<summary>
        ///  Konstruktor für den NewsHelper.
        ///</summary>
        ///<param name="id">Der Name des Controls.</param>
        ///<param name="nsp">Die Parameter für die Anfrage.</param>
        public NewsHelper(string id, DataCore dataCore, NewsSearchParameters nsp)
            : this(id, dataCore, nsp, false)
        {
        }

        ///<summary>
        ///  Konstruktor für den NewsHelper.
        ///</summary>
        ///<param name="id">Der Name des Controls.</param>
        ///<param name="nsp">Die Parameter für die Anfrage.</param>
        ///<param name="newsControlReferenced">Gibt an, ob die Anfrage von einem sehr wichtigen Control aus erfolgt, z. B. dem NewsFilterHandler.</param>
        public NewsHelper(string id, DataCore dataCore, NewsSearchParameters nsp, bool newsControlReferenced)
        {
            this.id = id;
            newsSearchPrameters = nsp;
            this.dataCore = dataCore;
            this.newsControlReferenced = newsControlReferenced;

            // Issues the request at once; no handler can be attached yet, so ParameterChange is
            // not raised for this first call, and any Recap or Change raised synchronously during
            // it goes unobserved.
            Request(nsp);
        }

        /// <summary>
        /// Replaces the stored parameters, asks the cache to simulate a recap for the SearchId
        /// while subscribing SearchCache_OnChange, then registers this helper with the server as a
        /// consumer of that search. Release always acts on the parameters stored last, so call it
        /// before a Request with new parameters if the old search is to be released.
        /// </summary>
        public void Request(NewsSearchParameters nsp)
        {
            newsSearchPrameters = nsp;

            // only necessary for terminalcache
            if (ParameterChange != null)
            {
                ParameterChange(this, new NewsSearchParametersChangedEventArgs(newsSearchPrameters, id));
            }

            // The cache handler is attached before the server request, so results the server
            // pushes for this search find the handler already in place.
            dataCore.NewsServer.SearchCache.SimulateRecapAndSubscribeChanged(newsSearchPrameters.SearchId, SearchCache_OnChange);
            dataCore.NewsServer.Request(this, newsSearchPrameters);
        }

        /// <summary>
        /// Detaches the cache handler and drops this helper as consumer of the current SearchId; in
        /// NewsServerXML the server search itself ends only when its last consumer is released.
        /// </summary>
        public void Release()
        {
            dataCore.NewsServer.SearchCache.Changed -= SearchCache_OnChange;
            dataCore.NewsServer.Release(this, newsSearchPrameters);
        }

        /// <summary>
        /// Runs for every change on the shared search cache, hence the SearchId filter. Recap and
        /// SimulatedRecap both surface as Recap, Update surfaces as Change, and any other change
        /// type is dropped.
        /// </summary>
        private void SearchCache_OnChange(object consumer, SearchCache.SearchCacheChangedEventArgs e)
        {
            if (e.SearchId.Equals(newsSearchPrameters.SearchId))
            {
                switch (e.ChangeType)
                {
                    case SearchCache.SearchCacheChangeType.Recap:
                    case SearchCache.SearchCacheChangeType.SimulatedRecap:
                        if (Recap != null)
                        {
                            Recap(this, e);
                        }
                        break;

                    case SearchCache.SearchCacheChangeType.Update:
                        if (Change != null)
                        {
                            Change(this, e);
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        #region IDisposable Member

        /// <summary>
        /// Releases the search first, because Release still needs the DataCore and parameters;
        /// after the references are cleared this helper can no longer reach the server.
        /// </summary>
        public void Dispose()
        {
            Release();
            dataCore = null;
            newsSearchPrameters = null;
            id = null;
        }
        #endregion
    }

    /// <summary>
    /// Builds NewsQuery objects: one overload takes a ready query string and window, the other
    /// assembles the query text from NewsSearchParameters.
    /// </summary>
    internal static class NewsSearchParametersFactory
    {
        /// <summary>
        /// Holds the query from the most recent parameter-based GetNewsQuery call; it is reset at
        /// the start of each such call and by Invalidate, and is never read to skip rebuilding.
        /// </summary>
        private static GALSATO.MarketServer.MSASubscriber.News.NewsQuery newsQuery;

        /// <summary>
        /// Passes the string through unchanged with the given from and to bounds; any exception
        /// from the builder is logged and yields null, which callers must handle.
        /// </summary>
        internal static GALSATO.MarketServer.MSASubscriber.News.NewsQuery GetNewsQuery(string lucenceString, DateTime from, DateTime to)
        {
            GALSATO.MarketServer.MSASubscriber.News.NewsQuery result = null;

            GALSATO.MarketServer.MSASubscriber.News.NewsQuery.Builder newsQueryBuilder = GALSATO.MarketServer.MSASubscriber.News.NewsQuery.CreateBuilder();
            try
            {
                newsQueryBuilder = newsQueryBuilder.WithFrom(from);
                newsQueryBuilder = newsQueryBuilder.WithTo(to);
                result = newsQueryBuilder.Build(lucenceString);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Es kann kein Lucence-String erzeugt werden.");
                AppUtils.Logger.Info(ex.ToString());
            }
            return result;
        }


        /// <summary>
        /// Returns null when no criteria group is active, for example when every Use flag is false
        /// or every enabled group's first Value is null.
        /// </summary>
        internal static GALSATO.MarketServer.MSASubscriber.News.NewsQuery GetNewsQuery(NewsSearchParameters nsp)
        {
            newsQuery = null;

            // Categories and provider codes exclude each other: IsProviderCodeBasedSearch decides
            // which of the two can take part, and provider codes also need a non-empty string.
            bool useCategories = (!nsp.IsProviderCodeBasedSearch && nsp.Categories.Value != null && nsp.UseCategories);
            bool useProviderCodes = (nsp.IsProviderCodeBasedSearch && (!String.IsNullOrEmpty(nsp.ProviderCodes) && nsp.UseProviderCodes));
            bool useKeywords = (nsp.Keywords.Value != null && nsp.UseKeywords);
            bool useReferences = (nsp.References.Value != null && nsp.UseReferences);
            bool useProviders = (nsp.Providers.Value != null && nsp.UseProviders);
            bool useLanguages = (nsp.Languages.Value != null && nsp.UseLanguages);

            var anyOfTheseIsUsed = useCategories || useProviderCodes || useReferences || useProviders || useLanguages || useKeywords;

            if (anyOfTheseIsUsed)
            {
                GALSATO.MarketServer.MSASubscriber.News.NewsQuery.Builder newsQueryBuilder = GALSATO.MarketServer.MSASubscriber.News.NewsQuery.CreateBuilder();

                // The window runs from StartTimeStamp to EndTimeStamp when UseEndDate is set,
                // otherwise to NewsSearchParameters.MaxTimeStamp.
                var from = nsp.StartTimeStamp;
                var to = NewsSearchParameters.MaxTimeStamp;
                if (nsp.UseEndDate)
                {
                    to = nsp.EndTimeStamp;
                }

                // Both bounds go through universal time and then TimeZone.TimeZoneFfm.GetLocalTime
                // before reaching the builder.
                newsQueryBuilder = newsQueryBuilder.WithFrom(TimeZone.TimeZoneFfm.GetLocalTime(from.ToUniversalTime()));
                newsQueryBuilder.WithTo(TimeZone.TimeZoneFfm.GetLocalTime(to.ToUniversalTime()));

                string query = string.Empty;

                // Because anyOfTheseIsUsed is true here, this branch needs useKeywords to be true,
                // so the match-all query *:* is chosen exactly when keywords are the only
                // criterion and consist of the single value "*".
                if ((!useCategories && !useProviderCodes && !useReferences && !useProviders && !useLanguages) && (nsp.Keywords.Next == null) && ((nsp.Keywords.Value == "*") || !useKeywords))
                {
                    query = "*:*";
                    newsQuery = newsQueryBuilder.Build(query);
                    return newsQuery;
                }
                else
                {
                    // Each active group is wrapped in parentheses and joined to earlier ones with
                    // AND, in the fixed order topic, symbol, agency, language, text/headline;
                    // criteriaCount only decides whether the AND prefix is written. Example: one
                    // category A and one reference S give (( topic:A)) AND (( symbol:S)).
                    int criteriaCount = 0;
                    if (useCategories)
                    {
                        query += "(";
                        AddCriteria(ref query, "topic", nsp.Categories);
                        query += ")";
                        criteriaCount++;
                    }

                    if (useReferences)
                    {
                        if (criteriaCount > 0)
                        {
                            query += " AND (";
                        }
                        else
                        {
                            query += "(";
                        }
                        AddCriteria(ref query, "symbol", nsp.References);
                        query += ")";
                        criteriaCount++;
                    }

                    if (useProviders)
                    {
                        if (criteriaCount > 0)
                        {
                            query += " AND (";
                        }
                        else
                        {
                            query += "(";
                        }
                        AddCriteria(ref query, "agency", nsp.Providers);
                        query += ")";
                        criteriaCount++;
                    }

                    if (useLanguages)
                    {
                        if (criteriaCount > 0)
                        {
                            query += " AND (";
                        }
                        else
                        {
                            query += "(";
                        }
                        AddCriteria(ref query, "language", nsp.Languages);
                        query += ")";
                        criteriaCount++;
                    }

                    if (useKeywords)
                    {
                        // A lone "*" keyword adds nothing here, so other groups are not joined to
                        // a match-all term.
                        if ((nsp.Keywords.Value != "*" || nsp.Keywords.Next != null))
                        {
                            if (criteriaCount > 0)
                            {
                                query += " AND (";
                            }
                            else
                            {
                                query += "(";
                            }
                            // Keywords are matched in both text and headline: the two AddCriteria
                            // groups sit side by side inside one pair of parentheses with no
                            // operator between them, e.g. (( text:x)( headline:x)).
                            AddCriteria(ref query, "text", nsp.Keywords);
                            AddCriteria(ref query, "headline", nsp.Keywords);
                            query += ")";
                            criteriaCount++;
                        }
                    }

                    string searchQueryProviderCodeBased = null;

                    // Provider codes are parsed into a term tree and rendered as a Lucene string
                    // over the fields listed in NewsId.ProviderCodeFieldsRequest.
                    if (useProviderCodes)
                    {
                        searchQueryProviderCodeBased = Terms.Generators.LuceneGenerator.GetString(Terms.Parser.TermParser.Parse(nsp.ProviderCodes), NewsId.ProviderCodeFieldsRequest);
                    }

                    const string dummyCode = @"providercode:dummy"; // madige Sache :-)

                    // With other criteria present, the placeholder is ANDed on so the builder
                    // parses the combined query; the placeholder is then replaced in the built
                    // query's text by the provider-code string and the result is built again. This
                    // relies on newsQuery.Query.ToString() still containing providercode:dummy
                    // verbatim, and a Build exception here propagates to the caller.
                    if (!String.IsNullOrEmpty(query))
                    {
                        if (searchQueryProviderCodeBased != null)
                        {
                            query = query + " AND " + dummyCode;
                        }

                        newsQuery = newsQueryBuilder.Build(query);
                    }

                    if (searchQueryProviderCodeBased != null)
                    {
                        string adjustedQuery; // Query, die über den Provider-Code-Filter an MS geschickt wird

                        if (newsQuery != null)
                        {
                            adjustedQuery = newsQuery.Query.ToString().Replace(dummyCode, searchQueryProviderCodeBased);
                        }
                        else
                        {
                            // sonstige Filter nicht berücksichtigen, wenn sie z. B. nichts enthalten
                            adjustedQuery = searchQueryProviderCodeBased;
                        }

                        newsQuery = newsQueryBuilder.Build(adjustedQuery);
                    }
                }
            }
            return newsQuery;
        }

        /// <summary>
        /// Wraps one field name for the array overload.
        /// </summary>
        private static void AddCriteria(ref string query, string topic, NewsSearchParameter parameter)
        {
            AddCriteria(ref query, new string[] { topic }, parameter);
        }

        /// <summary>
        /// Appends one parenthesised group for a linked list of values, treating each element's
        /// Operator as the connector to the next element. The first value gets no connector; AndNot
        /// writes NOT; Or closes the current sub-group and opens a new one after OR; any other
        /// operator is written as its enum name in upper case. Example with A (Operator Or)
        /// followed by B: ( topic:A) OR( topic:B).
        /// </summary>
        private static void AddCriteria(ref string query, string[] topic, NewsSearchParameter parameter)
        {
            // syntax:  (A:(1  2)) AND B:4 (((A:2) OR (A:h)) AND (B:3) ) 
            string logicalQuery = string.Empty;
            // Connector to write before the next value; it stays Unknown until the first value is
            // written, so nothing precedes that value.
            NewsSearchParameter.LogicalOperator logicalOperator = NewsSearchParameter.LogicalOperator.Unknown;
            // True while a sub-group opened by "(" is still open; Or and the last element close
            // it, so each "(" gets one ")".
            bool logicalOperatorFirstPosition = true;

            logicalQuery += "(";

            while (parameter != null && parameter.Value != null)
            {
                // Skips a value already written as the last term or inside a closed group, so
                // repeated values appear once; a skipped value leaves the pending connector
                // unchanged.
                if (!logicalQuery.EndsWith(":" + parameter.Value) && !logicalQuery.Contains(":" + parameter.Value + ")"))
                {
                    if (logicalOperator != NewsSearchParameter.LogicalOperator.Unknown)
                    {
                        if (logicalOperator == NewsSearchParameter.LogicalOperator.AndNot)
                        {
                            logicalQuery += " NOT";
                        }
                        else if (logicalOperator == NewsSearchParameter.LogicalOperator.Or)
                        {
                            if (logicalOperatorFirstPosition)
                            {
                                logicalQuery += ")";
                                logicalOperatorFirstPosition = false;
                            }

                            logicalQuery += " " + logicalOperator.ToString().ToUpper();
                            logicalQuery += "(";
                            logicalOperatorFirstPosition = true;
                        }
                        else
                        {
                            logicalQuery += " " + logicalOperator.ToString().ToUpper();
                        }
                    }

                    // A "*" value becomes the match-all term *:* instead of field:value pairs.
                    if (!parameter.Value.Trim().Equals("*"))
                    {
                        for (int i = 0; i < topic.Length; i++)
                        {
                            if (i == 0)
                            {
                                logicalQuery = logicalQuery + " " + topic[i] + ":" + parameter.Value;
                            }
                            else
                            {
                                // With several fields and a pending AndNot, NOT is repeated before
                                // each further field term as well.
                                if (logicalOperator == NewsSearchParameter.LogicalOperator.AndNot)
                                {
                                    logicalQuery += " NOT";
                                }

                                logicalQuery = logicalQuery + " " + topic[i] + ":" + parameter.Value;
                            }
                        }
                    }
                    else
                    {
                        logicalQuery += "*:*";
                    }

                    logicalOperator = parameter.Operator;
                }
                // Checked even when the last value was skipped as a duplicate, so the group is
                // still closed.
                if (parameter.Next == null)
                {
                    if (logicalOperatorFirstPosition)
                    {
                        logicalQuery += ")";
                        logicalOperatorFirstPosition = false;
                    }
                }
                parameter = parameter.Next;
            }
            query = query + logicalQuery;
        }


        /// <summary>
        /// Turns a value list into an MSANewsSearchCriteria for one field: the first element gets
        /// Or and each later element gets the Operator of the element before it, cast by numeric
        /// value to the server's operator enum and paired with the contains comparison;
        /// logicalSearchOperator sets how the whole criteria combines.
        /// </summary>
        private static GALSATO.MarketServer.MSASubscriber.MSANewsSearchCriteria GetCriteria(string topic, NewsSearchParameter parameter, GALSATO.MarketServer.Core.enumLogicalSearchOperator logicalSearchOperator)
        {
            var criteria = new GALSATO.MarketServer.MSASubscriber.MSANewsSearchCriteria(topic);

            var logicalOperator = NewsSearchParameter.LogicalOperator.Unknown;
            var lastOperator = NewsSearchParameter.LogicalOperator.Unknown;

            int i = 0;
            while (parameter != null && parameter.Value != null)
            {
                if (i == 0)
                {
                    logicalOperator = NewsSearchParameter.LogicalOperator.Or; // first element
                    lastOperator = parameter.Operator;
                    i++;
                }
                else
                {
                    logicalOperator = lastOperator;
                    lastOperator = parameter.Operator;
                }
                criteria.AddSearchElement(new GALSATO.MarketServer.MSASubscriber.MSANewsSearchElement(parameter.Value, (GALSATO.MarketServer.Core.enumLogicalSearchOperator)logicalOperator, GALSATO.MarketServer.Core.enumSearchOperator.contains));
                parameter = parameter.Next;
            }
            criteria.LogicalOperator = logicalSearchOperator;

            return criteria;
        }

        /// <summary>
        /// Clears the static query left by the last parameter-based GetNewsQuery call.
        /// </summary>
        public static void Invalidate()
        {
            newsQuery = null;
        }
    }
}
