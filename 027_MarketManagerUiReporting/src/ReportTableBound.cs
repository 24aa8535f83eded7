/*
 * Builds DevExpress table controls that print a ReportGrid: an optional bordered header table from
 * the grid's header row, and a body table with one template row whose cells are bound by column
 * index. Every constructor chains to the six-argument one, which stores its settings and then
 * calls ProcessReportObject. That method rebuilds both tables from the grid each time it runs,
 * sets the grid's ColumnHeadersVisible flag, and leaves the body control null when the grid has no
 * rows. At print time, each ReportCellBoundText cell reads its own text and colours from the
 * current record's "Cells" list.
 */
using System.Collections.Generic;
using DevExpress.XtraReports.UI;
using DevExpress.XtraPrinting;
using System.Drawing;

namespace MarketManager.Ui.Reporting
{
    public class ReportTableBound : ReportTable
    {
        public ReportTableBound(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak)
            : this(grid, insertBehavior, pageBreak, 0, 0)
        { }
        public ReportTableBound(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
            : this(grid, insertBehavior, pageBreak, offsetX, offsetY, false)
        { }
        /// <summary>
        /// The border colour starts as transparent, and ProcessReportObject runs last because it
        /// reads every field set above it.
        /// </summary>
        public ReportTableBound(ReportGrid grid, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY, bool repeatTableHeader)
        {
            this.reportingGrid = grid;
            this.InsertBehavior = insertBehavior;
            this.PageBreak = pageBreak;
            this.OffsetX = offsetX;
            this.OffsetY = offsetY;
            this.repeatTableHeader = repeatTableHeader;
            this.borderColor = System.Drawing.Color.Transparent;
            this.ProcessReportObject();
        }

        protected override void ProcessReportObject()
        {
            // Tables from an earlier run are disposed and cleared first, so a rebuild never keeps
            // a stale control and an empty grid ends with reportControl null.
            if (this.reportControl != null)
            {
                this.reportControl.Dispose();
                this.reportControl = null;
            }

            if (this.headerTable != null)
            {
                this.headerTable.Dispose();
                this.headerTable = null;
            }

            this.reportingGrid.ColumnHeadersVisible = true;

            // If no caption is non-empty, headers are hidden. With zero columns the loop never
            // runs, so headers are hidden as well.
            bool allCaptionsEmpty = true;
            int rowCount = this.reportingGrid.Rows.Count;
            foreach (ReportGridColumn column in this.reportingGrid.Columns)
            {
                if (!column.Caption.Equals(""))
                {
                    allCaptionsEmpty = false;
                    break;
                }
            }

            if (allCaptionsEmpty)
            {
                this.reportingGrid.ColumnHeadersVisible = false;
            }
            else
            {
                // When the header is meant to repeat, the grid's own column headers are also
                // turned off, so headers are visible only when some caption has text and repeating
                // is off.
                if (this.repeatTableHeader)
                {
                    this.reportingGrid.ColumnHeadersVisible = false;
                }
            }
            PaddingInfo padding = new PaddingInfo();
            padding.Bottom = 0;
            padding.Left = 5;
            padding.Top = 0;
            padding.Right = 0;
            // At 254 dpi one unit is a tenth of a millimetre, so the left padding of 5 is 0.5 mm.
            padding.Dpi = 254F;


            if (this.reportingGrid.HeaderRow != null)
            {
                this.headerTable = new XRTable();
                this.headerTable.BeginInit();
                this.headerTable.CanGrow = true;
                this.headerTable.CanShrink = true;
                this.headerTable.BorderWidth = 1;
                this.headerTable.Borders = ((DevExpress.XtraPrinting.BorderSide)((((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Top) | DevExpress.XtraPrinting.BorderSide.Right) | DevExpress.XtraPrinting.BorderSide.Bottom)));
                this.headerTable.KeepTogether = this.reportingGrid.KeepTogether;
                this.headerTable.BorderColor = this.borderColor;
                this.headerTable.HeightF = this.reportingGrid.HeaderRow.RowHeight;
                this.headerTable.WidthF = this.reportingGrid.GridWidth;
                XRTableRow row = new XRTableRow();
                row.HeightF = this.reportingGrid.HeaderRow.RowHeight;
                this.SetXRTableCells(this.reportingGrid.HeaderRow, row);
                this.headerTable.Rows.Add(row);
                this.headerTable.EndInit();
            }

            // With no data rows only the header table exists, and the body table is skipped.
            if (rowCount < 1)
            {
                return;
            }

            XRTable reportControl = new XRTable();
            reportControl.BeginInit();
            reportControl.CanGrow = true;
            reportControl.CanShrink = true;
            reportControl.BorderWidth = 1;
            // The body table has left, bottom and right borders but no top border.
            reportControl.Borders = ((DevExpress.XtraPrinting.BorderSide)(DevExpress.XtraPrinting.BorderSide.Left));
            reportControl.Borders = ((DevExpress.XtraPrinting.BorderSide)(reportControl.Borders | DevExpress.XtraPrinting.BorderSide.Bottom));
            reportControl.Borders = ((DevExpress.XtraPrinting.BorderSide)(reportControl.Borders | DevExpress.XtraPrinting.BorderSide.Right));
            reportControl.KeepTogether = this.reportingGrid.KeepTogether;
            reportControl.BorderColor = this.borderColor;
            // Row 0 is the template for the body's single row: its height, and the font, wrap,
            // alignment and border colour of each cell, apply to every printed record.
            reportControl.HeightF = this.reportingGrid.Rows[0].RowHeight;
            reportControl.WidthF = this.reportingGrid.GridWidth;
            XRTableRow trow = new XRTableRow();
            trow.HeightF = (float)this.reportingGrid.Rows[0].RowHeight;
            trow.Padding = padding;
            List<XRTableCell> tcells = new List<XRTableCell>();
            // Columns must have at least as many entries as Rows[0].Cells, or the width lookup
            // throws.
            for (int index = 0; index < this.reportingGrid.Rows[0].Cells.Count; ++index)
            {
                XRTableCell xTblCell = new ReportCellBoundText();
                // The data member is the column index as a string, for example "2".
                // ReportCellBoundText parses it and takes entry 2 of the current record's "Cells"
                // list, copying that cell's text and colours, and falls back to the bound value
                // when the list is missing or too short.
                xTblCell.DataBindings.Add("Text", null, index.ToString());
                xTblCell.WidthF = (float)this.reportingGrid.Columns[index].ColumnWidth;
                //Appearance
                xTblCell.Padding = padding;
                xTblCell.BorderColor = this.reportingGrid.Rows[0].Cells[index].Appearance.BorderColor;
                xTblCell.WordWrap = this.reportingGrid.Rows[0].Cells[index].Appearance.CellTextWrap;
                XRLabel lbl = xTblCell as XRLabel;
                // Multiline lets line breaks inside the cell text print as separate lines.
                if (lbl != null) lbl.Multiline = true;
                xTblCell.Font = this.reportingGrid.Rows[0].Cells[index].Appearance.CellFont;
                DevExpress.XtraPrinting.TextAlignment textAlignment = ReportHelper.GetDevExpressTextAlignment(this.reportingGrid.Rows[0].Cells[index].Appearance.TextHAlign, this.reportingGrid.Rows[0].Cells[index].Appearance.TextVAlign);
                xTblCell.TextAlignment = textAlignment;

                tcells.Add(xTblCell);
            }
            trow.Cells.AddRange(tcells.ToArray());
            reportControl.Rows.Add(trow);

            reportControl.EndInit();
            this.reportControl = reportControl;

        }
    }
}
