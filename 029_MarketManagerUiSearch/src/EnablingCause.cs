/*
 * Names the two reasons an enabled state can change in the search UI. It tells a change the user
 * made apart from one that followed a value change.
 */
using System.Windows.Forms;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Interface;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Data.Web;
using System.Media;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Data.Metadata;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Search.Result;
using MarketManager.Ui.Search.FieldControls;

namespace MarketManager.Ui.Search
{
    public enum EnablingCause
    {
        /// <summary>
        /// Being first with no explicit value, byUserInput is 0, which is what
        /// default(EnablingCause) yields.
        /// </summary>
        byUserInput,
        byValueChange,
    }
}
