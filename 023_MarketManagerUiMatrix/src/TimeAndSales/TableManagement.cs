/*
 * Keeps the layout and bookkeeping for a grid of column headers and rows in a time-and-sales
 * table. Columns come from property lists or a heading string, rows are stacked at absolute Y
 * positions below the header, and dictColumns indexes every column by field id. Scrolling code
 * calls InitVisibleColumns and InitVisibleRows with an offset and the control size; these fix the
 * first and last visible indexes and the relative locations that hit testing and
 * GetVisibleColumns/GetVisibleRows then read. The isTopChange flag picks the row layout, and in
 * that mode rows are drawn in reverse index order with lastVisibleRowNr directly under the header.
 * Column relayout raises OnTablePaint unless canPaint is false during a batch edit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Raldator.Gdi;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.TimeAndSales.CellViewers;
using MarketManager.Ui.Style;
using MarketManager.Data.Fields;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  /// <summary>
  /// Owns one ColumnCollection and one Rows instance for its whole life; every index-based member
  /// below assumes the visible range was computed against the current contents of those
  /// collections.
  /// </summary>
  public class TableManagement
  {
    /// <summary>
    /// Raised with 0 after a column relayout and with the inserted row count after AddRowRange.
    /// </summary>
    public delegate void TablePaintHandler(int addRowOffset);
    public event TablePaintHandler OnTablePaint;

    /// <summary>
    /// Raised for each header wired by an AddColumn overload whenever that header reports a width
    /// change; the string length it reports is not passed on.
    /// </summary>
    public delegate void MaxCharInColumnChangedHandler(ColumnHeader column);
    public event MaxCharInColumnChangedHandler OnMaxCharInColumnChanged;

    protected ColumnCollection headerRow;
    protected Rows rows;

    public ColumnCollection Columns { get { return headerRow; } }
    public Rows Rows { get { return rows; } }

    /// <summary>
    /// Width is used as the row-header width and the default new-column X shift; height is the
    /// default row and header height, and fullTableSize grows by this height for each added row.
    /// </summary>
    protected Size initialSize = new Size(80, 14);
    /// <summary>
    /// Updated step by step: row additions add initialSize.Height per row, DeleteRows subtracts
    /// actual row heights, and InitFullTableSize and SetNewCellSize recompute it whole.
    /// </summary>
    private Size fullTableSize = new Size(0, 0);
    public Size FullTableSize
    {
      get { return fullTableSize; }
    }

    private bool isColumnHeaderVisible = true;
    public bool IsColumnHeaderVisible
    {
      get { return isColumnHeaderVisible; }
      set
      {
        isColumnHeaderVisible = value;
        // The full size depends on header visibility, so it is rebuilt on every change.
        InitFullTableSize();
      }
    }

    private bool isRowHeaderVisible = false;

    /// <summary>
    /// A last index of -1 means nothing is visible, so the first-to-last loops in
    /// GetVisibleColumns, GetVisibleRows and the Test methods run zero times.
    /// </summary>
    private int lastVisibleColumnNr = -1;
    private int lastVisibleRowNr = -1;
    private int firstVisibleColumnNr = 0;
    private int firstVisibleRowNr = 0;
    /// <summary>
    /// Fixed at construction; selects the row logic in InitVisibleRows, GetCountFullVisibleRows and
    /// TestLastRowScrollable.
    /// </summary>
    private bool isTopChange = false;

    /// <summary>
    /// Maps each field id to every column showing it; a column whose FieldID joins several ids with
    /// '§' is listed under each id, and a column with an empty id is keyed by its Text.
    /// </summary>
    private Dictionary<String, List<ColumnHeader>> dictColumns = new Dictionary<String, List<ColumnHeader>>();
    internal Dictionary<String, List<ColumnHeader>> DictColumns
    {
      get { return dictColumns; }
    }

    /// <summary>
    /// While false, InitAllColumnsLocation does nothing, so batch edits change many widths without
    /// relayout and painting after each one.
    /// </summary>
    private bool canPaint = true;
    /// <summary>
    /// Average pixel width of one character; AutoSizeColumn and SetNewCellSize multiply a column's
    /// StringLength by it, e.g. 10 characters at 8 give 80 pixels before header text and margins
    /// are considered.
    /// </summary>
    private double middleCharLenght = 8;

    public double MiddleCharLenght
    {
      get { return middleCharLenght; }
      set
      {
        middleCharLenght = value;
      }
    }

    public int RowHeight
    {
      // Reads the first row, so the result stands for all rows only while they share one height;
      // an empty table reports the default height.
      get
      {
        if (rows.Count > 0)
        {
          return rows[0].Height;
        }
        else
        {
          return initialSize.Height;
        }
      }
      set
      {
        // Stored in initialSize so rows added later get the new height too; this setter resizes
        // existing rows without moving their AbsoluteLocation, and SetNewCellSize restacks them
        // itself after calling it.
        initialSize.Height = value;
        foreach (Row row in rows)
        {
          row.Height = value;
        }
      }
    }

    public int ColumnRowHeight
    {
      get { return headerRow.Height; }
      set
      {
        headerRow.Height = value;
      }
    }

    public bool IsRowHeaderVisible
    {
      get { return isRowHeaderVisible; }
      set
      {
        isRowHeaderVisible = value;
        // A visible row header pushes every column right by initialSize.Width, 80 pixels by
        // default.
        headerRow.XOffset = (isRowHeaderVisible) ? initialSize.Width : 0;
        fullTableSize.Width = headerRow.RowWidth;
      }
    }

    public int ColumnCount { get { return headerRow.Count; } }
    public int RowCount { get { return rows.Count; } }
    public int LastVisibleRowNr
    { 
      get { return lastVisibleRowNr; }
      set
      {
        // Moves the first index by the same delta as the last, keeping the window size, clamped at
        // 0; with first 5 and last 20, setting 25 gives first 10.
        firstVisibleRowNr = Math.Max(firstVisibleRowNr + value - lastVisibleRowNr, 0);
        lastVisibleRowNr = value;
      }
    }
    public int FirstVisibleColumnNr
    {
      get { return firstVisibleColumnNr; }
    }
    public int LastVisibleColumnNr
    {
      get { return lastVisibleColumnNr; }
    }


    PainterBase painter = null;

    internal PainterBase Painter { set { painter = value; } }


    /// <summary>
    /// The row layout mode cannot change after construction.
    /// </summary>
    public TableManagement(bool isTopChange)
    {
      this.isTopChange = isTopChange;
      headerRow = new ColumnCollection();
      headerRow.Height = initialSize.Height;

      rows = new Rows();
      // Rows start directly under the header, so the first row's Y equals the header height (14 by
      // default).
      rows.YOffset = initialSize.Height;
    }

    public void CreateColumns(List<ColumnProperty> columnProperties, bool clearColumns)
    {
      // New columns are appended after the existing ones; clearing, when wanted, is done
      // beforehand by CreateColumnsFromHeading.
      int index = Columns.Count;
      foreach (ColumnProperty columnProp in columnProperties)
      {
        AddColumn(index, columnProp);
        index++;
      }
      // if new columns have been created, the locations must be redone
      Columns.InitXLocations(0);
    }

    /// <summary>
    /// Clearing the column collection also empties dictColumns, so the field-id index holds only
    /// the new columns.
    /// </summary>
    public void CreateColumnsFromHeading(string heading, bool userOverridable, bool clearColumns)
    {
      if (clearColumns)
      {
        Columns.Clear();
        dictColumns.Clear();
      }
      CreateColumns(ReadColumnsFromHeading(heading, userOverridable), clearColumns);
    }

    /// <summary>
    /// Parses the heading with StandardQuoteListHeader and copies each resulting quotelist property
    /// into a ColumnProperty, with text vertically centred in every column.
    /// </summary>
    public static List<ColumnProperty> ReadColumnsFromHeading(string heading, bool userOverridable)
    {
      List<ColumnProperty> result = new List<ColumnProperty>();

      StandardQuoteListHeader stdQuotelistHeader = new StandardQuoteListHeader();
      List<QuotelistColumnProperty> colProp = stdQuotelistHeader.CreateColumnListFromHeading(heading, userOverridable);

      foreach (QuotelistColumnProperty columnProp in colProp)
      {
        ColumnProperty columnProperty = new ColumnProperty();
        columnProperty.ColumnName = columnProp.ColumnName;
        columnProperty.FieldID = columnProp.FieldID;
        columnProperty.Format = columnProp.Format;
        columnProperty.TextOptions = new TextOptions(columnProp.GetHorizontalAlignment(), StringAlignment.Center, true, false);
        columnProperty.HorizontalAlignment = columnProperty.HorizontalAlignment;
        columnProperty.IsExcplicitWidth = columnProp.IsExcplicitWidth;
        columnProperty.ExplicitWidth = columnProp.ExplicitWidth;
        columnProperty.Visible = columnProp.Visible;
        columnProperty.Width = columnProp.ColumnWidth;
        result.Add(columnProperty);
      }
      return result;
    }

    /// <summary>
    /// Brings the columns into the order of columnProperties, matching by FieldID; each match is
    /// moved to the current list position and its property replaced, and unmatched ids get a new
    /// 80-pixel header there. Columns missing from the list drift to the end, e.g. existing A,B,C
    /// with list C,A becomes C,A,B.
    /// </summary>
    internal void UpgradeColumns(List<ColumnProperty> columnProperties, TablePaintHelper tablePaintHelper)
    {
      int index = 0;
      foreach (ColumnProperty columnProp in columnProperties)
      {
        string fieldId = columnProp.FieldID;
        bool found = false;
        for (int i = 0; i < Columns.Count; i++)
        {
          if (Columns[i].ColumnProperty.FieldID == fieldId)
          {
            if (i != index)
            {
              MoveColumn(i, index);
            }
            // A column that is shown again is sized from its current cell contents rather than its
            // old width.
            bool wasNotVisible = !Columns[index].ColumnProperty.Visible;
            Columns[index].ColumnProperty = columnProp;
            if (wasNotVisible && columnProp.Visible)
            {
              AutoSizeColumn(Columns[index], tablePaintHelper, false);
            }
            found = true;
            break;
          }
        }
        if (!found)
        {
          ColumnHeader newCol = new ColumnHeader(painter, true, columnProp.FieldID, 80);
          newCol.Text = columnProp.ColumnName;
          newCol.ColumnProperty = columnProp;
          AddColumn(newCol, index);
        }
        index++;
      }
      // One full pass after all moves and insertions sizes every column and relays the positions
      // once.
      AutoSizeColumns(tablePaintHelper);
    }

    /// <summary>
    /// Resizes Column width depending on the contents of the column
    /// </summary>
    internal void AutoSizeColumn(ColumnHeader column, TablePaintHelper tablePaintHelper, bool calculatePositions)
    {
      // Hidden columns keep their width; only the position pass below can still run for them.
      if (column.ColumnProperty.Visible)
      {
        int maxOfStringLength = 0;

        foreach (Row row in rows)
        {
          ValueCell valueCell;

          if (row.TryGetValue(column, out valueCell))
          {
            maxOfStringLength = Math.Max(maxOfStringLength, valueCell.StringLength);
          }
        }
        // A longer cell only raises the stored StringLength and returns at once, leaving width and
        // positions unchanged by this call; e.g. stored 6 and a 9-character cell give StringLength
        // 9.
        if (maxOfStringLength > column.StringLength)
        {
          column.StringLength = maxOfStringLength;
          return;
        }

        // Width is the larger of text width (StringLength times character width) and header text
        // width, plus a margin on each side; e.g. 10 chars at 8 = 80, header 60, margin 3 gives
        // 86.
        column.Width = Math.Max((int)(column.StringLength * middleCharLenght), tablePaintHelper.MessageHeaderText(column.Text).Width) + (column.CellViewer.HorizontalMargin * 2);
      }
      // Callers sizing many columns pass false and relay once at the end, as AutoSizeColumns does.
      if (calculatePositions)
      {
        InitAllColumnsLocation();
      }
    }

    /// <summary>
    /// Resizes column width depending on the contents of the column
    /// </summary>
    internal void AutoSizeColumns(TablePaintHelper tablePaintHelper)
    {
      foreach (ColumnHeader column in Columns)
      {
        AutoSizeColumn(column, tablePaintHelper, false);
      }
      InitAllColumnsLocation();
    }

    public virtual ColumnHeader AddColumn(ColumnHeader headerCell)
    {
      // Appends at the end of the header row.
      return AddColumn(headerCell, headerRow.Count);
    }

    public virtual ColumnHeader AddColumn(ColumnHeader headerCell, int columnIndex)
    {
      // Out-of-range indexes are clamped so the column is appended.
      if (columnIndex > headerRow.Count)
      {
        columnIndex = headerRow.Count;
      }

      if (columnIndex == headerRow.Count)
      {
        headerRow.Add(headerCell);
      }
      else
      {
        headerRow.Insert(columnIndex, headerCell);
      }
      // This overload attaches a HeaderCellViewer and the width handler but sets no
      // AbsoluteLocation; positions come from a later InitAllColumnsLocation.
      headerCell.CellViewer = new HeaderCellViewer(headerCell);
      headerCell.OnColumnWidthChanged += new ColumnHeader.ColumnWidthChangedHandler(headerCell_OnColumnWidthChanged);
      InitFullTableSize();
      AddColumnToDict(headerCell, dictColumns);
      return headerCell;
    }

    public virtual void DeleteColumn(ColumnHeader column)
    {
      // Removes the column from every index list, but keys whose list becomes empty stay, so
      // GetColumnsForFieldId can then return an empty list for them.
      this.Columns.Remove(column);
      foreach (List<ColumnHeader> columns in dictColumns.Values)
      {
        if (columns.Contains(column))
        {
          columns.Remove(column);
        }
      }
      this.InitAllColumnsLocation();
    }

    /// <summary>
    /// Builds a header from the property and places it right after its left neighbour, or at
    /// XOffset when first; columns to its right are not shifted here.
    /// </summary>
    public ColumnHeader AddColumn(int columnIndex, ColumnProperty columnProperty)
    {
      if (columnIndex > headerRow.Count)
      {
        columnIndex = headerRow.Count;
      }
      ColumnHeader headerCell = new ColumnHeader(painter, true, "", columnProperty.FieldID, columnProperty.ColumnName, columnProperty.Width);
      headerCell.ColumnProperty = columnProperty;
      // E.g. a left neighbour at X 100 with width 80 puts the new column at X 180.
      int startX = (columnIndex > 0) ? headerRow[columnIndex-1].AbsoluteLocation.X + headerRow[columnIndex-1].Width : headerRow.XOffset;
      headerCell.AbsoluteLocation = new Point(startX, 0);
      headerCell.OnColumnWidthChanged += new ColumnHeader.ColumnWidthChangedHandler(headerCell_OnColumnWidthChanged);

      if (columnIndex == headerRow.Count)
      {
        headerRow.Add(headerCell);
      }
      else
      {
        headerRow.Insert(columnIndex, headerCell);
      }
      InitFullTableSize();
      AddColumnToDict(headerCell, dictColumns);
      return headerCell;
    }

    public Row AddNewRow()
    {
      // Appends a fresh row after the last one.
      return AddNewRow(rows.Count);
    }

    public Row AddNewRow(int rowIndex)
    {
      if (rowIndex > rows.Count)
      {
        rowIndex = rows.Count;
      }

      Row row = new Row();
      row.Height = initialSize.Height;
      // A new row starts at the previous row's bottom edge, e.g. a row at Y 42 with height 14 puts
      // it at 56; at index 0 it starts at YOffset.
      int startY = (rowIndex > 0) ? rows[rowIndex - 1].AbsoluteLocation.Y + rows[rowIndex - 1].Height : rows.YOffset;
      row.AbsoluteLocation = new Point(0, startY);

      // One empty ValueCell per current column, so later column lookups on this row find a cell.
      foreach (ColumnHeader dc in headerRow)
      {
        ValueCell valueCell = new ValueCell(row, dc);
        row.Add(dc, valueCell);
      }

      if (rowIndex == rows.Count)
      {
        rows.AppendRow(row);
      }
      else
      {
        rows.InsertRow(rowIndex, row);
      }
      fullTableSize.Height += initialSize.Height;

      return row;
    }

    /// <summary>
    /// Places an already-built row and keeps its cells as they are; only height and position are
    /// set.
    /// </summary>
    public void AddNewRow(int rowIndex, Row row)
    {
      if (rowIndex > rows.Count)
      {
        rowIndex = rows.Count;
      }

      row.Height = initialSize.Height;
      int startY = (rowIndex > 0) ? rows[rowIndex - 1].AbsoluteLocation.Y + rows[rowIndex - 1].Height : rows.YOffset;

      row.AbsoluteLocation = new Point(0, startY);

      if (rowIndex == rows.Count)
      {
        rows.AppendRow(row);
      }
      else
      {
        rows.InsertRow(rowIndex, row);
      }
      fullTableSize.Height += initialSize.Height;
    }

    /// <summary>
    /// Inserts a batch of rows stacked from the insertion point and raises OnTablePaint with the
    /// batch size.
    /// </summary>
    public void AddRowRange(Rows rowList, int rowIndex)
    {
      if (rowIndex > rows.Count)
      {
        rowIndex = rows.Count;
      }
      // The batch starts at the bottom edge of the row before the insertion point, or at YOffset
      // at the top.
      int startY = (rowIndex > 0) ? rows[rowIndex - 1].AbsoluteLocation.Y + rows[rowIndex - 1].Height : rows.YOffset;
      foreach (Row row in rowList)
      {
        row.Height = initialSize.Height;
        row.AbsoluteLocation = new Point(0, startY);
        startY += row.Height;
      }

      bool alternate;
      // Alternation continues from the row above: if it is alternate the first new row is not, and
      // at the top the batch starts non-alternate.
      if (rowIndex > 0)
      {
        alternate = !rows[rowIndex - 1].IsAlternate;
      }
      else
      {
        alternate = false;
      }

      if (rowIndex == rows.Count)
      {
        rows.AddRange(rowList.ToArray());
      }
      else
      {
        rows.InsertRange(rowIndex, rowList.ToArray());
        // Rows after an insertion in the middle are restacked below the batch so no two rows
        // overlap.
        for (int i = rowIndex + rowList.Count; i < RowCount; i++)
        {
          rows[i].AbsoluteLocation = new Point(0, startY);
          startY += rows[i].Height;
        }
      }
      if (rowIndex == 0)
      {
        rows.SetAlternateRows(rowIndex, rowIndex + rowList.Count - 1, alternate);
      }
      else
      {
        rows.SetAlternateRows(rowIndex, rows.Count - 1 - rowIndex, alternate);
      }
      // Each new row counts as the default height, matching the height just given to it.
      fullTableSize.Height += initialSize.Height * rowList.Count;

      if (OnTablePaint != null)
      {
        OnTablePaint(rowList.Count);
      }
    }

    /// <summary>
    /// Moves a column within the collection, then relays the columns.
    /// </summary>
    public void MoveColumn(int columnIndexStart, int columnIndexEnd)
    {
      Columns.MoveColumn(columnIndexStart, columnIndexEnd);
      // Also ends any canPaint suppression still active, so the relayout below always runs.
      canPaint = true;
      InitAllColumnsLocation();
    }

    public ValueCell GetValueCell(int rowIndex, int columnIndex)
    {
      // Index form; throws if either index is out of range.
      return rows[rowIndex].GetCellForColumn(Columns[columnIndex]);
    }

    public ValueCell GetValueCell(Row row, ColumnHeader column)
    {
      return row.GetCellForColumn(column);
    }

    public ValueCell GetValueCell(int rowIndex, ColumnHeader column)
    {
      return rows[rowIndex].GetCellForColumn(column);
    }

    private void InitFullTableSize()
    {
      // Only the header row width and the rows' total height end up in fullTableSize.
      int rowHeaderWidth = (isRowHeaderVisible) ? initialSize.Width : 0;
      int columnHeaderHeight = (headerRow.IsVisible) ? initialSize.Height : 0;
      fullTableSize = new Size(headerRow.RowWidth, rows.Height);

      foreach (Row row in rows)
      {
        columnHeaderHeight += row.Height;
      }
    }

    /// <summary>
    /// Forwards the header event to OnMaxCharInColumnChanged when anyone listens.
    /// </summary>
    private void headerCell_OnColumnWidthChanged(ColumnHeader changeColumn, int stringLength)
    {
      if (OnMaxCharInColumnChanged != null)
      {
        OnMaxCharInColumnChanged(changeColumn);
      }
    }

    public void SetColumnsWidthToEmpty()
    {
      // Suppresses relayout while every column is reset, then lays out once at the end.
      canPaint = false;
      foreach (ColumnHeader column in this.Columns)
      {
        column.Width = 0;
        column.StringLength = 0;
        // Assigning the current value back runs the setters again for the zeroed column.
        column.CellValue = column.CellValue;
        column.Text = column.Text;
      }
      canPaint = true;
      InitAllColumnsLocation();
    }

    public void InitAllColumnsLocation()
    {
      if (canPaint)
      {
        // Columns take the header row's X offset, so a visible row header shifts them all.
        Columns.XOffset = headerRow.XOffset;
        Columns.InitXLocations(0);
        if (OnTablePaint != null)
        {
          OnTablePaint(0);
        }
      }
    }

    public static Rectangle GetRectangleForCell(Row row, ColumnHeader column)
    {
      // Relative rectangle of the cell that row holds for this column.
      return row[column].RelativeRectangle;
    }

    public static Rectangle GetRectangleForRow(Row row, List<ColumnHeader> columns)
    {
      if (columns.Count > 0)
      {
        ColumnHeader lastColumn = columns[columns.Count - 1];
        // X is the first column's absolute left, Y the row's relative top, and the width argument
        // is the last column's absolute right edge.
        return new Rectangle(columns[0].AbsoluteLocation.X, row.RelativeLocation.Y, lastColumn.AbsoluteLocation.X + lastColumn.Width, row.Height);
      }
      else return new Rectangle(0, 0, 0, 0);
    }

    /// <summary>
    /// Scroll offset in pixels for a column offset: XOffset at 0, otherwise that column's left
    /// minus XOffset; e.g. XOffset 80 and a column at 300 give 220.
    /// </summary>
    public int GetOffsetX(int columnOffset)
    {
      return (columnOffset == 0) ? headerRow.XOffset : headerRow[columnOffset].AbsoluteLocation.X - headerRow.XOffset;
    }

    public int GetOffsetY(int rowOffset)
    {
      // For a nonzero offset this is the bottom edge of that row, which GetCountFullVisibleRows
      // uses as its subtraction.
      return (rowOffset == 0) ? 0 : rows[rowOffset].AbsoluteLocation.Y + rows[rowOffset].Height;
    }

    /// <summary>
    /// Relative Lcoations for visible Rows are initialized based on the rowOffset and the size of the control
    /// </summary>
    public void InitVisibleRows(int rowOffset, int rowDif, Size sizeControl)
    {
      if (isTopChange)
      {
        InitRangeForVisibleRowsWithTopChange(rowOffset, rowDif, sizeControl);
      }
      else
      {
        InitRelativeRectangleForVisibleRowsNormal(rowOffset, sizeControl);
      }
    }

    private void InitRelativeRectangleForVisibleRowsNormal(int rowOffset, Size sizeControl)
    {
      firstVisibleRowNr = rowOffset;

      // Shifts rows up so the row at rowOffset lands just under the header; e.g. YOffset 14,
      // height 14, offset 3: row 3 at Y 56 loses 42 and sits at 14.
      int subtractY = (rowOffset == 0) ? 0 : rows[rowOffset].AbsoluteLocation.Y - rows.YOffset;
      // check new offset for vertical shift, to get the last visible Row
      for (int i = rowOffset; i < rows.Count; i++)
      {
        Row row = rows[i];
        // The loop stops at the first row entirely outside the control, so lastVisibleRowNr ends
        // on the lowest row that still touches it.
        if (row.AbsoluteLocation.Y - subtractY <= sizeControl.Height &&
          row.AbsoluteLocation.Y + row.Height - subtractY >= 0)
        {
          row.RelativeLocation = new Point(row.AbsoluteLocation.X, row.AbsoluteLocation.Y - subtractY);
          lastVisibleRowNr = i;
        }
        else break;
      }
    }

    private void InitRangeForVisibleRowsWithTopChange(int rowOffset, int rowDif, Size sizeControl)
    {
      // Top-change mode fixes only the index range here; relative Y values are set by
      // InitRelativeLocationsWithTopChange.
      if (rows.Count > 0)
      {
        if (rowOffset == 0)
        {
          // At offset 0 the window is anchored on the last row; otherwise it moves by rowDif.
          lastVisibleRowNr = rows.Count - 1 - rowOffset;
        }
        else
        {
          lastVisibleRowNr += rowDif;
        }
        lastVisibleRowNr = Math.Min(lastVisibleRowNr, rows.Count - 1);
        if (lastVisibleRowNr > -1)
        {
          int subtractY = (rowOffset == 0) ? 0 : rows[rows.Count - 1].AbsoluteLocation.Y - rows[lastVisibleRowNr].AbsoluteLocation.Y;
          // Rows that fit below the header, rounded up for a partial row; e.g. height 100, header
          // 14, row 14: 86/14 = 6, 6*14+14 = 98 < 100, so 7.
          int countRows = (sizeControl.Height - headerRow.Height) / RowHeight;
          if ((countRows * RowHeight) + headerRow.Height < sizeControl.Height)
            countRows++;
          // The window reaches countRows back from the last index, stopping at row 0.
          firstVisibleRowNr = Math.Max(0, lastVisibleRowNr - countRows + 1);
        }
      }
    }

    /// <summary>
    /// Runs the same window math as InitRangeForVisibleRowsWithTopChange without changing any
    /// state.
    /// </summary>
    public int CheckOffset(int rowOffset, int rowDif, Size sizeControl)
    {
      if (rows.Count > 0)
      {
        int lastVisibleRow = lastVisibleRowNr;
        if (rowOffset == 0)
        {
          lastVisibleRow = rows.Count - 1 - rowOffset;
        }
        else
        {
          lastVisibleRow += rowDif;
        }
        lastVisibleRow = Math.Min(lastVisibleRow, rows.Count - 1);
        if (lastVisibleRow > -1)
        {
          int subtractY = (rowOffset == 0) ? 0 : rows[rows.Count - 1].AbsoluteLocation.Y - rows[lastVisibleRow].AbsoluteLocation.Y;
          int countRows = (sizeControl.Height - headerRow.Height) / RowHeight;
          if ((countRows * RowHeight) + headerRow.Height < sizeControl.Height)
            countRows++;
          // When the window would pass row 0, returns how far it falls short; e.g. last 3 and 7
          // rows give 3-7+1 = -3, so 7-3-2 = 2.
          if (lastVisibleRow - countRows + 1 < 0)
          {
            return countRows - lastVisibleRow - 2;
          }
          else
            return 0;
        }
      }
      return 0;
    }

    /// <summary>
    /// Puts lastVisibleRowNr directly under the header and earlier rows below it by their absolute
    /// distance; e.g. last at Y 100 and a row at Y 86 give 100-86+14 = 28.
    /// </summary>
    private void InitRelativeLocationsWithTopChange()
    {
      // Skipped when the range is empty or stale after rows were deleted.
      if (lastVisibleRowNr >= 0 && lastVisibleRowNr < this.Rows.Count)
      {
        int yFirstRow = rows[lastVisibleRowNr].AbsoluteLocation.Y;
        for (int i = lastVisibleRowNr; i >= firstVisibleRowNr; i--)
        {
          Row row = rows[i];
          row.RelativeLocation = new Point(row.AbsoluteLocation.X, yFirstRow - row.AbsoluteLocation.Y + this.headerRow.Height);
        }
      }
    }

    /// <summary>
    /// Relative Lcoations for visible Columns are initialized based on the columnOffset and the size of the control
    /// </summary>
    /// <param name="columnOffset"></param>
    public void InitVisibleColumns(int columnOffset, Size sizeControl, out int difToRight, out bool lastColumnScrollable, out int difWithScrollableColumn)
    {
      firstVisibleColumnNr = columnOffset;
      // Same offset as GetOffsetX for this column offset.
      int subtractX = (columnOffset == 0) ? headerRow.XOffset : headerRow[columnOffset].AbsoluteLocation.X - headerRow.XOffset;
      // check new offset for horizontal shift, to get the last visible column
      if (headerRow.Count > 0)
      {
        lastVisibleColumnNr = firstVisibleColumnNr;
      }
      else
      {
        lastVisibleColumnNr = -1;
      }

      for (int i = columnOffset; i < headerRow.Count; i++)
      {
        ColumnHeader colHeader = headerRow[i];
        // The loop ends at the first column entirely outside the control; every column before it
        // gets a relative X.
        if (colHeader.GetRelativLeft(subtractX) <= sizeControl.Width &&
            colHeader.GetRelativRight(subtractX) >= 0)
        {
          colHeader.RelativeLocation = new Point(colHeader.GetRelativLeft(subtractX), colHeader.AbsoluteLocation.Y);
          lastVisibleColumnNr = i;
        }
        else break;
      }
      int rightBorderLastColumn = (lastVisibleColumnNr >= 0) ? headerRow[lastVisibleColumnNr].GetRelativRight(subtractX) : 0;
      // E.g. control width 500 and last right edge 420 give difToRight 80.
      int dif = sizeControl.Width - rightBorderLastColumn;
      difToRight = (dif > 0) ? dif : 0;
      lastColumnScrollable = false;
      difWithScrollableColumn = 0;
      // Only when scrolled right and the last column is showing: a 60-pixel column left of the
      // first leaves 20, so it can scroll back in.
      if (firstVisibleColumnNr > 0 && difToRight > 0 && lastVisibleColumnNr == headerRow.Count - 1)
      {
        difWithScrollableColumn = difToRight - headerRow[firstVisibleColumnNr - 1].Width;
        lastColumnScrollable = difWithScrollableColumn >= 0;
      }
    }

    /// <summary>
    /// Counts columns lying wholly inside the width from columnOffset, stopping at the first one
    /// that is cut off.
    /// </summary>
    public int GetCountFullVisibleColumns(int width, int columnOffset)
    {
      int counter = 0;
      int subtractX = GetOffsetX(columnOffset);
      for (int i = columnOffset; i < headerRow.Count; i++)
      {
        ColumnHeader colHeader = headerRow[i];
        if (colHeader.GetRelativLeft(subtractX) >= 0 &&
              colHeader.GetRelativRight(subtractX) <= width)
        {
          counter++;
        }
        else break;
      }
      return counter;
    }

    public int GetCountFullVisibleRows(int height, int rowOffset)
    {
      if (isTopChange)
      {
        // Top-change mode assumes equal heights and truncates, e.g. (100-14)/14 = 6.
        return (height - headerRow.Height) / initialSize.Height;
      }
      else
      {
        int counter = 0;
        // Normal mode measures each row against the offset from GetOffsetY and stops at the first
        // one that is cut off.
        int subtractY = GetOffsetY(rowOffset);
        for (int i = rowOffset; i < rows.Count; i++)
        {
          Row row = rows[i];
          if (row.GetRelativeTop(subtractY) >= 0 &&
            row.GetRelativeBottom(subtractY) <= height)
          {
            counter++;
          }
          else break;
        }
        return counter;
      }
    }

    /// <summary>
    /// Checks whether the visible columns fit the control width less a further 17 pixels, and how
    /// far the first visible column could move left.
    /// </summary>
    public bool TestLastColumnScrollable(int controlWidth, out int difToRight, out int difWithColumnToRight, out int newFirstVisibleColumnNr)
    {
      int width = 0;
      difToRight = 0;
      difWithColumnToRight = -1;
      newFirstVisibleColumnNr = firstVisibleColumnNr;
      for (int i = firstVisibleColumnNr; i <= lastVisibleColumnNr; i++)
      {
        width += Columns[i].Width;
      }
      // An empty visible range can never be scrolled.
      if (lastVisibleColumnNr < firstVisibleColumnNr)
      {
        return false;
      }
      // Pixel span from the first visible column's left to the last visible column's right edge.
      difToRight = controlWidth - (Columns[lastVisibleColumnNr].AbsoluteLocation.X + Columns[lastVisibleColumnNr].Width - Columns[firstVisibleColumnNr].AbsoluteLocation.X) - 17;
      if (difToRight > 0)
      {
        if (lastVisibleColumnNr == Columns.Count - 1 && firstVisibleColumnNr > 0)
        {
          int diff = difToRight;
          // Walks left while the columns still fit; e.g. 100 free, widths 40, 50, 30: 60 and 10
          // stay positive, then -20 stops, so the first index moves back 2.
          for (int i = firstVisibleColumnNr - 1; i >=0 ; i--)
          {
            diff -= Columns[i].Width;
            if (diff > 0)
            {
              newFirstVisibleColumnNr = newFirstVisibleColumnNr - 1; // set the first visible Column to the column that is in the distance from the display edge
            }
            else
            {
              break;
            }
          }
        }
      }
      return (difToRight >= 0);
    }

    /// <summary>
    /// Checks whether the visible rows plus one more fit the control height; in top-change mode it
    /// may also widen lastVisibleRowNr.
    /// </summary>
    public bool TestLastRowScrollable(int controlHeight, out int difToBottom, out int difWithRowToBottom)
    {
      int height = 0;
      difToBottom = 0;
      difWithRowToBottom = -1;
      for (int i = firstVisibleRowNr; i <= lastVisibleRowNr; i++)
      {
        height += rows[i].Height;
      }
      if (lastVisibleRowNr < firstVisibleRowNr)
      {
        return false;
      }

      if (isTopChange)
      {
        // All rows are assumed to be initialSize.Height in top-change mode.
        difToBottom = controlHeight - ((lastVisibleRowNr - firstVisibleRowNr + 1) * initialSize.Height);
        difWithRowToBottom = difToBottom - initialSize.Height;
        if (difWithRowToBottom >= 17 && firstVisibleColumnNr == 0)
        {
          // E.g. height 200 with 10 visible rows of 14 leaves 60 and 46 after one more row; 60/14
          // = 4, so the last index grows by 3, capped at the last row.
          int diff = difToBottom / initialSize.Height;
          lastVisibleRowNr = Math.Min(rows.Count - 1, lastVisibleRowNr + diff - 1); // set the last visible Row to the row that is in the distance from the display edge
        }
        height += initialSize.Height;
      }
      else
      {
        difToBottom = controlHeight - (rows[lastVisibleRowNr].RelativeLocation.Y + rows[lastVisibleRowNr].Height);
        // In normal mode, with no row below the last visible one, there is nothing to scroll to.
        if (lastVisibleRowNr == this.Rows.Count - 1)
        {
          return false;
        }
        else
        {
          difWithRowToBottom = controlHeight - (rows[lastVisibleRowNr + 1].RelativeLocation.Y + rows[lastVisibleRowNr + 1].Height);
          height += rows[lastVisibleRowNr + 1].Height;
        }
      }
      return (controlHeight - height >= 0);
    }

    /// <summary>
    /// Skips hidden columns and those without a ColumnProperty inside the current visible range.
    /// </summary>
    public List<ColumnHeader> GetVisibleColumns()
    {
      List<ColumnHeader> columns = new List<ColumnHeader>();
      for (int i = firstVisibleColumnNr; i <= lastVisibleColumnNr; i++)
      {
        ColumnHeader col = headerRow[i];
        if (col.ColumnProperty != null && col.ColumnProperty.Visible)
        {
          columns.Add(col);
        }
      }
      return columns;
    }

    public List<Row> GetVisibleRows()
    {
      List<Row> rws = new List<Row>();
      // Relies on the range fixed by the last InitVisibleRows or LastVisibleRowNr set.
      for (int i = firstVisibleRowNr; i <= lastVisibleRowNr; i++)
      {
        rws.Add(rows[i]);
      }
      return rws;
    }

    /// <summary>
    /// Places the rectangle at the first column's relative location; width is the absolute span
    /// from the first column's left to the last column's right edge, and an empty list gives a
    /// zero-width rectangle at 0,0.
    /// </summary>
    public static Rectangle GetRectangleForColumns(List<ColumnHeader> columns, int height)
    {
      int x = 0;
      int y = 0;
      int w = 0;
      if (columns.Count > 0)
      {
        x = columns[0].RelativeLocation.X;
        y = columns[0].RelativeLocation.Y;
        w = columns[columns.Count - 1].AbsoluteLocation.X + columns[columns.Count - 1].Width - columns[0].AbsoluteLocation.X;
      }
      return new Rectangle(x, y, w, height);
    }

    /// <summary>
    /// Rebuilds every size after a font or height change: visible columns are resized and packed
    /// from X 0, rows restacked under the header, and fullTableSize recomputed.
    /// </summary>
    public void SetNewCellSize(int height, double middleCharLenght, TablePaintHelper tablePaintHelper)
    {
      canPaint = false;
      this.middleCharLenght = middleCharLenght;
      int x = 0;
      ColumnRowHeight = height;
      foreach (ColumnHeader col in this.Columns)
      {
        if (col.ColumnProperty.Visible)
        {
          col.Width = Math.Max((int)(col.StringLength * middleCharLenght), tablePaintHelper.MessageHeaderText(col.Text).Width) + (col.CellViewer.HorizontalMargin * 2);
          // Hidden columns keep their old location and add nothing to x.
          col.AbsoluteLocation = new Point(x, 0);
          x += col.Width;
        }
      }
      RowHeight = height;
      // Rows begin one height down because the header takes the first band; e.g. 3 rows of 16 sit
      // at 16, 32, 48 and the table height is 64.
      int y = height;
      foreach (Row row in rows)
      {
        row.AbsoluteLocation = new Point(0, y);
        y += height;
      }
      fullTableSize = new Size(x, y);
      // canPaint is set directly, not through InitAllColumnsLocation, so no OnTablePaint is raised
      // here.
      canPaint = true;
    }

    /// <summary>
    /// Matches properties to columns by position and applies visibility only where the names at
    /// that position agree; Columns must hold at least as many entries as colProperties.
    /// </summary>
    internal void SetColumnVisibleProperties(List<IColumnVisibleProperty> colProperties, TablePaintHelper tablePaintHelper)
    {
      int index = 0;
      SetColumnsWidthToEmpty();
      foreach (IColumnVisibleProperty prop in colProperties)
      {
        if (Columns[index].ColumnProperty.ColumnName == prop.ColumnName)
        {
          Columns.ChangeColumnVisible(Columns[index], prop.Visible);
        }
        index++;
      }
      AutoSizeColumns(tablePaintHelper);
    }

    public Cell GetCellForPosition(Point point)
    {
      // A zero-size rectangle at the point; the first match is taken, and that list starts with
      // column headers.
      List<Cell> cells = GetCellsForRectangle(new Rectangle(point, new Size(0, 0)));

      if (cells.Count > 0)
      {
        return cells[0];
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns hit cells in this order: column headers (when the rectangle reaches the header
    /// band), row headers (when it reaches the first column's width), then value cells column by
    /// column.
    /// </summary>
    public List<Cell> GetCellsForRectangle(Rectangle rect)
    {
      // Refreshes relative Y values before testing; it runs whatever isTopChange is.
      InitRelativeLocationsWithTopChange();

      List<ColumnHeader> columns = new List<ColumnHeader>();
      // This local list hides the rows field inside this method; GetVisibleRows still reads the
      // field.
      List<Row> rows = new List<Row>();
      List<Cell> visibleCells = new List<Cell>();
      foreach (ColumnHeader col in GetVisibleColumns())
      {
        if (rect.Right >= col.RelativeLocation.X &&
          rect.Left <= col.RelativeLocation.X + col.Width)
        {
          columns.Add(col);
          if (rect.Top < headerRow.Height)
          {
            visibleCells.Add(col);
          }
        }
      }
      foreach (Row row in GetVisibleRows())
      {
        if (rect.Bottom >= row.RelativeLocation.Y &&
          rect.Top <= row.RelativeLocation.Y + row.Height)
        {
          rows.Add(row);
          if (headerRow.Count > 0 && rect.Left < headerRow[0].Width)
          {
            visibleCells.Add(row.Header);
          }
        }
      }
      foreach (ColumnHeader col in columns)
      {
        foreach (Row row in rows)
        {
          visibleCells.Add(row[col]);
        }
      }
      return visibleCells;
    }

    public List<Row> GetRowsForRectangle(Rectangle rect)
    {
      List<Row> rws = new List<Row>();

      // Same refresh as in GetCellsForRectangle, then only the rows overlapping the rectangle
      // vertically.
      InitRelativeLocationsWithTopChange();

      foreach (Row row in GetVisibleRows())
      {
        if (rect.Bottom >= row.RelativeLocation.Y &&
          rect.Top <= row.RelativeLocation.Y + row.Height)
        {
          rws.Add(row);
        }
      }
      return rws;
    }

    public void DeleteAllRows()
    {
      DeleteRows(0, this.rows.Count);
    }

    public void DeleteRows(int index, int count)
    {
      // Subtracts the real height of each deleted row, clipped at the end of the table.
      for (int i = index; i < index + count && i < rows.Count; i++)
      {
        fullTableSize.Height -= rows[i].Height;
      }
      this.rows.DeleteRowsAt(index, count);
      // The visible range is reset, so InitVisibleRows must run again before painting or hit
      // testing.
      firstVisibleRowNr = 0;
      lastVisibleRowNr = -1;
    }

    /// <summary>
    /// Disposes every column, then empties the collection and dictColumns.
    /// </summary>
    public void DeleteAllColumns()
    {
      for (int i = 0; i < Columns.Count; i++)
      {
        // A new delegate for the same method and instance compares equal, so this removes the
        // handler added by AddColumn.
        Columns[i].OnColumnWidthChanged -= new ColumnHeader.ColumnWidthChangedHandler(headerCell_OnColumnWidthChanged);
        Columns[i].Dispose();
        Columns[i] = null;
      }
      // Clearing the index keeps it in step with the emptied collection.
      Columns.Clear();
      dictColumns.Clear();
    }

    /// <summary>
    /// Returns Column Number if the Point is within any the visible columns
    /// </summary>
    public int GetColumnIndexForRelativePoint(Point point)
    {
      // Turns a control-relative X into an absolute one by adding the first visible column's left;
      // throws when there are no columns.
      return Columns.GetColumnIndexForAbsolutePoint(new Point(point.X + Columns[firstVisibleColumnNr].AbsoluteLocation.X, point.Y));
    }

    private void AddColumnToDict(ColumnHeader column, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      // E.g. FieldID "BID§ASK" puts the column under keys BID and ASK.
      List<String> fieldIds = GetFieldIdFromColumnFieldId(column.ColumnProperty.FieldID);
      if (fieldIds.Count == 1 && String.IsNullOrEmpty(fieldIds[0]))
      {
        fieldIds[0] = column.Text;
      }
      foreach (String fieldId in fieldIds)
      {
        AddColumnToDict(column, fieldId, dictColumns);
      }
    }

    private void AddColumnToDict(ColumnHeader column, String colId, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      List<ColumnHeader> columnList = null;
      // The list is created the first time a key is seen, so a key never maps to null.
      if (dictColumns.TryGetValue(colId, out columnList))
      {
        columnList.Add(column);
      }
      else
      {
        columnList = new List<ColumnHeader>();
        dictColumns.Add(colId, columnList);
        columnList.Add(column);
      }
    }

    private void RemoveColumnFromDict(ColumnHeader column, String fieldId, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      List<ColumnHeader> columnList = null;
      if (dictColumns.TryGetValue(fieldId, out columnList))
      {
        if (columnList.Contains(column))
        {
          columnList.Remove(column);
        }
        // The key is dropped as soon as its list is empty.
        if (columnList.Count == 0)
        {
          dictColumns.Remove(fieldId);
        }
      }
    }

    private void RemoveColumnFromDict(ColumnHeader column, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      List<String> fieldIds = GetFieldIdFromColumnFieldId(column.ColumnProperty.FieldID);
      if (fieldIds.Count == 1 && String.IsNullOrEmpty(fieldIds[0]))
      {
        fieldIds[0] = column.Text;
      }
      foreach (String fieldId in fieldIds)
      {
        RemoveColumnFromDict(column, fieldId, dictColumns);
      }
    }

    /// <summary>
    /// Drops the whole key along with every column listed under it.
    /// </summary>
    private void RemoveColumnFromDict(String fieldId, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      List<ColumnHeader> columnList = null;
      if (dictColumns.TryGetValue(fieldId, out columnList))
      {
        dictColumns.Remove(fieldId);
      }
    }

    private void ChangeColumnFieldId(String oldFieldId, String newFieldId, ColumnCollection columns, Dictionary<String, List<ColumnHeader>> dictColumns)
    {
      // The old key is dropped first, then each column the collection changed is listed again
      // under its new ids.
      RemoveColumnFromDict(oldFieldId, dictColumns);

      List<ColumnHeader> cols = columns.ChangeColumnFieldId(oldFieldId, newFieldId);
      foreach (ColumnHeader col in cols)
      {
        AddColumnToDict(col, dictColumns);
      }
    }

    /// <summary>
    /// Adds the cached field for each id of each column to fieldList; a field used by two columns
    /// is added twice.
    /// </summary>
    internal void FillFieldList(FieldServer fieldServer, String instrument, FieldLists fieldList)
    {
      foreach (ColumnHeader col in headerRow)
      {
        List<String> fieldIds = GetFieldIdFromColumnFieldId(col.ColumnProperty.FieldID);
        foreach (String fieldId in fieldIds)
        {
          fieldList.Add(fieldServer.FieldCache[instrument, fieldId]);
        }
      }
    }

    public static List<String> GetFieldIdFromColumnFieldId(String fieldId)
    {
      List<String> result = new List<string>();
      // Split keeps empty parts, so "A§" yields "A" and an empty id.
      if (fieldId.LastIndexOf('§') >= 0)
      {
        String[] split = fieldId.Split('§');
        result.AddRange(split);
      }
      else
      {
        result.Add(fieldId);
      }
      return result;
    }

    public List<ColumnHeader> GetColumnsForFieldId(String fieldId)
    {
      // Returns the live index list, not a copy, so changes to it change the index; an unknown id
      // gives a new empty list.
      if (dictColumns.ContainsKey(fieldId))
      {
        return dictColumns[fieldId];
      }
      else
      {
        return new List<ColumnHeader>();
      }
    }

    /// <summary>
    /// Unlike DeleteAllColumns, the collection is not cleared afterwards, so any later use of
    /// Columns sees null entries.
    /// </summary>
    public void Dispose()
    {
      dictColumns.Clear();
      for (int i = 0; i < Columns.Count; i++)
      {
        Columns[i].OnColumnWidthChanged -= new ColumnHeader.ColumnWidthChangedHandler(headerCell_OnColumnWidthChanged);
        Columns[i].Dispose();
        Columns[i] = null;
      }
    }
  }
}
