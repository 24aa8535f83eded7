/*
 * Shows each user-visible field of the current instrument as a row of a grid inside a scrollable
 * container, ordered by field number or field name. When the instrument changes, the grid is
 * emptied and every visible field's metadata is added to the field cache for that instrument while
 * request processing is suspended. Cache updates repaint value cells already on screen and queue
 * unseen valid fields, and a recap replaces the queue with all valid cached fields. Both paths
 * restart a 500 ms timer whose tick sorts the list, rebuilds the row elements and lays out rows
 * and columns, so a burst of updates leads to one rebuild. HandleSortChanged takes the
 * SortChangedEventArgs that Sorter raises and rebuilds at once in the new order.
 */
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Ui.AllFields.Serialize;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CellViewer = MarketManager.Ui.Matrix.CellViewers.CellViewer;
using TableGrid = MarketManager.Ui.Matrix.TableGrid;

namespace MarketManager.Ui.AllFields
{
    public class FieldTable : InstrumentControl
    {
        /// <summary>
        /// Uses a fresh AllFieldsElement for the properties and a null DataContext.
        /// </summary>
        public FieldTable()
            : this(new AllFieldsElement(), null)
        {
        }

        /// <summary>
        /// Display order of the rows, shared by the update, recap, appearance and sort paths;
        /// SortFields replaces it with a new filtered list rather than editing it in place.
        /// </summary>
        private List<Field> sortedFieldList = new List<Field>();
        /// <summary>
        /// Starts as field number ascending, the same starting state that Sorter keeps for its
        /// header.
        /// </summary>
        private SortCriterionType sortCriterion = SortCriterionType.FieldID;
        private SortDirectionType sortDirection = SortDirectionType.Ascending;
        internal MatrixControl<TableLayoutGrid> tableContainer;
        /// <summary>
        /// Read from the application settings in the constructor; when true, cache updates are
        /// handled even before the first recap has arrived.
        /// </summary>
        private bool runBeforeRecapReceived = true;
        /// <summary>
        /// Cleared on each instrument change and set on recap; together with the setting above it
        /// gates OnFieldCacheChanged.
        /// </summary>
        private bool isRecapReceived = false;
        private CustomFieldComparer fieldComparer;
        private ScrollableTableControl<TableLayoutGrid> scrollableControl;
        /// <summary>
        /// Debounce timer: each new batch of fields stops and restarts it, so the grid is rebuilt
        /// only after 500 ms with no further new fields.
        /// </summary>
        private System.Windows.Forms.Timer recapTimer;

        public FieldTable(AllFieldsElement properties, DataContext dataContext)
        {
            InitializeComponent();
            UseFieldChanged = false;
            DataContext = dataContext;

            this.recapTimer = new System.Windows.Forms.Timer();
            this.recapTimer.Interval = 500;
            this.recapTimer.Tick += this.recapTimer_Tick;

            this.tableContainer = new MatrixControl<TableLayoutGrid>();
            this.tableContainer.Appearance = properties.Appearances.Content;
            // Title cells are aligned near and value cells far, both vertically centred.
            this.table.PainterCollection = new Painters(properties.Appearances.Content);
            this.table.TitleCellViewer = new FieldTitleCellViewer(this.table.PainterCollection, new Raldator.Gdi.TextOptions(StringAlignment.Near, StringAlignment.Center, true, false));
            ((FieldTitleCellViewer)this.table.TitleCellViewer).SortCriterionType = sortCriterion;
            this.table.ValueCellViewer = new FieldValueCellViewer(this.table.PainterCollection, new Raldator.Gdi.TextOptions(StringAlignment.Far, StringAlignment.Center, true, false));
            this.table.DummyCellViewer = new DummyCellViewer(this.table.PainterCollection);
            this.table.ValueCellViewer.HorizontalMargin = 2;
            this.table.ValueCellViewer.VerticalMargin = 0;
            this.table.TitleCellViewer.HorizontalMargin = 2;
            this.table.TitleCellViewer.VerticalMargin = 0;

            this.table.CanMarkSelectedElement = true;
            this.table.CanMove = false;
            this.table.SelectedType = SelectedType.Rows;
            // One height measured with the default font is used for every row; InitFieldPositions
            // later divides the control height by it.
            var rowHeight = table.GetOptimizeRowHeight(false, table.PainterCollection.GetPainter(table), MarketManager.Ui.Look.PainterFont.Default, false);
            this.tableContainer.Grid.ResizeTable(rowHeight, 100, 100);
            this.tableContainer.Grid.SetSplits(5, 15, 0);

            scrollableControl = new ScrollableTableControl<TableLayoutGrid> { Dock = DockStyle.Fill };
            scrollableControl.AddTable(tableContainer);
            Controls.Add(scrollableControl);

            // Falls back to true when the setting is absent.
            runBeforeRecapReceived = AppUtils.ApplicationSettings.GetBool("ALL_FIELDS_UPDATE_BEFORE_RECAP_RECEIVED", true);
            table.Rows.MaxRowHeight = rowHeight;
            scrollableControl.ApplyAppearance(properties.Appearances.Content);
        }

        internal TableLayoutGrid table
        {
            get { return tableContainer.Grid; }
        }

        /// <summary>
        /// Setter only: re-applies colours, pins min and max row height to a newly measured value,
        /// resets the scrollbars and rebuilds the rows from the current list. The value must also
        /// implement IDefaultColorsAppearance, otherwise the as-cast yields null and reading
        /// DefaultBackground throws.
        /// </summary>
        internal MarketManager.Ui.Look.IContentAppearance ContentAppearance
        {
            set
            {
                if (table != null)
                {
                    this.BackColor = (value as MarketManager.Ui.Look.IDefaultColorsAppearance).DefaultBackground;
                    this.tableContainer.Appearance = value;
                    table.PainterCollection.Appearance = value;
                    int rowHeight = table.GetOptimizeRowHeight(false, table.PainterCollection.GetPainter(table), MarketManager.Ui.Look.PainterFont.Default, false);
                    table.Rows.MinRowHeight = rowHeight;
                    table.Rows.MaxRowHeight = rowHeight;
                    table.ResizeTable(rowHeight, 100, 100);
                    scrollableControl.InitScrollbars(0, 0);
                    NewPositionInit(sortedFieldList);
                    table.PaintWholeControl();
                    scrollableControl.ApplyAppearance(value);
                }
            }
        }

        protected override void OnInstrumentChanged()
        {
            // Cleared first so that, when updates before recap are disabled, nothing is shown for
            // the new instrument until its recap arrives.
            isRecapReceived = false;
            base.OnInstrumentChanged();
            // tableContainer is null after Dispose, so a late instrument change does nothing.
            if (tableContainer != null)
            {
                table.DeleteAllValueRows();
                table.Elements.Clear();
                sortedFieldList.Clear();
                scrollableControl.InitScrollbars(0, 0);
                if (!String.IsNullOrEmpty(Instrument))
                {
                    // Suspending both layers batches the adds below; they are resumed in reverse
                    // order.
                    MainUi.Instance.DataCore.FieldServer.SuspendRequestProcessing();
                    Fields.SuspendAddRemove();
                    foreach (FieldMetaData metaData in DataCore.GetFieldMetaData())
                    {
                        if (metaData.VisibleToUser)
                        {
                            Fields.Add(Instrument, metaData.Id);
                        }
                    }
                    Fields.ResumeAddRemove();
                    MainUi.Instance.DataCore.FieldServer.ResumeRequestProcessing();
                }
            }
        }

        /// <summary>
        /// Existing rows only get their value cell repainted; fields not yet in the grid are
        /// appended to the list and shown after the timer fires.
        /// </summary>
        protected override void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
        {
            base.OnFieldCacheChanged(sender, e);
            if (runBeforeRecapReceived || isRecapReceived)
            {
                List<MatrixCell> cells = new List<MatrixCell>();
                List<Field> newFields = new List<Field>();
                foreach (Field field in e.Fields[Instrument])
                {
                    if (table.Elements.TryGetValue(field.MetaData.Id, out var value))
                    {
                        cells.Add(value.ValueCell);
                    }
                    else
                    {
                        // Prevents the same field from being queued twice when it arrives in
                        // several updates before the timer ticks.
                        if (!sortedFieldList.Contains(field))
                        {
                            if (field.MetaData.VisibleToUser && field.HasValidValue)
                            {
                                newFields.Add(field);
                            }
                        }
                    }
                }
                tableContainer.Grid.PaintCells(cells);
                if (newFields.Count > 0)
                {
                    // Stop then Start restarts the 500 ms interval rather than letting an earlier
                    // countdown finish.
                    recapTimer.Stop();
                    sortedFieldList.AddRange(newFields);
                    recapTimer.Start();
                }
            }
        }

        /// <summary>
        /// A recap discards anything queued and takes every valid field from the cache; rows are
        /// rebuilt on the next tick.
        /// </summary>
        protected override void OnRecapReceived()
        {
            base.OnRecapReceived();
            isRecapReceived = true;
            recapTimer.Stop();
            sortedFieldList.Clear();
            sortedFieldList.AddRange(GetFieldList());
            recapTimer.Start();
        }

        private void recapTimer_Tick(object sender, EventArgs e)
        {
            // Stopped on tick so the timer works as a one-shot.
            recapTimer.Stop();
            NewPositionInit(sortedFieldList);
        }

        /// <summary>
        /// The parameter shadows the field; callers pass sortedFieldList itself.
        /// </summary>
        private void NewPositionInit(List<Field> sortedFieldList)
        {
            table.SuspendPaint();
            BuildFieldPositions(sortedFieldList);
            InitFieldPositions(true);
            table.AutoSizeColumns(true);
            table.ResumePaint();
        }

        /// <summary>
        /// After SortFields the loop reads the freshly built field, not the parameter, so only the
        /// filtered and sorted fields become rows, each keyed by its metadata Id.
        /// </summary>
        protected void BuildFieldPositions(List<Field> fields)
        {
            SortFields(fields);
            table.Elements.Clear();
            foreach (Field field in sortedFieldList)
            {
                table.Elements.Add(new RowElement(field.MetaData.Id, field, field, table));
            }
        }

        /// <summary>
        /// Skips null entries and fields without a valid value; returns an empty list when the
        /// cache holds nothing for the instrument.
        /// </summary>
        private List<Field> GetFieldList()
        {
            List<Field> fle = new List<Field>();
            Field[] tmp = Fields.GetFields(Instrument);
            if (tmp != null)
            {
                foreach (Field fld in tmp)
                {
                    if (fld != null && fld.HasValidValue)
                    {
                        fle.Add(fld);
                    }
                }
            }
            return fle;
        }

        private void InitFieldPositions(bool forcePaint)
        {
            table.SuspendPaint();
            // Example: Height 200 and row height 18 give (200 - 17) / 18 = 10 rows; a very small
            // control still gets 1.
            int rows = Math.Max((Height - 17) / table.Rows.MaxRowHeight, 1);
            table.SetRowSpan(rows);
            table.AutoSizeColumns();
            table.ResumePaint();
        }

        /// <summary>
        /// Unlike the update paths this rebuilds immediately, after resetting the scrollbars to
        /// zero.
        /// </summary>
        internal void HandleSortChanged(SortChangedEventArgs e)
        {
            sortCriterion = e.SortCriterion;
            sortDirection = e.SortDirection;
            ((FieldTitleCellViewer)table.TitleCellViewer).SortCriterionType = sortCriterion;
            table.SuspendPaint();
            scrollableControl.InitScrollbars(0);
            BuildFieldPositions(sortedFieldList);
            InitFieldPositions(true);
            table.ResumePaint();
        }

        /// <summary>
        /// Keeps only visible fields with a valid value, puts ids that parse as integers in numeric
        /// order and the others in string order, then applies the comparer for the current
        /// criterion and direction. When two ids share a key, such as "1" and "01", only the first
        /// is kept. Example: ids "12", "BID", "7" give 7, 12, BID before the comparer sort.
        /// </summary>
        private void SortFields(List<Field> fields)
        {
            SortedList<int, Field> idArray = new SortedList<int, Field>();
            SortedList<string, Field> nameArray = new SortedList<string, Field>();

            foreach (Field field in fields)
            {
                if (field.MetaData.VisibleToUser && field.HasValidValue)
                {
                    int fieldId;
                    if (Int32.TryParse(field.MetaData.Id, out fieldId))
                    {
                        if (!idArray.ContainsKey(fieldId))
                        {
                            idArray.Add(fieldId, field);
                        }
                    }
                    else
                    {
                        if (!nameArray.ContainsKey(field.MetaData.Id))
                        {
                            nameArray.Add(field.MetaData.Id, field);
                        }
                    }
                }
            }

            // A new list is assigned, so the list object the caller passed in is left as it was.
            sortedFieldList = new List<Field>();
            sortedFieldList.AddRange(idArray.Values);
            sortedFieldList.AddRange(nameArray.Values);

            // The comparer is recreated on every sort so it always carries the current criterion
            // and direction.
            fieldComparer = new CustomFieldComparer();
            fieldComparer.Init(sortCriterion, sortDirection);
            sortedFieldList.Sort(fieldComparer);
        }

        public void SetScrollbarValues(int horizontalValue)
        {
            scrollableControl.InitScrollbars(horizontalValue);
        }

        public ControlProperties GetControlProperties(ControlProperties controlProperties)
        {
            return scrollableControl.GetControlProperties(controlProperties);
        }

        protected override void Dispose(bool disposing)
        {
            // The container is gone when the table was disposed (or finalized) before.
            if (tableContainer != null && table != null && table.PainterCollection != null)
            {
                table.PainterCollection.Dispose();
                table.PainterCollection = null;
            }

            if (recapTimer != null)
            {
                recapTimer.Stop();
                // Unhooked before disposal so no tick can rebuild the grid afterwards.
                recapTimer.Tick -= this.recapTimer_Tick;
                recapTimer.Dispose();
                recapTimer = null;
            }

            if (scrollableControl != null)
            {
                scrollableControl.Dispose();
                scrollableControl = null;
            }

            // Nulling each member makes a repeated Dispose call skip the work already done.
            if (tableContainer != null)
            {
                tableContainer.Dispose();
                tableContainer = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
