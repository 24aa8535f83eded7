/*
 * Holds one report cell: its value, appearance, border set, width, margins, grow/shrink flags,
 * owning row and column, and up to two paint managers. The properties in the LEGACY region read
 * and write the shared CellAppearance object directly, so they need a non-null appearance. Dispose
 * disposes that appearance and sets it to null, so those forwarding properties throw
 * NullReferenceException after disposal.
 */
using System;

using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Reporting {
    public class ReportGridCell : IPainterApplicable, IDisposable {
        #region Fields

        /// <summary>
        /// CellPaintManager checks this manager first, so when both managers are set the table
        /// manager is never returned.
        /// </summary>
        private GridCellPaintManager gridCellPaintManager = null;
        private TableCellPaintManager tableCellPaintManager = null;
        private int cellWidth = 0;
        private ReportGridColumn parentColumn = null;
        private ReportGridRow parentRow = null;
        private bool canGrow = true;
        private bool canShrink = false;
        private int horizontalMargin = 0;
        private int verticalMargin = 0;

        private object cellValue;
        /// <summary>
        /// Dispose disposes this instance, so the cell treats the appearance passed to its
        /// constructor as its own.
        /// </summary>
        private CellAppearance appearance;
        /// <summary>
        /// New cells draw every border until a caller narrows this set.
        /// </summary>
        private CellBorder cellBorders = CellBorder.All;

        #endregion
        #region Properties

        public object CellValue {
            get { return cellValue; }
            set { cellValue = value; }
        }

        public CellAppearance Appearance {
            get { return appearance; }
            set { appearance = value; }
        }

        public GridCellPaintManager GridCellPaintManager {
            get { return gridCellPaintManager; }
            set { gridCellPaintManager = value; }
        }

        public TableCellPaintManager TableCellPaintManager {
            get { return tableCellPaintManager; }
            set { tableCellPaintManager = value; }
        }

        /// <summary>
        /// Returns the grid manager if set, otherwise the table manager, otherwise null.
        /// </summary>
        public CellPaintManager CellPaintManager {
            get {
                if(gridCellPaintManager != null) {
                    return gridCellPaintManager;
                }
                else if(tableCellPaintManager != null) {
                    return tableCellPaintManager;
                }
                else return null;
            }
        }

        public int CellWidth {
            get { return cellWidth; }
            set { cellWidth = value; }
        }

        /// <summary>
        /// Only the four-argument constructor sets the owning column and row; the shorter
        /// constructors leave both null.
        /// </summary>
        public ReportGridColumn ParentColumn {
            get { return parentColumn; }
        }

        public ReportGridRow ParentRow {
            get { return parentRow; }
        }

        public bool CanGrow {
            get { return canGrow; }
            set { canGrow = value; }
        }

        public bool CanShrink {
            get { return canShrink; }
            set { canShrink = value; }
        }

        public CellBorder CellBorders {
            get { return cellBorders; }
            set { cellBorders = value; }
        }

        #endregion

        #region LEGACY

        /// <summary>
        /// Each of these forwards to appearance; for example, setting Background writes
        /// appearance.CellBackColor.
        /// </summary>
        public Color Background {
            get { return appearance.CellBackColor; }
            set { appearance.CellBackColor = value; }
        }

        public Font Font {
            get { return appearance.CellFont; }
            set { appearance.CellFont = value; }
        }

        public Color Foreground {
            get { return appearance.CellForeColor; }
            set { appearance.CellForeColor = value; }
        }

        public StringAlignment HorizontalAlignment {
            get { return appearance.TextHAlign; }
            set { appearance.TextHAlign = value; }
        }

        public int HorizontalMargin {
            get { return horizontalMargin; }
            set { horizontalMargin = value; }
        }


        /// <summary>
        /// Reading calls ToString on the value, so a null value throws; the default constructor
        /// stores string.Empty, so it reads "". Writing stores the string as the value and replaces
        /// any non-string value.
        /// </summary>
        public string Text {
            get { return cellValue.ToString(); }
            set { cellValue = value; }
        }


        public StringAlignment VerticalAlignment {
            get { return appearance.TextVAlign; }
            set { appearance.TextVAlign = value; }
        }
        public int VerticalMargin {
            get { return verticalMargin; }
            set { verticalMargin = value; }
        }

        public Color Border {
            get { return appearance.BorderColor; }
            set { appearance.BorderColor = value; }
        }

        #endregion


        /// <summary>
        /// Starts with an empty string value, a new CellAppearance and no owning row or column.
        /// </summary>
        public ReportGridCell()
            : this(string.Empty, new CellAppearance()) {
        }

        public ReportGridCell(object cellValue, CellAppearance appearance)
            : this(cellValue, appearance, null, null) {
        }
        public ReportGridCell(object cellValue, CellAppearance appearance, ReportGridColumn parentColumn, ReportGridRow parentRow) {
            this.cellValue = cellValue;
            this.appearance = appearance;
            this.parentColumn = parentColumn;
            this.parentRow = parentRow;
        }


        #region IDisposable Members

        /// <summary>
        /// Setting appearance to null makes a second call do nothing.
        /// </summary>
        public void Dispose() {
            if(appearance != null) {
                appearance.Dispose();
                appearance = null;
            }
        }

        #endregion

    }
}
