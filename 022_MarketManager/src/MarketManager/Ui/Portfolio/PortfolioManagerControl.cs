namespace MarketManager.Ui.Portfolio
{
    /// <summary>
    /// Stand-in: the portfolio manager of the larger program, which no file of the first commit holds.
    /// MainForm's window map names it only as a type; not being a Control, it opens no window
    /// (MainForm.CreateControl's not-found path).
    /// </summary>
    public class PortfolioManagerControl
    {
    }
}
