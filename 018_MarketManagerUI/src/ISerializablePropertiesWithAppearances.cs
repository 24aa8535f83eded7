using System.Xml.Serialization;

using MarketManager.Ui.Look;
using MarketManager.Data;

namespace MarketManager.Ui
{
    /// <summary>
    /// be sure the container implements this interface and provide serialization
    /// instructions for ‘IAppearances’.
    /// </summary>
    public interface ISerializablePropertiesWithAppearances : ISerializableProperties
    {
        /// <summary>
        /// Called before OnDeserializationCompleted, while appearances can still be fixed up.
        /// </summary>
        void OnDeserializationCompleting();
        /// <summary>
        /// True when stored data had no appearances, so defaults must be used.
        /// </summary>
        bool WasDeserializedWithoutAppearances { get; }
        IAppearances Appearances { get; }
    }
}
