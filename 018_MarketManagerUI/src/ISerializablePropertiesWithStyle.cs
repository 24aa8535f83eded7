using System.Xml.Serialization;

using MarketManager.Ui.Style;

namespace MarketManager.Ui
{
    /// <summary>
    /// complement ‘ISerializableProperties’ and
    /// expose the related ‘IAppearances’ property as ‘IStyle’ type.
    /// </summary>
    public interface ISerializablePropertiesWithStyle : ISerializablePropertiesWithAppearances, ISerializableProperties
    {
        /// <summary>
        /// Style view of the appearances.
        /// </summary>
        IStyle Style { get; set; }
    }
}
