// Stand-in for Xceed Grid's VisualGridElement: the base of rows and cells, holding their colours, font,
// place in the grid and the input and paint methods that the project's rows and cells override.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid
{
    /// <summary>The grid that holds an element, and the control that shows it.</summary>
    public class GridHost
    {
        internal GridHost(GridControl gridControl)
        {
            GridControl = gridControl;
        }

        public GridControl GridControl { get; private set; }
    }

    public abstract class VisualGridElement
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;
        private VisualGridElementStyle hotVisualStyle;

        /// <summary>The element's rectangle in grid client coordinates, set when the grid lays out.</summary>
        public Rectangle Bounds { get; internal set; }

        /// <summary>The grid this element is shown in, or null.</summary>
        public abstract GridControl GridControl { get; }

        /// <summary>The grid the element belongs to.</summary>
        public GridHost ParentGrid
        {
            get { return GridControl == null ? null : new GridHost(GridControl); }
        }

        /// <summary>The element's own rectangle: (0, 0) and its size.</summary>
        public Rectangle ClientRectangle
        {
            get { return new Rectangle(Point.Empty, Bounds.Size); }
        }

        public Rectangle DisplayRectangle
        {
            get { return Bounds; }
        }

        public Rectangle ClientRectangleToGrid(Rectangle rectangle)
        {
            rectangle.Offset(Bounds.Location);
            return rectangle;
        }

        public Rectangle RectangleToClient(Rectangle rectangle)
        {
            rectangle.Offset(-Bounds.X, -Bounds.Y);
            return rectangle;
        }

        public virtual Color BackColor
        {
            get
            {
                if (!backColor.IsEmpty) return backColor;
                var parent = ParentElementColor(true);
                return parent.IsEmpty ? SystemColors.Window : parent;
            }
            set { backColor = value; Invalidate(); }
        }

        public virtual Color ForeColor
        {
            get
            {
                if (!foreColor.IsEmpty) return foreColor;
                var parent = ParentElementColor(false);
                return parent.IsEmpty ? SystemColors.WindowText : parent;
            }
            set { foreColor = value; Invalidate(); }
        }

        public virtual Font Font
        {
            get { return font ?? ParentFont() ?? Control.DefaultFont; }
            set { font = value; Invalidate(); }
        }

        internal virtual Color ParentElementColor(bool back)
        {
            var grid = GridControl;
            if (grid == null) return Color.Empty;
            return back ? grid.BackColor : grid.ForeColor;
        }

        internal virtual Font ParentFont()
        {
            var grid = GridControl;
            return grid == null ? null : grid.Font;
        }

        public virtual bool ReadOnly { get; set; }
        public bool OverrideUIStyle { get; set; }

        public VisualGridElementStyle HotVisualStyle
        {
            get { return hotVisualStyle ?? (hotVisualStyle = new VisualGridElementStyle()); }
        }

        public virtual Borders Borders
        {
            get { return Borders.Empty; }
        }

        public void Invalidate()
        {
            var grid = GridControl;
            if (grid != null)
            {
                grid.Invalidate(Bounds);
            }
        }

        public void DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            var grid = GridControl;
            if (grid != null)
            {
                grid.DoDragDrop(data, allowedEffects);
            }
        }

        protected internal virtual void OnClick(EventArgs e) { }
        protected internal virtual void OnDoubleClick(EventArgs e) { }
        protected internal virtual void OnMouseDown(MouseEventArgs e) { }
        protected internal virtual void OnMouseMove(MouseEventArgs e) { }
        protected internal virtual void OnMouseUp(MouseEventArgs e) { }
        protected internal virtual void OnKeyDown(KeyEventArgs e) { }
        protected internal virtual void OnKeyUp(KeyEventArgs e) { }

        /// <summary>Paints the element: background, then foreground.</summary>
        protected internal virtual void OnPaint(GridPaintEventArgs e)
        {
            PaintBackground(e);
            PaintForeground(e);
        }

        protected virtual void PaintBackground(GridPaintEventArgs e)
        {
            using (var brush = new SolidBrush(e.DisplayVisualStyle.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.DisplayRectangle);
            }
        }

        protected virtual void PaintForeground(GridPaintEventArgs e) { }

        /// <summary>The style the element is drawn with in a state.</summary>
        public VisualGridElementStyle GetDisplayVisualStyle(VisualGridElementState state)
        {
            var style = new VisualGridElementStyle { BackColor = BackColor, ForeColor = ForeColor, Font = Font };
            var grid = GridControl;
            if (state == VisualGridElementState.Selected && grid != null)
            {
                style.BackColor = grid.Focused ? grid.SelectionVisualStyle.BackColor : grid.InactiveSelectionVisualStyle.BackColor;
                style.ForeColor = grid.Focused ? grid.SelectionVisualStyle.ForeColor : grid.InactiveSelectionVisualStyle.ForeColor;
            }
            return style;
        }
    }
}
