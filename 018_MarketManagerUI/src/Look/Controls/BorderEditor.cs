/*
 * Edits the single border color and previews it as a frame. The whole client area is filled with
 * the border color, then the default scheme with the translated name is painted 5 pixels in,
 * leaving a 5-pixel band visible. The one region covers the whole control, so a double-click
 * anywhere opens the color dialog.
 */
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class BorderEditor : ColorValueEditor
	{
		#region Public

		public BorderEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorValue value)
			: base(controlPainter, valuePainter, value)
		{
		}

		#endregion Public

		#region Protected

		protected override void CreateRectangles()
		{
			rectangles = new Rectangle[]
				{
					ClientRectangle
				};
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				Rectangle outerRectangle = ClientRectangle;
				valuePainter.FillRectangle(graphics, outerRectangle, PainterColors.Border);

				Rectangle innerRectangle = outerRectangle;
				// Negative inflation shrinks the rectangle by 5 on each side, so 100 by 40 becomes
				// (5, 5, 90, 30).
				innerRectangle.Inflate(-5, -5);
				valuePainter.PaintDefault(
					graphics,
					displayName,
					Field.DataQuality.Good,
					innerRectangle,
					0,
					0,
					TextOptions.CenterCenter,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
