/*
 * Attribute for a property that carries an optional set of ThemeValuesId values, which Contains
 * checks against.
 */
using System;
using System.Collections.Generic;

namespace MarketManager.Ui.Look
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class NonEditableAppearancePropertyAttribute : Attribute
    {
        private HashSet<ThemeValuesId> themeValuesIds = null;

        public NonEditableAppearancePropertyAttribute()
        { }

        public NonEditableAppearancePropertyAttribute(params ThemeValuesId[] themeValuesIds)
        {
            if (themeValuesIds != null && themeValuesIds.Length > 0)
            {
                this.themeValuesIds = new HashSet<ThemeValuesId>(themeValuesIds);
            }
        }

        /// <summary>
        /// Passing no ids, or an empty array, leaves the set null, and then every id matches. A set
        /// holding ThemeValuesId.All also matches every id. Otherwise only the listed ids match,
        /// and duplicates collapse in the HashSet.
        /// </summary>
        internal bool Contains(ThemeValuesId themeValuesId)
        {
            if (themeValuesIds != null)
            {
                if (themeValuesIds.Contains(ThemeValuesId.All))
                {
                    return true;
                }

                return themeValuesIds.Contains(themeValuesId);
            }

            return true;
        }
    }
}
