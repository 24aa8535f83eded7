/*
 * Turns a text entered by the user into a number scaled by a factor, or keeps the instrument and
 * field IDs passed in when the text gives no usable number. The constructor picks one of the two
 * cases once, and the properties only report that choice. Any write to DoubleValue raises Update,
 * and callers may clear Update again.
 */
using System.Linq;
using MarketManager.Data.Fields;

namespace MarketManager.Data.Fields
{
    class CurrencyOptionUserField
    {
        private double userDoubleValue;
        private string instrument;
        private string[] fieldIds;
        private double doubleValue;
        private bool update;

        /// <summary>
        /// set double value, if userValue is convertible
        /// update will be set on true
        /// </summary>
        /// <param name="userValue">userinput for visualisation</param>
        internal CurrencyOptionUserField(string userValue, string instrument, string[] fieldIds, double factor)
        {
            this.doubleValue = double.NaN;
            // replace "_" with '.' 
            userValue = CurrencyOptionUtils.GetDecimalValueWithUnderlineToString(userValue);

            double userDoubleValue;

            // Parsing uses the current culture. Example: "2" with factor 100 gives 200,
            // IsUserValue true, instrument "" and fieldIds { "" }.
            if (double.TryParse(userValue, out userDoubleValue))
            {
                this.userDoubleValue = userDoubleValue;

                // 0 equals NaN
                if (this.userDoubleValue == 0)
                {
                    // Zero is handled like unparsable text, but DoubleValue is still assigned
                    // below, so Update becomes true while DoubleValue stays NaN.
                    this.userDoubleValue = double.NaN;
                }
                else
                {
                    //multiplied with factor
                    this.userDoubleValue *= factor;

                    // Field is not Fieldcache Field
                    this.instrument = "";
                    this.fieldIds = new string[] { "" };
                }
                //set doubelValue
                this.DoubleValue = this.userDoubleValue;
            }
            else
            {
                // Unparsable text never runs the DoubleValue setter, so DoubleValue stays NaN and
                // Update stays false.
                this.userDoubleValue = double.NaN;

            }

            // set instrument and fieldID from local Fielcache
            if (double.IsNaN(this.userDoubleValue))
            {
                // Reached for zero and for unparsable input, where IsUserValue is false.
                this.instrument = instrument;
                this.fieldIds = fieldIds;
            }

        }

        internal bool IsUserValue
        {
            get
            {
                if (double.IsNaN(this.userDoubleValue))
                {
                    return false;
                }
                return true;
            }
        }
       
        internal double UserDoubleValue
        {
            get { return this.userDoubleValue; }
        }

        internal string Instrument
        {
            get { return this.instrument; }
        }

        internal string[] FieldIds
        {
            get { return this.fieldIds; }
        }

        internal double DoubleValue
        {
            get { return this.doubleValue; }
            // Every assignment sets update, even one that repeats the old value or stores NaN.
            set { this.doubleValue = value; update = true; }
        }

        internal bool Update
        {
            get { return this.update; }
            set { this.update = value; }
        }

        internal bool IsNaN
        {
            get { return double.IsNaN(this.doubleValue); }
        }

    }
}
