/*
 * Shows a color as a filled swatch with a one-pixel border and lets the user change it by
 * double-clicking, which opens the color dialog. Assigning Color, from code or from the dialog,
 * raises ColorChanged with the new color and repaints, but only when the value actually differs.
 */
using System.Drawing;
using System.Windows.Forms;

using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
	public class ColorControl : Control
	{
		#region Private

		private Color borderColor = Color.Black;
		private Color color = Color.Empty;

		#endregion Private

		#region Events

		public event EventDelegate<ColorControl, Color> ColorChanged;

		private void OnColorChanged()
		{
			if (ColorChanged != null)
				ColorChanged(this, color);
		}

		#endregion Events

		#region Public

		public Color BorderColor
		{
			get { return borderColor; }
			set
			{
				if (value != borderColor)
				{
					borderColor = value;
					Invalidate();
				}
			}
		}

		public Color Color
		{
			get { return color; }
			set
			{
				if (value != color)
				{
					color = value;
					OnColorChanged();
					Invalidate();
				}
			}
		}

		#endregion Public

		#region Protected

		/// <summary>
		/// The swatch color is filled here instead of the standard background, so BackColor has no
		/// effect on what is drawn.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Do not call base
			using (Brush brush = new SolidBrush(color))
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle rectangle = ClientRectangle;

			// DrawRectangle draws one pixel beyond the given width and height, so shrinking by one
			// keeps the right and bottom edges inside the control.
			if (rectangle.Width > 0) rectangle.Width -= 1;
			if (rectangle.Height > 0) rectangle.Height -= 1;

			using (Pen borderPen = new Pen(borderColor))
			{
				e.Graphics.DrawRectangle(borderPen, rectangle);
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);

			// A copy is passed, so a cancelled dialog leaves color untouched and raises no event.
			Color tempColor = color;
			if (ColorSelector.ShowDialog(ref tempColor))
				Color = tempColor;
		}

		#endregion Protected
	}
}
