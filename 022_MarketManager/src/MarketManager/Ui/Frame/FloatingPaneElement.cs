using System;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;

using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;

namespace MarketManager.Ui.Frame
{
    /// <summary>
    /// A floating window of a worksheet as it is kept while its panel moves to another worksheet
    /// or is maximized on its own screen: the panel, the window's bounds and caption, and the id
    /// of its dock pane (saved with the floating dock information).
    /// </summary>
    [Serializable]
    public class FloatingPaneElement
    {
        public FloatingPaneElement()
        {
        }

        public FloatingPaneElement(QuickAccessPanel quickAccessPanel)
        {
            this.Qap = quickAccessPanel;
            this.Caption = quickAccessPanel.PlainTitle;
            System.Windows.Forms.Form window = quickAccessPanel.FindForm();
            this.Bounds = window != null ? window.Bounds : quickAccessPanel.Bounds;
            DockableControlPane pane = quickAccessPanel.Parent != null && quickAccessPanel.Parent.Tag is DockableControlPane ? (DockableControlPane)quickAccessPanel.Parent.Tag : null;
            PropertyInfo id = typeof(DockableControlPane).GetProperty("InternalId", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (pane != null && id != null)
            {
                this.ParentId = (Guid)id.GetValue(pane, null);
            }
        }

        [XmlIgnore]
        public QuickAccessPanel Qap { get; set; }

        public Rectangle Bounds { get; set; }

        public string Caption { get; set; }

        public Guid ParentId { get; set; }
    }
}
