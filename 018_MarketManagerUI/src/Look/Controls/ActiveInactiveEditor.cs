/*
 * Edits a pair of colors for a rating-style value, previewed as five symbols of which three are
 * drawn active. The constructor picks stars, diamonds or crowns from the value's name.
 * CreateRectangles splits the preview into an active hit region and an inactive one. A left
 * double-click on a region, routed through ValueEditorBase, opens the color dialog for Color0 or
 * Color1, and an accepted change raises ValueEdited and repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class ActiveInactiveEditor : ColorCoupleValueEditor
	{
		/// <summary>
		/// Total number of symbols drawn. Together with activeCount it sets the 3:2 width split of
		/// the two hit regions.
		/// </summary>
		private const int maxCount = 5;
		private const int activeCount = 3;
		private const int margin = 5;

		private enum PaintMode
		{
			Stars,
			Diamonds,
			Crowns
		}

		#region Private

		private PaintMode paintMode;

		#endregion Private

		#region Public

		public ActiveInactiveEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorCoupleValue value)
			: base(controlPainter, valuePainter, value)
		{
			// An unrecognised name makes GetPaintMode throw ArgumentException, so construction
			// fails instead of leaving the paint mode unset.
			paintMode = GetPaintMode(value.Name);
		}

		private static PaintMode GetPaintMode(string name)
		{
			switch (name)
			{
				case "StarValue":
					return PaintMode.Stars;
				case "DiamondValue":
					return PaintMode.Diamonds;
				case "CrownValue":
					return PaintMode.Crowns;
				default:
					throw new ArgumentException("Invalid name in ActiveInactiveEditor.");
			}
		}

		/// <summary>
		/// Each symbol is treated as a square as tall as the inner height. For a 200 by 30 client,
		/// height is 20 and x is 50, so the active region is (50, 5, 60, 20) and the inactive one
		/// is (110, 5, 40, 20). Both are centered horizontally with a 5-pixel gap above and below.
		/// </summary>
		protected override void CreateRectangles()
		{
			Rectangle rectangle = ClientRectangle;
			int height = rectangle.Height - 10;
			int width0 = activeCount * height;
			int width1 = (maxCount - activeCount) * height;
			int y = (rectangle.Height - height) / 2;
			int x = (rectangle.Width - (width0 + width1)) / 2;

			int x1 = x + width0;

			rectangles = new Rectangle[]
				{
					new Rectangle(x, y, width0, height),
					new Rectangle(x1, y, width1, height)
				};
		}

		/// <summary>
		/// Region 0 (the active symbols) edits Color0 and region 1 (the inactive symbols) edits
		/// Color1. Cancelling the dialog leaves the value untouched and raises nothing.
		/// </summary>
		protected override void EditValue(int selectedRegion)
		{
			Color color;
			switch (selectedRegion)
			{
				case 0: color = value.Color0; break;
				case 1: color = value.Color1; break;
				default: throw new ArgumentOutOfRangeException("selectedRegion");
			}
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
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				switch (paintMode)
				{
					case PaintMode.Stars:
						valuePainter.PaintStars(
							graphics,
							maxCount,
							activeCount,
							true,
							Field.DataQuality.Good,
							ClientRectangle,
							margin,
							margin,
							TextAlignment.CenterCenter,
							new PainterOptions(PainterFont.None, PainterColors.Default));
						break;
					case PaintMode.Diamonds:
						valuePainter.PaintDiamonds(
							graphics,
							maxCount,
							activeCount,
							true,
							Field.DataQuality.Good,
							ClientRectangle,
							margin,
							margin,
							TextAlignment.CenterCenter,
							new PainterOptions(PainterFont.None, PainterColors.Default));
						break;
					case PaintMode.Crowns:
						valuePainter.PaintCrowns(
							graphics,
							maxCount,
							activeCount,
							true,
							Field.DataQuality.Good,
							ClientRectangle,
							margin,
							margin,
							TextAlignment.CenterCenter,
							new PainterOptions(PainterFont.None, PainterColors.Default));
						break;
				}
				// Selection and border are painted after the symbols so they overlay them.
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
