/*
 * Draws a hue/saturation picker in which each pixel's hue comes from its x position and its
 * saturation from its y position, at the current lightness. Pressing or dragging with the left
 * button sets Hue and Saturation from the pointer. The rendered image is cached in a bitmap that
 * is built on demand when painting and discarded whenever the size or Lightness changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
	internal class HueAndSaturationControl : Control
	{
		public event EventDelegate<HueAndSaturationControl, int> HueChanged;
		private void OnHueChanged(int hue)
		{
			if (HueChanged != null)
			{
				HueChanged(this, hue);
			}
		}

		public event EventDelegate<HueAndSaturationControl, float> SaturationChanged;
		private void OnSaturationChanged(float saturation)
		{
			if (SaturationChanged != null)
			{
				SaturationChanged(this, saturation);
			}
		}

		private int hue = 0;
		private float saturation = 0.5f;
		private float lightness = 0.5f;

		private const int raster = 2;

		private Bitmap bitmap = null;
		private Bitmap Bitmap
		{
			get
			{
				if (bitmap == null)
				{
					CreateBitmap();
				}
				return bitmap;
			}
		}

		public int Hue
		{
			get
			{
				return hue;
			}
			set
			{
				if (value < 0 || value > 359)
				{
					throw new ArgumentOutOfRangeException("Hue");
				}

				// HueChanged is raised only when the value actually differs, so assigning the
				// current hue again raises nothing.
				bool isChanged = (value != hue);
				hue = value;
				if (isChanged)
				{
					OnHueChanged(hue);
				}
			}
		}

		public float Saturation
		{
			get
			{
				return saturation;
			}
			set
			{
				if (value < 0.0f || value > 1.0f)
				{
					throw new ArgumentOutOfRangeException("Saturation");
				}

				bool isChanged = (value != saturation);
				saturation = value;

				if (isChanged)
				{
					OnSaturationChanged(saturation);
				}
			}
		}

		public float Lightness
		{
			get
			{
				return lightness;
			}
			set
			{
				if (value < 0.0f || value > 1.0f)
				{
					throw new ArgumentOutOfRangeException("Lightness");
				}

				// Lightness raises no event; instead the cached image is discarded and the control
				// repainted, so the gradient is redrawn at the new lightness.
				lightness = value;
				DisposeHelper.Dispose(ref bitmap);
				Invalidate();
			}
		}

		private static int GetHue(int x, int width)
		{
			// Callers pass width - 1, so the last column maps to 359; with a 100-pixel-wide
			// control, x = 50 gives round(359 * 50 / 99) = 181.
			var result = (int)Math.Round((359.0f * x / width), 0);
			return result;
		}

		private static float GetSaturation(int y, int height)
		{
			// The top row is full saturation and the bottom row zero; with a 101-pixel-high
			// control, y = 25 gives 1 - 25 / 100 = 0.75.
			var result = 1.0f - 1.0f * y / height;
			return result;
		}

		private void CreateBitmap()
		{
			Size size = ClientSize;
			bitmap = new Bitmap(size.Width, size.Height);

			// SetPixel is called once per pixel, so a rebuild costs time in proportion to the
			// client area.
			for (int x = 0; x < size.Width; x++)
			{
				for (int y = 0; y < size.Height; y++)
				{
					int h = GetHue(x, size.Width - 1);
					float s = GetSaturation(y, size.Height - 1);
					Color color = HSLColor.FromHSL(h, s, lightness);
					bitmap.SetPixel(x, y, color);
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			DisposeHelper.Dispose(ref bitmap);
			base.OnSizeChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.DrawImageUnscaled(Bitmap, ClientRectangle.Location);
		}

		private void UpdateHueAndSaturation(Point location)
		{
			Size size = ClientSize;

			// The bounds checks keep the computed values inside the setters' ranges, so dragging
			// outside the control leaves that component unchanged instead of throwing.
			if (location.X > 0 && location.X < size.Width)
			{
				Hue = GetHue(location.X, size.Width - 1);
			}

			if (location.Y > 0 && location.Y < size.Height)
			{
				Saturation = GetSaturation(location.Y, size.Height - 1);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				UpdateHueAndSaturation(e.Location);
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				UpdateHueAndSaturation(e.Location);
			}
			base.OnMouseMove(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				DisposeHelper.Dispose(ref bitmap);
			}

			base.Dispose(disposing);
		}
	}
}
