/*
 * Holds trimmed search text that is empty when null or zero length. Two values are equal when both
 * texts are null or when they match ignoring case under the current culture.
 */
using System.Xml.Serialization;
using System;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    internal class SearchParameterValueText : SearchParameterValue
    {
        public SearchParameterValueText(string text)
        {
            // Null is kept as null rather than turned into an empty string; both count as empty.
            if (text != null)
            {
                text = text.Trim();
            }
            this.text = text;
        }

        private string text;
        public string Text
        {
            get { return text; }
        }

        public override bool Equals(SearchParameterValue other)
        {
            bool result = false;
            if (base.Equals(other))
            {
                // The base check has already required both values to be empty or both non-empty
                // before this cast.
                SearchParameterValueText value = (SearchParameterValueText)other;

                if (text == null && value.text == null)
                {
                    result = true;
                }
                else
                {
                    if (text != null && value.text != null)
                    {
                        result = text.Trim().Equals(value.text.Trim(), StringComparison.CurrentCultureIgnoreCase);
                    }                    
                }
            }
            return result;
        }

        public override bool IsEmpty
        {
            get
            {
                return string.IsNullOrEmpty(Text);
            }
        }
    }
}
