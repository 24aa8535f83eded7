/*
 * Declares two read-only contracts for the search UI. One lets a control hand out the
 * SearchParameterBase it edits. The other exposes a parameter's metadata together with a string
 * id.
 */
using System.Windows.Forms;
using Infragistics.Win;
using MarketManager.Ui.Search.FieldControls;
using MarketManager.Ui.Search.Interface;
using MarketManager.Ui.Search.Wrapper;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look;

using MarketManager.Data;
using MarketManager.Data.Common;
using MarketManager.Data.Metadata;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    internal interface IParameterControl
    {
        SearchParameterBase Parameter { get; }
    }
}

namespace MarketManager.Ui.Search
{
    internal interface ISearchParameterSelect
    {
        SearchParameterMetadata Metadata { get; }

        string GetId { get; }
    }
}
