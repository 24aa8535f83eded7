/*
 * Stores a user's report layout settings and applies them to a report, and also provides a dialog
 * that exports printed output to an image file. The settings cover three text sections (report
 * header, page header, page footer), two footer flags and a header logo, with the images held as
 * Base64 PNG strings. ApplyCustomSettings runs in a fixed order: it sets up the text sections,
 * then the logo, then page number and timestamp. Next it decides which bands are visible, and last
 * it stacks the visible controls top to bottom to work out each band's height. The height pass
 * reads the Visible flags set earlier, so the steps cannot be reordered. The export dialog writes
 * EMF and WMF directly. Any other format is rendered to PNG in memory and then re-encoded with the
 * chosen codec.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using System.IO;
using MarketManager.Core;

namespace MarketManager.Ui.Reporting
{
	/// <summary>
	/// Holds the customization for one report. Each ReportCustomizingStyle section supplies the
	/// text, alignment flags, font and separator settings that ApplyCustomSettings reads.
	/// </summary>
	public class ReportCustomizingInfos : MarketManager.Ui.Style.StyleBase
	{
		#region Public
		public ReportCustomizingStyle ReportHeaderInfo
		{
			get { return reportHeaderInfo; }
			set { reportHeaderInfo = value; }
		}
		public ReportCustomizingStyle PageHeaderInfo
		{
			get { return pageHeaderInfo; }
			set { pageHeaderInfo = value; }
		}
		public ReportCustomizingStyle PageFooterInfo
		{
			get { return pageFooterInfo; }
			set { pageFooterInfo = value; }
		}
		public bool ShowPageNumbersOnPageFooter
		{
			get { return showPageNumbersOnPageFooter; }
			set { showPageNumbersOnPageFooter = value; }
		}
		public bool ShowDateTimeOnPageFooter
		{
			get { return showDateTimeOnPageFooter; }
			set { showDateTimeOnPageFooter = value; }
		}
		/// <summary>
		/// Base64 of PNG bytes, written by the FooterImage setter. As a plain string property it
		/// takes part in XML serialization, while the Image wrappers are excluded by XmlIgnore.
		/// </summary>
		public string Base64FooterImage
		{
			get { return base64FooterImage; }
			set { base64FooterImage = value; }
		}
		/// <summary>
		/// Base64 of PNG bytes behind HeaderReportLogo. A null or empty value means no logo, and
		/// ApplyCustomSettings then removes any existing header picture box.
		/// </summary>
		public string Base64HeaderLogo
		{
			get { return base64HeaderLogo; }
			set { base64HeaderLogo = value; }
		}

		/// <summary>
		/// The setter encodes the given image as PNG into Base64FooterImage, and assigning null
		/// clears the stored string.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Image FooterImage
		{
			get { return null; }
			set
			{
				if (value != null)
				{
					// Re-encoding as PNG whatever the source format means the stored string is
					// always in a format Image.FromStream can decode.
					var ms = new System.IO.MemoryStream();
					value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
					base64FooterImage = Convert.ToBase64String(ms.ToArray(), Base64FormattingOptions.None);
					ms.Close();
				}
				else
				{
					base64FooterImage = null;
				}
			}
		}

		/// <summary>
		/// Each read decodes the Base64 string again and returns a new Bitmap. ApplyCustomSettings
		/// reads this property several times, so each of those reads yields a separate image
		/// object.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Image HeaderReportLogo
		{
			get
			{
				if (!string.IsNullOrEmpty(base64HeaderLogo))
				{
					// A string that is not valid Base64 throws FormatException here.
					byte[] test = Convert.FromBase64String(base64HeaderLogo);
					var ms = new MemoryStream();
					ms.Write(test, 0, test.Length);
					ms.Position = 0;

					System.Drawing.Image img;
					// GDI+ needs the source stream to stay open for as long as an image loaded
					// with FromStream is in use. Copying into a new Bitmap before disposing the
					// source lets the returned image outlive the stream.
					using (var source = System.Drawing.Image.FromStream(ms))
					{
						img = new System.Drawing.Bitmap(source);
					}
					ms.Close();
					return img;
				}
				else
					return null;
			}
			set
			{
				if (value != null)
				{
					var ms = new System.IO.MemoryStream();
					value.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
					base64HeaderLogo = Convert.ToBase64String(ms.ToArray(), Base64FormattingOptions.None);
					ms.Close();
				}
				else
				{
					base64HeaderLogo = null;
				}
			}
		}

		/// <summary>
		/// The three logo alignment flags are independent of each other. ApplyCustomSettings tests
		/// Left, then Center, then Right, so the first true flag wins, and Left defaults to true.
		/// </summary>
		public bool HeaderLogoAlignLeft
		{
			get { return this.headerLogoAlignLeft; }
			set { this.headerLogoAlignLeft = value; }
		}
		public bool HeaderLogoAlignCenter
		{
			get { return this.headerLogoAlignCenter; }
			set { this.headerLogoAlignCenter = value; }
		}
		public bool HeaderLogoAlignRight
		{
			get { return this.headerLogoAlignRight; }
			set { this.headerLogoAlignRight = value; }
		}
		#endregion
		#region Private
		private ReportCustomizingStyle pageHeaderInfo;
		private ReportCustomizingStyle reportHeaderInfo;
		private ReportCustomizingStyle pageFooterInfo;
		private bool showPageNumbersOnPageFooter;
		private bool showDateTimeOnPageFooter;
		private string base64FooterImage;
		private string base64HeaderLogo;
		private bool headerLogoAlignLeft = true;
		private bool headerLogoAlignRight;
		private bool headerLogoAlignCenter;
		#endregion

		/// <summary>
		/// The sections are created here so that ApplyCustomSettings can read their properties
		/// without null checks. Page numbers and date/time are shown in the footer by default.
		/// </summary>
		public ReportCustomizingInfos()
		{
			reportHeaderInfo = new ReportCustomizingStyle();
			this.pageHeaderInfo = new ReportCustomizingStyle();
			this.pageFooterInfo = new ReportCustomizingStyle();
			this.showPageNumbersOnPageFooter = true;
			this.showDateTimeOnPageFooter = true;
		}

		/// <summary>
		/// Pushes the settings into the report's controls and bands. It then lays out each band by
		/// summing the heights of its visible controls, and the layout steps at the end depend on
		/// the visibility set above.
		/// </summary>
		internal static void ApplyCustomSettings(ReportCustomizingInfos customizingInfos, ICustomizingInfoReport report)
		{
			// All text boxes and separator lines are stretched across the printable width. The
			// margin is 0, so every width equals imageWidth.
			int imageWidth = ReportManager.AvailablePrintArea.Width;
			const int ReportTextMargin = 0;

			//---------------------------------SetupReportHeader--------------------------------------
			if (!string.IsNullOrEmpty(customizingInfos.ReportHeaderInfo.Text))
			{

				report.ReportCaptionText.Text = customizingInfos.ReportHeaderInfo.Text;
				// Alignment is checked in the order Center, Left, Right. If none of the flags is
				// set, the control keeps whatever TextAlignment it already had.
				if (customizingInfos.ReportHeaderInfo.TextAlignCenter)
				{
					report.ReportCaptionText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
				}
				else if (customizingInfos.ReportHeaderInfo.TextAlignLeft)
				{
					report.ReportCaptionText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
				}
				else if (customizingInfos.ReportHeaderInfo.TextAlignRight)
				{
					report.ReportCaptionText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				}
				report.ReportCaptionText.Visible = true;
				report.ReportCaptionText.Font = customizingInfos.ReportHeaderInfo.Font.Font;
			}
			else
			{
				report.ReportCaptionText.Visible = false;
			}
			// The width is set even when the caption is hidden, so the control is sized correctly
			// if a later call makes it visible again.
			report.ReportCaptionText.Width = imageWidth - ReportTextMargin;

			report.ReportHeaderLine.Visible = customizingInfos.ReportHeaderInfo.ShowSeparator;
			report.ReportHeaderLine.LineWidth = customizingInfos.ReportHeaderInfo.SeparatorWidth;
			report.ReportHeaderLine.Width = imageWidth - ReportTextMargin;

			//---------------------------------SetupPageHeader--------------------------------------
			if (!string.IsNullOrEmpty(customizingInfos.PageHeaderInfo.Text))
			{

				report.PageHeaderText.Text = customizingInfos.PageHeaderInfo.Text;
				if (customizingInfos.PageHeaderInfo.TextAlignCenter)
				{
					report.PageHeaderText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
				}
				else if (customizingInfos.PageHeaderInfo.TextAlignLeft)
				{
					report.PageHeaderText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
				}
				else if (customizingInfos.PageHeaderInfo.TextAlignRight)
				{
					report.PageHeaderText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				}
				report.PageHeaderText.Visible = true;
				report.PageHeaderText.Font = customizingInfos.PageHeaderInfo.Font.Font;
			}
			else
			{
				report.PageHeaderText.Visible = false;
			}
			report.PageHeaderText.Width = imageWidth - ReportTextMargin;

			report.PageHeaderLine.Visible = customizingInfos.PageHeaderInfo.ShowSeparator;
			report.PageHeaderLine.LineWidth = customizingInfos.PageHeaderInfo.SeparatorWidth;
			report.PageHeaderLine.Width = imageWidth - ReportTextMargin;

			//---------------------------------SetupPageFooter--------------------------------------
			if (!string.IsNullOrEmpty(customizingInfos.PageFooterInfo.Text))
			{
				report.PageFooterText.Text = customizingInfos.PageFooterInfo.Text;
				if (customizingInfos.PageFooterInfo.TextAlignCenter)
				{
					report.PageFooterText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
				}
				else if (customizingInfos.PageFooterInfo.TextAlignLeft)
				{
					report.PageFooterText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
				}
				else if (customizingInfos.PageFooterInfo.TextAlignRight)
				{
					report.PageFooterText.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
				}
				report.PageFooterText.Visible = true;
				report.PageFooterText.Font = customizingInfos.PageFooterInfo.Font.Font;
			}
			else
			{
				report.PageFooterText.Visible = false;
			}
			report.PageFooterText.Width = imageWidth - ReportTextMargin;

			report.PageFooterLine.Visible = customizingInfos.PageFooterInfo.ShowSeparator;
			report.PageFooterLine.LineWidth = customizingInfos.PageFooterInfo.SeparatorWidth;
			report.PageFooterLine.Width = imageWidth - ReportTextMargin;

			// The picture box is created on first use and reused by later calls. When no logo is
			// stored it is removed from the band and set to null, and the band-visibility and
			// height steps below treat null as "no logo".
			if (customizingInfos.HeaderReportLogo != null)
			{
				if (report.reportHeaderPictureBox == null)
				{
					report.reportHeaderPictureBox = new DevExpress.XtraReports.UI.XRPictureBox();
				}

				// The box height follows the image's pixel height, and ZoomImage scales the
				// picture into the box.
				report.reportHeaderPictureBox.Height = customizingInfos.HeaderReportLogo.Height;
				report.reportHeaderPictureBox.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;

				report.reportHeaderPictureBox.Image = customizingInfos.HeaderReportLogo;

				report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Controls.Add(report.reportHeaderPictureBox);
			}
			else if (customizingInfos.HeaderReportLogo == null && report.reportHeaderPictureBox != null)
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Controls.Remove(report.reportHeaderPictureBox);
				report.reportHeaderPictureBox = null;
			}

			// Left places the box at 0 with the logo's width. Center spans the full printable
			// width and leaves placement to ZoomImage. Right puts the box flush with the right
			// edge: for a printable width of 650 and a logo 200 wide, Left = 450. If no flag is
			// set, the position is left unchanged.
			if (report.reportHeaderPictureBox != null)
			{
				if (customizingInfos.HeaderLogoAlignLeft)
				{
					report.reportHeaderPictureBox.Left = 0;
					report.reportHeaderPictureBox.Width = customizingInfos.HeaderReportLogo.Width;
				}
				else if (customizingInfos.HeaderLogoAlignCenter)
				{
					report.reportHeaderPictureBox.Left = 0;
					report.reportHeaderPictureBox.Width = ReportManager.AvailablePrintArea.Width;
				}
				else if (customizingInfos.HeaderLogoAlignRight)
				{
					report.reportHeaderPictureBox.Width = customizingInfos.HeaderReportLogo.Width;
					report.reportHeaderPictureBox.Left = ReportManager.AvailablePrintArea.Width - customizingInfos.HeaderReportLogo.Width;
				}
			}

			//SetupPageInfo
			report.PageInfo.Visible = customizingInfos.ShowPageNumbersOnPageFooter;
			// Centers the page number horizontally and keeps its Y. For imageWidth 650 and a
			// PageInfo width of 100, X = 325 - 50 = 275, using integer division.
			report.PageInfo.Location = new System.Drawing.Point(imageWidth / 2 - report.PageInfo.Width / 2, report.PageInfo.Location.Y);

			// The footer shows the timestamp string obtained at the moment the settings are
			// applied.
			report.DateTimeInfo.Text = ReportHelper.GetTimeStampString();
			report.DateTimeInfo.Visible = customizingInfos.ShowDateTimeOnPageFooter;
			// Right-aligns the date/time so that its right edge meets the printable width.
			report.DateTimeInfo.Location = new System.Drawing.Point(imageWidth - report.DateTimeInfo.Width - ReportTextMargin, report.DateTimeInfo.Location.Y);

			#region Set some visible-properties
			//ReportHeader
			if (!report.ReportCaptionText.Visible &&
				!report.ReportHeaderLine.Visible &&
				report.reportHeaderPictureBox == null)
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Visible = false;
			}
			else
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Visible = true;
			}

			//PageHeader
			if (report.PageHeaderText.Visible == false && report.PageHeaderLine.Visible == false)
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.PageHeader].Visible = false;
			}
			else
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.PageHeader].Visible = true;
			}

			//PageFooter
			if (!report.PageFooterLine.Visible &&
				!report.PageFooterText.Visible &&
				!report.LogoPicture.Visible &&
				!report.PageInfo.Visible &&
				!report.DateTimeInfo.Visible)
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.PageFooter].Visible = false;
			}
			else
			{
				report.Bands[DevExpress.XtraReports.UI.BandKind.PageFooter].Visible = true;
			}

			//set controls height and top for page footer
			int pageFooterHeight = 0;
			if (report.PageFooterLine.Visible)
			{
				report.PageFooterLine.Height = 4;
				pageFooterHeight += report.PageFooterLine.Height;
			}
			else
			{
				report.PageFooterLine.Height = 0;
			}

			if (report.PageFooterText.Visible)
			{
				// A temporary WinForms control supplies a Graphics object for MeasureString. The
				// text is measured with a regular-style font of the same family and size.
				var control = new System.Windows.Forms.Control();
				using (var graphics = control.CreateGraphics())
				{
					var textSize = graphics.MeasureString(customizingInfos.PageFooterInfo.Text, new System.Drawing.Font(customizingInfos.PageFooterInfo.Font.Font.FontFamily, customizingInfos.PageFooterInfo.Font.Font.Size));
					// The measured height is rounded up so the text box is never shorter than the
					// text; for example, 14.2 becomes 15.
					var textHeight = (int)Math.Ceiling(textSize.Height);

					report.PageFooterText.Height = textHeight;
					report.PageFooterText.Top = pageFooterHeight;
					pageFooterHeight += textHeight;
				}
				control = null;
			}
			else
			{
				report.PageFooterText.Height = 0;
			}

			// The row height is taken from the first visible control in the order logo, page
			// number, date/time. The other controls in the row are assumed to fit within that
			// height.
			if (report.LogoPicture.Visible || report.PageInfo.Visible || report.DateTimeInfo.Visible)
			{
				pageFooterHeight += 6;

				report.DateTimeInfo.Top = pageFooterHeight;
				report.LogoPicture.Top = pageFooterHeight;
				report.PageInfo.Top = pageFooterHeight;

				if (report.LogoPicture.Visible)
				{
					pageFooterHeight += report.LogoPicture.Height;
				}
				else if (report.PageInfo.Visible)
				{
					pageFooterHeight += report.PageInfo.Height;
				}
				else if (report.DateTimeInfo.Visible)
				{
					pageFooterHeight += report.DateTimeInfo.Height;
				}
			}

			// The band gets one unit more than the stacked height.
			report.Bands[DevExpress.XtraReports.UI.BandKind.PageFooter].Height = pageFooterHeight + 1;

			//set controls height and top for report header
			int reportHeaderHeigth = 0;
			if (report.reportHeaderPictureBox != null)
			{
				reportHeaderHeigth += report.reportHeaderPictureBox.Height;
			}

			if (report.ReportCaptionText.Visible)
			{
				var control = new System.Windows.Forms.Control();
				using (var graphics = control.CreateGraphics())
				{
					var textSize = graphics.MeasureString(customizingInfos.ReportHeaderInfo.Text, new System.Drawing.Font(customizingInfos.ReportHeaderInfo.Font.Font.FontFamily, customizingInfos.ReportHeaderInfo.Font.Font.Size));
					var textHeight = (int)Math.Ceiling(textSize.Height);

					report.ReportCaptionText.Top = reportHeaderHeigth;
					reportHeaderHeigth += textHeight;
					report.ReportCaptionText.Height = textHeight;
				}
				control = null;
			}
			else
			{
				report.ReportCaptionText.Height = 0;
			}

			if (report.ReportHeaderLine.Visible)
			{
				report.ReportHeaderLine.Height = 4;
				report.ReportHeaderLine.Top = reportHeaderHeigth;
				reportHeaderHeigth += report.ReportHeaderLine.Height;
			}
			else
			{
				report.ReportHeaderLine.Height = 0;
			}
			report.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Height = reportHeaderHeigth;

			//set controls heigth und top for page header
			int pageHeaderHeigth = 0;
			if (report.PageHeaderText.Visible)
			{
				var control = new System.Windows.Forms.Control();
				using (var graphics = control.CreateGraphics())
				{
					var textSize = graphics.MeasureString(customizingInfos.PageHeaderInfo.Text, new System.Drawing.Font(customizingInfos.PageHeaderInfo.Font.Font.FontFamily, customizingInfos.PageHeaderInfo.Font.Font.Size));
					var textHeight = (int)Math.Ceiling(textSize.Height);

					report.PageHeaderText.Top = pageHeaderHeigth;
					pageHeaderHeigth += textHeight;
					report.PageHeaderText.Height = textHeight;
				}
				control = null;
			}
			else
			{
				report.PageHeaderText.Height = 0;
			}

			if (report.PageHeaderLine.Visible)
			{
				report.PageHeaderLine.Height = 4;
				report.PageHeaderLine.Top = pageHeaderHeigth;
				pageHeaderHeigth += report.PageHeaderLine.Height;
			}
			else
			{
				report.PageHeaderLine.Height = 0;
			}

			report.Bands[DevExpress.XtraReports.UI.BandKind.PageHeader].Height = pageHeaderHeigth;
			#endregion

		}
	}
	#region Export Options
	/// <summary>
	/// A fixed-size dialog whose OK button exports the wrapped printing system to an image file in
	/// the format, resolution and page mode chosen by the user.
	/// </summary>
	public class ExportToGraphicForm : DevExpress.XtraEditors.XtraForm
	{
		#region Fields
		private DevExpress.XtraPrinting.PrintingSystemBase printingSystemBase;
		private System.Windows.Forms.ComboBox comboBoxImageFormat;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownImageResolution;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button buttonExportStart;
		private System.Windows.Forms.ComboBox comboBoxImageExportMode;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// The list of installed GDI+ encoders is fetched once per form and searched by GetCodec.
		/// </summary>
		private ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
		private System.ComponentModel.IContainer components = null;
		#endregion Fields

		#region Constructor
		public ExportToGraphicForm(DevExpress.XtraPrinting.PrintingSystemBase printingSystemBase)
			: base()
		{
			InitializeComponent();
			this.printingSystemBase = printingSystemBase;
			// Default selections are item 3 (JPEG) for the format and item 1 (page by page) for
			// the mode.
			this.comboBoxImageFormat.SelectedItem = comboBoxImageFormat.Items[3];
			this.comboBoxImageExportMode.SelectedItem = comboBoxImageExportMode.Items[1];

			//Translations
			Translator.TranslateComponent(this);
			// The mode items are replaced with their translated text after TranslateComponent
			// runs. The export handler reads SelectedIndex rather than the text, so translation
			// does not affect which mode is used.
			this.comboBoxImageExportMode.Items[0] = AppUtils.Translations[this.comboBoxImageExportMode.Items[0].ToString()];
			this.comboBoxImageExportMode.Items[1] = AppUtils.Translations[this.comboBoxImageExportMode.Items[1].ToString()];
		}
		#endregion Constructor

		#region Events

		#region ButtonExportClick
		/// <summary>
		/// Asks for a target file, builds export options from the dialog controls, then writes the
		/// file.
		/// </summary>
		void buttonExportStart_Click(object sender, EventArgs e)
		{
			string filter = AppUtils.Translations["DateiFormat.image Dateien"];
			// The extension is the selected item in lower case. For "JPEG" the filter becomes the
			// translated label followed by " (*.jpeg) | *.jpeg".
			var ext = comboBoxImageFormat.SelectedItem.ToString().ToLower();
			filter += " (*." + ext + ") | *." + ext;
			var saveDialog = new System.Windows.Forms.SaveFileDialog();

			saveDialog.FileName = "Report";
			saveDialog.InitialDirectory = AppUtils.Settings.GetDirectory(Core.Settings.Directory.Export);
			saveDialog.Filter = filter;
			saveDialog.FilterIndex = 1;

			// Only Cancel aborts; any other dialog result continues with the export.
			if (saveDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
				return;

			ImageExportOptions imgExportOptions = new ImageExportOptions();
			imgExportOptions.Resolution = (int)numericUpDownImageResolution.Value;


			if (comboBoxImageExportMode.SelectedIndex == 0)
			{
				imgExportOptions.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFile;
			}
			else if (comboBoxImageExportMode.SelectedIndex == 1)
			{
				imgExportOptions.ExportMode = DevExpress.XtraPrinting.ImageExportMode.SingleFilePageByPage;
			}

			// EMF and WMF use the ExportToImage overload without imgExportOptions, so resolution
			// and mode are not passed for them.
			if (ext.Equals("emf"))
			{
				printingSystemBase.ExportToImage(saveDialog.FileName, ImageFormat.Emf);
			}
			else if (ext.Equals("wmf"))
			{
				printingSystemBase.ExportToImage(saveDialog.FileName, ImageFormat.Wmf);
			}
			else
			{
				// Raster formats are first rendered as PNG into memory, then decoded and saved
				// with the encoder for the chosen MIME type at quality 100.
				imgExportOptions.Format = ImageFormat.Png;

				MemoryStream stream = new MemoryStream();
				printingSystemBase.ExportToImage(stream, imgExportOptions);
				stream.Position = 0;
				System.Drawing.Image img = System.Drawing.Image.FromStream(stream);
				// Builds the MIME type from the extension, for example "image/tiff" or
				// "image/bmp".
				var codec = GetCodec(@"image/" + comboBoxImageFormat.SelectedItem.ToString().ToLower());
				var myEncoder = System.Drawing.Imaging.Encoder.Quality;
				EncoderParameters myEncoderParameters = new EncoderParameters(1);
				EncoderParameter myEncoderParameter = new EncoderParameter(myEncoder, 100L);
				myEncoderParameters.Param[0] = myEncoderParameter;
				img.Save(saveDialog.FileName, codec, myEncoderParameters);
			}
		}
		#endregion ButtonExportClick

		#endregion Events

		#region Methods

		/// <summary>
		/// Returns the encoder whose MimeType matches exactly. "image/jpg" is first mapped to
		/// "image/jpeg", and the method returns null for an empty type or when no encoder matches.
		/// </summary>
		private ImageCodecInfo GetCodec(string type)
		{
			if (type.Equals(@"image/jpg"))
			{
				type = @"image/jpeg";
			}
			var mimeType = type;
			if (string.IsNullOrEmpty(mimeType))
				return null;

			foreach (ImageCodecInfo icf in codecs)
			{
				if (icf.MimeType == mimeType)
					return icf;

			}
			return null;
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes designer components only on an explicit Dispose, not during finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Windows Form Designer generated code
		/// <summary>
		/// The label and caption texts are keys passed through Translator.TranslateComponent in the
		/// constructor. Resolution is limited to 96–512 with a default of 300, and because the
		/// minimum and maximum sizes are equal, the form cannot be resized.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxImageFormat = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDownImageResolution = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.buttonExportStart = new System.Windows.Forms.Button();
			this.comboBoxImageExportMode = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageResolution)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBoxImageFormat
			// 
			this.comboBoxImageFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxImageFormat.FormattingEnabled = true;
			this.comboBoxImageFormat.Items.AddRange(new object[] {
            "BMP",
            "EMF",
            "WMF",
            "JPEG",
            "PNG",
            "TIFF"});
			this.comboBoxImageFormat.Location = new System.Drawing.Point(104, 14);
			this.comboBoxImageFormat.Name = "comboBoxImageFormat";
			this.comboBoxImageFormat.Size = new System.Drawing.Size(121, 21);
			this.comboBoxImageFormat.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(85, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "ExportOption_ImageFormat";
			// 
			// numericUpDownImageResolution
			// 
			this.numericUpDownImageResolution.Location = new System.Drawing.Point(104, 42);
			this.numericUpDownImageResolution.Maximum = new decimal(new int[] {
            512,
            0,
            0,
            0});
			this.numericUpDownImageResolution.Minimum = new decimal(new int[] {
            96,
            0,
            0,
            0});
			this.numericUpDownImageResolution.Name = "numericUpDownImageResolution";
			this.numericUpDownImageResolution.Size = new System.Drawing.Size(120, 20);
			this.numericUpDownImageResolution.TabIndex = 2;
			this.numericUpDownImageResolution.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 45);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(85, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "ExportOption_ImageResolution";
			// 
			// button1
			// 
			this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button1.Location = new System.Drawing.Point(149, 103);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 4;
			this.button1.Text = "UNIVERSAL.Abbrechen";
			this.button1.UseVisualStyleBackColor = true;
			// 
			// buttonExportStart
			// 
			this.buttonExportStart.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonExportStart.Location = new System.Drawing.Point(68, 103);
			this.buttonExportStart.Name = "buttonExportStart";
			this.buttonExportStart.Size = new System.Drawing.Size(75, 23);
			this.buttonExportStart.TabIndex = 5;
			this.buttonExportStart.Text = "Ok";
			this.buttonExportStart.UseVisualStyleBackColor = true;
			this.buttonExportStart.Click += new System.EventHandler(this.buttonExportStart_Click);
			// 
			// comboBoxImageExportMode
			// 
			this.comboBoxImageExportMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxImageExportMode.FormattingEnabled = true;
			this.comboBoxImageExportMode.Items.AddRange(new object[] {
            "ExportOption_ImageExportMode_SingleFile",
            "ExportOption_ImageExportMode_SingleFilePageByPage"});
			this.comboBoxImageExportMode.Location = new System.Drawing.Point(104, 69);
			this.comboBoxImageExportMode.Name = "comboBoxImageExportMode";
			this.comboBoxImageExportMode.Size = new System.Drawing.Size(121, 21);
			this.comboBoxImageExportMode.TabIndex = 6;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 72);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(85, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "ExportOption_ImageExportMode";
			// 
			// ExportToGraphicForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(236, 142);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.comboBoxImageExportMode);
			this.Controls.Add(this.buttonExportStart);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.numericUpDownImageResolution);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.comboBoxImageFormat);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(244, 171);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(244, 171);
			this.Name = "ExportToGraphicForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ExportOptionsForm_CaptionImage";
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageResolution)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion Methods
	}
	#endregion
}
