/*
 * Maps an integer range search parameter, covering one field or a choice among several, to query
 * terms and back. SetTerm takes the first term as the lower bound and the next one, if any, as the
 * upper bound. GetTerm emits them as GE and LE terms through GetTermForValue. A Unit of (Mio.)
 * makes the two directions scale by one million in opposite ways, so the UI works in millions
 * while terms hold full numbers. FieldIndex is set by SetTerm, cleared by Reset, and read by
 * Validate and ShowText for multi-field parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Search.Parameters;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Core;
using MarketManager.Data.Search;

namespace MarketManager.Ui.Search
{
    class SearchParameterIntRange : SearchParameterRangeBase<int>
    {
        #region Variables

        /// <summary>
        /// Unit text that switches on the million scaling in SetTerm and GetTermForValue; the match
        /// is exact and case-sensitive.
        /// </summary>
        private const string _millionKey = "(Mio.)";

        #endregion

        #region Constructors & Destructor

        public SearchParameterIntRange(string id, string name, string field, SearchParameterInputType inputType, string lowerValueName, string higherValueName, int? lowerValueMin, int? lowerValueMax, int? higherValueMin, int? higherValueMax, MetadataConsumer searchType, string unit)
            : base(id, name, field, inputType, lowerValueName, higherValueName, lowerValueMin, lowerValueMax, higherValueMin, higherValueMax, searchType, unit)
        {
        }

        public SearchParameterIntRange(string id, string name, string field, SearchParameterInputType inputType, string lowerValueName, string higherValueName, MetadataConsumer searchType, string unit)
            : base(id, name, field, inputType, lowerValueName, higherValueName, null, null, null, null, searchType, unit)
        {
        }

        /// <summary>
        /// Multi-field constructors take the candidate fields as a list, and the chosen one is
        /// tracked later through FieldIndex.
        /// </summary>
        public SearchParameterIntRange(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, string lowerValueName, string higherValueName, MetadataConsumer searchType, bool isDuplicatable)
            : base(id, name, fields, inputType, lowerValueName, higherValueName, null, null, null, null, searchType, isDuplicatable, null)
        {
        }

        public SearchParameterIntRange(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, string lowerValueName, string higherValueName, int? lowerValueMin, int? lowerValueMax, int? higherValueMin, int? higherValueMax, MetadataConsumer searchType, bool isDuplicatable, string unit)
            : base(id, name, fields, inputType, lowerValueName, higherValueName, lowerValueMin, lowerValueMax, higherValueMin, higherValueMax, searchType, isDuplicatable, unit)
        {
        }

        #endregion

        #region Functions

        protected override string Format(int value)
        {
            return value.ToString();
        }

        /// <summary>
        /// An inverted range is reported as Broken while no field is selected and as RangeInversion
        /// once one is. Example: lower 10 and higher 5 with FieldIndex -1 give Broken. A null value
        /// skips this check and goes straight to the base.
        /// </summary>
        public override SearchParameterValueValidation Validate(SearchParameterValueRangeBase<int> value)
        {
            // Basic validation check
            if (value != null)
            {
                if (value.HigherValue != null && value.LowerValue != null)
                {
                    if (value.LowerValue.Value > value.HigherValue.Value)
                    {
                        if (this.FieldIndex == -1)
                        {
                            return SearchParameterValueValidation.Broken;
                        }
                        else
                        {
                            return SearchParameterValueValidation.RangeInversion;
                        }
                    }
                }
            }

            // Default base validation check
            return base.Validate(value);
        }

        /// <summary>
        /// Unlike the date range, the operators are not inspected: position alone decides which
        /// bound a term fills, and terms after the second are ignored.
        /// </summary>
        public override void SetTerm(LinkedTerms terms)
        {
            if (this.IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
                return;
            }

            // Default Behaviour
            Term term;
            // Bounds are read as long so the million division can happen before narrowing to int.
            long? _lower = null;
            long? _higher = null;

            // When MoveFirst fails, both bounds stay null.
            if (terms.MoveFirst())
            {

                term = terms.Current;
                // Convert.ToInt64 throws on non-numeric text or on values outside the long range,
                // and nothing in this method catches it.
                _lower = Convert.ToInt64(term.Value);

                if (terms.HasNext())
                {
                    terms.MoveNext();
                    term = terms.Current;
                    _higher = Convert.ToInt64(term.Value);
                }
            }

            // Special things on Unit
            // ((ATTENTION - HACK
            if (Unit != null && Unit == _millionKey)
            {
                // Integer division truncates and null stays null, so 2500000 becomes 2 and a
                // missing upper bound stays missing.
                _lower = _lower / 1000000;
                _higher = _higher / 1000000;
            }

            // Analyse Fieldinfo
            if (!this.IsSingleField)
            {
                // terms.Current is the last term read, so with two terms the upper bound's field
                // decides FieldIndex.
                this.FieldIndex = IndexOfField(terms.Current.Field);
            }

            // The checked casts throw OverflowException when a bound, after any scaling, lies
            // outside the int range; this method does not catch it.
            this.Value = new SearchParameterValueRangeBase<int>(checked((int?)_lower), checked((int?)_higher));
        }

        /// <summary>
        /// As in the date range, an enabled but invalid parameter still returns one chain, here
        /// with no terms set.
        /// </summary>
        public override ReadOnlyCollection<LinkedTerms> GetTerm()
        {
            // Just a guard
            linkedtermsCollection.Clear();

            // Early exit
            if (!Enabled)
            {
                return linkedtermsCollection.AsReadOnly();
            }

            if (this.IsSpecialParameter)
            {
                return SearchParametersSpecialTreatment.GetTerm(this);
            }

            try
            {
                // Set up temporary result list of term-lists
                LinkedTerms _linkedList = new LinkedTerms();
                Term _term = null;

                if (validation == SearchParameterValueValidation.Valid)
                {
                    _term = GetTermForValue(Value.LowerValue, Operator.GE);
                    _linkedList.Head = _term;

                    if (Value.HigherValue != null)
                    {
                        _term = GetTermForValue(Value.HigherValue, Operator.LE);

                        if (_linkedList.Tail != null)
                        {
                            _linkedList.Tail.Next = _term;
                        }
                    }
                }

                // Finally add the up first one to the result set to be returned
                linkedtermsCollection.Add(_linkedList);
                return linkedtermsCollection.AsReadOnly();
            }
            catch (Exception ex)
            {
                // Failures are logged and turned into an empty collection.
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
                linkedtermsCollection.Clear();
                return linkedtermsCollection.AsReadOnly();
            }
        }

        /// <summary>
        /// Picks the single-field or multi-field constructor to match this instance. IsActive and
        /// IsInUserConfig are carried over, while Value and FieldIndex are not passed on.
        /// </summary>
        public override SearchParameterBase Clone()
        {
            SearchParameterIntRange clonedSearchParameter = null;


            if (this.IsSingleField)
            {
                clonedSearchParameter = new SearchParameterIntRange(
                    this.Id,
                    this.Name,
                    this.Field,
                    this.InputType,
                    this.LowerValueName,
                    this.HigherValueName,
                    this.LowerValueMin,
                    this.LowerValueMax,
                    this.HigherValueMin,
                    this.HigherValueMax,
                    this.SearchType,
                    this.Unit
                    );
            }
            else
            {
                clonedSearchParameter = new SearchParameterIntRange(
                    this.Id,
                    this.Name,
                    this.Fields,
                    this.InputType,
                    this.LowerValueName,
                    this.HigherValueName,
                    this.LowerValueMin,
                    this.LowerValueMax,
                    this.HigherValueMin,
                    this.HigherValueMax,
                    this.SearchType,
                this.isDuplicatable,
                this.Unit
                );

            }

            clonedSearchParameter.IsActive = this.IsActive;
            clonedSearchParameter.IsInUserConfig = this.IsInUserConfig;
            return clonedSearchParameter;
        }

        public override void Reset()
        {
            // -1 marks no field selected, which Validate reports as Broken or
            // MissingFieldSelection for a multi-field parameter.
            this.FieldIndex = -1;
            this.Value = new SearchParameterValueRangeBase<int>(null, null);
            base.Reset();
        }

        /// <summary>
        /// Diese Funktion gibt für den Parameter eine Menschenlesbare Zeichenkette aus. Bestehen errors, wird eine leere Zeichenkette.
        /// </summary>
        /// <returns></returns>
        public override string ShowText()
        {

            // Returns text only for a Valid value with at least one bound; otherwise the result is
            // an empty string.
            if (validation == SearchParameterValueValidation.Valid)
            {
                if (this.Value != null && (this.Value.HigherValue != null || this.Value.LowerValue != null))
                {
                    StringBuilder _text = new StringBuilder();
                    _text.Append(AppUtils.Translations[Name]);
                    if (!this.IsSingleField)
                    {
                        // The chosen field's name appears in parentheses only for multi-field
                        // parameters with a selection.
                        if (FieldIndex > -1)
                        {
                            _text.Append(" (");
                            _text.Append(this.Fields[FieldIndex].Name);
                            _text.Append(") ");
                        }
                    }
                    _text.Append(": ");
                    if (Value.LowerValue != null)
                    {
                        _text.Append(AppUtils.Translations["UNIVERSAL.von_DP"] + " ");
                        // Numbers use the application's NumberFormatInfo, and Unit follows each
                        // bound. With Unit (Mio.) and bounds 5 and 10, the text has the name, the
                        // translated from-label, 5 (Mio.), the translated to-label and 10 (Mio.).
                        _text.Append(Value.LowerValue.Value.ToString(AppUtils.Settings.NumberFormatInfo));
                        if (!string.IsNullOrEmpty(Unit))
                        {
                            _text.Append(" ");
                            _text.Append(Unit);
                        }
                    }
                    if (Value.LowerValue != null && Value.HigherValue != null)
                    {
                        _text.Append(" ");
                    }
                    if (Value.HigherValue != null)
                    {
                        _text.Append(AppUtils.Translations["UNIVERSAL.bis_DP"] + " ");
                        _text.Append(Value.HigherValue.Value.ToString(AppUtils.Settings.NumberFormatInfo));
                        if (!string.IsNullOrEmpty(Unit))
                        {
                            _text.Append(" ");
                            _text.Append(Unit);
                        }
                    }
                    return _text.ToString();
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Builds one term for a bound, scaling by one million when Unit is (Mio.). For example, 5
        /// becomes the term value 5000000, which SetTerm divides back to 5.
        /// </summary>
        private Term GetTermForValue(int? value, Operator op)
        {

            decimal _value = Convert.ToDecimal(value);
            Term _term = null;

            switch (this.Unit)
            {
                case _millionKey:
                    // Based on decimal we have to multiply with long for a exact integer-x.E+xx representation
                    _value = (decimal)(long)(_value * 1000000m);
                    _term = new Term(Field, op, _value.ToString(), TermValuePrefix);
                    break;
                default:
                    _term = new Term(Field, op, _value.ToString(), TermValuePrefix);
                    break;
            }

            return _term;
        }

        #endregion
    }
}
