using MarketManager.Data.Metadata;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;
using System.Collections.ObjectModel;
using System;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represents a short text input box with the cabability to reset itself.
    /// </summary>
    internal class SearchParameterFunction : SearchParameterBase<SearchParameterValueFunction>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        public SearchParameterFunction(string id, string name, string field, MetadataConsumer searchType)
            : base(id, name, field,   SearchParameterInputType.TextBox, searchType)
        {
        }

        /// <summary>
        /// Clones the definition, like the other parameters; the value is not copied.
        /// </summary>
        public override SearchParameterBase Clone()
        {
            return new SearchParameterFunction(this.Id, this.Name, this.Field, this.SearchType);
        }

        /// <summary>
        /// Restoring from saved terms leaves the value unchanged for this parameter.
        /// </summary>
        public override void SetTerm(LinkedTerms terms)
        {
             
        }

        /// <summary>
        /// Returns the shared collection as it stands; nothing is built here, so it holds whatever
        /// was last put into it.
        /// </summary>
        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            return linkedtermsCollection.AsReadOnly();
        }

  

        /// <summary>
        /// Event signaling the reset of current contants.
        /// </summary>
        public event EventHandler Reseted;
        /// <summary>
        /// Raised only after base.Reset has finished, so handlers see the reset state.
        /// </summary>
        private void OnReseted(EventArgs e)
        {
            if (Reseted != null)
            {
                Reseted(this, e);
            }
        }

        public override void Reset()
        {
            base.Reset();
            this.OnReseted(EventArgs.Empty);
        }

        /// <summary>
        /// This parameter contributes no text to the readable summary.
        /// </summary>
        public override string ShowText()
        {
            return string.Empty;
        }

    }

   
}
