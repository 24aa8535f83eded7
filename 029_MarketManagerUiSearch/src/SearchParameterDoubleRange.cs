/*
 * A numeric range search parameter whose lower and upper bounds are nullable doubles. Validate
 * rejects a lower bound above the upper bound. SetTerm reads the first stored term as the lower
 * bound and a second term, if there is one, as the upper bound, then assigns Value so the setter
 * validates it. GetTerm does the reverse, emitting a ">=" term and an optional "<=" term only when
 * the parameter is enabled and valid. Parameters flagged as special are handed to
 * SearchParametersSpecialTreatment in both directions. With the million unit, values are scaled
 * between raw terms and the displayed value.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Text;
using MarketManager.Core;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
	internal class SearchParameterDoubleRange : SearchParameterRangeBase<double>
	{
		/// <summary>
		/// When Unit equals this key, SetTerm divides term values by 1,000,000 and GetTermForValue
		/// multiplies them back, so a term of "2500000" shows as 2.5.
		/// </summary>
		private const string _millionKey = "(Mio.)";
		/// <summary>
		/// Writes the scaled million value as a plain whole number with no group separators.
		/// </summary>
		private const string _formatString = "0";

		public SearchParameterDoubleRange(string id, string name, string field, SearchParameterInputType inputType, string lowerValueName, string higherValueName, double? lowerValueMin, double? lowerValueMax, double? higherValueMin, double? higherValueMax, MarketManager.Data.Metadata.MetadataConsumer searchType, string unit)
            : base(id, name, field, inputType, lowerValueName, higherValueName, lowerValueMin, lowerValueMax, higherValueMin, higherValueMax, searchType, unit) { }
		public SearchParameterDoubleRange(string id, string name, string field, SearchParameterInputType inputType, string lowerValueName, string higherValueName, MarketManager.Data.Metadata.MetadataConsumer searchType, string unit)
			: base(id, name, field, inputType, lowerValueName, higherValueName, null, null, null, null, searchType, unit) { }

		public SearchParameterDoubleRange(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, string lowerValueName, string higherValueName, MarketManager.Data.Metadata.MetadataConsumer searchType, bool isDuplicatable)
			: base(id, name, fields, inputType, lowerValueName, higherValueName, null, null, null, null, searchType, isDuplicatable, null) { }
        public SearchParameterDoubleRange(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, string lowerValueName, string higherValueName, double? lowerValueMin, double? lowerValueMax, double? higherValueMin, double? higherValueMax, MarketManager.Data.Metadata.MetadataConsumer searchType, bool isDuplicatable, string unit)
            : base(id, name, fields, inputType, lowerValueName, higherValueName, lowerValueMin, lowerValueMax, higherValueMin, higherValueMax, searchType, isDuplicatable, unit) { }

		/// <summary>
		/// Example: lower 5 and higher 3 is inverted. It returns Broken while no field is chosen
		/// (FieldIndex -1), and RangeInversion otherwise. Any other case defers to the base
		/// validation.
		/// </summary>
		public override SearchParameterValueValidation Validate(SearchParameterValueRangeBase<double> value)
		{
			if (value != null)
			{
				if (value.HigherValue.HasValue && value.LowerValue.HasValue)
				{
					if (value.LowerValue.Value > value.HigherValue.Value)
					{
						if (FieldIndex == -1)
						{
							return SearchParameterValueValidation.Broken;
						}

						return SearchParameterValueValidation.RangeInversion;
					}
				}
			}

			return base.Validate(value);
		}
		protected override string Format(double value)
		{
            // The invariant culture always uses '.' as the decimal separator, so 2.5 becomes "2.5"
            // whatever the user's culture is.
            return value.ToString(CultureInfo.InvariantCulture.NumberFormat);
		}

		#region Term Converter
		/// <summary>
		/// Creates a searchparameter value from linked terms with the MarketManager.Data.Search.Terms implementation.
		/// </summary>
		/// <param name="terms">linkedterms</param>
		public override void SetTerm(LinkedTerms terms)
		{
			if (IsSpecialParameter)
			{
				MarketManager.Ui.Search.Parameters.SearchParametersSpecialTreatment.SetTerm(this, terms);
			}
			else
			{
				Term curTerm;

				double? lowerValue = null;
				double? upperValue = null;

				// A single stored term only fills the lower bound, and the upper bound stays null.
				if (terms.MoveFirst())
				{
					// read value
					curTerm = terms.Current;
					lowerValue = ParseTermValue(curTerm.Value);
					if (terms.HasNext())
					{
						terms.MoveNext();
						curTerm = terms.Current;
						upperValue = ParseTermValue(curTerm.Value);
					}
				}

				// Umwandlung absoluter Werte in Mio.
				if ((Unit != null) && (Unit == _millionKey))
				{
					// A null bound stays null under lifted division, so only values that are
					// present get scaled.
					lowerValue = lowerValue / 1000000;
					upperValue = upperValue / 1000000;
				}

				// For a multi-field parameter, the field of the last term read picks FieldIndex.
				if (!IsSingleField)
				{
					// set field
					FieldIndex = IndexOfField(terms.Current.Field);
				}

				// Assigning Value runs the generic setter, which validates the value and raises
				// the before-change and changed events.
				Value = new MarketManager.Ui.Search.SearchParameterValueRangeBase<double>(lowerValue, upperValue);
			}
		}

		/// <summary>
		/// Creates linkedterms from SearchParameter value with the MarketManager.Data.Search.Terms implementation.
		/// </summary>
		/// <returns>linkedtermsArrayList</returns>
		public override ReadOnlyCollection<LinkedTerms> GetTerm()
		{
			// The shared collection is cleared on every call, so the returned view holds only the
			// current state. A disabled parameter therefore yields an empty collection.
			linkedtermsCollection.Clear();

			if (!Enabled)
			{
				return linkedtermsCollection.AsReadOnly();
			}

			if (IsSpecialParameter)
			{
				return MarketManager.Ui.Search.Parameters.SearchParametersSpecialTreatment.GetTerm(this);
			}
			else
			{
				try
				{
					LinkedTerms termtList = new LinkedTerms();

					Term term = null;
					// An invalid value still adds an empty LinkedTerms to the collection.
					if (validation == SearchParameterValueValidation.Valid)
					{
						// set lower value term
						term = GetTermForValue(Value.LowerValue, MarketManager.Data.Search.Operator.GreaterThanOrEqual);
						termtList.Head = term;

						// set higher value term
						if (Value.HigherValue.HasValue)
						{
							term = GetTermForValue(Value.HigherValue, MarketManager.Data.Search.Operator.LowerThanOrEqual);
							// The upper term is chained after the head through Tail.Next, which
							// keeps the order that SetTerm expects when it reads the terms back.
							if (termtList.Tail != null)
							{
								termtList.Tail.Next = term;
							}
						}
					}

					// add to list
					linkedtermsCollection.Add(termtList);

					return linkedtermsCollection.AsReadOnly();
				}
				catch (Exception ex)
				{
					// After logging, the collection is cleared, so callers get an empty view
					// rather than a partial one.
					AppUtils.Logger.Info("Exception: " + ex.ToString() + " Target site : " + ex.TargetSite.ToString());
					linkedtermsCollection.Clear();
					return linkedtermsCollection.AsReadOnly();
				}
			}
		}

		#endregion

		public override SearchParameterBase Clone()
		{
			SearchParameterDoubleRange clone = null;
			// Only the configuration, IsActive and IsInUserConfig are copied to the clone. The
			// current Value and FieldIndex are not.
			if (this.IsSingleField)
			{
                clone = new SearchParameterDoubleRange(Id, Name, Field, InputType, LowerValueName, HigherValueName, LowerValueMin, LowerValueMax, HigherValueMin, HigherValueMax, SearchType, Unit);
			}
			else
			{
                clone = new SearchParameterDoubleRange(Id, Name, Fields, InputType, LowerValueName, HigherValueName, LowerValueMin, LowerValueMax, HigherValueMin, HigherValueMax, SearchType, isDuplicatable, Unit);

			}

			clone.IsActive = IsActive;
			clone.IsInUserConfig = IsInUserConfig;
			return clone;
		}

		public override void Reset()
		{
			// FieldIndex is cleared before Value is assigned, so the setter validates the empty
			// range against the cleared field. base.Reset then disables the parameter.
			this.FieldIndex = -1;
			this.Value = new MarketManager.Ui.Search.SearchParameterValueRangeBase<double>(null, null);

			base.Reset();
		}

		public override string ShowText()
		{
			// Example: lower 1.5, higher 3 and unit "(Mio.)" produce the translated name, ": ",
			// the translated from-label with "1.5 (Mio.)", then the to-label with "3 (Mio.)".
			// Numbers are formatted in the user's number format.
			if (validation == SearchParameterValueValidation.Valid)
			{
				if ((Value != null) && (Value.HigherValue.HasValue || Value.LowerValue.HasValue))
				{
					StringBuilder sb = new StringBuilder();

					sb.Append(AppUtils.Translations[Name]);

					if (!IsSingleField)
					{
						if (FieldIndex > -1)
						{
							sb.Append(" (");
							sb.Append(Fields[FieldIndex].Name);
							sb.Append(") ");
						}
					}
					sb.Append(": ");

					if (Value.LowerValue.HasValue)
					{
						sb.Append(AppUtils.Translations["UNIVERSAL.von_DP"] + " ");
						sb.Append(Value.LowerValue.Value.ToString(AppUtils.Settings.NumberFormatInfo));
						if(!string.IsNullOrEmpty(Unit))
						{
							sb.Append(" ");
							sb.Append(Unit);
						}
					}

					if (Value.LowerValue.HasValue && Value.HigherValue.HasValue)
					{
						sb.Append(" ");
					}

					if (Value.HigherValue.HasValue)
					{
						sb.Append(AppUtils.Translations["UNIVERSAL.bis_DP"] + " ");
						sb.Append(Value.HigherValue.Value.ToString(AppUtils.Settings.NumberFormatInfo));
						if(!string.IsNullOrEmpty(Unit))
						{
							sb.Append(" ");
							sb.Append(Unit);
						}
					}

					return sb.ToString();
				}
			}

			return string.Empty;
		}

		#region helper

		/// <summary>
		/// Terms are written with the invariant culture; terms saved before in the user's culture
		/// (e.g. "2,5") are still read with it.
		/// </summary>
		private static double ParseTermValue(string value)
		{
			double result;
			return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : Convert.ToDouble(value);
		}

		private Term GetTermForValue(double? value, MarketManager.Data.Search.Operator op)
		{
			// A null bound converts to 0 here.
			decimal decimalValue = Convert.ToDecimal(value);

			Term t = null;

			switch (Unit)
			{
				// Multiplies back to absolute units and truncates toward zero through the long
				// cast, so 2.5 becomes 2500000.
				case _millionKey: decimalValue = (long)(decimalValue * 1000000m);
					t = new Term(Field, op, decimalValue.ToString(_formatString), TermValuePrefix);
					break;
				default: t = new Term(Field, op, decimalValue.ToString(CultureInfo.InvariantCulture), TermValuePrefix);
					break;
			}
			return t;
		}
		#endregion
	}
}
