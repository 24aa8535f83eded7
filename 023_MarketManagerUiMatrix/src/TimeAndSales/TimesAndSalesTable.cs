/*
 * A QuickGrid that shows time-and-sales rows. Dragging in the header row carries a column index as
 * an int, and dragging below it carries the parent's instrument as FieldLists. Table_DragDrop
 * consumes both payloads, reordering columns or passing the first dropped instrument to the
 * parent. Right-click menus and tool clicks are sent to ParentIToolEventHandler, or to the table
 * itself when none is set. Rows can be cleared, created with one empty cell per column, or removed
 * by timestamp range, which assumes column 0 holds ascending DateTime values.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using Infragistics.Win.UltraWinTabControl;
using System.Drawing.Printing;
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  public class TimesAndSalesTable : QuickGrid, IToolEventHandler, IReportControl
  {
    #region private and public vars

    /// <summary>
    /// When set, this handler receives popup-menu tool events, and it is checked for
    /// IInstrumentControl to read or set the instrument during drag and drop.
    /// </summary>
    public IToolEventHandler ParentIToolEventHandler;

    #region the PopupMenu for the ValueCells and the PopupMenuHeader for the column clicked
    /// <summary>
    /// Menu keys handed to MainUi.Instance.ShowPopupMenu for value-area and header right-clicks.
    /// </summary>
    public string PopupMenu;
    public string PopupMenuHeader;
    #endregion

    private System.ComponentModel.IContainer components = null;

    #endregion

    public TimesAndSalesTable() : base()
    {
      InitializeComponent();

      // The table starts scrolled to its first row.
      scrollableHelper.RowOffset = 0;
    }

    #region Drag & Drop into/ Drag & Drop from the table
    public override void Table_DragDrop(object sender, DragEventArgs e)
    {

      #region Drag and Drop of the Columns
      // An int payload is a column index produced by the header drag in Table_MouseMove.
      if (e.Data.GetDataPresent(typeof(int)))
      {
        System.Drawing.Point ClientPoint = this.PointToClient(new System.Drawing.Point(e.X, e.Y));

        int iSrcColumnIndex = (int)e.Data.GetData(typeof(int));
        int iTgtColumnIndex = tableManagement.GetColumnIndexForRelativePoint(ClientPoint);

        // Index 0 is the row column; it is never moved and never serves as a drop target.
        if (iSrcColumnIndex != 0 && iTgtColumnIndex != 0)    // not the Row Column!
        {
          tableManagement.MoveColumn(iSrcColumnIndex, iTgtColumnIndex);
        }
      }
      #endregion

      #region Drag and Drop via FieldLists(Drop)
      if (e.Data.GetDataPresent(typeof(FieldLists)))
      {

        if (e.Data.GetDataPresent(typeof(FieldLists)))
        {
          FieldLists fieldLists = (FieldLists)e.Data.GetData(typeof(FieldLists));
          // Only the first dropped instrument is used; an empty list changes nothing.
          if (fieldLists.Instruments.Length != 0)
          {
            if (ParentIToolEventHandler is IInstrumentControl)
            {
              (ParentIToolEventHandler as IInstrumentControl).Instrument = fieldLists.Instruments[0];
            }
          }
        }
      }
      #endregion
    }

    public override void Table_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)   // Drag and Drop starten
      {
        #region Drag and Drop via FieldLists
        // Below the header row, the drag carries one FieldLists entry per column for the parent's
        // instrument; nothing is dragged if that instrument is null or empty.
        if (e.Y > tableManagement.ColumnRowHeight)
        {
          if (ParentIToolEventHandler is IInstrumentControl)
          {
            string instrumentID = (ParentIToolEventHandler as IInstrumentControl).Instrument;

            if (!string.IsNullOrEmpty(instrumentID))
            {
              DataObject dataObj = new DataObject();

              #region FieldList remembering
              FieldLists fieldList = new FieldLists();
              foreach (ColumnHeader header in tableManagement.Columns)
                fieldList.Add(instrumentID, header.ColumnProperty.FieldID);

              dataObj.SetFieldLists(fieldList);
              #endregion

              DoDragDrop(dataObj, DragDropEffects.Copy);
            }
          }
        }
        #endregion

        #region Drag and Drop of Columns
        // In the header row the column index itself is dragged and read back as an int in
        // Table_DragDrop.
        if (e.Y <= tableManagement.ColumnRowHeight)   // Columns drag&drop
        {
          int iColumn = tableManagement.GetColumnIndexForRelativePoint(e.Location);

          // when the Mouse is dragged over the Column drag and drop is started
          DoDragDrop(iColumn, DragDropEffects.Copy);
        }
        #endregion
      }
    }
    #endregion

    #region Mouse Events
    public override void Table_MouseClick(Object sender, MouseEventArgs e)
    {
      Cell cell = tableManagement.GetCellForPosition(e.Location);

      if (e.Button == MouseButtons.Right)    // Rechts Klick
      {
        // Menu commands go to the parent when one is set, otherwise to this table's
        // HandleToolClick.
        IToolEventHandler handler = ParentIToolEventHandler == null ? this : ParentIToolEventHandler;

        if (cell is ColumnHeader)
        {
          // Selecting the clicked header lets header-menu commands act on that column.
          tableManagement.Columns.SelectedColumn = (cell as ColumnHeader);
          MainUi.Instance.ShowPopupMenu(PopupMenuHeader, handler);
        }
        else if (cell is ValueCell)
        {
          MainUi.Instance.ShowPopupMenu(PopupMenu, handler);
        }
        else
        {
          MainUi.Instance.ShowPopupMenu(PopupMenu, handler);
        }
      }
      else
      {
      }
    }
    #endregion

    #region IToolEventHandler Member

    bool IToolEventHandler.IsDisposed { get { return this.IsDisposed; } }
    public void HandleAfterToolCloseup(ToolDropdownEventArgs e)
    {
    }

    public void HandleBeforeToolDropdown(BeforeToolDropdownEventArgs e)
    {
    }

    public void HandleToolClick(MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs e)
    {
      // Only PRINT and AUTOSIZE_COLUMNS are handled; any other key leaves e.Handled as it was.
      switch (e.Tool.Key)
      {
        case "PRINT":
          MainUi.Instance.PrintControl(this);

          e.Handled = true;
          break;

        case "AUTOSIZE_COLUMNS":
          AutoSizeColumns();

          e.Handled = true;
          break;
      }
    }

    public void HandleToolValueChanged(ToolEventArgs e)
    {
    }

    #endregion


    #region Row Manipulation

    public void DeleteAllRows()
    {
      DeleteRows(0, tableManagement.RowCount);
    }

    public void DeleteRows(int index, int count)
    {
      tableManagement.DeleteRows(index, count);
      // Clamps the scroll offset to the new row count, e.g. an offset of 50 becomes 20 after the
      // table shrinks to 20 rows.
      if (scrollableHelper.RowOffset > 0)
      {
        scrollableHelper.RowOffset = Math.Min(scrollableHelper.RowOffset, tableManagement.RowCount);
      }

      // Rebuilds the visible rows from the possibly changed offset and the control size.
      tableManagement.InitVisibleRows(scrollableHelper.RowOffset, scrollableHelper.RowDif, Size);
    }

    public Row GetNewRow()
    {
      Row dataRow = new Row();
      foreach (ColumnHeader c in tableManagement.Columns)
      {
        ValueCell cc;
        // TryGetValue adds a cell only if the column has none yet, so each column key gets exactly
        // one empty cell.
        if (!dataRow.TryGetValue(c, out cc))
        {
          cc = new ValueCell(dataRow, c);
          cc.Text = string.Empty;
          dataRow.Add(c, cc);
        }
      }
      return dataRow;
    }

    // delete all rows within timestamp range
    public int DeleteRowsWithTimestamp(DateTime timestampFrom, DateTime timestampTo)
    {
      // startIndex counts rows before the range, and rowCount ends as the index just past the last
      // row in range. E.g. 9:00, 9:05, 9:10, 9:20 with range 9:05–9:10 gives startIndex 1 and
      // rowCount 3, so two rows are deleted and 1 is returned.
      int rowCount = 0;
      int startIndex = 0;

      foreach (Row dataRow in TableManagement.Rows)
      {
        // The cast throws if column 0 holds no DateTime value.
        DateTime timestamp = (DateTime)dataRow[TableManagement.Columns[0]].CellValue;

        if (timestamp < timestampFrom)
        {
          startIndex++;
          // While rows still come before the range, the end index moves along with the start.
          rowCount = startIndex;
        }
        else if (timestampFrom <= timestamp && timestamp <= timestampTo)
        {
          rowCount++;
        }
        else
        {
          // Scanning stops at the first row past the range; later rows are never checked, which
          // relies on ascending order.
          break;
        }
      }

      int count = rowCount - startIndex;

      if (count > 0)
      {
        // This calls TableManagement directly, so unlike DeleteRows the scroll offset and visible
        // rows are not refreshed here.
        TableManagement.DeleteRows(startIndex, count);
      }

      // Returns where the range starts even when nothing was deleted.
      return startIndex;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }
  }
}
