using System.Xml.Serialization;


namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Represent a value of selection parameter.
    /// </summary>
    internal class SearchParameterValueSingleSelect : SearchParameterValue
    {
        private string key = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="key">The Key value of a SearchParameterSingleSelect</param>
        public SearchParameterValueSingleSelect(string key)
        {
            this.key = key;
        }

        /// <summary>
        /// Gets the Value of the selected item.
        /// </summary>
        public string Key
        {
            get { return this.key; }
        }

        /// <summary>
        /// Compares this SearchParameterValueSelect to another one.
        /// </summary>
        /// <param name="other">Another <see cref="SearchParameterValueSelect"/></param>
        /// <returns>True if both <see cref="SearchParameterValueSelect"/> are equal</returns>
        public override bool Equals(SearchParameterValue other)
        {
            bool equal = false;

            if (base.Equals(other))
            {
                // Ordinal string comparison, where null equals null, so two reset values are
                // equal.
                equal = (this.key == ((SearchParameterValueSingleSelect)other).key);
            }

            return equal;
        }

        /// <summary>
        /// Checks if this <see cref="SearchParameterValueSelect"/> reflects the empty state.
        /// </summary>
        public override bool IsEmpty
        { 
            get 
            {
                // A null key and an empty key are both empty.
                return string.IsNullOrEmpty(this.key);
            }
        }
    }
}
