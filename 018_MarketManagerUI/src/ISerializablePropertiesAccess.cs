namespace MarketManager.Ui
{
    /// <summary>
    /// used to access serialized properties from outside (mainly for deserialization of nested types).
    /// </summary>
    public interface ISerializablePropertiesAccess
    {
        /// <summary>
        /// resolve serializable properties with its container context.
        /// </summary>
        ISerializableProperties SerializableProperties { get; }
    }
}
