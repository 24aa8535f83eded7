/*
 * Turns a date range search parameter into query terms and back. SetTerm reads one or two terms
 * from a LinkedTerms chain and sorts each into the lower or upper bound by its operator. GetTerm
 * writes the bounds back as a GE and an LE term. Both directions use the shared DateTimeformat
 * pattern, so dates round-trip without their time of day. Validate rejects an inverted range
 * before the base boundary checks, and ShowText renders the current value with the application's
 * translations and date settings.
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
using System.Globalization;

namespace MarketManager.Ui.Search
{
    class SearchParameterDateTimeRange : SearchParameterRangeBase<DateTime>
    {
        #region Variables

        /// <summary>
        /// Pattern shared by parsing in SetTerm and term output in GetTerm; since it is a public
        /// static field, changing it affects both directions and every instance at once.
        /// </summary>
        public static string DateTimeformat = "yyyy-MM-dd";

        #endregion

        #region Constructors & Destructor

        public SearchParameterDateTimeRange(string id, string name, string field, string lowerValueName, string higherValueName, DateTime? lowerValueMin, DateTime? lowerValueMax, DateTime? higherValueMin, DateTime? higherValueMax, MetadataConsumer searchType, string unit)
            : base(id, name, field, SearchParameterInputType.DateTimeRange, lowerValueName, higherValueName, lowerValueMin, lowerValueMax, higherValueMin, higherValueMax, searchType, unit)
        {
        }

        public SearchParameterDateTimeRange(string id, string name, string field, string lowerValueName, string higherValueName, MetadataConsumer searchType, string unit)
            : base(id, name, field, SearchParameterInputType.DateTimeRange, lowerValueName, higherValueName, null, null, null, null, searchType, unit)
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Includes hours, minutes and seconds, unlike the date-only DateTimeformat that SetTerm
        /// and GetTerm use.
        /// </summary>
        protected override string Format(DateTime value)
        {
            string format = "yyyy-MM-ddTHH:mm:ss";

            return value.ToString(format);
        }

        /// <summary>
        /// Special parameters are handed to SearchParametersSpecialTreatment. Otherwise an empty
        /// chain leaves Value untouched, and a non-empty one replaces Value even when no term
        /// parsed.
        /// </summary>
        public override void SetTerm(LinkedTerms terms)
        {
            if (IsSpecialParameter)
            {
                SearchParametersSpecialTreatment.SetTerm(this, terms);
            }
            else if (terms.HasHead())
            {
                // A new DateTimeFormatInfo is culture-independent, so parsing does not depend on
                // the user's locale settings.
                DateTimeFormatInfo dtfi = new DateTimeFormatInfo();
                Term term = terms.Head;
                DateTime dt = DateTime.MaxValue;

                DateTime? _lowerNull = null;

                DateTime? _higherNull = null;

                // Operators GE and GT fill the lower bound and LE and LT fill the upper one, so
                // strict and non-strict forms are not told apart. A value that does not match
                // DateTimeformat leaves the bound null, and any other operator on the head sets
                // neither bound.
                if (terms.Head.Operator == Operator.GE || terms.Head.Operator == Operator.GT)
                {
                    if (!DateTime.TryParseExact(term.Value.ToString(), DateTimeformat, dtfi, DateTimeStyles.None, out dt))
                    {
                        _lowerNull = null;
                    }
                    else
                    {
                        _lowerNull = dt;
                    }
                }
                else if (terms.Head.Operator == Operator.LE || terms.Head.Operator == Operator.LT)
                {
                    if (!DateTime.TryParseExact(term.Value.ToString(), DateTimeformat, dtfi, DateTimeStyles.None, out dt))
                    {
                        _higherNull = null;
                    }
                    else
                    {
                        _higherNull = dt;
                    }
                }
                // Also handle range in the expected order for safty
                if (terms.HasTail())
                {
                    // The tail is classified the same way and is read after the head, so if both
                    // carry the same kind of operator the tail's date wins.
                    if (terms.Tail.Operator == Operator.GE || terms.Tail.Operator == Operator.GT)
                    {
                        if (!DateTime.TryParseExact(terms.Tail.Value.ToString(), DateTimeformat, dtfi, DateTimeStyles.None, out dt))
                        {
                            _lowerNull = null;
                        }
                        else
                        {
                            _lowerNull = dt;
                        }
                    }
                    else if (terms.Tail.Operator == Operator.LE || terms.Tail.Operator == Operator.LT)
                    {
                        if (!DateTime.TryParseExact(terms.Tail.Value.ToString(), DateTimeformat, dtfi, DateTimeStyles.None, out dt))
                        {
                            _higherNull = null;
                        }
                        else
                        {
                            _higherNull = dt;
                        }
                    }
                }

                // Analyse Fieldinfo
                if (!this.IsSingleField)
                {
                    // For multi-field parameters the field of the current term decides FieldIndex;
                    // IndexOfField yields -1 when that field is not among Fields.
                    this.FieldIndex = IndexOfField(terms.Current.Field);
                }

                // Example: a head GE term whose value does not fit the pattern and a tail LE term
                // that does give a range with a null lower bound and a set upper bound.
                this.Value = new SearchParameterValueRangeBase<DateTime>(_lowerNull, _higherNull);
            }
        }

        /// <summary>
        /// Bounds are emitted only when validation is Valid, yet the chain is added even when it is
        /// empty. A disabled parameter therefore yields zero chains, and an enabled but invalid one
        /// yields one empty chain.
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

            if (IsSpecialParameter)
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
                    if (Value.LowerValue != null)
                    {
                        DateTime _lower = Convert.ToDateTime(Value.LowerValue);
                        // Only the date part goes into the term, formatted with the invariant
                        // culture, so the output matches what SetTerm parses back; any time of day
                        // is dropped here.
                        _term = new Term(Field, Operator.GE, _lower.ToString(DateTimeformat, CultureInfo.InvariantCulture), TermValuePrefix);
                        _linkedList.Add(_term);
                    }

                    if (Value.HigherValue != null)
                    {
                        DateTime _higher = Convert.ToDateTime(Value.HigherValue);
                        _term = new Term(Field, Operator.LE, _higher.ToString(DateTimeformat, CultureInfo.InvariantCulture), TermValuePrefix);
                        _linkedList.Add(_term);
                    }
                }

                // Finally add the up first one to the result set to be returned
                linkedtermsCollection.Add(_linkedList);
                return linkedtermsCollection.AsReadOnly();
            }
            catch (Exception ex)
            {
                // Any exception is logged at Info level, and the caller gets an empty collection
                // instead of the exception.
                AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
                linkedtermsCollection.Clear();
                return linkedtermsCollection.AsReadOnly();
            }
        }

        /// <summary>
        /// Builds a new instance from the constructor settings only; the current Value is not
        /// passed to the clone.
        /// </summary>
        public override SearchParameterBase Clone()
        {
            SearchParameterDateTimeRange clonedSearchParameter = new SearchParameterDateTimeRange(
                this.Id,
                this.Name,
                this.Field,
                this.LowerValueName,
                this.HigherValueName,
                this.LowerValueMin,
                this.LowerValueMax,
                this.HigherValueMin,
                this.HigherValueMax,
                this.SearchType,
                this.Unit
            );

            return clonedSearchParameter;
        }

        /// <summary>
        /// Clears both bounds first, then lets the base class finish its own reset.
        /// </summary>
        public override void Reset()
        {
            this.Value = new SearchParameterValueRangeBase<DateTime>(null, null);
            base.Reset();
        }

        /// <summary>
        /// Diese Funktion gibt für den Parameter eine Menschenlesbare Zeichenkette aus. Bestehen errors, wird eine leere Zeichenkette.
        /// </summary>
        /// <returns></returns>
        public override string ShowText()
        {
            // Unlike the integer range, text is produced whenever at least one bound is set,
            // whatever the validation state; with both bounds null the result is an empty string.
            if (Value != null && (Value.HigherValue != null || Value.LowerValue != null))
            {
                StringBuilder _text = new StringBuilder();
                _text.Append(AppUtils.Translations[Name]);
                _text.Append(": ");
                if (Value.LowerValue != null)
                {
                    _text.Append(AppUtils.Translations["UNIVERSAL.von_DP"] + " ");
                    // Uses the short date pattern from the application's DateTimeFormatInfo, so
                    // the display follows user settings while terms keep DateTimeformat.
                    _text.Append(Value.LowerValue.Value.ToString("d", AppUtils.Settings.DateTimeFormatInfo));;
                }
                if (Value.LowerValue != null && Value.HigherValue != null)
                {
                    _text.Append(" ");
                }
                if (Value.HigherValue != null)
                {
                    _text.Append(AppUtils.Translations["UNIVERSAL.bis_DP"] + " ");
                    _text.Append(Value.HigherValue.Value.ToString("d", AppUtils.Settings.DateTimeFormatInfo));
                }

                return _text.ToString();
            }

            return String.Empty;
        }

        public override SearchParameterValueValidation Validate(SearchParameterValueRangeBase<DateTime> value)
        {
            DateTime? lowertime = value.LowerValue;
            DateTime? highertime = value.HigherValue;

            // An inverted range is reported as a conflict on the lower value and returned before
            // the base checks run; equal bounds pass this test.
            if (lowertime != null && highertime != null && lowertime > highertime)
            {
                return SearchParameterValueValidation.RangeBoundaryConflictLower;
            }

            return base.Validate(value);
        }

        #endregion
    }
}
