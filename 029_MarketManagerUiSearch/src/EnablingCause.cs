using System.Windows.Forms;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Interface;
using MarketManager.Ui.Search.Wrapper;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Look.Controls.ViewElements;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Search.Look.Appearance.Editors;
using MarketManager.Data.ProjectResource;
using MarketManager.Data.Web;
using MarketManager.Ui.Search.Controls.Menues;
using System.Media;
using MarketManager.Ui.Search.Controls.Monitor;
using MarketManager.Ui.Helper;
using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Search;
using MarketManager.Ui.Search.Controls.ParameterControls;
using MarketManager.Data.ProjectManager;
using MarketManager.Ui.Search.Tools;
using MarketManager.Data.Metadata;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Data.Web.Api;
using MarketManager.Ui.Search.Result;
using MarketManager.Ui.Search.FieldControls;
using MarketManager.Ui.Search.Result.Serialization;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Records whether a control became enabled through user input or through a value change, so
    /// handlers can tell the two apart.
    /// </summary>
    public enum EnablingCause
    {
        byUserInput,
        byValueChange,
    }
}
