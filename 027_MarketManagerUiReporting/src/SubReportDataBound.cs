/*
 * Defines a DevExpress report template with a header, a detail band and a page footer. The footer
 * holds a theme logo, a rule line, a page number, a timestamp and a text label. The constructor
 * builds the bands through InitializeComponent and stamps the current time string from
 * ReportHelper. rearrangePageFooter then lays the footer out for a given width: it stretches the
 * line and text, centers the page number and right-aligns the timestamp. It then stacks these
 * items vertically and sets the footer band height from the result.
 */
using MarketManager.Ui.Look;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraReports.UI;

namespace MarketManager.Ui.Reporting
{
    public class SubReportDataBound : XtraReport
    {
        private ReportHeaderBand ReportHeader;
        private XRLabel PageFooterText;
        private XRPageInfo PageInfo;
        private XRLabel DateTimeInfo;
        private XRLine PageFooterLine;
        private XRPictureBox LogoPicture;
        private TopMarginBand topMarginBand1;
        private BottomMarginBand bottomMarginBand1;
        private DetailBand Detail;
        private PageHeaderBand PageHeader;
        private PageFooterBand PageFooter;

        /// <summary>
        /// Hidden from designer serialization, so the value is not written into generated layout
        /// code. It defaults to InsertXRSubReport.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal SubReportInsertingType SubReportInsertingType
        {
            get { return subReportInsertingType; }
            set { subReportInsertingType = value; }
        }
        private SubReportInsertingType subReportInsertingType = SubReportInsertingType.InsertXRSubReport;
        private System.ComponentModel.IContainer components = null;

        public SubReportDataBound()
        {
            InitializeComponent();
            // Overwrites any designer text with the time stamp at construction;
            // rearrangePageFooter refreshes it again.
            DateTimeInfo.Text = ReportHelper.GetTimeStampString();
        }

        private void InternalApplyAppearanceChanges(ThemeManagerHelper themeManagerHelper)
        {
            // Replaces the footer logo image with the current theme's report logo.
            LogoPicture.Image = themeManagerHelper.GetTheme().GetImage(ImageId.Misc_ReportLogo);
        }

        /// <summary>
        /// availableWidth is in report units. With 617, the designer's footer width, the line and
        /// text span 617, the page number lands at 617/2 - 100/2 = 258, and the timestamp lands at
        /// 617 - 269 = 348.
        /// </summary>
        public void rearrangePageFooter(int availableWidth)
        {
            int pageFooterFooterMargin = 0;

            PageFooterText.Width = availableWidth - pageFooterFooterMargin;
            PageFooterLine.Visible = true;
            PageFooterLine.LineWidth = 1;
            PageFooterLine.Width = availableWidth - pageFooterFooterMargin;

            PageInfo.Visible = true;
            PageInfo.Location = new Point(availableWidth / 2 - PageInfo.Width / 2, PageInfo.Location.Y);

            // DateTime stamp may be controlled. The default is to be shown.
            DateTimeInfo.Text = ReportHelper.GetTimeStampString();
            DateTimeInfo.Visible = true;
            DateTimeInfo.Location = new Point(availableWidth - DateTimeInfo.Width - pageFooterFooterMargin, DateTimeInfo.Location.Y);

            int pfh = 0;

            // make adjustments based on what is shown

            //Firstly we determine the height of the Page footer                 
            if (PageFooterLine.Visible)
            {
                // The line was just made visible above, so this branch always runs and the line
                // contributes 4 to the footer height.
                PageFooterLine.Height = 4;
                pfh = pfh + PageFooterLine.Height;
            }
            else
            {
                PageFooterLine.Height = 0;
            }

            // The text label is collapsed to zero height, so it adds nothing to the footer height.
            PageFooterText.Height = 0;

            // Then we adjust the height of the remaining objects 
            if (LogoPicture.Visible || PageInfo.Visible || DateTimeInfo.Visible)
            {
                // A 6-unit gap goes below the line, and all three items share this top, e.g. 4 + 6
                // = 10.
                pfh = pfh + 6;

                DateTimeInfo.Top = pfh;
                LogoPicture.Top = pfh;
                PageInfo.Top = pfh;

                if (LogoPicture.Visible)
                {
                    // Only the first visible item's height counts, with the logo first: with the
                    // 20-high logo, pfh = 10 + 20 = 30 and the band becomes 31.
                    pfh = pfh + LogoPicture.Height;
                }

                else if (PageInfo.Visible)
                {
                    pfh = pfh + PageInfo.Height;
                }
                else if (DateTimeInfo.Visible)
                {
                    pfh = pfh + DateTimeInfo.Height;
                }
            }

            // Finally we assign the calculation' results to the page footer.

            Bands[BandKind.PageFooter].Height = pfh + 1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when called with disposing true rather than from a
            // finalizer; the base call runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        ///  required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.LogoPicture = new DevExpress.XtraReports.UI.XRPictureBox();
            this.PageFooterLine = new DevExpress.XtraReports.UI.XRLine();
            this.DateTimeInfo = new DevExpress.XtraReports.UI.XRLabel();
            this.PageInfo = new DevExpress.XtraReports.UI.XRPageInfo();
            this.PageFooterText = new DevExpress.XtraReports.UI.XRLabel();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.topMarginBand1 = new DevExpress.XtraReports.UI.TopMarginBand();
            this.bottomMarginBand1 = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 100F;
            this.Detail.HeightF = 100F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Dpi = 100F;
            this.PageHeader.HeightF = 25F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.LogoPicture,
            this.PageFooterLine,
            this.DateTimeInfo,
            this.PageInfo,
            this.PageFooterText});
            this.PageFooter.Dpi = 100F;
            this.PageFooter.HeightF = 46F;
            this.PageFooter.Name = "PageFooter";
            this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // LogoPicture
            // 
            this.LogoPicture.Dpi = 100F;
            this.LogoPicture.LocationFloat = new DevExpress.Utils.PointFloat(1F, 26F);
            this.LogoPicture.Name = "LogoPicture";
            this.LogoPicture.SizeF = new System.Drawing.SizeF(200F, 20F);
            // 
            // PageFooterLine
            // 
            this.PageFooterLine.Dpi = 100F;
            this.PageFooterLine.LocationFloat = new DevExpress.Utils.PointFloat(1F, 0F);
            this.PageFooterLine.Name = "PageFooterLine";
            this.PageFooterLine.SizeF = new System.Drawing.SizeF(617F, 4F);
            // 
            // DateTimeInfo
            // 
            this.DateTimeInfo.CanGrow = false;
            this.DateTimeInfo.Dpi = 100F;
            this.DateTimeInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.DateTimeInfo.LocationFloat = new DevExpress.Utils.PointFloat(350F, 26F);
            this.DateTimeInfo.Name = "DateTimeInfo";
            this.DateTimeInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.DateTimeInfo.SizeF = new System.Drawing.SizeF(269F, 20F);
            this.DateTimeInfo.StylePriority.UseFont = false;
            this.DateTimeInfo.StylePriority.UseTextAlignment = false;
            this.DateTimeInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // PageInfo
            // 
            this.PageInfo.Dpi = 100F;
            this.PageInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.PageInfo.LocationFloat = new DevExpress.Utils.PointFloat(258F, 26F);
            this.PageInfo.Name = "PageInfo";
            this.PageInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.PageInfo.SizeF = new System.Drawing.SizeF(100F, 17F);
            this.PageInfo.StylePriority.UseFont = false;
            this.PageInfo.StylePriority.UseTextAlignment = false;
            this.PageInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // PageFooterText
            // 
            this.PageFooterText.CanGrow = false;
            this.PageFooterText.Dpi = 100F;
            this.PageFooterText.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.PageFooterText.LocationFloat = new DevExpress.Utils.PointFloat(1F, 4F);
            this.PageFooterText.Multiline = true;
            this.PageFooterText.Name = "PageFooterText";
            this.PageFooterText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.PageFooterText.SizeF = new System.Drawing.SizeF(617F, 19F);
            this.PageFooterText.StylePriority.UseFont = false;
            // 
            // ReportHeader
            // 
            this.ReportHeader.Dpi = 100F;
            this.ReportHeader.HeightF = 24F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // topMarginBand1
            // 
            this.topMarginBand1.Dpi = 100F;
            this.topMarginBand1.HeightF = 100F;
            this.topMarginBand1.Name = "topMarginBand1";
            // 
            // bottomMarginBand1
            // 
            this.bottomMarginBand1.Dpi = 100F;
            this.bottomMarginBand1.HeightF = 100F;
            this.bottomMarginBand1.Name = "bottomMarginBand1";
            // 
            // SubReportDataBound
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.PageHeader,
            this.PageFooter,
            this.ReportHeader,
            this.topMarginBand1,
            this.bottomMarginBand1});
            this.PageHeight = 1169;
            this.PageWidth = 827;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.Version = "16.2";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}
