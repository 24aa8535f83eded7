/*
 * Represents one column header of a time-and-sales table, carrying its column property, pixel
 * width, instrument and a value viewer for the cells beneath it. Setting StringLength notifies
 * width listeners, but only for columns that have a visible property. Dispose releases the
 * property and the value viewer before base disposal.
 */
using System;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.TimeAndSales.CellViewers;


namespace MarketManager.Ui.Matrix.TimeAndSales
{
    public class ColumnHeader : HeaderCell
    {
        /// <summary>
        /// Kept apart from StringLength: GetRelativRight uses this value, and the StringLength
        /// setter does not change it.
        /// </summary>
        private int width = 0;
        private ColumnProperty property;
        private ValueCellViewer columnCellViewer;
        private string instrument = string.Empty;


        /// <summary>
        /// Benenennung für Events.
        /// </summary>
        public delegate void ColumnWidthChangedHandler(ColumnHeader column, int width);
        /// <summary>
        /// Wird von der Spalte gesendet, wenn eine ihrer Eigenschaften sich ändert.
        /// z.B. wenn die Breite geändert wurde.
        /// </summary>
        public event ColumnWidthChangedHandler OnColumnWidthChanged;

        public ColumnProperty ColumnProperty
        {
            get { return property; }
            set { property = value; }
        }

        public int Width
        {
            get { return width; }
            set { width = value; }
        }
        public string Instrument 
        {
            get { return instrument; } 
            set { instrument = value; } 
        }

        public override int StringLength
        {
            get { return base.StringLength;   }
            set
            {
                base.StringLength = value;
                
                // Fires only when a handler is attached and the column property exists and is
                // visible; it passes the new StringLength, not Width.
                if (OnColumnWidthChanged != null && this.ColumnProperty != null && this.ColumnProperty.Visible)
                    OnColumnWidthChanged(this, base.StringLength);

            }
        }

        #region Constructor/Destructor
        /// <summary>
        /// Each header gets its own fresh ColumnProperty keyed by columnFieldId, which is separate
        /// from the header's FieldId.
        /// </summary>
        public ColumnHeader(PainterBase painter, bool canDelete, string columnFieldId, string fieldId, string columnName, int width)
            : base(canDelete)
        {
            this.FieldId = fieldId;
            this.ColumnProperty = new ColumnProperty();
            this.ColumnProperty.FieldID = columnFieldId;
            this.Text = columnName;
            this.width = width;
            this.columnCellViewer = new ValueCellViewer();
            this.CellViewer = new HeaderCellViewer(this);
        }

        /// <summary>
        /// Leaves FieldId and the column name empty.
        /// </summary>
        public ColumnHeader(PainterBase painter, bool canDelete, string columnFieldId, int width)
            : this(painter, canDelete, columnFieldId, "", "", width) { }

        #endregion
        #region public Functions
        /// <summary>
        /// Right edge relative to a horizontal offset: X 200, offset 50 and width 80 give 230.
        /// </summary>
        public virtual int GetRelativRight(int offsetX)
        {
            return this.AbsoluteLocation.X - offsetX + this.width;
        }
        #endregion
        public ValueCellViewer ColumnCellViewer { get { return this.columnCellViewer; } }

        #region IDisposable-Member
        /// <summary>
        /// Each owned object is nulled after disposal, so a second Dispose call skips it.
        /// </summary>
        public override void Dispose()
        {
            if (this.property != null)
            {
                this.property.Dispose();
                this.property = null;
            }
            if (this.columnCellViewer != null)
            {
                this.columnCellViewer.Dispose();
                this.columnCellViewer = null;
            }
            base.Dispose();
        }
        #endregion
    }
}
