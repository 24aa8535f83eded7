using System.Collections.Generic;

namespace MarketManager.Ui
{
    /// <summary>
    /// enthält mehrere ‘ISerializableProperties’-Elemente und
    /// stellt als Erweiterung ein ‘ActiveElement’ bereit.
    /// </summary>
    public interface IMultipleSerializableProperties : ISerializableProperties, ISerializablePropertiesTypes
    {
        /// <summary>
        /// The active element is one of Elements.
        /// </summary>
        ISerializableProperties ActiveElement { get; }
        IEnumerable<ISerializableProperties> Elements { get; }
    }
}
