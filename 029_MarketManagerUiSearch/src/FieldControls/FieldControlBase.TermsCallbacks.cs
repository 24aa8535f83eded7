/*
 * Declares the callback shapes a FieldControlBase uses to read and write its linked terms through
 * custom code.
 */
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Data.Web;
using MarketManager.Ui.Search.Controls;
using MarketManager.Ui.Search.Interface;
using Infragistics.Win;
using System.Collections.ObjectModel;
using MarketManager.Ui.Search.Wrapper;
using Raldator.Gdi;
using RowSelectorEventArgs = Infragistics.Win.UltraWinGrid.RowSelectorEventArgs;
using RowSelectorEventHandler = Infragistics.Win.UltraWinGrid.RowSelectorEventHandler;
using MarketManager.Ui.Search.Controls.ParameterControls;

namespace MarketManager.Ui.Search.FieldControls
{
    /// <summary>
    /// Returns the terms for the given control as a ReadOnlyCollection, so callers cannot add or
    /// remove entries through it.
    /// </summary>
    internal delegate ReadOnlyCollection<LinkedTerms> GetTermsCustomCallBackDelegate(FieldControlBase control);
    /// <summary>
    /// Applies one LinkedTerms value to the given control; unlike the getter, it takes a single
    /// entry rather than a collection.
    /// </summary>
    internal delegate void SetTermsCustomCallBackDelegate(FieldControlBase control, LinkedTerms terms);
}
