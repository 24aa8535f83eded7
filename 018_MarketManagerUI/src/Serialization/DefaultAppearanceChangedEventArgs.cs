using System;

namespace MarketManager.Ui.Serialization
{
    /// <summary>
    /// Names the theme and the appearance types whose user defaults change.
    /// </summary>
    public class DefaultAppearanceChangedEventArgs : EventArgs
    {
        public DefaultAppearanceChangedEventArgs(string themeName, Type[] appearanceTypes)
        {
            this.ThemeName = themeName;
            this.AppearanceTypes = appearanceTypes;
        }

        public string ThemeName { get; private set; }

        public Type[] AppearanceTypes { get; private set; }
    }
}
