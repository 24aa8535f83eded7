// Part of the stand-in for DevExpress XtraReports: lays a report's bands and controls out into pages
// (report header once, page header and footer on every page, detail once or once a data row, group
// headers that repeat on every page, detail reports and subreports in place, page breaks, controls
// moved to the next page when they do not fit), in hundredths of an inch.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    internal class ReportLayout
    {
        private readonly XtraReport report;
        private readonly PrintingDocument document;
        private readonly List<Page> pages = new List<Page>();
        private readonly List<Band> repeatingBands = new List<Band>();
        private readonly Bitmap measureBitmap = new Bitmap(1, 1);
        private readonly Graphics graphics;
        private Page page;
        private float cursor;
        private float pageTop;
        private float pageBottom;
        private float contentHeight;
        private float scale = 1f;

        public ReportLayout(XtraReport report, PrintingDocument document)
        {
            this.report = report;
            this.document = document;
            graphics = Graphics.FromImage(measureBitmap);
            PrintingSystemBase.UseHundredthsOfAnInch(graphics, 1f);
        }

        public List<Page> Build()
        {
            try
            {
                float width = report.PageWidth - report.Margins.Left - report.Margins.Right;
                scale = document.ScaleFactor;
                // Any positive AutoFitToPagesWidth shrinks the content to a single page width, and
                // ScaleFactor is then ignored; DevExpress instead fits the content across as many
                // pages as that count names. Content that already fits keeps scale 1. Example: a
                // required width of 1000 on a content area 750 wide gives a scale of 0.75, and the
                // content height becomes the printable height divided by 0.75.
                if (document.AutoFitToPagesWidth > 0)
                {
                    float required = RequiredWidth(report);
                    scale = required > width && required > 0 ? width / required : 1f;
                }
                contentHeight = (report.PageHeight - report.Margins.Top - report.Margins.Bottom) / scale;
                NewPage();
                RenderBody(report, 0, true);
                FinishPage();
                for (int i = 0; i < pages.Count; i++)
                {
                    pages[i].OwnNumber = i + 1;
                    pages[i].OwnCount = pages.Count;
                }
                return pages;
            }
            finally
            {
                graphics.Dispose();
                measureBitmap.Dispose();
            }
        }

        private static float RequiredWidth(XtraReportBase source)
        {
            float width = 0;
            foreach (Band band in source.Bands)
            {
                var nested = band as XtraReportBase;
                if (nested != null)
                {
                    width = Math.Max(width, RequiredWidth(nested));
                    continue;
                }
                foreach (XRControl control in band.Controls)
                {
                    var subreport = control as XRSubreport;
                    if (subreport != null && subreport.ReportSource != null)
                        width = Math.Max(width, control.LocationF.X + RequiredWidth(subreport.ReportSource));
                    else
                        width = Math.Max(width, control.LocationF.X + control.WidthF);
                }
            }
            return width;
        }

        #region Pages

        private Band RootBand(BandKind kind)
        {
            var band = report.Bands[kind];
            return band != null && band.Visible ? band : null;
        }

        private void NewPage()
        {
            if (page != null) FinishPage();
            page = new Page(report.PrintingSystem, new SizeF(report.PageWidth, report.PageHeight), report.Landscape);
            page.ContentOrigin = new PointF(report.Margins.Left, report.Margins.Top);
            page.ContentArea = RectangleF.FromLTRB(report.Margins.Left, report.Margins.Top, report.PageWidth - report.Margins.Right, report.PageHeight - report.Margins.Bottom);
            page.ContentScale = scale;
            pages.Add(page);
            cursor = 0;
            var footer = RootBand(BandKind.PageFooter);
            pageBottom = contentHeight - (footer != null ? footer.HeightF : 0);
            var header = RootBand(BandKind.PageHeader);
            if (header != null)
            {
                header.ApplyBindings(report.CurrentRow);
                cursor += EmitStatic(header, 0, cursor);
            }
            foreach (var band in repeatingBands.ToArray())
            {
                cursor += EmitStatic(band, 0, cursor);
            }
            pageTop = cursor;
        }

        private void FinishPage()
        {
            var footer = RootBand(BandKind.PageFooter);
            if (footer != null)
            {
                EmitStatic(footer, 0, contentHeight - footer.HeightF);
            }
        }

        /// <summary>Emits a band's controls at a place without moving them to other pages; returns its height.</summary>
        private float EmitStatic(Band band, float x, float y)
        {
            float height = band.HeightF;
            foreach (var item in Items(band))
            {
                if (item.Kind != ItemKind.Control) continue;
                item.Control.Emit(page, new RectangleF(x + item.X, y + item.Y, item.Width, item.Height), graphics);
                height = Math.Max(height, item.Y + item.Height);
            }
            return height;
        }

        #endregion

        #region Flow

        /// <summary>
        /// Only the report header, group headers, detail band and detail reports are laid out here.
        /// Report footers and group footers never print in this stub, while DevExpress prints them
        /// after the rows they close.
        /// </summary>
        private void RenderBody(XtraReportBase source, float x, bool isRoot)
        {
            var subReport = source as XtraReport;
            if (subReport != null && !isRoot) subReport.RaiseBeforePrint();

            if (subReport != null)
            {
                var reportHeader = source.Bands[BandKind.ReportHeader];
                if (reportHeader != null) FlowBand(reportHeader, x);
            }

            var groups = source.Bands.Items.FindAll(b => b is GroupHeaderBand);
            groups.Sort((a, b) => ((GroupHeaderBand)b).Level.CompareTo(((GroupHeaderBand)a).Level));
            int pushed = 0;
            // Each visible group header prints once, before all the rows. DevExpress prints a
            // header for each group of rows, starting a new one whenever the group fields change
            // value.
            foreach (GroupHeaderBand group in groups)
            {
                if (!group.Visible) continue;
                FlowBand(group, x);
                if (group.RepeatEveryPage)
                {
                    repeatingBands.Add(group);
                    pushed++;
                }
            }

            var detail = source.Bands[BandKind.Detail];
            var rows = source.DataRows();
            if (detail != null && rows == null)
            {
                FlowBand(detail, x);
            }
            else if (detail != null)
            {
                foreach (var row in rows)
                {
                    source.CurrentRow = row;
                    FlowBand(detail, x);
                }
                source.CurrentRow = null;
            }

            foreach (var band in source.Bands.Items.ToArray())
            {
                var detailReport = band as DetailReportBand;
                if (detailReport != null && detailReport.Visible) RenderBody(detailReport, x, false);
            }

            repeatingBands.RemoveRange(repeatingBands.Count - pushed, pushed);
        }

        private enum ItemKind { Control, PageBreak, Subreport }

        private class Item
        {
            public ItemKind Kind;
            public XRControl Control;
            public float X, Y, Width, Height, NominalHeight;
        }

        /// <summary>The band's contents in order from the top: controls, table rows, page breaks, subreports.</summary>
        private List<Item> Items(Band band)
        {
            band.ApplyBindings(band.Report == null ? null : band.Report.CurrentRow);
            var items = new List<Item>();
            foreach (XRControl control in band.Controls)
            {
                if (!control.Visible) continue;
                var bounds = control.BoundsF;
                if (control is XRPageBreak)
                {
                    items.Add(new Item { Kind = ItemKind.PageBreak, Control = control, Y = bounds.Y });
                }
                else if (control is XRSubreport)
                {
                    items.Add(new Item { Kind = ItemKind.Subreport, Control = control, X = bounds.X, Y = bounds.Y, Width = bounds.Width, Height = bounds.Height, NominalHeight = bounds.Height });
                }
                else if (control is XRTable && ((XRTable)control).Rows.Count > 0)
                {
                    float y = bounds.Y;
                    foreach (XRTableRow row in ((XRTable)control).Rows)
                    {
                        if (!row.Visible) continue;
                        float height = row.MeasureHeight(graphics);
                        items.Add(new Item { Kind = ItemKind.Control, Control = row, X = bounds.X, Y = y, Width = bounds.Width, Height = height, NominalHeight = row.HeightF });
                        y += row.HeightF;
                    }
                }
                else
                {
                    items.Add(new Item { Kind = ItemKind.Control, Control = control, X = bounds.X, Y = bounds.Y, Width = bounds.Width, Height = control.MeasureHeight(graphics), NominalHeight = bounds.Height });
                }
            }
            items.Sort((a, b) => a.Y != b.Y ? a.Y.CompareTo(b.Y) : a.X.CompareTo(b.X));
            // controls that grew push down what starts below them
            var grown = new List<KeyValuePair<float, float>>();
            foreach (var item in items)
            {
                float nominalTop = item.Y;
                foreach (var g in grown)
                {
                    if (g.Key <= nominalTop) item.Y += g.Value;
                }
                if (item.Height > item.NominalHeight && item.Kind == ItemKind.Control)
                {
                    grown.Add(new KeyValuePair<float, float>(nominalTop + item.NominalHeight, item.Height - item.NominalHeight));
                }
            }
            return items;
        }

        /// <summary>Places a band's contents from the cursor down, going on to new pages where they do not fit.</summary>
        private void FlowBand(Band band, float x)
        {
            // The band's KeepTogether is never read here, so items move to the next page one at a
            // time. In DevExpress, KeepTogether on a band moves the whole band to the next page
            // when it fits there.
            if (!band.Visible) return;
            var items = Items(band);
            float logicalBase = 0;
            float physicalBase = cursor;
            float bottom = cursor;
            float logicalEnd = band.HeightF;
            foreach (var item in items)
            {
                float physical = physicalBase + (item.Y - logicalBase);
                switch (item.Kind)
                {
                    case ItemKind.PageBreak:
                        if (physical > pageTop)
                        {
                            NewPage();
                            logicalBase = item.Y;
                            physicalBase = cursor;
                            bottom = cursor;
                        }
                        break;
                    case ItemKind.Subreport:
                        var source = ((XRSubreport)item.Control).ReportSource;
                        if (physical >= pageBottom)
                        {
                            NewPage();
                            physical = cursor;
                        }
                        cursor = physical;
                        if (source != null) RenderBody(source, x + item.X, false);
                        logicalBase = item.Y + item.NominalHeight;
                        physicalBase = Math.Max(cursor, physical + item.NominalHeight);
                        bottom = physicalBase;
                        logicalEnd = Math.Max(logicalEnd, item.Y + item.NominalHeight);
                        break;
                    default:
                        if (physical + item.Height > pageBottom && physical > pageTop && item.Height <= pageBottom - pageTop)
                        {
                            NewPage();
                            logicalBase = item.Y;
                            physicalBase = cursor;
                            physical = cursor;
                        }
                        item.Control.Emit(page, new RectangleF(x + item.X, physical, item.Width, item.Height), graphics);
                        bottom = Math.Max(bottom, physical + item.Height);
                        logicalEnd = Math.Max(logicalEnd, item.Y + item.Height);
                        break;
                }
            }
            cursor = Math.Max(bottom, physicalBase + (logicalEnd - logicalBase));
        }

        #endregion
    }
}
