/*
 * Pairs a title cell and a value cell for one labelled entry identified by an id. The constructor
 * gives each cell its own new row and column on the parent grid; the Row setter then puts both
 * cells on the same row, and the column setters place each cell separately. The Change methods
 * swap in a new cell object, dispose the old one and move its row and column onto the replacement.
 */
namespace MarketManager.Ui.Matrix.BaseComponents
{
    public class RowElement
    {
        #region variable
        private object title;
        private object value;
        private ValueCell titleCell = null;
        private ValueCell valueCell = null;
        private string id = "";
        #endregion variable

        #region attribute
        /// <summary>
        /// Setting writes both cells; getting reads only the title cell's row.
        /// </summary>
        public Row Row
        {
            set
            {
                titleCell.Row = value;
                valueCell.Row = value;
            }
            get
            {
                return titleCell.Row;
            }
        }

        public Column ColumnTitle
        {
            set
            {
                titleCell.Column = value;
            }
            get
            {
                return titleCell.Column;
            }
        }

        public Column ColumnValue
        {
            set
            {
                valueCell.Column = value;
            }
            get
            {
                return valueCell.Column;
            }
        }

        public ValueCell TitleCell
        {
            get
            {
                return titleCell;
            }
        }

        public ValueCell ValueCell
        {
            get
            {
                return valueCell;
            }
        }
        public string Id
        {
            get
            {
                return id;
            }
        }
        #endregion attribute

        #region constructor
        public RowElement(string id, object title, object value, ITableControl parentGrid)
        {

            this.id = id;
            this.title = title;
            this.value = value;
            // The title and value objects are kept in fields as well as on the cells.
            titleCell = new ValueCell(new Row(parentGrid), new Column(parentGrid));
            titleCell.Value = title;
            valueCell = new ValueCell(new Row(parentGrid), new Column(parentGrid));
            valueCell.Value = value;
        }

        #endregion constructor

        #region interface
        public void ChangeValueCell(ValueCell cell)
        {
            // A null replacement, or no current cell, leaves everything unchanged; row and column
            // carry over only when they are non-null.
            if (valueCell != null && cell != null)
            {
                Row row = valueCell.Row;
                Column column = valueCell.Column;
                valueCell.Dispose();
                valueCell = null;
                valueCell = cell;
                if (row != null)
                {
                    valueCell.Row = row;
                }
                if (column != null)
                {
                    valueCell.Column = column;
                }
            }
        }

        public void ChangeTitleCell(ValueCell cell)
        {
            if (titleCell != null && cell != null)
            {
                Row row = titleCell.Row;
                Column column = titleCell.Column;
                titleCell.Dispose();
                titleCell = null;
                titleCell = cell;
                // Unlike ChangeValueCell, row and column are copied across even when they are
                // null.
                titleCell.Row = row;
                titleCell.Column = column;
            }           
        }

        public bool Visible
        {
            get
            {
                // Visible only when there is a row, that row is visible and the value cell's
                // column is visible; the title column is not checked.
                if (Row != null && Row.Visible && valueCell.Column.Visible)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            
        }
        #endregion

    }
}
