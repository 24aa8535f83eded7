using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// Stands in a panel of the main window whose content could not be loaded and says why.
    /// </summary>
    public class ErrorPanel : Panel
    {
        private readonly Label label = new Label();

        public ErrorPanel()
        {
            this.label.Dock = DockStyle.Fill;
            this.label.TextAlign = ContentAlignment.MiddleCenter;
            this.Controls.Add(this.label);
        }

        public string ErrorText
        {
            get { return this.label.Text; }
            set { this.label.Text = value; }
        }
    }
}
