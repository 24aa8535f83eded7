namespace MarketManager.Ui
{
    /// <summary>
    /// Checks of values the user enters in the settings of the matrix windows.
    /// </summary>
    public static class Validation
    {
        /// <summary>
        /// The number of decimal places brought into the range the settings dialogs offer (0 to 10).
        /// </summary>
        public static int CorrectDecimalPlaces(int decimalPlaces)
        {
            if (decimalPlaces < 0)
            {
                return 0;
            }
            return decimalPlaces > 10 ? 10 : decimalPlaces;
        }
    }
}
