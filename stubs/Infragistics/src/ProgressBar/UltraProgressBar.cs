// Stand-in for Infragistics.Win.UltraWinProgressBar: UltraProgressBar, a WinForms ProgressBar.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance FillAppearance { get; set; } = new Appearance();

        public bool TextVisible { get; set; }
    }
}
