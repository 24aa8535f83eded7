/*
 * Lets the user pick the two colours of a chart colour pair by clicking a sample tile that is
 * painted in the current colours. CreateRectangles gives one rectangle per region, EditValue opens
 * the colour dialog for the chosen region and writes the result back, and OnPaint redraws the
 * sample.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Edits a chart's background and foreground pair: the tile is painted in the background
	/// colour with the name in the foreground colour; region 0 is the background, region 1 the
	/// text.
	/// </summary>
	internal class ChartColorCoupleEditor : ColorCoupleValueEditor
	{
		private const string translationPrefix = "ChartColorCoupleEditor.";

		private string displayName;

		public ChartColorCoupleEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorCoupleValue value)
			: base(controlPainter, valuePainter, value)
		{
			// Translated once, so the tile keeps this text for the life of the editor.
			displayName = GetTranslation(translationPrefix, value.Name);
		}

		protected override void CreateRectangles()
		{
			Rectangle rectangle = ClientRectangle;
			// The array position must match the region numbers that EditValue handles.
			rectangles = new Rectangle[]
				{
					rectangle,
					GetTextRectangle(rectangle, displayName),
				};
		}

		protected override void EditValue(int selectedRegion)
		{
			Color color;
			switch (selectedRegion)
			{
				case 0: color = value.Color0; break;
				case 1: color = value.Color1; break;
				// Any other region throws before the dialog opens.
				default: throw new ArgumentOutOfRangeException("selectedRegion");
			}
			// Only an accepted dialog stores the colour, raises OnValueEdited and repaints;
			// cancelling leaves the value unchanged. The inner switch needs no default because the
			// first one has already rejected every other region.
			if (ColorSelector.ShowDialog(ref color))
			{
				switch (selectedRegion)
				{
					case 0: value.Color0 = color; break;
					case 1: value.Color1 = color; break;
				}
				OnValueEdited();
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(value.Color0);
			TextRenderer.DrawText(e.Graphics, displayName, Font, ClientRectangle, value.Color1, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			// Selection and border are drawn last, on top of the fill and the text.
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}
	}
}
