/*
 * Hands out a control's Infragistics UltraFormManager through a read-only Manager property.
 */
#region Using Directives

using Infragistics.Win.UltraWinForm;

#endregion

namespace MarketManager.Ui.Look.Controls
{
	public interface IFormManaged
	{
		UltraFormManager Manager { get; }
	}
}
