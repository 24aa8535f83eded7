using MarketManager.Data.Metadata;
using System.Collections.ObjectModel;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Search.Parameters;
using MarketManager.Data.Search;
using System;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    internal class SearchParameterBool : SearchParameterBase<SearchParameterValueBool>
    {
        
        /// <summary>
        /// Null when the short constructor is used. Clone always uses that constructor, so a clone
        /// loses this value.
        /// </summary>
        private string searchValue = null;
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        public SearchParameterBool(string id, string name, string field, MetadataConsumer searchType)
            : base(id, name, field, SearchParameterInputType.TextBox, searchType)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        /// <param name="searchValue">Used as a replacement for the Value-Attribute from the ut</param>
        public SearchParameterBool(string id, string name, string field, MetadataConsumer searchType, string searchValue)
            : base(id, name, field, SearchParameterInputType.TextBox, searchType)
        {
            this.searchValue = searchValue;
        }


        public string SearchValue
        {
            get { return this.searchValue; }
        }


        /// <summary>
        /// Returns true if this parameter is having any user input, checked.
        /// </summary>
        public override bool HasValue
        { 
            // Only a checked box counts as user input; false is treated as no value.
            get 
            {
                if (base.Value != null)
                {
                    return this.Value.Value;
                }

                return false; 
            }
        }

        #region Validation
        /// <summary>
        /// Validates a <see cref="SearchParameterBool"/>
        /// </summary>
        /// <param name="value">A <see cref="SearchParameterValueBool"/></param>
        /// <returns>An <see cref="SearchParameterBool"/></returns>
        public override SearchParameterValueValidation Validate(SearchParameterValueBool value)
        {
            // Unchecked counts as empty, so no term is ever sent for false. The filter only
            // narrows to true.
            if (!value.Value)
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

                // If special handling cannot use the terms, the value becomes unchecked and marked
                // empty.
                if (!SearchParametersSpecialTreatment.SetTerm(this, terms))
                {
                    this.Value = new SearchParameterValueBool(false,true);
                }
                return;

            }
            this.Value = new SearchParameterValueBool(terms.Checked);
        }

        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
             Term term;
            LinkedTerms linkedTerm=null;
            this.linkedtermsCollection.Clear();

            //Checks if the Parameter is disabled
            if (!Enabled)
            {
                return this.linkedtermsCollection.AsReadOnly();
            }

            //Special Parameter
            if (this.IsSpecialParameter)
            {
                return SearchParametersSpecialTreatment.GetTerm(this);
            }

            try
            {
                if (this.validation == SearchParameterValueValidation.Valid)
                {
                    // bool.ToString gives "True" or "False", and after validation this is always
                    // "True".
                    term = new Term(this.Field, Operator.Equal, this.Value.Value.ToString(), this.TermValuePrefix);
                    linkedTerm = new LinkedTerms();
                    linkedTerm.Add(term);
                    //Workaround before: term cannot be null
                    if (!string.IsNullOrEmpty(term.Value))
                    {
                        this.linkedtermsCollection.Add(linkedTerm);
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
        /// Clones a <see cref="SearchParameterBool"/>.
        /// </summary>
        /// <returns>The clone of a <see cref="SearchParameterBool"/></returns>
        public override SearchParameterBase Clone()
        {
            SearchParameterBool clone = new SearchParameterBool(this.Id, this.Name,  this.Field, this.SearchType);

            return clone;
        }

        /// <summary>
        /// Sets the <see cref="SearchParameterBool"/> back to default value.
        /// </summary>
        public override void Reset()
        {
            this.Value = new SearchParameterValueBool(false);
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
            if (this.Value != null)
            {
                System.Text.StringBuilder text = new System.Text.StringBuilder();

                //Name
                text.Append(AppUtils.Translations[this.Name]);
                
                // Only a checked box adds text, the translated name alone; unchecked returns
                // empty.
                if (this.Value.Value)
                {
                    return text.ToString();
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
