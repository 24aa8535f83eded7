namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// One time summary of a TimeCollection: the rows between its margins, its first row number
    /// in the collection and the links to the summaries before and after it.
    /// </summary>
    public class TimeCollectionItem
    {
        public int LeftMargin { get; set; }

        public int RightMargin { get; set; }

        public int RunningRowNumber { get; set; }

        public TimeCollectionItem Last { get; set; }

        public TimeCollectionItem Succ { get; set; }
    }
}
