using System.Collections.Generic;

namespace MarketManager.Ui.Matrix.BaseComponents
{
    /// <summary>
    /// The rows and columns a table adds or removes, handed to the handlers before the removal
    /// and after the addition.
    /// </summary>
    public class AddRemoveTableElementsHelper
    {
        private List<Row> rows = new List<Row>();
        private List<Column> columns = new List<Column>();

        public AddRemoveTableElementsHelper()
        {
        }

        public AddRemoveTableElementsHelper(Row row)
        {
            rows.Add(row);
        }

        public AddRemoveTableElementsHelper(Column column)
        {
            columns.Add(column);
        }

        public List<Row> Rows
        {
            get { return rows; }
        }

        public List<Column> Columns
        {
            get { return columns; }
        }
    }
}
