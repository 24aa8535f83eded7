/*
 * Edits one color, previewed as the translated name painted in the link colors. Only the centered
 * text box is a hit region, so selection and double-click editing work only while the pointer is
 * over the text.
 */
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class LinkEditor : ColorValueEditor
	{
		#region Public

		public LinkEditor(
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
					GetTextRectangle(ClientRectangle, displayName)
				};
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				// Painted over the whole client area with centered text, so it lines up with the
				// text rectangle used for hit-testing.
				valuePainter.PaintDefault(
					graphics,
					displayName,
					Field.DataQuality.Good,
					ClientRectangle,
					0,
					0,
					TextOptions.CenterCenter,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Link));
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
