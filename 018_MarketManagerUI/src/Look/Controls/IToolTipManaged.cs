/*
 * Hands out a control's Infragistics UltraToolTipManager through a read-only Manager property.
 */
#region Using Directives

using Infragistics.Win.UltraWinToolTip;

#endregion

namespace MarketManager.Ui.Look.Controls
{
	public interface IToolTipManaged
	{
		UltraToolTipManager Manager { get; }
	}
}
