// Stand-in for the grid of Infragistics.Win.UltraWinGrid.
namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGrid : UltraControlBase
    {
    }

    public class UltraCombo : UltraControlBase
    {
    }

    public class UltraDropDown : UltraControlBase
    {
    }

    public class UltraGridColumn
    {
    }

    public class UltraGridCell
    {
    }

    public class UltraGridRow
    {
    }

    public class UltraGridBand
    {
    }

    public class ColumnsCollection
    {
    }

    public class ColumnHeader
    {
    }

    public class CellEventArgs : System.EventArgs
    {
    }

    public delegate void CellEventHandler(object sender, CellEventArgs e);

    public class InitializeRowEventArgs : System.EventArgs
    {
    }

    public delegate void InitializeRowEventHandler(object sender, InitializeRowEventArgs e);
}
