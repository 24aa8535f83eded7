using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.Style;
using System;
using System.Drawing;
using System.Globalization;
using System.Xml.Serialization;
using Xceed.Grid;

namespace MarketManager.Ui.Style
{
    /// <summary>
    /// This struct is used to store information about a column.
    /// 
    /// Will Serializes itself.
    /// </summary>
    [Serializable()]
    public class ColumnProperty
    {
        /// <summary>
        /// Used by XML deserialization. No grid column is attached.
        /// </summary>
        public ColumnProperty()
		{
            xceedColumn = null;
		}

        public ColumnProperty(Xceed.Grid.Column column)
        {
            xceedColumn = column;
            // Title fills both ColumnName and propertyName. FieldID and CellViewerName are not
            // taken from the column.
            this.ColumnName = column.Title;
            this.ColumnWidth = column.Width;
            this.HorizontalAlignment = column.HorizontalAlignment;
            this.SortDirection = column.SortDirection;
            this.propertyName = column.Title;
            this.fieldName = column.FieldName;
            this.visible = column.Visible;
            this.backColor = column.BackColor;
            this.visibleIndex = column.VisibleIndex;
            this.format = column.FormatSpecifier;
        }

        override public string ToString()
        {
            return ColumnName;
        }
        
        //Don't store this or its related member variables
        [XmlIgnore]
        public Xceed.Grid.Column Column
        {
            get
            {
                return xceedColumn;
            }
        }

        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="BackColor"/> auto-property.
        /// </summary>
        [XmlIgnore()]
        public System.Drawing.Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        /// <summary>
        /// Color is stored as an invariant-culture string, because the XML serializer cannot write
        /// the Color struct. An unparsable string makes the setter throw.
        /// </summary>
        public string S_BACK_COLOR
        {
            get
            {
                ColorConverter _colorConverter = new ColorConverter();
                return _colorConverter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, backColor);

            }
            set
            {
                ColorConverter _colorConverter = new ColorConverter();
                backColor = (System.Drawing.Color)_colorConverter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, value);
            }
        }

        #region Public members that are serialized

        private string columnName = "";
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="ColumnName"/> auto-property.
        /// </summary>
        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        private System.Drawing.Color backColor = System.Drawing.Color.Empty;

        private string fieldID;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="FieldID"/> auto-property.
        /// </summary>
        public string FieldID
        {
            get { return fieldID; }
            set { fieldID = value; }
        }

        private Xceed.Grid.HorizontalAlignment alignment;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="HorizontalAlignment"/> auto-property.
        /// </summary>
        public Xceed.Grid.HorizontalAlignment HorizontalAlignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        private string cellViewerName = "";
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="CellViewerName"/> auto-property.
        /// </summary>
        public string CellViewerName
        {
            get { return cellViewerName; }
            set { cellViewerName = value; }
        }

       
        private int columnWidth = 0;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="ColumnWidth"/> auto-property.
        /// </summary>
        public int ColumnWidth
        {
            get { return columnWidth; }
            set { columnWidth = value; }
        }

        
        private string fieldName = "";
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="FieldName"/> auto-property.
        /// </summary>
        public string FieldName
        {
            get { return fieldName; }
            set { fieldName = value; }
        }

        private Xceed.Grid.SortDirection sortDirection;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="SortDirection"/> auto-property.
        /// </summary>
        public Xceed.Grid.SortDirection SortDirection
        {
            get { return sortDirection; }
            set { sortDirection = value; }
        }

        private bool visible = true;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="Visible"/> auto-property.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        private string propertyName = "Column";

        /// <summary>
        /// -1 means no visible index has been recorded.
        /// </summary>
        private int visibleIndex = -1;
        /// <summary>
        /// Gets or sets the getter / setter for the <see cref="VisibleIndex"/> auto-property.
        /// </summary>
        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { visibleIndex = value; }
        }

        private string format = "";
        public string Format
        {
            get { return format; }
            set { format = value; }
        }

        private string permissionableFunction = string.Empty;
        public string PermissionableFunction
        {
            get { return permissionableFunction; }
            set { permissionableFunction = value; }
        }   
        #endregion

        #region PublicHelpers for translations

        /// <summary>
        /// Returns the "SortDirection" as an integer value
        /// </summary>
        public int GetSortDirectionAsInt()                    
        {
            return (int)sortDirection;
        }                                       

        /// <summary>                                        
        /// Sets the SortDirection from an integer value
        /// </summary>
        public void SetSortDirectionFromInt(int sortDirection)    
        {
            // The integer is mapped through ThirdPartyCaster and not cast directly, so its values
            // need not match the Xceed enum.
            this.SortDirection = (Xceed.Grid.SortDirection)ThirdPartyCaster.GetXceedSortDirection(sortDirection);
        }
        #endregion

        #region Helpers for translations

        /// <summary>                                       
        /// Returns the "alignment" as a System.Drawing.StringAlignment value
        /// </summary>                                      
        public System.Drawing.StringAlignment GetHorizontalAlignment()       
        {
            return ThirdPartyCaster.GetStringAlignmentFromXceed((Xceed.Grid.HorizontalAlignment)alignment);
        }                                               

        /// <summary>
        /// Sets the HorizontalAlignment from a System.Drawing.StringAlignment value
        /// </summary>
        public void SetHorizontalAlignment(System.Drawing.StringAlignment stringAlignment)   
        {
            this.HorizontalAlignment = ThirdPartyCaster.GetXceedGridHorizontalAlignment((StringAlignment)stringAlignment);
        }

        #endregion

        //Don't store this
        [NonSerialized()]
        private Xceed.Grid.Column xceedColumn;
    }
}
