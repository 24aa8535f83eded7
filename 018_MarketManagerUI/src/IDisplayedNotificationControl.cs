namespace MarketManager.Ui
{
    /// <summary>
    /// implement this interface in your control if it needs post
    /// initialization. In opposite to ISerializableProperties#OnDeserializationCompleted();
    /// the infrastructure will only invoke this callback once.
    /// </summary>
    public interface IDisplayedNotificationControl
	{
        /// <summary>
        /// implement this callback in your control if it needs post
        /// initialization. In opposite to ISerializableProperties#OnDeserializationCompleted();
        /// the infrastructure will only invoke this callback once.
        /// </summary>
        void ControlDisplayed();
    }
}
