/*
 * Describes a report column: caption, width, margins and a CellAppearance, with LEGACY properties
 * that forward to that appearance and a Text alias for the caption. Every constructor chains back
 * to the parameterless one, so each starts from an empty caption, width 50 and a new
 * CellAppearance before the later constructors override those values.
 */
using System;

using System.Drawing;

using MarketManager.Ui.Look;

namespace MarketManager.Ui.Reporting {
    public class ReportGridColumn : IPainterApplicable, IDisposable {

        #region Fields

        private string caption = "";
        /// <summary>
        /// The parameterless constructor sets these same defaults again.
        /// </summary>
        private int columnWidth = 50;
        private int horizontalMargin = 0;
        private int verticalMargin = 0;
        private CellAppearance appearance;

        #endregion

        #region Properties

        public string Caption {
            get { return caption; }
            set { caption = value; }
        }

        public int ColumnWidth {
            get { return columnWidth; }
            set { columnWidth = value; }
        }

        public CellAppearance Appearance {
            get { return appearance; }
            set { appearance = value; }
        }

        #endregion

        #region LEGACY

        public Color Background {
            get { return appearance.CellBackColor; }
            set { appearance.CellBackColor = value; }
        }

        public Color Border {
            get { return appearance.BorderColor; }
            set { appearance.BorderColor = value; }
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
        /// Unlike ReportGridCell.Text, which wraps the cell value, this reads and writes the
        /// caption itself.
        /// </summary>
        public string Text {
            get { return caption; }
            set { caption = value; }
        }

        public StringAlignment VerticalAlignment {
            get { return appearance.TextVAlign; }
            set { appearance.TextVAlign = value; }
        }

        public int VerticalMargin {
            get { return verticalMargin; }
            set { verticalMargin = value; }
        }

        #endregion


        // Defaults
        public ReportGridColumn() {
            // The field leaves appearance null, so this constructor supplies a new instance; every
            // other constructor relies on it through chaining.
            this.caption = string.Empty;
            this.columnWidth = 50;
            this.appearance = new CellAppearance();
        }

        // Caption
        public ReportGridColumn(string caption)
            : this() {
            this.caption = caption;
        }

        // Caption + Appearance
        public ReportGridColumn(string caption, CellAppearance appearance)
            : this(caption) {
                // Replaces the instance made by the parameterless constructor; a null here makes
                // the LEGACY properties throw.
                this.appearance = appearance;
        }

        // Caption + Width
        public ReportGridColumn(string caption, int columnWidth)
            : this(caption) {
                // For example, ("Price", 80) first gets "", 50 and a new appearance, then caption
                // "Price", then width 80.
                this.columnWidth = columnWidth;
        }

        // Caption + Appearance + Width
        public ReportGridColumn(string caption, CellAppearance appearance, int columnWidth)
            : this(caption, appearance) {
                this.columnWidth = columnWidth;
        }


        #region IDisposable Members

        /// <summary>
        /// Clearing the field makes a repeated call do nothing.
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
