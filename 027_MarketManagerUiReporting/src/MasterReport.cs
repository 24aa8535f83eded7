/*
 * Holds the designer-built bands and controls of the master report and hands them to
 * ReportCustomizingInfos through the explicit ICustomizingInfoReport members. The settings are
 * applied again in every OnBeforePrint, so changes to CustomizingInfos show on the next print or
 * preview. The footer logo comes from the current theme through InternalApplyAppearanceChanges.
 */
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// The report that ReportManager prints and previews: report header (caption, logo), page
	/// header and page footer (text, page number, date, logo) set up from the user's
	/// ReportCustomizingInfos, and a detail band that takes the windows' sub-reports.
	/// </summary>
	internal class MasterReport : DevExpress.XtraReports.UI.XtraReport, ICustomizingInfoReport
	{
		#region --------------- Desinger Definitions --------------
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
		private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
		private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
		private DevExpress.XtraReports.UI.XRLine ReportHeaderLine;
		private DevExpress.XtraReports.UI.XRLabel ReportCaptionText;
		private DevExpress.XtraReports.UI.XRLine PageHeaderLine;
		private DevExpress.XtraReports.UI.XRLabel PageHeaderText;
		private DevExpress.XtraReports.UI.XRLine PageFooterLine;
		private DevExpress.XtraReports.UI.XRPageInfo PageInfo;
		private DevExpress.XtraReports.UI.XRLabel DateTimeInfo;
		private DevExpress.XtraReports.UI.XRLabel PageFooterText;
		private DevExpress.XtraReports.UI.XRPictureBox LogoPicture;
		#endregion --------------- Desinger Definitions --------------

		/// <summary>
		/// Starts as null and is set only through the interface, by the code that applies the
		/// settings.
		/// </summary>
		private DevExpress.XtraReports.UI.XRPictureBox reportHeaderPictureBox = null;

		/// <summary>
		/// Starts with default settings, so ApplyCustomizeSettings has something to apply before
		/// any settings are assigned.
		/// </summary>
		private ReportCustomizingInfos customizingInfos = new ReportCustomizingInfos();

		public MasterReport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The header, footer and logo settings; never null, since the print area calculations read
		/// them without a check.
		/// </summary>
		internal ReportCustomizingInfos CustomizingInfos
		{
			get { return customizingInfos; }
			// Example: assigning null stores a fresh default, so the getter never returns null.
			set { customizingInfos = value ?? new ReportCustomizingInfos(); }
		}

		/// <summary>
		/// How the windows' reports go in: as sub-report bands of this report, or as pages.
		/// </summary>
		internal SubReportInsertingType SubReportInsertingType { get; set; } = SubReportInsertingType.InsertPage;

		/// <summary>
		/// Whether the page setup of the preview shows millimetres.
		/// </summary>
		internal bool TogglePageSetupInMM { get; set; }

		internal void ApplyCustomizeSettings()
		{
			ReportCustomizingInfos.ApplyCustomSettings(this.customizingInfos, this);
		}

		internal void InternalApplyAppearanceChanges(ThemeManagerHelper themeManagerHelper)
		{
			// Must run again after a theme change, because the logo image is set only here.
			this.LogoPicture.Image = themeManagerHelper.GetTheme().GetImage(ImageId.Misc_ReportLogo);
		}

		protected override void OnBeforePrint(PrintEventArgs e)
		{
			base.OnBeforePrint(e);
			// Runs after the base handler, each time the report is about to print.
			this.ApplyCustomizeSettings();
		}

		/// <summary>
		/// These explicit members expose the private designer fields only through the interface.
		/// </summary>
		XRLabel ICustomizingInfoReport.ReportCaptionText { get { return ReportCaptionText; } }
		XRLine ICustomizingInfoReport.ReportHeaderLine { get { return ReportHeaderLine; } }
		XRLabel ICustomizingInfoReport.PageHeaderText { get { return PageHeaderText; } }
		XRLine ICustomizingInfoReport.PageHeaderLine { get { return PageHeaderLine; } }
		XRLabel ICustomizingInfoReport.PageFooterText { get { return PageFooterText; } }
		XRLine ICustomizingInfoReport.PageFooterLine { get { return PageFooterLine; } }
		XRPictureBox ICustomizingInfoReport.reportHeaderPictureBox
		{
			get { return reportHeaderPictureBox; }
			set { reportHeaderPictureBox = value; }
		}
		BandCollection ICustomizingInfoReport.Bands { get { return this.Bands; } }
		XRPageInfo ICustomizingInfoReport.PageInfo { get { return PageInfo; } }
		XRLabel ICustomizingInfoReport.DateTimeInfo { get { return DateTimeInfo; } }
		XRPictureBox ICustomizingInfoReport.LogoPicture { get { return LogoPicture; } }

		/// <summary>
		/// Designer layout: Detail has a height of 0 and holds nothing, the header and footer bands
		/// carry lines and labels, and the page is A4.
		/// </summary>
		private void InitializeComponent()
		{
			this.Detail = new DevExpress.XtraReports.UI.DetailBand();
			this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
			this.PageHeaderLine = new DevExpress.XtraReports.UI.XRLine();
			this.PageHeaderText = new DevExpress.XtraReports.UI.XRLabel();
			this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
			this.PageFooterLine = new DevExpress.XtraReports.UI.XRLine();
			this.PageInfo = new DevExpress.XtraReports.UI.XRPageInfo();
			this.DateTimeInfo = new DevExpress.XtraReports.UI.XRLabel();
			this.PageFooterText = new DevExpress.XtraReports.UI.XRLabel();
			this.LogoPicture = new DevExpress.XtraReports.UI.XRPictureBox();
			this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
			this.ReportHeaderLine = new DevExpress.XtraReports.UI.XRLine();
			this.ReportCaptionText = new DevExpress.XtraReports.UI.XRLabel();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.Detail.Height = 0;
			this.Detail.Name = "Detail";
			this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { this.PageHeaderLine, this.PageHeaderText });
			this.PageHeader.Height = 25;
			this.PageHeader.Name = "PageHeader";
			this.PageHeaderLine.Location = new System.Drawing.Point(1, 17);
			this.PageHeaderLine.Name = "PageHeaderLine";
			this.PageHeaderLine.Size = new System.Drawing.Size(617, 8);
			this.PageHeaderText.CanGrow = false;
			this.PageHeaderText.Location = new System.Drawing.Point(1, 0);
			this.PageHeaderText.Multiline = true;
			this.PageHeaderText.Name = "PageHeaderText";
			this.PageHeaderText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageHeaderText.Size = new System.Drawing.Size(617, 17);
			this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { this.PageFooterLine, this.PageInfo, this.DateTimeInfo, this.PageFooterText, this.LogoPicture });
			this.PageFooter.Height = 46;
			this.PageFooter.Name = "PageFooter";
			this.PageFooterLine.Location = new System.Drawing.Point(1, 0);
			this.PageFooterLine.Name = "PageFooterLine";
			this.PageFooterLine.Size = new System.Drawing.Size(617, 4);
			this.PageInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.PageInfo.Location = new System.Drawing.Point(258, 26);
			this.PageInfo.Name = "PageInfo";
			this.PageInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageInfo.Size = new System.Drawing.Size(100, 17);
			this.PageInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
			this.DateTimeInfo.CanGrow = false;
			this.DateTimeInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.DateTimeInfo.Location = new System.Drawing.Point(350, 26);
			this.DateTimeInfo.Name = "DateTimeInfo";
			this.DateTimeInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.DateTimeInfo.Size = new System.Drawing.Size(269, 20);
			this.DateTimeInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
			this.PageFooterText.CanGrow = false;
			this.PageFooterText.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.PageFooterText.Location = new System.Drawing.Point(1, 4);
			this.PageFooterText.Multiline = true;
			this.PageFooterText.Name = "PageFooterText";
			this.PageFooterText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageFooterText.Size = new System.Drawing.Size(617, 19);
			this.LogoPicture.Location = new System.Drawing.Point(1, 26);
			this.LogoPicture.Name = "LogoPicture";
			this.LogoPicture.Size = new System.Drawing.Size(200, 20);
			this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { this.ReportHeaderLine, this.ReportCaptionText });
			this.ReportHeader.Height = 27;
			this.ReportHeader.Name = "ReportHeader";
			this.ReportHeaderLine.Location = new System.Drawing.Point(1, 19);
			this.ReportHeaderLine.Name = "ReportHeaderLine";
			this.ReportHeaderLine.Size = new System.Drawing.Size(617, 4);
			this.ReportCaptionText.CanGrow = false;
			this.ReportCaptionText.Location = new System.Drawing.Point(1, 1);
			this.ReportCaptionText.Multiline = true;
			this.ReportCaptionText.Name = "ReportCaptionText";
			this.ReportCaptionText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.ReportCaptionText.Size = new System.Drawing.Size(617, 18);
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { this.Detail, this.PageHeader, this.PageFooter, this.ReportHeader });
			this.PaperKind = System.Drawing.Printing.PaperKind.A4;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
	}
}
