// Stand-in for Infragistics.Win.UltraWinToolTip: UltraToolTipManager, which keeps a tool tip per
// control and shows it through a WinForms ToolTip, and UltraToolTipInfo.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip toolTip = new ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> infos = new Dictionary<Control, UltraToolTipInfo>();
        private Control shownOn;

        public UltraToolTipManager()
        {
        }

        public UltraToolTipManager(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        /// <summary>
        /// Appearance and DisplayStyle are only stored here: no tip ever takes its colours, font or
        /// style from them, whereas Infragistics draws its tips with these settings.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Control ContainingControl { get; set; }

        public ToolTipDisplayStyle DisplayStyle { get; set; }

        public int AutoPopDelay
        {
            get { return toolTip.AutoPopDelay; }
            set { toolTip.AutoPopDelay = value; }
        }

        public int InitialDelay
        {
            get { return toolTip.InitialDelay; }
            set { toolTip.InitialDelay = value; }
        }

        /// <summary>The tool tip of a control; one is made when the control has none.</summary>
        public UltraToolTipInfo GetUltraToolTip(Control control)
        {
            UltraToolTipInfo info;
            if (!infos.TryGetValue(control, out info))
            {
                info = new UltraToolTipInfo();
                SetUltraToolTip(control, info);
            }
            return info;
        }

        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            infos[control] = info;
            // Only the text reaches the WinForms tool tip that shows on hover. The info's title,
            // image, appearance and Enabled value are not applied, whereas Infragistics shows the
            // title and image and gives no tip when Enabled is False.
            toolTip.SetToolTip(control, info == null ? null : info.ToolTipText);
        }

        /// <summary>Shows the control's tool tip under the mouse.</summary>
        public void ShowToolTip(Control control)
        {
            ShowToolTip(control, control.PointToClient(Cursor.Position));
        }

        /// <summary>Shows the control's tool tip at a screen point.</summary>
        public void ShowToolTip(Control control, Point screenPoint)
        {
            ShowToolTip(control, Rectangle.Empty, control.PointToClient(screenPoint));
        }

        /// <summary>Shows the control's tool tip at a point given in control coordinates.</summary>
        public void ShowToolTip(Control control, Rectangle rect, Point point)
        {
            UltraToolTipInfo info;
            if (!infos.TryGetValue(control, out info) || string.IsNullOrEmpty(info.ToolTipText))
            {
                return;
            }
            shownOn = control;
            toolTip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            toolTip.Show(info.ToolTipText, control, point);
        }

        public void HideToolTip()
        {
            if (shownOn != null && !shownOn.IsDisposed)
            {
                toolTip.Hide(shownOn);
            }
            shownOn = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class UltraToolTipInfo
    {
        public UltraToolTipInfo()
        {
        }

        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            ToolTipTitle = toolTipTitle;
            Enabled = enabled;
        }

        public string ToolTipText { get; set; }

        public string ToolTipTitle { get; set; }

        public ToolTipImage ToolTipImage { get; set; }

        public DefaultableBoolean Enabled { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();
    }
}
