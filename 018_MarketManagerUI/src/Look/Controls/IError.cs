/*
 * Lets a control expose an error flag that can be read and set.
 */
namespace MarketManager.Ui.Look.Controls
{
	public interface IError
	{
		bool IsError { get; set; }
	}
}
