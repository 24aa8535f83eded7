using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;

using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Tools;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// A table whose rows and columns each stand for an instrument, with one header row and one
    /// header column naming them; each value cell shows one field of the instrument that its row
    /// and column give together (GetInstrumentAndFieldId of the derived class). When the matrix is
    /// symmetric, row i and column i carry the same instrument.
    /// </summary>
    public abstract class SymmetricMatrixFieldsControl<T> : TableControl<T> where T : TableGrid, new()
    {
        /// <summary>
        /// Rows and columns of a new matrix whose properties name no instruments yet.
        /// </summary>
        private const int countDefaultColumnAndRows = 5;

        private int decimalPlaces = 2;

        /// <summary>
        /// A click, a right click too, selects the cell clicked, a header row's or column's too, so
        /// that a right click opens the menu of the part clicked (OnCellClick): the table's own row
        /// selection holds value cells only and a right click kept it, and a press on a column
        /// header would start moving the column, which a matrix whose row i and column i go
        /// together does not take.
        /// </summary>
        protected SymmetricMatrixFieldsControl()
        {
            Table.SelectedType = SelectedType.Cells;
            Table.RightClickSelection = true;
            Table.CanMoveColumns = false;
        }

        protected abstract ISymmetricMatrixProperties SymmetricMatrixProperties { get; }

        protected abstract string FieldId { get; }

        protected abstract string InstrumentSuffix { get; }

        protected abstract string PopupMenu { get; }

        protected abstract string PopupMenuColumnHeader { get; }

        protected abstract string PopupMenuHeader { get; }

        protected abstract string PopupMenuRowHeader { get; }

        protected abstract string SymmetricSettingKey { get; }

        protected abstract int MaxColumnsOrRows { get; }

        protected abstract IConfigAppearance ConfigAppearance { get; }

        protected abstract void SetInstrument(BaseTableElement element, string instrument);

        protected Painters PainterCollection
        {
            get { return Table.PainterCollection; }
        }

        /// <summary>
        /// The window's content appearance; the painters of the matrix's cells are made from it
        /// when it is first set and follow it afterwards.
        /// </summary>
        public override IAppearance Appearance
        {
            get { return base.Appearance; }
            set
            {
                if (Table.PainterCollection == null)
                    Table.PainterCollection = new Painters(value);
                else
                    Table.PainterCollection.Appearance = value;
                base.Appearance = value;
            }
        }

        /// <summary>
        /// Decimal places of the value columns, given to them as an "N" format.
        /// </summary>
        public int DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = value;
                foreach (Column column in Columns)
                {
                    column.ColumnProperty.Format = "N" + value.ToString();
                }
                Table.PaintWholeControl();
            }
        }

        /// <summary>
        /// Builds the header row and column, the corner cell and one row and column for each
        /// instrument of the properties, and binds the instruments. Painting stays suspended: the
        /// caller resumes it (Table.ResumePaint) once the matrix is set up.
        /// </summary>
        public void InitMatrix()
        {
            MaxColumnCount = MaxColumnsOrRows;
            MaxRowCount = MaxColumnsOrRows;
            Table.SuspendPaint();
            Table.AddHeaderRow(0);
            Table.AddHeaderColumn(0);
            InitCornerCell();

            List<string> rowInstruments = SymmetricMatrixProperties.RowHeader;
            List<string> columnInstruments = SymmetricMatrixProperties.ColumnHeader;
            if (SymmetricMatrixProperties.Symmetric)
            {
                // A symmetric matrix keeps one list: the columns repeat the rows.
                columnInstruments = rowInstruments;
            }
            int count = Math.Max(rowInstruments.Count, columnInstruments.Count);
            if (count == 0)
                count = countDefaultColumnAndRows;
            count = Math.Min(count, MaxColumnsOrRows);

            for (int i = 0; i < count; i++)
            {
                Table.AddColumn(i);
                Table.AddValueRow(i, false);
            }
            for (int i = 0; i < count; i++)
            {
                if (i < rowInstruments.Count && !String.IsNullOrEmpty(rowInstruments[i]))
                    SetInstrument(Rows[i], rowInstruments[i]);
                if (i < columnInstruments.Count && !String.IsNullOrEmpty(columnInstruments[i]))
                    SetInstrument(Columns[i], columnInstruments[i]);
            }
        }

        /// <summary>
        /// The corner cell gets a header viewer of its own, so that derived classes can set its
        /// text options without changing those of the whole header row.
        /// </summary>
        protected virtual void InitCornerCell()
        {
            Table.CornerCell.CellViewer = new StandardHeaderCellViewer(PainterCollection);
            PainterCollection.AddPainterConsumer(Table.CornerCell.CellViewer);
        }

        /// <summary>
        /// A row's or column's instrument changing moves the field references of its cells; in a
        /// symmetric matrix the column or row of the same index follows.
        /// </summary>
        protected override void OnElementPropertyChanged(BaseTableElement element, ElementPropertyEvent propertyEvent)
        {
            base.OnElementPropertyChanged(element, propertyEvent);
            if (Table.HeaderRows.Contains(element as Row) || Table.HeaderColumns.Contains(element as Column))
                return;
            if (propertyEvent == ElementPropertyEvent.BeforeInstrumentChanging)
            {
                RemoveOldInstrument(element);
            }
            else if (propertyEvent == ElementPropertyEvent.InstrumentChanged)
            {
                AddNewInstrument(element);
                if (SymmetricMatrixProperties.Symmetric)
                {
                    BaseTableElement mirror = null;
                    if (element is Row && element.Index < Columns.Count)
                        mirror = Columns[element.Index];
                    else if (element is Column && element.Index < Rows.Count)
                        mirror = Rows[element.Index];
                    if (mirror != null && mirror.Instrument != element.Instrument)
                        SetInstrument(mirror, element.Instrument);
                }
            }
        }

        /// <summary>
        /// A right click opens the popup menu of the part of the matrix clicked: corner, column
        /// header, row header or values.
        /// </summary>
        protected override void OnCellClick(MatrixCell selectedCell, CellType cellType, MouseEventArgs e)
        {
            base.OnCellClick(selectedCell, cellType, e);
            if (e.Button != MouseButtons.Right || MainUi.Instance == null)
                return;
            string key;
            switch (cellType)
            {
                case CellType.CornerCell:
                    key = PopupMenuHeader;
                    break;
                case CellType.ColumnHeaderCell:
                    key = PopupMenuColumnHeader;
                    break;
                case CellType.RowHeaderCell:
                    key = PopupMenuRowHeader;
                    break;
                default:
                    key = PopupMenu;
                    break;
            }
            IToolEventHandler handler = Parent as IToolEventHandler;
            if (handler != null)
                MainUi.Instance.ShowPopupMenu(key, handler);
        }

        public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {
        }

        public void HandleToolClick(ToolbarsHelper.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "AUTOSIZE_COLUMNS":
                    AutoSizeColumns(true);
                    e.Handled = true;
                    break;
            }
        }
    }
}
