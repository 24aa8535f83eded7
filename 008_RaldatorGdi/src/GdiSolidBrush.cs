/*
 * Wraps a solid-color GDI brush whose native handle comes from HandlePool, by way of a definition
 * whose Id is derived from the color's ARGB value. The definition creates the GDI brush lazily, on
 * the first read of its Handle. Each fill call is skipped when the color exactly equals
 * Color.Transparent and otherwise goes to the base brush. Dispose hands the same definition back
 * to the pool and clears the handle.
 */
using System;
using System.Drawing;

namespace Raldator.Gdi
{
	/// <summary>
	/// Provides functionality for filling shapes with a solid color
	/// </summary>
	public class GdiSolidBrush : GdiBrush
	{
		SolidBrushDefinition definition = null;

		/// <summary>
		/// Intitalizes a new instance of GdiSolidBrush
		/// </summary>
		/// <param name="color"></param>
		public GdiSolidBrush(Color color) :
			 base(BrushStyle.Solid, HatchStyle.Horizontal)
		{

			SolidBrushDefinition def = new SolidBrushDefinition(color);
			// Keep the definition only when the pool returned a handle, so Dispose releases only
			// what was actually obtained.
			this.handle = HandlePool<SolidBrushDefinition>.GetHandle(def);

			if (this.handle != IntPtr.Zero)
			{
				this.definition = def;
			}

		}

		/// <summary>
		/// Gets the color of this GdiSolidBrush
		/// </summary>
		public Color Color
		{
			get { return definition.Color; }
		}

		internal override void FillRectangle(IntPtr hdc, GdiRectangle rectangle)
		{

			// Only an exact ARGB match with Color.Transparent (alpha 0 over white RGB) is skipped;
			// for example, alpha 0 over black still reaches the base fill.
			if (Color.ToArgb() == Color.Transparent.ToArgb())
			{
				return;
			}

			base.FillRectangle(hdc, rectangle);
		}

		internal override void FillEllipse(IntPtr hdc, GdiRectangle rectangle)
		{

			if (Color.ToArgb() == Color.Transparent.ToArgb())
			{
				return;
			}

			base.FillEllipse(hdc, rectangle);
		}

		internal override void FillPath(IntPtr hdc, GdiGraphicsPath path, object transform)
		{

			if (Color.ToArgb() == Color.Transparent.ToArgb())
			{
				return;
			}

			base.FillPath(hdc, path, transform);
		}

		internal class SolidBrushDefinition : IHandleDefinition
		{

			public readonly Color Color;

			IntPtr handle = IntPtr.Zero;

			public SolidBrushDefinition(Color color)
			{
				this.Color = color;
			}

			public int Id
			{
				get
				{
					// The Id hashes the decimal string of the ARGB value, so equal colors always
					// give equal Ids.
					return Color.ToArgb().ToString().GetHashCode();
				}
			}

			public IntPtr Handle
			{
				get
				{

					// Create the GDI brush on the first read and reuse it afterwards; a failed
					// create leaves the handle at zero, so the next read tries again.
					if (handle == IntPtr.Zero)
					{
						LogBrush brush = new LogBrush(BrushStyle.Solid, Color, HatchStyle.Horizontal);
						handle = CreateBrushIndirect(ref brush);
					}

					return handle;

				}
			}

		}

		/// <summary>
		/// Releases resources used by this GdiSolidBrush
		/// </summary>
		public override void Dispose()
		{

			// Only a call with a live handle releases anything; zeroing the handle makes a
			// repeated Dispose do nothing.
			if (handle != IntPtr.Zero)
			{

				HandlePool<SolidBrushDefinition>.ReleaseHandle(this.definition);

				handle = IntPtr.Zero;

				GC.SuppressFinalize(this);

			}

		}

	}
}
