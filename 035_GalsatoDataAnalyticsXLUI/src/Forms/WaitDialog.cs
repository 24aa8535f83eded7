using System.Drawing;
using System.Windows.Forms;

namespace Galsato.DataAnalyticsXL.UI.Forms
{
    /// <summary>
    /// A small window that tells the user to wait while the add-in connects; it may carry a button
    /// that hides it (the caller handles the button's Click).
    /// </summary>
    public class WaitDialog : Form
    {
        private readonly Label label = new Label();

        public WaitDialog(string title, string text)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 90);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Dock = DockStyle.Fill;
            Controls.Add(label);
            HideButton = new Button { Dock = DockStyle.Bottom, Visible = false };
            Controls.Add(HideButton);
        }

        public Button HideButton { get; private set; }

        /// <summary>Shows the text with the hide button captioned below it.</summary>
        public void AddHideButton(string text, string caption)
        {
            label.Text = text;
            HideButton.Text = caption;
            HideButton.Visible = true;
        }

        /// <summary>Shows the text without the hide button.</summary>
        public void RemoveHideButton(string text)
        {
            label.Text = text;
            HideButton.Visible = false;
        }
    }
}
