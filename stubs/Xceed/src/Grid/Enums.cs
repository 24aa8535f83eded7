// Stand-in for Xceed Grid's enums, styles and event arguments: the members the project's code names.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Xceed.Grid
{
    public enum SortDirection { None, Ascending, Descending, NoSort }
    public enum HorizontalAlignment { Left, Center, Right, Justify }
    public enum VerticalAlignment { Top, Middle, Bottom, Justify }
    public enum AutoWidthMode { AllContent }
    public enum AutoHeightMode { AllContent, WhenTextWraps }
    public enum UIVirtualizationMode { None }

    /// <summary>Named by the callers in a using alias only, so none of its values.</summary>
    public enum EditorStatus { }

    public enum GridScrollBars { Vertical, Both, ForcedBoth }
    public enum VisualGridElementState { Normal, Highlighted, Selected, Unhighlighted }

    /// <summary>Colours and font that an element is drawn with.</summary>
    public class GridElementStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>A style that can override the grid's look for a state of its element.</summary>
    public class VisualGridElementStyle : GridElementStyle
    {
        private VisualGridElementStyle hotVisualStyle;

        public bool OverrideUIStyle { get; set; }
        public StringTrimming Trimming { get; set; }

        public VisualGridElementStyle HotVisualStyle
        {
            get { return hotVisualStyle ?? (hotVisualStyle = new VisualGridElementStyle()); }
        }
    }

    /// <summary>Colour stop of a gradient.</summary>
    public class GradientStop
    {
        public Color Color { get; set; }
        public double Offset { get; set; }
    }

    /// <summary>Gradient that fills a row or pane, from its stops.</summary>
    public class GradientMap
    {
        private readonly List<GradientStop> gradientStops = new List<GradientStop>();

        public Xceed.UI.GradientMode GradientMode { get; set; }

        public List<GradientStop> GradientStops
        {
            get { return gradientStops; }
        }

        internal void Fill(Graphics graphics, Rectangle bounds)
        {
            if (gradientStops.Count == 0 || bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            var stops = new List<GradientStop>(gradientStops);
            stops.Sort((a, b) => a.Offset.CompareTo(b.Offset));
            float angle = GradientMode == Xceed.UI.GradientMode.Horizontal ? 0f : 90f;
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, stops[0].Color, stops[stops.Count - 1].Color, angle))
            {
                if (stops.Count > 2)
                {
                    var blend = new System.Drawing.Drawing2D.ColorBlend(stops.Count);
                    for (int i = 0; i < stops.Count; i++)
                    {
                        blend.Colors[i] = stops[i].Color;
                        blend.Positions[i] = (float)Math.Min(1.0, Math.Max(0.0, stops[i].Offset));
                    }
                    blend.Positions[0] = 0f;
                    blend.Positions[stops.Count - 1] = 1f;
                    brush.InterpolationColors = blend;
                }
                graphics.FillRectangle(brush, bounds);
            }
        }
    }

    /// <summary>Borders of a row or cell; Empty draws none.</summary>
    public class Borders
    {
        public static readonly Borders Empty = new Borders(0);

        public Borders(int width)
        {
            Width = width;
        }

        public int Width { get; private set; }
    }

    /// <summary>Holds the licence key that the code sets; it is checked against nothing.</summary>
    public static class Licenser
    {
        public static string LicenseKey { get; set; }
    }

    /// <summary>The pane of row selectors at the left of the grid.</summary>
    public class RowSelectorPane : VisualGridElementStyle
    {
        public RowSelectorPane()
        {
            Width = 12;
        }

        public GradientMap GradientMap { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
        public bool AllowDrop { get; set; }
        public bool AllowRowResize { get; set; }
    }

    /// <summary>The splitter between fixed and scrolling columns.</summary>
    public class FixedColumnSplitter
    {
        public Color BackColor { get; set; }
        public bool Visible { get; set; }
        public int Width { get; set; }
    }

    /// <summary>The row selector of a data row.</summary>
    public class RowSelector
    {
        public string AccessibleName { get; set; }
        public string AccessibleDescription { get; set; }
        public string AccessibleDefaultActionDescription { get; set; }
    }

    /// <summary>Arguments of the paint methods of rows and cell viewers.</summary>
    public class GridPaintEventArgs : EventArgs
    {
        public GridPaintEventArgs(Graphics graphics, Rectangle displayRectangle, VisualGridElementStyle displayVisualStyle)
        {
            Graphics = graphics;
            DisplayRectangle = displayRectangle;
            DisplayVisualStyle = displayVisualStyle;
        }

        public Graphics Graphics { get; private set; }

        /// <summary>The element's rectangle in grid coordinates.</summary>
        public Rectangle DisplayRectangle { get; private set; }

        public Point ClientPosition
        {
            get { return DisplayRectangle.Location; }
        }

        public VisualGridElementStyle DisplayVisualStyle { get; private set; }
    }

    public class ColumnAddedEventArgs : EventArgs
    {
        public ColumnAddedEventArgs(Column column)
        {
            Column = column;
        }

        public Column Column { get; private set; }
    }

    public class ColumnRemovedEventArgs : EventArgs
    {
        public ColumnRemovedEventArgs(Column column)
        {
            Column = column;
        }

        public Column Column { get; private set; }
    }

    public class AddingDataRowEventArgs : EventArgs
    {
        public AddingDataRowEventArgs(DataRow dataRow)
        {
            DataRow = dataRow;
        }

        public DataRow DataRow { get; private set; }
    }

    public delegate void ColumnAddedEventHandler(object sender, ColumnAddedEventArgs e);
    public delegate void ColumnRemovedEventHandler(object sender, ColumnRemovedEventArgs e);
    public delegate void AddingDataRowEventHandler(object sender, AddingDataRowEventArgs e);
}

namespace Xceed.UI
{
    public enum GradientMode { Horizontal, Vertical, Linear }
    public enum UIStyle { Matisse }
}
