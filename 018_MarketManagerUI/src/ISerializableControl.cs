namespace MarketManager.Ui
{
    /// <summary>
    /// implement ‘ISerializableControl’ for Controls that implement
    /// ‘ISerializableProperties’.
    /// </summary>
    public interface ISerializableControl
    {
        /// <summary>
        /// Properties object that the serializer writes and restores.
        /// </summary>
        ISerializableProperties SerializableProperties { get; }
    }
}
