/*
 * Fills rectangles, ellipses and paths with a bitmap. The constructor may make a flipped copy of
 * the bitmap, converts it to an HBITMAP and creates a GDI pattern brush from it. For the nine
 * fixed-position alignments it also creates an optional solid back brush. FillRectangle draws the
 * bitmap once, either positioned or stretched, through GdiGraphics.DrawBitmap; every other
 * alignment falls back to the base pattern fill. FillEllipse and FillPath turn the shape into a
 * clip region, intersected with any existing clip, then reuse FillRectangle over the shape's
 * bounds and restore the clip afterwards.
 */
using System;
using System.Drawing;


namespace Raldator.Gdi
{
	/// <summary>
	/// Provides objects used to fill the region of a path with a bitmap texture
	/// </summary>
	public class GdiTextureBrush : GdiBrush
	{
		TextureAlignment alignment;

		/// <summary>
		/// Set only after the pattern brush is created; for the flip alignments it holds the
		/// flipped copy, not the caller's bitmap.
		/// </summary>
		Bitmap bitmap = null;
		/// <summary>
		/// Native bitmap made by GetHbitmap and used by the pattern brush; Dispose deletes it.
		/// </summary>
		IntPtr hBitmap = IntPtr.Zero;
		/// <summary>
		/// Solid brush painted beneath the texture; it exists only for the nine fixed-position
		/// alignments, and only when the back color is not Color.Empty.
		/// </summary>
		GdiBrush backBrush = null;

		/// <summary>
		/// Intitalizes a new instance of GdiTextureBrush
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="alignment"></param>
		/// <param name="backColor"></param>
		public GdiTextureBrush(Bitmap bitmap,
			TextureAlignment alignment,
			Color backColor)
			:
			base(BrushStyle.DibPattern, HatchStyle.Horizontal)
		{

			if (bitmap == null)
			{
				throw new ArgumentNullException("bitmap");
			}

			this.alignment = alignment;

			// The flip alignments work on a copy, so the caller's bitmap is never changed.
			switch (this.alignment)
			{

				case TextureAlignment.TileFlipX:
					bitmap = new Bitmap(bitmap);
					bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
					break;

				case TextureAlignment.TileFlipY:
					bitmap = new Bitmap(bitmap);
					// A 180-degree rotation flips both axes, and the extra X flip undoes the
					// horizontal one, leaving only a vertical flip.
					bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
					break;

				case TextureAlignment.TileFlipXY:
					bitmap = new Bitmap(bitmap);
					// A 180-degree rotation with no flip mirrors the bitmap on both axes.
					bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
					break;

				case TextureAlignment.TopLeft:
				case TextureAlignment.TopCenter:
				case TextureAlignment.TopRight:
				case TextureAlignment.LeftCenter:
				case TextureAlignment.Center:
				case TextureAlignment.RightCenter:
				case TextureAlignment.BottomLeft:
				case TextureAlignment.BottomCenter:
				case TextureAlignment.BottomRight:

					// The two-argument constructor passes White, so by default a white back brush
					// fills under positioned textures; passing Color.Empty skips it.
					if (backColor != Color.Empty)
					{
						backBrush = new GdiSolidBrush(backColor);
					}
					break;

				default:
					break;

			}

			// White is the background that GetHbitmap uses for non-opaque pixels.
			hBitmap = bitmap.GetHbitmap(Color.White);

			this.handle = CreatePatternBrush(hBitmap);
			// If CreatePatternBrush fails, the Bitmap property stays null.
			if (this.handle != IntPtr.Zero)
			{
				this.bitmap = bitmap;
			}
		}

		/// <summary>
		/// Intitalizes a new instance of GdiTextureBrush
		/// </summary>
		/// <param name="bitmap"></param>
		/// <param name="alignment"></param>
		public GdiTextureBrush(Bitmap bitmap, TextureAlignment alignment)
			: this(bitmap, alignment, Color.White)
		{ }

		/// <summary>
		/// Intitalizes a new instance of GdiTextureBrush
		/// </summary>
		/// <param name="bitmap"></param>
		public GdiTextureBrush(Bitmap bitmap)
			: this(bitmap, TextureAlignment.Default)
		{ }

		/// <summary>
		/// Gets the Bitmap object associated with this GdiTextureBrush
		/// </summary>
		public Bitmap Bitmap
		{
			get { return bitmap; }
		}

		/// <summary>
		/// Gets the alignment of the texture of this GdiTextureBrush
		/// </summary>
		public TextureAlignment Alignment
		{
			get
			{
				return alignment;
			}
		}

		/// <summary>
		/// Gets the GdiBrush which the texture is drawn over
		/// </summary>
		public GdiBrush BackBrush
		{
			get
			{
				return backBrush;
			}
		}

		/// <summary>
		/// Places the bitmap along one axis of destRectangle. amount is the offset for the
		/// alignment, and None or Near give 0. When the bitmap is larger than the destination,
		/// amount is negative: the destination offset stays 0 and the source is cropped instead,
		/// starting at -amount with its size cut to the destination's size. For example, a bitmap
		/// 100 wide, centered in a destination 60 wide, gives (60-100)/2 = -20, so source X is 20
		/// and source width is 60.
		/// </summary>
		static void CalculatePosition(
			RelativeAlignment alignment,
			bool vertical,
			GdiRectangle sourceRectangle,
			GdiRectangle destRectangle,
			ref Point sourceOffset,
			ref Size sourceSize,
			ref Point destOffset)
		{

			if (vertical)
			{

				int amount = 0;

				switch (alignment)
				{

					case RelativeAlignment.Center:
						amount = (destRectangle.Height - sourceRectangle.Height) / 2;
						break;

					case RelativeAlignment.Far:
						amount = destRectangle.Height - sourceRectangle.Height;
						break;

				}

				if (amount >= 0)
				{
					destOffset.Y = amount;
				}

				else
				{
					sourceOffset.Y = -amount;
					sourceSize.Height = destRectangle.Height;
				}

			}

			else
			{

				int amount = 0;

				switch (alignment)
				{

					case RelativeAlignment.Center:
						amount = (destRectangle.Width - sourceRectangle.Width) / 2;
						break;

					case RelativeAlignment.Far:
						amount = (destRectangle.Width - sourceRectangle.Width);
						break;

				}

				if (amount >= 0)
				{
					destOffset.X = amount;
				}

				else
				{
					sourceOffset.X = -amount;
					sourceSize.Width = destRectangle.Width;
				}

			}

		}

		/// <summary>
		/// (Internal) Fills the interior of a rectangle using this GdiTextureBrush
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="rectangle"></param>
		internal override void FillRectangle(IntPtr hdc, GdiRectangle rectangle)
		{

			// The back brush is painted first, so the texture lands on top of it.
			if (backBrush != null)
			{
				backBrush.FillRectangle(hdc, rectangle);
			}

			BitmapDrawMode mode = BitmapDrawMode.Direct;

			RelativeAlignment xAlign = RelativeAlignment.None;
			RelativeAlignment yAlign = RelativeAlignment.None;

			// Stretch scales the whole bitmap to the rectangle, and the nine positioned cases draw
			// it once at its own size. Any alignment not listed here uses the base pattern-brush
			// fill.
			switch (this.alignment)
			{

				case TextureAlignment.Stretch:
					mode = BitmapDrawMode.Stretch;
					break;

				case TextureAlignment.TopLeft:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Near;
					yAlign = RelativeAlignment.Near;
					break;

				case TextureAlignment.TopCenter:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Near;
					yAlign = RelativeAlignment.Center;
					break;

				case TextureAlignment.TopRight:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Near;
					yAlign = RelativeAlignment.Far;
					break;

				case TextureAlignment.LeftCenter:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Center;
					yAlign = RelativeAlignment.Near;
					break;

				case TextureAlignment.Center:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Center;
					yAlign = RelativeAlignment.Center;
					break;

				case TextureAlignment.RightCenter:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Center;
					yAlign = RelativeAlignment.Far;
					break;

				case TextureAlignment.BottomLeft:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Far;
					yAlign = RelativeAlignment.Near;
					break;

				case TextureAlignment.BottomCenter:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Far;
					yAlign = RelativeAlignment.Center;
					break;

				case TextureAlignment.BottomRight:
					mode = BitmapDrawMode.Direct;
					xAlign = RelativeAlignment.Far;
					yAlign = RelativeAlignment.Far;
					break;

				default:
					base.FillRectangle(hdc, rectangle);
					return;

			}

			// The source starts as the whole bitmap; with Stretch it stays that way and the
			// destination is the full rectangle.
			GdiRectangle sourceRectangle = new GdiRectangle(0, 0, bitmap.Size.Width, bitmap.Size.Height);
			Point sourceOffset = Point.Empty;
			Size sourceSize = sourceRectangle.Size;
			Point destOffset = Point.Empty;

			if (xAlign != RelativeAlignment.None || yAlign != RelativeAlignment.None)
			{
				// xAlign drives the vertical axis and yAlign the horizontal one; this is what puts
				// TopCenter (xAlign Near, yAlign Center) at the top and centered across.
				CalculatePosition(xAlign, true, sourceRectangle, rectangle, ref sourceOffset, ref sourceSize, ref destOffset);
				CalculatePosition(yAlign, false, sourceRectangle, rectangle, ref sourceOffset, ref sourceSize, ref destOffset);
				// The destination shrinks to the cropped source size, so Direct mode copies 1:1.
				// For example, a 40x30 bitmap centered in a 100x100 rectangle at (10,10) gets
				// offsets X 30 and Y 35, giving a destination of (40,45,40,30).
				sourceRectangle = new Rectangle(sourceOffset.X, sourceOffset.Y, sourceSize.Width, sourceSize.Height);
				rectangle = new Rectangle(rectangle.Left + destOffset.X, rectangle.Top + destOffset.Y, sourceRectangle.Width, sourceRectangle.Height);
			}

			GdiGraphics.DrawBitmap(hdc, bitmap, rectangle, sourceRectangle, mode);

		}

		/// <summary>
		/// (Internal) Fills the interior of an ellipse using this GdiTextureBrush
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="rectangle"></param>
		internal override void FillEllipse(IntPtr hdc, GdiRectangle rectangle)
		{

			if (backBrush != null)
			{
				// The back brush fills the ellipse itself, not its bounding box.
				backBrush.FillEllipse(hdc, rectangle);
			}

			GdiGraphicsPath graphicsPath = new GdiGraphicsPath();
			graphicsPath.AddEllipse(rectangle);

			// PathToRegion turns the path that Construct built on hdc into a region.
			graphicsPath.Construct(hdc);
			IntPtr pathRegion = Gdi32.PathToRegion(hdc);

			IntPtr prevRegion = Gdi32.CreateRectRgn(0, 0, 0, 0);
			IntPtr newRegion = IntPtr.Zero;

			// GetClipRgn returns 1 when the DC has a clip region and copies it into prevRegion;
			// the new clip is then the intersection (mode 1 is RGN_AND). With no clip, the ellipse
			// region alone becomes the clip.
			if (Gdi32.GetClipRgn(hdc, prevRegion) == 1)
			{
				newRegion = Gdi32.CreateRectRgn(0, 0, 0, 0);
				Gdi32.CombineRgn(newRegion, prevRegion, pathRegion, 1);
			}

			else
			{
				Gdi32.DeleteObject(prevRegion);
				prevRegion = IntPtr.Zero;
				newRegion = pathRegion;
			}

			Gdi32.SelectClipRgn(hdc, newRegion);

			// This fills the ellipse's bounding box, and the clip keeps only the inside; the call
			// also paints the back brush again, but only within the clip.
			FillRectangle(hdc, rectangle);

			// Put back the earlier clip, or remove clipping when there was none.
			if (prevRegion != IntPtr.Zero)
			{
				Gdi32.SelectClipRgn(hdc, prevRegion);
			}

			else
			{
				Gdi32.SelectClipRgn(hdc, IntPtr.Zero);
			}

			// SelectClipRgn uses a copy of the region, so the region handles can be deleted once
			// the clip is restored.
			Gdi32.DeleteObject(newRegion);
			Gdi32.DeleteObject(prevRegion);
			Gdi32.DeleteObject(pathRegion);

		}

		/// <summary>
		/// (Internal) Fills the interior of a path using this GdiTextureBrush
		/// </summary>
		/// <param name="hdc"></param>
		/// <param name="path"></param>
		internal override void FillPath(IntPtr hdc, GdiGraphicsPath path, object transform)
		{

			if (backBrush != null)
			{
				backBrush.FillPath(hdc, path, transform);
			}

			// Mode 2 is GM_ADVANCED, which SetWorldTransform requires.
			Gdi32.SetGraphicsMode(hdc, 2);

			GdiTransform.XForm prevTransform = new GdiTransform.XForm();
			// Save the current world transform so it can be restored at the end.
			Gdi32.GetWorldTransform(hdc, out prevTransform);
			// Start from a fresh GdiTransform's value and use the caller's transform only when it
			// is a GdiTransform; null or any other object is ignored.
			GdiTransform.XForm currTransform = new GdiTransform().Transform;

			if (transform is GdiTransform)
			{
				currTransform = ((GdiTransform)transform).Transform;
			}

			Gdi32.SetWorldTransform(hdc, ref currTransform);

			// The path is built under the chosen transform, so the region from PathToRegion comes
			// out already transformed, in device units.
			path.Construct(hdc);

			GdiRectangle pathBounds = new GdiRectangle();

			IntPtr pathRegion = Gdi32.PathToRegion(hdc);
			// The region's bounding box becomes the rectangle in which FillRectangle positions or
			// stretches the texture.
			Gdi32.GetRgnBox(pathRegion, out pathBounds);

			// The region bounds are in device coordinates, so the fill runs without a world
			// transform.
			GdiTransform.XForm identityTransform = new GdiTransform().Transform;
			Gdi32.SetWorldTransform(hdc, ref identityTransform);

			IntPtr prevRegion = Gdi32.CreateRectRgn(0, 0, 0, 0);
			IntPtr newRegion = IntPtr.Zero;

			// Same clip handling as FillEllipse: intersect with an existing clip, or use the path
			// region alone.
			if (Gdi32.GetClipRgn(hdc, prevRegion) == 1)
			{
				newRegion = Gdi32.CreateRectRgn(0, 0, 0, 0);
				Gdi32.CombineRgn(newRegion, prevRegion, pathRegion, 1);
			}

			else
			{
				Gdi32.DeleteObject(prevRegion);
				prevRegion = IntPtr.Zero;
				newRegion = pathRegion;
			}

			Gdi32.SelectClipRgn(hdc, newRegion);

			// Positioned alignments are placed relative to the path's device-space bounding box.
			FillRectangle(hdc, pathBounds);

			if (prevRegion != IntPtr.Zero)
			{
				Gdi32.SelectClipRgn(hdc, prevRegion);
			}

			else
			{
				Gdi32.SelectClipRgn(hdc, IntPtr.Zero);
			}

			// Restore the saved world transform only after the clip has been put back.
			Gdi32.SetWorldTransform(hdc, ref prevTransform);

			Gdi32.DeleteObject(newRegion);
			Gdi32.DeleteObject(prevRegion);
			Gdi32.DeleteObject(pathRegion);

		}

		/// <summary>
		/// Releases resources used by this GdiTextureBrush
		/// </summary>
		public override void Dispose()
		{

			// Both fields are cleared, so a second Dispose skips this block; the pattern brush
			// handle is not deleted here, and base.Dispose runs last.
			if (this.bitmap != null && hBitmap != IntPtr.Zero)
			{

				Gdi32.DeleteObject(hBitmap);

				hBitmap = IntPtr.Zero;
				bitmap = null;

			}

			if (backBrush != null)
			{
				backBrush.Dispose();
				backBrush = null;
			}

			base.Dispose();

		}

		/// <summary>
		/// Position along one axis for CalculatePosition: None and Near keep offset 0, while Center
		/// and Far move the bitmap to the middle or the far end.
		/// </summary>
		enum RelativeAlignment
		{
			None = 0,
			Near = 1,
			Center = 2,
			Far = 3
		}

	}
}
