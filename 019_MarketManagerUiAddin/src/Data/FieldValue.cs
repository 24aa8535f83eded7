/*
 * Holds one instrument and field pair with a value that may be a double, an integer, a date or a
 * string, each with its own flag, plus a validity flag. One constructor fills it from a Field. It
 * copies whichever typed value the Field reports first, in the order double, integer, date,
 * string. The other constructor sets only the pair and a placeholder text. Value reads the same
 * flags in the same order and returns one boxed object, with a date turned into an OLE Automation
 * number and an empty string when no valid value is set.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Addin.Data
{
    /// <summary>
    /// ComVisible(false) keeps this type hidden from COM clients of the add-in.
    /// </summary>
    [ComVisible(false)]
    public class FieldValue
    {
        private string instrument;
        public string Instrument
        {
            get
            {
                return this.instrument;
            }
            set
            {
                this.instrument = value;
            }
        }

        private string fieldId;
        public string FieldId
        {
            get
            {
                return this.fieldId;
            }
            set
            {
                this.fieldId = value;
            }
        }

        private double doubleValue;
        public double DoubleValue
        {
            get
            {
                return this.doubleValue;
            }
            set
            {
                this.doubleValue = value;
            }
        }

        private bool isDoubleValue;
        public bool IsDoubleValue
        {
            get
            {
                return this.isDoubleValue;
            }
            set
            {
                this.isDoubleValue = value;
            }
        }

        private long integerValue;
        public long IntegerValue
        {
            get
            {
                return this.integerValue;
            }
            set
            {
                this.integerValue = value;
            }
        }

        private bool isIntegerValue;
        public bool IsIntegerValue
        {
            get
            {
                return this.isIntegerValue;
            }
            set
            {
                this.isIntegerValue = value;
            }
        }

        private string stringValue;
        public string StringValue
        {
            get
            {
                return this.stringValue;
            }
            set
            {
                this.stringValue = value;
            }
        }

        private bool isStringValue;
        public bool IsStringValue
        {
            get
            {
                return this.isStringValue;
            }
            set
            {
                this.isStringValue = value;
            }
        }

        private DateTime dateTimeValue;
        public DateTime DateTimeValue
        {
            get
            {
                return this.dateTimeValue;
            }
            set
            {
                this.dateTimeValue = value;
            }
        }

        private bool isDateTimeValue;
        public bool IsDateTimeValue
        {
            get
            {
                return this.isDateTimeValue;
            }
            set
            {
                this.isDateTimeValue = value;
            }
        }

        /// <summary>
        /// Value returns data only while this is true; the type flags on their own are not enough.
        /// </summary>
        private bool hasValidValue;
        public bool HasValidValue
        {
            get
            {
                return this.hasValidValue;
            }
            set
            {
                this.hasValidValue = value;
            }
        }

        /// <summary>
        /// Checks the flags in the fixed order double, integer, date. If several flags were set
        /// through the public setters, the earliest one wins. The last branch returns stringValue
        /// whether or not IsStringValue is set. A date comes back as ToOADate, the day-count double
        /// that Excel stores dates as, so a cell shows a number until it is formatted. With
        /// HasValidValue false the result is an empty string.
        /// </summary>
        public object Value
        {
          get
          {
            object result = "";
            if (this.HasValidValue)
            {
              if (this.isDoubleValue)
              {
                result = this.doubleValue;
              }
              else if (this.isIntegerValue)
              {
                result = this.integerValue;
              }
              else if (this.isDateTimeValue)
              {
                result = this.dateTimeValue.ToOADate();
              }
              else
              {
                result = this.stringValue;
              }
            }
            return result;
          }
        }


        /// <summary>
        /// Sets the pair and the placeholder text but leaves HasValidValue false, so Value still
        /// returns an empty string. The placeholder is seen only by code that reads StringValue
        /// directly.
        /// </summary>
        public FieldValue(string instrument, string fieldId)
        {
            this.instrument = instrument;
            this.fieldId = fieldId;

            //Standardvalue
            this.stringValue = "n.def.";
            this.isStringValue = true;
        }

        /// <summary>
        /// When the field has no valid value, every flag stays false and only the instrument and id
        /// are copied. Otherwise exactly one type flag is set, matching the order in which Value
        /// reads them.
        /// </summary>
        public FieldValue(Field _field)
        {
            this.instrument = _field.Instrument.Clone().ToString();
            this.fieldId = _field.MetaData.Id.Clone().ToString();
            if (_field.HasValidValue)
            {
                this.hasValidValue = _field.HasValidValue;

                if (_field.IsDoubleValue)
                {
                    this.doubleValue = _field.DoubleValue;
                    this.isDoubleValue = true;
                }
                else if (_field.IsIntegerValue)
                {
                    this.integerValue = _field.IntegerValue;
                    this.isIntegerValue = true;
                }
                else if (_field.IsDateTimeValue)
                {
                    this.dateTimeValue = _field.DateTimeValue;
                    this.isDateTimeValue = true;
                }
                else
                {
                    // The string case takes the Field's ToString text, not a dedicated string
                    // property.
                    this.stringValue = _field.ToString().Clone().ToString();
                    this.isStringValue = true;
                }
            }
        }
    }
}
