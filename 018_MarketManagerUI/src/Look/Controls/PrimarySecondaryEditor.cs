/*
 * Edits the primary and secondary colors of one field-change direction chosen by the value's name:
 * up, neutral or down. The left half shows the translated direction label drawn with
 * PaintFieldChange, and the right half shows bars drawn with PaintBars. Of the three hit regions,
 * the left label and the right half edit Color0, and the label box inside the right half edits
 * Color1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class PrimarySecondaryEditor : ColorCoupleValueEditor
	{
		#region Private

		private FieldChange fieldChange;
		private string textLeft;
		private string textRight;

		private Rectangle rectangleLeft;
		private Rectangle rectangleRight;

		#endregion Private

		#region Public

		public PrimarySecondaryEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorCoupleValue value)
			: base(controlPainter, valuePainter, value)
		{
			fieldChange = GetFieldChange(value.Name);
			// Used only to size the text hit region in the right half; PaintBars is given its own
			// text.
			textRight = "100.00";

			// Without a translation table textLeft stays null. With one, the key is built from the
			// enum name, so PositiveValue looks up "PrimarySecondaryEditor.Up".
			Translations translations = AppUtils.Translations;
			if (translations != null)
				textLeft = translations["PrimarySecondaryEditor." + fieldChange.ToString()];
		}

		/// <summary>
		/// Matches the EditValue mapping below: regions 0 and 1 belong to the first color, region 2
		/// to the second.
		/// </summary>
		protected override Int32? SelectedPropertyBundleIndex
		{
			get
			{
				Int32? selectedRectangle = SelectedRectangle;
				if (selectedRectangle != null)
				{
					switch ((int)selectedRectangle)
					{
						case 0:
						case 1:
							return 0;
						case 2:
							return 1;
					}
				}
				return null;
			}
		}

		private static FieldChange GetFieldChange(string name)
		{
			switch (name)
			{
				case "PositiveValue":
					return FieldChange.Up;
				case "NeutralValue":
					return FieldChange.Neutral;
				case "NegativeValue":
					return FieldChange.Down;
				default:
					throw new ArgumentException("Invalid name in PrimarySecondaryEditor.");
			}
		}

		/// <summary>
		/// The left half is rounded up. A width of 101 gives a left half of (0, 0, 51, h) and a
		/// right half starting at 51 with width 50, so the two halves always add up to the full
		/// width.
		/// </summary>
		protected override void CreateRectangles()
		{
			Rectangle rectangle = ClientRectangle;
			rectangleLeft = new Rectangle(
				rectangle.X,
				rectangle.Y,
				(int)Math.Ceiling(rectangle.Width / 2.0f),
				rectangle.Height);
			rectangleRight = new Rectangle(
				rectangleLeft.Right,
				rectangle.Y,
				rectangle.Width - rectangleLeft.Width,
				rectangle.Height);

			// Region 2 lies inside region 1 and comes last, so the reverse hit-test in
			// SetSelection picks the right-hand label over the bar area around it.
			rectangles = new Rectangle[]
				{
					GetTextRectangle(rectangleLeft, textLeft),
					rectangleRight,
					GetTextRectangle(rectangleRight, textRight)
				};
		}

		protected override void EditValue(int selectedRegion)
		{
			Color color;
			switch (selectedRegion)
			{
				case 0:
				case 1: color = value.Color0; break;
				case 2: color = value.Color1; break;
				default: throw new ArgumentOutOfRangeException("selectedRegion");
			}
			if (ColorSelector.ShowDialog(ref color))
			{
				switch (selectedRegion)
				{
					case 0:
					case 1: value.Color0 = color; break;
					case 2: value.Color1 = color; break;
				}
				OnValueEdited();
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				valuePainter.PaintFieldChange(
					graphics,
					textLeft,
					fieldChange,
					rectangleLeft,
					0,
					0,
					TextOptions.CenterCenter,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));
				valuePainter.PaintBars(
					graphics,
					100,
					100,
					"000.00",
					0,
					fieldChange,
					rectangleRight,
					0,
					0,
					TextOptions.CenterCenter,
					0,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
