/*
 * Pairs a column name with a visibility flag and can produce independent copies of itself.
 */
namespace MarketManager.Ui.ColumnConfiguration
{
    public class ColumnVisibleProperty : IColumnVisibleProperty
    {

        #region "Private Fields"
        private string columnName;
        private bool visible;

        #endregion
        #region "Constructors and Initialization"
        public ColumnVisibleProperty(string columnName, bool visible)
        {
            this.columnName = columnName;
            this.visible = visible;
        }
        #endregion
        public string ColumnName
        {
            get
            {
                return columnName;
            }
            set
            {
                columnName = value;
            }
        }
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }

        /// <summary>
        /// Builds a new instance from the given object's name and flag, ignoring this instance's
        /// own values; a null colProperty throws NullReferenceException.
        /// </summary>
        public ColumnVisibleProperty Clone1(ColumnVisibleProperty colProperty)
        {
            ColumnVisibleProperty cloneObj = new ColumnVisibleProperty(colProperty.ColumnName, colProperty.Visible);
            return cloneObj;
        }

        /// <summary>
        /// Returns a copy of this instance through Clone1, typed as the interface.
        /// </summary>
        public IColumnVisibleProperty Clone()
        {
            return Clone1(this);
        }
    }

}
