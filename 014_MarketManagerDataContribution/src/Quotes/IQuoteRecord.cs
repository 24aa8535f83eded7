namespace MarketManager.Data.Contribution.Quotes
{
    /// <summary>
    /// Interface for quote records. COM and .NET accessible.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IQuoteRecord
    {
        /// <summary>
        /// Sets the field list of the quote record.
        /// </summary>
        /// <param name="fieldList">The field list.</param>
        [System.Runtime.InteropServices.DispId(2000)]
        void SetFieldList(ref string[] fieldList);

        /// <summary>
        /// Gets the field list of the quote record.
        /// </summary>
        /// <returns>The field list (array).</returns>
        [System.Runtime.InteropServices.DispId(2001)]
        string[] GetFieldList();

        /// <summary>
        /// Sets the value list.
        /// </summary>
        /// <param name="valueList">The value list.</param>
        [System.Runtime.InteropServices.DispId(2002)]
        void SetValueList(ref object[] valueList);


        /// <summary>
        /// Gets the value list.
        /// </summary>
        /// <returns>The value list to this quote record.</returns>
        [System.Runtime.InteropServices.DispId(2003)]
        object[] GetValueList();
    }

}
