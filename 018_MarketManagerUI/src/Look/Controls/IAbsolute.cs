/*
 * Lets a control expose and replace a FieldChange through one AbsoluteValue property.
 */
#region Using Directives

using MarketManager.Data.Fields;

#endregion

namespace MarketManager.Ui.Look.Controls
{
	public interface IAbsolute
	{
		FieldChange AbsoluteValue { get; set; }
	}
}
