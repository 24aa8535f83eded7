/*
 * Edits one color, previewed as its translated name painted with delayed data quality. The only
 * region is the box around the text, so the pointer must be over the text for selection and
 * double-click editing. Elsewhere nothing is selected.
 */
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class DelayedEditor : ColorValueEditor
	{
		#region Public

		public DelayedEditor(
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
				// The text is centered in the whole client area, matching the centered rectangle
				// GetTextRectangle built for hit-testing.
				valuePainter.PaintDefault(
					graphics,
					displayName,
					Field.DataQuality.Delayed,
					ClientRectangle,
					0,
					0,
					TextOptions.CenterCenter,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default, false, true));
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
