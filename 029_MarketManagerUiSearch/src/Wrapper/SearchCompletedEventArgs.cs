/*
 * Carries the outcome of one asynchronous search to handlers of the search-completed event. It
 * holds the state, the returned parameters or the error, the control type and input data that
 * started the search, and optionally a hidden metadata update. The constructor fixes these values,
 * and the protected setters let only derived classes change them.
 */
using System;
using System.Collections.Generic;

using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Ui.Search.Wrapper {
    public class SearchCompletedEventArgs<T>: EventArgs where T: class {
        private SearchState state;
        private SearchParameters<T> result = null;
        private Exception error = null;
        private ControlType controlType;
        /// <summary>
        /// Created empty for every instance and exposed without a setter, so handlers add to this
        /// one list rather than replace it.
        /// </summary>
        private List<object> additionalResult = new List<object>();

        private InputData inputData;
        private Dictionary<string, SearchMetadataEntries> hiddenMetadataUpdate; 

        public SearchCompletedEventArgs(SearchParameters<T> result, SearchState state, Exception error, ControlType controlType, InputData inputData, Dictionary<string, SearchMetadataEntries> hiddenMetadataUpdate)
        {
            this.result = result;
            this.state = state;
            this.error = error;
            this.controlType = controlType;
            this.inputData = inputData;

            this.hiddenMetadataUpdate = hiddenMetadataUpdate;
        }

        /// <summary>
        /// Overload for searches without hidden metadata; HiddenMetadataUpdate is then null.
        /// </summary>
        public SearchCompletedEventArgs(SearchParameters<T> result, SearchState state, Exception error, ControlType controlType, InputData inputData) :this(result, state, error, controlType, inputData, null)
        {
        }

        /// <summary>
        /// Null for failed searches and for responses lacking the input id, as the wrappers build
        /// these arguments.
        /// </summary>
        public SearchParameters<T> SearchParameters
        {
            get { return result; }
            protected set { result = value; }
        }

        public Dictionary<string, SearchMetadataEntries> HiddenMetadataUpdate
        {
            get { return hiddenMetadataUpdate; }
        }

        public SearchState State
        {
            get { return state; }
            protected set { state = value; }
        }

        public Exception Error
        {
            get { return error; }
            protected set { error = value; }
        }

        public ControlType ControlType
        {
            get { return controlType; }
            protected set { controlType = value; }
        }

        public InputData InputData
        {
            get { return inputData; }
            protected set { inputData = value; }
        }

        public List<object> AdditionalResult
        {
            get { return additionalResult; }
        }
    }
}
