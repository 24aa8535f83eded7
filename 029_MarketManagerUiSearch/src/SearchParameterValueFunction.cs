namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Value of a SearchParameterFunction.
    /// </summary>
    internal class SearchParameterValueFunction : SearchParameterValue
    {
        private string text;
        private string key;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="text">The text value of a SearchParameterFunction</param>
        public SearchParameterValueFunction(string key, string text)
        {
            this.key = key;
            this.text = text;
        }

        /// <summary>
        /// Gets the text value.
        /// </summary>
        public string Text
        {
            get { return this.text; }
        }
        public string Key
        {
            get { return this.key; }
        }
        /// <summary>
        /// Compares this SearchParameterValueFunction to another one.
        /// </summary>
        /// <param name="other">Another SearchParameterValueFunction</param>
        /// <returns>True if both SearchParameterValueFunction are equal</returns>
        public override bool Equals(SearchParameterValue other)
        {
            bool equal = false;

            if (base.Equals(other))
            {
                // The cast assumes base.Equals has confirmed the other value has the same type.
                // Both key and text must match.
                equal = ((key == ((SearchParameterValueFunction)other).key)
                        && (this.text == ((SearchParameterValueFunction)other).text));
            }

            return equal;
        }


        /// <summary>
        /// Checks if this SearchParameterValueFunction reflects the empty state.
        /// </summary>
        public override bool   IsEmpty
        { 
            get 
            {
                // Concatenating the two means empty only when both are null or empty; a null and
                // an empty string still count as empty.
                return string.IsNullOrEmpty(text+key);
            }
        }
    }
}
