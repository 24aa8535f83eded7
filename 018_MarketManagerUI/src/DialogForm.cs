using System.Windows.Forms;

namespace MarketManager.Ui
{
    /// <summary>
    /// The plain dialog window a DialogFormControl shows itself in.
    /// </summary>
    public class DialogForm : Form
    {
        public DialogForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoScroll = true;
        }
    }
}
