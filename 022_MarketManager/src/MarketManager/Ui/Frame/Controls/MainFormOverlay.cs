using System;
using System.Drawing;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Ui.Look;
using Button = Infragistics.Win.Misc.UltraButton;

namespace MarketManager.Ui.Frame.Controls
{
    /// <summary>
    /// The panel that covers the main window while its session is lost or taken over, or while a
    /// workspace is read: a box in its middle says why and, unless a workspace is being read,
    /// offers to reconnect, save the workspace, see the about box or close the program.
    /// </summary>
    public class MainFormOverlay : UserControl
    {
        public enum Trigger
        {
            Serialisation,
            SessionServerUnreachable,
            SessionTaken
        }

        private readonly OverlayDialog dialog = new OverlayDialog();

        public event EventHandler ReconnectButtonClicked;
        public event EventHandler CloseButtonClicked;
        public event EventHandler AboutButtonClicked;
        public event EventHandler SaveButtonClicked;

        public MainFormOverlay()
        {
            this.Visible = false;
            this.Controls.Add(this.dialog);
            this.dialog.Reconnect.Click += (sender, e) => Raise(this.ReconnectButtonClicked);
            this.dialog.Close.Click += (sender, e) => Raise(this.CloseButtonClicked);
            this.dialog.About.Click += (sender, e) => Raise(this.AboutButtonClicked);
            this.dialog.Save.Click += (sender, e) => Raise(this.SaveButtonClicked);
        }

        /// <summary>
        /// The box in the middle of the overlay.
        /// </summary>
        public OverlayDialog Dialog
        {
            get { return this.dialog; }
        }

        /// <summary>
        /// Covers the owner's client area, in front of its other controls, with the text of the reason.
        /// </summary>
        public void Show(Control owner, Trigger reason)
        {
            this.Bounds = owner.ClientRectangle;
            this.dialog.Text = AppUtils.Translations["FRAME.MAINFORM_Overlay_" + reason];
            this.dialog.ShowButtons(reason != Trigger.Serialisation);
            this.dialog.Location = new Point(Math.Max(0, (this.Width - this.dialog.Width) / 2), Math.Max(0, (this.Height - this.dialog.Height) / 2));
            this.Show();
            this.BringToFront();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.dialog.Location = new Point(Math.Max(0, (this.Width - this.dialog.Width) / 2), Math.Max(0, (this.Height - this.dialog.Height) / 2));
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The text of the reason and the buttons below it.
        /// </summary>
        public class OverlayDialog : Panel
        {
            private readonly Label label = new Label();
            public readonly Button Reconnect = new Button();
            public readonly Button Save = new Button();
            public readonly Button About = new Button();
            public readonly Button Close = new Button();

            public OverlayDialog()
            {
                this.Size = new Size(440, 120);
                this.BorderStyle = BorderStyle.FixedSingle;
                this.label.SetBounds(10, 10, 420, 60);
                this.label.TextAlign = ContentAlignment.MiddleCenter;
                this.Controls.Add(this.label);
                string[] texts = { "FRAME.MAINFORM_Overlay_Reconnect", "FRAME.MAINFORM_Overlay_Save", "FRAME.MAINFORM_Overlay_About", "FRAME.MAINFORM_Overlay_Close" };
                Button[] buttons = { this.Reconnect, this.Save, this.About, this.Close };
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].SetBounds(10 + i * 105, 80, 100, 28);
                    buttons[i].Text = AppUtils.Translations[texts[i]];
                    this.Controls.Add(buttons[i]);
                }
            }

            public override string Text
            {
                get { return this.label.Text; }
                set { this.label.Text = value; }
            }

            /// <summary>
            /// The appearance the main window's theme gives the box.
            /// </summary>
            public IAppearance Apprearance { get; set; }

            internal void ShowButtons(bool visible)
            {
                this.Reconnect.Visible = this.Save.Visible = this.About.Visible = this.Close.Visible = visible;
            }
        }
    }
}
