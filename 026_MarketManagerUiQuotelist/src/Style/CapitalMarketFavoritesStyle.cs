/*
 * Quote window style whose text-row colour pair defaults to Black and LemonChiffon, and which
 * raises a change notification whenever that pair is replaced.
 */
using MarketManager.Ui.Look;
using MarketManager.Ui.Style;
using System.Drawing;

namespace MarketManager.Ui.Quotelist.Style
{
    public class CapitalMarketFavoritesStyle : QuoteWindowStyle
    {
        private ForeBackColor textRowForeBackColor;
        /// <summary>
        /// Maps the pair's BackColor and ForeColor to the TableTextRowBackground and
        /// TableTextRowForeground appearance names.
        /// </summary>
        [ContentAppearanceProperty(new string[] { "BackColor", "ForeColor" }, new string[] { "TableTextRowBackground", "TableTextRowForeground" })]
        public ForeBackColor TextRowForeBackColor
        {
            get { return this.textRowForeBackColor; }
            // OnChanged runs on every assignment, even when the same value is set again.
            set
            {
                this.textRowForeBackColor = value;
                this.OnChanged();
            }
        }

        public CapitalMarketFavoritesStyle()
        {
            this.textRowForeBackColor = new ForeBackColor(Color.Black, Color.LemonChiffon);
        }
    }
}
