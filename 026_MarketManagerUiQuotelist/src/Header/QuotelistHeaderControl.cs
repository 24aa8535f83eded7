using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.HeaderAndFooter;

namespace MarketManager.Ui.Quotelist.Header
{
    /// <summary>
    /// The heading line above a quote list (and its fixed copy above the fixed rows).
    /// </summary>
    public class QuotelistHeaderControl : QuotelistHeaderAndFooterControl
    {
        public QuotelistHeaderControl(ITableTextRowAppearance defaultAppearance)
            : base(defaultAppearance)
        {
        }
    }
}
