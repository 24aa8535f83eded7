/*
 * Edits the background and foreground colors of one named painter color scheme, shown as its
 * translated name drawn in that scheme. The whole client area is region 0 and the centered text
 * box is region 1. Hit-testing in ValueEditorBase scans regions from last to first, so pointing at
 * the text selects the foreground and pointing elsewhere selects the background. A double-click
 * then edits Color1 or Color0 respectively.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class BackgroundForegroundEditor : ColorCoupleValueEditor
	{
		#region Private

		private const string translationPrefix = "BackgroundForegroundEditor.";

		private PainterOptions painterOptions;
		private string displayName;

		#endregion Private

		#region Public

		public BackgroundForegroundEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorCoupleValue value)
			: base(controlPainter, valuePainter, value)
		{
			string name = value.Name;
			painterOptions = GetPainterOptions(name);
			displayName = GetTranslation(translationPrefix, name);
		}

		/// <summary>
		/// Maps the value's name to the PainterColors entry used for the preview. Any name outside
		/// the eight listed throws ArgumentException, which aborts construction.
		/// </summary>
		private static PainterOptions GetPainterOptions(string name)
		{
			PainterColors c;
			switch (name)
			{
				case "Default":
					c = PainterColors.Default;
					break;
				case "Alternate":
					c = PainterColors.Alternate;
					break;
				case "Selection":
					c = PainterColors.Selection;
					break;
				case "Highlight":
					c = PainterColors.Highlight;
					break;
				case "TableHeader":
					c = PainterColors.TableHeader;
					break;
				case "Input":
					c = PainterColors.Input;
					break;
				case "Error":
					c = PainterColors.Error;
					break;
				case "Disabled":
					c = PainterColors.Disabled;
					break;
				default:
					throw new ArgumentException("Invalid name in BackgroundForegroundEditor.");
			}
			return new PainterOptions(PainterFont.AppearancesEditor, c);
		}

		protected override void CreateRectangles()
		{
			Rectangle rectangle = ClientRectangle;

			// Order matters: the text rectangle lies inside the full rectangle and must come last
			// so it wins the reverse hit-test.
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
				// The preview spans the full client area with zero margins, matching region 0, and
				// uses the scheme chosen in the constructor.
				valuePainter.PaintDefault(
					graphics,
					displayName,
					Field.DataQuality.Good,
					ClientRectangle,
					0,
					0,
					TextOptions.CenterCenter,
					painterOptions);
				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
