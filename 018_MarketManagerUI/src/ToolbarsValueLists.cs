/*
 * Fills Infragistics toolbar combo boxes with fixed choices whose display text comes from the
 * application's translations: numeric format patterns, horizontal alignments, or a single
 * unformatted entry. Each method first clears the combo's value list, so calling it again replaces
 * the items rather than appending to them. Items appear in the order they are added.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;

namespace MarketManager.Ui
{
	public class ToolbarsValueLists
	{
		/// <summary>
		/// The entries run from an empty pattern through zero to five decimal places. Each pattern
		/// groups thousands and keeps at least one integer digit. For example, 1234.5 under the
		/// two-place pattern shows as 1,234.50 in a culture with comma grouping and dot decimals,
		/// and 0.5 under the zero-place pattern shows as 1 or 0 depending on rounding.
		/// </summary>
		public void SetDecimalFormatValueList(ComboBoxTool decimalFormats)
		{
			decimalFormats.ValueList.ValueListItems.Clear();
			var item = new ValueListItem();
			item.DataValue = "";
			item.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_keine Formatierung"];
			decimalFormats.ValueList.ValueListItems.Add(item);
			
			var item1 = new ValueListItem();
			item1.DataValue = "###,###,###,##0";
			item1.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_keine Nachkommastellen"];
			decimalFormats.ValueList.ValueListItems.Add(item1);

			var item2 = new ValueListItem();
			item2.DataValue = "###,###,###,##0.0";
			item2.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_1 Nachkommastelle"];
			decimalFormats.ValueList.ValueListItems.Add(item2);

			var item3 = new ValueListItem();
			item3.DataValue = "###,###,###,##0.00";
			item3.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_2 Nachkommastellen"];
			decimalFormats.ValueList.ValueListItems.Add(item3);

			var item4 = new ValueListItem();
			item4.DataValue = "###,###,###,##0.000";
			item4.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_3 Nachkommastellen"];
			decimalFormats.ValueList.ValueListItems.Add(item4);

			var item5 = new ValueListItem();
			item5.DataValue = "###,###,###,##0.0000";
			item5.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_4 Nachkommastellen"];
			decimalFormats.ValueList.ValueListItems.Add(item5);

			var item6 = new ValueListItem();
			item6.DataValue = "###,###,###,##0.00000";
			item6.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_5 Nachkommastellen"];
			decimalFormats.ValueList.ValueListItems.Add(item6);
		}

		public void SetAlignmentValueList(ComboBoxTool alignments)
		{
			alignments.ValueList.ValueListItems.Clear();
			var item0 = new ValueListItem();
			// DataValue holds the fixed keywords LEFT, CENTER and RIGHT, and only the display text
			// is translated, so code that reads the selection does not depend on the UI language.
			item0.DataValue = "LEFT";
			item0.DisplayText = AppUtils.Translations["UNIVERSAL.links"];
			alignments.ValueList.ValueListItems.Add(item0);

			var item1 = new ValueListItem();
			item1.DataValue = "CENTER";
			item1.DisplayText = AppUtils.Translations["UNIVERSAL.mitte"];
			alignments.ValueList.ValueListItems.Add(item1);

			var item2 = new ValueListItem();
			item2.DataValue = "RIGHT";
			item2.DisplayText = AppUtils.Translations["UNIVERSAL.rechts"];
			alignments.ValueList.ValueListItems.Add(item2);
		}

		/// <summary>
		/// Reduces the combo to one entry, the same first entry that SetDecimalFormatValueList
		/// adds. The parameter name follows that method, but any ComboBoxTool works.
		/// </summary>
		public void SetNoFormatValueList(ComboBoxTool decimalFormats)
		{
			decimalFormats.ValueList.ValueListItems.Clear();
			var nplus = new ValueListItem();
			nplus.DataValue = "";
			nplus.DisplayText = AppUtils.Translations["UI.KONTEXTMENÜ_keine Formatierung"];
			decimalFormats.ValueList.ValueListItems.Add(nplus);
		}

	}

}
