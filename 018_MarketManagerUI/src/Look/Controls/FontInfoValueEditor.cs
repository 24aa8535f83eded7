/*
 * Edits one font setting, showing the translated setting name above the font's description text as
 * two centered lines. The whole control is a single region, so a double-click anywhere opens the
 * font dialog. The monospaced flag is passed to the dialog when the value is named
 * "MonospacedFont". An accepted choice is stored back, ValueEdited is raised and the control
 * repaints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal class FontInfoValueEditor : ValueEditorBase<EditableAppearances.FontInfoValue>
	{
		#region Private

		private const string translationPrefix = "FontInfoValueEditor.";

		private string displayName;

		#endregion Private

		#region Public

		public FontInfoValueEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.FontInfoValue value)
			: base(controlPainter, valuePainter)
		{
			if (value == null) throw new ArgumentNullException("value");

			Value = value;

			displayName = GetTranslation(translationPrefix, value.Name);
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

		protected override void EditValue(int selectedRegion)
		{
			FontInfo fontInfo = value.FontInfo;
			bool isMonospaced = (value.Name == "MonospacedFont");
			// fontInfo is passed by reference, and the value is written back only when the dialog
			// reports acceptance.
			if (FontSelector.ShowDialog(isMonospaced, ref fontInfo))
			{
				value.FontInfo = fontInfo;
				OnValueEdited();
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (GdiGraphics graphics = new GdiGraphics(e.Graphics, false))
			{
				Rectangle rectangle = ClientRectangle;
				// The default fill goes first so both text lines are drawn on it.
				valuePainter.FillRectangle(graphics, rectangle, PainterColors.Default);

				// Names
				TextOptions textOptions = new TextOptions(TextAlignment.CenterCenter, true, true);
				PainterOptions painterOptions = new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default);
				int margin = 2;
				int height = valuePainter.GetTextMetric(graphics, painterOptions.Font).Height;
				// Centers a block two lines tall. With a client height of 40 and a text height of
				// 14, y is 6, so the name occupies 6 to 20 and the font description 20 to 34. Both
				// lines are inset 2 pixels left and right.
				int y = (rectangle.Height - 2 * height) / 2;
				Rectangle nameRectangle = new Rectangle(
					margin,
					y,
					rectangle.Width - 2 * margin,
					height);
				valuePainter.PaintDefault(
					graphics,
					displayName,
					Field.DataQuality.Good,
					nameRectangle,
					0,
					0,
					textOptions,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));
				y += height;

				Rectangle valueRectangle = new Rectangle(
					margin,
					y,
					rectangle.Width - 2 * margin,
					height);
				// Reads the value's current FontInfo, so the Invalidate in EditValue makes a new
				// choice show up here.
				valuePainter.PaintDefault(
					graphics,
					value.FontInfo.GetDisplayText(),
					Field.DataQuality.Good,
					valueRectangle,
					0,
					0,
					textOptions,
					new PainterOptions(PainterFont.AppearancesEditor, PainterColors.Default));

				PaintSelection(graphics);
				PaintBorder(graphics);
			}
		}

		#endregion Protected
	}
}
