using System;

namespace MarketManager.Ui
{
    /// <summary>
    /// use this interface if you need to tell the serializer which
    /// additional data types to deserialize (mainly for polymorph elements).
    /// </summary>
    public interface ISerializablePropertiesTypes
    {
        /// <summary>
        /// e.g. in implementing container classes you override this as follows:
        /// new[] { typeof(DetailPriceChartProperties) }
        /// </summary>
        Type[] Types { get; }
    }
}
