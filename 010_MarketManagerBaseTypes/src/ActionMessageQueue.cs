namespace MarketManager.BaseTypes
{
	/// <summary>
	/// The application-wide queue of action messages; listeners register for its event.
	/// </summary>
	public static class ActionMessageQueue
	{
		public static event ActionMessageEnqueuedDelegate ActionMessageEnqueued;
	}
}
