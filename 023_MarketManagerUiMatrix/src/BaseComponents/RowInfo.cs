namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// A row with the value it is sorted by and the index it moves to (TableGrid.SortRows).
    /// </summary>
    public class RowInfo
    {
        private Row row;
        private object value;
        private int newRowIndex;

        public RowInfo(Row row, object value)
        {
            this.row = row;
            this.value = value;
            this.newRowIndex = row.Index;
        }

        public Row Row
        {
            get { return row; }
        }

        public object Value
        {
            get { return value; }
        }

        public int NewRowIndex
        {
            get { return newRowIndex; }
            set { newRowIndex = value; }
        }
    }
}
