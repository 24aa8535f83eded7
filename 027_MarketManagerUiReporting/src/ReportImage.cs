/*
 * Wraps a metafile in a DevExpress picture box so it can be placed in a report, optionally turning
 * it into a bitmap first. Every constructor stores its settings and then calls
 * ProcessReportObject. That method frees any bitmap this class made earlier, picks the bitmap or
 * the metafile via GetOrCreateReportImage, and sizes the box by dividing the metafile size by the
 * quality scale factor. The disposeReportObjectImage flag marks a picture-box image this class
 * owns, so DisposeReportImageIfNeeded and Dispose free only that bitmap and never the caller's
 * metafile.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using MarketManager.Core;

namespace MarketManager.Ui.Reporting
{
	public class ReportImage : ReportObject
	{

		private Metafile image;
		private XRPictureBox reportObject;
		/// <summary>
		/// Divisor for the picture box size; with StretchImage sizing, a factor above 1 draws the
		/// image into a smaller box.
		/// </summary>
		private float qualityScaleFactor = 1;
		private bool convertMetafileToBitmap = false;
		/// <summary>
		/// True only while reportObject.Image holds a bitmap created in GetOrCreateReportImage.
		/// </summary>
		private bool disposeReportObjectImage = false;
		private bool isReportableChart = false;

		internal override XRControl ReportingObject
		{
			get
			{
				return reportObject;
			}
		}

		public Metafile Image{
			get{
				return this.image;
			}
		}

		/// <summary>
		/// Gets whether to handle the Image as an reportable Chart.
		/// </summary>
		public bool IsReportableChart
		{
			get
			{
				return this.isReportableChart;
			}
		}

		/// <summary>
		/// A picture of a window (028's Reuters page), fitted to the page as the other window pictures.
		/// </summary>
		public ReportImage(Metafile metafile) : this(metafile, ReportControlInsertType.Image, false)
		{
		}
		/// <summary>
		/// ctor
		/// </summary>
		public ReportImage(Metafile metafile, ReportControlInsertType insertBehavior, bool pageBreak, bool isReportableChart = false) : this(metafile, insertBehavior, pageBreak, false, 1.0f, isReportableChart)
		{
		}
		/// <summary>
		/// ctor
		/// </summary>
		public ReportImage(Metafile metafile, ReportControlInsertType insertBehavior, bool pageBreak, bool convertMetafileToBitmap, bool isReportableChart = false) : this(metafile, insertBehavior, pageBreak, convertMetafileToBitmap, 1.0f, isReportableChart)
		{
		}
		/// <summary>
		/// ctor
		/// </summary>
		public ReportImage(Metafile metafile, ReportControlInsertType insertBehavior, bool pageBreak, float qualityScaleFactor, bool isReportableChart = false) : this(metafile, insertBehavior, pageBreak, false, qualityScaleFactor, isReportableChart)
		{
		}

		public ReportImage(Metafile metafile, ReportControlInsertType insertBehavior, bool pageBreak, bool convertMetafileToBitmap, float qualityScaleFactor, bool isReportableChart = false)
		{
			this.image = metafile;
			this.InsertBehavior = insertBehavior;
			this.PageBreak = pageBreak;
            this.reportObject = new XRPictureBox();
			this.convertMetafileToBitmap = convertMetafileToBitmap;
			this.qualityScaleFactor = qualityScaleFactor;
			this.isReportableChart = isReportableChart;
			ProcessReportObject();
		}

		/// <summary>
		/// Stores the offsets unchanged in OffsetX and OffsetY; bitmap conversion stays off and the
		/// scale factor stays at 1 from the field initializers.
		/// </summary>
		public ReportImage(Metafile metafile, ReportControlInsertType insertBehavior, bool pageBreak, int offsetX, int offsetY)
		{
			this.image = metafile;
			this.InsertBehavior = insertBehavior;
			this.PageBreak = pageBreak;
			this.reportObject = new XRPictureBox();

			double dOffsetX = System.Drawing.Printing.PrinterUnitConvert.Convert(offsetX, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
			this.OffsetX = offsetX;
			double dOffsY = System.Drawing.Printing.PrinterUnitConvert.Convert(offsetY, System.Drawing.Printing.PrinterUnit.Display, System.Drawing.Printing.PrinterUnit.TenthsOfAMillimeter);
			this.OffsetY = offsetY;

			ProcessReportObject();
		}

		protected override void ProcessReportObject()
		{
			// Runs first, so a repeated call frees the bitmap made by the previous call before
			// replacing it.
			DisposeReportImageIfNeeded();

			reportObject.Image = GetOrCreateReportImage();

			if (image == null)
			{
				reportObject.Size = new Size(0, 0);
			}
			else
			{
				// Example: an 800 by 600 metafile with factor 2 gives a 400 by 300 box; the int
				// cast drops any fractional part.
				reportObject.Size = new Size((int)(image.Size.Width / this.qualityScaleFactor), (int)(image.Size.Height / this.qualityScaleFactor));
			}

			reportObject.BorderColor = System.Drawing.Color.Transparent;
			reportObject.BorderWidth = 0;
			reportObject.Borders = DevExpress.XtraPrinting.BorderSide.None;
			reportObject.Sizing = DevExpress.XtraPrinting.ImageSizeMode.StretchImage;
		}

		/// <summary>
		/// Returns the metafile unless conversion is on and yields a bitmap that BitmapIsBlank
		/// accepts. A blank bitmap is disposed, and any exception is logged and swallowed, so in
		/// both cases the metafile is the fallback.
		/// </summary>
		private Image GetOrCreateReportImage()
		{
			Image image = this.image;

			if (convertMetafileToBitmap)
			{
				try
				{
					Bitmap reportImage = new Bitmap(this.image);
					if (!BitmapIsBlank(reportImage))
					{
						image = (Image)reportImage;
						disposeReportObjectImage = true;
					}
					else
					{
						MarketManager.Core.AppUtils.Logger.Info("ReportImage: Das erzeugte ReportObject-Bitmap war leer. Verwende Metafile.");
						reportImage.Dispose();
					}
				}
				catch (System.Exception exc)
				{
					MarketManager.Core.AppUtils.Logger.Info("ReportImage: Fehler beim erzeugen des ReportObject-Bitmaps (" + exc.Message + ").");
				}
			}

			return image;
		}

		private void DisposeReportImageIfNeeded()
		{
			if (this.disposeReportObjectImage && (this.reportObject != null) && (this.reportObject.Image != null))
			{
				this.reportObject.Image.Dispose();
				this.reportObject.Image = null;
			}
			// Cleared even when nothing was freed, so the next image counts as not owned until
			// GetOrCreateReportImage sets the flag again.
			this.disposeReportObjectImage = false;
		}

		private static bool BitmapIsBlank(Bitmap bitmap)
		{
			bool isBlank = false;
			if(bitmap.Width > 0 && bitmap.Height > 0)
			{
				// Only the pixel at (0,0) is tested: an ARGB value of 0, meaning alpha, red, green
				// and blue are all zero, counts as blank; a bitmap with zero width or height is
				// blank too.
				isBlank = bitmap.GetPixel(0, 0).ToArgb() == 0;
			}
			else
			{
				isBlank = true;
			}

			return isBlank;
		}

		/// <summary>
		/// Frees only a bitmap this class created; the metafile and the picture box are not
		/// disposed here.
		/// </summary>
		public void Dispose()
		{
			if (this.reportObject != null)
			{
				DisposeReportImageIfNeeded();
			}
		}
	}
}
