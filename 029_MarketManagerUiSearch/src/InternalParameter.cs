namespace MarketManager.Ui.Search
{
    /// <summary>
    /// One search field of a search parameter: its display name (translated in place by
    /// RtsControlBuilder, shown as the first column of the field choice) and the field name sent
    /// to the XML interface.
    /// </summary>
    public class InternalParameter
    {
        private string name;
        private readonly string searchField;

        public InternalParameter(string name, string searchField)
        {
            this.name = name;
            this.searchField = searchField;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string SearchField
        {
            get { return searchField; }
        }
    }
}
