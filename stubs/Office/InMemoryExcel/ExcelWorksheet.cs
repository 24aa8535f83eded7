// Part of the in-memory Excel (stand-in for Excel): a worksheet, holding its cells (value, formula,
// number format) and its custom properties.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace InMemoryExcel
{
    internal sealed class Cell
    {
        internal object Value;
        internal string Formula;
        internal object NumberFormat = "General";
        internal object Color;
        internal List<RtdTopic> Topics = new List<RtdTopic>();
    }

    public class ExcelWorksheet : Worksheet
    {
        private readonly ExcelApplication application;
        private readonly ExcelWorkbook workbook;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        private readonly ExcelCustomProperties customProperties = new ExcelCustomProperties();

        internal ExcelWorksheet(ExcelApplication application, ExcelWorkbook workbook, string name)
        {
            this.application = application;
            this.workbook = workbook;
            this.Name = name;
            this.ActiveRow = 1;
            this.ActiveColumn = 1;
        }

        /// <summary>
        /// Any text is accepted here, even an empty, duplicate or over-31-character name, all of
        /// which Excel rejects with an exception.
        /// </summary>
        public string Name { get; set; }

        public int Index
        {
            get { return ((ExcelSheets)this.workbook.Worksheets).IndexOf(this); }
        }

        internal ExcelApplication Application
        {
            get { return this.application; }
        }

        internal ExcelWorkbook Workbook
        {
            get { return this.workbook; }
        }

        internal int ActiveRow { get; set; }

        internal int ActiveColumn { get; set; }

        internal Range ActiveCell
        {
            get { return new ExcelRange(this, this.ActiveRow, this.ActiveColumn, this.ActiveRow, this.ActiveColumn); }
        }

        public Range Cells
        {
            get { return new ExcelRange(this, 1, 1, CellAddress.MaxRows, CellAddress.MaxColumns); }
        }

        public Range Rows
        {
            get { return new ExcelRange(this, 1, 1, CellAddress.MaxRows, CellAddress.MaxColumns, RangeKind.Rows); }
        }

        /// <summary>From the first to the last row and column that hold something; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                int top = int.MaxValue, left = int.MaxValue, bottom = 1, right = 1;
                foreach (long key in this.cells.Keys)
                {
                    int row = (int)(key >> 16), column = (int)(key & 0xFFFF);
                    top = Math.Min(top, row);
                    left = Math.Min(left, column);
                    bottom = Math.Max(bottom, row);
                    right = Math.Max(right, column);
                }
                return this.cells.Count == 0 ? new ExcelRange(this, 1, 1, 1, 1) : new ExcelRange(this, top, left, bottom, right);
            }
        }

        public CustomProperties CustomProperties
        {
            get { return this.customProperties; }
        }

        /// <summary>
        /// Fixed at false here, like the two properties below, while Excel reports true when the
        /// sheet is protected.
        /// </summary>
        public bool ProtectContents
        {
            get { return false; }
        }

        public bool ProtectDrawingObjects
        {
            get { return false; }
        }

        public bool ProtectScenarios
        {
            get { return false; }
        }

        /// <summary>An A1 reference ("B2", "A1:C3") or a Range as Cell1; Cell2 widens it to the rectangle covering both.</summary>
        public Range get_Range(object Cell1, [Optional] object Cell2)
        {
            ExcelRange first = this.Resolve(Cell1);
            if (Cell2 == null || Cell2 == Type.Missing)
            {
                return first;
            }
            ExcelRange second = this.Resolve(Cell2);
            return new ExcelRange(this, Math.Min(first.Top, second.Top), Math.Min(first.Left, second.Left), Math.Max(first.Bottom, second.Bottom), Math.Max(first.Right, second.Right));
        }

        public Range this[object Cell1, [Optional] object Cell2]
        {
            get { return this.get_Range(Cell1, Cell2); }
        }

        private ExcelRange Resolve(object cell)
        {
            ExcelRange range = cell as ExcelRange;
            if (range != null)
            {
                return range;
            }
            string sheet;
            int top, left, bottom, right;
            if (!(cell is string) || !CellAddress.TryParse((string)cell, out sheet, out top, out left, out bottom, out right))
            {
                throw new COMException("Exception from HRESULT: 0x800A03EC");
            }
            return new ExcelRange(this, top, left, bottom, right);
        }

        public void Activate()
        {
            this.workbook.ActiveWorksheet = this;
            this.application.Active = this.workbook;
        }

        /// <summary>Recalculates every formula of the sheet, then raises SheetCalculate.</summary>
        internal void Calculate()
        {
            List<long> keys = new List<long>(this.cells.Keys);
            // Formulas are calculated once in key order, row first and then column, not by
            // dependency as in Excel, so a formula that reads a later cell (further down, or to
            // the right in the same row) sees that cell's value from before this pass.
            keys.Sort();
            foreach (long key in keys)
            {
                Cell cell;
                if (this.cells.TryGetValue(key, out cell) && cell.Formula != null)
                {
                    this.CalculateCell((int)(key >> 16), (int)(key & 0xFFFF), cell);
                }
            }
            this.application.OnSheetCalculate(this);
        }

        /// <summary>A reference gives its Range; any other text is calculated as a formula on this sheet.</summary>
        public object Evaluate(object Name)
        {
            string text = Convert.ToString(Name).Trim();
            string sheet;
            int top, left, bottom, right;
            if (CellAddress.TryParse(text, out sheet, out top, out left, out bottom, out right))
            {
                return sheet == null ? new ExcelRange(this, top, left, bottom, right) : this.application.get_Range(text);
            }
            object value = new FormulaEvaluator(this, null).Evaluate(text.StartsWith("=") ? text.Substring(1) : text);
            return value is ExcelRange ? value : FormulaEvaluator.ValueOf(value);
        }

        internal Cell GetCell(int row, int column, bool create)
        {
            long key = ((long)row << 16) | (uint)column;
            Cell cell;
            if (!this.cells.TryGetValue(key, out cell) && create)
            {
                cell = new Cell();
                this.cells[key] = cell;
            }
            return cell;
        }

        internal void RemoveCell(int row, int column)
        {
            Cell cell = this.GetCell(row, column, false);
            if (cell != null)
            {
                this.application.RtdTopics.Update(this, row, column, cell.Topics, new List<RtdTopic>());
                this.cells.Remove(((long)row << 16) | (uint)column);
            }
        }

        internal IEnumerable<KeyValuePair<long, Cell>> CellsIn(int top, int left, int bottom, int right)
        {
            List<KeyValuePair<long, Cell>> found = new List<KeyValuePair<long, Cell>>();
            foreach (KeyValuePair<long, Cell> entry in this.cells)
            {
                int row = (int)(entry.Key >> 16), column = (int)(entry.Key & 0xFFFF);
                if (row >= top && row <= bottom && column >= left && column <= right)
                {
                    found.Add(entry);
                }
            }
            found.Sort((a, b) => a.Key.CompareTo(b.Key));
            return found;
        }

        /// <summary>Calculates one formula cell; the RTD topics it no longer shows are let go.</summary>
        internal void CalculateCell(int row, int column, Cell cell)
        {
            ExcelRange caller = new ExcelRange(this, row, column, row, column);
            FormulaEvaluator evaluator = new FormulaEvaluator(this, caller);
            object value = evaluator.Evaluate(cell.Formula.Substring(1));
            cell.Value = FormulaEvaluator.ValueOf(value);
            this.application.RtdTopics.Update(this, row, column, cell.Topics, evaluator.Topics);
            cell.Topics = evaluator.Topics;
        }
    }
}
