using System.Windows.Forms;

namespace MarketManager.Ui.OptionMatrix.WarrantMatrix
{
    /// <summary>
    /// Stand-in: the warrant matrix by strike and maturity of the larger program, which no file
    /// of the first commit holds. An empty window keeping whether it shows calls or puts.
    /// </summary>
    public class WarrantMatrixWindow : UserControl
    {
        public bool IsCall { get; set; }
    }
}
