using System;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Marks a style property that mirrors a property of the serializable properties (named by
    /// its path, e.g. "DecimalPlaces"); AppearanceManager copies the value between the two.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SerializablePropertyAttribute : Attribute
    {
        public SerializablePropertyAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
