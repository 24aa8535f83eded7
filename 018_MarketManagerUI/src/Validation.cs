using System;

namespace MarketManager.Ui
{
    /// <summary>
    /// Corrects values the windows' settings take from the user or a saved file.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// The decimal places a window may show: 0 to 5, the range the number formats of the
        /// toolbars' decimal list offer (ToolbarsValueLists); a value outside is set to the nearer end.
        /// </summary>
        public static int CorrectDecimalPlaces(int decimalPlaces)
        {
            return Math.Max(0, Math.Min(5, decimalPlaces));
        }
    }
}
