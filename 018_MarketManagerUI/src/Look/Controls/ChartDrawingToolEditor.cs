using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Shows the colour of one chart drawing tool ("ChartDrawingToolColor_n"); the whole tile is a
	/// single region.
	/// </summary>
	internal class ChartDrawingToolEditor : ColorValueEditor
	{
		public ChartDrawingToolEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorValue value)
			: base(controlPainter, valuePainter, value)
		{
		}

		protected override void CreateRectangles()
		{
			rectangles = new Rectangle[]
				{
					ClientRectangle
				};
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(value.Color);
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}
	}
}
