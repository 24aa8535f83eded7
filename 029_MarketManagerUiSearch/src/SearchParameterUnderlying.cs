using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Parameters;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Core;
using MarketManager.Data.Search;
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represents an <see cref="Underlying"/> chooser.
    /// </summary>
    internal class SearchParameterUnderlying : SearchParameterBase<SearchParameterValueUnderlying>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        public SearchParameterUnderlying(string id, string name, string field, MetadataConsumer searchType)
            : base(id, name, field, SearchParameterInputType.Button, searchType)
        {
        }

        #region Validation

        /// <summary>
        /// Validates the parameter
        /// </summary>
        /// <param name="value">SearchParameterValue</param>
        /// <returns>SearchParameterValueValidation</returns>
        public override SearchParameterValueValidation Validate(SearchParameterValueUnderlying value)
        {
            // A null value counts as empty here, unlike the other parameters, which read value
            // members directly.
            if (value == null || value.IsEmpty)
            {
                return SearchParameterValueValidation.Empty;
            }

            return base.Validate(value);
        }

        #endregion

        #region GetTerm / SetTerm
        /// <summary>
        /// Sets the Value of the SearchParameter, with the value of the Term
        /// </summary>
        /// <param name="term">Term</param>
        public override void SetTerm(LinkedTerms terms)
        {
            //Special Parameter
            if (this.IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
                return;
            }

            // Only the code from the head term is restored. Name and the other fields stay empty,
            // so the summary falls back to the code until the value is looked up again. A null
            // Head throws, and there is no try block here.
            this.Value = new SearchParameterValueUnderlying(terms.Head.Value, string.Empty, string.Empty, string.Empty);
        }

        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            Term term;

            this.linkedtermsCollection.Clear();
            //Checks if the Parameter is disabled
            if (!Enabled)
            {
                return this.linkedtermsCollection.AsReadOnly();
            }

            // Special Parameter
            if (this.IsSpecialParameter)
            {
                return SearchParametersSpecialTreatment.GetTerm(this);
            }

            try
            {
                // Building the term reads Value.Value, so a Valid state with a null inner value
                // ends in the catch block and gives no terms.
                if (this.validation == SearchParameterValueValidation.Valid)
                {
                    term = new Term(this.Field, Operator.Equal, this.Value.Value.UnderlyingvwdCode, this.TermValuePrefix);

                    LinkedTerms LinkedTerms = new LinkedTerms();
                    LinkedTerms.Add(term);
                    //Workaround before: term cannot be null
                    if (!string.IsNullOrEmpty(term.Value))
                    {
                        this.linkedtermsCollection.Add(LinkedTerms);
                    }
                }
                
                return this.linkedtermsCollection.AsReadOnly();

            }
                 
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
                this.linkedtermsCollection.Clear();

                return this.linkedtermsCollection.AsReadOnly();

            }

        }

        #endregion

        #region Clone and Reset Methods
        /// <summary>
        /// Clones the SearchParameterUnderlying.
        /// </summary>
        /// <returns>The clone of a SearchParameterUnderlying</returns>
        public override SearchParameterBase Clone()
        {
            // The clone carries the definition only; the chosen underlying is not copied.
            SearchParameterUnderlying clone = new SearchParameterUnderlying(this.Id, this.Name, this.Field, this.SearchType);

            return clone;
        }

        /// <summary>
        /// Sets the SearchParameterUnderlying back to default value.
        /// </summary>
        public override void Reset()
        {
            this.Value = new SearchParameterValueUnderlying();
            base.Reset();
        }
        #endregion

        #region ShowText
        /// <summary>
        /// Returns the show text of the SearchParameter
        /// </summary>
        /// <returns>ShowText</returns>
        public override string ShowText()
        {            
            // An empty value gives an empty string, not a name with nothing after it.
            if (this.Value != null)
            {
                StringBuilder b = new StringBuilder();
                
                //Name
                b.Append(AppUtils.Translations[this.Name]);
                b.Append(": ");
                
                if (!this.Value.IsEmpty)
                {
                    // The display name is preferred, with the code as the fallback, e.g. after a
                    // restore from terms.
                    if (!string.IsNullOrEmpty(this.Value.Value.Name))
                    {
                        b.Append(this.Value.Value.Name);
                    }
                    else
                    {
                        b.Append(this.Value.Value.UnderlyingvwdCode);
                    }
                    return b.ToString();
                }
                
            }
            return string.Empty;
        }
        #endregion
    }
}
