/*
 * Wraps a free-text search parameter. SetTerm takes the value of the first term, and GetTerm
 * returns it as a single GW term. The stored SearchParameterValueText trims the text on
 * construction, and whitespace-only text counts as empty and never reaches a term.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Core;
using MarketManager.Data.Search;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Parameters;

namespace MarketManager.Ui.Search
{
    class SearchParameterText : SearchParameterBase<SearchParameterValueText>
    {

        #region Constructors & Destructor

        public SearchParameterText(string id, string name, string field, MetadataConsumer searchType, bool enabled, bool isInUserConfig)
            : this(id, name, field, searchType)
        {
            this.SetEnabling(enabled, EnablingCause.byValueChange);
            this.IsInUserConfig = isInUserConfig;

        }

        public SearchParameterText(string id, string name, string field, MetadataConsumer searchType)
            : base(id, name, field, SearchParameterInputType.TextBox, searchType)
        {
        }

        #endregion

        #region Functions

        public override SearchParameterValueValidation Validate(SearchParameterValueText value)
        {
            // Text that trims to nothing is Empty before any base check; for example, three spaces
            // give Empty.
            if (value.Text == null || string.IsNullOrEmpty(value.Text.Trim()))
            {
                return SearchParameterValueValidation.Empty;
            }
            return base.Validate(value);
        }

        public override void SetTerm(LinkedTerms terms)
        {
            if (IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
                return;
            }

            try
            {
                // Only the head term is used; further terms are ignored, and an empty chain leaves
                // Value unchanged.
                if (terms.MoveFirst() && terms.Head != null)
                {
                    Value = new SearchParameterValueText(terms.Head.Value);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and Value keeps its previous content.
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
            }
        }

        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            // Just a guard
            linkedtermsCollection.Clear();

            // Early exit
            if (!Enabled)
            {
                return linkedtermsCollection.AsReadOnly();
            }

            if (IsSpecialParameter)
            {
                return SearchParametersSpecialTreatment.GetTerm(this);
            }
            
            try
            {
                Term _term;
                // Set up temporary result list of term-lists
                LinkedTerms _linkedList = new LinkedTerms();

                // A chain is added only for a Valid value with non-empty text, so unlike the range
                // parameters an invalid parameter yields an empty collection.
                if (validation == SearchParameterValueValidation.Valid)
                {
                    _term = new Term(Field, Operator.GW, Value.Text, TermValuePrefix);
                    _linkedList.Head = _term;

                    if (!string.IsNullOrEmpty(_term.Value))
                    {
                        linkedtermsCollection.Add(_linkedList);
                    }
                }

                return linkedtermsCollection.AsReadOnly();
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
                linkedtermsCollection.Clear();
                return linkedtermsCollection.AsReadOnly();
            }
        }

        /// <summary>
        /// The clone gets the identifying settings only; the enabled state, IsInUserConfig and
        /// Value set on this instance are not passed on.
        /// </summary>
        public override SearchParameterBase Clone()
        {
            SearchParameterText clonedSearchParameter = new SearchParameterText(
                this.Id,
                this.Name,
                this.Field,
                this.SearchType
            );

            return clonedSearchParameter;
        }

        /// <summary>
        /// A null text gives an empty value before the base reset runs.
        /// </summary>
        public override void Reset()
        {
            this.Value = new SearchParameterValueText(null);
            base.Reset();
        }

        /// <summary>
        /// Diese Funktion gibt für den Parameter eine Menschenlesbare Zeichenkette aus. Bestehen errors, wird eine leere Zeichenkette.
        /// </summary>
        /// <returns></returns>
        public override string ShowText()
        {
            // Output is the translated name, a space and the text, with no colon, unlike the range
            // parameters.
            if (Value != null && !string.IsNullOrEmpty(Value.Text))
            {
                System.Text.StringBuilder _text = new System.Text.StringBuilder();
                _text.Append(AppUtils.Translations[Name]);
                _text.Append(" ");
                _text.Append(Value.Text);
                return _text.ToString();
            }

            return String.Empty;
        }

        #endregion
    }
}
