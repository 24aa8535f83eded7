/*
 * Attribute that marks a property with a theme values id and an optional parent name. A property
 * can carry it only once.
 */
using System;

namespace MarketManager.Ui.Look
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false)]
    internal class ThemeValuesIgnoreAttribute : ThemeValuesAttributeBase
    {
        public ThemeValuesIgnoreAttribute(ThemeValuesId id, string parentName) : base(id, parentName)
        {
        }

        /// <summary>
        /// Leaves the parent name null.
        /// </summary>
        public ThemeValuesIgnoreAttribute(ThemeValuesId id)
            : base(id, null)
        {
        }
    }
}
