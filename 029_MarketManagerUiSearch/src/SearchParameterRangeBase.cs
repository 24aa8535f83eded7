using System;
using System.Collections.Generic;
using System.Linq;
using MarketManager.Data.Metadata;
using System.Collections.ObjectModel;
using MarketManager.Ui.Search.Parameters;
using MarketManager.Ui.Search.Wrapper;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Base for typed ranges: optional min and max limits for each bound, display names for the
    /// bounds, and a unit.
    /// </summary>
    abstract class SearchParameterRangeBase<T> : SearchParameterBase<SearchParameterValueRangeBase<T>> where T : struct, IComparable // restriction of base class remains too
    {
        #region Variables

        /// <summary>
        /// A null limit means that side is not checked.
        /// </summary>
        private T? lowerValueMin;
        private T? lowerValueMax;
        private T? higherValueMin;
        private T? higherValueMax;
        /// <summary>
        /// this functionss needs to be implemnted from the derived class for the different types
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected abstract string Format(T value);

        private string lowerValueName = null;
        private string higherValueName = null;

        private string unit = null;

        #endregion

        #region Constructors & Destructor

        public SearchParameterRangeBase(string id, string name, string field, SearchParameterInputType inputType, string lowerValueName, string higherValueName, T? lowerValueMin, T? lowerValueMax, T? higherValueMin, T? higherValueMax, MetadataConsumer searchType, string unit)
            : base(id, name, field, inputType, searchType)
        {
            // Ranges Values
            this.lowerValueMin = lowerValueMin;
            this.lowerValueMax = lowerValueMax;
            this.higherValueMin = higherValueMin;
            this.higherValueMax = higherValueMax;

            // Meta data for UserInterface generation
            this.lowerValueName = lowerValueName;
            this.higherValueName = higherValueName;

            // Display Unit Imposition
            this.unit = unit;
        }

        public SearchParameterRangeBase(string id, string name, List<InternalParameter> fields, SearchParameterInputType inputType, string lowerValueName, string higherValueName, T? lowerValueMin, T? lowerValueMax, T? higherValueMin, T? higherValueMax, MetadataConsumer searchType, bool isDuplicatable, string unit)
            : base(id, name, fields, inputType, searchType, isDuplicatable)
        {
            // Ranges Values
            this.lowerValueMin = lowerValueMin;
            this.lowerValueMax = lowerValueMax;
            this.higherValueMin = higherValueMin;
            this.higherValueMax = higherValueMax;

            // Meta data for UserInterface generation
            this.lowerValueName = lowerValueName;
            this.higherValueName = higherValueName;

            // Display Unit Imposition
            this.unit = unit;
        }

        #endregion

        #region Functions

        public T? LowerValueMin
        {
            get { return lowerValueMin; }
        }

        public T? LowerValueMax
        {
            get { return lowerValueMax; }
        }

        public T? HigherValueMin
        {
            get { return higherValueMin; }
        }

        public T? HigherValueMax
        {
            get { return higherValueMax; }
        }

        /// <summary>
        /// The lower value names 'von... bis...' (universal)
        /// </summary>
        public string LowerValueName
        {
            get { return lowerValueName; }
        }

        /// <summary>
        /// The higher value names 'von... bis...' (universal)
        /// </summary>
        public string HigherValueName
        {
            get { return higherValueName; }
        }

        /// <summary>
        /// This property is useful if a value needs to be expressed in a differend unit like (000) to (TsEuro).
        /// It's used only for UI purpose and not for term generation.
        /// </summary>
        public string Unit
        {
            get { return unit; }
        }
        /// <summary>
        /// Default behaviour for validation of ranges.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public override SearchParameterValueValidation Validate(SearchParameterValueRangeBase<T> value)
        {
            // Validation in case of single field or group fallback
            if (this.IsSingleField)
            {
                // Check if all boundaries are matched if any values are defined
                if (value.LowerValue != null || value.HigherValue != null)
                {
                    // Single field: each bound is checked against its own min and max, lower bound
                    // first, and the first conflict is returned. With lowerValueMin 0, a lower
                    // value of -1 gives RangeBoundaryConflictLower.
                    if (value.LowerValue != null)
                    {
                        if (lowerValueMin != null && value.LowerValue.Value.CompareTo(lowerValueMin.Value) < 0)
                        {
                            return SearchParameterValueValidation.RangeBoundaryConflictLower;
                        }
                        // Upper boundary check for lower value
                        if (lowerValueMax != null && value.LowerValue.Value.CompareTo(lowerValueMax.Value) > 0)
                        {
                            return SearchParameterValueValidation.RangeBoundaryConflictLower;
                        }
                    }

                    if (value.HigherValue != null)
                    {
                        // Lower boundary check for higher value
                        if (higherValueMin != null && value.HigherValue.Value.CompareTo(higherValueMin.Value) < 0)
                        {
                            return SearchParameterValueValidation.RangeBoundaryConflictHigher;
                        }
                        // Upper boundary check for higher value
                        if (higherValueMax != null && value.HigherValue.Value.CompareTo(higherValueMax.Value) > 0)
                        {
                            return SearchParameterValueValidation.RangeBoundaryConflictHigher;
                        }
                    }
                }
                else
                {
                    // A single field with no bounds is Empty, and the base check is skipped.
                    return SearchParameterValueValidation.Empty;
                }

            }

            // Validation in case of multiple fields
            if (!this.IsSingleField)
            {
                // Field groups: each set bound also needs a selected field. A boundary conflict
                // with no field chosen gives the combined state.
                if (value.LowerValue != null || value.HigherValue != null)
                { 
                    // Check if all boundaries are matched regardless all wasn't selected
                    if (value.LowerValue != null)
                    {
                        // Empty stands for "no problem found" in this local result.
                        SearchParameterValueValidation _validation = SearchParameterValueValidation.Empty;

                        // Lower boundary check for lower value
                        if (lowerValueMin != null && value.LowerValue.Value.CompareTo(lowerValueMin.Value) < 0)
                        {
                            _validation = SearchParameterValueValidation.RangeBoundaryConflictLower;
                        }
                        // Upper boundary check for lower value
                        if (lowerValueMax != null && value.LowerValue.Value.CompareTo(lowerValueMax.Value) > 0)
                        {
                            _validation = SearchParameterValueValidation.RangeBoundaryConflictLower;
                        }
                        // "Brocken state handling" case 2
                        if (this.FieldIndex == -1)
                        {
                            if (_validation != SearchParameterValueValidation.Empty)
                            {
                                _validation = SearchParameterValueValidation.RangeBoundaryConflictLowerAndMissingFieldSelection;
                            }
                            else
                            {
                                _validation = SearchParameterValueValidation.MissingFieldSelection;
                            }
                        }
                        // Analyse internal validation
                        if (_validation != SearchParameterValueValidation.Empty)
                        {
                            return _validation;
                        }
                    }


                    // Fix For #11701 : Allgemein, wenn Eingabe in 1. Feld erfolgt, die 2. nicht befüllt ist funktioniert der Search mit zwingender Feldauswahl nicht.
                    if (value.HigherValue != null)
                    {
                        SearchParameterValueValidation _validation = SearchParameterValueValidation.Empty;
                        // Lower boundary check for higher value
                        if (higherValueMin != null && value.HigherValue.Value.CompareTo(higherValueMin.Value) < 0)
                        {
                            _validation = SearchParameterValueValidation.RangeBoundaryConflictHigher;
                        }
                        // Upper boundary check for higher value
                        if (higherValueMax != null && value.HigherValue.Value.CompareTo(higherValueMax.Value) > 0)
                        {
                            _validation = SearchParameterValueValidation.RangeBoundaryConflictHigher;
                        }
                        // "Brocken state handling" case 2
                        if (this.FieldIndex == -1)
                        {
                            if (_validation != SearchParameterValueValidation.Empty)
                            {
                                _validation = SearchParameterValueValidation.RangeBoundaryConflictHigherAndMissingFieldSelection;
                            }
                            else
                            {
                                _validation = SearchParameterValueValidation.MissingFieldSelection;
                            }
                        }
                        // Analyse internal validation
                        if (_validation != SearchParameterValueValidation.Empty)
                        {
                            return _validation;
                        }
                    }
                }
                else
                {
                    // Both bounds are null here. The result is Empty whether or not a field is
                    // chosen.
                    if (this.FieldIndex == -1 && (value.HigherValue != null || value.LowerValue != null))
                    {
                        return SearchParameterValueValidation.MissingFieldSelection;
                    }
                    return SearchParameterValueValidation.Empty;
                }
            }

            // Default base validation check
            return base.Validate(value);
        }

        /// <summary>
        /// This function has no implementation
        /// </summary>
        /// <returns></returns>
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
            
            // Past the guards this returns null, and derived classes override it with the real
            // term building.
            return null;
        }

        /// <summary>
        /// Backup Method to find the field-index where its value come from due to the need for sort field value like 'all'.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        protected virtual int IndexOfField(string field)
        {
            // Matches on SearchField and the first match wins. Returns -1 when the field is not in
            // the group.
            for (int i = 0; i < this.Fields.Count; i++)
            {
                if (this.Fields[i].SearchField == field)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
