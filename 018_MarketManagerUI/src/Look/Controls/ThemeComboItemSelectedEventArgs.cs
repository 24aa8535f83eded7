using System;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Carries the item chosen in a ThemeCombo; null when the selection was cleared.
    /// </summary>
    public class ThemeComboItemSelectedEventArgs : EventArgs
    {
        public ThemeComboItemSelectedEventArgs(ThemeComboItem item)
        {
            Item = item;
        }

        public ThemeComboItem Item { get; private set; }
    }
}
