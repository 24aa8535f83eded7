/*
 * Links grid value cells to market data fields and keeps them current. AddFieldRef records each
 * cell under its field's instrument and field id in fieldRef, with the reverse link in cellRef. It
 * calls the inherited Add the first time a pair gets a cell, and RemoveFieldRef calls Remove once
 * that pair has no cells left. When one field or a batch of cached fields changes, the linked
 * cells receive the new value and only the visible ones are repainted, while a recap repaints the
 * whole grid. TableContainer must be set before field updates arrive, since those handlers paint
 * through it without a check. With fieldAsCellValue set, each cell holds the Field itself and its
 * value changes are forwarded through OnCellValueChanged.
 */
using System.Collections.Generic;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using static MarketManager.Data.Fields.FieldCache;

namespace MarketManager.Ui.Matrix
{
    public class FieldsTableConsumer<T> : FieldsConsumer where T : TableGrid, new()
    {
        private MatrixControl<T> tableContainer;
        /// <summary>
        /// Maps instrument, then field id, to the cells showing that field. RemoveFieldRef prunes
        /// empty lists and dictionaries, so an entry that exists always has at least one linked
        /// cell.
        /// </summary>
        private Dictionary<string, Dictionary<string, List<ValueCell>>> fieldRef = new Dictionary<string, Dictionary<string, List<ValueCell>>>();
        /// <summary>
        /// Reverse map from each linked cell to the Field it was last linked to. AddFieldRef uses
        /// it to find a cell's previous field when the cell's Value is not a Field, and Dispose
        /// walks it to unhook every cell.
        /// </summary>
        private Dictionary<ValueCell, Field> cellRef = new Dictionary<ValueCell, Field>();

        /// <summary>
        /// When true, cells store the Field object itself instead of its value, so the update
        /// handlers skip copying values and only repaint.
        /// </summary>
        private bool fieldAsCellValue = false;

        public delegate void CellValueChangeHandler(ValueCell cell);
        /// <summary>
        /// Raised from cell value changes, which are subscribed only when fieldAsCellValue is true.
        /// </summary>
        public event CellValueChangeHandler OnCellValueChanged;

        public delegate void RecapReceivedHandler(Dictionary<string, FieldList> fields);
        public event RecapReceivedHandler OnHandleRecapReceived;

        public delegate void FieldCacheChangedHandler(object sender, FieldCacheChangedEventArgs e);
        public event FieldCacheChangedHandler OnHandleFieldCacheChanged;

        public delegate void FieldChangedHandler(Field field);
        public event FieldChangedHandler OnHandleFieldChanged;


        public MatrixControl<T> TableContainer
        {
            set { tableContainer = value; }
        }

        public FieldsTableConsumer(DataContext dataContext, bool useFieldChanged, bool fieldAsCellValue)
            : base(dataContext, useFieldChanged)
        {
            this.fieldAsCellValue = fieldAsCellValue;
        }

        /// <summary>
        /// Defaults to copying field values into cells rather than storing the Field.
        /// </summary>
        public FieldsTableConsumer(DataContext dataContext, bool useFieldChanged)
            : this(dataContext, useFieldChanged, false)
        {
        }

        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();

            // Subscribers get the result of GetFields after the base class has handled the recap,
            // and only then is the whole grid repainted.
            if (OnHandleRecapReceived != null)
            {
                OnHandleRecapReceived(GetFields());
            }

            if (tableContainer != null)
            {
                tableContainer.Grid.PaintWholeControl();
            }
        }

        protected override void OnFieldChanged(Field field)
        {
            base.OnFieldChanged(field);

            if (OnHandleFieldChanged != null)
            {
                OnHandleFieldChanged(field);
            }


            List<MatrixCell> cells = new List<MatrixCell>();

            // A copy of the linked list is iterated, so changes to fieldRef during the loop cannot
            // disturb it.
            List<ValueCell> valueCellList = GetCellsForField(field);

            foreach (ValueCell cell in valueCellList)
            {
                // A field without a valid value leaves the cell's previous value in place, but the
                // cell is still repainted if visible. Example: a field linked to three cells, one
                // of them on screen, updates all three and paints one.
                if (!fieldAsCellValue && field.HasValidValue)
                {
                    cell.Value = field.Value;
                }

                if (tableContainer.Grid.IsCellVisible(cell))
                {
                    cells.Add(cell);
                }
            }

            tableContainer.Grid.PaintCells(cells);
        }


        protected override void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
        {
            base.OnFieldCacheChanged(sender, e);

            if (OnHandleFieldCacheChanged != null)
            {
                OnHandleFieldCacheChanged(sender, e);
            }

            // Cells from every changed field are gathered so the whole batch is painted in a
            // single PaintCells call.
            List<MatrixCell> cells = new List<MatrixCell>();

            foreach (string key in e.Fields.Keys)
            {
                FieldList list = e.Fields[key];

                foreach (Field field in list)
                {
                    List<ValueCell> valueCellList = GetCellsForField(field);

                    foreach (ValueCell cell in valueCellList)
                    {
                        if (!fieldAsCellValue && field.HasValidValue)
                        {
                            cell.Value = field.Value;
                        }

                        if (tableContainer.Grid.IsCellVisible(cell))
                        {
                            cells.Add(cell);
                        }
                    }
                }
            }

            tableContainer.Grid.PaintCells(cells);
        }

        /// <summary>
        /// Lookup is by the field's instrument and metadata id, so any Field object with the same
        /// pair finds the same cells.
        /// </summary>
        public List<ValueCell> GetCellsForField(Field field)
        {
            return GetCellsForField(field.Instrument, field.MetaData.Id);
        }

        /// <summary>
        /// Always returns a new list: either a copy of the linked cells or an empty list when the
        /// instrument or field id is unknown. Callers may therefore modify it freely.
        /// </summary>
        public List<ValueCell> GetCellsForField(string instrument, string fieldId)
        {
            Dictionary<string, List<ValueCell>> instrumentFieldDictionary;
            List<ValueCell> result = new List<ValueCell>();

            if (fieldRef.TryGetValue(instrument, out instrumentFieldDictionary))
            {
                // When the instrument is found but the field id is not, TryGetValue leaves result
                // null, so that case is turned into an empty list at the return below.
                if ((instrumentFieldDictionary != null) && (instrumentFieldDictionary.TryGetValue(fieldId, out result)))
                {
                    List<ValueCell> copyList = new List<ValueCell>();
                    copyList.AddRange(result.ToArray());
                    return copyList;
                }
            }

            return result ?? new List<ValueCell>();
        }

        /// <summary>
        /// Resolves the Field through FieldServer.FieldCache; if that lookup yields null, the call
        /// does nothing.
        /// </summary>
        internal void AddFieldRef(string instrument, string fieldId, ValueCell cell)
        {
            AddFieldRef(FieldServer.FieldCache[instrument, fieldId], cell);
        }

        internal void AddFieldRef(Field field, ValueCell cell)
        {
            if (field != null)
            {
                // Unhooking first and hooking again at the end keeps this consumer subscribed
                // once, however often a cell is relinked.
                if (fieldAsCellValue)
                {
                    cell.OnValueChanged -= new ValueCell.OnValueChangedHandler(cell_OnValueChanged);
                }

                // The previous link comes from the cell's Value in fieldAsCellValue mode,
                // otherwise from cellRef.
                Field oldField = cell.Value as Field;
                if (oldField == null)
                {
                    cellRef.TryGetValue(cell, out oldField);
                }

                if (oldField != null)
                {

                    // Relinking to the same instrument and field id keeps the existing entry and
                    // the cell's content. Only a different pair detaches the cell and blanks it.
                    if (!(field.Instrument.Equals(oldField.Instrument) && field.MetaData.Id.Equals(oldField.MetaData.Id)))
                    {
                        //remove reference to avoid memory leaks
                        RemoveFieldRef(oldField, cell);

                        cell.Text = "";
                        cell.Value = null;
                    }
                }

                string instrument = field.Instrument;

                // A field with no instrument is not entered into the maps, but in fieldAsCellValue
                // mode the handler is still hooked below.
                if (!string.IsNullOrEmpty(instrument))
                {
                    Dictionary<string, List<ValueCell>> instrumentFieldDictionary = new Dictionary<string, List<ValueCell>>();
                    List<ValueCell> result = new List<ValueCell>();

                    if (!fieldRef.TryGetValue(instrument, out instrumentFieldDictionary))
                    {
                        instrumentFieldDictionary = new Dictionary<string, List<ValueCell>>();
                        fieldRef.Add(instrument, instrumentFieldDictionary);
                    }

                    // Add is called only when the first cell for this instrument and field id is
                    // linked. It pairs with Remove in RemoveFieldRef when the last cell goes.
                    if (!instrumentFieldDictionary.TryGetValue(field.MetaData.Id, out result))
                    {
                        result = new List<ValueCell>();
                        instrumentFieldDictionary.Add(field.MetaData.Id, result);
                        Add(field);
                    }

                    // The Contains check keeps a cell from being listed twice when it is relinked
                    // to the same field.
                    if (!result.Contains(cell))
                    {
                        instrumentFieldDictionary[field.MetaData.Id].Add(cell);
                    }
                    cellRef[cell] = field;

                    if (fieldAsCellValue)
                    {
                        cell.Value = field;
                    }
                    else if ((field != null) && (field.HasValidValue))
                    {
                        cell.Value = field.Value;
                    }
                }

                if (fieldAsCellValue)
                {
                    cell.OnValueChanged += new ValueCell.OnValueChangedHandler(cell_OnValueChanged);
                }
            }
        }

        /// <summary>
        /// Resolves the Field through FieldServer.FieldCache; a null result makes the call a no-op.
        /// </summary>
        internal void RemoveFieldRef(string instrument, string fieldId, ValueCell cell)
        {
            RemoveFieldRef(FieldServer.FieldCache[instrument, fieldId], cell);
        }

        /// <summary>
        /// Does nothing unless the cell is actually listed under this field's instrument and id.
        /// </summary>
        internal void RemoveFieldRef(Field field, ValueCell cell)
        {
            if (field != null)
            {


                string instrument = field.Instrument;

                Dictionary<string, List<ValueCell>> instrumentFieldDictionary = new Dictionary<string, List<ValueCell>>();
                List<ValueCell> result = new List<ValueCell>();

                if (fieldRef.TryGetValue(instrument, out instrumentFieldDictionary))
                {
                    if ((instrumentFieldDictionary != null) && (instrumentFieldDictionary.TryGetValue(field.MetaData.Id, out result)))
                    {
                        if ((result != null) && (result.Contains(cell)))
                        {
                            result.Remove(cell);
                            cellRef.Remove(cell);
                            cell.Value = null;

                            // Empty entries are pruned upward, field id first and then instrument,
                            // so GetCellsForField afterwards returns an empty list for them.
                            if (result.Count == 0)
                            {
                                instrumentFieldDictionary.Remove(field.MetaData.Id);

                                Remove(field);

                                if (instrumentFieldDictionary.Count == 0)
                                {
                                    fieldRef.Remove(instrument);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes null to subscribers if the sender is not a ValueCell.
        /// </summary>
        void cell_OnValueChanged(MatrixCell cell)
        {
            if (OnCellValueChanged != null)
            {
                OnCellValueChanged(cell as ValueCell);
            }
        }

        public override void Dispose()
        {
            Clear();

            // cellRef holds every cell currently linked by AddFieldRef, so this loop unhooks them
            // all.
            foreach (ValueCell cell in cellRef.Keys)
            {
                cell.OnValueChanged -= new ValueCell.OnValueChangedHandler(cell_OnValueChanged);
                cell.Value = null;
            }
            // The maps are cleared only after the loop, because clearing cellRef while enumerating
            // its keys would throw.
            fieldRef.Clear();
            cellRef.Clear();
            tableContainer = null;

            base.Dispose();
        }
    }
}
