/*
 * Footer variant of the shared header-and-footer control; only its caption differs.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.HeaderAndFooter;

namespace MarketManager.Ui.Quotelist.Footer
{
    /// <summary>
    /// The footer line below a quote list.
    /// </summary>
    public class QuotelistFooterControl : QuotelistHeaderAndFooterControl
    {
        public QuotelistFooterControl(ITableTextRowAppearance defaultAppearance)
            : base(defaultAppearance)
        {
        }

        /// <summary>
        /// A fixed German caption, not taken from the translations.
        /// </summary>
        public override string FormText
        {
            get { return "Tabellen-Fußzeile"; }
        }
    }
}
