namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// A cell of a header row or a header column. The table resizes, moves and sorts the columns
    /// between ColumnFrom and ColumnTo through it.
    /// </summary>
    public class HeaderManagerCell : ValueCell
    {
        public HeaderManagerCell(Row row, Column column)
            : base(row, column)
        {
        }

        /// <summary>The first column the header spans.</summary>
        public Column ColumnFrom
        {
            get { return Column; }
        }

        /// <summary>The last column the header spans.</summary>
        public Column ColumnTo
        {
            get { return Column; }
        }
    }
}
