namespace MarketManager.Ui.Serialization
{
    /// <summary>
    /// The search terms and sorting of one sub search (MarketManager.Data.Search.SearchSubProperties),
    /// with the search control type and result tab it is shown in.
    /// </summary>
    public class SearchSubProperties : MarketManager.Data.Search.SearchSubProperties
    {
        public ControlType ControlType { get; set; }

        public SearchResultControlType SelectedResultTab { get; set; }
    }
}
