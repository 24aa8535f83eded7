/*
 * Lays out an ordered list of title/value elements as a grid of column pairs, filling each pair
 * from top to bottom before moving on to the next pair to the right. The layout is built in one of
 * two ways: from a fixed row or column count (SetRowSpan or SetColumnSpan, through InitTable), or
 * from the available size on every resize (CellsArrange). Both ways end in SetElementsIntoCells,
 * which binds each element's cells to a row and a column pair and fills leftover cells with the
 * dummy viewer. Row height, column widths and the inner, outer and row gaps are kept in fields
 * that later rebuilds, size checks and report output reuse. For reporting, a temporary copy
 * holding only the visible elements is laid out with a given pair count, turned into report
 * objects, then unlinked and disposed. Editor controls can also be hosted over cells, and their
 * value changes are written back into the cell they cover.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Raldator.Gdi;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.Misc;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Look;
using MarketManager.Ui;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix
{
    /// <summary>
    /// Matrix in der horizontal beliebig viele Elemente untereinander und vertikal 
    /// immer ein Titel und Wert dargestellt werden können (wie z.B. das GraficsInfo-Panel in der Trad. Oberfl.)
    /// </summary>
    public class TableLayoutGrid : TableGrid
    {
        #region FIELDS

        /// <summary>
        /// Ordered list of title/value pairs. The order decides placement: SetElementsIntoCells
        /// fills the first column pair from top to bottom, then the next pair, and so on.
        /// </summary>
        private RowElementCollection elements = new RowElementCollection();

        /// <summary>
        /// Assigned to the even (title) columns whenever the layout is rebuilt.
        /// </summary>
        private CellViewer titleCellViewer;
        /// <summary>
        /// Assigned to the odd (value) columns whenever the layout is rebuilt.
        /// </summary>
        private CellViewer valueCellViewer;
        /// <summary>
        /// Used for the cells left over once every element is placed, so those cells paint empty.
        /// </summary>
        private CellViewer dummyCellViewer;

        /// <summary>
        /// Set only by ResizeTable. While it is 0, GetMaxRowCount returns 0, so CellsArrange does
        /// nothing and CheckSize returns a zero height.
        /// </summary>
        private int rowHeight = 0;
        /// <summary>
        /// Used when CellsArrange recreates columns and by CheckSize. Only SetTitleAndValueWidth
        /// changes it; ResizeTable resizes the existing columns without storing its widths here.
        /// </summary>
        private int titleColumnWidth = 100;
        private int valueColumnWidth = 100;
        private int columnInSplit = 0;    // Abstand zwischen Titelzelle und Wertzelle (vorher TitleCellSplitLeft/Right)
        private int columnOutSplit = 0;   // Abstand zwischen den Wertzellen (vorher CellSplitLeft/Right)
        private int rowSplit = 0;      //Abstand zwischen den Reihen
        /// <summary>
        /// SetRowSpan and SetColumnSpan each set one of these two fields and reset the other to 0.
        /// </summary>
        private int rowSpan = 0;          //maximale Anzahl Reihen
        private int columnSpan = 0;       //Anzahl der Elemente pro Reihe
        private bool canArrangeCells = true; //gibt an, ob CellsArrange ausgeführt werden kann (wird z.B. nach dem Öffnen eines Layouts gebraucht)

        /// <summary>
        /// <para>Eine Spalteneinheit entspricht immer 2 Spalten -> Title und Wert</para>
        /// <para>Besteht in einem Layout eine Einheit in Wirklichkeit aus mehr Spalten also z.B. 3</para>
        /// <para>so kann dies mit diesem Feature gelöst werden. Dabei gilt aber zu beachten, dass</para>  
        /// <para>alle Zeilen aus der alten Version und neu hinzukommende gleich viele Einheiten haben müssen.</para>
        /// </summary>
        private int countCellsImElement = 2;

        /// <summary>
        /// At most one hosted editor control per cell. editor_ValueChanged searches this map by
        /// control to find the cell to write back to.
        /// </summary>
        private Dictionary<MatrixCell, Control> editors = new Dictionary<MatrixCell, Control>();
        
        #endregion

        #region PROPERTIES

        /// <summary>
        /// liefert die RowElement-Collection zur direkten Manipulation
        /// </summary>
        public RowElementCollection Elements
        {
            // The live collection. Added or removed elements appear in the grid only after the
            // next layout pass (SetRowSpan, SetColumnSpan or CellsArrange).
            get { return elements; }
        }

        public MarketManager.Ui.Matrix.CellViewers.CellViewer TitleCellViewer
        {
            // A new viewer reaches the columns only when the layout is next rebuilt.
            get { return titleCellViewer; }
            set { titleCellViewer = value; }
        }

        public MarketManager.Ui.Matrix.CellViewers.CellViewer ValueCellViewer
        {
            get { return valueCellViewer; }
            set { valueCellViewer = value; }
        }

        public MarketManager.Ui.Matrix.CellViewers.CellViewer DummyCellViewer
        {
            get { return dummyCellViewer; }
            set { dummyCellViewer = value; }
        }

        public bool CanArrangeCells
        {
            // While false, CellsArrange returns at once, so resizing leaves the current rows and
            // columns untouched.
            get { return canArrangeCells; }
            set { canArrangeCells = value; }
        }

        #endregion

        #region CONSTRUCTORS

        public TableLayoutGrid()
        {
            // Row auto-sizing is turned off, so rows keep the heights that InitTable, CellsArrange
            // or ResizeTable give them.
            ColumnWidthType = Matrix.ColumnWidthType.Table;
            BorderType = Matrix.BorderType.None;
            CanAutoSizeRows = false;
        }

        #endregion

        #region METHODS

        #region PUBLIC
        
        /// <summary>
        /// entscheidet, das die Spalteneinheiten Zeilenweise aufgebaut werden (ohne exakte Höhenangabe)
        /// </summary>
        public void SetRowSpan(int rowSpan)
        {
            // Fixes the row count and derives the number of column pairs. Example: 7 elements with
            // rowSpan 3 give Ceiling(7/3) = 3 pairs, so InitTable builds 3 rows and 6 columns. A
            // rowSpan of 0 yields no columns.
            this.rowSpan = rowSpan;
            columnSpan = 0;
            int rowCount = this.rowSpan == 0 ? 0 : (int)Math.Ceiling(elements.Count / (double)this.rowSpan);
            InitTable(this.rowSpan, rowCount);
        }

        public void SetColumnSpan(int columnSpan)
        {
            // Fixes the number of column pairs and derives the rows. Example: 7 elements with
            // columnSpan 2 give Ceiling(7/2) = 4 rows and 4 columns. The report copy in
            // CreateLayoutReportTable is laid out this way.
            this.columnSpan = columnSpan;
            rowSpan = 0;
            int rowCount = this.columnSpan == 0 ? 0 : (int)Math.Ceiling(elements.Count / (double)this.columnSpan);
            InitTable(rowCount, this.columnSpan);
        }

        /// <summary>
        /// skaliert die Spalten und Zeilen des Gird
        /// </summary>
        /// <param name="rowHeight">Zeilenhöhe</param>
        /// <param name="titleColumnWidth">Spaltenbreite der Titelzelle</param>
        /// <param name="valueColumnWidth">Spaltenbreite der Wertzelle</param>
        public void ResizeTable(int rowHeight, int titleColumnWidth, int valueColumnWidth)
        {
            // Painting and column/row add/remove notifications are suspended so that all widths
            // and heights change in one update.
            SuspendPaint();
            // Only the row height is stored. The widths below go to the current columns, and
            // CellsArrange rebuilds from titleColumnWidth and valueColumnWidth.
            this.rowHeight = rowHeight;
            Columns.SuspendAddRemove();
            for (int i = 0; i < Columns.Count; i++)
            {
                // With two cells per element, the loop handles one column pair per pass: the extra
                // i++ moves from the title column to its value column.
                if (countCellsImElement == 2)
                {
                    Columns[i].Width = titleColumnWidth;
                    i++;
                }
                Columns[i].Width = valueColumnWidth;
            }
            Columns.ResumeAddRemove();
            Rows.SuspendAddRemove();
            for (int j = 0; j < Rows.Count; j++)
            {
                Rows[j].Height = rowHeight;
            }
            Rows.ResumeAddRemove();
            ResumePaint(false);
        }

        /// <summary>
        /// Initialisiert die Grid-Tabelle - erzeugt anz Spalten und Zeilen und ordnet 
        /// die einzelnen Zellen den CellViewern zu (für die Dummys Zellen wird auch ein CellViewer benutzt
        /// </summary>
        private void InitTable(int rowCount, int columnCount)
        {
            // Existing columns and rows are deleted first, then every element is placed again by
            // SetElementsIntoCells at the end.
            SuspendPaint();
            DeleteTable();
            // Splits the control's width evenly between the column pairs, and its height between
            // the rows minus the row gap, never going below 0. Example: Width 400, 2 pairs, outer
            // gap 10, inner gap 6 give 200 per pair and (200-10-6)/2 = 92 for both title and
            // value. Height 100, 4 rows, row gap 5 give 20.
            int maxColumnWidth = columnCount > 0 ? Width / columnCount : 0;
            // This local rowHeight is used for the new rows only; the rowHeight field keeps its
            // value.
            int rowHeight = rowCount > 0 ? Math.Max(Height / rowCount - rowSplit, 0) : 0;
            int tempColumnWidth = (maxColumnWidth - columnOutSplit - columnInSplit)/2;
            int secondColumnWidth = countCellsImElement == 2 ? tempColumnWidth : maxColumnWidth - columnInSplit;
            // Creates columnCount*countCellsImElement columns, alternating title and value
            // viewers. The extra i++ skips to the value column of the same pair.
            for (int i = 0; i < columnCount * countCellsImElement; i++)
            {
                if (countCellsImElement == 2)
                {
                    Column column1 = AddColumn(i, tempColumnWidth);
                    column1.CellViewer = titleCellViewer;
                    i++;
                }
                Column column2 = AddColumn(i, secondColumnWidth);
                column2.CellViewer = valueCellViewer;
            }
            for (int i = 0; i < rowCount; i++)
            {
                Row newRow = AddValueRow(false);
                newRow.Height = rowHeight;
            }
            SetElementsIntoCells();
            ResumePaint();
        }

        /// <summary>
        /// Setzt den Abstand zwischen den Elementen/Zeilen im Grid manuel
        /// </summary>
        /// <param name="rowSplit">Zeilenabstand</param>
        public void SetSplits(int columnInSplit, int columnOutSplit, int rowSplit)
        {
            // Stores the gaps for later rebuilds and report output, and applies them to the
            // current rows and columns right away.
            this.columnInSplit = columnInSplit;
            this.columnOutSplit = columnOutSplit;
            this.rowSplit = rowSplit;
            Rows.SetSplits(rowSplit);
            for (int i = 0; i < Columns.Count; i++)
            {
                // Even indices (title columns) get the outer gap and odd indices (value columns)
                // the inner gap. Here column 0 also gets the outer gap, whereas
                // CalculateColumnSplit and HandleAfterElementsAddToMatrix give it 0.
                Columns[i].Split = i % 2 == 0 ? this.columnOutSplit : columnInSplit;
            }
        }

        /// <summary>
        /// Setzt die Breiten der Titel-und Wertspalten manuel
        /// excel: das gleiche wie Layout AutoSizeColumns
        /// </summary>
        /// <param name="titleWidth">Breite der Titelspalten</param>
        /// <param name="valueWidth">Breite der Wertspalten</param>
        public void SetTitleAndValueWidth(int titleWidth, int valueWidth)
        {
            // The stored widths are reused when CellsArrange recreates columns and by CheckSize.
            // The current columns are resized by parity: even for title, odd for value.
            titleColumnWidth = titleWidth;
            valueColumnWidth = valueWidth;
            Columns.SuspendAddRemove();
            for (int i = 0; i < Columns.Count; i++)
            {
                if (i % 2 == 0)
                {
                    Columns[i].Width = titleWidth;
                }
                else
                {
                    Columns[i].Width = valueWidth;
                }
            }
            Columns.ResumeAddRemove();
        }

        public override Row AddValueRow(int rowIndex, bool paint)
        {
            // Every inserted row gets the current row gap. The base insert and the gap assignment
            // run under one suspension, and the suspension is resumed from rowIndex.
            SuspendPaint();
            Rows.SuspendAddRemove();
            Row newRow = base.AddValueRow(rowIndex, paint);
            newRow.Split = rowSplit;
            Rows.ResumeAddRemove(rowIndex);
            ResumePaint();
            return newRow;
        }

        #endregion
        
        protected override void HandleAfterElementsAddToMatrix(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
        {
            base.HandleAfterElementsAddToMatrix(addRemoveTableElementsHelper);
            // Columns added by the base class get the same gap pattern as CalculateColumnSplit.
            // Example for columns 0 to 3: 0, inner, outer, inner.
            foreach (var newColumn in addRemoveTableElementsHelper.Columns)
            {
                newColumn.Split = (newColumn.Index > 0)
                    ? (newColumn.Index % 2 == 0)		// even numbers are title column cells
                        ? columnOutSplit
                        : columnInSplit					// odd numbers are value column cells
                    : 0;
            }
        }

        protected override void SizeChanged()
        {
            base.SizeChanged();

            // Rebuilds the layout for the new size without forcing it, so nothing is rebuilt when
            // the row and column counts stay the same.
            CellsArrange(false);
            this.scrolled = true;
        }

        public override void PaintWholeControl(GdiGraphics graphics, Rectangle rect)
        {
            // Skipped while painting is suspended or while the grid has no parent container.
            if (canPaintCounter > 0 || ParentContainer == null) return;
            bool paintBackground = false;
            // The background is painted only when there is a gap of some kind or the control is
            // not placed at the origin.
            if (this.columnInSplit > 0 || this.columnOutSplit > 0 || Columns.HasSplit() || this.rowSplit > 0 || !this.Location.IsEmpty)
            {
                paintBackground = true;
            }
            
            PaintWholeControl(graphics, rect, paintBackground);
        }

        public override List<object> GetReportColumns()
        {
            // Builds the report column list with the gaps as integer widths between the columns.
            // Example: 4 visible columns, inner gap 6, outer gap 10 give [C0, 6, C1, 10, C2, 6,
            // C3]. No gap follows the last column.
            List<object> columns = new List<object>();
            foreach (Column column in Columns)
            {
                if (!column.Visible) continue;
                columns.Add(column);
                if (column.Index < Columns.Count - 1)
                {
                    // The gap depends only on the column's own index, so a gap is still added when
                    // the column after it is hidden.
                    if (column.Index % 2 == 0 && this.columnInSplit > 0)
                    {
                        columns.Add(this.columnInSplit);
                    }
                    if (column.Index % 2 == 1 && this.columnOutSplit > 0)
                    {
                        columns.Add(this.columnOutSplit);
                    }
                }
            }
            return columns;
        }

        public override object[,] GetSelectedObjects()
        {
            object[,] selectedValues;
            int i = 0;
            // Alt returns only the current element's value as a 1x1 array. Control returns every
            // visible element as title/value rows. Otherwise the current element's title/value
            // pair is returned as a 1x2 array.
            if (IsKeyPressed(Keys.Alt) && CurrentCell != null)
            {
                // nur aktuelle Zelle transportieren
                object[,] selectedValue = new object[1, 1];
                // The current cell may belong to no element, for example a dummy cell. In that
                // case the result falls through to null.
                RowElement element = GetElementForCell(CurrentCell);
                if (element != null)
                {
                    selectedValue[0, 0] = GetCellValue(element.ValueCell);
                    return selectedValue;
                }
            }
            else if (IsKeyPressed(Keys.Control))
            {
                // alle Zellen transportieren
                selectedValues = new object[elements.GetVisibleElementCount(), 2];
                foreach (RowElement element in elements)
                {
                    if (!element.Visible) continue;
                    selectedValues[i, 0] = GetCellValue(element.TitleCell);
                    selectedValues[i, 1] = GetCellValue(element.ValueCell);
                    i++;
                }
                return selectedValues;
            }
            else
            {
                // nur diese Element transportieren
                selectedValues = new object[1, 2];
                // Reached with CurrentCell null when Alt is held without a current cell.
                // GetElementForCell then finds no element and the method returns null.
                RowElement element = GetElementForCell(CurrentCell);
                if (element != null)
                {
                    selectedValues[0, 0] = GetCellValue(element.TitleCell);
                    selectedValues[0, 1] = GetCellValue(element.ValueCell);
                    return selectedValues;
                }
            }
            return null;
        }

        public override void AutoSizeColumns(bool paired)
        {
            Columns.SuspendAddRemove();
            // Paired sizing gives every title column the widest fitted title width, and every
            // value column the widest fitted value width.
            if(paired)
            {
                int titleWidth = 0;
                // Visits the even (title) columns 0, 2, 4, … The i++ inside the loop adds the
                // second step.
                for (int i = 0; i < Columns.Count - 1; i++)
                {
                    titleWidth = Math.Max(titleWidth, Columns[i].GetFittedWidth());
                    i++;
                }
                int valueWidth = 0;
                // Visits the odd (value) columns 1, 3, 5, … in the same two-step way.
                for (int i = 1; i < Columns.Count; i++)
                {
                    valueWidth = Math.Max(valueWidth, Columns[i].GetFittedWidth());
                    i++;
                }
                SetTitleAndValueWidth(titleWidth, valueWidth);
            }
            else
            {
                // Without pairing, the base implementation is used, with true passed on to it.
                base.AutoSizeColumns(true);
            }
            Columns.ResumeAddRemove();
        }

        public IReportObject[] CreateLayoutReportTable(int columnCount, bool withFieldChange, bool autoSizeColumnsPair)
        {
            // Builds a temporary copy laid out in columnCount pairs with this grid's gaps,
            // auto-sizes it, collects its report objects and then disposes it.
            TableLayoutGrid printGrid = CreateLayoutReportTable(columnCount, withFieldChange, columnInSplit, columnOutSplit);
            printGrid.AutoSizeColumns(autoSizeColumnsPair);

            IReportObject[] reportObjects = printGrid.GetReportObjects();
            DisposeReportTable(printGrid);
            return reportObjects;
        }
        public IReportObject[] CreateLayoutReportTable(int columnCount, bool withFieldChange, int[] columnWidths, int columnInSplit, int columnOutSplit)
        {
            TableLayoutGrid printGrid = CreateLayoutReportTable(columnCount, withFieldChange, columnInSplit, columnOutSplit);
            // One width is needed for each title column and each value column. Example: 3 pairs
            // need exactly 6 widths, and any other count throws.
            if(columnWidths.Length != columnCount*2)
            {
                throw new Exception("TableLayoutGrid.CreateLayoutReportTable: die Anzahl der Spaltenbreiten entspricht nicht den der Anzahl Spalten. Es muss im Code korrigiert werden");
            }
            // Fixed-size mode keeps the widths that are assigned by column index below.
            printGrid.Columns.AutoSizeMode = AutoSizeMode.FixedSize;
            foreach (Column column in printGrid.Columns)
            {
                column.Width = columnWidths[column.Index];
            }
            IReportObject[] reportObjects = printGrid.GetReportObjects();
            DisposeReportTable(printGrid);
            return reportObjects;
        }

        private void DisposeReportTable(TableLayoutGrid printGrid)
        {
            // The copy's viewers, painter collection and parent container were borrowed from the
            // source grid in CreateLayoutReportTable. They are cleared and the copy is
            // unregistered from the painters before Dispose. The loop steps over whole pairs, so
            // it expects an even column count.
            for (int i = 0; i < printGrid.Columns.Count;i+=2)
            {
                printGrid.Columns[i].CellViewer = null;
                printGrid.Columns[i+1].CellViewer = null;
            }
            printGrid.PainterCollection.RemovePainterConsumer(printGrid);
            printGrid.PainterCollection = null;
            printGrid.ParentContainer = null;
            printGrid.Dispose();
            printGrid = null;
        }

        private TableLayoutGrid CreateLayoutReportTable(int columnCount, bool withFieldChange, int columnInSplit, int columnOutSplit)
        {
            // The new grid has no viewers of its own. It shares this grid's painters and parent
            // container and holds clones of only the visible elements.
            TableLayoutGrid printGrid = new TableLayoutGrid();
            printGrid.PainterCollection = PainterCollection;
            printGrid.columnInSplit = columnInSplit;
            printGrid.columnOutSplit = columnOutSplit;
            printGrid.ParentContainer = ParentContainer;
            printGrid.CloneVisibleElements(this);
            // Lays out the clones in columnCount pairs. InitTable has just given the columns the
            // copy's own null viewers, so the loop below assigns this grid's title and value
            // viewers in their place.
            printGrid.SetColumnSpan(columnCount);
            for (int i = 0; i < printGrid.Columns.Count; i += 2)
            {
                printGrid.Columns[i].CellViewer = TitleCellViewer;
                printGrid.Columns[i + 1].CellViewer = ValueCellViewer;
                if(!withFieldChange)
                {
                    // Without field-change display, ChangePainting is switched off on both columns
                    // of every pair.
                    printGrid.Columns[i].ChangePainting = false;
                    printGrid.Columns[i + 1].ChangePainting = false;
                }
            }
            // SetElementsIntoCells cleared the per-cell viewers that CloneVisibleElements had
            // copied. They are restored here from the source element with the same Id.
            foreach (RowElement reportElement in printGrid.Elements)
            {
                if (reportElement.Row.Visible && reportElement.TitleCell.Column.Visible && reportElement.ValueCell.Column.Visible)
                {
                    reportElement.TitleCell.CellViewer = Elements[reportElement.Id].TitleCell.CellViewer;
                    reportElement.ValueCell.CellViewer = Elements[reportElement.Id].ValueCell.CellViewer;
                }
            }
            return printGrid;
        }

        public override Size CheckSize(Size size)
        {
            // Returns the size that fits whole rows and whole pairs for the given size. Example: 4
            // columns (2 pairs), widths 100 and 100, gaps 10 and 6, rowHeight 20 and row gap 5
            // with 3 rows give 2*216 = 432 by 3*25 = 75.
            int rowMaxCount = GetMaxRowCount(size);
            int colMaxCount = GetMaxColumnCount(size);
            return new Size(colMaxCount / 2 * (titleColumnWidth + columnOutSplit + valueColumnWidth + columnInSplit), rowMaxCount * (rowHeight + rowSplit));
        }

        protected override List<MatrixCell> GetCells(Point point1, Point point2)
        {
            List<MatrixCell> selectedCells = new List<MatrixCell>();
            // The element-based selection below applies only to cell selection; other selection
            // types use the base logic.
            if (SelectedType != SelectedType.Cells)
            {
                return base.GetCells(point1, point2);
            }

            ValueCell cell1 = GetCellForPoint(point1);
            // An empty second point selects just the element under the first point: its title cell
            // and its value cell.
            if (point2 == Point.Empty)
            {
                //nur für Löschtasta
                if (cell1 != null)
                {
                    int index = elements.IndexOf(GetElementForCell(cell1));
                    if (index >= 0)
                    {
                        if (countCellsImElement == 2)
                        {
                            selectedCells.Add(elements[index].TitleCell);
                        }
                        selectedCells.Add(elements[index].ValueCell);
                    }
                }
            }
            else
            {
                ValueCell cell2 = GetCellForPoint(point2);
                if (cell1 != null && cell2 != null)
                {
                    int index1 = elements.IndexOf(GetElementForCell(cell1));
                    int index2 = elements.IndexOf(GetElementForCell(cell2));
                    // Selects every element between the two elements in collection order, both
                    // included. This order runs down each column pair. Example: indices 5 and 2
                    // select elements 2 to 5. If either cell has no element, the index is -1, the
                    // loop stops at once and the list is empty.
                    for (int i = Math.Min(index1, index2); i <= Math.Max(index1, index2); i++)
                    {
                        if (i < 0) break;
                        if (countCellsImElement == 2)
                        {
                            selectedCells.Add(elements[i].TitleCell);
                        }
                        selectedCells.Add(elements[i].ValueCell);
                    }
                }
            }
            return selectedCells;
        }

        public override void Dispose()
        {
            // Hosted editor controls are removed and disposed before the grid itself is disposed.
            DeleteAllControlsFromCells();
            base.Dispose();
        }

        #region PRIVATE

        /// <summary>
        /// Gibt zu der uebergebenen Zelle die entsprechende RowElement-Collection welche die Zelle enthält
        /// </summary>
        private RowElement GetElementForCell(ValueCell cell)
        {
            // Linear search over all elements, matching either the title cell or the value cell.
            // Returns null for cells that belong to no element, such as dummy cells.
            foreach (RowElement element in elements)
            {
                if (element.TitleCell == cell ||
                    element.ValueCell == cell)
                    return element;
            }
            return null;
        }

        private object GetCellValue(ValueCell cell)
        {
            // The value comes from the cell's own viewer, so the cell must have a viewer.
            return cell.CellViewer.GetCellValueForDDE(cell);

        }

        
        /// <summary>
        /// Ordnet alle RowElements in die Zellen der Tabelle ein.
        /// Vorher wird geprüft, ob die Anzahl von Zeilen und Spalten der Größe des Grids entpricht, 
        /// wenn nicht, so wird die Tabelle neu aufgebaut
        /// </summary>
        private void CellsArrange(bool forcePaint)
        {
            if (!canArrangeCells) return;
            // The parent's available size, when a parent exists, decides how many rows and column
            // pairs fit.
            Size parentSize = Size;
            if (ParentContainer != null)
            {
                parentSize = ParentContainer.AvailableSize;
            }
            var rows = GetMaxRowCount(parentSize);
            var cols = GetMaxColumnCount(parentSize);
            // Nothing is rebuilt when nothing fits or there are no elements. Without forcePaint,
            // nothing is rebuilt either when the row and column counts already match.
            if (rows == 0 || cols == 0 || !forcePaint && rows == Rows.Count && cols == Columns.Count)
            {
                return;
            }
            SuspendPaint();
            // The add/remove suspension begun here is resumed inside SetElementsIntoCells.
            Columns.SuspendAddRemove();
            Rows.SuspendAddRemove();
            // Columns are recreated only when their count changes. Rows are always recreated, so
            // that SetElementsIntoCells can add the element cells to empty rows.
            if (Columns.Count != cols)
            {
                //Spalten löschen
                for (int i = Columns.Count - 1; i >= 0; i--)
                {
                    DeleteColumn(i);
                }

                //Spalten hinzufügen
                for (int i = 0; i < cols; i += 2)
                {
                    AddColumn(i, titleColumnWidth, CalculateColumnSplit(i));
                    AddColumn(i + 1, valueColumnWidth, CalculateColumnSplit(i + 1));
                }
            }
            Columns.BeginAbsolutePosition = 0;

            //Zeilen löschen
            for (int i = Rows.Count - 1; i >= 0; i--)
            {
                Rows[i].Cells.Clear();
                Rows.DeleteRow(i);
            }

            //Zeilen hinzufügen
            for (int i = 0; i < rows; i++)
            {
                Row row = Rows.AddRow(rowHeight);
                // The first row has no gap above it; every later row gets the row gap.
                row.Split = i > 0 ? rowSplit : 0;
                row.Cells.Clear();
            }

            SetElementsIntoCells();
            ResumePaint(false);
        }

        /// <summary>
        /// Ordnet die Elemente-Collection der Tabelle (erzeugte Zeilen/Spalten) zu - unbenutzte Spaltenzellen 
        /// werden mit RowElements mit CellViewer = null "aufgefüllt" und erscheinen ohne Text, also leer
        /// </summary>
        private void SetElementsIntoCells()
        {
            // Places elements column pair by column pair, from top to bottom. Example: 5 elements,
            // 3 rows, 2 pairs: pair 0 holds elements 0 to 2, pair 1 holds elements 3 and 4, and
            // row 2 of pair 1 is filled with the dummy viewer.
            int cellIndex = 0;
            // With pairs, i starts each pass at a title column and is raised again at the end of
            // the pass. The bound Count - 1 still reaches the last pair, which starts at Count -
            // 2.
            for (int i = 0; i < Columns.Count - 1; i++)
            {
                int valueCellColumnIndex = i + (countCellsImElement == 2 ? 1 : 0);
                for (int j = 0; j < Rows.Count; j++)
                {
                    if (cellIndex < elements.Count)
                    {
                        if (countCellsImElement == 2)
                        {
                            elements[cellIndex].ColumnTitle = Columns[i];
                            Rows[j].Cells.Add(Columns[i], elements[cellIndex].TitleCell);
                            // The cell's own viewer is cleared. The column viewers are set at the
                            // end of the pass.
                            Rows[j].Cells[Columns[i]].CellViewer = null;
                        }
                        elements[cellIndex].ColumnValue = Columns[valueCellColumnIndex];
                        elements[cellIndex].Row = Rows[j];
                        Rows[j].Cells.Add(Columns[valueCellColumnIndex], elements[cellIndex].ValueCell);
                        Rows[j].Cells[Columns[valueCellColumnIndex]].CellViewer = null;
                        cellIndex++;
                    }
                    else
                    {
                        // Once every element is placed, the remaining rows of the current column
                        // pair get the dummy viewer so they paint empty (a row CellsArrange made
                        // holds no cell there: it gets an empty one). cellIndex still advances,
                        // so every later pair is dummy-filled as well.
                        if (countCellsImElement == 2)
                        {
                            (GetValueCell(Rows[j], Columns[i]) ?? new ValueCell(Rows[j], Columns[i])).CellViewer = dummyCellViewer;
                        }
                        (GetValueCell(Rows[j], Columns[valueCellColumnIndex]) ?? new ValueCell(Rows[j], Columns[valueCellColumnIndex])).CellViewer = dummyCellViewer;
                        cellIndex++;
                        continue;
                    }
                }
                // After a pair is filled, its value and title columns get the value and title
                // viewers.
                Columns[valueCellColumnIndex].CellViewer = valueCellViewer;
                if (countCellsImElement == 2)
                {
                    Columns[i].CellViewer = titleCellViewer;
                    i++;
                }
            }
            // Ends the add/remove suspension that CellsArrange began before calling this method.
            Columns.ResumeAddRemove();
            Rows.ResumeAddRemove();
            if (ParentContainer != null)
            {
                // Limits the visible rows and columns to the parent's available area, then
                // restarts the alternating row pattern at row 0.
                Rows.InitJustVisibleRows(0, ParentContainer.AvailableSize.Height, 0);
                Columns.InitJustVisibleElements(0, ParentContainer.AvailableSize.Width, 0);
            }
            Rows.SetAlternateRows(0);
            ResumePaint(false);
        }

        private int CalculateColumnSplit(int index)
        {
            // Column 0 has no gap before it. Other even (title) columns get the outer gap and odd
            // (value) columns the inner gap. Example: indices 0, 1, 2, 3 give 0, inner, outer,
            // inner.
            if (index > 0)
            {
                return index % 2 == 0 ? columnOutSplit : columnInSplit;
            }
            else
            {
                return 0;
            }
        }

        private int GetMaxRowCount(Size size)
        {
            if (rowHeight > 0)
            {
                // Counts the rows of height plus row gap that fit, capped at the element count.
                // Example: height 100, rowHeight 20, gap 5 give 4 rows, but only 3 with 3
                // elements.
                return Math.Min(rowHeight + rowSplit > 0 ? size.Height / (rowHeight + rowSplit) : 0, elements.Count);
            }
            return 0;
        }

        private int GetMaxColumnCount(Size size)
        {
            var rowMaxCount = GetMaxRowCount(size);
            if (rowMaxCount == 0) return 0;
            // Number of pairs = elements divided by rows, rounded up. Example: 7 elements over 3
            // rows give 2, and since 2*3 < 7 the result is 3 pairs, returned as 6 columns.
            int colMaxCount = rowMaxCount > 0 ? elements.Count / rowMaxCount : 0;
            if (colMaxCount * rowMaxCount < elements.Count)
            {
                colMaxCount++;
            }
            return colMaxCount * 2;
        }

        /// <summary>
        /// Fügt der Collection der RowElements ein neues Element hinzu.
        /// </summary>
        /// <param name="id">ID, unter der ein Feld in der Collection identifiziert werden kann</param>
        /// <param name="title">Beschriftung des Titelteils</param>
        /// <param name="value">Beschriftung des Werteteils</param>
        public void AddRowElement(string id, string title, string value)
        {
            // The element is only appended, with this grid as its owner. It is placed in a cell at
            // the next layout pass.
            elements.Add(new RowElement(id, title, value, this));
        }

        /// <summary>
        /// Setzt alle Zellen auf null um (aber ohne die Texte zu entfernen)
        /// </summary>
        public void ClearValueCells()
        {
            // Only value cells are reset, and titles stay as they are. The value, the text and the
            // field-change state are all cleared.
            SuspendPaint();
            foreach (RowElement element in elements) 
            {
                ValueCell valueCell = element.ValueCell;
                valueCell.Value = null;
                valueCell.Text = "";
                valueCell.FieldChange = FieldChange.Undefined;
                
                //wenn Zelle komplex ist also mehrere Werte haben kann, so müssen auch die emtpy werden
                if(valueCell is ComplexCell)
                {
                    foreach(MatrixCell matrixCell in ((ComplexCell)valueCell).Cells)
                    {
                        matrixCell.Value = null;
                        matrixCell.Text = "";
                        matrixCell.FieldChange = FieldChange.Undefined;
                    }
                }
            }
            ResumePaint();
        }
        public void AddControlToCell(MatrixCell cell, Type type, Control parentControl, IAppearance appearance)
        {
            // Needs a type that Activator can construct without arguments. Anything that is not a
            // Control throws. The appearance is applied before the control is placed over the
            // cell.
            object obj = Activator.CreateInstance(type);
            if (!(obj is Control))
            {
                throw new Exception("MM.Ui.Matrix.TableLayoutGrid: in die Methode 'AddControlToCell' wurde der falsche Type übergeben");
            }
            Control control = (Control)obj;
            AppearanceUtil.ApplyAppearance(control, appearance);
            AddControlToCell(cell, control, parentControl);
        }
        public void AddControlToCell(MatrixCell cell, Control control, Control parentControl)
        {
            // A cell holds at most one editor, so an existing one is removed and disposed first.
            if (editors.ContainsKey(cell))
            {
                DeleteControlFromCell(cell);
            }
            // The control is sized and placed over the cell's relative rectangle inside
            // parentControl.
            control.Size = cell.RelativeRectangle.Size;
            control.Location = cell.RelativeLocation;
            // Only these four editor types receive the cell's current value here and a
            // ValueChanged subscription in AddEvents. Other controls are hosted without either.
            if (control is UltraCombo)
            {
                UltraCombo c = (UltraCombo)control;
                c.Value = cell.Value;
            }
            else if (control is Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)
            {
                Infragistics.Win.UltraWinSchedule.UltraCalendarCombo c = (Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)control;
                c.Value = cell.Value;
            }
            else if (control is Infragistics.Win.UltraWinEditors.UltraNumericEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraNumericEditor c = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)control;
                c.Value = cell.Value;
            }
            else if (control is Infragistics.Win.UltraWinEditors.UltraTextEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraTextEditor c = (Infragistics.Win.UltraWinEditors.UltraTextEditor)control;
                c.Value = cell.Value;
            }
            editors.Add(cell, control);
            parentControl.Controls.Add(control);
            AddEvents(control);
        }
        public void DeleteControlFromCell(MatrixCell cell)
        {
            // Does nothing when the cell has no editor. Otherwise the control is unsubscribed,
            // detached from its parent, disposed and removed from the map.
            if (editors.ContainsKey(cell))
            {
                Control control = editors[cell];
                RemoveEvents(control);
                control.Parent = null;
                control.Dispose();
                control = null;
                editors.Remove(cell);
            }
        }
        private void AddEvents(Control editor)
        {
            // The type checks must match RemoveEvents, so that unsubscribing removes the same
            // handler.
            if (editor is UltraCombo)
            {
                UltraCombo c = (UltraCombo)editor;
                c.ValueChanged += new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)
            {
                Infragistics.Win.UltraWinSchedule.UltraCalendarCombo c = (Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)editor;
                c.ValueChanged += new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinEditors.UltraNumericEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraNumericEditor c = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)editor;
                c.ValueChanged += new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinEditors.UltraTextEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraTextEditor c = (Infragistics.Win.UltraWinEditors.UltraTextEditor)editor;
                c.ValueChanged += new EventHandler(editor_ValueChanged);
            }
        }
        private void RemoveEvents(Control editor)
        {
            if (editor is UltraCombo)
            {
                UltraCombo c = (UltraCombo)editor;
                c.ValueChanged -= new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)
            {
                Infragistics.Win.UltraWinSchedule.UltraCalendarCombo c = (Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)editor;
                c.ValueChanged -= new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinEditors.UltraNumericEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraNumericEditor c = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)editor;
                c.ValueChanged -= new EventHandler(editor_ValueChanged);
            }
            else if (editor is Infragistics.Win.UltraWinEditors.UltraTextEditor)
            {
                Infragistics.Win.UltraWinEditors.UltraTextEditor c = (Infragistics.Win.UltraWinEditors.UltraTextEditor)editor;
                c.ValueChanged -= new EventHandler(editor_ValueChanged);
            }
        }
        private void editor_ValueChanged(object sender, EventArgs e)
        {
            // Finds the cell by scanning the map for the sending control. The control's value is
            // written to the first match, and the scan then stops.
            foreach (MatrixCell cell in editors.Keys)
            {
                if (editors[cell] == (Control)sender)
                {
                    if (sender is UltraCombo)
                    {
                        UltraCombo c = (UltraCombo)sender;
                        SetValueToCell(cell, c.Value);
                    }
                    else if (sender is Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)
                    {
                        Infragistics.Win.UltraWinSchedule.UltraCalendarCombo c = (Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)sender;
                        SetValueToCell(cell, c.Value);
                    }
                    else if (sender is Infragistics.Win.UltraWinEditors.UltraNumericEditor)
                    {
                        Infragistics.Win.UltraWinEditors.UltraNumericEditor c = (Infragistics.Win.UltraWinEditors.UltraNumericEditor)sender;
                        SetValueToCell(cell, c.Value);
                    }
                    else if (sender is Infragistics.Win.UltraWinEditors.UltraTextEditor)
                    {
                        Infragistics.Win.UltraWinEditors.UltraTextEditor c = (Infragistics.Win.UltraWinEditors.UltraTextEditor)sender;
                        SetValueToCell(cell, c.Value);
                    }
                    break;
                }
            }
        }
        private void SetValueToCell(MatrixCell cell, object value)
        {
            cell.Value = value;
        }

        
        public void DeleteAllControlsFromCells()
        {
			if (editors != null)
			{
				// The keys are copied to an array first, because DeleteControlFromCell removes
				// entries, and a dictionary cannot be changed while it is being enumerated.
				MatrixCell[] cells = editors.Keys.ToArray();
				foreach (MatrixCell cell in cells)
				{
					DeleteControlFromCell(cell);
				}
			}
        }

        /// <summary>
        /// Klont alle sichtbaren Spalten und Zeilen aus einer anderen Syncmatrix
        /// </summary>
        public void CloneVisibleElements(TableLayoutGrid oldMatrix)
        {
            // Replaces this grid's elements with copies of the source elements whose row and both
            // columns are visible. Values, texts and per-cell viewers are taken over, matched by
            // Id.
            elements.Clear();
            foreach (RowElement element in oldMatrix.Elements)
            {
                if (!element.Row.Visible || !element.TitleCell.Column.Visible || !element.ValueCell.Column.Visible)
                {
                    continue;
                }
                Elements.Add(new RowElement(element.Id, element.TitleCell.Value, element.ValueCell.Value, this));
                Elements[element.Id].TitleCell.Text = element.TitleCell.Text;
                Elements[element.Id].ValueCell.Text = element.ValueCell.Text;
                Elements[element.Id].TitleCell.CellViewer = element.TitleCell.CellViewer;
                Elements[element.Id].ValueCell.CellViewer = element.ValueCell.CellViewer;
            }
        }
        #endregion
        
        #endregion
    }
}
