using System;

namespace MarketManager.Data.Fields
{
    /// <summary>
    /// Names the translation keys of the title and the description with which a field provider's
    /// fields are documented.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class FieldCacheDocumentationAttribute : Attribute
    {
        public FieldCacheDocumentationAttribute(string titleKey, string descriptionKey)
        {
            TitleKey = titleKey;
            DescriptionKey = descriptionKey;
        }

        public string TitleKey { get; private set; }

        public string DescriptionKey { get; private set; }
    }
}
