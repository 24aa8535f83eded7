/*
 * Property attribute for config appearance mappings, with overloads that all end in the base
 * AppearancePropertyAttribute constructors. Single names are wrapped into one-element arrays, and
 * Both is the default direction when none is given. The appearance-name-only forms pass a null
 * sub-property name. The explicit string cast makes that null pick the single-string overload and
 * not the array overload.
 */
using System;

namespace MarketManager.Ui.Look
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigAppearancePropertyAttribute : AppearancePropertyAttribute
    {
        public ConfigAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, AppearancePropertyDirection[] directions)
            : base(subPropertyNames, appearancePropertyNames, directions)
        {
        }

        public ConfigAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, AppearancePropertyDirection direction)
            : base(subPropertyNames, appearancePropertyNames, direction)
        {
        }

        public ConfigAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames)
            : base(subPropertyNames, appearancePropertyNames, AppearancePropertyDirection.Both)
        {
        }

        public ConfigAppearancePropertyAttribute(string subPropertyName, string appearancePropertyName, AppearancePropertyDirection direction)
            : this(new[] { subPropertyName }, new[] { appearancePropertyName }, direction)
        {
        }

        public ConfigAppearancePropertyAttribute(string subPropertyName, string appearancePropertyName)
            : this(subPropertyName, appearancePropertyName, AppearancePropertyDirection.Both)
        {
        }

        public ConfigAppearancePropertyAttribute(string appearancePropertyName, AppearancePropertyDirection direction)
            : this((string)null, appearancePropertyName, direction)
        {
        }

        public ConfigAppearancePropertyAttribute(string appearancePropertyName)
            : this(appearancePropertyName, AppearancePropertyDirection.Both)
        {
        }

        public ConfigAppearancePropertyAttribute(string[] appearancePropertyNames)
            : base(appearancePropertyNames)
        {
        }
    }
}
