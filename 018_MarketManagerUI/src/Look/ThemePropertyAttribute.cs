using System;

namespace MarketManager.Ui.Look
{
    /// <summary>
    /// Binds an appearance property to the value at a dotted path in the theme, such as
    /// "Application.ToolTip.Font". On an appearance interface the path is relative: Clone puts the
    /// Config or Content prefix before it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ThemePropertyAttribute : Attribute
    {
        public ThemePropertyAttribute(string propertyName)
        {
            this.PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }

        public ThemePropertyAttribute Clone(string prefix)
        {
            return new ThemePropertyAttribute(string.IsNullOrEmpty(prefix) ? PropertyName : prefix + "." + PropertyName);
        }
    }
}
