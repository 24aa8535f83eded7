/*
 * Holds the QuoteWindowStyle used by the search result grid; a new one is created up front, and
 * setting GridStyle raises StyleBase's OnChanged notification.
 */
using MarketManager.Ui.Style;
using MarketManager.Ui.Quotelist.Style;

namespace MarketManager.Ui.SearchResultGrid.Style
{
    public class SearchResultGridStyle : StyleBase
    {
        private QuoteWindowStyle gridStyle;

        public SearchResultGridStyle()
        {
            gridStyle = new QuoteWindowStyle();
        }

        public QuoteWindowStyle GridStyle
        {
            get { return gridStyle; }
            set { gridStyle = value; OnChanged(); }
        }
    }
}
