/*
 * Creates and owns a vertical bar, a horizontal bar and a corner panel inside a parent control,
 * decides when each bar is shown, and keeps the row and column offsets in step with the bar
 * values. User scrolling flows from the bars' ValueChanged events through the handlers into the
 * RowOffset and ColumnOffset setters, which raise OnRowOffsetChanged and OnColumnOffsetChanged
 * unless isInternUpdate is set. There are two layout paths: one takes precomputed visible counts,
 * the other derives everything from a TableManagement and its pixel sizes. Both finish in an
 * InitScrollBar overload that sizes and docks the bars along the right and bottom edges, and shows
 * the corner panel only where both bars meet.
 */
using System;
using System.Drawing;
using MarketManager.Ui.Look;
using System.Windows.Forms;
using MarketManager.Ui.Scrolling;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
  /// <summary>
  /// 
  /// </summary>
  public class ScrollableHelper
  {
    #region Eigenschaften

    #region public

    /// <summary>
    /// Receives the column offset that has just been stored.
    /// </summary>
    public delegate void OnColumnOffsetChangedHandler(int newColumnOffset);
    /// <summary>
    /// 
    /// </summary>
    public event OnColumnOffsetChangedHandler OnColumnOffsetChanged;

    /// <summary>
    /// newRowDif is the old offset minus the new one, so scrolling from row 3 to row 5 passes 5 and
    /// -2.
    /// </summary>
    public delegate void OnRowOffsetChangedHandler(int newRowOffset, int newRowDif);
    /// <summary>
    /// 
    /// </summary>
    public event OnRowOffsetChangedHandler OnRowOffsetChanged;

    /// <summary>
    /// These fixed pixel sizes are used only by the count-based AdjustScrollbarValues, to judge
    /// whether a partly visible last column or row leaves room for the other bar; the
    /// TableManagement path reads the bars' actual Width and Height instead.
    /// </summary>
    public const int VerticalScrollBarWidth = 17;
    public const int HorizontalScrollBarHeight = 17;
      
    #endregion public

    #region protected
    /// <summary>
    /// 
    /// </summary>
    protected int columnOffset = 0;
    /// <summary>
    /// 
    /// </summary>
    protected int rowOffset = 0;

    /// <summary>
    /// 
    /// </summary>
    protected int columnCount = 0;
    /// <summary>
    /// 
    /// </summary>
    protected int rowCount = 0; 
	#endregion protected

    #region private
    /// <summary>
    /// Set only around AdjustVerticalScrollBarValues' own write to the vertical bar, so the
    /// ValueChanged round trip it causes does not raise OnRowOffsetChanged.
    /// </summary>
    private bool isInternUpdate = false;

    /// <summary>
    /// Holds the last change of the row offset as old minus new; AdjustVerticalScrollBarValues and
    /// the RowDif setter also write it directly, without raising any event.
    /// </summary>
    private int rowDif = 0;
    #endregion private

    #region Properties
    /// <summary>
    /// 
    /// </summary>
    public int ColumnOffset
    {
      get { return columnOffset; }
      set
      {
        // Unlike RowOffset, this setter stores the value and raises the event even when the value
        // has not changed.
        columnOffset = value;
        if (OnColumnOffsetChanged != null && !isInternUpdate)
        {
          OnColumnOffsetChanged(columnOffset);
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public int RowOffset
    {
      get { return rowOffset; }
      set
      {
        // An equal value is ignored, so rowDif keeps the last real change and no event fires.
        if (value != rowOffset)
        {
          // Example: moving from offset 10 to offset 7 gives rowDif 3.
          rowDif = rowOffset - value;
          rowOffset = value;
          if (OnRowOffsetChanged != null && !isInternUpdate)
          {
            OnRowOffsetChanged(rowOffset, rowDif);
          }
        }
      }
    }

    /// <summary>
    /// 
    /// </summary>
    public int RowDif
    {
      get { return rowDif; }
      set { rowDif = value; }
    }

    /// <summary>
    /// 
    /// </summary>
    private Control parentControl = null;

    /// <summary>
    /// 
    /// </summary>
    private HorizontalScrollBar horizontalScrollBar;
    /// <summary>
    /// 
    /// </summary>
    public IScrollBar HorizontalScrollBar
    {
      // Returns the same object as the concrete horizontalScrollBar field, seen through the
      // IScrollBar interface.
      get { return hScrollBar; }
    }

    /// <summary>
    /// 
    /// </summary>
    private IScrollBar hScrollBar;

    /// <summary>
    /// 
    /// </summary>
    private IScrollBar vScrollBar;

    /// <summary>
    /// 
    /// </summary>
    private VerticalScrollBar verticalScrollBar;
    /// <summary>
    /// 
    /// </summary>
    public IScrollBar VerticalScrollBar
    {
      get { return vScrollBar; }
    }


    /// <summary>
    /// 
    /// </summary>
    private ScrollbarCornerPanel cornerPanel;
    #endregion Properties
    #endregion Eigenschaften

    #region Konstruktoren und Destruktoren

    /// <summary>
    /// 
    /// </summary>
    /// <param name="parentControl"></param>
    public ScrollableHelper(Control parentControl)
    {
      // Both bars start hidden with Minimum 0 and SmallChange 1; they only become visible through
      // an InitScrollBar call.
      this.parentControl = parentControl;
      verticalScrollBar = new VerticalScrollBar();
      horizontalScrollBar = new HorizontalScrollBar();
      cornerPanel = new ScrollbarCornerPanel();

      // The corner panel is added before the bars; InitScrollBar calls BringToFront on it when
      // both bars are shown, so it sits in the square where they would overlap.
      this.parentControl.Controls.Add(cornerPanel);

      hScrollBar = horizontalScrollBar;
      hScrollBar.SmallChange = 1;
      hScrollBar.Minimum = 0;
      hScrollBar.Displayed = false;
      vScrollBar = verticalScrollBar;
      vScrollBar.SmallChange = 1;
      vScrollBar.Minimum = 0;
      vScrollBar.Displayed = false;
      this.parentControl.Controls.Add(horizontalScrollBar);
      this.parentControl.Controls.Add(verticalScrollBar);

      // Dispose detaches these with new delegate instances; delegates over the same target and
      // method compare equal, so that removes these subscriptions.
      hScrollBar.ValueChanged += new EventHandler(hScrollBar_ValueChanged);
      vScrollBar.ValueChanged += new EventHandler(vScrollBar_ValueChanged);
    }

    #endregion Konstruktoren und Destruktoren

    #region Methoden
    #region private
    /// <summary>
    /// 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void vScrollBar_ValueChanged(object sender, EventArgs e)
    {
      // Goes through the RowOffset setter, so the change is compared with the stored offset,
      // recorded in rowDif and announced.
      RowOffset = vScrollBar.Value;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void hScrollBar_ValueChanged(object sender, EventArgs e)
    {
      ColumnOffset = hScrollBar.Value;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="rowOffset"></param>
    protected virtual void ChangeRowOffset(int rowOffset)
    {
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="columnOffset"></param>
    protected virtual void ChangeColumnOffset(int columnOffset)
    {
    }

    /// <summary>
    /// Hook for the TableManagement AdjustScrollbarValues: when it returns true and columnOffset is
    /// above 0, the horizontal bar is stepped back by one before visibility is decided.
    /// </summary>
    protected virtual bool CanScrollColumn(Rectangle rect, TableManagement tableManagement)
    {
      return true;
    }

    /// <summary>
    /// Returns false by default, so the vertical bar is never stepped back unless a subclass
    /// overrides this.
    /// </summary>
    protected virtual bool CanScrollRow(Rectangle rect, TableManagement tableManagement)
    {
      return false;
    }

    #endregion private
    #region public
    /// <summary>
    /// 
    /// </summary>
    public virtual void AdjustVerticalScrollBarValues(int lastVisibleRow, int rowCount, int fullVisibleRows, int difToBottom)
    {
      
      // The offset is derived from the last visible row and written straight to the fields, so
      // this step raises no event. Example: rowCount 50 and lastVisibleRow 39 give offset 10; if
      // the old offset was 12, rowDif becomes 2.
      bool isV = vScrollBar.Displayed;
      rowDif = rowOffset - (rowCount - (lastVisibleRow + 1));
      rowOffset = rowCount - (lastVisibleRow + 1);

      // The bar is needed only when there are more rows than fully visible ones, for example 50
      // rows with 40 fully visible.
      if (rowCount > fullVisibleRows)
      {
        vScrollBar.Maximum = rowCount - 1; //Reason: ScrollBar.Value maximum is 1 less than ScrollBar.Maximum due to LargeChange property behaviour
        if (rowOffset < rowCount)
        {
          // The bar's Value and LargeChange are written with isInternUpdate set, so any
          // ValueChanged this causes updates nothing outside the helper; Math.Max keeps
          // LargeChange from going below 0.
          isInternUpdate = true;
          vScrollBar.Value = rowOffset;
          vScrollBar.LargeChange = Math.Max(fullVisibleRows, 0);
          isInternUpdate = false;
        }
        isV = true;
      }
      else
      {
        isV = false;
      }
      // The layout is redone only when visibility actually flips, using the horizontal bar's
      // current state and the parent's current size.
      if (vScrollBar.Displayed != isV)
        InitScrollBar(hScrollBar.Displayed, isV, parentControl.Size);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="lastVisibleColumn"></param>
    /// <param name="columnCount"></param>
    /// <param name="fullVisibleColumns"></param>
    /// <param name="difToRight"></param>
    public virtual void AdjustHorizontalScrollBarValues(int lastVisibleColumn, int columnCount, int fullVisibleColumns, int difToRight)
    {
      // Unlike the vertical overload, this does not derive columnOffset from lastVisibleColumn; it
      // pushes the stored columnOffset into the bar, and no isInternUpdate guard surrounds that
      // write.
      bool isH = hScrollBar.Displayed;


      if (columnCount > fullVisibleColumns)
      {
        hScrollBar.Maximum = columnCount - 1; //Reason: ScrollBar.Value maximum is 1 less than ScrollBar.Maximum due to LargeChange property behaviour
        hScrollBar.Value = columnOffset;
        hScrollBar.LargeChange = fullVisibleColumns;
        isH = true;
      }
      else
      {
        isH = false;
      }
      if (hScrollBar.Displayed != isH)
        InitScrollBar(isH, vScrollBar.Displayed, parentControl.Size);

    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="height"></param>
    /// <param name="tableManagement"></param>
    public virtual void AdjustVerticalScrollBarValues(int height, TableManagement tableManagement)
    {
      // LargeChange becomes the number of rows that fit fully into the height, counting from
      // rowOffset, and Maximum becomes the full RowCount. The four-argument InitScrollBar compares
      // the two: with RowCount 20 and all 20 fitting, they are equal and the bar is hidden.
      vScrollBar.LargeChange = tableManagement.GetCountFullVisibleRows(height, rowOffset);
      vScrollBar.Maximum = tableManagement.RowCount; //Reason: ScrollBar.Value maximum is 1 less than ScrollBar.Maximum due to LargeChange property behaviour
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="width"></param>
    /// <param name="tableManagement"></param>
    public virtual void AdjustHorizontalScrollBarValues(int width, TableManagement tableManagement)
    {
      // This is the column counterpart: LargeChange is the number of columns fully visible in the
      // width from columnOffset, and Maximum is ColumnCount, for the same equality test in
      // InitScrollBar.
      hScrollBar.LargeChange = tableManagement.GetCountFullVisibleColumns(width, columnOffset);
      hScrollBar.Maximum = tableManagement.ColumnCount; //Reason: ScrollBar.Value maximum is 1 less than ScrollBar.Maximum due to LargeChange property behaviour
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="maxColumnCount"></param>
    /// <param name="visibleColumnCount"></param>
    /// <param name="lastVisibleColumn"></param>
    /// <param name="lastColumnScrollable"></param>
    /// <param name="difToRight"></param>
    /// <param name="difWithScrollableColumn"></param>
    /// <param name="maxRowCount"></param>
    /// <param name="visibleRowCount"></param>
    /// <param name="lastVisibleRow"></param>
    /// <param name="lastRowScrollable"></param>
    /// <param name="difToBottom"></param>
    /// <param name="difWithScrollableRow"></param>
    /// <param name="controlSize"></param>
    public void AdjustScrollbarValues(
           int maxColumnCount, int visibleColumnCount, int lastVisibleColumn, bool lastColumnScrollable, int difToRight, int difWithScrollableColumn
      , int maxRowCount, int visibleRowCount, int lastVisibleRow, bool lastRowScrollable, int difToBottom, int difWithScrollableRow
      , Size controlSize)
    {
      // isH and isV start false and are set only by the tests below, so with no overflow both bars
      // end up hidden.
      bool isV = false;
      bool isH = false;

      int hScroll = hScrollBar.Value;
      int vScroll = vScrollBar.Value;

      if ((maxColumnCount > visibleColumnCount) && (lastColumnScrollable))
      {
        //letzte Spalte bei Erreichen des Spaltenmaximums ausschließen falls sonst nicht alles bei verberiter Tabelle angezeigt werden kann       
        hScroll = hScrollBar.Value - 1;
      }
      if (maxRowCount > visibleRowCount && (lastRowScrollable))
      {
        //letzte Zeile bei Erreichen des Zelienmaximums ausschließen falls sonst nicht alles bei verberiter Tabelle angezeigt werden kann       
        vScroll = vScrollBar.Value - 1;
      }

      //berücksichtigen der letzten bereits teilsichtbaren (scrollbaren) Spalte / Zeile 
      if (maxColumnCount > (visibleColumnCount + 1) || ((maxColumnCount == (visibleColumnCount + 1)) && !lastColumnScrollable))
        isH = true;

      // A bar is needed when at least two items lie beyond the visible ones, or exactly one lies
      // beyond and it is not scrollable. Example: 12 rows with 10 visible shows the bar; 11 rows
      // with 10 visible and a scrollable last row does not, at this step.
      if (maxRowCount > (visibleRowCount + 1) || ((maxRowCount == (visibleRowCount + 1)) && !lastRowScrollable))
        isV = true;


      // If the vertical bar will appear and the only extra column is scrollable but has less than
      // 17 px left to show (say 12), the vertical bar would cover it, so the horizontal bar is
      // forced.
      if ((isV && maxColumnCount == (visibleColumnCount + 1)) && lastColumnScrollable && difWithScrollableColumn < VerticalScrollBarWidth)
        isH = true;

      // This row check uses the isH just settled above, so the order matters; the pair is checked
      // once only and is not repeated.
      if ((isH && maxRowCount == (visibleRowCount + 1)) && lastRowScrollable && difWithScrollableRow < HorizontalScrollBarHeight)
        isV = true;


      // A bar that is about to disappear resets its offset through the setter, so listeners are
      // told that the content returns to the start.
      if (vScrollBar.Displayed && !isV)
        RowOffset = 0;

      if (hScrollBar.Displayed && !isH)
        ColumnOffset = 0;

      // Values are set only for bars that will be shown; these calls may already lay the bars out
      // when their visibility flips, and the final layout below is applied in any case with the
      // given controlSize.
      if (isV)
        AdjustVerticalScrollBarValues(lastVisibleRow, maxRowCount, visibleRowCount, difToBottom);

      if (isH)
        AdjustHorizontalScrollBarValues(lastVisibleColumn, maxColumnCount, visibleColumnCount, difToRight);

      InitScrollBar(isH, isV, controlSize);
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="tableManagement"></param>
    /// <param name="ControlSize"></param>
    public void AdjustScrollbarValues(TableManagement tableManagement, Size ControlSize)
    {
      bool isV = false;
      bool isH = false;
      // The table's full pixel size is compared with the control size to decide on the bars.
      Size fullSize = tableManagement.FullTableSize;

      Rectangle rect = new Rectangle(new Point(0, 0), ControlSize);

      // The bar's Value is written here rather than the offset; the offset follows only through
      // the ValueChanged handler.
      if (columnOffset > 0 && CanScrollColumn(rect, tableManagement))
      {
        //letzte Spalte bei Erreichen des Spaltenmaximums ausschließen falls sonst nicht alles bei verberiter Tabelle angezeigt werden kann       
        hScrollBar.Value = hScrollBar.Value - 1;
      }
      if (rowOffset > 0 && CanScrollRow(rect, tableManagement))
      {
        //letzte Zeile bei Erreichen des Zelienmaximums ausschließen falls sonst nicht alles bei verberiter Tabelle angezeigt werden kann       
        vScrollBar.Value = vScrollBar.Value - 1;
      }


      // A bar stays needed while its offset is above 0, even if the table now fits, so scrolled
      // content can still be scrolled back.
      if (ControlSize.Width < fullSize.Width || columnOffset > 0)
        isH = true;

      if (ControlSize.Height < fullSize.Height || rowOffset > 0)
        isV = true;


      // The vertical bar takes width, so the horizontal bar is forced unless the control is
      // strictly wider than the table plus that bar. Example: control 500, table 490, bar 17: 500
      // > 507 is false, so the horizontal bar is shown.
      if (isV && !(ControlSize.Width > fullSize.Width + vScrollBar.Width))
        isH = true;

      if (isH && !(ControlSize.Height > fullSize.Height + hScrollBar.Height))
        isV = true;

      InitScrollBar(isH, isV, ControlSize, tableManagement);
    }

    /// <summary>
    /// Only places and shows the bars: it neither resets offsets nor recalculates scroll values.
    /// </summary>
    private void InitScrollBar(bool horizontalVisible, bool verticalVisible, Size controlSize)
    {
      vScrollBar.Displayed = verticalVisible;
      hScrollBar.Displayed = horizontalVisible;

      // Dispose leaves cornerPanel null; this recreates the panel and adds it to the parent again.
      if (cornerPanel == null)
      {
        cornerPanel = new ScrollbarCornerPanel();
        this.parentControl.Controls.Add(cornerPanel);
      }
      if (verticalVisible)
      {
        // The vertical bar is shortened by the horizontal bar's height when both are shown.
        // Point(int) takes X from the low 16 bits and Y from the high 16 bits, so a width of 400
        // with a 17 px bar places it at X 383, Y 0.
        vScrollBar.Height = controlSize.Height - (horizontalVisible ? hScrollBar.Height : 0);
        vScrollBar.Location = new System.Drawing.Point(controlSize.Width - vScrollBar.Width);

      }

      if (horizontalVisible)
      {
        // The horizontal bar spans the width minus the vertical bar and sits on the bottom edge.
        hScrollBar.Width = controlSize.Width - (verticalVisible ? vScrollBar.Width : 0); ;
        hScrollBar.Location = new System.Drawing.Point(0, controlSize.Height - hScrollBar.Height);
      }

      if (verticalVisible & horizontalVisible)
      {
        // The corner panel takes the vertical bar's X and the horizontal bar's Y, with the
        // vertical bar's width and the horizontal bar's height.
        cornerPanel.Location = new System.Drawing.Point(vScrollBar.Location.X, hScrollBar.Location.Y);
        cornerPanel.Size = new System.Drawing.Size(vScrollBar.Width, hScrollBar.Height);
        cornerPanel.Visible = true;
        cornerPanel.BringToFront();
      }
      else
      {
        // It is shrunk to zero size as well as hidden, so no stray square is left when only one
        // bar shows.
        cornerPanel.Size = new Size(0, 0);
        cornerPanel.Visible = false;
      }
    }
    /// <summary>
    /// 
    /// </summary>
    /// <param name="horizontalVisible"></param>
    /// <param name="verticalVisible"></param>
    /// <param name="ControlSize"></param>
    /// <param name="tableManagement"></param>
    private void InitScrollBar(bool horizontalVisible, bool verticalVisible, Size ControlSize, TableManagement tableManagement)
    {
      //Wenn die ScrollBar unsichtbar wird muss der Offset wieder auf 0 gesetzt 
      //werden
      if (vScrollBar.Displayed && verticalVisible == false)
        RowOffset = 0;

      // The resets compare the old Displayed state with the requested one, so they must run before
      // the flags below are overwritten; hiding a bar sets its offset to 0 through the setter and
      // raises its event.
      if (hScrollBar.Displayed && horizontalVisible == false)
        ColumnOffset = 0;

      vScrollBar.Displayed = verticalVisible;
      hScrollBar.Displayed = horizontalVisible;

      if (cornerPanel == null)
      {
        cornerPanel = new ScrollbarCornerPanel();
        this.parentControl.Controls.Add(cornerPanel);
      }
      if (verticalVisible)
      {
        vScrollBar.Height = ControlSize.Height - (horizontalVisible ? hScrollBar.Height : 0);
        vScrollBar.Location = new System.Drawing.Point(ControlSize.Width - vScrollBar.Width);

        // hScrollBar.Displayed already holds the new state here. The extra pixel is subtracted
        // too: a height of 300 with a 17 px bar gives 282.
        int heightV = hScrollBar.Displayed ? ControlSize.Height - hScrollBar.Height - 1 : ControlSize.Height;
        AdjustVerticalScrollBarValues(heightV, tableManagement);

        // When all rows fit, this recurses with the vertical bar off and stops. Each recursion
        // turns off one more flag, so the recursion is at most two calls deep, and the recursive
        // call also resets RowOffset.
        if (vScrollBar.LargeChange == vScrollBar.Maximum)
        {
          InitScrollBar(horizontalVisible, false, ControlSize, tableManagement);
          return;
        }
      }

      if (horizontalVisible)
      {
        hScrollBar.Width = ControlSize.Width - (verticalVisible ? vScrollBar.Width : 0);
        hScrollBar.Location = new System.Drawing.Point(0, ControlSize.Height - hScrollBar.Height);

        // Uses the vertical bar's new state, so the width already excludes it when it is shown.
        int widthH = vScrollBar.Displayed ? ControlSize.Width - vScrollBar.Width - 1 : ControlSize.Width;
        AdjustHorizontalScrollBarValues(widthH, tableManagement);

        // When all columns fit, the layout is redone with the horizontal bar off, which also
        // resets ColumnOffset.
        if (hScrollBar.LargeChange == hScrollBar.Maximum)
        {
          InitScrollBar(false, verticalVisible, ControlSize, tableManagement);
          return;
        }
      }

      if (verticalVisible & horizontalVisible)
      {
        cornerPanel.Location = new System.Drawing.Point(vScrollBar.Location.X, hScrollBar.Location.Y);
        cornerPanel.Size = new System.Drawing.Size(vScrollBar.Width, hScrollBar.Height);
        cornerPanel.Visible = true;
        cornerPanel.BringToFront();
      }
      else
      {
        cornerPanel.Size = new Size(0, 0);
        cornerPanel.Visible = false;
      }
    }



    /// <summary>
    /// 
    /// </summary>
    public void Dispose()
    {
      // The handlers are detached before the controls are disposed, so a disposed bar no longer
      // calls into this helper.
      hScrollBar.ValueChanged -= new EventHandler(hScrollBar_ValueChanged);
      vScrollBar.ValueChanged -= new EventHandler(vScrollBar_ValueChanged);

      horizontalScrollBar.Dispose();
      horizontalScrollBar = null;

      verticalScrollBar.Dispose();
      verticalScrollBar = null;

      // The corner field is set to null; a later InitScrollBar would create a new panel.
      cornerPanel.Dispose();
      cornerPanel = null;
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="appearance"></param>
    public void ApplyAppearance(IAppearance appearance)
    {
      // The same appearance is applied to both bars and the corner panel.
      AppearanceUtil.ApplyAppearance(verticalScrollBar, appearance, false);
      AppearanceUtil.ApplyAppearance(horizontalScrollBar, appearance, false);
      AppearanceUtil.ApplyAppearance(cornerPanel, appearance, false);
    }
    #endregion public 
    #endregion Methoden

  }
}
