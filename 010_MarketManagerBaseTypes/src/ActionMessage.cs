namespace MarketManager.BaseTypes
{
	/// <summary>
	/// A message passed to the listeners of ActionMessageQueue.
	/// </summary>
	public class ActionMessage
	{
	}
}
