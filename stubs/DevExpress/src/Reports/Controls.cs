// Stand-in for the DevExpress XtraReports controls that the project's reporting code (027) puts into
// reports: labels, lines, page breaks, page numbers, pictures, subreports and tables with rows and
// cells. Each adds what it shows to the laid-out page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    public class XRLabel : XRControl
    {
        public XRLabel()
        {
            Padding = new PaddingInfo(2, 2, 0, 0, 100f);
        }

        internal override float MeasureHeight(Graphics graphics)
        {
            if (!CanGrow || string.IsNullOrEmpty(Text)) return HeightF;
            var inner = Padding.Deflate(new RectangleF(0, 0, WidthF, HeightF));
            using (var format = Brick.Format(TextAlignment, WordWrap || Multiline))
            using (var font = Brick.WorldFont(Font))
            {
                var size = graphics.MeasureString(Text, font, new SizeF(Math.Max(1f, inner.Width), 100000f), format);
                return Math.Max(HeightF, size.Height + (HeightF - inner.Height) + 1);
            }
        }

        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            var brick = Decorate(new TextBrick(), rect);
            FillText(brick, rect);
            page.Bricks.Add(brick);
            EmitChildren(page, rect, graphics);
        }

        internal void FillText(TextBrick brick, RectangleF rect)
        {
            brick.Text = Text;
            brick.Font = Font;
            brick.ForeColor = ForeColor;
            brick.Alignment = TextAlignment;
            brick.WordWrap = WordWrap || Multiline;
            brick.TextRect = Padding.Deflate(rect);
        }
    }

    /// <summary>A horizontal line across the middle of its rectangle.</summary>
    public class XRLine : XRControl
    {
        public XRLine()
        {
            LineWidth = 1;
        }

        public int LineWidth { get; set; }

        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            var brick = Decorate(new LineBrick(), rect);
            brick.LineColor = ForeColor;
            brick.LineWidth = LineWidth;
            page.Bricks.Add(brick);
        }
    }

    /// <summary>Starts a new page at its place.</summary>
    public class XRPageBreak : XRControl
    {
    }

    /// <summary>Shows the number of the page it is printed on.</summary>
    public class XRPageInfo : XRLabel
    {
        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            var brick = Decorate(new PageNumberBrick(), rect);
            FillText(brick, rect);
            page.Bricks.Add(brick);
        }
    }

    public class XRPictureBox : XRControl
    {
        public Image Image { get; set; }
        public ImageSizeMode Sizing { get; set; }

        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            var brick = Decorate(new ImageBrick(), rect);
            brick.Image = Image;
            brick.Sizing = Sizing;
            brick.ImageRect = Padding.Deflate(rect);
            page.Bricks.Add(brick);
        }
    }

    /// <summary>Prints another report's body at its place.</summary>
    public class XRSubreport : XRControl
    {
        public XtraReport ReportSource { get; set; }
    }

    public class XRTableRowCollection : IEnumerable
    {
        private readonly List<XRTableRow> rows = new List<XRTableRow>();
        private readonly XRTable table;

        internal XRTableRowCollection(XRTable table)
        {
            this.table = table;
        }

        public int Count
        {
            get { return rows.Count; }
        }

        public XRTableRow this[int index]
        {
            get { return rows[index]; }
        }

        public XRTableRow FirstRow
        {
            get { return rows.Count == 0 ? null : rows[0]; }
        }

        public int Add(XRTableRow row)
        {
            rows.Add(row);
            row.Parent = table;
            table.ArrangeRows();
            return rows.Count - 1;
        }

        public void AddRange(XRTableRow[] newRows)
        {
            foreach (var row in newRows)
            {
                rows.Add(row);
                row.Parent = table;
            }
            table.ArrangeRows();
        }

        internal List<XRTableRow> Items
        {
            get { return rows; }
        }

        public IEnumerator GetEnumerator()
        {
            return rows.GetEnumerator();
        }
    }

    public class XRTableCellCollection : IEnumerable
    {
        private readonly List<XRTableCell> cells = new List<XRTableCell>();
        private readonly XRTableRow row;

        internal XRTableCellCollection(XRTableRow row)
        {
            this.row = row;
        }

        public int Count
        {
            get { return cells.Count; }
        }

        public XRTableCell this[int index]
        {
            get { return cells[index]; }
        }

        public int Add(XRTableCell cell)
        {
            cells.Add(cell);
            cell.Parent = row;
            row.ArrangeCells();
            return cells.Count - 1;
        }

        public void AddRange(XRTableCell[] newCells)
        {
            foreach (var cell in newCells) Add(cell);
        }

        public void Clear()
        {
            foreach (var cell in cells) cell.Parent = null;
            cells.Clear();
        }

        internal List<XRTableCell> Items
        {
            get { return cells; }
        }

        public IEnumerator GetEnumerator()
        {
            return cells.GetEnumerator();
        }
    }

    /// <summary>A table: rows one under the other, each cut into cells across the table's width.</summary>
    public class XRTable : XRControl, ISupportInitialize
    {
        private readonly XRTableRowCollection rows;

        public XRTable()
        {
            rows = new XRTableRowCollection(this);
        }

        public XRTableRowCollection Rows
        {
            get { return rows; }
        }

        /// <summary>A table in the rectangle with the rows and columns, all of equal size.</summary>
        public static XRTable CreateTable(Rectangle bounds, int rowCount, int columnCount)
        {
            var table = new XRTable();
            table.BoundsF = bounds;
            rowCount = Math.Max(1, rowCount);
            columnCount = Math.Max(1, columnCount);
            for (int r = 0; r < rowCount; r++)
            {
                var row = new XRTableRow();
                row.HeightF = (float)bounds.Height / rowCount;
                for (int c = 0; c < columnCount; c++)
                {
                    row.Cells.Add(new XRTableCell { WidthF = (float)bounds.Width / columnCount });
                }
                table.rows.Items.Add(row);
                row.Parent = table;
            }
            table.ArrangeRows();
            return table;
        }

        /// <summary>Makes the table as high as its rows.</summary>
        public void AdjustSize()
        {
            float height = 0;
            foreach (var row in rows.Items) height += row.HeightF;
            HeightF = height;
        }

        /// <summary>
        /// This stub's BeginInit does nothing, so every row or cell added before EndInit still
        /// arranges the table at once, unlike DevExpress, which holds the table's layout back until
        /// EndInit.
        /// </summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ArrangeRows();
        }

        internal void ArrangeRows()
        {
            float y = 0;
            foreach (var row in rows.Items)
            {
                row.BoundsF = new RectangleF(0, y, WidthF, row.HeightF);
                y += row.HeightF;
            }
        }

        public override float WidthF
        {
            get { return base.WidthF; }
            set
            {
                base.WidthF = value;
                ArrangeRows();
            }
        }

        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            float y = rect.Y;
            foreach (var row in rows.Items)
            {
                float height = row.MeasureHeight(graphics);
                row.Emit(page, new RectangleF(rect.X, y, rect.Width, height), graphics);
                y += height;
            }
        }

        internal override float MeasureHeight(Graphics graphics)
        {
            float height = 0;
            foreach (var row in rows.Items) height += row.MeasureHeight(graphics);
            return Math.Max(height, rows.Count == 0 ? HeightF : 0);
        }
    }

    public class XRTableRow : XRControl
    {
        private readonly XRTableCellCollection cells;

        public XRTableRow()
        {
            cells = new XRTableCellCollection(this);
        }

        public XRTableCellCollection Cells
        {
            get { return cells; }
        }

        /// <summary>A row that changes size places its cells again, and its table its rows.</summary>
        protected override void OnSizeChanged(SizeF oldSize, SizeF newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            ArrangeCells();
            var table = Parent as XRTable;
            if (table != null) table.ArrangeRows();
        }

        /// <summary>Gives the cells their places and sizes across the row; cells whose size changes say so.</summary>
        internal void ArrangeCells()
        {
            if (WidthF <= 0) return;
            var widths = CellWidths(WidthF);
            float x = 0;
            for (int i = 0; i < cells.Count; i++)
            {
                cells[i].BoundsF = new RectangleF(x, 0, widths[i], HeightF);
                x += widths[i];
            }
        }

        internal override float MeasureHeight(Graphics graphics)
        {
            float height = HeightF;
            foreach (var cell in cells.Items)
            {
                if (cell.Visible && cell.CanGrow) height = Math.Max(height, cell.MeasureHeight(graphics));
            }
            return height;
        }

        /// <summary>The cells' widths, stretched or shrunk together to the row's width.</summary>
        internal float[] CellWidths(float rowWidth)
        {
            var widths = new float[cells.Count];
            float total = 0;
            for (int i = 0; i < widths.Length; i++)
            {
                widths[i] = Math.Max(0, cells[i].WidthF);
                total += widths[i];
            }
            if (total <= 0)
            {
                for (int i = 0; i < widths.Length; i++) widths[i] = rowWidth / Math.Max(1, widths.Length);
            }
            else if (rowWidth > 0 && Math.Abs(total - rowWidth) > 0.5f)
            {
                for (int i = 0; i < widths.Length; i++) widths[i] = widths[i] * rowWidth / total;
            }
            return widths;
        }

        internal override void Emit(Page page, RectangleF rect, Graphics graphics)
        {
            var widths = CellWidths(rect.Width);
            float x = rect.X;
            for (int i = 0; i < cells.Count; i++)
            {
                if (cells[i].Visible) cells[i].Emit(page, new RectangleF(x, rect.Y, widths[i], rect.Height), graphics);
                x += widths[i];
            }
        }
    }

    public class XRTableCell : XRLabel
    {
        public XRTableRow Row
        {
            get { return Parent as XRTableRow; }
        }
    }
}
