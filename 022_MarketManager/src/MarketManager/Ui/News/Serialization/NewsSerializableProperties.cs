using MarketManager.Data.News;

namespace MarketManager.Ui.News.Serialization
{
    /// <summary>
    /// Stand-in: the stored settings of the news window (its search), of which MainForm reads the
    /// search parameters. Part of the news feature that no file of the first commit holds.
    /// </summary>
    public class NewsSerializableProperties
    {
        public NewsSearchParameters SearchParameters { get; set; }
    }
}
