namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// Start and length of one passage that HighlightRichTextBox highlights.
    /// </summary>
    internal struct IndexAndLengthForHighlight
    {
        public IndexAndLengthForHighlight(int index, int length)
        {
            Index = index;
            Length = length;
        }

        public int Index { get; private set; }

        public int Length { get; private set; }
    }
}
