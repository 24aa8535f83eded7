// Stand-in for Infragistics.Win.UltraWinGrid.UltraComboAction: the actions UltraCombo.PerformAction takes.
namespace Infragistics.Win.UltraWinGrid
{
    public enum UltraComboAction
    {
        Dropdown,
        CloseDropdown
    }
}
