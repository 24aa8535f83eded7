using MarketManager.Data.Metadata;
using System.Text;
using System;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Wrapper;
using System.Collections.ObjectModel;
using MarketManager.Core;
using MarketManager.Ui.Search.Parameters;

namespace MarketManager.Ui.Search
{
    internal class SearchParameterTwoSingleSelects : SearchParameterSelectBase<SearchParameterValueTwoSingleSelects>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">A unique non-empty identifier</param>
        /// <param name="name">A non-empty name for this parameter, currently not in use</param>
        /// <param name="field">A unique non-empty string that is later sent to the web service</param>
        /// <param name="metadata">Metadata which the selectable options will be loaded from</param>
        /// <param name="searchType">Search Type this parameter belongs to</param>
        public SearchParameterTwoSingleSelects(string id, string name, string field, SearchParameterMetadata metadata, MetadataConsumer searchType)
            : base(id, name, field, metadata, SearchParameterInputType.CheckBoxes, searchType)
        {
        }

        #region Validation
        /// <summary>
        /// Empty only when both bounds are missing; a single bound still counts as a range.
        /// </summary>
        public override SearchParameterValueValidation Validate(SearchParameterValueTwoSingleSelects value)
        {
            if ((value.KeyTo == null) && (value.KeyFrom == null))
            {
                this.validation = SearchParameterValueValidation.Empty;
                return this.validation;
            }
            return base.Validate(value);
        }
        #endregion

        #region GetTerm / SetTerm

        public override void SetTerm(LinkedTerms terms)
        {
            //Special Parameter
            if (this.IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
                return;
            }

            try
            {
                Term term;
                //Initial Value for from / to
                string from = null;
                string to = null;

                // The first term is read as "from" and the second, if present, as "to". A lone
                // smaller-or-equal term is read as the upper bound.
                if (terms.MoveFirst())
                {
                    //Gets the "from" Value
                    term = terms.Current;
                    if (term.Operator == Operator.SmallerOrEq)
                    {
                        to = term.Value;
                    }
                    else
                    {
                        from = term.Value;
                    }

                    //If there is still another term we set the second searchvalue
                    if (terms.HasNext())
                    {
                        terms.MoveNext();
                        term = terms.Current;
                        to = term.Value;
                    }

                }

                this.Value = new SearchParameterValueTwoSingleSelects(from, to);

            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so the previous value stays in place.
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());

            }
          
        }

        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            Term term;
            LinkedTerms LinkedTerms;

            // Cleared first so a disabled or invalid parameter never sends terms left over from an
            // earlier call.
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
                // Terms are built only when the last validation result was Valid. Validate must
                // run after every value change.
                if (this.validation == SearchParameterValueValidation.Valid)
                {
                    // Both bounds share one linked group; from 5 to 10 gives field >= 5 and field
                    // <= 10.
                    LinkedTerms = new LinkedTerms();
                    if (this.Value.KeyFrom != null)
                    {
                        term = new Term(this.Field, Operator.GreaterOrEq, Convert.ToString(this.Value.KeyFrom), this.TermValuePrefix);
                        LinkedTerms.Add(term);
                    }
                    if (this.Value.KeyTo != null)
                    {
                        term = new Term(this.Field, Operator.SmallerOrEq, Convert.ToString(this.Value.KeyTo), this.TermValuePrefix);
                        LinkedTerms.Add(term);
                    }
                    this.linkedtermsCollection.Add(LinkedTerms);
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
        /// Clones a SearchParameterTwoSingleSelects.
        /// </summary>
        /// <returns>The clone of a SearchParameterTwoSingleSelects</returns>
        public override SearchParameterBase Clone()
        {
            // The clone carries the definition only, not the current value or validation state.
            SearchParameterTwoSingleSelects clone = new SearchParameterTwoSingleSelects(this.Id, this.Name, this.Field, this.Metadata, this.SearchType);

            return clone;
        }

        /// <summary>
        /// Sets the SearchParameterTwoSingleSelect back to default value.
        /// </summary>
        public override void Reset()
        {
            // The value is replaced before base.Reset, so base logic runs against the cleared
            // value.
            this.Value = new SearchParameterValueTwoSingleSelects(null, null);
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
            if (this.Value != null &&
                (!string.IsNullOrEmpty(this.Value.KeyFrom) ||
                !string.IsNullOrEmpty(this.Value.KeyTo)   ) )
            {
                StringBuilder b = new StringBuilder();

                //Name
                b.Append(AppUtils.Translations[this.Name]);
                b.Append(": ");

                //From
                if (!string.IsNullOrEmpty(this.Value.KeyFrom))
                {
                    b.Append(AppUtils.Translations["UNIVERSAL.von_DP"] + " ");
                    b.Append(this.Value.KeyFrom);
                }

                // The space separates the two parts only when both are present, e.g. "Name: from 5
                // to 10".
                if (!string.IsNullOrEmpty(this.Value.KeyFrom) && !string.IsNullOrEmpty(this.Value.KeyTo))
                {
                    b.Append(" ");
                }

                //To
                if (!string.IsNullOrEmpty(this.Value.KeyTo))
                {
                    b.Append(AppUtils.Translations["UNIVERSAL.bis_DP"] + " ");
                    b.Append(this.Value.KeyTo);
                }
                return b.ToString();
            }
            return string.Empty;
        }



        #endregion
    }
}
