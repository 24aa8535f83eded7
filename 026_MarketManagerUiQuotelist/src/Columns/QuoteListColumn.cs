/*
 * A column of the Xceed grid for the quote list, holding per-column settings: field ID, column
 * type, lock state, width options, min/max, styling and viewer parameter. The FieldID links the
 * column to the data layer: CanEdit and GetMetaData look it up through MainUi.Instance.DataCore to
 * find field metadata and whether users may edit it. ChangeFieldId switches a column to another
 * field, updating the title and raising OnFieldIdChanged, while GetColumnProperty exports the
 * settings into a QuotelistColumnProperty snapshot. Clone makes a new column carrying most of
 * these settings.
 */
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Matrix.BaseComponents.Base;
using MarketManager.Ui.Quotelist.CellEditors;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Style;
using System;
using Xceed.Grid;

namespace MarketManager.Ui.Quotelist.Columns
    {
    /// <summary>
    /// Column for Quotelist
    /// </summary>
    public class QuoteListColumn : Column, ICloneable
        {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fieldName">the field name of the column</param>
        /// <param name="dataType">the data type</param>
        public QuoteListColumn(string fieldName, Type dataType)
            : base(fieldName, dataType)
           {
            // Created in the constructor so that the get-only StyleProperties never returns null
            // on a constructed column; the field initializer's null is replaced before any member
            // can be read.
            styleProperties = new StyleProperties();
           }

        /// <summary>
        /// repaint?
        /// </summary>
        public bool MustRepaint
            {
            get { return mustRepaint; }
            set { mustRepaint = value; }
            }
        private bool mustRepaint = false;
        /// <summary>
        /// Columns type
        /// </summary>
        public QuotelistColumnType ColumnType
            {
            get { return columnType; }
            set { columnType = value; }
            }
        private QuotelistColumnType columnType = QuotelistColumnType.NoType;

        /// <summary>
        /// Current column has a customized viewmanager( after deserialisation of profiles )
        /// </summary>
        public bool HasCustomizedViewManager
            {
            get { return hasCustomizedViewManager; }
            set { hasCustomizedViewManager = value; }
            }
        private bool hasCustomizedViewManager = false;

        /// <summary>
        /// Cell Viewer parameter
        /// </summary>
        public string CellViewerParameter
            {
            get { return cellViewerParameter; }
            set { cellViewerParameter = value; }
            }
        private string cellViewerParameter = String.Empty;

        /// <summary>
        /// has FieldID?
        /// </summary>
        public bool HasFieldID
            {
            // True for any non-empty FieldID; the default "" gives false, which makes CanEdit and
            // GetMetaData skip the metadata lookup entirely.
            get
                {
                if ( fieldID.Length>0 )
                    {
                    return true;
                    }
                 return false;
                }
            }
        public double Min
            {
            get { return min; }
            set { min = value; }
            }
        private double min = 0;

        public double Max
            {
            get { return max; }
            set { max = value; }
            }
        private double max = 0;

        public string FieldID
            {
            get { return fieldID; }
            set { fieldID = value; }
            }
        private string fieldID = "";

        public ColumnStyle ColumnStyle
            {
            get { return columnStyle; }
            set { columnStyle = value; }
            }
        private ColumnStyle columnStyle;

        public bool IsMutable
            {
            get { return isMutable; }
            set { isMutable = value; }
            }
        private bool isMutable = false;

        public bool IsExcplicitWidth
            {
            get { return isExcplicitWidth; }
            set { isExcplicitWidth = value; }
            }
        private bool isExcplicitWidth = false;


        /// <summary>
        /// Setting ReadOnly forces the grid Column's ReadOnly to true and Locked forces it to
        /// false; any other value, such as the default NotLocked, is stored but leaves ReadOnly as
        /// it was.
        /// </summary>
        public QuotelistColumnLocked IsLocked
            {
            get
                {
                return isLocked;
                }
            set
                {
                isLocked = value;
                switch (isLocked)
                    {
                    case QuotelistColumnLocked.ReadOnly:
                         {
                         ReadOnly = true;
                         break;
                         }
                    case QuotelistColumnLocked.Locked:
                        {
                        ReadOnly = false;
                        break;
                        }
                    }
                }
            }
        private QuotelistColumnLocked isLocked = QuotelistColumnLocked.NotLocked;

        public int ExplicitWidth
            {
            get { return explicitWidth; }
            set { explicitWidth = value; }
            }
        private int explicitWidth = 0;
        public StyleProperties StyleProperties
            {
            get 
                {
                return styleProperties;
                }
            }

        private StyleProperties styleProperties = null;
        #region methods

        /// <summary>
        /// set the manual column width
        /// </summary>
        /// <param name="newWidth">the new width</param>
        public void SetManualColumnWidth(int newWidth)
            {
            // The flag is true only while the base Width is being assigned, so code that runs
            // during that assignment can read IsManualColumnWidthMode to tell this path from other
            // width changes; it is false again as soon as the method returns.
            isManualColumnWidthMode = true;
            base.Width = newWidth;
            isManualColumnWidthMode = false;
            }

        public bool IsManualColumnWidthMode
            {
            get { return isManualColumnWidthMode; }
            }
        /// <summary>
        /// can show field editor
        /// </summary>
        public bool CanShowFieldEditor
            {
            get
                {
                return this.canShowFieldEditor;
                }
            set
                {
                this.canShowFieldEditor = value;                
                }
            }

        private bool isManualColumnWidthMode = false;
        private bool canShowFieldEditor = true;


        /// <summary>
        /// raising FieldIdChanged event if fieldid will be changed
        /// </summary>
        /// <param name="fieldId">the new field id</param>
        /// <param name="title">the new title</param>
        public void ChangeFieldId(string fieldId,string title)
            {
            // Nothing happens when the ID is unchanged, not even a title change:
            // ChangeFieldId("30", "X") on a column whose FieldID is already "30" keeps the old
            // title and raises no event.
            if (fieldID != fieldId)
                {
                fieldID = fieldId;
                base.Title = title;
                // Raised after FieldID and Title are updated, so handlers see the new values on
                // the column; assigning the FieldID property directly raises nothing, only this
                // method does.
                if (this.OnFieldIdChanged != null)
                    {
                    this.OnFieldIdChanged(this, fieldId);
                    }
                }
            }
        /// <summary>
        /// FieldIdChanged event occurs when the FieldID property is changed
        /// </summary>
        public event FieldIdChangedHandler OnFieldIdChanged;
        /// <summary>
        /// FieldIdChangedHandler
        /// </summary>
        /// <param name="column">the origin column</param>
        /// <param name="fieldId">the new field id</param>
        public delegate void FieldIdChangedHandler(QuoteListColumn column, string fieldId);
        #endregion

        /// <summary>
        /// Get if the value in the grid is editable
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        public static bool CanEdit(Column column)
            {
            // Returns true only when every check passes: the column is a QuoteListColumn, its
            // FieldID is non-empty, DataCore has metadata for that ID and the metadata is
            // EditableByUser; any other column type or an unknown ID gives false.
            bool retValue = false;
            if (column is QuoteListColumn)
                {
                if ((column as QuoteListColumn).HasFieldID)
                    {
                    MarketManager.Data.Fields.FieldMetaData metaData = MainUi.Instance.DataCore.GetFieldMetaData((column as QuoteListColumn).FieldID);
                    if (metaData != null)
                        {
                        if (metaData.EditableByUser)
                            {
                            retValue = true;
                            }
                        }
                    }
                }
            return retValue;
            }

        /// <summary>
        /// Same checks as CanEdit without the editable test: yields the metadata DataCore holds for
        /// the column's FieldID, or null for a column of another type, an empty FieldID or an ID
        /// without metadata.
        /// </summary>
        public static MarketManager.Data.Fields.FieldMetaData GetMetaData(Column column)
            {
            MarketManager.Data.Fields.FieldMetaData retValue = null;
            if (column is QuoteListColumn)
                {
                if ((column as QuoteListColumn).HasFieldID)
                    {
                    MarketManager.Data.Fields.FieldMetaData metaData = MainUi.Instance.DataCore.GetFieldMetaData((column as QuoteListColumn).FieldID);
                    if (metaData != null)
                        {
                        retValue = metaData;
                        }
                    }
                }
            return retValue;
            }

        /// <summary>
        /// Get The Column Properties
        /// </summary>
        /// <returns></returns>
        public QuotelistColumnProperty GetColumnProperty()
            {
            // The snapshot stores the viewer and editor managers only by their full type names; a
            // missing manager leaves that name at the property's default.
            QuotelistColumnProperty retValue = new QuotelistColumnProperty();

            if (CellViewerManager != null)
                {
                retValue.CellViewerName = CellViewerManager.GetType().FullName;
                }
            if (CellEditorManager != null)
                {
                retValue.CellEditorName = CellEditorManager.GetType().FullName;
                }
            retValue.ExplicitWidth = ExplicitWidth;
            retValue.IsExcplicitWidth = IsExcplicitWidth;
            retValue.ColumnType = ColumnType;
            retValue.CellViewerParameter = CellViewerParameter;
            // A null FieldID is written as "0"; an empty one is written unchanged.
            retValue.FieldID = FieldID != null ? FieldID : "0";
            retValue.ColumnStyle = ColumnStyle;
            retValue.IsLocked = IsLocked;
            retValue.ColumnStyle = columnStyle;

            // These values come from the underlying grid Column, so the snapshot also holds title,
            // width, alignment, sort direction, visibility, visible position, back color and
            // format.
            retValue.ColumnName = Title;
            retValue.ColumnWidth = Width;
            retValue.HorizontalAlignment = base.HorizontalAlignment;  
            retValue.SortDirection = SortDirection;
            retValue.FieldName = FieldName;
            retValue.Visible = Visible;

            retValue.BackColor = BackColor;
            retValue.VisibleIndex = base.VisibleIndex;
            retValue.Format = FormatSpecifier;

            return retValue;
            }

        #region ICloneable-Members
        /// <summary>
        /// implements ICloneable
        /// </summary>
        /// <returns>a clone of this object</returns>
        object ICloneable.Clone()
            {
            // The interface method delegates to the typed Clone, so both ways of cloning produce
            // the same copy.
            return this.Clone();
            }

        /// <summary>
        /// make a clone 
        /// </summary>
        /// <returns>a clone of this object</returns>
        public QuoteListColumn Clone()
            {
            // Starts from a new column with the same field name and data type; that constructor
            // also gives the copy its own new StyleProperties instead of this column's.
            QuoteListColumn newColumn = new QuoteListColumn(this.FieldName, this.DataType);

            newColumn.ColumnStyle = this.ColumnStyle;
            newColumn.CanBeSorted = this.CanBeSorted;
            newColumn.CanShowFieldEditor = this.CanShowFieldEditor;
            newColumn.CellEditorManager = this.CellEditorManager;
            newColumn.CellViewerManager = this.CellViewerManager;
            newColumn.ColumnType = this.ColumnType;
            newColumn.ExplicitWidth = this.ExplicitWidth;
            newColumn.FieldID = this.FieldID;
            newColumn.HorizontalAlignment = this.HorizontalAlignment;
            newColumn.isExcplicitWidth = this.IsExcplicitWidth;
            // Setting IsLocked before ReadOnly matters: the IsLocked setter may change ReadOnly,
            // and the explicit ReadOnly copy that follows makes the clone match this column's
            // actual ReadOnly state.
            newColumn.IsLocked = this.IsLocked;
            newColumn.IsMutable = this.IsMutable;
            newColumn.Max = this.Max;
            newColumn.Min = this.Min;
            newColumn.MustRepaint = this.MustRepaint;
            newColumn.SortDirection = this.SortDirection;
            newColumn.Title = this.Title;
            newColumn.Visible = this.Visible;
            newColumn.VisibleIndex = this.VisibleIndex;
            newColumn.VerticalAlignment = this.VerticalAlignment;
            newColumn.ReadOnly = this.ReadOnly;
            newColumn.Width = this.Width;
            return newColumn;
            }

        #endregion
        protected internal void OnElementInserted()
            {
            }
        protected internal void OnElementDeleted()
            {
            }
        }

    }
