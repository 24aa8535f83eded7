/*
 * Turns the quote panel into report objects for printing, returned in this order: an optional
 * report title, a caption for two specific issuer-matrix containers, a header text block, the main
 * grid rebuilt column by column and row by row, and a footer text block. Column widths and a
 * running width total worked out while copying columns also size the header and footer blocks.
 * Each kind of header row is converted by its own helper. The constant Landscape, ReportPaperKind
 * and FitX values give the report owner its page settings.
 */
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Header;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Reporting;
using Raldator.Gdi;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Footer;
using MarketManager.Ui.HeadingsManager;
using Xceed.Grid;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace MarketManager.Ui.Quotelist
{
    public partial class QuotePanel :
        FieldsControl, IConnectableControl, ISupportInitialize,
        IControlType, IReportControl, IReportOwner, Controls.IFixHeaderTable, ISupportQuotePanelScrollOnRowSelection, IIgnoreApplyAppearance, ITooltipTableContainer
    {
        #region Member Fields
        internal static string prefix = "QuotePanel.";
        public static string keyTitle = "Symbol";
        #endregion

        private delegate void AddFromFieldListDelegate(FieldLists fieldList, int index);
        public delegate void OnPanelBackColorChangedHandler(Color backColor);
        private delegate void PaintCellDel(Xceed.Grid.Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds);
        private delegate void PaintCellInternalDel(Xceed.Grid.Cell cell, Column cellColumn, GdiGraphics graphics, Rectangle bounds, bool paintBorder);
        internal delegate void RecapReceivedHandler(QuotePanel quotePanel);
        public delegate void RepaintHeader(QuotePanel panel);

        #region IReportControl Members
        /// <summary>
        /// With paintTitle false, no header or footer, and no matching container, the returned
        /// array holds only the main grid table.
        /// </summary>
        public IReportObject[] GetReportObjects(bool paintTitle)
        {
            var result = new List<IReportObject>();
            if (paintTitle)
            {
                result.Add((IReportObject)ReportHelper.GetReportTitleObject(Parent));
            }

            var controlGrid = this.TopLevelContainer;
            var controlPanel = controlGrid.Parent;
            string titleText = "";
            bool isIssuersDistribution = false;
            // The container is matched by its full type name as a string, so renaming or moving
            // either issuer-matrix class drops the caption with no error.
            if (controlGrid != null && controlGrid.GetType().FullName.Equals("MarketManager.Ui.IssuerMatrix.CertificateMatrixNewIssuesDz"))
            {
                //Es necesario insertar el nombre de la grilla debajo del titulo del reporte
                string titlePropertyName = ControlType.AppIssuersDistributionListing.ToString();
                titleText = AppUtils.Translations[titlePropertyName];
                isIssuersDistribution = true;
            }
            else if (controlGrid != null && controlGrid.GetType().FullName.Equals("MarketManager.Ui.IssuerMatrix.CertificateMatrixNewIssuesBelrelor"))
            {
                string titlePropertyName = ControlType.AppIssuersWithoutTransactionsListing.ToString();
                titleText = AppUtils.Translations[titlePropertyName];
                isIssuersDistribution = true;
            }

                if (isIssuersDistribution)
            {
                // The caption width is a fixed 450 whatever the grid width is, and the caption
                // goes into the report header section.
                ReportTable titleReportTable = ReportTable.CreateHeader(titleText, 450, ReportControlInsertType.InsertToNewLine, false);
                titleReportTable.TargetReportSection = ReportSection.Header;
                result.Add((IReportObject)titleReportTable);
            }

            int displayableColumnCount = this.gridControl.Columns.DisplayableColumnCount;
            int headerRowsCount = gridControl.HeaderRows.Count;
            int plusWidth = 10;
            var rgGrid = new ReportGrid();
            rgGrid.ColumnHeadersVisible = true;
            var cellAppearance = new CellAppearance();

            // sortedGridControlColumns is rebuilt on every call in displayable order, so its
            // positions match the report columns one for one.
            sortedGridControlColumns.Clear();
            // ancho starts at plusWidth per displayable column and loses plusWidth plus the
            // column's own width for each hidden column. For example, 5 columns give 50, and one
            // hidden column of width 2 leaves 38. The header and footer blocks add this to the
            // grid width.
            int ancho = plusWidth * gridControl.Columns.DisplayableColumnCount;
            // generar columnas del grid
            for (int i = 0; i < gridControl.Columns.DisplayableColumnCount; i++)
            {
                var gridControlColumn = gridControl.Columns.GetColumnAtDisplayableIndex(i);
                sortedGridControlColumns.Add(gridControlColumn);
                var rgcol = new ReportGridColumn();
                rgcol.Caption = gridControlColumn.Title;
                // Every report column caption uses ContentAppearance's table-header colours and
                // font, so ContentAppearance must implement ITableHeaderAppearance for these casts
                // to yield a value.
                rgcol.Appearance.CellBackColor = (ContentAppearance as MarketManager.Ui.Look.ITableHeaderAppearance).TableHeaderBackground;
                rgcol.Appearance.CellForeColor = (ContentAppearance as MarketManager.Ui.Look.ITableHeaderAppearance).TableHeaderForeground;
                FontInfo fi = (ContentAppearance as MarketManager.Ui.Look.ITableHeaderAppearance).TableHeaderFont;


                rgcol.Appearance.CellFont = new Font(fi.Name, fi.Size, fi.Style);
                rgcol.Appearance.TextHAlign = StringAlignment.Center;
                // Hidden columns are still added at width 0, so report column positions keep
                // matching displayable indexes. A visible column gains plusWidth, so a width of 80
                // becomes 90.
                if (gridControlColumn.Width <= 3) //pasa cuando la columna no es visible en el grid
                {
                    rgcol.ColumnWidth = 0;
                    ancho = ancho-plusWidth- gridControlColumn.Width;
                }
                else
                {
                    rgcol.ColumnWidth = gridControlColumn.Width + plusWidth;
                }
                rgGrid.AddColumn(rgcol);
            }

            // create the header row
            ReportGridRow resultRow = ProcessQuotelistHeaderRow(columnManagerRow);
            // ProcessQuotelistHeaderRow may return null, and then the report grid keeps no header
            // row. Otherwise the header row's height follows columnManagerRow.
            if (resultRow != null)
            {
                rgGrid.HeaderRow = resultRow;
                rgGrid.HeaderRow.RowHeight = columnManagerRow.Height;
            }

            // process each of the header rows
            foreach (Xceed.Grid.Row gridRow in gridControl.HeaderRows)
            {
                SizeF font;
                using (Graphics g = gridControl.CreateGraphics())
                {
                    font = g.MeasureString("0123TEST", gridRow.Font);
                }
                // A row that matches none of the four row types leaves reportGridRow null and is
                // skipped. Value, text and column-manager rows take the grid row's height here,
                // while spacer rows set their height inside their converter.
                int altoFila = gridRow.Height;
                ReportGridRow reportGridRow = null;
                // value row
                if (gridRow is Rows.QuotelistValueRow)
                {

                    reportGridRow = ProcessQuotelistValueRow(gridRow as Rows.QuotelistValueRow);
                    reportGridRow.RowHeight = altoFila;
                }
                // text row
                if (gridRow is Rows.QuotelistTextRow)
                {
                    reportGridRow = ProcessQuotelistTextRow(gridRow as Rows.QuotelistTextRow);
                    reportGridRow.RowHeight = altoFila;
                }
                // spacer row
                if (gridRow is Rows.QuotelistSpacerRow)
                {
                    reportGridRow = ProcessQuotelistSpacerRow(gridRow as Rows.QuotelistSpacerRow);
                }

                // column header row
                if (gridRow is Rows.QuotelistColumnManagerRow)
                {
                    // This converter returns a row with no cells, so the report still gets an
                    // empty row as tall as the grid row.
                    reportGridRow = ProcessQuotelistColumnManagerRow(gridRow as Rows.QuotelistColumnManagerRow);
                    reportGridRow.RowHeight = altoFila;
                }

                if (reportGridRow != null) rgGrid.Rows.Add(reportGridRow);
            }

            #region Cabecera
            // The header text becomes a one-cell, one-column grid placed in the report header
            // section. It is as wide as the grid control plus ancho. Its text wraps but the cell
            // cannot grow past headerControl's height.
            if (this.isHeaderPresent&&this.headerControl!=null)
            {
                CellAppearance cellHeaderAppearance = new CellAppearance();
                cellHeaderAppearance.TextHAlign = StringAlignment.Near;
                cellHeaderAppearance.TextVAlign = StringAlignment.Near;
                cellHeaderAppearance.CellBackColor = headerControl.BackColor;
                cellHeaderAppearance.CellForeColor = headerControl.ForeColor;
                cellHeaderAppearance.BorderColor = headerControl.BorderColor;
                cellHeaderAppearance.CellTextWrap = true;
                if (headerControl.Font != null)
                {
                    cellHeaderAppearance.CellFont = headerControl.Font;
                }
                ReportGrid tmpRepGrid = new ReportGrid();
                ReportGridColumn tmpCol = new ReportGridColumn("");
                
                tmpCol.ColumnWidth = this.gridControl.Width + ancho;
                tmpRepGrid.AddColumn(tmpCol);
                ReportGridRow tmpRow = new ReportGridRow();
                tmpRow.RowHeight = headerControl.Height;
                    
                ReportGridCell tmpCell = new ReportGridCell();
                tmpRepGrid.ColumnHeadersVisible = false;
                tmpCell.CellValue = headerControl.Text;
                tmpCell.CanGrow = false;
                tmpCell.Appearance = cellHeaderAppearance;
                tmpRow.Cells.Add(tmpCell);
                tmpRepGrid.Rows.Add(tmpRow);
                ReportTable tmpTable = new ReportTable(tmpRepGrid, ReportControlInsertType.InsertToNewLine, false);
                tmpTable.TargetReportSection = ReportSection.Header;
                result.Add(tmpTable);
            }
            #endregion

            // The main grid is added after the header block and before the footer block, which
            // fixes their order in the report.
            ReportTable rt = new ReportTable(rgGrid, ReportControlInsertType.InsertToNewLine, false,0,0,true);
            result.Add(rt);

            #region Pie
            // The footer block is built like the header block, but it is given no report section.
            // Its cell is added after its row has already joined the grid.
            if (this.isFooterPresent && this.footerControl!=null)
            {
                CellAppearance cellHeaderAppearance = new CellAppearance();
                cellHeaderAppearance.TextHAlign = StringAlignment.Near;
                cellHeaderAppearance.TextVAlign = StringAlignment.Near;
                cellHeaderAppearance.CellBackColor = footerControl.BackColor;
                cellHeaderAppearance.CellForeColor = footerControl.ForeColor;
                // The footer border colour is taken from headerControl when one exists; otherwise
                // the default border colour is kept.
                if (headerControl != null)
                {
                    cellHeaderAppearance.BorderColor = headerControl.BorderColor;
                }
                cellHeaderAppearance.CellTextWrap = true;
                if (footerControl.Font != null)
                {
                    cellHeaderAppearance.CellFont = footerControl.Font;
                }
                ReportGrid tmpRepGrid = new ReportGrid();
                ReportGridColumn tmpCol = new ReportGridColumn("");
                
                tmpCol.ColumnWidth = this.gridControl.Width + ancho;
                tmpRepGrid.AddColumn(tmpCol);
                ReportGridRow tmpRow = new ReportGridRow();
                tmpRow.RowHeight=footerControl.Height;
                ReportGridCell tmpCell = new ReportGridCell();
                tmpRepGrid.ColumnHeadersVisible = false;
                tmpCell.CellValue = footerControl.Text;
                tmpCell.CanGrow = false;
                tmpCell.Appearance = cellHeaderAppearance;
                tmpRepGrid.Rows.Add(tmpRow);
                tmpRow.Cells.Add(tmpCell);
                result.Add(new ReportTable(tmpRepGrid, ReportControlInsertType.InsertToNewLine, false));
            }
            #endregion
            return result.ToArray();
        }

        /// <summary>
        /// Copies a text row into a single-cell report row with the row's text, colours and
        /// near/near alignment. The font is copied only when one is set, and the caller sets the
        /// row height. The border colour comes from ITableGridColorAppearance only while grid lines
        /// are visible.
        /// </summary>
        private ReportGridRow ProcessQuotelistTextRow(QuotelistTextRow row)
        {
            CellAppearance appearance = new CellAppearance();
            appearance.TextHAlign = StringAlignment.Near;
            appearance.TextVAlign = StringAlignment.Near;
            if (row.Font != null)
            {
                appearance.CellFont = row.Font;
            }
            appearance.CellBackColor = row.BackColor;
            appearance.CellForeColor = row.ForeColor;
            ReportGridRow resultRow = new ReportGridRow();

            ReportGridCell tmp = new ReportGridCell();
            tmp.Appearance = appearance;
            tmp.CellValue = row.Text;

            if (GridVisible)
            {
                tmp.Appearance.BorderColor = (contentAppearance as MarketManager.Ui.Look.ITableGridColorAppearance).TableGridColor;
            }

            resultRow.Cells.Add(tmp);

            return resultRow;
        }

        /// <summary>
        /// Builds a one-cell row as tall as the grid row. The splitter colour is applied only when
        /// contentAppearance implements ITableSplitterColorAppearance; otherwise the cell keeps its
        /// default back colour.
        /// </summary>
        private ReportGridRow ProcessQuotelistSpacerRow(QuotelistSpacerRow row)
        {
            ReportGridRow resultRow = new ReportGridRow();

            ReportGridCell spacingCell = new ReportGridCell();

            if (contentAppearance is MarketManager.Ui.Look.ITableSplitterColorAppearance)
            {
                spacingCell.Appearance.CellBackColor = (contentAppearance as MarketManager.Ui.Look.ITableSplitterColorAppearance).TableSplitter;
            }

            if (GridVisible)
            {
                spacingCell.Appearance.BorderColor = (contentAppearance as MarketManager.Ui.Look.ITableGridColorAppearance).TableGridColor;
            }

            resultRow.RowHeight = row.Height;
            resultRow.Cells.Add(spacingCell);

            return resultRow;
        }

        private ReportGridRow ProcessQuotelistColumnManagerRow(QuotelistColumnManagerRow row)
        {
            ReportGridRow resultRow = new ReportGridRow();

            return resultRow;
        }

        /// <summary>
        /// Just force the cell appearance
        /// as it should be.
        /// </summary>
        private void SetCellAppearance(ReportGridCell reportGridCell, Xceed.Grid.Cell cell)
        {
            // Formatting is passed to the cell's BaseCellViewer with a rectangle sized to the
            // column width by the row height. When grid lines are hidden, the border width is then
            // forced to 0, overriding whatever ApplyCell set.
            var baseCellViewer = cell.CellViewerManager as BaseCellViewer;

            // pass the information to apply to the cells.
            baseCellViewer.ApplyCell(reportGridCell, cell, new Rectangle(0, 0, cell.ParentColumn.Width, cell.ParentRow.Height));

            if (!GridVisible)
            {
                reportGridCell.Appearance.BorderWidth = 0;
            }
        }

        /// <summary>
        /// Constant true, so every report from this panel is laid out landscape.
        /// </summary>
        public bool Landscape
        {
            get { return true; }
        }

        /// <summary>
        /// Constant A4 for every report from this panel.
        /// </summary>
        public PaperKind ReportPaperKind
        {
            get { return PaperKind.A4; }
        }

        /// <summary>
        /// Constant false, fixed for every panel like the other page settings.
        /// </summary>
        public bool FitX
        {
            get { return false; }
        }
        #endregion
    }
}
