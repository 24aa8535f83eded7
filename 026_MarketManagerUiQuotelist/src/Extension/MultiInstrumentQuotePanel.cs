/*
 * Shows a quote list in which each grid row stands for a group of instruments, and each column
 * picks one instrument of that group by its instrument index and shows one field of it. SetData
 * stores the exclusion map, the manual value definitions and the row groups, rebuilds the columns
 * from field metadata descriptions, then adds one row per group. For each cell of a row,
 * SubscribeRow either writes a manual override or binds the cached live Field, records the cell in
 * fieldCellRelation and adds the field to the Fields subscription set. GetSnapshot reads values
 * back in the same order of precedence, overrides first and then live cells. Double-clicking a
 * cell opens a chart or info view for that cell's instrument, and every sort request is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using MarketManager.Core;
using MarketManager.Data.Common;
using MarketManager.Data.Fields;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Options;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Reporting;
using Xceed.Grid;
using Raldator.Common;
using MarketManager.Ui.Quotelist.Columns;


namespace MarketManager.Ui.Quotelist.Extension
{
    /// <summary>
    /// Rows are MultiQLValueRow instances built by AddNewRow, and columns are MultiQLColumn
    /// instances built by CreateNewColumnInstance. The other members here depend on both types,
    /// because the instrument of a cell comes from the row's MultiInstruments at the column's
    /// InstrumentIndex.
    /// </summary>
    public class MultiInstrumentQuotePanel : QuotePanel, IFillDataObjectControl
    {
        public delegate void DragEnterDelegate(object sender, List<string> instruments);
        /// <summary>
        /// Raised at the end of every SetData overload, after rows are added and columns are
        /// auto-sized.
        /// </summary>
        public event EventHandler SetDataCompleted;

        #region private members

        /// <summary>
        /// The last non-null row list handed to SetData. A later call with null rows keeps this
        /// list and re-adds it after the grid is cleared.
        /// </summary>
        private List<MultiInstruments> rowInstruments = new List<MultiInstruments>();

        /// <summary>
        /// Maps an instrument to the field IDs that must not be subscribed. SubscribeRow skips
        /// those cells in both of its passes.
        /// </summary>
        private ExclusionFromSubscription excludeFormSubscription = ExclusionFromSubscription.Empty;
        /// <summary>
        /// Holds per-instrument field overrides. SubscribeRow writes these values into cells
        /// instead of live fields, and GetSnapshot returns them before any cell value.
        /// </summary>
        private ManualCellValueDefinition manualCellValueDefifinition = ManualCellValueDefinition.Empty;
        /// <summary>
        /// Instruments whose key starts with this prefix get no live field and open no view on
        /// double-click. An empty string turns the check off.
        /// </summary>
        private string dummyInstrumentPost = string.Empty;

        /// <summary>
        /// Replaced only when SetData receives a non-null list.
        /// </summary>
        private List<FieldMetadataColumnInfo> fieldMetadataColumns = new List<FieldMetadataColumnInfo>();

        #endregion

        #region Construction

        public MultiInstrumentQuotePanel()
        {
            // Every BeforeGridSorted request is cancelled by the handler below, so rows keep the
            // order of the instrument list.
            GridControl.CanHighlight = true;
            BeforeGridSorted += MultiInstrumentQuotePanel_BeforeGridSorted;
        }

        private void MultiInstrumentQuotePanel_BeforeGridSorted(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        #endregion

        public ExclusionFromSubscription ExcludeFormSubscription
        {
            get { return excludeFormSubscription; }
        }

        public ManualCellValueDefinition ManualCellValueDefinition
        {
            get { return manualCellValueDefifinition; }
        }

        public string DummyInstrumentPost
        {
            get { return dummyInstrumentPost; }
            set { dummyInstrumentPost = value; }
        }

        private ReadOnlyCollection<MultiInstruments> RowInstruments
        {
            get { return rowInstruments.AsReadOnly(); }
        }

        /// <summary>
        /// Rebuilds the whole grid in a fixed order: clear, optional instrument column, store the
        /// maps, add columns, add rows, auto-size, notify. The maps must be stored before AddRows,
        /// because SubscribeRow reads them for every cell while the rows are being created.
        /// </summary>
        public void SetData(List<FieldMetadataColumnInfo> fieldMetadataColumns, List<MultiInstruments> rowInstruments, ExclusionFromSubscription excludeFormSubscription, ManualCellValueDefinition manualCellValueDefifinition)
        {
            // With no new metadata, deleteColumns is false, so the existing columns stay and only
            // the rows are rebuilt.
            if (fieldMetadataColumns == null)
            {
                ClearGrid(false);
            }
            else
            {
                this.fieldMetadataColumns = fieldMetadataColumns;
                ClearGrid(true);
            }

            if (InstrumentColumnVisible)
            {
                AddInstrumentColumn();
            }

            this.excludeFormSubscription = excludeFormSubscription;
            this.manualCellValueDefifinition = manualCellValueDefifinition;

            // Columns are created before any row, so that rows added afterwards carry a cell for
            // each column and the columns already have their instrument index.
            if (fieldMetadataColumns != null)
            {
                AddColumns(fieldMetadataColumns);
            }

            // A null row list leaves the stored list in place. AddRows still runs and re-adds the
            // stored groups, because the grid was cleared above.
            if (rowInstruments != null)
            {
                this.rowInstruments = rowInstruments;
            }
                AddRows(this.rowInstruments);
            

            AutoSizeColumns(false);

            if (SetDataCompleted != null)
            {
                SetDataCompleted(this,new EventArgs());
            }
        }



        /// <summary>
        /// Row-only variant: the current columns are kept (ClearGrid(false)) and the rows are
        /// replaced.
        /// </summary>
        public void SetData(List<MultiInstruments> rowInstruments, ExclusionFromSubscription excludeFormSubscription, ManualCellValueDefinition manualCellValueDefifinition)
        {
            SetData(null, rowInstruments, excludeFormSubscription, manualCellValueDefifinition);
        }

        /// <summary>
        /// Column-only variant: the columns are rebuilt and the previously stored row groups are
        /// added again.
        /// </summary>
        public void SetData(List<FieldMetadataColumnInfo> fieldMetadataColumns, ExclusionFromSubscription excludeFormSubscription, ManualCellValueDefinition manualCellValueDefifinition)
        {
            SetData(fieldMetadataColumns, null, excludeFormSubscription, manualCellValueDefifinition);
        }

        /// <summary>
        /// Gibt die Werte aller Instrumente im gewünschten Feld nach Instrument gruppiert zurück.
        /// </summary>
        /// <param name="fieldIdColumn">FieldMetadataColumnInfo zur Ermittlung des fields</param>
        /// <returns></returns>
        public List<KeyValuePair<string, object>> GetSnapshot(FieldMetadataColumnInfo fieldIdColumn)
        {
            // Gathers one instrument per group row, namely the group member at the requested
            // column's InstrumentIndex, in header-row order. It then resolves those instruments
            // like the two-argument overload.
            List<string> instruments = new List<string>();

            foreach (Row headerRow in GridControl.HeaderRows)
            {

                if (headerRow is MultiQLValueRow)
                {
                    instruments.Add(((MultiQLValueRow)headerRow).MultiInstruments.GetInstrumentAtIndex(fieldIdColumn.InstrumentIndex));
                }

            }

            return GetSnapshotAsKeyValuePairList(fieldIdColumn, instruments);

        }

        /// <summary>
        /// Gibt die Werte der gewünschten Instrumente im gewünschten Feld shallow zurück.
        /// </summary>
        /// <param name="fieldIdColumn">FieldMetadataColumnInfo zur Ermittlung des fields</param>
        /// <param name="instruments">List of instruments to ge a snapshot from</param>
        /// <returns></returns>
        public List<object> GetSnapshot(FieldMetadataColumnInfo fieldIdColumn, List<string> instruments)
        {
            // Drops the keys but keeps the order of the requested instruments. An instrument with
            // no override and no registered cell yields null at its position.
            var result = GetSnapshotAsKeyValuePairList(fieldIdColumn, instruments);

            List<object> values = new List<object>();

            foreach (var snapshot in result)
            {
                values.Add(snapshot.Value);
            }

            return values;
        }

        /// <summary>
        /// Pre-filling with null pairs gives exactly one result entry per requested instrument, in
        /// request order, even when nothing matches. A duplicate request yields its own entry. For
        /// each instrument, the rows are scanned until a value is found, and the addedValue flag
        /// stops every enclosing loop once one is set.
        /// </summary>
        private List<KeyValuePair<string, object>> GetSnapshotAsKeyValuePairList(FieldMetadataColumnInfo fieldIdColumn, List<string> instruments)
        {
            List<KeyValuePair<string, object>> snapshots = new List<KeyValuePair<string, object>>();
            foreach (string instrument in instruments)
            {
                snapshots.Add(new KeyValuePair<string, object>(instrument, null));
            }

            bool addedValue = false;

            for (int i = 0; i < instruments.Count; i++)
            {
                // Example: a request for "A" with InstrumentIndex 1 and field "X". Only a row
                // whose group holds "A" at position 1 is used, and only that row's MultiQLColumn
                // cells with index 1. An override for A/X wins. Otherwise the value comes from the
                // cell whose column FieldID is "X".
                string instrument = instruments[i];

                addedValue = false;

                foreach (Row row in GridControl.HeaderRows)
                {
                    if (addedValue) //No need to continue processing.
                    {
                        break;
                    }

                    if (row is MultiQLValueRow)
                    {
                        MultiQLValueRow multiRow = row as MultiQLValueRow;

                        if (multiRow.MultiInstruments.Contains(instrument))
                        {

                            // A row where the instrument sits at a different position in the group
                            // is skipped, even though it contains the instrument.
                            if (multiRow.MultiInstruments.IndexOf(instrument) == fieldIdColumn.InstrumentIndex)
                            {
                                foreach (Cell cell in ((MultiQLValueRow) row).Cells)
                                {
                                    if (addedValue)
                                    {
                                        break;
                                    }
                                    if (!(cell.ParentColumn is MultiQLColumn))
                                    {
                                        continue;
                                    }


                                    MultiQLColumn column = cell.ParentColumn as MultiQLColumn;

                                    if (column.InstrumentIndex == fieldIdColumn.InstrumentIndex)
                                    {
                                        List<KeyValuePair<string, object>> value;

                                        if (manualCellValueDefifinition.TryGetValue(instrument, out value))
                                        {//1st SRC: Processing Field Overrides

                                            KeyValuePair<string, object> fieldIdColValue;

                                            if (manualCellValueDefifinition.TryGet(instrument, fieldIdColumn.MetadataFieldId, out fieldIdColValue))
                                            {//Do we have it?

                                                // Both conditions must hold: the override key
                                                // matches the cell's column field and also the
                                                // requested field. This means an override is only
                                                // taken at a cell of the requested field.
                                                if (((cell.ParentColumn as QuoteListColumn).FieldID.Equals(fieldIdColValue.Key))
                                                    && fieldIdColValue.Key.Equals(fieldIdColumn.MetadataFieldId))
                                                {//Is also matching FieldId?
                                                    snapshots[i] = new KeyValuePair<string, object>(instrument, fieldIdColValue.Value);
                                                    addedValue = true;

                                                }
                                            }
                                        }

                                        //Didn't find or has no field Override defined. Get value from displayed field.
                                        if (addedValue)
                                        {
                                            break;
                                        }

                                        if ((cell.ParentColumn as QuoteListColumn).HasFieldID)
                                        {//2nd SRC: The last resort. Access the current Grid Cell Value.

                                            QuoteListColumn columnToCheck = cell.ParentColumn as QuoteListColumn;
                                            // Column-level field IDs are compared, so at most one
                                            // cell per row and index can match.
                                            if (columnToCheck.FieldID.Equals(fieldIdColumn.MetadataFieldId))
                                            {
                                                // Only cells that SubscribeRow registered with a
                                                // live field are accepted. Cells that hold
                                                // overrides, are excluded, or carry the dummy prefix
                                                // are never registered, so they are never returned
                                                // here.
                                                foreach (KeyValuePair<string, List<Cell>> pair in fieldCellRelation)
                                                {
                                                    if (fieldCellRelation[pair.Key].Contains(cell))
                                                    {
                                                        // The value returned is whatever the cell holds.
                                                        // SubscribeRow first sets it to the cached Field
                                                        // object, so callers may receive a Field rather than
                                                        // a plain number.
                                                        snapshots[i] = new KeyValuePair<string, object>(instrument, cell.Value);
                                                        addedValue = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return snapshots;
        }

        /// <summary>
        /// The list argument only gates the call. The rows are built from the rowInstruments field,
        /// which SetData has just set, and rowIndex -1 is passed as the start position.
        /// </summary>
        private void AddRows(List<MultiInstruments> list)
        {
            if (list != null)
            {
                AddRowsFromFieldLists(GetFieldListsFromRowsInstruments(), -1);
                AutoSizeColumns(false);
            }
        }

        /// <summary>
        /// Hides the grid and brackets the loop with BeginInit/EndInit and a suspended Fields
        /// add/remove. The finally block undoes these in reverse order and then recomputes height,
        /// alternating row colours and row heights once for all rows.
        /// </summary>
        protected void AddRowsFromFieldLists(FieldLists fieldList, int rowIndex)
        {
            BeginInit();
            GridControl.Visible = false;
            GridControl.BeginInit();

            int numCols = fieldList.AllFields.Length;

            Fields.SuspendAddRemove();
            try
            {
                foreach (string instrument in fieldList.Instruments)
                {
                    QuotelistValueRow dr = null;

                    // Height is not set per row (false). It is set once in the finally block
                    // instead.
                    dr = AddNewRow(false, rowIndex, instrument);


                    // The index advances per instrument, so consecutive instruments get
                    // consecutive positions.
                    rowIndex++;
                    AssignRowCellFields(dr);
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop at the failing instrument and is only logged. Rows
                // already added stay in the grid.
                AppUtils.Logger.Info(ex);
            }
            finally
            {
                Fields.ResumeAddRemove();
                GridControl.EndInit();
                EndInit();
                GridControl.Visible = true;
                SetControlHeightAndPosition();
                RebuildRowAlternate();
                InitRowsHeight();
            }
        }

        /// <summary>
        /// Creates a MultiQLValueRow, appends it to HeaderRows, and wires up each value cell before
        /// the instrument group is attached.
        /// </summary>
        public override QuotelistValueRow AddNewRow(bool setHeight, int? rowIndex, string instrument)
        {
            MultiQLValueRow row = new MultiQLValueRow();
            row.CanBeSelected = true;
            GridControl.HeaderRows.Add(row);

            if (setHeight)
            {
                SetControlHeightAndPosition();
            }
            
            foreach (Cell cell in row.Cells)
            {
                if (cell is QuotelistValueCell)
                {
                    if (PreventDBSymbolCellEditing)
                    {
                        // Symbol cells become read-only only when PreventDBSymbolCellEditing is
                        // set.
                        if (cell.FieldName.Equals("DB_SYMBOL") || cell.FieldName.Equals("SYMBOL"))
                        {
                            cell.ReadOnly = true;
                        }
                    }

                    ((QuotelistValueCell)cell).CellDoubledClicked += QuotePanel_CellDoubledClicked;
                }
            }

            // An empty key leaves MultiInstruments unset, so SubscribeRow later does nothing for
            // this row.
            if (!string.IsNullOrEmpty(instrument))
            {
                // The group is parsed from the key as given. Only the Instrument text is
                // upper-cased when SymbolKeyIsUpperCasing is set.
                row.MultiInstruments = MultiInstruments.FromKey(instrument);
                row.Instrument = SymbolKeyIsUpperCasing ? instrument.ToUpper() : instrument;
            }

            return row;
        }

        /// <summary>
        /// Makes one FieldLists entry per group key, in the order of rowInstruments.
        /// </summary>
        protected FieldLists GetFieldListsFromRowsInstruments()
        {
            FieldLists fieldList = new FieldLists();
            foreach (MultiInstruments instr in rowInstruments)
            {
                fieldList.Add(instr.Key);
            }
            return fieldList;
        }

        /// <summary>
        /// Only MultiQLValueRow rows are subscribed, and any other row type is left as is. This
        /// runs inside the outer suspension of AddRowsFromFieldLists, and the nested Suspend/Resume
        /// pair is balanced by the finally block.
        /// </summary>
        protected override void AssignRowCellFields(QuotelistValueRow dr)
        {
            Fields.SuspendAddRemove();
            try
            {

                MultiQLValueRow qLValueRow = null;


                if (dr is MultiQLValueRow)
                {
                    qLValueRow = (MultiQLValueRow)dr;
                    SubscribeRow(qLValueRow);
                }
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("OptionQuotePanel: Fehler in AssignRowCellFields: " + ex.Message + ".");
            }
            finally
            {

                Fields.ResumeAddRemove();
            }
        }

        /// <summary>
        /// Works in two passes over the row's cells. Both passes apply the same skip rules:
        /// override present, dummy prefix, excluded field, empty instrument. The first pass puts
        /// values into cells and registers them in fieldCellRelation. The second pass, after the
        /// row is invalidated, adds the underlying fields to the Fields subscription set.
        /// </summary>
        private void SubscribeRow(MultiQLValueRow row)
        {
            if (row.MultiInstruments != null)
            {
                #region Collect 

                foreach (Cell cell in row.Cells)
                {
                    if ((cell.ParentColumn as QuoteListColumn).HasFieldID)
                    {
                        QuoteListColumn column = cell.ParentColumn as QuoteListColumn;
                        // The instrument depends on the column: the same row gives each
                        // MultiQLColumn the group member at that column's index.
                        string instrument = GetCellInstrument(row, cell);

                        if (manualCellValueDefifinition.TryGetValue(instrument, out List<KeyValuePair<string, object>> value))
                        {
                            KeyValuePair<string, object> fieldIdColValue;

                            if (manualCellValueDefifinition.TryGet(instrument, (cell.ParentColumn as QuoteListColumn).FieldID, out fieldIdColValue))
                            {//Do we have it?
                                // The override value replaces the cell contents, and the cell gets
                                // no view manager, no Field and no registration.
                                if ((cell.ParentColumn as QuoteListColumn).FieldID.Equals(fieldIdColValue.Key))
                                {
                                    ((Cell)cell).Value = fieldIdColValue.Value;
                                    continue;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(DummyInstrumentPost))
                        {
                            if (instrument.StartsWith(DummyInstrumentPost))
                            {//continue for the clean quotes. Otherwise we get an complete number set.
                                continue;
                            }
                        }

                        List<string> subscriptionDefinition;

                        if (excludeFormSubscription.TryGetValue(instrument, out subscriptionDefinition))
                        {
                            if (subscriptionDefinition.Contains(column.FieldID))
                            {
                                continue;
                            }
                        }

                        if (excludeFormSubscription.TryGetValue(instrument, out subscriptionDefinition))
                        {
                            if (subscriptionDefinition.Contains(column.FieldID))
                            {
                                continue;
                            }
                        }

                        // An empty result means the column has no valid index or the group is
                        // shorter than that index.
                        if (string.IsNullOrEmpty(instrument)) continue;

                        SetCellViewManager(cell.ParentColumn, row);

                        FieldMetaData data = MainUi.Instance.DataCore.GetFieldMetaData((cell.ParentColumn as QuoteListColumn).FieldID);
                        if (data != null)
                        {
                            Field field = null;

                            // Cache lookup by instrument and metadata ID. The second pass looks up
                            // by the metadata object.
                            field = DataCore.FieldServer.FieldCache[instrument, data.Id];

                            
                            // The cell holds the Field object itself. If the lookup fails it is
                            // set to null, and the failure is logged.
                            cell.Value = field;


                            if (field != null)
                            {
                                cell.FormatSpecifier = field.FormatString;
                            }
                            else
                            {
                                AppUtils.Logger.Info("Could not find Field for " + instrument + " ID: " + data.Id);
                            }


                            // fieldCellRelation is shared with the rest of the panel, so it is
                            // only changed under fieldCellRelationLock. Only cells with a found
                            // field are registered.
                            lock (fieldCellRelationLock)
                            {
                                if (field != null)
                                {
                                    fieldCellRelation.Add(field, cell);
                                }
                                else
                                {
                                    AppUtils.Logger.Info("Field access for field:  " + instrument + ":" + data.Id + " failed.");
                                }
                            }
                        }
                    }
                }

                #endregion

                ((VisualGridElement)row).Invalidate();

                // Second pass: subscribes the fields whose cells were bound above. The same skip
                // checks are repeated so that both passes cover the same cells.
                foreach (Cell cell in row.Cells)
                {
                    if (((QuoteListColumn) cell.ParentColumn).HasFieldID)
                    {
                        QuoteListColumn column = cell.ParentColumn as QuoteListColumn;
                        string instrument = GetCellInstrument(row, cell);

                        if (string.IsNullOrEmpty(instrument)) continue;

                        if (manualCellValueDefifinition.TryGetValue(instrument, out List<KeyValuePair<string, object>> value))
                        {
                            KeyValuePair<string, object> fieldIdColValue;

                            if (manualCellValueDefifinition.TryGet(instrument, ((QuoteListColumn)cell.ParentColumn).FieldID, out fieldIdColValue))
                            {//Do we have it?
                                if ((((QuoteListColumn)cell.ParentColumn).FieldID.Equals(fieldIdColValue.Key)))
                                {
                                    // Cells with an override get no subscription.
                                    continue;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(DummyInstrumentPost))
                        {
                            if (instrument.StartsWith(DummyInstrumentPost))
                            {
                                continue;
                            }
                        }
                        
                        if (excludeFormSubscription.TryGetValue(instrument, out List<string> subscriptionDefinition))
                        {
                            if (subscriptionDefinition.Contains(column.FieldID))
                            {
                                continue;
                            }
                        }

                        if (excludeFormSubscription.TryGetValue(instrument, out subscriptionDefinition))
                        {
                            if (subscriptionDefinition.Contains(column.FieldID))
                            {
                                continue;
                            }
                        }

                        FieldMetaData data = MainUi.Instance.DataCore.GetFieldMetaData(((QuoteListColumn)cell.ParentColumn).FieldID);
                        // Fields whose metadata is user-editable are bound in the first pass but
                        // never added to the subscription set.
                        if (data != null && !data.EditableByUser)
                        {
                            Field field = DataCore.FieldServer.FieldCache[instrument, data];

                            if (field != null)
                            {
                                // A field not yet in Fields is added by instrument and metadata
                                // ID. One already present is passed to ProcessFieldChanged instead
                                // of being added a second time.
                                if (!Fields.ContainsField(field))
                                {
                                    Fields.Add(field.Instrument, field.MetaData.Id);
                                }
                                else
                                {
                                    ProcessFieldChanged(field);
                                }
                            }
                            else
                            {
                                AppUtils.Logger.Info("Field access for field:  " + instrument + ":" + data.Id + " failed.");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Example: for group ["A","B"], a column with index 1 yields "B", and index 2 yields an
        /// empty string because Count 2 is not greater than 2. Any column that is not a
        /// MultiQLColumn, or has no valid index, also yields an empty string.
        /// </summary>
        private string GetCellInstrument(MultiQLValueRow row, Cell cell)
        {
            QuoteListColumn column = cell.ParentColumn as QuoteListColumn;

            if (column != null && column is MultiQLColumn)
            {
                MultiQLColumn multiColumn = (MultiQLColumn)column;

                if (multiColumn.HasValidInstrumentIndex
                    && row.MultiInstruments.Count  > multiColumn.InstrumentIndex)
                    return row.MultiInstruments[((MultiQLColumn) column).InstrumentIndex];
            }

            return string.Empty;
        }

        /// <summary>
        /// The base AddColumns creates one MultiQLColumn per field ID through
        /// CreateNewColumnInstance. Each grid column is then matched to the first description that
        /// is still unused and has the same field ID.
        /// </summary>
        private void AddColumns(List<FieldMetadataColumnInfo> fieldMetadataColumns)
        {
            List<string> fields = new List<string>();
            foreach (FieldMetadataColumnInfo info in fieldMetadataColumns)
            {
                fields.Add(info.MetadataFieldId);
            }

            AddColumns(fields.ToArray());

            foreach (Column column in GridControl.Columns)
            {
                foreach (FieldMetadataColumnInfo info in fieldMetadataColumns)
                {
                    if (column is QuoteListColumn)
                    {
                        // Marking a description as used lets one field ID appear several times.
                        // Example: descriptions (X,0) and (X,1) create two X columns. The first
                        // column takes (X,0) and marks it used, so the second skips it and takes
                        // (X,1).
                        if (!info.IsBeingUsed && ((QuoteListColumn) column).FieldID.Equals(info.MetadataFieldId))
                        {
                            if (column is MultiQLColumn)
                            {
                                MultiQLColumn multiQLColumn = (MultiQLColumn)column;

                                // A column that already has a valid index keeps it and leaves the
                                // description unused. It only picks up the format specifier below.
                                if (!multiQLColumn.HasValidInstrumentIndex)
                                {
                                    multiQLColumn.InstrumentIndex = info.InstrumentIndex;
                                    multiQLColumn.CanBeSorted = info.CanBeSorted;

                                    if (!string.IsNullOrEmpty(info.Title))
                                    {
                                        // The title is used as a translation key, not shown
                                        // directly.
                                        multiQLColumn.Title = AppUtils.Translations[info.Title];
                                    }

                                    column.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;

                                    info.MarkAsUsed();
                                    
                                }
                            }

                            if (!string.IsNullOrEmpty(info.FormatSpecifier))
                            {
                                column.FormatSpecifier = info.FormatSpecifier;
                            }

                            // Each column takes at most one description.
                            break;
                        }
                    }
                }


            }
        }

        /// <summary>
        /// The incoming instance is ignored. Every column is created as a MultiQLColumn whose
        /// values are of type Field.
        /// </summary>
        protected override QuoteListColumn CreateNewColumnInstance(QuoteListColumn newColumn, string columnFieldName)
        {

            newColumn = new MultiQLColumn(columnFieldName, typeof(Field));

            return newColumn;
        }

        /// <summary>
        /// Passes straight through to the base, so that this method can be called publicly; SetData
        /// depends on the deleteColumns flag.
        /// </summary>
        public void ClearGrid(bool deleteColumns)
        {
            base.ClearGrid(deleteColumns);
        }

        /// <summary>
        /// The base handler runs first. A view is opened here only when e.Handled is still false,
        /// and only for a MultiQLColumn with a valid index whose row group is long enough.
        /// </summary>
        protected override void OnCellDoubledClicked(CellClickedEventArgs e)
        {
            base.OnCellDoubledClicked(e);

            if(e.Sender != null && e.Sender is ValueCell)
            {
                if(((ValueCell) e.Sender).ParentColumn != null && ((ValueCell)e.Sender).ParentColumn is MultiQLColumn)
                {
                    MultiQLColumn column = ((ValueCell)e.Sender).ParentColumn as MultiQLColumn;

                    if(column.HasValidInstrumentIndex)
                    {
                        int idx = column.InstrumentIndex;

                        if(((ValueCell)e.Sender).ParentRow is MultiQLValueRow)
                        {
                            MultiQLValueRow row = ((ValueCell)e.Sender).ParentRow as MultiQLValueRow;

                            if (row.MultiInstruments.Count <= idx)
                                return;

                            string instr = row.MultiInstruments[idx];

                            // Dummy-prefixed instruments only mark the event handled and open
                            // nothing.
                            if (!string.IsNullOrEmpty(DummyInstrumentPost))
                            {
                                if (instr.StartsWith(DummyInstrumentPost))
                                {
                                    if (!e.Handled)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                }
                            }

                            // The data object carries a single FieldLists entry for the
                            // instrument, with a fixed field ID.
                            DataObject dataProvider = new DataObject();
                            FieldLists fieldList = new FieldLists();
                            fieldList.Add(instr, "18");
                            dataProvider.SetFieldLists(fieldList);
                            if (!e.Handled)
                            {
                                e.Handled = true;
                                // Without Ctrl a tick chart opens, and with Ctrl the info mask
                                // opens. The two checks exclude each other, so exactly one view
                                // opens.
                                if ((ModifierKeys & Keys.Control) != Keys.Control)
                                    MainUi.Instance.ShowControl(ControlType.TickCharts, dataProvider);

                                if ((ModifierKeys & Keys.Control) == Keys.Control)
                                    MainUi.Instance.ShowControl(ControlType.Infomask, dataProvider);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Uses the column's instrument index instead of the row-level instrument. The result is
        /// upper-cased when SymbolKeyIsUpperCasing is set, and is an empty string if the cell is
        /// not in a group row and multi column.
        /// </summary>
        protected override string GetInstrumentFromCell(QuotelistValueCell cell)
        {
            if (cell.ParentRow is MultiQLValueRow && cell.ParentColumn is MultiQLColumn)
            {
                string value = GetCellInstrument((MultiQLValueRow)cell.ParentRow, cell);
                if (!string.IsNullOrEmpty(value))
                    return SymbolKeyIsUpperCasing ? value.ToUpper() : value;
            }
            return String.Empty;
        }

        /// <summary>
        /// Rows dragged from this same grid are refused, which is decided by comparing the hash
        /// code of the first row's grid with this grid's. Rows from another grid are allowed as a
        /// copy. FieldLists are accepted only if they contain at least one instrument, and any
        /// other data is refused.
        /// </summary>
        protected override void GridDragEnter(DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
            List<string> instruments = new List<string>();
            if (e.Data.GetDataPresent(typeof(List<Row>)))
            {
                List<Row> rows = e.Data.GetData(typeof(List<Row>)) as List<Row>;

                if (rows != null)
                {
                    var sameGrid = ((e.Data.GetData(typeof(List<Row>)) as List<Row>)[0]).GridControl.GetHashCode().Equals(GridControl.GetHashCode());

                    if (sameGrid)
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else if (e.Data.GetDataPresent(typeof(FieldLists)))
            {
                if ((e.Data.GetData(typeof(FieldLists)) as FieldLists).Instruments.Length != 0)
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        protected override void GridDragDrop(DragEventArgs e)
        {
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when it was created and only on an explicit
            // dispose, and then always lets the base clean up.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            //
            // MultiInstrumentQuotePanel
            //
        }

        #endregion
    }
}
