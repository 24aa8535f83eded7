namespace Galsato.DataAnalyticsXL.UI.Controls.BasicList.Interfaces
{
    /// <summary>
    /// A column of the data grid list: its header and the type of its cells.
    /// </summary>
    public interface IBasicDataGridColumn : IBasicListColumn
    {
    }
}
