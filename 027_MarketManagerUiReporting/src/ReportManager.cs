/*
 * Builds a print preview from one or more UI controls described by ReportInfo entries, and exports
 * a single control as an image file. The constructor sets up one MasterReport whose PrintingSystem
 * the preview form shares, and hooks page-setting, margin, settings and customizing events that
 * all lead back to CreateMasterReport. PrintControls takes over a new list of entries, creates a
 * fresh preview form, rebuilds the master report and shows it modally, then disposes the form.
 * CreateReport walks the entries with the shared processingReportInfoIndex, which
 * GetReportPageSettings reads, so page settings always follow the entry being built. When all
 * entries share page settings, each entry's report is nested as a subreport band with page breaks;
 * otherwise its rendered pages are copied into the master report.
 */
namespace MarketManager.Ui.Reporting {
	using DevExpress.Utils;
	using DevExpress.XtraBars;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraPrinting;
	using DevExpress.XtraReports.Localization;
	using DevExpress.XtraReports.UI;
	using Infragistics.Win.UltraWinGrid;
	using MarketManager.Core;
	using static MarketManager.Core.Settings;
	using MarketManager.Ui.Look;
	using MarketManager.Ui.Look.Controls;
	using MarketManager.Ui.Reporting.ApplicationPageSettings;
	using MarketManager.Ui.Reporting.ReportPreview;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;

	/// <summary>
	/// One instance keeps a single MasterReport for its lifetime; each PrintControls call replaces
	/// the preview form around that report's PrintingSystem and disposes it at the end.
	/// </summary>
	public class ReportManager {

		#region Transport

		/// <summary>
		/// Set only by previewForm_ReportCustomizingInfosChanged, so it stays null until a preview
		/// form raises that event.
		/// </summary>
		internal static ReportCustomizingInfos ReportCustomizingInfos = null;

		/// <summary>
		/// Recomputed for the current entry by SetAvailablePrintAreaForGetReportObjects and
		/// SetSubreportPagesetting; CreateTableReport_SubReportDataBound reads its width for
		/// fit-to-page tables.
		/// </summary>
		public static Size AvailablePrintArea = Size.Empty;

		internal static int PreviewFormInvokeCounter = 0;

		#endregion Transport

		#region Private Felder

		List<ReportInfo> reportInfos = new List<ReportInfo>();

		/// <summary>
		/// The setter disposes every entry of the old list before replacing it, so a list passed to
		/// PrintControls becomes owned by this manager and is disposed on the next assignment.
		/// </summary>
		private List<ReportInfo> ReportInfos {
			get => this.reportInfos;
			set {
				if (this.reportInfos != null) {
					foreach (var report in this.reportInfos) {
						report.Dispose();
					}
				}
				this.reportInfos = value;
			}
		}

		private SaveFileDialog SAVE_FILE_DIALOG;

		MasterReport masterReport;

		ReportPreviewForm reportPreviewForm;
		/// <summary>
		/// Replaced by every constructor call; indexed by ControlType to give per-control page
		/// settings, with ControlType.Unknown for controls that do not implement IControlType.
		/// </summary>
		internal static ApplicationReportPageSettings reportPageCustomizingInfos;

		/// <summary>
		/// If any printed entry has one of these control types, the CSV export command is hidden
		/// for the whole preview.
		/// </summary>
		private List<ControlType> nonCSVExportableControlTypes;

		/// <summary>
		/// Commands whose visibility follows an application setting named "REPORTING_" plus the
		/// command name.
		/// </summary>
		private List<PrintingSystemCommand> reportingCommandsToConfigure = null;

		/// <summary>
		/// True when every entry resolves to equal page settings; selects between nesting
		/// subreports in one document and copying pages from separately rendered reports.
		/// </summary>
		private bool SetForSameOrientedSubReport { get; set; } = false;

		/// <summary>
		/// Read once at construction and searched by MIME type in GetCodec.
		/// </summary>
		private ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();

		ThemeManagerHelper themeManagerHelper = null;

		/// <summary>
		/// Report objects of the entry currently being built; reset at the start of each
		/// CreateOneReport call.
		/// </summary>
		IReportObject[] originalReportObjectList = null;

		/// <summary>
		/// Last report built by CreateOneReport; disposed by DisposeReportObjects.
		/// </summary>
		XtraReport oneReport = null;

		/// <summary>
		/// Taken from the master report's page info font in the constructor.
		/// </summary>
		internal static Font HeaderFont = null;

		#endregion Private Felder

		#region Konstruktoren

		public ReportManager() {
			// Localizers are assigned to the libraries' static Active properties, so they apply
			// process-wide, not only to this manager.
			DevExpress.XtraPrinting.Localization.PreviewLocalizer.Active = new MarketManager.Ui.Reporting.ReportPreview.PreviewLocalizer();
			DevExpress.XtraReports.Localization.ReportLocalizer.Active = new MarketManager.Ui.Reporting.ReportPreview.ReportLocalizer();
			BarLocalizer.Active = new DevExpress.XtraBars.Localization.BarLocalizer();
			Localizer.Active = new MarketManager.Ui.Reporting.ReportPreview.EdirorsLocalizer();

			reportPreviewForm = new ReportPreviewForm();
			this.reportPreviewForm.ReportCustomizingInfosChanged += new EventHandler<ReportCustomizingInfosChangedEventArgs>(this.previewForm_ReportCustomizingInfosChanged);

			this.masterReport = new MasterReport();
			ReportManager.HeaderFont = ((ICustomizingInfoReport)this.masterReport).PageInfo.Font;

			// Sharing the master report's PrintingSystem makes page setup done in the preview
			// raise the handlers below on the same system that renders the report.
			this.reportPreviewForm.PrintingSystemBase = this.masterReport.PrintingSystem;
			ReportManager.reportPageCustomizingInfos = new ApplicationReportPageSettings();

			// Initial margins and paper kind are copied before the change handlers are attached.
			this.masterReport.Margins = this.reportPreviewForm.PrintingSystemBase.PageSettings.Margins;
			this.masterReport.PaperKind = this.reportPreviewForm.PrintingSystemBase.PageSettings.PaperKind;
			this.reportPreviewForm.PrintingSystemBase.PageSettingsChanged += new EventHandler(this.printingSystemBase_PageSettingsChanged);
			this.reportPreviewForm.PrintingSystemBase.AfterMarginsChange += new MarginsChangeEventHandler(this.printingSystemBase_AfterMarginsChange);

			// These commands are hidden unconditionally; unlike reportingCommandsToConfigure they
			// are not controlled by settings.
			this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.PageSetup, CommandVisibility.None);
			this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportXps, CommandVisibility.None);
			this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportXlsx, CommandVisibility.None);
			this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportRtf, CommandVisibility.None);

			this.reportingCommandsToConfigure = new List<PrintingSystemCommand>();
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportXls);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportMht);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportGraphic);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportFile);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportTxt);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.SendPdf);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.SendFile);
			this.reportingCommandsToConfigure.Add(PrintingSystemCommand.ExportHtm);

			if (AppUtils.Settings != null) {
				AppUtils.Settings.Changed += new EventHandler<ChangedEventArgs>(this.Settings_Changed);
				// Each command is pushed through Settings_Changed once with a built key so stored
				// visibility applies at once; for ExportXls the key is "REPORTING_ExportXls".
				// Later changes arrive through the Changed event.
				foreach (var command in this.reportingCommandsToConfigure) {
					this.Settings_Changed(AppUtils.Settings, new ChangedEventArgs("REPORTING_" + command.ToString()));
				}
			}

			ExportOptions exportOptions = this.reportPreviewForm.PrintingSystemBase.ExportOptions;
			// PDF export keeps images at the highest JPEG quality and writes the file
			// uncompressed.
			exportOptions.Pdf.ImageQuality = PdfJpegImageQuality.Highest;
			exportOptions.Pdf.Compressed = false;
			exportOptions.SetOptionVisibility(ExportOptionKind.DifferentDocumentSettings, false);
			exportOptions.SetOptionVisibility(ExportOptionKind.XlsExportMode, false);

			// Any exception here is swallowed, leaving the master report with whatever customizing
			// infos it had.
			try {
				this.masterReport.CustomizingInfos = this.reportPreviewForm.CustomizingInfos;
			} catch {
			}

			this.SAVE_FILE_DIALOG = new SaveFileDialog();
			this.nonCSVExportableControlTypes = new List<ControlType>();
			this.nonCSVExportableControlTypes.Add(ControlType.DetermineResponseToPrices);
			this.nonCSVExportableControlTypes.Add(ControlType.GenerateOfferFromMapping);
			this.nonCSVExportableControlTypes.Add(ControlType.GenerateOfferFromStandardProductGroups);

			// The helper gets ApplyAppearanceChanges as its callback; CreateOneReport also calls
			// it directly after switching to the print theme.
			this.themeManagerHelper = new ThemeManagerHelper(this.ApplyAppearanceChanges);
		}

		#endregion Konstruktoren

		#region Methoden

		#region Appearances

		private void ApplyAppearanceChanges(ThemeManagerHelper themeManagerHelper) {
			this.masterReport.InternalApplyAppearanceChanges(themeManagerHelper);
		}

		#endregion Appearances

		#region Events

		private void Settings_Changed(object sender, ChangedEventArgs e) {
			// Keys without the prefix pass through unchanged; Enum.IsDefined is case-sensitive, so
			// only keys naming a PrintingSystemCommand exactly have any effect and all others are
			// ignored.
			string key = e.Key.Replace("REPORTING_", "");
			if (Enum.IsDefined(typeof(PrintingSystemCommand), key)) {
				PrintingSystemCommand command = (PrintingSystemCommand)Enum.Parse(typeof(PrintingSystemCommand), key, true);
				// A missing setting defaults to true, so a command stays visible unless explicitly
				// turned off.
				bool visible = AppUtils.Settings.GetBool(e.Key, true);
				if (visible) {
					this.masterReport.PrintingSystem.SetCommandVisibility(command, CommandVisibility.All);
				} else {
					this.masterReport.PrintingSystem.SetCommandVisibility(command, CommandVisibility.None);
				}
			}
		}

		private void printingSystemBase_PageSettingsChanged(object sender, EventArgs e) {
			// Runs before the rebuild so the per-control-type settings that CreateMasterReport
			// reads through GetReportPageSettings have already passed through
			// ApplyReportPageSettings with the preview's printing system.
			this.ApplyPageSettingToControls();

			this.masterReport.Landscape = this.reportPreviewForm.PrintingSystemBase.PageSettings.Landscape;
			this.masterReport.PaperKind = this.reportPreviewForm.PrintingSystemBase.PageSettings.PaperKind;
			this.masterReport.Margins = this.reportPreviewForm.PrintingSystemBase.PageSettings.Margins;

			this.CreateMasterReport();

			// The graphic export handler is added again after each rebuild; a failure is only
			// logged and the preview keeps working.
			try {
				this.reportPreviewForm.PrintingSystemBase.AddCommandHandler(new ExportGraphicCommandHandler());
			} catch (Exception exc) {
				AppUtils.Logger.Info("ReportManager: ExportGraphicCommandHandler Init ist fehlgeschlagen. " + exc.StackTrace);
			}
		}

		private void printingSystemBase_AfterMarginsChange(object sender, MarginsChangeEventArgs e) {
			this.ApplyPageSettingToControls();

			// Only margins change here, so landscape and paper kind are left as they are.
			this.masterReport.Margins = this.reportPreviewForm.PrintingSystemBase.PageSettings.Margins;

			this.CreateMasterReport();

			try {
				this.reportPreviewForm.PrintingSystemBase.AddCommandHandler(new ExportGraphicCommandHandler());
			} catch (Exception exc) {
				AppUtils.Logger.Info("ReportManager: ExportGraphicCommandHandler Init ist fehlgeschlagen. " + exc.StackTrace);
			}
		}

		#endregion Events

		#region Methoden

		/// <summary>
		/// With no entries this does nothing; entries sharing a control type are processed once
		/// each.
		/// </summary>
		private void ApplyPageSettingToControls() {
			foreach (var reportInfo in this.ReportInfos) {
				if (reportInfo.ReportControl is IControlType) {
					ReportManager.reportPageCustomizingInfos.ApplyReportPageSettings((reportInfo.ReportControl as IControlType).ControlType, this.reportPreviewForm.PrintingSystemBase);
				} else {
					ReportManager.reportPageCustomizingInfos.ApplyReportPageSettings(ControlType.Unknown, this.reportPreviewForm.PrintingSystemBase);
				}
			}
		}

		#endregion Methoden

		#region Export

		/// <summary>
		/// Asks for an image size, lets the control render itself to metafiles, asks for a file
		/// name and writes the first metafile in the chosen format; cancelling either dialog or
		/// getting no metafiles ends without writing anything.
		/// </summary>
		public void ExportControlAsImage(IReportExportableControl control) {

			ExportToGraphicPagelessForm exportImageGraphicForm = new ExportToGraphicPagelessForm(control.StandardExportImageWidth, control.StandardExportImageHeight);

			if (ThemeDialog.ShowConfigControl(exportImageGraphicForm, Translator.Translation("ExportOptionsForm_CaptionImage")) == DialogResult.Cancel) {
				return;
			}

			float alpha = 0;
			List<Metafile> metafileList = control.ExportControlAsImage(exportImageGraphicForm.ImageWidth, exportImageGraphicForm.ImageHeight, out alpha);

			if (metafileList.Count == 0) {
				return;
			}

			// An alpha of 0 is treated as fully opaque, which routes the image through the direct
			// codec save below.
			if (alpha == 0f) {
				alpha = 1f;
			}

			string filter = AppUtils.Translations["DateiFormat.Grafikdatei"];
			var selectedImageFormat = exportImageGraphicForm.SelectedImageFormat;
			// For a selected format "png" the filter becomes the translated caption plus " (*.png)
			// | *.png".
			filter += " (*." + selectedImageFormat + ") | *." + selectedImageFormat;
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.FileName = "Report";
			saveDialog.InitialDirectory = AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.PersonalReports);
			saveDialog.Filter = filter;
			saveDialog.FilterIndex = 1;
			if (saveDialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}

			Metafile metafileImage = metafileList[0];

			var imageCodecInfo = this.GetCodec("image/" + selectedImageFormat);
			EncoderParameters encParams = new EncoderParameters(1);
			encParams.Param[0] = new EncoderParameter(Encoder.Quality, 100L);

			// EMF output is redrawn into a new EMF-only metafile made against a temporary
			// control's screen device context and scaled to the requested width and height.
			if (selectedImageFormat.ToLower().Trim().Equals("emf")) {
				Metafile metafile = null;
				var rulerMarkerControl = new Control();
				using (var g = rulerMarkerControl.CreateGraphics()) {
					using (var ms = new MemoryStream()) {
						metafile = new Metafile(ms, g.GetHdc(), EmfType.EmfOnly, "");
						using (Graphics gr = Graphics.FromImage(metafile)) {
							gr.DrawImage(metafileImage, new Rectangle(0, 0, exportImageGraphicForm.ImageWidth, exportImageGraphicForm.ImageHeight));
						}
					}
				}
				metafile.SaveAsEmf(saveDialog.FileName);
			} else if (selectedImageFormat.ToLower().Trim().Equals("wmf")) {
				metafileImage.Save(saveDialog.FileName, ImageFormat.Wmf);
			} else {
				// Without a matching encoder the file is saved in the image's default format and
				// the quality setting is not used.
				if (imageCodecInfo == null) {
					metafileImage.Save(saveDialog.FileName);
					return;
				} else {
					if (alpha == 1f) {
						metafileImage.Save(saveDialog.FileName, imageCodecInfo, encParams);
					} else {
						// For non-opaque output the metafile is rasterized and drawn, with bicubic
						// interpolation, into a bitmap of the requested size marked at 300 dpi,
						// then saved at quality 100.
						Bitmap bmp = new Bitmap(exportImageGraphicForm.ImageWidth, exportImageGraphicForm.ImageHeight);
						bmp.SetResolution(300f, 300f);
						Bitmap bmp2 = new Bitmap(metafileImage);
						using (Graphics g = Graphics.FromImage(bmp)) {
							g.InterpolationMode = InterpolationMode.HighQualityBicubic;
							g.DrawImage(bmp2, new Rectangle(0, 0, exportImageGraphicForm.ImageWidth, exportImageGraphicForm.ImageHeight));
						}
						bmp.Save(saveDialog.FileName, imageCodecInfo, encParams);
					}
				}
			}
		}

		/// <summary>
		/// GDI+ registers JPEG under "image/jpeg", so "image/jpg" is mapped to it; the match
		/// against each encoder's MimeType is exact and case-sensitive, and null means no encoder
		/// was found.
		/// </summary>
		private ImageCodecInfo GetCodec(string type) {

			if (type.Equals("image/jpg")) {
				type = "image/jpeg";
			}

			string mimeType = type;
			if (string.IsNullOrEmpty(mimeType)) {
				return null;
			}

			foreach (ImageCodecInfo info in this.codecs) {
				if (info.MimeType == mimeType) {
					return info;
				}
			}

			return null;
		}

		#endregion Export

		#region Print Controls

		public void PrintControls(List<ReportInfo> reportInfos) {

			// An empty list returns before anything is reset, disposed or shown.
			if (reportInfos.Count == 0) {
				return;
			}

			try {

				// Each print starts from portrait with the printing system's current margins and
				// paper kind.
				this.masterReport.Landscape = false;
				this.masterReport.Margins = this.masterReport.PrintingSystem.PageSettings.Margins;
				this.masterReport.PaperKind = this.masterReport.PrintingSystem.PageSettings.PaperKind;

				// Only a single entry with a known control type gets a type-specific preview form;
				// several entries use the generic one.
				if (reportInfos.Count == 1 && reportInfos[0].ReportControl is IControlType) {
					this.reportPreviewForm = new ReportPreviewForm((reportInfos[0].ReportControl as IControlType).ControlType);
					this.reportPreviewForm.PrintingSystemBase = this.masterReport.PrintingSystem;
				} else {
					this.reportPreviewForm = new ReportPreviewForm();
					this.reportPreviewForm.PrintingSystemBase = this.masterReport.PrintingSystem;
				}

				this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.Customize, CommandVisibility.None);

				// CSV visibility comes from ApplicationSettings, not from the REPORTING_ commands
				// handled by Settings_Changed.
				bool exportCsv = AppUtils.ApplicationSettings.GetBool("REPORTING_ExportCsv", false);
				if (exportCsv) {
					this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportCsv, CommandVisibility.All);
				} else {
					this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportCsv, CommandVisibility.None);
				}

				if (exportCsv) {
					// One blocked type is enough: printing a GenerateOfferFromMapping control
					// together with any other control hides CSV export for all of them.
					foreach (var reportInfo in reportInfos) {
						if (reportInfo.ReportControl is IControlType) {
							var rct = (reportInfo.ReportControl as IControlType).ControlType;
							if (this.nonCSVExportableControlTypes.Contains(rct)) {
								this.reportPreviewForm.PrintingSystemBase.SetCommandVisibility(PrintingSystemCommand.ExportCsv, CommandVisibility.None);
								break;
							}
						}
					}
				}

				this.reportPreviewForm.ReportCustomizingInfosChanged += new EventHandler<ReportCustomizingInfosChangedEventArgs>(this.previewForm_ReportCustomizingInfosChanged);

				// Old entries are disposed and the list cleared first, so the setter then has
				// nothing left to dispose; assigning null to p only changes the lambda parameter.
				ReportInfos.ForEach(p => {
					if (p != null) {
						p.Dispose();
						p = null;
					}
				});
				ReportInfos.Clear();
				ReportInfos = reportInfos;
				CreateMasterReport();

				// The preview is shown only if the build produced something: detail band controls
				// in the nested path or copied pages in the page path.
				if (((XRControl)this.masterReport.Bands[BandKind.Detail]).Controls.Count > 0 || this.masterReport.Pages.Count > 0) {

					this.reportPreviewForm.PrintingSystemBase.AddCommandHandler(new ExportGraphicCommandHandler());

					try {
						// Errors raised while the dialog runs are shown and logged, not rethrown,
						// so the finally block still disposes.
						this.reportPreviewForm.ShowDialog();
					} catch (Exception exc) {
						ThemeMessageBox.ShowError(this.reportPreviewForm, AppUtils.Translations["REPORTING_ERROR_MESSAGE"]);
						AppUtils.Logger.Info(exc.Message);
						AppUtils.Logger.Info(exc.StackTrace);
					}

					if (this.masterReport.SubReportInsertingType == SubReportInsertingType.InsertXRSubReport) {
						this.ApplyPageSettingToControls();
					}
				}

			} finally {
				// Runs even after an exception; the master report and the entries stay alive for
				// the next call.
				DisposeReportObjects();
			}
		}

		private void CreateMasterReport() {
			// The scale is reset to 1 even when there are no entries to build.
			this.reportPreviewForm.PrintingSystemBase.Document.ScaleFactor = 1f;
			if (ReportInfos.Count == 0) {
				return;
			}

			processingReportInfoIndex = 0;
			SetForSameOrientedSubReport = true;

			// HasDifferentPageSettings returns false for a single entry, so one entry always uses
			// the nested subreport path.
			if (ReportInfos.Count >= 1 && HasDifferentPageSettings()) {
				SetForSameOrientedSubReport = false;
			}
			CreateReport();
		}

		/// <summary>
		/// Compares each pair of entries by their looked-up page settings and stops at the first
		/// unequal pair; for entries A, A, B the pair (0,1) is equal and (0,2) returns true.
		/// </summary>
		private bool HasDifferentPageSettings() {

			var retVal = false;
			if (ReportInfos.Count > 1) {
				for (int i = 0; i < ReportInfos.Count - 1; i++) {
					for (int j = i + 1; j < ReportInfos.Count; j++) {

						ReportPageSettings ri_pageSettings_i;
						if (ReportInfos[i].ReportControl is IControlType) {
							ri_pageSettings_i = reportPageCustomizingInfos[(ReportInfos[i].ReportControl as IControlType).ControlType];
						} else {
							ri_pageSettings_i = reportPageCustomizingInfos[ControlType.Unknown];
						}

						ReportPageSettings ri_pageSettings_j;
						if (ReportInfos[j].ReportControl is IControlType) {
							ri_pageSettings_j = reportPageCustomizingInfos[(ReportInfos[j].ReportControl as IControlType).ControlType];
						} else {
							ri_pageSettings_j = reportPageCustomizingInfos[ControlType.Unknown];
						}

						if (!ri_pageSettings_i.Equals(ri_pageSettings_j)) {
							retVal = true;
							break;
						}
					}
					if (retVal) {
						break;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Shared cursor read by GetReportPageSettings and, through it, by ApplyScale,
		/// SetSubreportPagesetting and SetAvailablePrintAreaForGetReportObjects; each of these must
		/// run while it points at the intended entry.
		/// </summary>
		int processingReportInfoIndex;

		private void CreateReport() {

			// Everything from the previous build is cleared first, because this method runs again
			// on every page, margin or customizing change.
			RemoveDetailReportBands(this.masterReport);
			this.masterReport.Bands[BandKind.Detail].Controls.Clear();
			this.masterReport.Pages.Clear();
			this.masterReport.ReportUnit = ReportUnit.HundredthsOfAnInch;
			this.masterReport.TogglePageSetupInMM = false;

			var reportList = new List<XtraReport>();

			processingReportInfoIndex = 0;
			for (; processingReportInfoIndex < ReportInfos.Count; processingReportInfoIndex++) {
				XtraReport newOne = CreateOneReport();
				// Entries that yield no report are skipped; if none yield one, the master report
				// is left empty.
				if (newOne == null) {
					continue;
				}

				reportList.Add(newOne);
			}
			if (reportList.Count < 1) {
				return;
			}

			if (SetForSameOrientedSubReport) {
				// In the nested path each report becomes a detail report band ending in a page
				// break, and the whole set is rendered by one CreateDocument call.
				this.reportPreviewForm.PrintingSystemBase.Begin();
				this.masterReport.Bands[BandKind.Detail].Controls.Clear();
				this.masterReport.ReportUnit = ReportUnit.HundredthsOfAnInch;
				foreach (var xr in reportList) {
					this.AddDetailReportBand(this.masterReport, xr, true);

				}
				this.masterReport.TogglePageSetupInMM = true;
				this.masterReport.CreateDocument();
				this.reportPreviewForm.PrintingSystemBase.End();

				// The loop left the index at ReportInfos.Count, where GetReportPageSettings inside
				// ApplyScale would index past the list; entry 0 serves because all settings are
				// equal here.
				processingReportInfoIndex = 0;

				this.ApplyScale(this.reportPreviewForm.PrintingSystemBase);
			} else {
				this.masterReport.Pages.Clear();
				int pageIndex = 0;

				processingReportInfoIndex = 0;
				// In the page path each report is scaled with its own entry's settings and its
				// pages appended; reports of 2 and 3 pages end up as master pages 0–1 and 2–4,
				// numbered continuously.
				foreach (var xr in reportList) {
					var rps = this.GetReportPageSettings();
					this.ApplyScale(xr.PrintingSystem);
					processingReportInfoIndex++;

					foreach (Page page in xr.Pages){
						this.masterReport.Pages.Insert(pageIndex, page);
						pageIndex++;
					}
				}
				this.masterReport.PrintingSystem.ContinuousPageNumbering = true;
			}

			// Bands added for the nested path are removed again after the document was created, so
			// the next build starts without them.
			RemoveDetailReportBands(this.masterReport);
		}

		/// <summary>
		/// An AutoFitToPagesWidth of 0 means a fixed scale: ScaleFactor 0.8 prints at 80%, while
		/// AutoFitToPagesWidth 1 lets the document fit one page wide instead.
		/// </summary>
		private void ApplyScale(PrintingSystemBase printingSB) {
			var rps = this.GetReportPageSettings();
			if (rps.AutoFitToPagesWidth == 0) {
				printingSB.Document.ScaleFactor = (float)rps.ScaleFactor;
			} else {
				printingSB.Document.AutoFitToPagesWidth = rps.AutoFitToPagesWidth;
			}
		}

		/// <summary>
		/// Unsubscribes before disposing and nulls the fields, so calling it again does nothing.
		/// </summary>
		private void DisposeReportObjects() {
			if (this.reportPreviewForm != null) {
				this.reportPreviewForm.ReportCustomizingInfosChanged -= new EventHandler<ReportCustomizingInfosChangedEventArgs>(this.previewForm_ReportCustomizingInfosChanged);
				this.reportPreviewForm.Dispose();
				this.reportPreviewForm = null;
			}
			if (this.oneReport != null) {
				this.oneReport.Dispose();
				this.oneReport = null;
			}
		}

		/// <summary>
		/// The print area must be known before the entry's report objects are collected; the nested
		/// path also writes the entry's page settings into the master report, while the page path
		/// measures a temporary SubReport.
		/// </summary>
		private void SetAvailablePrintAreaForGetReportObjects() {

			var rps = this.GetReportPageSettings();
			if (SetForSameOrientedSubReport) {
				this.masterReport.Margins = rps.Margins;
				this.masterReport.Landscape = rps.Landscape;
				this.masterReport.PaperKind = rps.PaperKind;

				AvailablePrintArea = ReportHelper.CalculatePrintAreaMasterReport(this.masterReport);
			} else {
				SubReport xr = new SubReport();

				xr.MasterReport = this.masterReport;
				xr.MasterReportPriority = false;
				xr.Margins = rps.Margins;
				xr.Landscape = rps.Landscape;
				xr.PaperKind = rps.PaperKind;
				xr.FitX = rps.FitX;

				AvailablePrintArea = ReportHelper.CalculatePrintAreaSubreport(xr);
			}
		}

		private XtraReport CreateOneReport() {

			oneReport = null;
			SetAvailablePrintAreaForGetReportObjects();

			originalReportObjectList = null;
			try {
				// The entry is suspended and switched to the print theme only while its report
				// objects are collected; the finally blocks restore the active theme and resume it
				// even when collection throws.
				ReportInfos[processingReportInfoIndex].Suspend();

				themeManagerHelper.AppearanceManager.SetTheme(themeManagerHelper.PrintTheme, ReportInfos[this.processingReportInfoIndex].Properties);

				this.ApplyAppearanceChanges(themeManagerHelper);

				originalReportObjectList = ReportInfos[processingReportInfoIndex].GetReportObjects();
			} finally {
				try {
					themeManagerHelper.AppearanceManager.SetTheme(themeManagerHelper.ActiveTheme, ReportInfos[processingReportInfoIndex].Properties);
				} finally {
					ReportInfos[processingReportInfoIndex].Resume();
				}
			}

			if (originalReportObjectList != null) {
				List<XtraReport> subReportList = new List<XtraReport>();

				// The objects are split into groups; with more than one group, each group is built
				// as a nested subreport even if page settings differ between entries.
				List<IReportObject[]> extractedObjectsList = ReportHelper.ExtractReportObjectList(originalReportObjectList);
				var useSubReport = SetForSameOrientedSubReport;
				if (extractedObjectsList.Count > 1 && !useSubReport) {
					useSubReport = true;
				}

				foreach (IReportObject[] xroList in extractedObjectsList) {
					XtraReport item;
					// Data-bound controls become SubReportDataBound reports built from their
					// tables; all other controls become cell-based SubReports.
					if (ReportInfos[processingReportInfoIndex].ReportControl is IReportDataBoundControl) {
						item = this.CreateDataBoundSubreport(xroList);
					} else {
						item = CreateCellBasicSubreport(xroList, useSubReport);
					}
					if (item != null) {
						subReportList.Add(item);
					}
				}
				if (subReportList.Count == 1) {
					oneReport = subReportList[0];
				} else if (subReportList.Count > 1) {
					// Several groups are wrapped in one container of the first group's report type
					// and added without page breaks, so they flow on one after another.
					if (subReportList[0] is SubReport) {
						oneReport = new SubReport();
					} else {
						oneReport = new SubReportDataBound();
					}
					SetSubreportPagesetting(oneReport, SetForSameOrientedSubReport);
					foreach (var subreport in subReportList) {
						AddDetailReportBand(oneReport, subreport, false);
					}
				}

				oneReport?.CreateDocument();
			}
			return oneReport;
		}

		/// <summary>
		/// Page settings are applied before InitSubReport; an empty result returns null and is
		/// dropped by CreateOneReport.
		/// </summary>
		private XtraReport CreateCellBasicSubreport(IReportObject[] reportObjects, bool setForSameOrientation) {
			SubReport xsr = new SubReport();
			SetSubreportPagesetting(xsr, setForSameOrientation);

			xsr.InitSubReport(reportObjects);
			if (!xsr.IsEmpty) {
				xsr.ReportUnit = ReportUnit.HundredthsOfAnInch;
				xsr.CreateDocument();
				xsr.StartProcess();
				return xsr;
			}
			return null;
		}

		/// <summary>
		/// In the nested mode the master report takes the entry's page settings and the subreport
		/// follows it with its own bands hidden; otherwise the subreport keeps its own margins,
		/// orientation and paper with bands and page footer shown. Both modes overwrite
		/// AvailablePrintArea.
		/// </summary>
		private void SetSubreportPagesetting(XtraReport xtraReport, bool setForSameOrientation) {
			var rps = this.GetReportPageSettings();

			if (xtraReport is SubReport) {
				(xtraReport as SubReport).MasterReport = this.masterReport;
			}
			if (setForSameOrientation) {
				this.masterReport.SubReportInsertingType = SubReportInsertingType.InsertXRSubReport;
				this.masterReport.Margins = rps.Margins;
				this.masterReport.Landscape = rps.Landscape;
				this.masterReport.PaperKind = rps.PaperKind;
				this.masterReport.DataSource = null;

				AvailablePrintArea = ReportHelper.CalculatePrintAreaMasterReport(this.masterReport);

				if (xtraReport is SubReport) {
					(xtraReport as SubReport).MasterReportPriority = true;
					(xtraReport as SubReport).FitX = rps.FitX;
					(xtraReport as SubReport).BandsVisible(false);
				}

				if (xtraReport is SubReportDataBound) {
					xtraReport.Bands[BandKind.PageFooter].Visible = false;
				}

			} else {
				this.masterReport.SubReportInsertingType = SubReportInsertingType.InsertPage;

				if (xtraReport is SubReport) {
					(xtraReport as SubReport).MasterReportPriority = false;
					(xtraReport as SubReport).FitX = rps.FitX;
					(xtraReport as SubReport).BandsVisible(true);
				}

				xtraReport.Margins = rps.Margins;
				xtraReport.Landscape = rps.Landscape;
				xtraReport.PaperKind = rps.PaperKind;
				AvailablePrintArea = ReportHelper.CalculatePrintAreaSubreport(xtraReport);
				if (xtraReport is SubReportDataBound) {
					xtraReport.Bands[BandKind.PageFooter].Visible = true;
					(xtraReport as SubReportDataBound).rearrangePageFooter(AvailablePrintArea.Width);
				}
			}
		}

		/// <summary>
		/// Needs a valid processingReportInfoIndex; entries whose control does not implement
		/// IControlType use the Unknown settings.
		/// </summary>
		private ReportPageSettings GetReportPageSettings() {
			if (ReportInfos[processingReportInfoIndex].ReportControl is IControlType) {
				return reportPageCustomizingInfos[(ReportInfos[processingReportInfoIndex].ReportControl as IControlType).ControlType];
			} else {
				return reportPageCustomizingInfos[ControlType.Unknown];
			}
		}

		/// <summary>
		/// Objects are visited in order, so only header tables that come before a data table end up
		/// in its report header; with several data tables, the report built for the last one is
		/// returned.
		/// </summary>
		private XtraReport CreateDataBoundSubreport(IReportObject[] reportObjects) {
			XtraReport retVal = null;
			var headerList = new List<XRLabel>();
			foreach (ReportObject xro in reportObjects) {
				if (xro is ReportTable) {
					ReportTable rt = xro as ReportTable;
					if (rt.ItIsAHeader) {
						AddDataBoundHeader(rt, headerList);
					} else {
						retVal = this.CreateTableReport_SubReportDataBound(rt, headerList);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Removes one DetailReportBand per call and recurses until none is left.
		/// </summary>
		private void RemoveDetailReportBands(XtraReport report) {
			Band bandToRemove = report.Bands.GetBandByType(typeof(DetailReportBand));
			if (bandToRemove != null) {
				report.Bands.Remove(bandToRemove);
				RemoveDetailReportBands(report);
			}
		}

		/// <summary>
		/// Each grid row becomes one label using the row height, the first column's width and the
		/// first cell's text and font; an empty grid inserted at the bottom gets a blank 14-unit
		/// spacer label instead.
		/// </summary>
		private void AddDataBoundHeader(ReportTable table, List<XRLabel> labels) {
			if (table.ReportingGrid.Rows.Count > 0) {
				foreach (var gridRow in table.ReportingGrid.Rows) {
					
					var label = new XRLabel();
					label.HeightF = gridRow.RowHeight;

					if (table.ReportingGrid.Columns.Count > 0) {
						label.WidthF = table.ReportingGrid.Columns[0].ColumnWidth;
					}

					if (gridRow.Cells.Count > 0) {
						label.Text = gridRow.Cells[0].Text;
						label.Font = gridRow.Cells[0].Appearance.CellFont;
					}
					labels.Add(label);
				}
			} else {
				if (table.InsertBehavior == ReportControlInsertType.ToBottom) {
					var label = new XRLabel();
					label.HeightF = 14f;
					labels.Add(label);
				}
			}

		}

		/// <summary>
		/// Each call adds a separate DetailReportBand holding a 23-unit detail band with the
		/// subreport; the page break at y = 23 sits below the subreport so the next band starts on
		/// a new page.
		/// </summary>
		private void AddDetailReportBand(XtraReport mainReport, XtraReport detailSubReport, bool setPageBreak) {
			var pageBreak = new XRPageBreak();
			pageBreak.Location = new Point(0, 23);
			DetailReportBand detailReportBand = new DetailReportBand();
			mainReport.Bands.Add(detailReportBand);
			DetailBand detailBand = new DetailBand();
			detailBand.HeightF = 23;
			detailReportBand.Bands.Add(detailBand);
			XRSubreport subreport = new XRSubreport();
			subreport.ReportSource = detailSubReport;
			detailBand.Controls.Add(subreport);
			if (setPageBreak) {
				detailBand.Controls.Add(pageBreak);
			}
		}

		private XtraReport CreateTableReport_SubReportDataBound(ReportTable table, List<XRLabel> labels) {
			var xsr = new SubReportDataBound();
			SetSubreportPagesetting(xsr, SetForSameOrientedSubReport);

			float tableWidth = table.ReportingGrid.GridWidth;

			// Fit-to-page tables take the full print area width that SetSubreportPagesetting just
			// computed, replacing the grid's own width.
			if (table.InsertBehavior == ReportControlInsertType.ToRightFitToPage) {
				tableWidth = AvailablePrintArea.Width;
			}

			ReportHeaderBand rhb = (ReportHeaderBand)xsr.Bands[BandKind.ReportHeader];
			rhb.HeightF = 0f;
			PageHeaderBand phb = (PageHeaderBand)xsr.Bands[BandKind.PageHeader];
			phb.HeightF = 0f;

			// Header labels are stretched to the table width and placed at the report header's
			// current height.
			foreach (var lbl in labels) {
				lbl.LocationF = new PointF(0, rhb.HeightF);
				lbl.WidthF = tableWidth;
				rhb.Controls.Add(lbl);
			}

			if (table.ReportingObject != null) {
				var rt = (XRTable)table.ReportingObject;
				rt.WidthF = tableWidth;
				xsr.Bands[BandKind.Detail].HeightF = 0f;
				xsr.Bands[BandKind.Detail].Controls.Add(rt);
			}

			var reportingGrid = table.ReportingGrid;
			// Binding to the grid rows makes the table in the detail band print once per row.
			xsr.DataSource = reportingGrid.Rows;

			if (table.HeaderTable != null) {
				table.HeaderTable.WidthF = tableWidth;
				// With column headers visible, the header table goes into the report header below
				// the labels; otherwise it goes into the page header.
				if (reportingGrid.ColumnHeadersVisible) {
					table.HeaderTable.LocationF = new PointF(0, rhb.HeightF);
					rhb.Controls.Add(table.HeaderTable);
				} else {
					phb.Controls.Add(table.HeaderTable);
				}
			}
			return xsr;
		}


		#endregion Print Controls

		/// <summary>
		/// Keeps the new customizing infos in the static field, applies them to the master report
		/// and rebuilds the whole document.
		/// </summary>
		private void previewForm_ReportCustomizingInfosChanged(object sender, ReportCustomizingInfosChangedEventArgs e) {
			ReportCustomizingInfos = e.CustomizingInfos;
			this.masterReport.CustomizingInfos = e.CustomizingInfos;
			this.CreateMasterReport();
		}

	}
#endregion Methoden
}
