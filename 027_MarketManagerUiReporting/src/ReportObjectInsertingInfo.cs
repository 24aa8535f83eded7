/*
 * Runs a layout cursor while report objects are placed one after another into a sub-report, and
 * returns the position of each object in tenths of a millimetre. ProcessReportObject is called
 * once per object, in list order and with the object's index. ToRight puts an object beside the
 * previous one, and ToBottom starts a new row under the lowest bottom edge placed so far. The
 * fit-to-page modes first resize an image or table to the space left on the page, then fall
 * through to the plain placement. Those resize helpers can also change the next object in the
 * list, switching it to ToBottom and sometimes flagging a page break, so the order of calls
 * matters. Offsets given in display units are converted before use.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text;

using DevExpress.XtraReports.UI;



namespace MarketManager.Ui.Reporting
{
    internal class ReportObjectInsertingInfo
    {
        /// <summary>
        /// 삽입되는 Report Object가 놓여질 위치
        /// </summary>
        private int maxY = 0;
        /// <summary>
        /// Top-left corner of the element placed most recently. ToRight moves on from it, while
        /// ToBottom resets X. The maxY field above holds the lowest bottom edge of all elements
        /// placed so far, and ToBottom uses it as the top of the next row.
        /// </summary>
        private Point reportElementPoint = new Point(0, 0);
        public Point ReportElementPoint
        {
            get
            {
                return reportElementPoint;
            }
            set
            {
                reportElementPoint = value;
            }
        }
        
        /// <summary>
        /// 삽입되는 Report Element 보고용 크기
        /// </summary>
        private Size lastElementSize = new Size(0, 0);
        /// <summary>
        /// Size of the element placed before the current one. ToRight adds its width so the new
        /// element starts just past it.
        /// </summary>
        public Size LastElementSize
        {
            get
            {
                return lastElementSize;
            }
            set
            {
                lastElementSize = value;
            }
        }

       /// <summary>
       /// 페이지에서의 상대적 위치
       /// </summary>
        private int localPageX = 0;
        /// <summary>
        /// Width used so far in the current row. ToRight adds each element's width, and ToBottom
        /// resets it to the single new element's width. The right-fit helpers subtract it from the
        /// page width to find the space that is left.
        /// </summary>
        public int LocalPageX
        {
            get
            {
                return localPageX;
            }
            set
            {
                localPageX = value;
            }
        }

        /// <summary>
        /// 페이지에서의 상대적 위치
        /// </summary>
        private int localPageY = 0;
        /// <summary>
        /// Height used on the current page, recomputed as maxY minus the last page-break Y after
        /// every ToRight or ToBottom placement. The bottom-fit helpers subtract it from the page
        /// height.
        /// </summary>
        public int LocalPageY
        {
            get
            {
                return localPageY;
            }
            set
            {
                localPageY = value;
            }
        }

        /// <summary>
        /// 보고서가 놓일 위치
        /// </summary>
        private int lastPageBreakY = 0;
        /// <summary>
        /// Write-only. A new value has no effect until the next placement, when LocalPageY is
        /// measured against it.
        /// </summary>
        public int LastPageBreakY
        {
            set
            {
                lastPageBreakY = value;
            }
        }
        
        /// <summary>
        /// 데이타가 보고용 집합에 삽입되는 시점에 집합에 들어갈 보고요소의 위치와 크기를 처리한다.
        /// </summary>
        internal Point ProcessReportObject(SubReport subReport, ReportObject reportObject, int reportObjectIndex)
        {
            // An ExplicitLocation placement, or any behavior not listed below, does not move the
            // cursor. An unlisted behavior returns (0,0).
            Point point = Point.Empty;
            switch (reportObject.InsertBehavior)
            {
                case ReportControlInsertType.ToRight:
                    // OffsetX and OffsetY shift the element relative to the previous one. Example:
                    // the previous element is at X=500 and 300 wide, with OffsetX 0, so the new X
                    // is 800. An OffsetX of 10 display units adds about 25 tenths of a millimetre.
                    reportElementPoint.X = reportElementPoint.X + lastElementSize.Width +
                            PrinterUnitConvert.Convert(reportObject.OffsetX, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
                    reportElementPoint.Y = reportElementPoint.Y +
                            PrinterUnitConvert.Convert(reportObject.OffsetY, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
                    // The size is stored only after the X step, so the next ToRight moves past
                    // this element and not the one before it.
                    lastElementSize = reportObject.ReportingObject.Size;

                    point = reportElementPoint;

                    // maxY only ever grows. A short element beside a tall one cannot pull the next
                    // row up into the tall one.
                    maxY = Math.Max((point.Y + reportObject.ReportingObject.Size.Height), maxY);
                    localPageY = maxY - lastPageBreakY;
                    localPageX = localPageX + reportObject.ReportingObject.Width;

                    break;

                case ReportControlInsertType.ToBottom:
                    // The previous X is ignored, so the new row starts at OffsetX from the left
                    // edge. Example: the lowest bottom so far is 1200 and OffsetY is 0, so the
                    // element goes to Y=1200.
                    reportElementPoint.X = PrinterUnitConvert.Convert(reportObject.OffsetX, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
                    reportElementPoint.Y = maxY +
                            PrinterUnitConvert.Convert(reportObject.OffsetY, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter);
                    lastElementSize = reportObject.ReportingObject.Size;

                    point = reportElementPoint;

                    maxY = Math.Max((point.Y + reportObject.ReportingObject.Size.Height), maxY);
                    localPageY = maxY - lastPageBreakY;
                    // The row width starts over with just this element.
                    localPageX = reportObject.ReportingObject.Width;

                    break;

                case ReportControlInsertType.ToBottomFitToPage:
                    // Only images and tables are resized. Any other object type falls through to
                    // plain ToBottom placement at its current size.
                    if (reportObject is ReportImage)
                    {
                        // The index is passed so the helper can change the object that follows
                        // this one in the sub-report's list.
                        ProcessImageScaling(subReport, reportObject as ReportImage, reportObjectIndex);
                    }
                    else if (reportObject is ReportTable)
                    {
                        ProcessTableScalingToBottom(subReport, ref reportObject, reportObjectIndex);
                    }
                    // The ToBottom code reads the resized size, which is why the scaling has to
                    // run first.
                    goto case ReportControlInsertType.ToBottom;

                case ReportControlInsertType.ToRightFitToPage:
                    
                    if (reportObject is ReportImage)
                    {
                        ProcessImageScaling(subReport, reportObject as ReportImage, reportObjectIndex);
                    }
                    else if (reportObject is ReportTable)
                    {
                        // Tables are scaled on width only here. The row width already used is
                        // subtracted first.
                        ProcessTableScalingToRight(subReport, ref reportObject , reportObjectIndex);
                    }
                    goto case ReportControlInsertType.ToRight;

                // This case does not update the cursor, maxY or the page-relative values. Objects
                // placed after it with ToRight or ToBottom are laid out as if it were not there.
                case ReportControlInsertType.ExplicitLocation:
                    // A location already set on the control takes priority. Otherwise the object's
                    // ExplicitLocation is used, converted from display units. A location of (0,0)
                    // counts as not set.
                    if (!reportObject.ReportingObject.Location.Equals(Point.Empty))
                    {
                        point = reportObject.ReportingObject.Location;
                    }
                    else
                    {
                        point = reportObject.ReportingExplicitLocation;
                    }
                    break;
            }

            return point;
        }

        /// <summary>
        /// Scales an image uniformly by one factor so it fits the space left on the page, picking
        /// whichever side limits it first. It records the factor on both axes (in the bottom-fit
        /// case) and may switch the next object to ToBottom.
        /// </summary>
        private void ProcessImageScaling(SubReport subReport , ReportImage reportObject, int reportObjectIndex)
        {
            float scalefactor = 1;
            float effectiveReportDetailWidth = 0;
            float reportelementWidthtHeightRatio = 1;
            float effectiveReportDetailWidthtHeightRatio = 1;

            if (reportObject.InsertBehavior == ReportControlInsertType.ToBottomFitToPage)
            {
                //이미지를 Page Height에 맞추기
                int effectiveReportDetailHeight = 0;

                // With MasterReportPriority, the page height comes from the master report instead
                // of from this sub-report.
                if (subReport.MasterReportPriority == true)
                {
                    effectiveReportDetailHeight = (ReportHelper.GetEffectiveReportDetailHeightMasterReport((MasterReport)subReport.MasterReport) 
                                                  - PrinterUnitConvert.Convert(reportObject.OffsetY, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter))
                                                  - localPageY;
                }
                else
                {
                    // Available height is the detail height minus the converted OffsetY, minus the
                    // height already used on this page.
                    effectiveReportDetailHeight = (ReportHelper.GetEffectiveReportDetailHeight(subReport) 
                                                    - PrinterUnitConvert.Convert(reportObject.OffsetY, PrinterUnit.Display, PrinterUnit.TenthsOfAMillimeter))
                                                    - localPageY;
                }
                

                //이미지를 Pabe Width에 맞추기
                {
                    reportelementWidthtHeightRatio = (float)reportObject.ReportingObject.Width / (float)reportObject.ReportingObject.Height;
                    // Compares the shape of the image with the shape of the free area. Example: an
                    // image 1000x500 has ratio 2, and an area 1800x1200 has ratio 1.5. The image
                    // is wider in shape, so width limits it: 1800/1000 = 1.8, which gives
                    // 1800x900.
                    effectiveReportDetailWidthtHeightRatio = (float)ReportHelper.GetEffectiveReportDetailWidth(subReport) / (float)effectiveReportDetailHeight;

                    // A smaller ratio means the image is taller in shape than the area, so height
                    // sets the factor. Equal ratios also use the height.
                    if (reportelementWidthtHeightRatio < effectiveReportDetailWidthtHeightRatio)
                    {
                        scalefactor = (float)effectiveReportDetailHeight / (float)reportObject.ReportingObject.Height;
                    }
                    else if (reportelementWidthtHeightRatio > effectiveReportDetailWidthtHeightRatio)
                    {
                        scalefactor = (float)ReportHelper.GetEffectiveReportDetailWidth(subReport) / (float)reportObject.ReportingObject.Width;
                    }
                    else
                    {
                        scalefactor = (float)effectiveReportDetailHeight / (float)reportObject.ReportingObject.Height;
                    }

                    if (scalefactor != 1)
                    {
                        // Both sides are multiplied by the same factor and truncated to int, so
                        // the aspect ratio holds only to within rounding.
                        reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * scalefactor);
                        reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * scalefactor);
                    }
                }
                reportObject.scaleFactorX = scalefactor;
                reportObject.scaleFactorY = scalefactor;

                // When a next object exists and is not a reportable chart, it is switched to
                // ToBottom so it starts below the fitted image. A next object that is a reportable
                // chart keeps its own behavior, and a next item that is not a ReportObject is left
                // alone.
                if (subReport.reportObjectList.Length > (reportObjectIndex + 1))
                {
                    IReportObject nextObject = subReport.reportObjectList[reportObjectIndex + 1];

                    bool reportalbeItem = false;
                    ReportImage op = nextObject as ReportImage;
                    if (op != null)
                    {
                        reportalbeItem = op.IsReportableChart;
                    }
                    if (reportalbeItem == false)
                    {
                        if (!(nextObject is ReportObject))
                            return;

                        (nextObject as ReportObject).InsertBehavior = ReportControlInsertType.ToBottom;
                    }
                }
            }

            // In the right-fit case, the available width is the page detail width minus the row
            // width already used. The available height is the page height minus the cursor's
            // current Y, not LocalPageY.
            if (reportObject.InsertBehavior == ReportControlInsertType.ToRightFitToPage)
            {
                scalefactor = 1;

                effectiveReportDetailWidth = ReportHelper.GetEffectiveReportDetailWidth(subReport) - localPageX;

                //이미지를 Page Height에 맞추기
                reportelementWidthtHeightRatio = (float)reportObject.ReportingObject.Width / (float)reportObject.ReportingObject.Height;

                if (subReport.MasterReportPriority == true)
                {
                    effectiveReportDetailWidthtHeightRatio = (float)effectiveReportDetailWidth / (ReportHelper.GetEffectiveReportDetailHeightMasterReport((MasterReport)subReport.MasterReport) - reportElementPoint.Y);
                }
                else
                {
                    effectiveReportDetailWidthtHeightRatio = (float)effectiveReportDetailWidth / (ReportHelper.GetEffectiveReportDetailHeight(subReport) - reportElementPoint.Y);
                }
                

                // Example: the image ratio is 3, and the free area is 900 wide with ratio 1.5. The
                // image is wider in shape, so the factor is 900/width. If the ratios are equal,
                // the factor stays 1 and the image is not resized.
                if (reportelementWidthtHeightRatio > effectiveReportDetailWidthtHeightRatio)
                {
                    scalefactor = (float)effectiveReportDetailWidth / (float)reportObject.ReportingObject.Width;
                }
                else if (reportelementWidthtHeightRatio < effectiveReportDetailWidthtHeightRatio)
                {
                    if (subReport.MasterReportPriority == true)
                    {
                        scalefactor = (float)(ReportHelper.GetEffectiveReportDetailHeightMasterReport((MasterReport)subReport.MasterReport) - reportElementPoint.Y) / (float)reportObject.ReportingObject.Height;
                    }
                    else
                    {
                        scalefactor = (float)(ReportHelper.GetEffectiveReportDetailHeight(subReport) - reportElementPoint.Y) / (float)reportObject.ReportingObject.Height;
                    }

                    
                }

                if (scalefactor != 1)
                {
                    reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * scalefactor);
                    reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * scalefactor);
                }

                // Unlike the bottom-fit case, the next object is switched to ToBottom here whether
                // or not it is a chart.
                if (subReport.reportObjectList.Length > (reportObjectIndex + 1))
                {
                    if (!(subReport.reportObjectList[reportObjectIndex + 1] is ReportObject))
                        return;

                    (subReport.reportObjectList[reportObjectIndex + 1] as ReportObject).InsertBehavior = ReportControlInsertType.ToBottom;
                }
            }
        }

        #region ProcessTableScalingToRight
        /// <summary>
        /// Stretches or shrinks only the table's width to fill what is left of the row. Its height
        /// is not touched.
        /// </summary>
        private void ProcessTableScalingToRight(SubReport subReport, ref ReportObject reportTable, int reportObjectIndex)
        {
            int effectiveReportDetailWidth = 0;
            if (subReport.MasterReportPriority == true)
            {
                MasterReport masterReport = (MasterReport)subReport.MasterReport;
                // Example: page width 2100, margins 100 and 100, and 400 already used in the row
                // give 2100-200-400-1 = 1499 free. The trailing 1 keeps the table one unit
                // narrower than the space that is left.
                effectiveReportDetailWidth = (masterReport.PageWidth - masterReport.Margins.Left - masterReport.Margins.Right) - localPageX - 1;
            }
            else
            {
                effectiveReportDetailWidth = (subReport.PageWidth - subReport.Margins.Left - subReport.Margins.Right) - localPageX - 1;
            }

            // 비율을 유지해서 조절
           float width_Ratio = (float)effectiveReportDetailWidth / (float)reportTable.ReportingObject.Width;

            reportTable.ReportingObject.Width = (int)(reportTable.ReportingObject.Width * width_Ratio);

            reportTable.scaleFactorX = width_Ratio;

            // A following ReportObject is moved onto a new row under the table.
            if (subReport.reportObjectList.Length > (reportObjectIndex + 1))
            {
                if (!(subReport.reportObjectList[reportObjectIndex + 1] is ReportObject))
                    return;

                (subReport.reportObjectList[reportObjectIndex + 1] as ReportObject).InsertBehavior = ReportControlInsertType.ToBottom;
            }
        }
        #endregion
        #region ProcessTableScalingToBottom
        /// <summary>
        /// Fits a table into the page width and the remaining height, scaling each axis
        /// separately, so the table fills the rest of the page and need not keep its shape.
        /// </summary>
        private void ProcessTableScalingToBottom(SubReport subReport, ref ReportObject reportTable, int reportObjectIndex)
        {
            float scaleFactor = 1;
            int effectiveReportDetailWidth = 0;

            int effectiveReportDetailHeight = 0;

            // Width is the full detail width of the page, because a bottom-fit table starts a new
            // row. Height is what remains after the height already used on this page.
            if (subReport.MasterReportPriority == true)
            {
                MasterReport masterReport = (MasterReport)subReport.MasterReport;
                effectiveReportDetailWidth = (masterReport.PageWidth - masterReport.Margins.Left - masterReport.Margins.Right);

                effectiveReportDetailHeight = ReportHelper.GetEffectiveReportDetailHeightMasterReport(masterReport) - localPageY;
            }
            else
            {
                effectiveReportDetailWidth = (subReport.PageWidth - subReport.Margins.Left - subReport.Margins.Right);

                effectiveReportDetailHeight = ReportHelper.GetEffectiveReportDetailHeight(subReport) - localPageY;
            }

            #region 수정됨 XtraReport 4.6 to devExpress 15

            // A table with a zero width or height is left unscaled, and the following object is
            // not changed either.
            if (reportTable.ReportingObject.Width == 0 || reportTable.ReportingObject.Height == 0)
                return;

            // Example: free width 1900 against a table 950 wide gives 2.0. Free height 1000
            // against a table 500 high also gives 2.0, so every row height doubles.
            float width_Ratio = (float)effectiveReportDetailWidth / (float)reportTable.ReportingObject.Width;
            float height_Ratio = (float)effectiveReportDetailHeight / (float)reportTable.ReportingObject.Height;

            // The table's own height is not assigned here. Each row's height is scaled instead.
            reportTable.ReportingObject.Width = (int)(reportTable.ReportingObject.Width * width_Ratio);

            foreach (XRTableRow xl_row in (reportTable.ReportingObject as XRTable).Rows)
            {
                // Table의 Height[열 단위] 
                xl_row.Height = (int)(xl_row.Height * height_Ratio);

                foreach (XRTableCell xl_cell in  xl_row.Cells)
                {
                   // Only the first child control of each cell is checked. A picture box found
                   // there is refit by ReportHelper to the cell's width and height.
                   if (xl_cell.Controls.Count > 0 )
                    {
                        if (xl_cell.Controls[0] is XRPictureBox)
                        {
                            XRPictureBox xrpb = (xl_cell.Controls[0] as XRPictureBox);
                            ReportHelper.ProcessImageScaling(ref xrpb, xl_cell.Width, xl_cell.Height);
                        }
                    }
                        
                } // End [foreach (XRTableCell xl_cell in  xl_row.Cells)]  For 문
            }// [foreach (XRTableRow xl_row in (reportTable.ReportingObject as XRTable).Rows)] For 문

            #endregion

            reportTable.scaleFactorY = scaleFactor;

            // The following ReportObject is moved to a new row and flagged for a page break, since
            // the table has been stretched to fill the rest of the page.
            if (subReport.reportObjectList.Length > (reportObjectIndex + 1))
            {
                if (!(subReport.reportObjectList[reportObjectIndex + 1] is ReportObject)) 
                    return; 
                
                (subReport.reportObjectList[reportObjectIndex + 1] as ReportObject).InsertBehavior = ReportControlInsertType.ToBottom;
                (subReport.reportObjectList[reportObjectIndex + 1] as ReportObject).PageBreak = true;

            }
        }
        #endregion
    }
}
