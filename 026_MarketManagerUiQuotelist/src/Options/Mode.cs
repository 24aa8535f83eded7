namespace MarketManager.Ui.Quotelist.Options
{
    using System;

    /// <summary>
    /// Strike is 0, so HasFlag(Mode.Strike) is true for every value; test Maturity to tell the two
    /// modes apart.
    /// </summary>
    [Flags]
    public enum Mode
    {
        /// <summary>
        ///     Mode which shows all common strikes based on selected maturities.
        /// </summary>
        Strike = 0,

        /// <summary>
        ///     Mode which shows all common maturities based on selected strikes.
        /// </summary>
        Maturity = 1
    }
}
