namespace MarketManager.Ui.Calculators.OptionsCalculator
{
    /// <summary>
    /// Stand-in: the options calculator of the larger program, which no file of the first commit holds.
    /// MainForm's window map names it only as a type; not being a Control, it opens no window
    /// (MainForm.CreateControl's not-found path).
    /// </summary>
    public class OptionsCalcControl
    {
    }
}
