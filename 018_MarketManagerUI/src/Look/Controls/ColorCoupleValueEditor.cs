/*
 * Base for editors of a color couple, Color0 and Color1, that maps hit regions onto the two
 * colors. Region 0 stands for the first color and regions 1 and 2 for the second. The same mapping
 * is used for the property name reported with SelectionChanged and for the default EditValue.
 * Subclasses with a different layout override EditValue and SelectedPropertyBundleIndex.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Raldator.Gdi;

using MarketManager.Core;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Look.Controls
{
	internal abstract class ColorCoupleValueEditor : ValueEditorBase
	{
		#region Protected

		protected readonly EditableAppearances.ColorCoupleValue value;

		/// <summary>
		/// Returns the PropertyBundle entry passed with SelectionChanged. It is null when nothing
		/// is selected or the index is above 2.
		/// </summary>
		protected override string SelectedProperties
		{
			get
			{
				Int32? selectedRectangle = SelectedRectangle;
				if (selectedRectangle != null)
				{
					switch ((int)selectedRectangle)
					{
						case 0:
							return PropertyBundle.ValueColors.First;
						case 1:
						case 2:
							return PropertyBundle.ValueColors.Second;
					}
				}
				return null;
			}
		}

		#endregion Protected

		#region Protected

		/// <summary>
		/// Same mapping as SelectedProperties but as an index: 0 for the first color, 1 for the
		/// second, null otherwise.
		/// </summary>
		protected virtual Int32? SelectedPropertyBundleIndex
		{
			get
			{
				Int32? selectedRectangle = SelectedRectangle;
				if (selectedRectangle != null)
				{
					switch ((int)selectedRectangle)
					{
						case 0:
							return 0;
						case 1:
						case 2:
							return 1;
					}
				}
				return null;
			}
		}
		#endregion Protected

		#region Public

		public ColorCoupleValueEditor(
			ConfigPainter controlPainter,
			ContentPainter valuePainter,
			EditableAppearances.ColorCoupleValue value)
			: base(controlPainter, valuePainter)
		{
			if (value == null) throw new ArgumentNullException("value");

			this.value = value;
		}

		#endregion Public

		#region Protected

		protected override void EditValue(int selectedRegion)
		{
			Color color;
			switch (selectedRegion)
			{
				case 0: color = value.Color0; break;
				case 1:
				case 2: color = value.Color1; break;
				default: throw new ArgumentOutOfRangeException("selectedRegion");
			}
			// The dialog works on a local copy, so a cancel writes nothing. On acceptance the same
			// region decides which color is stored.
			if (ColorSelector.ShowDialog(ref color))
			{
				switch (selectedRegion)
				{
					case 0: value.Color0 = color; break;
					case 1:
					case 2: value.Color1 = color; break;
				}
				OnValueEdited();
				Invalidate();
			}
		}
		#endregion Protected
	}
}
