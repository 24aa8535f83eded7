namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Value of a -SearchParameterBool
    /// </summary>
    internal class SearchParameterValueBool : SearchParameterValue
    {
        private bool value;
        /// <summary>
        /// Set separately from value. The single-argument constructor always gives a non-empty
        /// value, even for false.
        /// </summary>
        private bool isEmpty = false;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">The Value of a SearchParameterValueBool</param>
        public SearchParameterValueBool(bool value)
        {
            this.value = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="value">The Value of a SearchParameterValueBool</param>
        /// <param name="isEmpty">Defines if The Object is Empty</param>
        public SearchParameterValueBool(bool value,bool isEmpty)
        {
            this.value = value;
            this.isEmpty = isEmpty;
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public bool Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// Compares this SearchParameterValueBool to another one.
        /// </summary>
        /// <param name="other">Another SearchParameterValueBool</param>
        /// <returns>True if both SearchParameterValueBool are equal</returns>
        public override bool Equals(SearchParameterValue other)
        {
            bool equal = false;

            if (base.Equals(other))
            {
                // isEmpty is not compared, so (false, empty) equals (false, not empty).
                equal = (this.value == ((SearchParameterValueBool)other).value);
            }

            return equal;
        }

        /// <summary>
        /// Checks if this SearchParameterValueBool reflects the empty state.
        /// </summary>
        public override bool IsEmpty
        { 
            get 
            {
                return isEmpty; 
            }
        }
    }
}
