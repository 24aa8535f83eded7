/*
 * Turns on-screen content into material for DevExpress reports. Grid controls are converted into
 * ReportGrid objects that carry cell text, colours, alignment and fonts: an Infragistics
 * UltraGrid, a PageableGrid that wraps one, or an Xceed grid. Windows Forms controls are painted
 * into metafiles, and page geometry and scaling factors are worked out for placing controls on
 * report pages. The grid converters call the alignment mappers for every cell to translate each
 * library's enums into StringAlignment or TextAlignment. Size-changed handlers resize and
 * reposition pictures inside table cells while the report lays those cells out.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.Utils;
using System.Drawing.Printing;

namespace MarketManager.Ui.Reporting
{
    /// <summary>
    /// Holds only static methods and no fields, so each call works on its arguments and on shared
    /// objects such as ReportManager.AvailablePrintArea and AppUtils settings.
    /// </summary>
    public class ReportHelper
    {
        #region Helper for merging DummyReportObjects

        /// <summary>
        /// Extrahiert aus einer Liste von ReportObjects Teillisten, die nicht von einem DummyReportObject getrennt werden
        /// </summary>
        /// <param name="originalReportObjectList"></param>
        /// <returns></returns>
        internal static List<IReportObject[]> ExtractReportObjectList(IReportObject[] originalReportObjectList)
        {
            // Each element of the result is one run of consecutive non-dummy objects. For example,
            // [A, B, Dummy, Dummy, C] gives [[A, B], [C]].
            List<IReportObject[]> returnList = new List<IReportObject[]>();

            List<IReportObject> localList = new List<IReportObject>();

            foreach (IReportObject originalReportObject in originalReportObjectList)
            {
                if (originalReportObject is DummyReportObject)
                {
                    // A run is flushed only when it has items, so leading, repeated or trailing
                    // dummies never produce empty arrays.
                    if (localList.Count > 0)
                    {
                        // ToArray copies the buffered run, so clearing the buffer on the next line
                        // does not empty the array just stored.
                        returnList.Add(localList.ToArray());
                        localList.Clear();
                    }
                }
                else
                {
                    localList.Add(originalReportObject);                   
                }
            }

            // The last run has no dummy after it and must be flushed here. An empty input, or one
            // made only of dummies, returns an empty list.
            if (localList.Count > 0)
            {
                returnList.Add(localList.ToArray());
            }

            return returnList;
        }


        #endregion

        /// <summary>
        /// Checks if a DevExpress control (or the Tag assigned to it) should be
        /// scaled according to the scaling factor (which is calculated from the available
        /// print area and the required X location of all controls).
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private static bool AllowToScalingProcess(XRControl item)
        {
            // Page break
            if (item is XRPageBreak)
                return false;
            
            // When the control is an image that should be scaled separately,
            // it isn't taken into account 
            if (item.Tag is ReportImage)
            {
                // Fit-to-page images get their own sizing, so their width is kept out of the
                // shared scaling factor used for the other controls.
                if ((item.Tag as ReportImage).InsertBehavior == ReportControlInsertType.ToBottomFitToPage
                    || (item.Tag as ReportImage).InsertBehavior == ReportControlInsertType.ToRightFitToPage)
                {
                    return false;
                }
            }

            // When the control is a table that should be scaled separately,
            // it isn't taken into account 
            if (item.Tag is ReportTable)
            {
                // Fit-to-page tables are left out for the same reason as images, so they cannot
                // shrink or enlarge the other controls.
                if ((item.Tag as ReportTable).InsertBehavior == ReportControlInsertType.ToBottomFitToPage
                    || (item.Tag as ReportTable).InsertBehavior == ReportControlInsertType.ToRightFitToPage)
                {
                    return false;
                }
            }

            // Otherwise: everything ok.
            return true;
        }

        /// <summary>
        /// Calculates the scaling factor from the available
        /// print area and the required X location of the subreport.
        /// </summary>
        /// <param name="subReport"></param>
        /// <returns></returns>
        public static float GetScalingFactor(SubReport subReport)
        {
            // requiredWidth is the rightmost edge (X + Width) over every eligible control in the
            // four bands. For example, a control at X=100 with width 500 and one at X=0 with width
            // 550 give 600. With an AvailablePrintArea width of 480 the factor is 0.8.
            int requiredWidth = 0;

            // The factor stays 1 when no eligible control exists, because requiredWidth then
            // remains 0 and the division is skipped.
            float scalingFactor = 1;

            // Check detail band elements
            foreach (XRControl item in subReport.Bands[BandKind.Detail].Controls)
            {
                if (AllowToScalingProcess(item))
                    requiredWidth = Math.Max(item.Location.X + item.Width, requiredWidth);
            }

            // Check detail 1 elements
            foreach (XRControl item in subReport.Detail1.Controls)
            {
                if (AllowToScalingProcess(item))
                    requiredWidth = Math.Max(item.Location.X + item.Width, requiredWidth);
            }                        

            // Check repeating header elements
            foreach (XRControl item in subReport.RepeatingHeader.Controls)
            {
                if (AllowToScalingProcess(item))
                    requiredWidth = Math.Max(item.Location.X + item.Width, requiredWidth);
            }

            // Check non-repeating header elements
            foreach (XRControl item in subReport.NoRepeatingHeader.Controls)
            {
                if (AllowToScalingProcess(item))
                    requiredWidth = Math.Max(item.Location.X + item.Width, requiredWidth);
            }

            // Update scaling factor
            if (requiredWidth > 0)
                scalingFactor = (float)ReportManager.AvailablePrintArea.Width / (float)requiredWidth;

            // The result is above 1 when the content is narrower than the print area, so it can
            // enlarge controls as well as shrink them.
            return scalingFactor;
        }

        /// <summary>
        /// Paints a control tree into a given Graphics. When translate is true, the origin is moved
        /// to the control's position. Drawing is clipped to the control's size, the protected paint
        /// methods are called, and each visible child is handled the same way recursively.
        /// </summary>
        private static void PaintControl(Control control, Graphics graphics, bool translate, bool paintBackground)
        {
            if (translate)
                graphics.TranslateTransform(control.Left, control.Top);

            // The clip is set in the shifted coordinates, so each control paints only inside its
            // own rectangle. It replaces the clip left by the parent rather than intersecting with
            // it.
            graphics.Clip = new Region(new Rectangle(Point.Empty, control.Size));

            // Buffered GDI painting is switched off during the call so the control draws into the
            // supplied Graphics. The finally block switches it back on even if painting throws.
            bool usingBufferedGraphics = false;
            try
            {
                if (control is IBufferedGraphicsControl)
                {
                    var bufferedGraphicsControl = (IBufferedGraphicsControl)control;
                    if (bufferedGraphicsControl.UseBufferedGdiGraphics)
                    {
                        usingBufferedGraphics = true;
                        bufferedGraphicsControl.UseBufferedGdiGraphics = false;
                    }
                }

                // Tab page controls skip their own painting, but their children are still painted
                // by the loop below.
                if (!(control is Infragistics.Win.UltraWinTabControl.UltraTabPageControl))
                {
                    object[] args = { new PaintEventArgs(graphics, control.ClientRectangle) };
                    var type = typeof(Control);
                    // OnPaintBackground and OnPaint are protected members of Control, so they can
                    // only be reached through reflection. Both receive the same event args built
                    // on the client rectangle.
                    if (paintBackground) type.GetMethod("OnPaintBackground", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
                    type.GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
                }

                // The parent is painted before its children, so children draw on top. A hidden
                // child is skipped together with its whole subtree.
                foreach (Control c in control.Controls)
                {
                    if (c.Visible)
                        PaintControl(c, graphics, true, paintBackground);
                }
            }
            finally
            {
                if (usingBufferedGraphics)
                    ((IBufferedGraphicsControl)control).UseBufferedGdiGraphics = true;
            }
            // Reverses the shift so the next sibling is placed relative to the parent's origin
            // again.
            graphics.TranslateTransform(-control.Left, -control.Top);
        }
        /// <summary>
        /// Paint the Control on Graphics
        /// </summary>
        /// <param name="control"></param>
        /// <param name="paintBackground"></param>
        /// <returns></returns>
        public static Metafile PaintControl(Control control, bool paintBackground)
        {
            // Uses scale 1.0 and EmfPlusDual, which records both EMF+ and plain GDI records.
            return PaintControl(control, paintBackground, 1.0f, EmfType.EmfPlusDual);

        }

        /// <summary>
        /// Paint the Control on Graphics
        /// </summary>
        /// <param name="control"></param>
        /// <param name="paintBackground"></param>
        /// <returns></returns>
        public static Metafile PaintControl(Control control, bool paintBackground, EmfType emfType)
        {
            return PaintControl(control, paintBackground, 1.0f, emfType);
        }

        /// <summary>
        /// Paint the Control on Graphics
        /// </summary>
        /// <param name="control"></param>
        /// <param name="paintBackground"></param>
        /// <param name="scaleFactor"></param>
        /// <returns></returns>
        public static Metafile PaintControl(Control control, bool paintBackground, float scaleFactor)
        {
            return PaintControl(control, paintBackground, scaleFactor, EmfType.EmfPlusDual);
        }
        /// <summary>
        /// Paint the Control on Graphics
        /// </summary>
        /// <param name="control"></param>
        /// <param name="paintBackground"></param>
        /// <param name="scaleFactor"></param>
        /// <returns></returns>
        public static Metafile PaintControl(Control control, bool paintBackground, float scaleFactor, EmfType emfType)
        {
            // A null control yields null. Any exception during painting is logged at info level
            // and also yields null, so callers must handle a null metafile.
            if (control == null)
                return null;
            try
            {
                Metafile mf = null;
                // The control's screen Graphics supplies the reference device context that sets
                // the metafile's resolution.
                using (Graphics gr = control.CreateGraphics())
                {
                    using (var ms = new MemoryStream())
                    {
                        // The metafile records into an in-memory stream with an empty description.
                        mf = new Metafile(ms, gr.GetHdc(),emfType, "");
                        using (Graphics gfx = Graphics.FromImage(mf))
                        {
                            // The scale is applied before painting, so every nested translation
                            // and child drawing is scaled too. A factor of 0.5 draws a 400×300
                            // control as 200×150.
                            gfx.ScaleTransform(scaleFactor, scaleFactor);
                            // translate is false at the top level, so the control's own Left and
                            // Top are ignored and the drawing starts at the metafile origin.
                            PaintControl(control, gfx, false, paintBackground);
                        }
                    }
                }
                return mf;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("ControlPainter: Fehler in PaintControl (" + ex.Message + ").");
                return null;
            }
        }

        /// <summary>
        /// Maps the nine ContentAlignment values one to one. Any value outside them falls back to
        /// MiddleLeft.
        /// </summary>
        public static TextAlignment GetDevExpressTextAlignment(ContentAlignment alg)
        {
            switch (alg)
            {
                case ContentAlignment.MiddleCenter:
                    return TextAlignment.MiddleCenter;                    
                case ContentAlignment.MiddleLeft:
                    return TextAlignment.MiddleLeft; 
                case ContentAlignment.MiddleRight:
                    return TextAlignment.MiddleRight; 
                case ContentAlignment.BottomCenter:
                    return TextAlignment.BottomCenter;
                case ContentAlignment.BottomLeft:
                    return TextAlignment.BottomLeft;
                case ContentAlignment.BottomRight:
                    return TextAlignment.BottomRight; 
                case ContentAlignment.TopCenter:
                    return TextAlignment.TopCenter;
                case ContentAlignment.TopLeft:
                    return TextAlignment.TopLeft; 
                case ContentAlignment.TopRight:
                    return TextAlignment.TopRight;                    
            }

            // Default
            return TextAlignment.MiddleLeft;
        }

        /// <summary>
        /// Sets exactly one flag per axis and lets getXtraTextAlignment combine them. An undefined
        /// vertical value is treated as centre. An undefined horizontal value sets no horizontal
        /// flag, which makes the result MiddleLeft whatever the vertical value is.
        /// </summary>
        public static TextAlignment GetDevExpressTextAlignment(StringAlignment hAlign, StringAlignment vAlign)
        {           
            bool left = false;
            bool hCenter = false;
            bool right = false;
            bool top = false;
            bool vCenter = false;
            bool bottom = false;

            switch (hAlign)
            {
                case StringAlignment.Center:
                    hCenter = true;
                    break;
                case StringAlignment.Near:
                    left = true;
                    break;
                case StringAlignment.Far:
                    right = true;
                    break;                                                            
            }

            switch (vAlign)
            {
                case StringAlignment.Center:
                    vCenter = true;
                    break;
                case StringAlignment.Near:
                    top = true;
                    break;
                case StringAlignment.Far:
                    bottom = true;
                    break;
                default:
                    vCenter = true;
                    break;
            }

            TextAlignment a = getXtraTextAlignment(left, right, hCenter, top, bottom, vCenter);


            return a;
        }

        /// <summary>
        /// HAlign.Default matches no horizontal case, so the result is MiddleLeft. VAlign.Default
        /// reaches the default branch and counts as middle, so HAlign.Right with VAlign.Default
        /// gives MiddleRight.
        /// </summary>
        public static TextAlignment GetDevExpressTextAlignment(HAlign hAlign, VAlign vAlign)
        {           
            bool left = false;
            bool hCenter = false;
            bool right = false;
            bool top = false;
            bool vCenter = false;
            bool bottom = false;

            switch (hAlign)
            {
                case HAlign.Center:
                    hCenter = true;
                    break;
                case HAlign.Left:
                    left = true;
                    break;
                case HAlign.Right:
                    right = true;
                    break;                                                            
            }

            switch (vAlign)
            {
                case VAlign.Middle:
                    vCenter = true;
                    break;
                case VAlign.Top:
                    top = true;
                    break;
                case VAlign.Bottom:
                    bottom = true;
                    break;
                default:
                    vCenter = true;
                    break;
            }

            TextAlignment a = getXtraTextAlignment(left, right, hCenter, top, bottom, vCenter);


            return a;
        }

        /// <summary>
        /// Unlike the other mappers, every unmatched horizontal value, Justify included, counts as
        /// left. Unmatched vertical values count as middle.
        /// </summary>
        public static TextAlignment GetXceedTextAlignment(Xceed.Grid.HorizontalAlignment hAlign, Xceed.Grid.VerticalAlignment vAlign)
        {
            bool left = false;
            bool hCenter = false;
            bool right = false;
            bool top = false;
            bool vCenter = false;
            bool bottom = false;

            switch (hAlign)
            {
                case Xceed.Grid.HorizontalAlignment.Center:
                    hCenter = true;
                    break;
                case Xceed.Grid.HorizontalAlignment.Left:
                    left = true;
                    break;
                case Xceed.Grid.HorizontalAlignment.Right:
                    right = true;
                    break;
                default:
                    left = true;
                    break;
            }

            switch (vAlign)
            {
                case Xceed.Grid.VerticalAlignment.Middle:
                    vCenter = true;
                    break;
                case Xceed.Grid.VerticalAlignment.Top:
                    top = true;
                    break;
                case Xceed.Grid.VerticalAlignment.Bottom:
                    bottom = true;
                    break;
                default:
                    vCenter = true;
                    break;
            }

            TextAlignment a = getXtraTextAlignment(left, right, hCenter, top, bottom, vCenter);


            return a;
        }

        


        /// <summary>
        /// Get the System StringAlignment from the Xceed horizontal alignment
        /// </summary>
        /// <param name="hAlign"></param>
        /// <returns></returns>
        public static StringAlignment GetSystemStringAlignment(Xceed.Grid.HorizontalAlignment hAlign)
        {
            // StringAlignment has no justify value, so Justify becomes Near, the same as Left.
            switch (hAlign)
            {
                case Xceed.Grid.HorizontalAlignment.Center:
                    return StringAlignment.Center;
                case Xceed.Grid.HorizontalAlignment.Justify:
                    return StringAlignment.Near;
                case Xceed.Grid.HorizontalAlignment.Left:
                    return StringAlignment.Near;
                case Xceed.Grid.HorizontalAlignment.Right:
                    return StringAlignment.Far;                
                default:
                   return StringAlignment.Near;
            }
        }

        public static StringAlignment GetSystemStringAlignment(Infragistics.Win.HAlign hAlign)
        {
            // Default and any unmatched value become Near, so text is left-aligned unless Center
            // or Right is set explicitly.
            switch (hAlign)
            {
                case HAlign.Center:
                    return StringAlignment.Center;
                case HAlign.Default:
                    return StringAlignment.Near;
                case HAlign.Left:
                    return StringAlignment.Near;
                case HAlign.Right:
                    return StringAlignment.Far;
                default:
                    return StringAlignment.Near;
            }
        }

        public static StringAlignment GetSystemStringAlignment(Infragistics.Win.VAlign vAlign)
        {
            // Middle maps to Center and Bottom to Far. Default, Top and unmatched values all
            // become Near, meaning top.
            switch (vAlign)
            {
                case VAlign.Middle:
                    return StringAlignment.Center;
                case VAlign.Default:
                    return StringAlignment.Near;
                case VAlign.Top:
                    return StringAlignment.Near;
                case VAlign.Bottom:
                    return StringAlignment.Far;                
                default:
                    return StringAlignment.Near;
            }
        }

        public static StringAlignment GetSystemStringAlignment(Xceed.Grid.VerticalAlignment vAlign)
        {
            // Justify is treated like Top, because StringAlignment has no justify value.
            switch (vAlign)
            {
                case Xceed.Grid.VerticalAlignment.Bottom:
                    return StringAlignment.Far;
                case Xceed.Grid.VerticalAlignment.Middle:
                    return StringAlignment.Center;
                case Xceed.Grid.VerticalAlignment.Justify:
                    return StringAlignment.Near;
                case Xceed.Grid.VerticalAlignment.Top:
                    return StringAlignment.Near;                                              
                default:
                    return StringAlignment.Near;
            }
        }


        /// <summary>
        /// Starts from MiddleLeft, and each of the nine checks overwrites the result when both of
        /// its flags are true. Callers set at most one flag per axis, so at most one check matches.
        /// For example, right plus bottom gives BottomRight. If no horizontal flag was set, nothing
        /// matches and MiddleLeft remains.
        /// </summary>
        private static TextAlignment getXtraTextAlignment(bool left, bool right, bool hCenter, bool top, bool bottom, bool vCenter)
        {
            TextAlignment a = TextAlignment.MiddleLeft;
            if (left && top)
            {
                a = TextAlignment.TopLeft;
            }

            if (left && vCenter)
            {
                a = TextAlignment.MiddleLeft;
            }

            if (left && bottom)
            {
                a = TextAlignment.BottomLeft;
            }

            if (right && top)
            {
                a = TextAlignment.TopRight;
            }

            if (right && vCenter)
            {
                a = TextAlignment.MiddleRight;
            }

            if (right && bottom)
            {
                a = TextAlignment.BottomRight;
            }

            if (hCenter && top)
            {
                a = TextAlignment.TopCenter;
            }

            if (hCenter && vCenter)
            {
                a = TextAlignment.MiddleCenter;
            }

            if (hCenter && bottom)
            {
                a = TextAlignment.BottomCenter;
            }
            return a;
        }

        public static ReportGrid ProcessGrid(UltraGrid grid)
        {
            // Cell text wrapping defaults to off.
            return ProcessGrid(grid, false);
        }

        public static ReportGrid ProcessGrid(UltraGrid grid, bool cellTextWrap)
        {
            int numberOfVisibleColumns = grid.DisplayLayout.Bands[0].Columns.Count;

            int numberOfRows = grid.DisplayLayout.Rows.Count;
            ReportGrid localReportGrid = new ReportGrid();

            CellAppearance localCellAppearance;
            List<ReportObject> localReportGridColumns = new List<ReportObject>();
            List<string> cellsFormat = new List<string>();
            List<bool> hiddenColumns = new List<bool>();
            
            // Whether column headers are visible is copied to the report grid, so the report can
            // decide whether to print the header row built by SetHeaderInfo.
            if (grid.DisplayLayout.Bands[0].ColHeadersVisible)
            {
                numberOfRows += 1;
                localReportGrid.ColumnHeadersVisible = true;
            }
            else
                localReportGrid.ColumnHeadersVisible = false;


            // SET HEADER INFO
            SetHeaderInfo(grid, ref localReportGrid, ref hiddenColumns, ref cellsFormat);

            


            // SET CELLS
            foreach (UltraGridRow gridRow in grid.DisplayLayout.Rows)
            {
                ReportGridRow reportGridRow = new ReportGridRow();
                // Every exported row gets the fixed height 8, whatever the height of the grid row.
                reportGridRow.RowHeight = 8;
                int cellCount = 0;
                foreach (UltraGridCell cell in gridRow.Cells)
                {   
                    // hiddenColumns and cellsFormat are indexed by column Index. This relies on
                    // SetHeaderInfo adding one entry per band-0 column in order, including hidden
                    // ones.
                    if (hiddenColumns[cell.Column.Index])
                        continue;

                    ReportGridCell localReportGridCell = new ReportGridCell();
                    AppearanceData infraCellAppearance = new AppearanceData();                    
                    // ResolveAppearance merges the layered Infragistics appearances into the
                    // struct. GetCellAppearance then copies only the properties flagged as
                    // non-default.
                    cell.ResolveAppearance(ref infraCellAppearance);

                    localCellAppearance = GetCellAppearance(infraCellAppearance); 

                    localCellAppearance.CellFormat = cellsFormat[cell.Column.Index];
                    localCellAppearance.CellTextWrap = cellTextWrap;
                    localCellAppearance.BorderColor = infraCellAppearance.BorderColor;

                    localReportGridCell.Appearance = localCellAppearance;
                    // Null and DBNull become empty text. Any other value is formatted with the
                    // column's format string.
                    if (cell.Value == null || cell.Value == DBNull.Value)
                    {
                        localReportGridCell.CellValue = "";
                    }
                    else
                    {
                        localReportGridCell.CellValue = GetCellValueFormated(cell.Value, localCellAppearance.CellFormat);
                    }                    


                    cellCount += 1;
                    reportGridRow.Cells.Add(localReportGridCell);
                }
                localReportGrid.Rows.Add(reportGridRow);
            }

            return localReportGrid;
        }

        /// <summary>
        /// Header captions and colours come from the first fixed header row, which is cast to a
        /// ColumnManagerRow. Data rows are read from DataRows. Only visible
        /// columns are exported.
        /// </summary>
        public static ReportGrid ProcessGrid(Xceed.Grid.GridControl grid)
        {
            int numberOfVisibleColumns = grid.Columns.DisplayableColumnCount;

            int numberOfRows = grid.HeaderRows.Count;
            ReportGrid localReportGrid = new ReportGrid();
            CellAppearance localCellAppearance = new CellAppearance();
            List<ReportObject> localReportGridColumns = new List<ReportObject>();


            ReportGridColumn localReportGridColumn;

            int visibleColumnCount = 0;

            // Without a fixed header row, no columns and no header row are added, but data rows
            // are still exported.
            if (grid.FixedHeaderRows.Count > 0)
            {
                // The cast throws InvalidCastException if the first fixed header row is not a
                // ColumnManagerRow.
                Xceed.Grid.ColumnManagerRow columnHeaders = (Xceed.Grid.ColumnManagerRow)grid.FixedHeaderRows[0];
                foreach (Xceed.Grid.Column column in grid.Columns)
                {
                    if (!column.Visible)
                        continue;
                    localReportGridColumn = new ReportGridColumn();
                    localReportGridColumn.Caption = column.Title;


                    //ASSIGN PROPERTIES TO X CELL
                    localReportGridColumn.Appearance.CellBackColor = columnHeaders.BackColor;
                    localReportGridColumn.Appearance.CellForeColor = columnHeaders.ForeColor;

                    localReportGridColumn.Appearance.TextHAlign = GetSystemStringAlignment(column.HorizontalAlignment);
                    localReportGridColumn.Appearance.TextVAlign = GetSystemStringAlignment(column.VerticalAlignment);

                    localReportGridColumn.Appearance.BorderColor = grid.GridLineColor;

                    if (column.Font != null)
                        localReportGridColumn.Appearance.CellFont = columnHeaders.Font;                    
                    localReportGridColumn.ColumnWidth = column.Width;
                    localReportGrid.AddColumn(localReportGridColumn);

                    visibleColumnCount += 1;
                }

                // The header row goes through the same GetReportRow as the data rows, so its cells
                // skip the same hidden columns and line up with the columns added above.
                localReportGrid.HeaderRow = GetReportRow(columnHeaders);
            }

            int rowCounter = 1;
            // Only DataRows are exported. Group rows and other row types are not included.
            foreach(Xceed.Grid.DataRow row in grid.DataRows)
            {                
                localReportGrid.Rows.Add(GetReportRow(row));
                rowCounter++;
            }
            return localReportGrid;
        }

        private static ReportGridRow GetReportRow(Xceed.Grid.CellRow row)
        {
            // The report row takes the Xceed row's own height, unlike the fixed height used for
            // UltraGrid rows.
            ReportGridRow reportGridRow = new ReportGridRow();
            reportGridRow.RowHeight = row.Height;
            int cellCount = 0;
            foreach (Xceed.Grid.Cell cell in row.Cells)
            {
                // Skipping cells of hidden columns keeps the cell order aligned with the visible
                // columns added in ProcessGrid.
                if (!cell.ParentColumn.Visible)
                    continue;

                ReportGridCell localReportGridCell = new ReportGridCell();
                localReportGridCell.Appearance.CellBackColor = cell.BackColor;
                localReportGridCell.Appearance.CellForeColor = cell.ForeColor;
                localReportGridCell.Appearance.TextHAlign = GetSystemStringAlignment(cell.HorizontalAlignment);
                localReportGridCell.Appearance.TextVAlign = GetSystemStringAlignment(cell.VerticalAlignment);
                localReportGridCell.Appearance.BorderWidth = 1;
                localReportGridCell.Appearance.BorderColor = row.GridControl.GridLineColor;
                localReportGridCell.Appearance.BorderWidth = 1;



                // The value's type picks the formatting. double, finite float and decimal use the
                // cell's FormatSpecifier. A float that is NaN or infinite goes to the final
                // ToString branch, because Convert.ToDecimal cannot represent it.
                if (cell.Value == null)
                {
                    localReportGridCell.CellValue = "";
                }                
                else if(cell.Value is double)
                {
                    localReportGridCell.CellValue = Convert.ToDouble(cell.Value).ToString(cell.FormatSpecifier);
                }
                else if (cell.Value is float && !float.IsNaN((float)cell.Value) && !float.IsInfinity((float)cell.Value))
                {
                    localReportGridCell.CellValue = Convert.ToDecimal(cell.Value).ToString(cell.FormatSpecifier);
                }
                else if (cell.Value is decimal)
                {
                    localReportGridCell.CellValue = Convert.ToDecimal(cell.Value).ToString(cell.FormatSpecifier);
                }
                else if (cell.Value is DateTime)
                {
                    // An empty specifier gives the short date pattern "d"; otherwise the specifier
                    // is applied as a date format.
                    if (cell.FormatSpecifier.Equals(""))
                        localReportGridCell.CellValue = Convert.ToDateTime(cell.Value).ToString("d");
                    else
                        localReportGridCell.CellValue = Convert.ToDateTime(cell.Value).ToString(cell.FormatSpecifier);
                    
                }
                else
                {
                    localReportGridCell.CellValue = cell.Value.ToString();
                }

                
                if (cell.Font != null)
                {
                    localReportGridCell.Appearance.CellFont = cell.Font;
                }

               



                cellCount += 1;
                reportGridRow.Cells.Add(localReportGridCell);
            }
            return reportGridRow;
        }



        /// <summary>
        /// Exports every row in grid.Rows, not just the displayed page, but takes styling from the
        /// UltraGrid's displayed rows. Row 0 styles even rows, row 1 styles alternate rows, and the
        /// selected or active row's styling marks rows selected on the current page. Selection and
        /// the active row are cleared while sampling and restored afterwards.
        /// </summary>
        private static ReportGrid ProcessGrid(PageableGrid grid)
        {
            ReportGrid localReportGrid = new ReportGrid();

            //GET CURRENT PAGE ROWS
            int currentIndex = (grid.PagerControl.CurrentPage - 1) * (grid.PagerControl.RowsPerPage);
            List<object[]> rows = grid.Rows;            

            Dictionary<int, AppearanceData> gridRowAppearance, rowAlternateAppearance, selectedRowAppearance;
            int rowsCount = rows.Count;
            

            // GET GRID APPEARANCE
            if (rowsCount == 0)
                return localReportGrid;
            else
            {
                // Row 0 is the fallback for the selected styling. It is sampled before selection
                // is cleared, so it may carry selection colours.
                selectedRowAppearance = GetAppearance(grid.GridControl.Rows[0]);
                //GET ROW BEING EDITED OR IN EDIT MODE
                int activeRowPosition = -1;
                bool gridRowAppearanceLoaded = false;
                // The active row is sampled while still active so its highlight is captured. It is
                // then deactivated so later samples show normal styling.
                if (grid.GridControl.ActiveRow != null)
                {
                    activeRowPosition = grid.GridControl.ActiveRow.Index;
                    selectedRowAppearance = GetAppearance(grid.GridControl.Rows[activeRowPosition]);
                    grid.GridControl.ActiveRow = null;
                    gridRowAppearanceLoaded = true;
                }

                //GET SELECTED ROWS
                List<int> indexSelectedRows = new List<int>();
                // Every selected index is kept for marking and restoring. A selected row's
                // appearance is sampled only when no active row was found.
                foreach (UltraGridRow row in grid.GridControl.Selected.Rows)
                {
                    indexSelectedRows.Add(row.Index);
                    if (!gridRowAppearanceLoaded)
                    {
                        selectedRowAppearance = GetAppearance(grid.GridControl.Rows[row.Index]);
                        gridRowAppearanceLoaded = true;
                    }
                }
                // Clearing the selection lets rows 0 and 1 be sampled with their normal and
                // alternate colours.
                grid.GridControl.Selected.Rows.Clear();

                //LOAD ROWS APPEARANCE
                gridRowAppearance = GetAppearance(grid.GridControl.Rows[0]);

                rowAlternateAppearance = GetAppearance(grid.GridControl.Rows[0]);
                // A page with one row offers no second row to sample. When not on page 1, the grid
                // briefly shows page 1, reads its second row, returns to the current page and
                // clears whatever selection that switch set. On page 1 with one row, alternate
                // rows reuse the row 0 styling.
                if (grid.GridControl.Rows.Count == 1)
                {
                    if (grid.PagerControl.CurrentPage > 1)
                    {
                        //GO TO FIRST PAGE
                        int currentPage = grid.PagerControl.CurrentPage;
                        grid.ShowPage(1);

                        //GET PAGE 1 APPEARANCE
                        rowAlternateAppearance = GetAppearance(grid.GridControl.Rows[1]);

                        //BACK TO CURRENT PAGE
                        grid.ShowPage(currentPage);

                        //RESET SELECTED ROWS AND ACTIVE ROWS
                        grid.GridControl.Selected.Rows.Clear();
                        grid.GridControl.ActiveRow = null;
                    }
                }
                else
                {
                    rowAlternateAppearance = GetAppearance(grid.GridControl.Rows[1]);
                }

                //SET SELECTED ROWS AND ACTIVE ROW
                foreach (int index in indexSelectedRows)
                {
                    // Restores the user's selection and active row that were removed for sampling.
                    grid.GridControl.Rows[index].Selected = true;
                }
                if (activeRowPosition >= 0)
                    grid.GridControl.ActiveRow = grid.GridControl.Rows[activeRowPosition];



                // FROM HERE PROCESS GRID
                int numberOfVisibleColumns = rows[0].Length;

                CellAppearance localCellAppearance;
                List<ReportObject> localReportGridColumns = new List<ReportObject>();
                List<string> cellsFormat = new List<string>();
                List<bool> hiddenColumns = new List<bool>();

                // SET HEADER INFO
                SetHeaderInfo(grid.GridControl, ref localReportGrid, ref hiddenColumns, ref cellsFormat);

                //PROCESS EACH DISPLAY ROW
                Dictionary<int, AppearanceData> queueAppearance = gridRowAppearance;
                bool queueAppearancePopped = false;
                int rowIndex = 0;

                foreach (object[] displayRow in rows)
                {
                    //COMPARE CURRENT DISPLAY ROW WITH SELECTED ROWS
                    int localIndex = rowIndex - currentIndex;
                    // Selection indices are positions on the displayed page, so only data rows
                    // that fall on that page can take the selected styling.
                    if (localIndex >= 0 && localIndex < grid.PagerControl.RowsPerPage)
                    {
                        if (indexSelectedRows.Contains(localIndex) || activeRowPosition == localIndex)
                        {
                            queueAppearance = selectedRowAppearance;
                        }
                    }

                    ReportGridRow reportGridRow = new ReportGridRow();
                    int cellCount = 0;
                    for (int cellIndex = 0; cellIndex < displayRow.Length; cellIndex++)
                    {
                        if (hiddenColumns[cellIndex])
                            continue;

                        object cellValue = displayRow[cellIndex];
                        AppearanceData infraCellAppearance;
                        // Keys are cell positions in the sampled row. A missing key leaves the
                        // default AppearanceData, with empty colours and default alignment.
                        queueAppearance.TryGetValue(cellIndex, out infraCellAppearance);
                        ReportGridCell localReportGridCell = new ReportGridCell();

                        localReportGridCell.Appearance.CellBackColor = infraCellAppearance.BackColor;
                        localReportGridCell.Appearance.CellForeColor = infraCellAppearance.ForeColor;
                        localReportGridCell.Appearance.TextHAlign = GetSystemStringAlignment(infraCellAppearance.TextHAlign);
                        localReportGridCell.Appearance.TextVAlign = GetSystemStringAlignment(infraCellAppearance.TextVAlign);
                        localReportGridCell.Appearance.BorderColor = infraCellAppearance.BorderColor;

                        if ((cellValue == null) || (cellValue == DBNull.Value))
                            localReportGridCell.CellValue = "";
                        else
                        {
                            // The format comes from the band-0 column at the same position and is
                            // applied only to non-null values.
                            localReportGridCell.Appearance.CellFormat = grid.GridControl.DisplayLayout.Bands[0].Columns[cellIndex].Format;
                            localReportGridCell.CellValue = GetCellValueFormated(cellValue, localReportGridCell.Appearance.CellFormat);
                        }

                        cellCount += 1;
                        reportGridRow.Cells.Add(localReportGridCell);
                    }

                    localReportGrid.Rows.Add(reportGridRow);
                    if (queueAppearancePopped)
                    {
                        queueAppearance = gridRowAppearance;
                    }
                    else
                    {
                        queueAppearance = rowAlternateAppearance;
                    }
                    // Flips the toggle after each row so the next row takes the other of the two
                    // sampled styles.
                    queueAppearancePopped = !queueAppearancePopped;
                    rowIndex += 1;
                }

                return localReportGrid;
            }
        }

        /// <summary>
        /// Null gives an empty string, and a null or empty format falls back to ToString. With a
        /// format, numeric and DateTime values use ToString(format); for example, int 1234 with
        /// "N0" gives "1,234" under a culture that uses comma separators. Other types ignore the
        /// format.
        /// </summary>
        private static string GetCellValueFormated(object value, string format)
        {
            if (value == null)
            {
                return "";
            }
            if (!string.IsNullOrEmpty(format))
            {
                if (value is double)
                {
                    return Convert.ToDouble(value).ToString(format);
                }
                else if (value is float && !float.IsNaN((float)value) && !float.IsInfinity((float)value))
                {
                    return Convert.ToDecimal(value).ToString(format);
                }
                else if (value is decimal)
                {
                    return Convert.ToDecimal(value).ToString(format);
                }
                else if (value is int)
                {
                    return Convert.ToInt32(value).ToString(format);
                }
                else if (value is uint)
                {
                    return Convert.ToUInt32(value).ToString(format);
                }
                else if (value is long)
                {
                    return Convert.ToInt64(value).ToString(format);
                }
                else if (value is ulong)
                {
                    return Convert.ToUInt64(value).ToString(format);
                }
                else if (value is DateTime)
                {
                    if (format.Equals(""))
                        return Convert.ToDateTime(value).ToString("d");
                    else
                        return Convert.ToDateTime(value).ToString(format);

                }
                else
                {
                    return value.ToString();
                }
            }
            return value.ToString();
        }

        /// <summary>
        /// Builds a CellAppearance that copies colours and alignment only where Infragistics marks
        /// them as explicitly set. Everything else keeps the CellAppearance defaults, except the
        /// border colour, which is always copied.
        /// </summary>
        private static CellAppearance GetCellAppearance(AppearanceData infraCellAppearance)
        {
            CellAppearance localCellAppearance = new CellAppearance();

            List<string> nonDefaultProp = new List<string>();

            // NonDefaultSettings is a flags enum, so ToString gives a comma-separated list such as
            // "BackColor, ForeColor". The names are split and trimmed so they can be looked up
            // with IndexOf.
            nonDefaultProp.AddRange(infraCellAppearance.NonDefaultSettings.ToString().Split(','));



            // Trim the setting names
            for (int i = 0; i < nonDefaultProp.Count; i++)
                nonDefaultProp[i] = nonDefaultProp[i].Trim();




            //SET BACK COLOR
            if (!(nonDefaultProp.IndexOf("BackColor") == -1))
            {
                //SET BACK COLOR
                localCellAppearance.CellBackColor = infraCellAppearance.BackColor;
            }

            //SET FORE COLOR
            if (!(nonDefaultProp.IndexOf("ForeColor") == -1))
            {
                //SET FORE COLOR
                localCellAppearance.CellForeColor = infraCellAppearance.ForeColor;
            }
            //SET HORIZONTAL ALIGNMENT
            if (!(nonDefaultProp.IndexOf("TextHAlign") == -1))
            {
                localCellAppearance.TextHAlign = GetSystemStringAlignment(infraCellAppearance.TextHAlign);
            }

            //SET VERTICAL ALIGNMENT
            if (!(nonDefaultProp.IndexOf("TextVAlign") == -1))
            {
                localCellAppearance.TextVAlign = GetSystemStringAlignment(infraCellAppearance.TextVAlign);
            }

            // A fresh CellAppearance provides the default font name, size and style, used when no
            // font data was set.
            CellAppearance localAppearanceAux = new CellAppearance();
            string cellFontName = localAppearanceAux.CellFont.Name;
            float cellFontSize = localAppearanceAux.CellFont.SizeInPoints;
            FontStyle cellFontStyle = localAppearanceAux.CellFont.Style;

            //SET FONT DATA
            if (!(nonDefaultProp.IndexOf("FontData") == -1))
            {
                cellFontName = infraCellAppearance.FontData.Name;
                cellFontSize = infraCellAppearance.FontData.SizeInPoints;
                // Bold replaces the default style entirely, and Italic is then ORed in. A font
                // that is italic but not bold therefore adds italic to the default style.
                if (infraCellAppearance.FontData.Bold == DefaultableBoolean.True)
                    cellFontStyle = FontStyle.Bold;
                if (infraCellAppearance.FontData.Italic == DefaultableBoolean.True)
                    cellFontStyle |= FontStyle.Italic;
                                     
            }

            // SET BORDERS COLOR
            localCellAppearance.BorderColor = infraCellAppearance.BorderColor;

            // SET TEXT FONT
            localCellAppearance.CellFont = new Font(cellFontName, cellFontSize, cellFontStyle);

            return localCellAppearance;
        }

        /// <summary>
        /// allData selects between every row of the pageable model with sampled styling, and only
        /// the rows the UltraGrid currently shows.
        /// </summary>
        public static ReportGrid ProcessGrid(PageableGrid grid, bool allData)
        {
            if (allData)
                return ProcessGrid(grid);
            else
                return ProcessGrid(grid.GridControl);
        }



        /// <summary>
        /// Walks band-0 columns in order. For each column it appends one hidden flag and one
        /// format, hidden columns included, so both lists can be indexed by column Index. Each
        /// visible column also gets a ReportGridColumn and a caption cell in the header row.
        /// </summary>
        private static void SetHeaderInfo(UltraGrid grid,  ref ReportGrid reportGrid, ref List<bool> hiddenColumns, ref List<string> columnsFormat)
        {
            ReportGridColumn localReportGridColumn;
            ReportGridRow reportGridColumnHeaderRow = new ReportGridRow();

            // Headers

            foreach (UltraGridColumn gridColumn in grid.DisplayLayout.Bands[0].Columns)
            {
                // A column counts as hidden when it is marked Hidden or is not visible in the
                // layout.
                if (!gridColumn.IsVisibleInLayout || gridColumn.Hidden)
                {
                    hiddenColumns.Add(true);
                    columnsFormat.Add(gridColumn.Format);
                    continue;
                }
                else
                    hiddenColumns.Add(false);



                AppearanceData infraColumnHeaderAppearance = new AppearanceData();
                gridColumn.Header.ResolveAppearance(ref infraColumnHeaderAppearance);

                localReportGridColumn = new ReportGridColumn();
                localReportGridColumn.Caption = gridColumn.Header.Caption;
                // The header appearance is resolved once, but GetCellAppearance runs twice, so the
                // column and its header cell get separate CellAppearance and Font instances.
                localReportGridColumn.Appearance = GetCellAppearance(infraColumnHeaderAppearance);


                localReportGridColumn.ColumnWidth = gridColumn.Width;

                
                reportGrid.AddColumn(localReportGridColumn);


                var headerCaptionCell = new ReportGridCell
                {
                    Appearance = GetCellAppearance(infraColumnHeaderAppearance),
                    Text = gridColumn.Header.Caption,
                };
                reportGridColumnHeaderRow.Cells.Add(headerCaptionCell);

                columnsFormat.Add(gridColumn.Format);
            }

            reportGrid.HeaderRow = reportGridColumnHeaderRow;
        }

        /// <summary>
        /// Returns the resolved appearance of every cell in the row, keyed by 0-based position in
        /// Cells, hidden columns included. ProcessGrid(PageableGrid) looks these up by position in
        /// the data arrays.
        /// </summary>
        private static Dictionary<int, AppearanceData> GetAppearance(UltraGridRow gridRow)
        {
            Dictionary<int, AppearanceData> localAppearanceDictionary = new Dictionary<int, AppearanceData>();
            int cellIndex = 0;
            foreach (UltraGridCell cell in gridRow.Cells)
            {
                AppearanceData localCellAppearance = new AppearanceData();
                cell.ResolveAppearance(ref localCellAppearance);

                localAppearanceDictionary.Add(cellIndex, localCellAppearance);

                cellIndex += 1;
            }

            return localAppearanceDictionary;
        }


        /// <summary>
        /// Resizes the picture box in place so it fits the container while keeping its aspect
        /// ratio. Sizes are truncated to int.
        /// </summary>
        internal static void ProcessImageScaling(ref XRPictureBox cellImage, int containerX, int containerY)
        {

            float calculatefactor = 1;
            float imageRelation = 1;
            float containerRelation = 1;

            imageRelation = (float)cellImage.Width / (float)cellImage.Height;
            containerRelation = (float)containerX / (float)containerY;
            // A box relatively taller than the container is fitted to the container height, and a
            // wider one to its width. For example, 200×100 (ratio 2.0) into 300×300 (ratio 1.0)
            // uses 300/200 = 1.5 and gives 300×150. Equal ratios leave the size unchanged.
            if (imageRelation < containerRelation)
            {
                //El grafico hay que agrandarlo de tal forma que su alto alcance 

                //el largo que tiene en el contenedor.
                //Proceso:
                //El alto tiene que tomar el alto del contenedor.
                calculatefactor = (float)containerY / (float)cellImage.Height;
            }
            else if (imageRelation > containerRelation)
            {

                //El ancho tiene que tomar el ancho del contenedor.
                //Proceso:
                calculatefactor = (float)containerX / (float)cellImage.Width;
            }
            if (calculatefactor != 1)
            {
                //Se realiza la escala.
                cellImage.Width = (int)(cellImage.Width * calculatefactor);
                cellImage.Height = (int)(cellImage.Height * calculatefactor);
            }
        }

        /// <summary>
        /// The print area is the master report's detail height, after bands and separators, by its
        /// width inside the margins.
        /// </summary>
        internal static Size CalculatePrintAreaMasterReport(MasterReport report)
        {
            int height = 1;
            int width = 1;
            height = GetEffectiveReportDetailHeightMasterReport(report);
            width = GetEffectiveReportDetailWidthAllTypes(report);
            return new Size(width, height);
          
        }

        internal static Size CalculatePrintAreaSubreport(XtraReport report)
        {
            int height = 1;
            int width = 1;
            height = GetEffectiveReportDetailHeightSubReport(report);
            width = GetEffectiveReportDetailWidthAllTypes(report);
            return new Size(width, height);        
        }
        /// <summary>
        /// When subreports are inserted as XRSubReport, they render on the master's pages, so the
        /// base height comes from the master page and margins. Otherwise it comes from the
        /// subreport's own page.
        /// </summary>
        internal static int GetEffectiveReportDetailHeight(SubReport report)
        {
            XtraReport moreSpecificReport = null;
            MasterReport masterReport = null;
            masterReport = report.MasterReport as MasterReport;
            int height = 0;
            if (masterReport.SubReportInsertingType == SubReportInsertingType.InsertXRSubReport)
            {
                height = masterReport.PageHeight - masterReport.Margins.Bottom - masterReport.Margins.Top;
            }
            else
            {
                height = report.PageHeight - report.Margins.Bottom - report.Margins.Top;
            }
            // Band heights come from the subreport when its bands are visible, and from the master
            // report otherwise.
            if (report.bandsVisible)
            {
                moreSpecificReport = report;
            }
            else
            {
                //THE PADDINGS OF MASTER REPORT NEED TO BE CONSIDERING
                moreSpecificReport = report.MasterReport ;
            }
            if (moreSpecificReport.Bands[BandKind.ReportHeader].Visible)
            {
                height = height - moreSpecificReport.Bands[BandKind.ReportHeader].Height;
            }
            if (moreSpecificReport.Bands[BandKind.PageFooter].Visible)
            {
                height = height - moreSpecificReport.Bands[BandKind.PageFooter].Height;
            }
            if (moreSpecificReport.Bands[BandKind.BottomMargin].Visible)
            {
                height = height - moreSpecificReport.Bands[BandKind.BottomMargin].Height;
            }
            // Worked example: a page of 1100 with margins of 100 and 100 gives 900. Visible bands
            // of 150, 50 and 100 leave 600, three separators of 2 leave 594, and the method
            // returns 592.
            if (masterReport != null)
            {
                if (masterReport != null)
                {
                    if (masterReport.CustomizingInfos.ReportHeaderInfo.ShowSeparator)
                    {
                        height = height - masterReport.CustomizingInfos.ReportHeaderInfo.SeparatorWidth;
                    }
                    if (masterReport.CustomizingInfos.PageHeaderInfo.ShowSeparator)
                    {
                        height = height - masterReport.CustomizingInfos.PageHeaderInfo.SeparatorWidth;
                    }
                    if (masterReport.CustomizingInfos.PageFooterInfo.ShowSeparator)
                    {
                        height = height - masterReport.CustomizingInfos.PageFooterInfo.SeparatorWidth;
                    }
                }
            }
            return height - 2;

        }

        /// <summary>
        /// Width follows the same source choice as the height: the master page for XRSubReport
        /// insertion, otherwise the subreport's own page. One unit is kept back.
        /// </summary>
        internal static int GetEffectiveReportDetailWidth(SubReport report)
        {
            MasterReport masterReport = null;
            masterReport = report.MasterReport as MasterReport;
            int width = 0;
            if (masterReport.SubReportInsertingType == SubReportInsertingType.InsertXRSubReport)
            {
                width = masterReport.PageWidth - masterReport.Margins.Left - masterReport.Margins.Right;
            }
            else
            {
                width = report.PageWidth - report.Margins.Left - report.Margins.Right;
            }
            return width - 1;

        }

        /// <summary>
        /// Same subtraction as for subreports, but only the report's own bands are used and no
        /// separators are taken off.
        /// </summary>
        internal static int GetEffectiveReportDetailHeightSubReport(XtraReport report)
        {
            int height = 0;
            height = report.PageHeight - report.Margins.Bottom - report.Margins.Top;
            if (report.Bands[BandKind.ReportHeader].Visible)
            {
                height = height - report.Bands[BandKind.ReportHeader].Height;
            }
            if (report.Bands[BandKind.PageFooter].Visible)
            {
                height = height - report.Bands[BandKind.PageFooter].Height;
            }
            if (report.Bands[BandKind.BottomMargin].Visible)
            {
                height = height - report.Bands[BandKind.BottomMargin].Height;
            }
            return height - 2;
        }

        /// <summary>
        /// Like the subreport version, but the master's header and footer separator widths are also
        /// subtracted before the final 2 units.
        /// </summary>
        internal static int GetEffectiveReportDetailHeightMasterReport(MasterReport report)
        {
            int height = 0;
            height = report.PageHeight - report.Margins.Bottom - report.Margins.Top;
            if (report.Bands[BandKind.ReportHeader].Visible)
            {
                height = height - report.Bands[BandKind.ReportHeader].Height;
            }
            if (report.Bands[BandKind.PageFooter].Visible)
            {
                height = height - report.Bands[BandKind.PageFooter].Height;
            }
            if (report.Bands[BandKind.BottomMargin].Visible)
            {
                height = height - report.Bands[BandKind.BottomMargin].Height;
            }
            if (report.CustomizingInfos.ReportHeaderInfo.ShowSeparator)
            {
                height = height - report.CustomizingInfos.ReportHeaderInfo.SeparatorWidth;
            }
            if (report.CustomizingInfos.PageHeaderInfo.ShowSeparator)
            {
                height = height - report.CustomizingInfos.PageHeaderInfo.SeparatorWidth;
            }
            if (report.CustomizingInfos.PageFooterInfo.ShowSeparator)
            {
                height = height - report.CustomizingInfos.PageFooterInfo.SeparatorWidth;
            }
            return height - 2;
        }
        /// <summary>
        /// Page width minus left and right margins, less one unit. For example, 850 − 50 − 50 gives
        /// 749.
        /// </summary>
        internal static int GetEffectiveReportDetailWidthAllTypes(XtraReport report)
        {
            int width = 0;
            width = report.PageWidth - report.Margins.Left - report.Margins.Right;
            return width - 1;

        }
        /// <summary>
        /// Returns the band height needed to hold its controls plus 2: the largest bottom edge
        /// among all controls except the named one. The named control, if it is a label, counts
        /// with a one-line text height. Controls[name] yields null when nothing has that name, and
        /// then only the other controls count.
        /// </summary>
        internal static int ProcessBandHeght(XtraReport bandReport, BandKind band, string exceptionControlName)
        {
            int bandHeight = 0;
            XRControl exceptionControl = bandReport.Bands[band].Controls[exceptionControlName];
            if (exceptionControl != null)
            {
                if (exceptionControl is XRLabel)
                { 
                    XRLabel exceptionControlLabel = exceptionControl as XRLabel;
                    // The needed height is the font's line height plus top and bottom padding,
                    // rounded up, then offset by the label's Top. A 13.8 font height with padding
                    // 2 and 2 gives ceil(17.8) = 18, and a Top of 10 gives 28.
                    int controlHeight = ((int)Math.Ceiling(exceptionControlLabel.Font.GetHeight()
                                                           + exceptionControlLabel.Padding.Top 
                                                           + exceptionControlLabel.Padding.Bottom)
                                          + exceptionControlLabel.Top);
                    if (controlHeight > bandHeight)
                        bandHeight = controlHeight;
                    // The band is changed by the gap plus 2. A label bottom of 25 against 28 adds
                    // 5 to the band. A bottom of 30 gives −2 + 2, so the height stays the same.
                    if (controlHeight - exceptionControlLabel.Bottom != 0)
                        bandReport.Bands[band].Height = 
                            bandReport.Bands[band].Height + (controlHeight - exceptionControlLabel.Bottom +2);
                }
            }
            foreach (XRControl control in bandReport.Bands[band].Controls)
            {
                if (control.Name == exceptionControlName)
                    continue;
                if (control.Bottom > bandHeight)
                        bandHeight = control.Bottom;
            }          
            // The 2 added here matches the 2 units kept back in the detail height methods.
            return bandHeight + 2;
        }

        /// <summary>
        /// Size-changed handler for a table cell whose first child is a picture box. It zoom-fits
        /// the box into the new cell size from e.NewValue and centres it when the cell is
        /// MiddleCenter; otherwise the box goes to 0,0.
        /// </summary>
        internal static void TableImageCell_SizeChanged(object sender, ChangeEventArgs e)
        {
            if (sender is XRTableCell)
            {
                if (e.NewValue is SizeF)
                {
                    SizeF cellSize = (SizeF)e.NewValue;

                    XRTableCell cell = sender as XRTableCell;
                    if (cell.Controls.Count > 0 && cell.Controls[0] is XRPictureBox)
                    {
                        Image image = (cell.Controls[0] as XRPictureBox).Image;
                        XRPictureBox imageBox = (cell.Controls[0] as XRPictureBox);


                        // Fitting starts from the box's current size. A 100×50 box in an 80×80
                        // cell has ratio 2 > 1, so the factor is 0.8 and the box becomes 80×40.
                        Size controlSize = new Size((int)cellSize.Width,(int)cellSize.Height);
                        float scalingFactor =
                            GetZoomScalingFactor(cell.Controls[0].Size, controlSize);

                        // NEW SIZE
                        imageBox.Size =
                            new Size((int)(cell.Controls[0].Width * scalingFactor), (int)(cell.Controls[0].Height * scalingFactor));

                        // Centring uses the cell's Width and Height properties and the new box
                        // size. Any other alignment leaves the box at the top-left corner.
                        int newX = 0;
                        int newY = 0;

                        // IMAGE IS NOT MIDDLECENTER ONLY WHEN PICTURECELL WAS CREATED WITH SCALE == true
                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newX = (cell.Width / 2) - (imageBox.Width / 2);

                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newY = (cell.Height / 2) - (imageBox.Height / 2);

                        // NEW LOCATION                    
                        cell.Controls[0].Location = new Point(newX, newY);
                    }
                }
            }
        }
        /// <summary>
        /// Variant for rows with automatic height. The picture is scaled to the cell width from the
        /// image's own pixel size, stretched to fill the box, and the row height is set to the box
        /// height, so the row follows the image.
        /// </summary>
        internal static void TableImageCell_SizeChanged_RowAutoHeight(object sender, ChangeEventArgs e)
        {
            if (sender is XRTableCell)
            {
                if (e.NewValue is SizeF)
                {
                    SizeF cellSize = (SizeF)e.NewValue;

                    XRTableCell cell = sender as XRTableCell;
                    if (cell.Controls.Count > 0 && cell.Controls[0] is XRPictureBox)
                    {
                        Image image = (cell.Controls[0] as XRPictureBox).Image;
                        XRPictureBox imageBox = (cell.Controls[0] as XRPictureBox);

                        // For example, a 200-wide cell and a 400×300 image give a factor of 0.5, a
                        // 200×150 box and a row height of 150.
                        Size controlSize = new Size((int)cellSize.Width, (int)cellSize.Height);
       

                        //ADJUST TO WIDTH
                        float scalingFactor =
                            (float)controlSize.Width / (float)image.Width;

                        // NEW SIZE
                        imageBox.Size =
                           new Size((int)(image.Width * scalingFactor), (int)(image.Height * scalingFactor));

                        // StretchImage makes the image fill the new box exactly, with nothing
                        // cropped.
                        imageBox.Sizing = ImageSizeMode.StretchImage;

                        //SET ROW HEIGHT
                        cell.Row.Height = imageBox.Size.Height;

                        
                        // Without MiddleCenter the box sits one unit in from the left edge, unlike
                        // the other handlers, which use 0.
                        int newX = 1;
                        int newY = 0;

                        // IMAGE IS NOT MIDDLECENTER ONLY WHEN PICTURECELL WAS CREATED WITH SCALE == true
                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newX = (cell.Width / 2) -  (imageBox.Width / 2);

                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newY = (cell.Height / 2) - (imageBox.Height / 2);

                        // NEW LOCATION                    
                        cell.Controls[0].Location = new Point(newX, newY);
                    }
                }
            }
        }

        /// <summary>
        /// Regenerates the cell's picture at the new cell size by asking the CellPaintManager
        /// stored in the picture box's Tag to paint a metafile. The box is then sized to the cell
        /// and the image is stretched into it.
        /// </summary>
        internal static void TableImageCellPaintManager_SizeChanged(object sender, ChangeEventArgs e)
        {
            // In Devexpress v14.1.5.0 is triggered when the Cell is NOT YET completely setted
            // so, sizes must be taken from e.NewValue
            if (sender is XRTableCell)
            {
                if (e.NewValue is SizeF)
                {
                    SizeF cellSize = (SizeF)e.NewValue;

                    XRTableCell cell = sender as XRTableCell;
                    if (cell.Controls.Count > 0 && cell.Controls[0] is XRPictureBox)
                    {
                        XRPictureBox imageBox = (cell.Controls[0] as XRPictureBox);

                        // The image stays null when the Tag holds no CellPaintManager or when
                        // painting returns null. The handler then leaves the box unchanged.
                        Metafile image = null;
                        // RETRIEVE CELLPAINTMANAGER
                        if (imageBox.Tag != null && imageBox.Tag is CellPaintManager)
                        {
                            int myWidth = 0;
                            int myHeight = 0;

                            CellPaintManager pManager = imageBox.Tag as CellPaintManager;
                            XtraReport parent = cell.Report as XtraReport;
                            // The cell size is multiplied by 10 to get thousandths of an inch,
                            // then converted to Display units, which are hundredths of an inch. A
                            // width of 250 becomes 2500 and converts back to 250.
                            myWidth = (int)PrinterUnitConvert.Convert((float)(cellSize.Width * 10), PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);
                            myHeight = (int)PrinterUnitConvert.Convert((float)(cellSize.Height * 10), PrinterUnit.ThousandthsOfAnInch, PrinterUnit.Display);
                            // The paint rectangle is 2 units taller than the cell, matching the
                            // box height set below.
                            image = pManager.PaintCell(new Rectangle(0, 0, myWidth, myHeight + 2));

                        }                        


                        if (image == null)
                            return;

                        //Collect new sizes
                        Size controlSize = new Size((int)cellSize.Width, (int)cellSize.Height + 2);
                        float scalingFactor =
                            GetZoomScalingFactor(image.Size, controlSize);


                        // Apply changes.
                        // FIRST SET SIZE SO IS NOT OVERWRITTEN



                        imageBox.Size = controlSize;



                        // The new metafile replaces the box's image only after the size has been
                        // set.
                        imageBox.Image = image;

                        // Vertical anchoring is cleared so the size and location set here are the
                        // ones the box keeps.
                        imageBox.AnchorVertical = VerticalAnchorStyles.None;

                        imageBox.Sizing = ImageSizeMode.StretchImage;


                        int newX = 0;
                        int newY = 0;

                        // IMAGE IS NOT MIDDLECENTER ONLY WHEN PICTURECELL WAS CREATED WITH SCALE == true
                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newX = (cell.Width / 2) -  (imageBox.Width / 2);

                        if (cell.TextAlignment == TextAlignment.MiddleCenter)
                            newY = (cell.Height / 2) - (imageBox.Height / 2);

                        // NEW LOCATION                    
                        imageBox.Location = new Point(newX, newY);
                    }
                }
            }
        }

        internal static void FirstRow_SizeChanged(object sender, ChangeEventArgs e)
        {
            if (MainUi.Instance != null)
            {
            }
        }

        /// <summary>
        /// Returns, without applying it, the factor that fits the rectangle into the container
        /// while keeping its aspect ratio. It follows the same ratio rules as ProcessImageScaling.
        /// </summary>
        public static float GetScalingFactor(Rectangle rectangleToScale, Rectangle containerRectangle)
        {
            float calculatefactor = 1;
            float imageRelation = 1;
            float containerRelation = 1;

            imageRelation = (float)rectangleToScale.Width / (float)rectangleToScale.Height;
            containerRelation = (float)containerRectangle.Width / (float)containerRectangle.Height;
            if (imageRelation < containerRelation)
            {
                //El grafico hay que agrandarlo de tal forma que su alto alcance 

                //el largo que tiene en el contenedor.
                //Proceso:
                //El alto tiene que tomar el alto del contenedor.
                calculatefactor = (float)containerRectangle.Height / (float)rectangleToScale.Height;
            }
            else if (imageRelation > containerRelation)
            {

                //El ancho tiene que tomar el ancho del contenedor.
                //Proceso:
                calculatefactor = (float)containerRectangle.Width / (float)rectangleToScale.Width;
            }
            // For example, 400×200 (ratio 2.0) in 300×300 (ratio 1.0) returns 0.75. Equal ratios
            // return 1 even when the sizes differ.
            return calculatefactor;
        }

        /// <summary>
        /// Determines which should be the scaling factor so that the object can fit its container
        /// with aspect ratio kept.
        /// </summary>
        /// <param name="objectSize"> Width and Height of object </param>
        /// <param name="containerSize"> Width and Height of container </param>
        /// <returns> Scaling factor </returns>
        public static float GetZoomScalingFactor(Size objectSize, Size containerSize)
        { 

            // Converts to SizeF so the float overload does the work.
            SizeF s = new SizeF(objectSize.Width, objectSize.Height);
            SizeF c = new SizeF(containerSize.Width, containerSize.Height);

            return GetZoomScalingFactor(s, c);

        }

        /// <summary>
        /// Determines which should be the scaling factor so that the object can fit its container
        /// with aspect ratio kept.
        /// </summary>
        /// <param name="objectSize"> Width and Height of object </param>
        /// <param name="containerSize"> Width and Height of container </param>
        /// <returns> Scaling factor </returns>
        public static float GetZoomScalingFactor(SizeF objectSize, SizeF containerSize)
        {
            // Float division never throws, so zero sizes do not fail. A 0×0 object gives a NaN
            // ratio, both comparisons are false, and the factor stays 1.
            float calculatefactor = 1;
            float imageRelation = 1;
            float containerRelation = 1;

            imageRelation = objectSize.Width / objectSize.Height;
            containerRelation = containerSize.Width / containerSize.Height;

            // A relatively taller object is bound by height: 100×200 in 300×300 gives 300/200 =
            // 1.5, producing 150×300.
            if (imageRelation < containerRelation)
            {
                // Scale  the graph so that its height meets the height of the container
                // The height then has to take the height of the container.
                calculatefactor = containerSize.Height / objectSize.Height;
            }
            else if (imageRelation > containerRelation)
            {
                // Scale  the graph so that its width meets the width of the container
                // The width then has to take the width of the container.
                calculatefactor = containerSize.Width / objectSize.Width;
            }

            return calculatefactor;
        }

        

        #region OWN FORMS

        


         /// <summary>
         /// Formats the current local time with the application's configured long date and short
         /// time patterns and joins them with a space. The format provider is passed explicitly, so
         /// the thread culture does not change the result.
         /// </summary>
         internal static string GetTimeStampString()
        {
            var now = DateTime.Now;
            return now.ToString(AppUtils.Settings.DateTimeFormatInfo.LongDatePattern, AppUtils.Settings.DateTimeFormatInfo) +
                " " +  now.ToString(AppUtils.Settings.DateTimeFormatInfo.ShortTimePattern, AppUtils.Settings.DateTimeFormatInfo);
        }            


        #endregion


        #region Window title

        /// <summary>
        /// The method will get the title of the window (invocing form), in which the report should be embedded.
        /// The query will be made toward the olders parents of the control,
        /// which is a QuickAccessPanel, so that the resulting tring will have a form title known to the user.
        /// </summary>
        /// <param name="control"> Control or form from which PaintControl() was invoked. </param>
        /// <returns> Title be printed or Null string if Window metadata not retrieved. </returns>
        public static string GetWindowTitle(Control control) 
        {
            // Returns the title of the nearest ancestor whose type name matches the panel type
            // looked for. It returns null when there is no such ancestor or its title is null.
            Control windowContainerForm = GetWindowContainer(control);
            

            // The panel is recognised by its full type name as a string, and its PlainTitle
            // property is read through reflection, so no type from the panel's assembly is
            // referenced here.
            if (windowContainerForm != null && windowContainerForm.GetType().FullName.Equals("BRANODOR.Workspace.QuickAccessPanel"))
            {
                // Get Quick access panel
                Type controlType = windowContainerForm.GetType();        

                // Get properties
                PropertyInfo titleProperty = controlType.GetProperty("PlainTitle", BindingFlags.Instance | BindingFlags.Public);

                // Build return string
                object title = titleProperty.GetValue(windowContainerForm, null);

                if (title != null)
                {
                    return title.ToString();
                    
                }
            }
            return null;
        }

        public static ReportObject GetReportTitleObject(Control control)
        {
            ReportObject titleObject = null;
            var title = GetWindowTitle(control);
            if (title != null)
            {
                // The title becomes a header table 450 wide, inserted to the bottom and placed in
                // the page section. With no title the method returns null, so callers must check.
                titleObject = ReportTable.CreateHeader(title, 450, ReportControlInsertType.ToBottom, false);
                (titleObject as ReportTable).TargetReportSection = ReportSection.Page;
            }
            return titleObject;
        }

        /// <summary>
        /// Goes towards the bottom-up to find a Parent of specified type.
        /// </summary>
        /// <param name="control"> Control to retrieve original Form. </param>
        /// <returns> Control which is the parent and machs the type. Null if not found. </returns>
        private static Control GetWindowContainer(Control control)
        {
            // The search starts at the parent, so the control itself never matches. When the chain
            // ends without a match, currentControl is null and that is returned.
            Control currentControl = control.Parent;
            while (currentControl != null)
            {
                if (currentControl.GetType().FullName.Equals("BRANODOR.Workspace.QuickAccessPanel"))
                    break;
                currentControl = currentControl.Parent;
            }
            return currentControl;
        }        

        #endregion
    }
}
