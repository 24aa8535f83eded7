/*
 * Edits one chart series color, previewed as a chart bar drawn for the series number taken from
 * the value's name. The whole control is one region, so a double-click anywhere edits the color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class ChartSeriesColorEditor : ColorValueEditor
	{
		#region Private

		private int index;

		#endregion Private

		#region Public

		public ChartSeriesColorEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorValue value)
			: base(controlPainter, valuePainter, value)
		{
			string name = value.Name;
			// Only the last character is parsed, so a name ending in "3" gives index 3. A name
			// ending in a non-digit makes Int32.Parse throw FormatException, and an empty name
			// makes Substring throw.
			index = Int32.Parse(name.Substring(name.Length - 1));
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
				valuePainter.PaintChartBar(
					graphics,
					index,
					ClientRectangle,
					0);
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
