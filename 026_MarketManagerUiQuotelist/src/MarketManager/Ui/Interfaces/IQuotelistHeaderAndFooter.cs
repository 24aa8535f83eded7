/*
 * Describes a quote list header or footer: its text, width and visibility.
 */
namespace MarketManager.Ui.Interfaces
{
    public interface IQuotelistHeaderAndFooter
    {
        string Text { get; }

        int Width { get; }

        bool Visible { get; }
    }
}
