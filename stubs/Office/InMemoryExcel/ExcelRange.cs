// Part of the in-memory Excel (stand-in for Excel): a rectangle of cells on a worksheet. Reading a
// single cell gives its value; several cells give a 2-D array indexed from 1. Writing text that
// starts with "=" enters a formula, which is calculated at once. Rows and Columns give the same
// rectangle seen as rows or columns (for Count, the indexer and foreach).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;

namespace InMemoryExcel
{
    internal enum RangeKind
    {
        Cells,
        Rows,
        Columns
    }

    public class ExcelRange : Range
    {
        private readonly ExcelWorksheet sheet;
        private readonly RangeKind kind;

        internal ExcelRange(ExcelWorksheet sheet, int top, int left, int bottom, int right, RangeKind kind = RangeKind.Cells)
        {
            if (top < 1 || left < 1 || bottom > CellAddress.MaxRows || right > CellAddress.MaxColumns)
            {
                throw new COMException("Exception from HRESULT: 0x800A03EC");
            }
            this.sheet = sheet;
            this.Top = top;
            this.Left = left;
            this.Bottom = bottom;
            this.Right = right;
            this.kind = kind;
        }

        internal int Top { get; private set; }

        internal int Left { get; private set; }

        internal int Bottom { get; private set; }

        internal int Right { get; private set; }

        private bool IsSingleCell
        {
            get { return this.Top == this.Bottom && this.Left == this.Right; }
        }

        public object Value2
        {
            get { return this.Read(cell => cell == null ? null : cell.Value); }
            set { this.Write(value); }
        }

        /// <summary>The formula, or the constant as text ("" for an empty cell); a constant set that reads as a number is kept as the number.</summary>
        public object Formula
        {
            get { return this.Read(cell => cell == null ? "" : cell.Formula ?? FormulaText(cell.Value)); }
            set { double number; this.Write(value is string && double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : value); }
        }

        /// <summary>The format of the cells, or null when they differ.</summary>
        public object NumberFormat
        {
            get { return this.Same(cell => cell == null ? "General" : cell.NumberFormat); }
            set { this.ForEachCell(cell => cell.NumberFormat = value); }
        }

        /// <summary>True or false for the cells, or null when some hold a formula and some do not.</summary>
        public object HasFormula
        {
            get { return this.Same(cell => cell != null && cell.Formula != null); }
        }

        public int Row
        {
            get { return this.Top; }
        }

        public int Column
        {
            get { return this.Left; }
        }

        public int Count
        {
            get
            {
                long rows = this.Bottom - this.Top + 1, columns = this.Right - this.Left + 1;
                // Capped at int.MaxValue, so a whole sheet (1048576 × 16384 cells) counts
                // 2147483647. Excel raises an overflow error when the cell count exceeds that
                // range.
                return (int)Math.Min(int.MaxValue, this.kind == RangeKind.Rows ? rows : this.kind == RangeKind.Columns ? columns : rows * columns);
            }
        }

        public Range Cells
        {
            get { return new ExcelRange(this.sheet, this.Top, this.Left, this.Bottom, this.Right); }
        }

        public Range Rows
        {
            get { return new ExcelRange(this.sheet, this.Top, this.Left, this.Bottom, this.Right, RangeKind.Rows); }
        }

        public Range Columns
        {
            get { return new ExcelRange(this.sheet, this.Top, this.Left, this.Bottom, this.Right, RangeKind.Columns); }
        }

        public Range EntireRow
        {
            get { return new ExcelRange(this.sheet, this.Top, 1, this.Bottom, CellAddress.MaxColumns, RangeKind.Rows); }
        }

        public Worksheet Worksheet
        {
            get { return this.sheet; }
        }

        public Interior Interior
        {
            get { return new ExcelInterior(this); }
        }

        public Range get_Offset([Optional] object RowOffset, [Optional] object ColumnOffset)
        {
            int rows = IsMissing(RowOffset) ? 0 : Convert.ToInt32(RowOffset), columns = IsMissing(ColumnOffset) ? 0 : Convert.ToInt32(ColumnOffset);
            return new ExcelRange(this.sheet, this.Top + rows, this.Left + columns, this.Bottom + rows, this.Right + columns);
        }

        /// <summary>"$A$1", "$A$1:$B$2", "$A:$A" or "$1:$1"; External puts "[Book1]Sheet1!" before it.</summary>
        public string get_Address([Optional] object RowAbsolute, [Optional] object ColumnAbsolute, [Optional] object ReferenceStyle, [Optional] object External, [Optional] object RelativeTo)
        {
            bool rowAbsolute = IsMissing(RowAbsolute) || Convert.ToBoolean(RowAbsolute);
            bool columnAbsolute = IsMissing(ColumnAbsolute) || Convert.ToBoolean(ColumnAbsolute);
            bool r1c1 = !IsMissing(ReferenceStyle) && Convert.ToInt32(ReferenceStyle) == (int)XlReferenceStyle.xlR1C1;
            string address;
            // A full column or row takes the short form only in A1 style. In R1C1 style it falls
            // to the cell-pair branch and gives "R1C1:R1048576C1", where Excel gives "C1".
            if (this.Top == 1 && this.Bottom == CellAddress.MaxRows && !r1c1)
            {
                string c = columnAbsolute ? "$" : "";
                address = c + CellAddress.ColumnLetters(this.Left) + ":" + c + CellAddress.ColumnLetters(this.Right);
            }
            else if (this.Left == 1 && this.Right == CellAddress.MaxColumns && !r1c1)
            {
                string r = rowAbsolute ? "$" : "";
                address = r + this.Top + ":" + r + this.Bottom;
            }
            else
            {
                address = CellAddress.Format(this.Top, this.Left, rowAbsolute, columnAbsolute, r1c1);
                if (!this.IsSingleCell)
                {
                    address += ":" + CellAddress.Format(this.Bottom, this.Right, rowAbsolute, columnAbsolute, r1c1);
                }
            }
            if (!IsMissing(External) && Convert.ToBoolean(External))
            {
                // When the sheet name needs quotes, they go around the sheet name alone, as
                // [Book1]'My sheet'!$A$1. Excel wraps both the workbook and the sheet, as
                // '[Book1]My sheet'!$A$1.
                address = "[" + this.sheet.Workbook.Name + "]" + CellAddress.QuoteSheet(this.sheet.Name) + "!" + address;
            }
            return address;
        }

        public string get_AddressLocal([Optional] object RowAbsolute, [Optional] object ColumnAbsolute, [Optional] object ReferenceStyle, [Optional] object External, [Optional] object RelativeTo)
        {
            // Gives the same text as Address, with no local language applied. Excel's AddressLocal
            // translates the R and C of R1C1 references into the user's language.
            return this.get_Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);
        }

        /// <summary>
        /// A cell by row and column, counted from this range's first cell (1, 1); with one index, the
        /// n-th row (of Rows), column (of Columns) or cell, row by row.
        /// </summary>
        public object this[object RowIndex, [Optional] object ColumnIndex]
        {
            get
            {
                int index = Convert.ToInt32(RowIndex);
                if (!IsMissing(ColumnIndex))
                {
                    int row = this.Top + index - 1, column = this.Left + Convert.ToInt32(ColumnIndex) - 1;
                    return new ExcelRange(this.sheet, row, column, row, column);
                }
                if (this.kind == RangeKind.Rows)
                {
                    return new ExcelRange(this.sheet, this.Top + index - 1, this.Left, this.Top + index - 1, this.Right);
                }
                if (this.kind == RangeKind.Columns)
                {
                    return new ExcelRange(this.sheet, this.Top, this.Left + index - 1, this.Bottom, this.Left + index - 1);
                }
                int width = this.Right - this.Left + 1;
                int r = this.Top + (index - 1) / width, c = this.Left + (index - 1) % width;
                return new ExcelRange(this.sheet, r, c, r, c);
            }
            set
            {
                ((ExcelRange)this[RowIndex, ColumnIndex]).Value2 = value;
            }
        }

        /// <summary>
        /// The first cell after After (else after this range's first cell), row by row unless
        /// SearchOrder says by columns, going round to the start, whose formula (xlFormulas, the
        /// default) or shown value (xlValues) holds What: in part (the default) or whole (xlWhole).
        /// Null when none does. FindNext goes on with the same settings.
        /// </summary>
        public Range Find(object What, [Optional] object After, [Optional] object LookIn, [Optional] object LookAt, [Optional] object SearchOrder, [Optional] object SearchDirection, [Optional] object MatchCase, [Optional] object MatchByte, [Optional] object SearchFormat)
        {
            // Each missing LookIn, LookAt, SearchOrder or MatchCase falls back to its default
            // here. Excel instead reuses the value saved from the previous Find.
            this.sheet.Application.LastSearch = new Search
            {
                What = Convert.ToString(What),
                InValues = !IsMissing(LookIn) && Convert.ToInt32(LookIn) == (int)XlFindLookIn.xlValues,
                Whole = !IsMissing(LookAt) && Convert.ToInt32(LookAt) == (int)XlLookAt.xlWhole,
                ByColumns = !IsMissing(SearchOrder) && Convert.ToInt32(SearchOrder) == (int)XlSearchOrder.xlByColumns,
                Backwards = !IsMissing(SearchDirection) && Convert.ToInt32(SearchDirection) == (int)XlSearchDirection.xlPrevious,
                MatchCase = !IsMissing(MatchCase) && Convert.ToBoolean(MatchCase)
            };
            return this.FindNext(After);
        }

        public Range FindNext([Optional] object After)
        {
            Search search = this.sheet.Application.LastSearch;
            if (search == null)
            {
                return null;
            }
            ExcelRange after = After as ExcelRange;
            int afterRow = after == null ? this.Top : after.Top, afterColumn = after == null ? this.Left : after.Left;
            List<Tuple<int, int>> found = new List<Tuple<int, int>>();
            foreach (KeyValuePair<long, Cell> entry in this.sheet.CellsIn(this.Top, this.Left, this.Bottom, this.Right))
            {
                string text = search.InValues || entry.Value.Formula == null ? DisplayText(entry.Value) : entry.Value.Formula;
                StringComparison comparison = search.MatchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                if (search.Whole ? string.Equals(text, search.What, comparison) : text.IndexOf(search.What, comparison) >= 0)
                {
                    found.Add(Tuple.Create((int)(entry.Key >> 16), (int)(entry.Key & 0xFFFF)));
                }
            }
            if (found.Count == 0)
            {
                return null;
            }
            Func<int, int, long> order = (row, column) => search.ByColumns ? ((long)column << 21) | (uint)row : ((long)row << 16) | (uint)column;
            found.Sort((a, b) => order(a.Item1, a.Item2).CompareTo(order(b.Item1, b.Item2)));
            if (search.Backwards)
            {
                found.Reverse();
            }
            long start = order(afterRow, afterColumn);
            Tuple<int, int> next = found.Find(p => search.Backwards ? order(p.Item1, p.Item2) < start : order(p.Item1, p.Item2) > start) ?? found[0];
            return new ExcelRange(this.sheet, next.Item1, next.Item2, next.Item1, next.Item2);
        }

        /// <summary>Makes this range's sheet active and its first cell the active cell.</summary>
        public object Activate()
        {
            // The sheet is made active first, so this works on any sheet. Excel raises an error
            // when Activate is called on a range of a sheet that is not active.
            this.sheet.Activate();
            this.sheet.ActiveRow = this.Top;
            this.sheet.ActiveColumn = this.Left;
            return true;
        }

        public object Clear()
        {
            // Unlike ClearContents, this raises no SheetChange. Excel fires its sheet change event
            // for Clear as well.
            foreach (KeyValuePair<long, Cell> entry in this.sheet.CellsIn(this.Top, this.Left, this.Bottom, this.Right))
            {
                this.sheet.RemoveCell((int)(entry.Key >> 16), (int)(entry.Key & 0xFFFF));
            }
            return true;
        }

        public object ClearContents()
        {
            foreach (KeyValuePair<long, Cell> entry in this.sheet.CellsIn(this.Top, this.Left, this.Bottom, this.Right))
            {
                this.SetCell((int)(entry.Key >> 16), (int)(entry.Key & 0xFFFF), null);
            }
            this.sheet.Application.OnSheetChange(this.sheet, this);
            return true;
        }

        /// <summary>Formats the range as a table; the in-memory Excel keeps no formatting but number formats.</summary>
        public object AutoFormat([Optional] object Format, [Optional] object Number, [Optional] object Font, [Optional] object Alignment, [Optional] object Border, [Optional] object Pattern, [Optional] object Width)
        {
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            int count = this.Count;
            for (int i = 1; i <= count; i++)
            {
                yield return this[i, Type.Missing];
            }
        }

        internal Cell CellAt(int row, int column)
        {
            return this.sheet.GetCell(row, column, false);
        }

        internal void ForEachCell(Action<Cell> action)
        {
            foreach (Tuple<int, int> position in this.Positions())
            {
                action(this.sheet.GetCell(position.Item1, position.Item2, true));
            }
        }

        private IEnumerable<Tuple<int, int>> Positions()
        {
            for (int row = this.Top; row <= this.Bottom; row++)
            {
                for (int column = this.Left; column <= this.Right; column++)
                {
                    yield return Tuple.Create(row, column);
                }
            }
        }

        private object Read(Func<Cell, object> read)
        {
            if (this.IsSingleCell)
            {
                return read(this.CellAt(this.Top, this.Left));
            }
            object[,] values = (object[,])Array.CreateInstance(typeof(object), new[] { this.Bottom - this.Top + 1, this.Right - this.Left + 1 }, new[] { 1, 1 });
            foreach (Tuple<int, int> position in this.Positions())
            {
                values[position.Item1 - this.Top + 1, position.Item2 - this.Left + 1] = read(this.CellAt(position.Item1, position.Item2));
            }
            return values;
        }

        private object Same(Func<Cell, object> read)
        {
            object first = read(this.CellAt(this.Top, this.Left));
            foreach (Tuple<int, int> position in this.Positions())
            {
                if (!Equals(first, read(this.CellAt(position.Item1, position.Item2))))
                {
                    return null;
                }
            }
            return first;
        }

        /// <summary>One value fills every cell; an array (2-D, or 1-D as one row) goes cell by cell, #N/A beyond its end.</summary>
        private void Write(object value)
        {
            Array array = value as Array;
            foreach (Tuple<int, int> position in this.Positions())
            {
                object cellValue = value;
                if (array != null)
                {
                    int row = position.Item1 - this.Top, column = position.Item2 - this.Left;
                    if (array.Rank == 1)
                    {
                        // A 1-D array fills only the first row and puts #N/A in the rows below.
                        // For example, writing {1, 2} to A1:B2 gives 1, 2 over #N/A, #N/A here,
                        // while Excel repeats 1, 2 in every row.
                        cellValue = row == 0 && column < array.Length ? array.GetValue(array.GetLowerBound(0) + column) : ExcelErrors.NA;
                    }
                    else
                    {
                        cellValue = row < array.GetLength(0) && column < array.GetLength(1) ? array.GetValue(array.GetLowerBound(0) + row, array.GetLowerBound(1) + column) : ExcelErrors.NA;
                    }
                }
                this.SetCell(position.Item1, position.Item2, cellValue);
            }
            this.sheet.Application.OnSheetChange(this.sheet, this);
        }

        private void SetCell(int row, int column, object value)
        {
            string text = value as string;
            Cell cell = this.CellAt(row, column);
            if (value == null || value == Type.Missing || text == "")
            {
                if (cell != null)
                {
                    this.sheet.RemoveCell(row, column);
                    if (!Equals(cell.NumberFormat, "General"))
                    {
                        this.sheet.GetCell(row, column, true).NumberFormat = cell.NumberFormat;
                    }
                }
                return;
            }
            cell = this.sheet.GetCell(row, column, true);
            if (text != null && text.StartsWith("=") && text.Length > 1)
            {
                cell.Formula = text;
                this.sheet.CalculateCell(row, column, cell);
                return;
            }
            if (cell.Formula != null)
            {
                cell.Formula = null;
                this.sheet.Application.RtdTopics.Update(this.sheet, row, column, cell.Topics, new List<RtdTopic>());
                cell.Topics = new List<RtdTopic>();
            }
            cell.Value = FormulaEvaluator.ValueOf(value);
        }

        internal static bool IsMissing(object value)
        {
            return value == null || value == Type.Missing;
        }

        private static string FormulaText(object value)
        {
            if (value is int)
            {
                return ExcelErrors.Text((int)value);
            }
            if (value is bool)
            {
                return (bool)value ? "TRUE" : "FALSE";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static string DisplayText(Cell cell)
        {
            if (cell == null || cell.Value == null)
            {
                return "";
            }
            // The shown text ignores NumberFormat: numbers use the current culture's default
            // formatting. So 0.5 formatted as a percent is found as "0.5", not "50%" as in Excel.
            return cell.Value is int || cell.Value is bool ? FormulaText(cell.Value) : Convert.ToString(cell.Value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>The fill colour of a range's cells.</summary>
    public class ExcelInterior : Interior
    {
        private readonly ExcelRange range;

        internal ExcelInterior(ExcelRange range)
        {
            this.range = range;
        }

        /// <summary>The colour of the range's first cell (null when none was set); setting it colours every cell.</summary>
        public object Color
        {
            get
            {
                // Only the first cell is read, and a cell never coloured gives null. Excel gives
                // 16777215 (white) for no fill and null when the cells' colours differ.
                Cell cell = this.range.CellAt(this.range.Top, this.range.Left);
                return cell == null ? null : cell.Color;
            }
            set
            {
                this.range.ForEachCell(cell => cell.Color = value);
            }
        }
    }

    /// <summary>The settings of the last Find, which FindNext uses.</summary>
    internal sealed class Search
    {
        internal string What;
        internal bool InValues;
        internal bool Whole;
        internal bool ByColumns;
        internal bool Backwards;
        internal bool MatchCase;
    }
}
