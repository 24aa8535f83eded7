/*
 * Base for editors of a single color, holding the value and its translated display name for
 * subclasses to paint. Every region edits the same color, so EditValue ignores the region index.
 * SelectedProperties is always null, so SelectionChanged always reports null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal abstract class ColorValueEditor : ValueEditorBase
	{
		#region Protected

		protected readonly EditableAppearances.ColorValue value;
		protected readonly string displayName;

		#endregion Protected

		#region Private

		private const string translationPrefix = "ColorValueEditor.";

		#endregion Private

		#region Public

		public ColorValueEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorValue value)
			: base(controlPainter, valuePainter)
		{
			if (value == null) throw new ArgumentNullException("value");

			this.value = value;
			// Without a translation table the value's raw name becomes the display name.
			displayName = GetTranslation(translationPrefix, value.Name);
		}

		#endregion Public

		#region Protected

		protected override string SelectedProperties
		{
			get { return null; }
		}

		protected override void EditValue(int selectedRegion)
		{
			Color color = value.Color;
			if (ColorSelector.ShowDialog(ref color))
			{
				value.Color = color;
				OnValueEdited();
				Invalidate();
			}
		}

		#endregion Protected
	}
}
