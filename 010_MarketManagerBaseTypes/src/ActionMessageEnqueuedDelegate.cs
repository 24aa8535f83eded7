namespace MarketManager.BaseTypes
{
	/// <summary>
	/// Handler of ActionMessageQueue.ActionMessageEnqueued.
	/// </summary>
	public delegate void ActionMessageEnqueuedDelegate(ActionMessage message);
}
