/*
 * Runs a finder-groups search and reports the resulting FinderGroupTable through the
 * search-completed event. Before sending, DoSearch extends the input query with the quote-search
 * rules, or with the leverage-product rules when IsLeverageProductSearch is true. The flag
 * therefore has to be set before the search starts. The request carries the extended query, the
 * fixed name MSC_FinderGroups and any additional parameters. Both callbacks return State to Ready
 * and raise the event.
 */
using System;
using System.Collections.Generic;
using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Search.Wrapper {
    public class MSCFinderGroupsWrapper : WrapperBase<FinderGroupTable> {

        /// <summary>
        /// Constructor for unit tests.
        /// </summary>
        public MSCFinderGroupsWrapper(): this(null, null) { }

        /// <summary>
        /// Constructor in use for legacy search controls
        /// </summary>
        public MSCFinderGroupsWrapper(DataCore datacore, MSCFinderGroupsInputData inputData)
        {
            InputData = inputData;

            this.Datacore = datacore;
            SearchType = ControlType.MSCFinderGroupsSearch;

            // Starting from an empty list gives the Count check in DoSearch a list to read, and
            // lets callers add block-type parameters before searching.
            AdditionalParameters = new List<RequestedBlockTypeParameter>();
        }

        /// <summary>
        /// Read only in DoSearch, where it picks which control type's rules extend the query; it
        /// defaults to false.
        /// </summary>
        private bool isLeverageProductSearch = false;

        public bool IsLeverageProductSearch
        {
            get { return isLeverageProductSearch; }
            set { isLeverageProductSearch = value; }
        }

        protected override void DoSearch()
        {
            if (InputData != null)  // is a legacy search control.
            {
                MSCFinderGroupsInputData input = (MSCFinderGroupsInputData)InputData;
                var request = new XmlInterfaceRequest<object>(this.succeededCallbackFunction, this.failedCallbackFunction);

                // Strings are immutable, so extending the local copy by ref leaves input.Query
                // unchanged; only actualQuery is extended and sent.
                string actualQuery = input.Query;

                if (!isLeverageProductSearch)
                    SearchQueryFactory.ExtendQuery(ControlType.QuoteSearch, ref actualQuery);
                else
                    SearchQueryFactory.ExtendQuery(ControlType.HebelExpressMassQuoteSearch, ref actualQuery);

                var parameters = new SearchParameters<FinderGroupTable>(input.Id, actualQuery, input.Offset, input.Count, input.SortBy, input.Ascending, "MSC_FinderGroups");

                if (AdditionalParameters.Count > 0)
                {
                    parameters.AdditionalParameters.AddRange(AdditionalParameters);
                }
                request.Add(parameters);

                var requestId = Datacore.WebRequestServer.BeginRequest(request);
            }
            else
            {
                throw new Exception("Input Data Required");
            }
        }

        protected override void succeededCallbackFunction(XmlInterfaceRequestBase<object> obj)
        {
            var input = (MSCFinderGroupsInputData)InputData;
            SearchParameters<FinderGroupTable> searchParameters = null;
            RequestParametersBase parameters = null;
            // No entry for input.Id leaves searchParameters null even though the event reports
            // success.
            if (obj.TryGetValue(input.Id, out parameters))
            {
                searchParameters = (SearchParameters<FinderGroupTable>)parameters;
            }
            var args = new SearchCompletedEventArgs<FinderGroupTable>(searchParameters, SearchState.CompletedSuccessfully, null, ControlType.MSCFinderGroupsSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }

        protected override void failedCallbackFunction(XmlInterfaceRequestBase<object> obj, Exception exception)
        {
            // On failure the event carries the exception and no parameters.
            var args = new SearchCompletedEventArgs<FinderGroupTable>(null, SearchState.ErrorOccured, exception, ControlType.MSCFinderGroupsSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }
    }
}
