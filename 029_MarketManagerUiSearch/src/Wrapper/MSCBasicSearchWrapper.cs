/*
 * Sends a basic MSC search built from MSCBasicSearchInputData and reports the result or error
 * through the search-completed event. DoSearch casts InputData to the MSC input type and copies
 * its query, paging and sorting into a SearchParameters<MSC_BasicSearch>. It then appends any
 * additional parameters and starts the request with both callbacks attached. Either callback
 * returns State to Ready before raising the event.
 */
using System;

using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Search.Wrapper {
    public class MSCBasicSearchWrapper : WrapperBase<MSC_BasicSearch> {

        /// <summary>
        /// Constructor for unit tests.
        /// </summary>
        public MSCBasicSearchWrapper(): this(null, null) { }

        /// <summary>
        /// Constructor in use for legacy search controls
        /// </summary>

        public MSCBasicSearchWrapper(DataCore datacore, MSCBasicSearchInputData inputData)
        {
            InputData = inputData;

            this.Datacore = datacore;
            SearchType = ControlType.MSCBasicSearch;
        }

        protected override void DoSearch()
        {
            if (InputData != null)  // is a legacy search control.
            {
                // The cast throws InvalidCastException if InputData holds another InputData
                // subtype; the constructor itself accepts only MSCBasicSearchInputData.
                var input = (MSCBasicSearchInputData) InputData;
                var request = new XmlInterfaceRequest<object>(this.succeededCallbackFunction, this.failedCallbackFunction);
                var parameters = new SearchParameters<MSC_BasicSearch>(input.Id, input.Query, input.Offset, input.Count, input.SortBy, input.Ascending);

                // Additional parameters are appended only when the list is non-empty.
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
            var input = (MSCBasicSearchInputData)InputData;
            RequestParametersBase parameters = null;
            SearchParameters<MSC_BasicSearch> searchParameters = null;
            // A missing entry for input.Id leaves searchParameters null while the event still
            // reports success, so handlers have to check for null.
            if (obj.TryGetValue(input.Id, out parameters))
            {
                searchParameters = (SearchParameters<MSC_BasicSearch>)parameters;
            }
            var args = new SearchCompletedEventArgs<MSC_BasicSearch>(searchParameters, SearchState.CompletedSuccessfully, null, ControlType.MSCBasicSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }

        protected override void failedCallbackFunction(XmlInterfaceRequestBase<object> obj, Exception exception)
        {
            // The failure event carries the exception and no parameters, together with the
            // original input data so handlers can tell which search failed.
            var args = new SearchCompletedEventArgs<MSC_BasicSearch>(null, SearchState.ErrorOccured, exception, ControlType.MSCBasicSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }
    }
}
