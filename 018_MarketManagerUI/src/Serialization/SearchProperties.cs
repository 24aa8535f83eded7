using System.Collections.Generic;

namespace MarketManager.Ui.Serialization
{
    /// <summary>
    /// Search settings handed to a detail search window by a data object: the search control
    /// type to select and the settings of each sub search.
    /// </summary>
    public class SearchProperties
    {
        public ControlType SelectedSearchControlType { get; set; }

        public List<SearchSubProperties> SearchSubProperties { get; } = new List<SearchSubProperties>();
    }
}
