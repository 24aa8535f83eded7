// Stand-in for the embeddable-editor plumbing of Infragistics.Win that draw filters reach through
// an editor element: EmbeddableEditorBase, EmbeddableEditorOwnerBase, EmbeddableEditorArea, and
// DrawUtility, plus the spin-button enumerations.
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum EmbeddableEditorArea { Text }

    public enum SpinButtonTypes { Initial, Next }

    /// <summary>An editor drawn inside a control; the stand-in's editors are WinForms text boxes.</summary>
    public abstract class EmbeddableEditorBase
    {
        public bool IsInEditMode { get; protected set; }

        public string CurrentEditText { get; protected set; }

        /// <summary>Leaves edit mode; returns whether it was left.</summary>
        public bool ExitEditMode(bool forceExit, bool applyChanges)
        {
            IsInEditMode = false;
            return true;
        }
    }

    /// <summary>The control that owns an embedded editor and gives it its appearance.</summary>
    public abstract class EmbeddableEditorOwnerBase
    {
        /// <summary>Fills the requested appearance values for an area of the editor; false when the owner has none.</summary>
        public virtual bool ResolveAppearance(object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps,
            EmbeddableEditorArea area, bool hotTracking, string customArea)
        {
            return false;
        }
    }

    public static class DrawUtility
    {
        /// <summary>Fills a rectangle with the back colour of the appearance data.</summary>
        public static void DrawBackColor(Control control, Graphics graphics, ref AppearanceData appearance, Rectangle rect, Rectangle invalidRect, bool noGradient)
        {
            if (graphics == null || appearance.BackColor.IsEmpty)
            {
                return;
            }
            using (Brush brush = new SolidBrush(appearance.BackColor))
            {
                graphics.FillRectangle(brush, rect);
            }
        }
    }
}
