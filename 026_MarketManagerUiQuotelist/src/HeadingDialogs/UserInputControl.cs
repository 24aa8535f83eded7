using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Quotelist.HeadingDialogs
{
    /// <summary>
    /// The input row of the table template dialog (HeadingsManagerControl): the name a user
    /// template is saved under, and the button that saves it.
    /// </summary>
    internal class UserInputControl : UserControl
    {
        internal UltraTextEditor ultraTextEditor1;
        internal Button okButton;

        public UserInputControl()
        {
            ultraTextEditor1 = new UltraTextEditor();
            okButton = new Button();
            SuspendLayout();
            okButton.Dock = DockStyle.Right;
            okButton.Width = 100;
            okButton.Name = "okButton";
            okButton.Text = "OK";
            ultraTextEditor1.Dock = DockStyle.Fill;
            Controls.Add(ultraTextEditor1);
            Controls.Add(okButton);
            Padding = new Padding(4);
            Size = new Size(486, 33);
            ResumeLayout(false);
        }

        /// <summary>
        /// The name typed in, without surrounding blanks.
        /// </summary>
        public string GetUserHeaderName()
        {
            return ultraTextEditor1.Text.Trim();
        }
    }
}
