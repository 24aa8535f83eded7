/*
 * Defines a config dialog control that takes button clicks by id and check-state changes, and
 * exposes its custom button definitions.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace MarketManager.Ui.Look.Controls
{
	public interface IConfigDialogControl
	{
		void ButtonClicked(string buttonId);
		void CheckChanged(bool isChecked);

		ICollection<CustomButtonDefinition> ButtonCollection { get; }
	}
}
