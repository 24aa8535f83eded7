namespace MarketManager.Ui.Search
{
    /// <summary>
    /// An error of a search, as SearchErrorEventArgs hands it on.
    /// </summary>
    public class Error
    {
    }
}
