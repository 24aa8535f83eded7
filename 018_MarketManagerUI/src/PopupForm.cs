/*
 * Wraps one control in a borderless, topmost form with no taskbar entry, and places it just under
 * SourceControl each time ShowPopup runs. Assigning PopupControl swaps the hosted control and
 * sizes the form to it, so set it before calling ShowPopup.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui
{
    /// <summary>
    /// A borderless window that shows PopupControl directly below SourceControl, without taking the
    /// focus from it.
    /// </summary>
    public class PopupForm : Form
    {
        private Control popupControl;

        public PopupForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            // Manual placement lets the Location assigned in ShowPopup take effect.
            StartPosition = FormStartPosition.Manual;
            TopMost = true;
        }

        public Control SourceControl { get; set; }

        public Control PopupControl
        {
            get { return popupControl; }
            set
            {
                if (popupControl != null)
                    Controls.Remove(popupControl);
                popupControl = value;
                if (popupControl != null)
                {
                    // The form takes the control's size before the control is docked to fill it.
                    Size = popupControl.Size;
                    popupControl.Dock = DockStyle.Fill;
                    Controls.Add(popupControl);
                }
            }
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// The screen point below the source control's lower left corner.
        /// </summary>
        public Point GetPosition()
        {
            if (SourceControl == null || SourceControl.Parent == null)
                return Point.Empty;
            // Left and Bottom are in the parent's client coordinates, so the parent converts them
            // to screen coordinates. With no source control or no parent, the popup goes to
            // Point.Empty.
            return SourceControl.Parent.PointToScreen(new Point(SourceControl.Left, SourceControl.Bottom));
        }

        public void ShowPopup()
        {
            Location = GetPosition();
            // The form is widened to the source's width but never narrowed below its own width.
            if (SourceControl != null && SourceControl.Width > Width)
                Width = SourceControl.Width;
            if (!Visible)
                Show(SourceControl != null ? SourceControl.FindForm() : null);
        }

        public void SetSourceControlToVisible()
        {
            if (SourceControl != null)
                SourceControl.Visible = true;
        }
    }
}
