/*
 * Contract for quote list cell editors that expose their current text.
 */
namespace MarketManager.Ui.Quotelist.CellEditors
{
    internal interface IQuotelistCellEditor
    {
        string Text { get; }
    }
}
