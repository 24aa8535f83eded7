namespace MarketManager.Ui.Quotelist.Rows
{
	/// <summary>
    /// Interface for the quote list rows.
    /// </summary>
    public interface IQuotelistRow
	{
		/// <summary>
		/// Alternate is settable apart from RowIndex, so both must be updated together when rows
		/// move.
		/// </summary>
		int RowIndex { get; set; }
        bool Alternate { get; set; }
    }
}
