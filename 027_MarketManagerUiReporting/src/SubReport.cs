/*
 * Lays out a list of report objects as a DevExpress sub-report, with a detail band and two group
 * headers for the generated content and a page header, report header and page footer whose styling
 * is taken from a master report. InitSubReport must supply a non-empty object list first, or
 * StartProcess does nothing. StartProcess works in two passes. The first places each object
 * through the inserting-info state of its target section and adds it to that band. The second
 * rescales the objects when FitX is set and pushes later objects down by the height that scaling
 * added. CalculatePrintArea and OnBeforePrint both pull customizing settings from the master
 * report, and the ICustomizingInfoReport members expose the designer controls for that styling.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using System.ComponentModel;
using System.Drawing.Printing;
using MarketManager.Ui;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Implements ICustomizingInfoReport explicitly, so the header, footer and caption controls are
	/// reachable only through that interface.
	/// </summary>
	public class SubReport : DevExpress.XtraReports.UI.XtraReport, ICustomizingInfoReport
	{
		#region --------------- Desinger Definitions --------------
		/// <summary>
		/// Kept at zero height. The shown code puts no content here; generated content goes into
		/// the bands of DetailReport.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailBand DetailObsolete;
		private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
		private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
		private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
		private DevExpress.XtraReports.UI.XRLine ReportHeaderLine;
		private DevExpress.XtraReports.UI.XRLabel ReportCaptionText;
		private DevExpress.XtraReports.UI.XRLine PageHeaderLine;
		private DevExpress.XtraReports.UI.XRLabel PageHeaderText;
		/// <summary>
		/// Hosts Detail1, RepeatingHeader and NoRepeatingHeader, which are the three bands
		/// StartProcess fills.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
		internal DevExpress.XtraReports.UI.DetailBand Detail1;
		/// <summary>
		/// RepeatEveryPage is set in InitializeComponent, so controls here, including repeated
		/// table headers, print on every page.
		/// </summary>
		internal DevExpress.XtraReports.UI.GroupHeaderBand RepeatingHeader;
		/// <summary>
		/// Level 1 in InitializeComponent and not repeated, so its contents print once.
		/// </summary>
		internal DevExpress.XtraReports.UI.GroupHeaderBand NoRepeatingHeader;
		private DevExpress.XtraReports.UI.XRLine PageFooterLine;
		private DevExpress.XtraReports.UI.XRPageInfo PageInfo;
		private DevExpress.XtraReports.UI.XRLabel DateTimeInfo;
		private DevExpress.XtraReports.UI.XRLabel PageFooterText;
		private DevExpress.XtraReports.UI.XRPictureBox LogoPicture;
		#endregion --------------- Desinger Definitions --------------
		#region ---------- Private Declarations ----------
		/// <summary>
		/// Set by InitSubReport. StartProcess casts each element to ReportObject, so an element of
		/// any other IReportObject type makes its loops throw InvalidCastException.
		/// </summary>
		internal IReportObject[] reportObjectList = null;

		/// <summary>
		/// One inserting info per target section, each tracking its own insertion point, last
		/// element size, last page-break Y and local X, so placements in one band do not move those
		/// in another.
		/// </summary>
		private ReportObjectInsertingInfo detailInsertingInfo = new ReportObjectInsertingInfo();
		private ReportObjectInsertingInfo repeatingHeaderInsertingInfo = new ReportObjectInsertingInfo();
		private ReportObjectInsertingInfo noRepeatingHeaderInsertingInfo = new ReportObjectInsertingInfo();

		/// <summary>
		/// Mirrors the last BandsVisible call. ApplyCustomizeSettings copies the master's
		/// customizing infos only while this is true.
		/// </summary>
		internal bool bandsVisible = false;

		private bool fitX = false;

		private DevExpress.XtraReports.UI.XRPictureBox reportHeaderPictureBox = null;

		private bool masterReportPriority = false;

		private System.ComponentModel.IContainer components = null;
		#endregion ---------- Private Declarations ----------

		#region ---------- Private Properties ----------
		/// <summary>
		/// Hidden from designer serialization. True for a null or zero-length list, the same test
		/// StartProcess uses to return early.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal bool IsEmpty
		{
			get { return reportObjectList == null || reportObjectList.Length == 0; }
		}
		#endregion ---------- Private Properties ----------

		#region ---------- Internal Properties ----------
		internal bool FitX
		{
			get { return fitX; }
			set { fitX = value; }
		}

		public bool MasterReportPriority
		{
			get { return masterReportPriority; }
			set { masterReportPriority = value; }
		}
		#endregion ---------- Internal Properties ----------

		public SubReport()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Turns off KeepTogether so the detail can split across pages. It then applies the
		/// master's settings and stores the effective detail width and height in
		/// ReportManager.AvailablePrintArea, overwriting the initial 1 by 1.
		/// </summary>
		internal void CalculatePrintArea(IReportControl control, XtraReport masterReport)
		{
			Detail1.KeepTogether = false;
			// Must be assigned before ApplyCustomizeSettings, which returns at once while
			// MasterReport is null.
			this.MasterReport = masterReport;

			int height = 1;
			int width = 1;

			this.ApplyCustomizeSettings();
			height = ReportHelper.GetEffectiveReportDetailHeight(this);
			width = ReportHelper.GetEffectiveReportDetailWidth(this);
			ReportManager.AvailablePrintArea = new Size(width, height);
		}

		/// <summary>
		/// The timestamp is taken here, when the list is supplied, not when the report prints.
		/// </summary>
		internal void InitSubReport(IReportObject[] reportObjectList)
		{
			this.reportObjectList = reportObjectList;

			DateTimeInfo.Text = ReportHelper.GetTimeStampString();
		}

		/// <summary>
		/// Reapplies the master's settings on every print, after the base handling, so changes made
		/// to the master after CalculatePrintArea are still picked up.
		/// </summary>
		protected override void OnBeforePrint(System.Drawing.Printing.PrintEventArgs e)
		{
			base.OnBeforePrint(e);
			this.ApplyCustomizeSettings();
		}

		private void InternalApplyAppearanceChanges(ThemeManagerHelper themeManagerHelper)
		{
			this.LogoPicture.Image = themeManagerHelper.GetTheme().GetImage(ImageId.Misc_ReportLogo);
		}

		public void StartProcess()
		{
			// Nothing is placed, scaled or added to any band when no list was supplied.
			if (reportObjectList == null || reportObjectList.Length == 0)
				return;

			int intReportHeaderY = 0;
			int h;

			int insertedObjectCount = 0;

			foreach (ReportObject reportObject in reportObjectList)
			{
				ReportObjectInsertingInfo currentSection;
				switch (reportObject.TargetReportSection)
				{
					case ReportSection.Normal:
						currentSection = detailInsertingInfo;
						break;
					case ReportSection.NoRepeatingHeader:
						currentSection = noRepeatingHeaderInsertingInfo;
						break;
					case ReportSection.RepeatingHeader:
						currentSection = repeatingHeaderInsertingInfo;
						break;
					default:
						currentSection = detailInsertingInfo;
						break;
				}

				// The section was already chosen, but objects without a control are skipped
				// entirely and do not raise insertedObjectCount.
				if (reportObject.ReportingObject == null)
					continue;

				// A break is added only after at least one object was inserted, so a PageBreak on
				// the first object adds nothing. The break goes at the bottom of the section's
				// last element, for example Y 120 plus height 40 gives Y 160. It always goes into
				// Detail1, whatever the section.
				if (reportObject.PageBreak && (insertedObjectCount > 0))
				{
					Point ptPageBreak = new Point(0, currentSection.ReportElementPoint.Y + currentSection.LastElementSize.Height);

					XRPageBreak xrPageBreak = new XRPageBreak();
					xrPageBreak.Location = ptPageBreak;
					Detail1.Controls.Add(xrPageBreak);

					currentSection.LastPageBreakY = xrPageBreak.Location.Y;

					// Resets the section so the next object starts at the left edge, directly
					// below the break, with no previous element size.
					currentSection.ReportElementPoint = ptPageBreak;
					currentSection.LastElementSize = new Size(0, 0);
					currentSection.LocalPageX = 0;
				}

				h = 0;
				// The section's inserting info works out where this object goes from its running
				// state and the count of objects inserted so far.
				Point ptReportItem = currentSection.ProcessReportObject(this, reportObject, insertedObjectCount);

				//Table Header Ekleme İçin
				int DetailReportIndex;

				if (reportObject is ReportTable)
				{
					ReportTable xrTbl = reportObject as ReportTable;
					// A table that repeats its header gets that header table added to
					// RepeatingHeader, so the header reprints on every page.
					if (xrTbl.RepeatTableHeader && xrTbl.HeaderTable != null)
					{
						this.RepeatingHeader.Controls.Add(xrTbl.HeaderTable);
					}
				}

				switch (reportObject.TargetReportSection)
				{
					case ReportSection.Normal:
						// A Normal object whose control has zero width and zero height is not
						// added to Detail1, yet it still gets its location and counts as inserted.
						// Tag links each added control back to its ReportObject.
						if (reportObject.ReportingObject.Width != 0 || reportObject.ReportingObject.Height != 0)
						{
							DetailReportIndex = Detail1.Controls.Add(reportObject.ReportingObject);
							Detail1.Controls[DetailReportIndex].Tag = reportObject;
						}
						break;
					case ReportSection.NoRepeatingHeader:
						DetailReportIndex = NoRepeatingHeader.Controls.Add(reportObject.ReportingObject);
						NoRepeatingHeader.Controls[DetailReportIndex].Tag = reportObject;
						break;
					case ReportSection.RepeatingHeader:
						DetailReportIndex = RepeatingHeader.Controls.Add(reportObject.ReportingObject);
						RepeatingHeader.Controls[DetailReportIndex].Tag = reportObject;
						break;
				}


				reportObject.ReportingObject.Location = ptReportItem;
				insertedObjectCount++;
			}

			// Stays 1 unless FitX is set, so without fitting the second pass only applies the
			// vertical offsets.
			float sizingSituation = 1.0f;
			if (fitX)
			{
				sizingSituation = ReportHelper.GetScalingFactor(this);
			}

			// intLastYOffset is the total height gained by earlier scaled objects and is added to
			// the Y of later ones. intLastXOffset, despite its name, holds the Y offset to use for
			// a following ToRight object.
			int intLastXOffset = 0;
			int intLastYOffset = 0;
			int currentItemIndex = 0;

			foreach (ReportObject reportObject in reportObjectList)
			{
				h = 0;

				// Skipped objects still advance currentItemIndex, so the look-ahead at index + 1
				// stays aligned with reportObjectList.
				if (reportObject.ReportingObject == null || (reportObject.ReportingObject.Width == 0 && reportObject.ReportingObject.Height == 0))
				{
					currentItemIndex++;
					continue;
				}

				//Fit toPage with Width Method
				if (reportObject is ReportTable && reportObject.InsertBehavior == ReportControlInsertType.ToRightFitToPage)
				{
					// Only X is scaled and Y is shifted. The size and the running offset are left
					// alone.
					reportObject.ReportingObject.Location = new Point((int)(reportObject.ReportingObject.Location.X * sizingSituation), reportObject.ReportingObject.Location.Y + intLastYOffset);
				}
					//Fit toPage with Height Method
				else if (reportObject is ReportTable && reportObject.InsertBehavior == ReportControlInsertType.ToBottomFitToPage)
				{
					intReportHeaderY = reportObject.ReportingObject.Location.Y;
					h = reportObject.ReportingObject.Height;
					// X is forced to 0. Both dimensions are scaled, and the offset grows by the
					// height gained; for example, 100 at factor 1.2 becomes 120 and adds 20.
					reportObject.ReportingObject.Location = new Point(0, reportObject.ReportingObject.Location.Y + intLastYOffset);
					reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * sizingSituation);
					reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * sizingSituation);
					intLastYOffset = intLastYOffset + (reportObject.ReportingObject.Height - h);
					if ((reportObject as ReportTable).RepeatTableHeader && (reportObject as ReportTable).HeaderTable != null)
					{
						(reportObject as ReportTable).HeaderTable.Width = reportObject.ReportingObject.Width;
					}
				}
					//Image ToBottomFitToPage Method
				else if (reportObject is ReportImage && reportObject.InsertBehavior == ReportControlInsertType.ToBottomFitToPage)
				{
					intReportHeaderY = reportObject.ReportingObject.Location.Y;
					h = reportObject.ReportingObject.Height;
					reportObject.ReportingObject.Location = new Point((int)(reportObject.ReportingObject.Location.X * sizingSituation), reportObject.ReportingObject.Location.Y + intLastYOffset);
					reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * sizingSituation);
					reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * sizingSituation);
					// The offset grows by the height the image gained.
					intLastYOffset = intLastYOffset + (reportObject.ReportingObject.Height - h);
				}
				else if (reportObject is ReportImage && reportObject.InsertBehavior == ReportControlInsertType.ToRightFitToPage)
				{ /* Neglect */ }
				else
				{
					// Explicitly placed objects are scaled and shifted, but their growth is not
					// added to the offset, so objects after them are not pushed down.
					if (reportObject.InsertBehavior == ReportControlInsertType.ExplicitLocation)
					{
						reportObject.ReportingObject.Location = new Point((int)(reportObject.ReportingObject.Location.X * sizingSituation), reportObject.ReportingObject.Location.Y + intLastYOffset);
						reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * sizingSituation);
						reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * sizingSituation);
					}
					else
					{
						intReportHeaderY = reportObject.ReportingObject.Location.Y;
						h = reportObject.ReportingObject.Height;
						reportObject.ReportingObject.Width = (int)(reportObject.ReportingObject.Width * sizingSituation);
						reportObject.ReportingObject.Height = (int)(reportObject.ReportingObject.Height * sizingSituation);

						if (reportObject.InsertBehavior == ReportControlInsertType.ToRight)
						{
							// Shifted by the offset captured before its left neighbour grew, so it
							// stays level with that neighbour.
							reportObject.ReportingObject.Location = new Point((int) (reportObject.ReportingObject.Location.X * sizingSituation), reportObject.ReportingObject.Location.Y + intLastXOffset);
						}
						else
						{
							reportObject.ReportingObject.Location = new Point((int)(reportObject.ReportingObject.Location.X * sizingSituation), reportObject.ReportingObject.Location.Y + intLastYOffset);

							// Looks ahead to decide whether the next object sits to the right. For
							// example, with offset 0 and this object growing from 50 to 60, a
							// following ToRight object is shifted by 0 while later objects are
							// shifted by 10.
							if ((currentItemIndex + 1 < reportObjectList.Length) && (((ReportObject)reportObjectList[currentItemIndex + 1]).InsertBehavior == ReportControlInsertType.ToRight))
							{
								intLastXOffset = intLastYOffset;
							}
							else
							{
								intLastXOffset = 0;
							}

							intLastYOffset = intLastYOffset + (reportObject.ReportingObject.Height - h);
						}

						// Keeps a repeated header table as wide as its scaled table.
						if (reportObject is ReportTable)
						{
							if ((reportObject as ReportTable).RepeatTableHeader && (reportObject as ReportTable).HeaderTable != null)
							{
								(reportObject as ReportTable).HeaderTable.Width = reportObject.ReportingObject.Width;
							}
						}
					}
				}

				currentItemIndex++;
			}
		}

        /// <summary>
        /// Like the other explicit members below, this hands a designer control to code working on
        /// an ICustomizingInfoReport.
        /// </summary>
        DevExpress.XtraReports.UI.XRLabel ICustomizingInfoReport.ReportCaptionText
        {
			get
			{
				return ReportCaptionText;
			}
        }

        DevExpress.XtraReports.UI.XRLine ICustomizingInfoReport.ReportHeaderLine
        {
			get
			{
				return ReportHeaderLine;
			}
        }

        DevExpress.XtraReports.UI.BandCollection ICustomizingInfoReport.Bands
        {
			get
			{
				return this.Bands;
			}
        }

        DevExpress.XtraReports.UI.XRLabel ICustomizingInfoReport.PageHeaderText
        {
			get
			{
				return PageHeaderText;
			}
        }

        DevExpress.XtraReports.UI.XRLine ICustomizingInfoReport.PageHeaderLine
        {
			get
			{
				return PageHeaderLine;
			}
        }

        DevExpress.XtraReports.UI.XRLabel ICustomizingInfoReport.PageFooterText
        {
			get
			{
				return PageFooterText;
			}
        }

        DevExpress.XtraReports.UI.XRLine ICustomizingInfoReport.PageFooterLine
        {
			get
			{
				return PageFooterLine;
			}
        }

        /// <summary>
        /// The only settable member. Its backing field starts as null and is used only through this
        /// property.
        /// </summary>
        DevExpress.XtraReports.UI.XRPictureBox ICustomizingInfoReport.reportHeaderPictureBox
        {
			get
			{
				return reportHeaderPictureBox;
			}
			set
			{
				reportHeaderPictureBox = value;
			}
        }

        DevExpress.XtraReports.UI.XRPageInfo ICustomizingInfoReport.PageInfo
        {
			get
			{
				return PageInfo;
			}
        }

        DevExpress.XtraReports.UI.XRLabel ICustomizingInfoReport.DateTimeInfo
        {
			get
			{
				return DateTimeInfo;
			}
        }

        DevExpress.XtraReports.UI.XRPictureBox ICustomizingInfoReport.LogoPicture
        {
			get
			{
				return LogoPicture;
			}
        }

		/// <summary>
		/// Returns without doing anything when there is no master or when the master is not a
		/// MasterReport. Otherwise it lets the master apply its own settings first, so they are
		/// current before they are copied here.
		/// </summary>
		internal void ApplyCustomizeSettings()
		{
			if (MasterReport == null)
			{
				return;
			}

			// Only master reports have the ApplyCustomizeSettings() method.
			if (MasterReport is MasterReport)
			{
				(MasterReport as MasterReport).ApplyCustomizeSettings();
			}
			else
			{
				return;
			}

			// Sub Reports share the master report's customizing settings
			if (bandsVisible)
			{
				MasterReport masterReport = MasterReport as MasterReport;
				ReportCustomizingInfos.ApplyCustomSettings(masterReport.CustomizingInfos, this);
			}
		}

        /// <summary>
        /// Shows or hides the page header, report header and page footer together. It records the
        /// choice so that ApplyCustomizeSettings copies the master's styling only onto bands that
        /// are visible.
        /// </summary>
        public void BandsVisible(bool bandsVisible)
        {
			Bands[BandKind.PageHeader].Visible = bandsVisible;
			Bands[BandKind.ReportHeader].Visible = bandsVisible;
			Bands[BandKind.PageFooter].Visible = bandsVisible;

			this.bandsVisible = bandsVisible;
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the bands on an A4 page of 827 by 1169 report units, with the header and footer
		/// controls 617 wide. Detail1 and both group headers start at height 0 and receive their
		/// content from StartProcess.
		/// </summary>
		private void InitializeComponent()
		{
			this.DetailObsolete = new DevExpress.XtraReports.UI.DetailBand();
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
			this.DetailReport = new DevExpress.XtraReports.UI.DetailReportBand();
			this.Detail1 = new DevExpress.XtraReports.UI.DetailBand();
			this.RepeatingHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
			this.NoRepeatingHeader = new DevExpress.XtraReports.UI.GroupHeaderBand();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// DetailObsolete
			// 
			this.DetailObsolete.Height = 0;
			this.DetailObsolete.Name = "DetailObsolete";
			this.DetailObsolete.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.DetailObsolete.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// PageHeader
			// 
			this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
				this.PageHeaderLine,
				this.PageHeaderText});
			this.PageHeader.Height = 25;
			this.PageHeader.Name = "PageHeader";
			this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.PageHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// PageHeaderLine
			// 
			this.PageHeaderLine.Location = new System.Drawing.Point(1, 17);
			this.PageHeaderLine.Name = "PageHeaderLine";
			this.PageHeaderLine.Size = new System.Drawing.Size(617, 8);
			// 
			// PageHeaderText
			// 
			this.PageHeaderText.CanGrow = false;
			this.PageHeaderText.Location = new System.Drawing.Point(1, 0);
			this.PageHeaderText.Multiline = true;
			this.PageHeaderText.Name = "PageHeaderText";
			this.PageHeaderText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageHeaderText.Size = new System.Drawing.Size(617, 17);
			// 
			// PageFooter
			// 
			this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
				this.PageFooterLine,
				this.PageInfo,
				this.DateTimeInfo,
				this.PageFooterText,
				this.LogoPicture});
			this.PageFooter.Height = 46;
			this.PageFooter.Name = "PageFooter";
			this.PageFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
			this.PageFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// PageFooterLine
			// 
			this.PageFooterLine.Location = new System.Drawing.Point(1, 0);
			this.PageFooterLine.Name = "PageFooterLine";
			this.PageFooterLine.Size = new System.Drawing.Size(617, 4);
			// 
			// PageInfo
			// 
			this.PageInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.PageInfo.Location = new System.Drawing.Point(258, 26);
			this.PageInfo.Name = "PageInfo";
			this.PageInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageInfo.Size = new System.Drawing.Size(100, 17);
			this.PageInfo.StylePriority.UseFont = false;
			this.PageInfo.StylePriority.UseTextAlignment = false;
			this.PageInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
			// 
			// DateTimeInfo
			// 
			this.DateTimeInfo.CanGrow = false;
			this.DateTimeInfo.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.DateTimeInfo.Location = new System.Drawing.Point(350, 26);
			this.DateTimeInfo.Name = "DateTimeInfo";
			this.DateTimeInfo.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.DateTimeInfo.Size = new System.Drawing.Size(269, 20);
			this.DateTimeInfo.StylePriority.UseFont = false;
			this.DateTimeInfo.StylePriority.UseTextAlignment = false;
			this.DateTimeInfo.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
			// 
			// PageFooterText
			// 
			this.PageFooterText.CanGrow = false;
			this.PageFooterText.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.PageFooterText.Location = new System.Drawing.Point(1, 4);
			this.PageFooterText.Multiline = true;
			this.PageFooterText.Name = "PageFooterText";
			this.PageFooterText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.PageFooterText.Size = new System.Drawing.Size(617, 19);
			this.PageFooterText.StylePriority.UseFont = false;
			this.PageFooterText.StylePriority.UsePadding = false;
			// 
			// LogoPicture
			// 
			this.LogoPicture.Location = new System.Drawing.Point(1, 26);
			this.LogoPicture.Name = "LogoPicture";
			this.LogoPicture.Size = new System.Drawing.Size(200, 20);
			// 
			// ReportHeader
			// 
			this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
				this.ReportHeaderLine,
				this.ReportCaptionText});
			this.ReportHeader.Height = 27;
			this.ReportHeader.Name = "ReportHeader";
			// 
			// ReportHeaderLine
			// 
			this.ReportHeaderLine.Location = new System.Drawing.Point(1, 19);
			this.ReportHeaderLine.Name = "ReportHeaderLine";
			this.ReportHeaderLine.Size = new System.Drawing.Size(617, 4);
			// 
			// ReportCaptionText
			// 
			this.ReportCaptionText.CanGrow = false;
			this.ReportCaptionText.Location = new System.Drawing.Point(1, 1);
			this.ReportCaptionText.Multiline = true;
			this.ReportCaptionText.Name = "ReportCaptionText";
			this.ReportCaptionText.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
			this.ReportCaptionText.Size = new System.Drawing.Size(617, 18);
			// 
			// DetailReport
			// 
			this.DetailReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
				this.Detail1,
				this.RepeatingHeader,
				this.NoRepeatingHeader});
			this.DetailReport.Name = "DetailReport";
			// 
			// Detail1
			// 
			this.Detail1.Height = 0;
			this.Detail1.Name = "Detail1";
			// 
			// RepeatingHeader
			// 
			this.RepeatingHeader.Height = 0;
			this.RepeatingHeader.Name = "RepeatingHeader";
			this.RepeatingHeader.RepeatEveryPage = true;
			// 
			// NoRepeatingHeader
			// 
			this.NoRepeatingHeader.Height = 0;
			this.NoRepeatingHeader.Level = 1;
			this.NoRepeatingHeader.Name = "NoRepeatingHeader";
			// 
			// SubReport
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
				this.DetailObsolete,
				this.PageHeader,
				this.PageFooter,
				this.ReportHeader,
				this.DetailReport});
			this.PageHeight = 1169;
			this.PageWidth = 827;
			this.PaperKind = System.Drawing.Printing.PaperKind.A4;
			this.Version = "8.1";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}
    }
}
