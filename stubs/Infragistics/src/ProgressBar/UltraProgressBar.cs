// Stand-in for Infragistics.Win.UltraWinProgressBar: UltraProgressBar, hosting a WinForms
// ProgressBar.
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : UltraControlBase
    {
        private readonly ProgressBar progressBar = new ProgressBar();

        public UltraProgressBar()
        {
            HostInner(progressBar);
        }

        /// <summary>
        /// Appearance, FillAppearance and TextVisible are only stored, unlike Infragistics, which
        /// draws the bar, its fill and its text with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance FillAppearance { get; set; } = new Appearance();

        public bool TextVisible { get; set; }

        public int Minimum
        {
            get { return progressBar.Minimum; }
            set { progressBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return progressBar.Maximum; }
            set { progressBar.Maximum = value; }
        }

        public int Value
        {
            get { return progressBar.Value; }
            set { progressBar.Value = value; }
        }

        public int Step
        {
            get { return progressBar.Step; }
            set { progressBar.Step = value; }
        }

        public void PerformStep()
        {
            progressBar.PerformStep();
        }
    }
}
