/*
 * Lets a configuration element read and replace its PropertyData.
 */
namespace MarketManager.Ui.Style.Configuration
{
	public interface IPropertyData
	{
		PropertyData PropertyData { get; set; }
	}
}
