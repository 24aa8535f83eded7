using Infragistics.Win.UltraWinGrid;

namespace MarketManager.Ui
{
    /// <summary>
    /// Der Grid Mouse Wheel Handler für weitergabe der Events an den BankButtonPanel.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void GridMouseWheelHandler(object sender, System.Windows.Forms.MouseEventArgs e);
}
