/*
 * Paints fixed sample layouts through a ContentPainter so a theme's content styles can be seen
 * side by side. Setting ContentAppearance builds the painter and invalidates the control. OnPaint
 * then runs PaintInternal, which draws through a GdiGraphics built from CreateGraphics and kept
 * until the next size change or disposal, instead of using the Graphics in PaintEventArgs.
 * PaintInternal only routes to PaintInternalThemeTest; the other PaintInternal* routines lay out
 * painter, SRRI, chart and image samples in the same way. Rows are stacked with Offset, which
 * advances a y counter by ref, so each call moves one slot down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Raldator.Util;
using MarketManager.Data.Fields;
using MarketManager.Ui.Images;

namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// A UserControl that draws its whole client area itself, with no child controls; its drawing
	/// depends on two owned resources, the content painter and the cached GDI wrapper, both
	/// released in Dispose.
	/// </summary>
	internal class DevControlPainter : UserControl
	{
		/// <summary>
		/// Painter built from the current appearance; null until ContentAppearance is given a
		/// value, and while it is null nothing is drawn. Owned by this control: it is disposed when
		/// replaced and in Dispose.
		/// </summary>
		private ContentPainter contentPainter = null;
		/// <summary>
		/// Cached drawing surface, created on first use by the GdiGraphics property and disposed on
		/// every size change so the next paint builds a new one for the new client size.
		/// </summary>
		private GdiGraphics gdiGraphics = null;
		/// <summary>
		/// Designer container created in InitializeComponent and disposed in Dispose; no components
		/// are added to it here.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// InitializeComponent only sets up the container and font scaling; no painter exists yet,
		/// so the control paints nothing until ContentAppearance is assigned.
		/// </summary>
		public DevControlPainter()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Appearance that drives all drawing. The getter returns null when no painter exists and
		/// otherwise casts the painter's Appearance back to this type. The setter always replaces
		/// the painter, even with the same value, and requests a repaint.
		/// </summary>
		public DevControlThemeContentAppearance? ContentAppearance
		{
			get
			{
				if (this.contentPainter != null)
				{
					return (DevControlThemeContentAppearance)this.contentPainter.Appearance;
				}
				return null;
			}
			set
			{
				// The old painter is released before the new one is built, so a painter is never
				// leaked when the appearance changes, and assigning null leaves no painter at all.
				DisposeHelper.Dispose(ref this.contentPainter);

				if (value != null)
				{
					this.contentPainter = new ContentPainter((IContentAppearance)value); // DevControlThemeContentAppearance inherits IContentAppearance
				}
				// Invalidate is needed because nothing else triggers a repaint; the new appearance
				// shows on the next WM_PAINT, and with a null value the control stops drawing.
				this.Invalidate();
			}
		}

		/// <summary>
		/// Lazily creates the drawing wrapper on the first paint after construction or after a
		/// resize. CreateGraphics needs a window handle, so this is only reached from painting,
		/// when the handle exists.
		/// </summary>
		private GdiGraphics GdiGraphics
		{
			get
			{
				if (this.gdiGraphics == null)
				{
					// The graphics object from CreateGraphics is handed to the wrapper together
					// with the true flag; the wrapper is kept across paints, so its lifetime is
					// tied to the field rather than to a single paint call.
					this.gdiGraphics = new GdiGraphics(this.CreateGraphics(), true);
				}
				return this.gdiGraphics;
			}
		}

		/// <summary>
		/// Window creation parameters pass through the GdiGraphics helper before the handle is
		/// made. The cached wrapper draws on a graphics object that outlives one paint, and the
		/// helper is applied at handle creation, so it affects every window this control creates.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// GdiGraphics here names the type, not the property of the same name, because a
				// static method is called on it.
				GdiGraphics.ModifyCreateParamsForPersistentGdiDc(createParams);
				return createParams;
			}
		}

		/// <summary>
		/// A resize makes the cached surface stale, so it is dropped here and rebuilt by the
		/// property on the next paint.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			// Disposal happens before base.OnSizeChanged raises SizeChanged, so the cached surface
			// is already gone when handlers of that event run.
			DisposeHelper.Dispose(ref this.gdiGraphics);

			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Background erasing is suppressed so the window is not cleared before each paint; the
		/// theme test fills the full client rectangle itself as its first step. With no painter,
		/// the previous pixels stay as they are.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Ignore
		}

		/// <summary>
		/// The PaintEventArgs and its clip rectangle are ignored; every paint redraws the whole
		/// client area through the cached GdiGraphics.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			this.PaintInternal();
		}

		/// <summary>
		/// Fills a sample cell with the given colors and, when border is true, outlines it with the
		/// Border colors. The fill comes first so the outline is drawn on top of it.
		/// </summary>
		private static void PaintRectangle(ContentPainter contentPainter, GdiGraphics gdiGraphics, Rectangle rectangle, PainterColors colors, bool border)
		{
			// Background
			contentPainter.FillRectangle(gdiGraphics, rectangle, colors);

			if (border)
			{
				// Border
				contentPainter.DrawRectangle(gdiGraphics, rectangle, PainterColors.Border);
			}
		}

		/// <summary>
		/// Draws a bar sample for value against maxValue with format "0.00", 2-pixel margins, the
		/// 0.75F factor and near-near text. The border is drawn after the bars so it is not
		/// covered; PaintBarsQL uses the same overload with 0.5F.
		/// </summary>
		private static void PaintBars(ContentPainter contentPainter, GdiGraphics gdiGraphics, double value, double maxValue, Rectangle rectangle, bool border)
		{
			// Background and bars
			contentPainter.PaintBars(gdiGraphics, value, maxValue, "0.00", rectangle, 2, 2, 0.75F, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Default));

			if (border)
			{
				// Border
				contentPainter.DrawRectangle(gdiGraphics, rectangle, PainterColors.Border);
			}
		}

		/// <summary>
		/// Uses the PaintBars overload that takes a FieldChange and text alignment, with zeros for
		/// its two extra numeric arguments. The caller picks alignment per row, so the same bar can
		/// be checked with near, center and far text.
		/// </summary>
		private static void PaintBar(ContentPainter contentPainter, GdiGraphics gdiGraphics, double value, double maxValue, FieldChange fieldChange, Rectangle rectangle, TextOptions textOptions, bool border)
		{
			// Background and bars
			contentPainter.PaintBars(gdiGraphics, value, maxValue, "0.00", 0, fieldChange, rectangle, 2, 2, textOptions, 0, new PainterOptions(PainterFont.Default, PainterColors.Default));

			if (border)
			{
				// Border
				contentPainter.DrawRectangle(gdiGraphics, rectangle, PainterColors.Border);
			}
		}

		/// <summary>
		/// Adds offset to value in place and returns the new value, so the first row lands one step
		/// below the start. For example, y = 10 with offset 25 gives 35, then 60, then 85. Used
		/// inside constructor arguments, it both reads and advances the counter in one expression.
		/// </summary>
		private static int Offset(ref int value, int offset)
		{
			return value += offset;
		}

		/// <summary>
		/// Draws a grid of painter samples in fixed columns 110 pixels apart starting at x = 10,
		/// each column stacking 100 x 20 cells every 25 pixels, and then a few free-placed samples
		/// lower down. Every cell position comes from Offset, so inserting or removing a call
		/// shifts every later row in that column.
		/// </summary>
		private static void PaintInternalPainterTest(ContentPainter contentPainter, GdiGraphics gdiGraphics, Rectangle rectangle)
		{
			// The whole area is filled first because OnPaintBackground does not erase, so old
			// pixels would otherwise show between the sample cells.
			contentPainter.FillRectangle(gdiGraphics, rectangle, PainterColors.Default);

			// Rectangles
			int rectanglesX = 10;
			int rectanglesY = 10;
			int rectanglesHeight = 25;
			Size rectangleSize = new Size(100, 20);
			// Seven bordered cells, one for each color set; with y starting at 10 they sit at y =
			// 35, 60, 85, 110, 135, 160 and 185.
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.Default, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.Alternate, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.Selection, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.Highlight, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.Error, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.TableHeader, true);
			PaintRectangle(contentPainter, gdiGraphics, new Rectangle(rectanglesX, Offset(ref rectanglesY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), PainterColors.TableTextRow, true);

			// Text
			int textX = 120;
			int textY = 10;
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterNear, new PainterOptions(PainterFont.Default, PainterColors.Alternate));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.FarNear, new PainterOptions(PainterFont.Default, PainterColors.Selection));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterNear, new PainterOptions(PainterFont.Default, PainterColors.Highlight));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Error));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterNear, new PainterOptions(PainterFont.TableHeader, PainterColors.TableHeader));
			contentPainter.PaintDefault(gdiGraphics, "Text", Field.DataQuality.Normal, new Rectangle(textX, Offset(ref textY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.FarNear, new PainterOptions(PainterFont.TableTextRow, PainterColors.TableTextRow));

			// Absolute
			int absoluteX = 230;
			int absoluteY = 10;
			contentPainter.PaintAbsolute(gdiGraphics, -123.45, "0.00", new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintAbsolute(gdiGraphics, 0, "0.00", new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintAbsolute(gdiGraphics, 678.9, "0.00", new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.FarNear, new PainterOptions(PainterFont.Default, PainterColors.Default));

			// FieldChange
			Offset(ref absoluteY, rectanglesHeight);
			// The same number, 100.22, is drawn with each of three FieldChange values, so any
			// visual difference comes from the FieldChange argument alone.
			contentPainter.PaintFieldChange(gdiGraphics, 100.22, "0.00", FieldChange.VunoPositiveQuattroNegative, new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.NearNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintFieldChange(gdiGraphics, 100.22, "0.00", FieldChange.Unknown, new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterNear, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintFieldChange(gdiGraphics, 100.22, "0.00", FieldChange.Vuno, new Rectangle(absoluteX, Offset(ref absoluteY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.FarNear, new PainterOptions(PainterFont.Default, PainterColors.Default));

			// Bars
			int barsX = 340;
			int barsY = 10;
			PaintBars(contentPainter, gdiGraphics, -123.45, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, -57.68, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, -17.31, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, 0, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, 2.34, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, 178.9, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);
			PaintBars(contentPainter, gdiGraphics, 195.99, 200, new Rectangle(barsX, Offset(ref barsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), true);

			// FieldChange Bars
			int fcBarsX = 450;
			int fcBarsY = 10;
			PaintBar(contentPainter, gdiGraphics, 12.45, 200, FieldChange.VunoPositiveQuattroNegative, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.NearNear, true);
			PaintBar(contentPainter, gdiGraphics, 15.68, 200, FieldChange.Unknown, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.NearNear, true);
			PaintBar(contentPainter, gdiGraphics, 17.31, 200, FieldChange.Vuno, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.NearNear, true);

			PaintBar(contentPainter, gdiGraphics, -123.45, 200, FieldChange.Unknown, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.CenterNear, true);
			PaintBar(contentPainter, gdiGraphics, 123.45, 200, FieldChange.VunoPositiveQuattroNegative, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.FarNear, true);
			PaintBar(contentPainter, gdiGraphics, 157.68, 200, FieldChange.Unknown, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.FarNear, true);
			PaintBar(contentPainter, gdiGraphics, 179.31, 200, FieldChange.Vuno, new Rectangle(fcBarsX, Offset(ref fcBarsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), TextOptions.FarNear, true);

			// PaintTextAndImage
			int paintTextAndImageX = 560;
			int paintTextAndImageY = 10;
			contentPainter.PaintTextAndImage(gdiGraphics, ImageId.Control_FullQuote, 0, "FullQuote", new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndImage(gdiGraphics, "Table", ImageId.Table_Descending, 0, new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndImage(gdiGraphics, "TopLeft 50px", ImageId.Table_Ascending, 50, new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Near, StringAlignment.Near, true, true), Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndImage(gdiGraphics, "BottomRight 20px", ImageId.Table_Unsorted, 20, new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Far, StringAlignment.Far, true, true), Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, ImageHelper.CountryFlagSize.Px16, "ES", 0, "ES", new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, ImageHelper.CountryFlagSize.Px24, "US", 50, "US", new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, "GB", ImageHelper.CountryFlagSize.Px24, "GB", 50, new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, "TEST", ImageHelper.CountryFlagSize.Px24, "TEST", 0, new Rectangle(paintTextAndImageX, Offset(ref paintTextAndImageY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));

			// MeasureTextAndImage
			int measureTextAndImageX = 670;
			int measureTextAndImageY = 10;
			// Measurement uses the current y before the paint call advances it; only Width is
			// read, so that y difference does not matter. For the first row, measuring at y = 10
			// and painting at y = 35 share the same width.
			int width = contentPainter.MeasureTextAndImage(gdiGraphics, "FullQuote", ImageId.Control_FullQuote, 0, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndImage(gdiGraphics, ImageId.Control_FullQuote, 0, "FullQuote", new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndImage(gdiGraphics, "Table", ImageId.Table_Descending, 0, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndImage(gdiGraphics, "Table", ImageId.Table_Descending, 0, new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndImage(gdiGraphics, "TopLeft 50px", ImageId.Table_Ascending, 50, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Near, StringAlignment.Near, true, true), PainterFont.Default).Width;
			contentPainter.PaintTextAndImage(gdiGraphics, "TopLeft 50px", ImageId.Table_Ascending, 50, new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Near, StringAlignment.Near, true, true), Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndImage(gdiGraphics, "BottomRight 20px", ImageId.Table_Unsorted, 20, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Far, StringAlignment.Far, true, true), PainterFont.Default).Width;
			contentPainter.PaintTextAndImage(gdiGraphics, "BottomRight 20px", ImageId.Table_Unsorted, 20, new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, new TextOptions(StringAlignment.Far, StringAlignment.Far, true, true), Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndCountryFlag(gdiGraphics, "ES", ImageHelper.CountryFlagSize.Px16, "ES", 0, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, ImageHelper.CountryFlagSize.Px16, "ES", 0, "ES", new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndCountryFlag(gdiGraphics, "US", ImageHelper.CountryFlagSize.Px24, "US", 50, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, ImageHelper.CountryFlagSize.Px24, "US", 50, "US", new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndCountryFlag(gdiGraphics, "GB", ImageHelper.CountryFlagSize.Px24, "GB", 50, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, "GB", ImageHelper.CountryFlagSize.Px24, "GB", 50, new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));
			width = contentPainter.MeasureTextAndCountryFlag(gdiGraphics, "TEST", ImageHelper.CountryFlagSize.Px24, "TEST", 0, new Rectangle(measureTextAndImageX, measureTextAndImageY, rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, PainterFont.Default).Width;
			contentPainter.PaintTextAndCountryFlag(gdiGraphics, "TEST", ImageHelper.CountryFlagSize.Px24, "TEST", 0, new Rectangle(measureTextAndImageX, Offset(ref measureTextAndImageY, rectanglesHeight), width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, Field.DataQuality.Normal, new PainterOptions(PainterFont.Default, PainterColors.TableHeader));

			// PaintTrendArrow
			int paintTrendArrowX = 800;
			int paintTrendArrowY = 10;
			contentPainter.PaintTrendArrow(gdiGraphics, -10, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Default));
			contentPainter.PaintTrendArrow(gdiGraphics, -3, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Alternate));
			contentPainter.PaintTrendArrow(gdiGraphics, 0, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Selection));
			contentPainter.PaintTrendArrow(gdiGraphics, 4, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Highlight));
			contentPainter.PaintTrendArrow(gdiGraphics, 10, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Error));
			contentPainter.PaintTrendArrow(gdiGraphics, double.NaN, Field.DataQuality.Normal, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.TableHeader));
			contentPainter.PaintTrendArrow(gdiGraphics, 6, Field.DataQuality.Delayed, new Rectangle(paintTrendArrowX, Offset(ref paintTrendArrowY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), new PainterOptions(PainterFont.None, PainterColors.Default, false, true));

			// Correlations
			int correlationsX = 910;
			int correlationsY = 10;
			contentPainter.PaintCorrelation(gdiGraphics, "-1.00", -1.00, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "-0.75", -0.75, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "-0.50", -0.50, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "-0.25", -0.25, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "0.00", 0.00, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "+0.25", 0.25, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "+0.50", 0.50, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "+0.75", 0.75, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));
			contentPainter.PaintCorrelation(gdiGraphics, "+1.00", 1.00, new Rectangle(correlationsX, Offset(ref correlationsY, rectanglesHeight), rectangleSize.Width, rectangleSize.Height), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default));

			// Paint a dotted line just for reference
			contentPainter.DrawDottedLine(gdiGraphics, new Point(50, 0), new Point(50, 300), PainterColors.Default);

			// The samples below sit at fixed positions, starting at y = 250, below the 205-pixel
			// bottom of the first columns, and are not tied to any row counter.
			Rectangle rect = new Rectangle(10, 250, 50, 75);
			contentPainter.PaintChartBar(gdiGraphics, 3, rect, 5);

			rect = new Rectangle(80, 250, 50, 75);
			contentPainter.PaintChartBarAbsolute(gdiGraphics, -2, rect, 5);

			contentPainter.PaintImageUnscaled(gdiGraphics, ImageId.Control_FullQuote, new Rectangle(150, 250, 20, 20));

			// Stars and diamonds share the same x and count arguments, 5 with 3 and true, in
			// rectangles stacked at y = 250 and y = 340, so their rendering can be compared
			// directly.
			contentPainter.PaintStars(gdiGraphics, 5, 3, true, Field.DataQuality.Normal, new Rectangle(180, 250, 200, 80), 2, 2, TextAlignment.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Selection));
			contentPainter.PaintDiamonds(gdiGraphics, 5, 3, true, Field.DataQuality.Normal, new Rectangle(180, 340, 200, 30), 2, 2, TextAlignment.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Selection));
		}

		/// <summary>
		/// Builds a cell at x with the given size after advancing y by offsetY, so consecutive
		/// calls stack cells offsetY apart. The first call with y = 10 and offsetY = 25 returns a
		/// rectangle at y = 35.
		/// </summary>
		private static Rectangle GetRectangle(int x, ref int y, int offsetY, Size size)
		{
			return new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height);
		}

		/// <summary>
		/// Paints one text cell labelled with the color set's enum name, for example "Selection".
		/// When delayed is true, the label becomes "Delayed" and the data quality and the last
		/// PainterOptions flag change with it.
		/// </summary>
		private static void PaintDefault(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterFont font, PainterColors color, bool delayed)
		{
			string text = color.ToString();
			Field.DataQuality dataQuality = Field.DataQuality.Normal;

			if (delayed)
			{
				text = "Delayed";
				dataQuality = Field.DataQuality.Delayed;
			}
			painter.PaintDefault(graphics, text, dataQuality, GetRectangle(x, ref y, offsetY, size), 2, 2, TextOptions.CenterCenter, new PainterOptions(font, color, true, delayed));
		}

		/// <summary>
		/// Uses the text overload of PaintFieldChange; the label is the enum name followed by a
		/// fixed number, for example "Unknown123,456", so each row names the FieldChange it shows.
		/// </summary>
		private static void PaintFieldChange(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, FieldChange fieldChange)
		{
			string text = fieldChange.ToString() + "123,456";
			painter.PaintFieldChange(graphics, text, fieldChange, GetRectangle(x, ref y, offsetY, size), 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, PainterColors.Default, true, false));
		}

		/// <summary>
		/// A single Delayed text cell, used by the absolute group as its fourth row, with
		/// PainterOptions flags false and true.
		/// </summary>
		private static void PaintDelayed(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color)
		{
			painter.PaintDefault(graphics, "Delayed", Field.DataQuality.Delayed, rectangle, 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, color, false, true));
		}

		/// <summary>
		/// One absolute-value cell, formatted "0.00" and centered in the given color set.
		/// </summary>
		private static void PaintAbsolute(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color, double value)
		{
			painter.PaintAbsolute(graphics, value, "0.00", rectangle, 2, 2, TextOptions.CenterCenter, new PainterOptions(PainterFont.Default, color));
		}

		/// <summary>
		/// Consumes four rows: 123.45, 0 and -678.9 followed by a delayed cell. Four colors
		/// therefore take 16 rows, from y = 35 to 410 when y starts at 10.
		/// </summary>
		private static void PaintAbsolute(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			PaintAbsolute(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, 123.45);
			PaintAbsolute(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, 0);
			PaintAbsolute(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, -678.9);
			PaintDelayed(painter, graphics, GetRectangle(x, ref y, offsetY, size), color);
		}

		/// <summary>
		/// Bars followed by a border in the Border colors; the border is drawn last so it stays
		/// visible over the bars. The 0.5F factor differs from PaintBars above, which passes 0.75F.
		/// </summary>
		private static void PaintBarsQL(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color, double value, double maxValue)
		{
			// Background and bars
			painter.PaintBars(graphics, value, maxValue, "0.00", rectangle, 2, 2, 0.5F, TextOptions.NearNear, new PainterOptions(PainterFont.Default, color));

			// Border
			painter.DrawRectangle(graphics, rectangle, PainterColors.Border);
		}

		/// <summary>
		/// Three bar rows against a maximum of 150: positive, zero and negative. Four color sets at
		/// the call site produce twelve rows.
		/// </summary>
		private static void PaintBarsQL(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			double maxValue = 150;
			PaintBarsQL(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, 123.45, maxValue);
			PaintBarsQL(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, 0, maxValue);
			PaintBarsQL(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, -67.89, maxValue);
		}

		/// <summary>
		/// A FieldChange bar with caller-chosen text alignment, outlined afterwards in the Border
		/// colors so the outline sits on top.
		/// </summary>
		private static void PaintBarsVQ(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, TextOptions textOptions, PainterColors color, FieldChange fieldChange, double value, double maxValue)
		{
			// Background and bar
			painter.PaintBars(graphics, value, maxValue, "0.00", 0, fieldChange, rectangle, 2, 2, textOptions, 0, new PainterOptions(PainterFont.Default, color));
			// Border
			painter.DrawRectangle(graphics, rectangle, PainterColors.Border);
		}

		/// <summary>
		/// Three rows that each change alignment, FieldChange and value together, ending with a
		/// negative value of -19.78 against a maximum of 150.
		/// </summary>
		private static void PaintBarsVQ(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			double maxValue = 150;
			PaintBarsVQ(painter, graphics, GetRectangle(x, ref y, offsetY, size), TextOptions.NearCenter, color, FieldChange.VunoPositiveQuattroNegative, 21.34, maxValue);
			PaintBarsVQ(painter, graphics, GetRectangle(x, ref y, offsetY, size), TextOptions.CenterCenter, color, FieldChange.Unknown, 20.98, maxValue);
			PaintBarsVQ(painter, graphics, GetRectangle(x, ref y, offsetY, size), TextOptions.FarCenter, color, FieldChange.Vuno, -19.78, maxValue);
		}

		/// <summary>
		/// One star cell with the given total and active counts, centered, with true passed for the
		/// painter's flag.
		/// </summary>
		private static void PaintStars(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color, int maxCount, int activeCount)
		{
			painter.PaintStars(graphics, maxCount, activeCount, true, Field.DataQuality.Normal, rectangle, 2, 2, TextAlignment.CenterCenter, new PainterOptions(PainterFont.Default, color));
		}

		/// <summary>
		/// Rows with 0, 3 and 5 of 5 active, covering the empty, partial and full cases in that
		/// order.
		/// </summary>
		private static void PaintStars(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			int maxCount = 5;
			PaintStars(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 0);
			PaintStars(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 3);
			PaintStars(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 5);
		}

		/// <summary>
		/// Same layout as the star cell, using PaintDiamonds.
		/// </summary>
		private static void PaintDiamonds(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color, int maxCount, int activeCount)
		{
			painter.PaintDiamonds(graphics, maxCount, activeCount, true, Field.DataQuality.Normal, rectangle, 2, 2, TextAlignment.CenterCenter, new PainterOptions(PainterFont.Default, color));
		}

		/// <summary>
		/// Diamond rows with 0, 3 and 5 of 5 active.
		/// </summary>
		private static void PaintDiamonds(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			int maxCount = 5;
			PaintDiamonds(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 0);
			PaintDiamonds(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 3);
			PaintDiamonds(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 5);
		}

		/// <summary>
		/// Same layout as the star cell, using PaintCrowns.
		/// </summary>
		private static void PaintCrowns(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle, PainterColors color, int maxCount, int activeCount)
		{
			painter.PaintCrowns(graphics, maxCount, activeCount, true, Field.DataQuality.Normal, rectangle, 2, 2, TextAlignment.CenterCenter, new PainterOptions(PainterFont.Default, color));
		}

		/// <summary>
		/// Crown rows with 0, 3 and 5 of 5 active.
		/// </summary>
		private static void PaintCrowns(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size, PainterColors color)
		{
			int maxCount = 5;
			PaintCrowns(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 0);
			PaintCrowns(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 3);
			PaintCrowns(painter, graphics, GetRectangle(x, ref y, offsetY, size), color, maxCount, 5);
		}

		/// <summary>
		/// Nine correlation cells from -1.00 to +1.00 in steps of 0.25, sharing one PainterOptions
		/// instance. Nine rows at 25 pixels run from y = 35 to 235.
		/// </summary>
		private static void PaintCorrelations(ContentPainter painter, GdiGraphics graphics, int x, ref int y, int offsetY, Size size)
		{
			PainterOptions options = new PainterOptions(PainterFont.Default, PainterColors.Default);
			painter.PaintCorrelation(graphics, "-1.00", -1.00, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "-0.75", -0.75, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "-0.50", -0.50, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "-0.25", -0.25, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "0.00", 0.00, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "+0.25", 0.25, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "+0.50", 0.50, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "+0.75", 0.75, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
			painter.PaintCorrelation(graphics, "+1.00", 1.00, new Rectangle(x, Offset(ref y, offsetY), size.Width, size.Height), 2, 2, TextOptions.CenterCenter, options);
		}

		/// <summary>
		/// The sample sheet actually shown by PaintInternal. Columns start at x = 10 and move right
		/// by 110 each time, giving 10, 120, 230, 340, 450, 560, 670 and 780. Before each group, y
		/// is reset to 10 so every column starts at the same height.
		/// </summary>
		private static void PaintInternalThemeTest(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle)
		{
			painter.FillRectangle(graphics, rectangle, PainterColors.Default);

			// Default
			int defaultX = 10;
			// Spacing between columns: the 100-pixel cell width plus a 10-pixel gap.
			int xSeparator = 100 + 10;
			int y = 10;
			int ySeparator = 25;
			Size size = new Size(100, 20);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Default, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Alternate, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Selection, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Highlight, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Error, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.TableHeader, PainterColors.TableHeader, false);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.TableTextRow, PainterColors.TableTextRow, false);
			// The field change rows continue the same counter, landing at y = 210, 235 and 260
			// after the seven text rows that end at 185.
			PaintFieldChange(painter, graphics, defaultX, ref y, ySeparator, size, FieldChange.VunoPositiveQuattroNegative);
			PaintFieldChange(painter, graphics, defaultX, ref y, ySeparator, size, FieldChange.Unknown);
			PaintFieldChange(painter, graphics, defaultX, ref y, ySeparator, size, FieldChange.Vuno);
			// The delayed cell lands at y = 285.
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Default, PainterColors.Default, true);
			// Consumes a row slot at 310 for a bordered empty cell, so the link row below lands at
			// 335.
			painter.DrawRectangle(graphics, GetRectangle(defaultX, ref y, ySeparator, size), PainterColors.Border);
			PaintDefault(painter, graphics, defaultX, ref y, ySeparator, size, PainterFont.Link, PainterColors.Link, false);

			// Absolute
			defaultX += xSeparator;
			y = 10;
			// Each call paints four rows, so this column grows to sixteen rows.
			PaintAbsolute(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintAbsolute(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);
			PaintAbsolute(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Selection);
			PaintAbsolute(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Highlight);

			// Bars QL
			defaultX += xSeparator;
			y = 10;
			PaintBarsQL(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintBarsQL(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);
			PaintBarsQL(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Selection);
			PaintBarsQL(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Highlight);

			// Bars VQ
			defaultX += xSeparator;
			y = 10;
			// Only two color sets are used here, giving six rows.
			PaintBarsVQ(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintBarsVQ(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);

			// Stars
			defaultX += xSeparator;
			y = 10;
			PaintStars(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintStars(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);
			PaintStars(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Selection);

			// Diamonds
			defaultX += xSeparator;
			y = 10;
			PaintDiamonds(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintDiamonds(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);
			PaintDiamonds(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Selection);

			// Crowns
			defaultX += xSeparator;
			y = 10;
			PaintCrowns(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Default);
			PaintCrowns(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Alternate);
			PaintCrowns(painter, graphics, defaultX, ref y, ySeparator, size, PainterColors.Selection);

			// Correlations
			defaultX += xSeparator;
			y = 10;
			PaintCorrelations(painter, graphics, defaultX, ref y, ySeparator, size);
		}

		/// <summary>
		/// Seven SRRI cells of 200 x 25, all with total 7 and index i from 0 to 6, placed at y = 20
		/// + 45 * i, from 20 to 290. Here y is advanced after each paint rather than through
		/// Offset, so the first cell sits at the start y itself.
		/// </summary>
		private static void PaintInternalSRRI(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle)
		{
			painter.FillRectangle(graphics, rectangle, PainterColors.Default);

			//SRRI
			int x = 20;
			int y = 20;
			int ySeparator = 45;
			Size size = new Size(200, 25);

			var options = new PainterOptions(PainterFont.Default, PainterColors.Default);
			for (int i = 0; i < 7; i++)
			{
				// Both margin arguments are 0 here, unlike the 2-pixel margins used by the other
				// samples.
				painter.PaintSRRI(graphics, 7, i,
					new Rectangle(new Point(x, y), size), 0, 0, options);
				y += ySeparator;

			}
		}

		/// <summary>
		/// Chart primitives at fixed positions: one chart bar, two bar frames, one of them only 5
		/// pixels wide, and four line series. The series use indexes 0 to 3 with different marker
		/// sizes, and the last passes Size.Empty.
		/// </summary>
		private static void PaintInternalChart(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle)
		{
			painter.FillRectangle(graphics, rectangle, PainterColors.Default);
			painter.PaintChartBar(graphics, 3, new Rectangle(50, 50, 300, 30), 5);
			painter.PaintChartBarFrame(graphics, 4, new Rectangle(50, 100, 200, 30), 3, 5);
			painter.PaintChartBarFrame(graphics, 5, new Rectangle(50, 150, 5, 30), 3, 5);
			painter.PaintChartLines(graphics, 0, new Point[] { new Point(50, 250), new Point(100, 270), new Point(150, 225), new Point(300, 250), new Point(400, 200) }, new Size(10, 10));
			painter.PaintChartLines(graphics, 1, new Point[] { new Point(50, 350), new Point(100, 325), new Point(150, 380), new Point(175, 360), new Point(180, 300) }, new Size(6, 24));
			painter.PaintChartLines(graphics, 2, new Point[] { new Point(200, 325), new Point(225, 350), new Point(250, 360), new Point(300, 300), new Point(310, 380) }, new Size(14, 4));
			painter.PaintChartLines(graphics, 3, new Point[] { new Point(500, 100), new Point(550, 350), new Point(400, 400), new Point(450, 300), new Point(500, 380) }, Size.Empty);
		}

		/// <summary>
		/// Checkbox images, first unscaled and then through PaintImage with the Alternate,
		/// Selection, Highlight and Input color sets. Each pair paints the unchecked image and then
		/// the checked one.
		/// </summary>
		private static void PaintInternalImages(ContentPainter painter, GdiGraphics graphics, Rectangle rectangle)
		{
			painter.FillRectangle(graphics, rectangle, PainterColors.Default);
			int x = 10;
			int y = 10;
			int ySeparator = 25;
			Size size = new Size(100, 20);

			// The 100 x 20 rectangle is built from the current x and y. Later rows rebuild it
			// after y grows by 25, so each painted image follows the row counter.
			Rectangle r = new Rectangle(new Point(x, y), size);
			painter.PaintImageUnscaled(graphics, ImageId.Command_CheckBoxUnchecked, r);
			y += ySeparator;
			painter.PaintImageUnscaled(graphics, ImageId.Command_CheckBoxChecked, r);
			y += ySeparator;

			r = new Rectangle(new Point(x, y), size);
			PainterOptions options = new PainterOptions(PainterFont.None, PainterColors.Alternate);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxUnchecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;
			r = new Rectangle(new Point(x, y), size);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxChecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;

			r = new Rectangle(new Point(x, y), size);
			options = new PainterOptions(PainterFont.None, PainterColors.Selection);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxUnchecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;
			r = new Rectangle(new Point(x, y), size);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxChecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;

			r = new Rectangle(new Point(x, y), size);
			options = new PainterOptions(PainterFont.None, PainterColors.Highlight);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxUnchecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;
			r = new Rectangle(new Point(x, y), size);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxChecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;

			r = new Rectangle(new Point(x, y), size);
			options = new PainterOptions(PainterFont.None, PainterColors.Input);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxUnchecked, Field.DataQuality.Normal, r, options);
			y += ySeparator;
			r = new Rectangle(new Point(x, y), size);
			painter.PaintImage(graphics, ImageId.Command_CheckBoxChecked, Field.DataQuality.Normal, r, options);
		}

		/// <summary>
		/// Reads both fields into locals before checking them. The graphics property creates its
		/// object on demand, so in practice the check depends on the painter; without an appearance
		/// nothing is drawn.
		/// </summary>
		private void PaintInternal()
		{
			ContentPainter painter = this.contentPainter;
			GdiGraphics graphics = this.GdiGraphics;

			if ((painter != null) && (graphics != null))
			{
				// Always paints the theme sheet over the full client rectangle; the other sheets
				// are chosen by changing this call.
				PaintInternalThemeTest(painter, graphics, this.ClientRectangle);
			}
		}

		/// <summary>
		/// With disposing true, releases the designer container, the painter and the cached
		/// graphics before the base control. A finalizer call only reaches the base class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this.components != null)
				{
					this.components.Dispose();
				}

				DisposeHelper.Dispose(ref this.contentPainter);
				DisposeHelper.Dispose(ref this.gdiGraphics);
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the designer container and sets font-based autoscaling, the only setup the
		/// constructor performs.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}
	}
}
