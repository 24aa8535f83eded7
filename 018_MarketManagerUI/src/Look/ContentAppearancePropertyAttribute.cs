/*
 * Same constructor set as the config variant, for content appearance properties. The
 * multi-direction overload takes its directions as params, so they can be listed inline. Single
 * names are wrapped into arrays, and Both is the default direction when none is given. The
 * appearance-name-only forms pass a null sub-property name, cast to string to select the
 * single-name overload.
 */
using System;

namespace MarketManager.Ui.Look
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ContentAppearancePropertyAttribute : AppearancePropertyAttribute
    {
        public ContentAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, params AppearancePropertyDirection[] directions)
            : base(subPropertyNames, appearancePropertyNames, directions)
        {
        }

        public ContentAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames, AppearancePropertyDirection direction)
            : base(subPropertyNames, appearancePropertyNames, direction)
        {
        }

        public ContentAppearancePropertyAttribute(string[] subPropertyNames, string[] appearancePropertyNames)
            : base(subPropertyNames, appearancePropertyNames, AppearancePropertyDirection.Both)
        {
        }

        public ContentAppearancePropertyAttribute(string subPropertyName, string appearancePropertyName, AppearancePropertyDirection direction)
            : this(new[] { subPropertyName }, new[] { appearancePropertyName }, direction)
        {
        }

        public ContentAppearancePropertyAttribute(string subPropertyName, string appearancePropertyName)
            : this(subPropertyName, appearancePropertyName, AppearancePropertyDirection.Both)
        {
        }

        public ContentAppearancePropertyAttribute(string appearancePropertyName, AppearancePropertyDirection direction)
            : this((string)null, appearancePropertyName, direction)
        {
        }

        public ContentAppearancePropertyAttribute(string appearancePropertyName)
            : this(appearancePropertyName, AppearancePropertyDirection.Both)
        {
        }

        public ContentAppearancePropertyAttribute(string[] appearancePropertyNames)
            : base(appearancePropertyNames)
        {
        }
    }
}
