/*
 * Sends a yield-structure request for one input id and reports the outcome through the
 * search-completed event. DoSearch puts a YieldStructureParameters keyed by InputData.Id, plus any
 * additional parameters, into an asynchronous request. The web request server later calls one of
 * the two overridden callbacks. Each callback sets State back to Ready before raising the event:
 * success carries the parameters found under that id, and failure carries the exception.
 */
using System;

using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;

namespace MarketManager.Ui.Search.Wrapper {
    public class BNDYieldStructureWrapper : WrapperBase<BND_YieldStructure> {

        /// <summary>
        /// Chains to the two-argument constructor with a null core and null input, so DoSearch on
        /// such an instance throws until InputData is assigned.
        /// </summary>
        public BNDYieldStructureWrapper(): this(null, null) { }

        /// <summary>
        /// Constructor in use for legacy search controls
        /// </summary>
        public BNDYieldStructureWrapper(DataCore datacore, InputData inputData)
        {
            InputData = inputData;
            this.Datacore = datacore;
            SearchType = ControlType.YieldStructureSearch;
        }

        protected override void DoSearch()
        {
            if (InputData != null)  // is a legacy search control.
            {
                var request = new XmlInterfaceRequest<object>(this.succeededCallbackFunction, this.failedCallbackFunction);

                YieldStructureParameters parameters = new YieldStructureParameters(InputData.Id);
                // Extra parameters are copied only when some exist, so an empty list leaves the
                // request's own list unchanged.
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
            InputData input = InputData;
            YieldStructureParameters searchParameters = null;
            // If the response holds no entry for the input id, searchParameters stays null and the
            // event still reports CompletedSuccessfully.
            if (obj.TryGetValue(input.Id, out var result))
            {
                searchParameters = (YieldStructureParameters) result;
            }
            var args = new SearchCompletedEventArgs<BND_YieldStructure>(searchParameters, SearchState.CompletedSuccessfully, null, ControlType.YieldStructureSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }

        protected override void failedCallbackFunction(XmlInterfaceRequestBase<object> obj, Exception exception)
        {
            var args = new SearchCompletedEventArgs<BND_YieldStructure>(null, SearchState.ErrorOccured, exception, ControlType.YieldStructureSearch, InputData);

            State = SearchState.Ready;
            base.OnSearchCompleted(args);
        }
    }
}
