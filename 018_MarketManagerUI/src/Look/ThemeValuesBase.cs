using System;
using System.Linq;
using System.Reflection;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// A set of base values (fonts, colours, gradients) from which a theme fills all its
    /// elements. Each writable element property takes the value set's property that its
    /// ThemeValuesSource attribute names, or the one of its own name; ThemeValuesIgnore skips it.
    /// </summary>
    public abstract class ThemeValuesBase
    {
        public abstract ThemeValuesId Id { get; }

        /// <summary>
        /// Attaches the values to the theme and fills every element of the theme from them.
        /// </summary>
        public static void Initialize(Theme theme, ThemeValuesBase values)
        {
            if (theme == null)
                throw new ArgumentNullException("theme");
            if (values == null)
                throw new ArgumentNullException("values");
            theme.Values = values;
            Initialize(theme, null, values);
        }

        static void Initialize(ThemeElementBase element, string elementName, ThemeValuesBase values)
        {
            foreach (PropertyInfo property in element.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (property.GetIndexParameters().Length != 0)
                    continue;
                if (typeof(ThemeElementBase).IsAssignableFrom(property.PropertyType))
                {
                    var child = (ThemeElementBase)property.GetValue(element, null);
                    if (child != null)
                        Initialize(child, property.Name, values);
                    continue;
                }
                if (!property.CanWrite || property.GetSetMethod() == null)
                    continue;

                var attributes = property.GetCustomAttributes(typeof(ThemeValuesAttributeBase), false).Cast<ThemeValuesAttributeBase>().Where(a => a.AppliesTo(values.Id)).ToArray();
                // An attribute for this element's name wins over the general one.
                var attribute = attributes.FirstOrDefault(a => a.ParentName != null && a.ParentName == elementName) ?? attributes.FirstOrDefault(a => a.ParentName == null);
                if (attribute is ThemeValuesIgnoreAttribute)
                    continue;
                string sourceName = null;
                if (attribute is ThemeValuesSourceAttribute)
                    sourceName = ((ThemeValuesSourceAttribute)attribute).Source;
                if (sourceName == null)
                    sourceName = property.Name;

                PropertyInfo source = values.GetType().GetProperty(sourceName, BindingFlags.Instance | BindingFlags.Public);
                if (source == null)
                    throw new InvalidOperationException("Theme values '" + values.GetType().Name + "' have no property '" + sourceName + "' for '" + element.GetType().Name + "." + property.Name + "'.");
                if (source.PropertyType != property.PropertyType)
                    throw new InvalidOperationException("Theme values property '" + sourceName + "' does not match the type of '" + element.GetType().Name + "." + property.Name + "'.");
                property.SetValue(element, source.GetValue(values, null), null);
            }
        }
    }
}
