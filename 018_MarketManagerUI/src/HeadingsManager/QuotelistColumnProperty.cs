/*
 * Holds the display and behavior settings of one quote list column, adding width, lock state,
 * editor name, sorting, viewer parameter, column type and style to the base column property. Each
 * property reads and writes its own backing field with no checks, so assigned values come back
 * unchanged and no property affects another.
 */
namespace MarketManager.Ui.HeadingsManager
{
    using System;

    /// <summary>
    /// With binary serialization, every field here is serialized too, so a non-null ColumnStyle
    /// must itself be serializable.
    /// </summary>
    [Serializable]
    public class QuotelistColumnProperty : Style.ColumnProperty
    {
        /// <summary>
        /// Starts false, so a new column leaves ExplicitWidth unused until this flag is set; the
        /// flag and the width are stored separately and never synchronized here.
        /// </summary>
        private bool isExcplicitWidth = false;
        private int explicitWidth = 0;
        /// <summary>
        /// Starts at undefined, a third state distinct from locked or unlocked.
        /// </summary>
        private QuotelistColumnLocked isLocked = QuotelistColumnLocked.undefined;
        private string cellEditorName;
        /// <summary>
        /// Kept as text, not a bool; it starts as Boolean.TrueString ("True"), so sorting is
        /// allowed by default.
        /// </summary>
        private string allowSorting = System.Boolean.TrueString;
        private string cellViewerParameter;
        private QuotelistColumnType columnType;

        /// <summary>
        /// Starts null, so readers of ColumnStyle must handle a column without a style.
        /// </summary>
        private ColumnStyle columnStyle = null;

        #region Public Properties
        /// <summary>
        /// Gets or Sets the width explicit State.
        /// </summary>
        public bool IsExcplicitWidth
        {
            get
            {
                return this.isExcplicitWidth;
            }
            set
            {
                this.isExcplicitWidth = value;
            }
        }

        public int ExplicitWidth
        {
            get
            {
                return this.explicitWidth;
            }
            set
            {
                this.explicitWidth = value;
            }
        }

        public QuotelistColumnLocked IsLocked
        {
            get
            {
                return isLocked;
            }
            set
            {
                isLocked = value;
            }
        }

        public string CellEditorName
        {
            get
            {
                return cellEditorName;
            }
            set
            {
                cellEditorName = value;
            }
        }

        public string AllowSorting
        {
            get
            {
                return allowSorting;
            }
            set
            {
                allowSorting = value;
            }
        }

        public string CellViewerParameter
        {
            get
            {
                return cellViewerParameter;
            }
            set
            {
                cellViewerParameter = value;
            }
        }

        public QuotelistColumnType ColumnType
        {
            get
            {
                return columnType;
            }
            set
            {
                columnType = value;
            }
        }

        public ColumnStyle ColumnStyle
        {
            get
            {
                return this.columnStyle;
            }
            set
            {
                this.columnStyle = value;
            }
        }
        #endregion

        #region CTOR
        /// <summary>
        /// Only calls the base constructor; the field initializers above supply every default.
        /// </summary>
        public QuotelistColumnProperty()
            : base()
        {
        }
        #endregion
    }


}
