using System;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;
using MarketManager.Ui;
using MarketManager.Ui.Frame;

namespace BRANODOR.Workspace
{
    /// <summary>
    /// The panel a worksheet's dock pane holds; the window (control) it shows is its first child.
    /// It keeps what belongs to the window in the worksheet rather than to the control: its title
    /// (the default title the program sets, a caption the user gave or the bookmark's name), the
    /// bookmark it was opened from with that bookmark's data, and its state in the dock manager.
    /// </summary>
    public class QuickAccessPanel : UserControl
    {
        private readonly MainForm mainForm;
        private string defaultTitle = string.Empty;
        private string userCaption = string.Empty;

        public QuickAccessPanel(MainForm mainForm)
        {
            this.mainForm = mainForm;
            this.Name = "QuickAccessPanel";
            this.Dock = DockStyle.Fill;
            this.BankOrdnerId = string.Empty;
            this.OriginBankordnerControlData = string.Empty;
            this.IsEmbeddedComponentPermissioned = true;
        }

        /// <summary>
        /// The id of the bookmark the window was opened from or saved as; empty without one.
        /// </summary>
        public string BankOrdnerId { get; set; }

        /// <summary>
        /// The window's data as the bookmark held it, to tell whether the window was changed since.
        /// </summary>
        public string OriginBankordnerControlData { get; set; }

        /// <summary>
        /// False while the window's content is blocked for want of a permission.
        /// </summary>
        public bool IsEmbeddedComponentPermissioned { get; set; }

        public bool IsHiddenByDockManager { get; set; }

        public bool Maximized { get; set; }

        /// <summary>
        /// Whether the caption the user gave (or the bookmark's name) is the title.
        /// </summary>
        public bool IsUserCaption { get; set; }

        public string UserCaption
        {
            get { return this.userCaption; }
            set { this.userCaption = value ?? string.Empty; }
        }

        /// <summary>
        /// The title the program gives the window; the pane's caption follows it unless the user
        /// gave one.
        /// </summary>
        public string DefaultTitle
        {
            get { return this.defaultTitle; }
            set
            {
                this.defaultTitle = value ?? string.Empty;
                // The main form finds a pane by the window the panel holds (its first child).
                DockableControlPane pane = this.mainForm != null && this.Controls.Count > 0 ? this.mainForm.GetDockPaneForControl(this.Controls[0]) : null;
                if (pane != null)
                {
                    pane.Text = this.FullTitle;
                }
            }
        }

        /// <summary>
        /// The title alone: the user's caption, else the default title, else the title the window
        /// gives itself (ITitleControl, "Text used as window title"), which a window such as the
        /// past times and sales names before it is docked, where no title it sets can reach a pane.
        /// </summary>
        public string PlainTitle
        {
            get
            {
                if (this.IsUserCaption && !string.IsNullOrEmpty(this.userCaption))
                {
                    return this.userCaption;
                }
                ITitleControl window = this.Controls.Count > 0 ? this.Controls[0] as ITitleControl : null;
                return string.IsNullOrEmpty(this.defaultTitle) && window != null ? window.Title ?? string.Empty : this.defaultTitle;
            }
        }

        /// <summary>
        /// The pane's caption.
        /// </summary>
        public string FullTitle
        {
            get { return this.PlainTitle; }
        }
    }
}
