namespace MarketManager.Ui
{
    /// <summary>
    /// implement this interface in your container class (e.g. Properties) if it
    /// needs post deserialization initialization.
    /// </summary>
    public interface ISerializableProperties
    {
        /// <summary>
        /// Called after deserialization, possibly more than once.
        /// </summary>
        void OnDeserializationCompleted();
    }
}
