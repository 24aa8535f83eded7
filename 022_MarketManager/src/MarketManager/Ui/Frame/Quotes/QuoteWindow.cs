/*
 * Empty class whose type and assembly names serve worksheet deserialization.
 */
using Infragistics.Win.UltraWinDock;
using Xceed.Grid;
using Xceed.Grid.Editors;

using MarketManager.Ui.Quotelist;

namespace BRANODOR.Quotes
    {
    class QuoteWindow
        {
        }
    }
