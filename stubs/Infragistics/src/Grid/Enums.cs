// Stand-in for the enumerations of Infragistics.Win.UltraWinGrid that the windows set.
namespace Infragistics.Win.UltraWinGrid
{
    public enum CellClickAction { Default, EditAndSelectText, RowSelect, CellSelect }

    public enum HeaderClickAction { Default, SortMulti, SortMultiBand }

    public enum AutoFitStyle { None, ResizeAllColumns, ExtendLastColumn }

    public enum SelectType { Default, None, Single, Extended, SingleAutoDrag }

    public enum AllowAddNew { Default, No, Yes, TemplateOnTop, TemplateOnBottom, FixedAddRowOnTop, FixedAddRowOnBottom }

    public enum AllowColMoving { Default, NotAllowed, WithinBand, WithinGroup }

    public enum AllowColSwapping { Default, NotAllowed, WithinBand, WithinGroup }

    public enum ScrollBounds { ScrollToLastItem, ScrollToFill }

    /// <summary>
    /// Only Immediate exists here. Infragistics' ScrollStyle also has Deferred, so the set of
    /// members and their numeric values can differ from the library's.
    /// </summary>
    public enum ScrollStyle { Immediate }

    public enum UltraComboStyle { DropDown, DropDownList }

    public enum ViewStyleBand { OutlookGroupBy }

    public enum ViewStyle { SingleBand, MultiBand }

    public enum AllowMultiCellOperation { None }

    public enum RowFilterAction { Default, HideFilteredOutRows }

    public enum RowFilterMode { Default, AllRowsInBand }

    public enum RowSizing { Default, AutoFree }

    public enum AllowRowSummaries { False }

    public enum SortIndicator { None, Ascending, Descending, Disabled }

    public enum ColumnAutoSizeMode { Default, AllRowsInBand }

    public enum PerformAutoSizeType { VisibleRows }

    public enum TabNavigation { NextCell, NextControl, NextControlOnLastCell }

    public enum EditAreaDisplayStyle { Default, DisplayText, ImageOnly, ImageAndText }

    public enum ColumnStyle { Default, Edit, EditButton, CheckBox, DropDown, DropDownList, Button, Image }

    public enum ButtonDisplayStyle { OnMouseEnter, Always, Never }
}
