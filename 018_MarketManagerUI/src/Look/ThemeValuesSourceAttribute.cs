using System;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Names the property of the value set that fills this theme element property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ThemeValuesSourceAttribute : ThemeValuesAttributeBase
    {
        public ThemeValuesSourceAttribute(ThemeValuesId id, string source)
            : this(id, null, source)
        {
        }

        public ThemeValuesSourceAttribute(ThemeValuesId id, string parentName, string source)
            : base(id, parentName)
        {
            this.Source = source;
        }

        public string Source { get; private set; }
    }
}
