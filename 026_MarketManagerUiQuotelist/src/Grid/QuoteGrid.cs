using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Collections;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Extension;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Quotelist.Grid
{
	/// <summary>
	/// Grid of a quote table containing all quotes of the quotelist
	/// </summary>
	public class QuoteGrid : ThemeXceedGrid
	{
		/// <summary>
		/// Column header row that displays the column names
		/// </summary>
		private QuotelistColumnManagerRow managerRow;
		
		/// <summary>
		/// Manager row that displays the column names
		/// @see QuotelistColumnManagerRow
		/// </summary>
		public QuotelistColumnManagerRow ManagerRow
		{
			get { return managerRow; }
			set { managerRow = value; }
		}

		private bool canSelectedRowsEventSend = true;

		public bool CanSelectedRowsEventSend
		{
			get { return canSelectedRowsEventSend; }
			set { canSelectedRowsEventSend = value; }
		}

		/// <summary>
		/// Whether the header rows of the grid can be selected.
		/// </summary>
		public bool CanBeSelected
		{
			get { return canBeSelected; }
			set
			{
				canBeSelected = value;
				CanBeSelectedChanged();
			}
		}

		/// <summary>
		/// Handles the on-click event of the grid.
		/// </summary>
		public event GridClickHandler GridClick;

		/// <summary>
		/// Delegate type for the on-click event to the parent of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void GridClickHandler(EventArgs e);

		/// <summary>
		/// Handles the mouse down event of the grid.
		/// </summary>
		public event GridMouseDownHandler GridMouseDown;

		/// <summary>
		/// Delegate for the mouse down event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		public delegate void GridMouseDownHandler(MouseEventArgs e);

		/// <summary>
		/// Handles the mouse move event of the grid.
		/// </summary>
		public event GridMouseMoveHandler GridMouseMove;

		/// <summary>
		/// Delegate for the mouse move event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		public delegate void GridMouseMoveHandler(MouseEventArgs e);

		/// <summary>
		/// Handles the mouse up event of the grid.
		/// </summary>
		public event GridMouseUpHandler GridMouseUp;

		/// <summary>
		/// Delegate for the mouse up event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		public delegate void GridMouseUpHandler(MouseEventArgs e);

		/// <summary>
		/// Handles the drag enter event of the grid.
		/// </summary>
		public event GridDragEnterHandler GridDragEnter;

		/// <summary>
		/// Delegate for the drag enter event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		public delegate void GridDragEnterHandler(DragEventArgs e);

		/// <summary>
		/// Handles the drag drop event of the grid.
		/// </summary>
		public event GridDragDropHandler GridDragDrop;

		/// <summary>
		/// Delegate for the drag drop event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.Windows.Forms.DragEventArgs"/> instance containing the event data.</param>
		public delegate void GridDragDropHandler(DragEventArgs e);

		/// <summary>
		/// Handles the mouse leave event of the grid.
		/// </summary>
		public event GridMouseLeaveHandler GridMouseLeave;

		/// <summary>
		/// Delegate for the mouse leave event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void GridMouseLeaveHandler(EventArgs e);

		/// <summary>
		/// Handles the leave event of the grid.
		/// </summary>
		public event GridLeaveHandler GridLeave;

		/// <summary>
		/// Delegate for the leave event of the grid.
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		public delegate void GridLeaveHandler(EventArgs e);


		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			if (GridMouseLeave != null)
			{
				GridMouseLeave(e);
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);

			if (GridLeave != null)
			{
				GridLeave(e);
			}
		}

		public event RowSelectionChangedHandler UserRowSelectionChanged;

		public delegate void RowSelectionChangedHandler(object sender, Rectangle rowRect);

		#region Initialization

		/// <summary>
		/// Initializes a new instance of the <see cref="QuoteGrid"/> class.
		/// </summary>
		public QuoteGrid()
		{
			InitializeComponent();
			this.SelectedRowsChanged += new EventHandler(quoteGrid_SelectedRowsChanged);
		}

		private bool canBeSelected = true;
		/// <summary>
		/// Initializes a new instance of the <see cref="QuoteGrid"/> class. It is initalized within a container
		/// </summary>
		/// <param name="container">The parent container</param>
		public QuoteGrid(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///

			container.Add(this);
			InitializeComponent();

            SelectionMode = SelectionMode.MultiSimple;
            this.SelectedRowsChanged += new EventHandler(quoteGrid_SelectedRowsChanged);
        }

		/// <summary>
		/// Paints the metafile of the current quote row
		/// </summary>
		/// <returns>The metafile of the quote row</returns>
		public Metafile PaintMetaFile()
		{
			Graphics gr = CreateGraphics();
			MemoryStream stream = new MemoryStream();
			// The metafile records into the memory stream using the screen device context for
			// resolution; the stream is closed once painting is done, so the returned metafile
			// keeps the recorded data.
			Metafile mf = new Metafile(stream, gr.GetHdc(), EmfType.EmfPlusDual, "");
			using (Graphics grfx = Graphics.FromImage(mf))
			{
				PaintEventArgs mfe = new PaintEventArgs(grfx, this.ClientRectangle);
				// Painting goes through OnPaint with the full client rectangle, so the snapshot
				// holds the whole visible grid, not only the current row.
				OnPaint(mfe);
			}
			stream.Close();
			// The device context taken by GetHdc is never released before the Graphics is
			// disposed.
			gr.Dispose();
			return mf;
		}

		#endregion
		#region Event methods
        public const int sortImageWidth = 25;

		/// <summary>
		/// Event if the grid is clicked. The grid event is deactivated for multi-selects and is activated for single selects
		/// The event will be handed over to the base control
		/// </summary>
		/// <param name="e">Event arguments of a mouse click</param>
		protected override void OnClick(EventArgs e)
		{
			// The handler is detached while the base click runs so a selection change caused by
			// the click does not raise UserRowSelectionChanged; it is reattached at the end, so an
			// exception before then leaves it detached.
			SelectedRowsChanged -= new EventHandler(quoteGrid_SelectedRowsChanged);
			// The cast assumes the click arrives as MouseEventArgs; any other EventArgs throws
			// here.
			VisualGridElement visualGridElement = GetVisualGridElementAtPoint(((MouseEventArgs)e).Location);

			if (visualGridElement is ColumnManagerCell)
			{
				QuoteListColumn column = (visualGridElement as ColumnManagerCell).ParentColumn as QuoteListColumn;
				//Wenn man auf die Feldkonfiguration klickt, nicht sortieren!
				if (column != null)
				{
					// Distance in pixels from the header cell's right edge to the click; the
					// rightmost sortImageWidth pixels are the sort glyph area.
					var xPoint = visualGridElement.Bounds.Right - ((MouseEventArgs)e).Location.X;

					// Sorting runs when the column is sortable and either the click lies within
					// the glyph area, the column has no field editor, or field editors are off for
					// the grid. Example: a 120 px wide cell clicked 40 px from its right edge with
					// both editor flags on gives 40 > 25, so no sort.
					if (column.CanBeSorted && (!(xPoint > sortImageWidth && column.CanShowFieldEditor) || !CanShowFieldEditor))
					{
						base.OnClick(e);
					}
				}
			}
			else
			{
				base.OnClick(e);
			}

			if (GridClick != null)
			{
				GridClick(e);
			}

			SelectedRowsChanged += new EventHandler(quoteGrid_SelectedRowsChanged);

        }

		/// <summary>
		/// Event if a key is pressed. The event will be handled by the base control
		/// </summary>
		/// <param name="e">Key event arguments</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Exceptions from the base key handling are swallowed, and the key is marked handled
			// only when the base call succeeds.
			try
			{
				base.OnKeyDown(e);
				e.Handled = true;
			}
			catch (Exception) { }
		}

		/// <summary>
		/// Event if a mouse button is preseed down.
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Exceptions from the base handler and from GridMouseDown subscribers are both
			// swallowed.
			try
			{
				base.OnMouseDown(e);

				if (GridMouseDown != null)
				{
					GridMouseDown(e);
				}
			}
			catch { }
		}

		/// <summary>
		/// Event that one or more objects are dragged over the control.
		/// The drag and drop event is passed to the parent class
		/// </summary>
		/// <param name="e">Drag event arguments</param>
		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter(e);

			if (GridDragEnter != null)
			{
				GridDragEnter(e);

				// if effect was not set to none, then remember the dragged location
				if (e.Effect != DragDropEffects.None)
				{
					lastDraggedLocation = new Point(e.X, e.Y);
				}
			}
		}

		/// <summary>
		/// Event that a drag and drop action was performed on the control.
		/// The drag and drop event is passed to the parent class
		/// </summary>
		/// <param name="e">Drag event arguments</param>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);

			if (GridDragDrop != null)
			{
				GridDragDrop(e);
			}
		}
		private Point lastDraggedLocation = Point.Empty;

		/// <summary>
		/// Event that one or more objects are dragged over the control.
		/// The drag and drop event is passed to the parent class
		/// </summary>
		/// <param name="e">Drag event arguments</param>
		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);

			// Brauchen wir, um das Datagrid durch draggen scrollen zu können.

			VisualGridElement visualGridElement = null;

			visualGridElement = GetVisualGridElementAtPoint(PointToClient(new Point(e.X, e.Y)));
			
			if (visualGridElement != null)
			{
				if (visualGridElement is Cell)
				{
					Cell cell = visualGridElement as Cell;
					
					var cellRow = cell.ParentRow;

					if (cellRow != null)
					{
						var rowRect = cellRow.ClientRectangleToGrid(cellRow.ClientRectangle);
						// Despite its name this rectangle starts at the row's vertical midpoint
						// and keeps the full row height. Example: a row at Y 100 with height 20
						// gives Y 110.
						var topHalf = new Rectangle(rowRect.X, rowRect.Y + rowRect.Height / 2, rowRect.Width, rowRect.Height);

						// send event that dragging is over a grid
						if (this.UserDragged != null)
						{
							// The reported height is at least 20 pixels, even for shorter rows.
							UserDragged(this, new UserDraggedEventArgs(topHalf.Location, Math.Max(topHalf.Height, 20)));
						}
					}
				}
			}

		}

		private void PerformDragOver(Point mouseLocation)
		{
			try
			{
				// Mousemove-Event nur  bei gedrücktem Linksklick behandeln.
				if ((MouseButtons & MouseButtons.Left) == MouseButtons.Left)
				{
					//Spalte und Zeile ermitteln
					VisualGridElement visualGridElement = null;
					visualGridElement = GetVisualGridElementAtPoint(PointToClient(new Point(mouseLocation.X, mouseLocation.Y)));

					if (visualGridElement != null)
					{
						if (visualGridElement is Cell)
						{
							Cell cell = visualGridElement as Cell;

							var cellRow = cell.ParentRow;

							if (cellRow != null)
							{
								var rowRect = cellRow.ClientRectangleToGrid(cellRow.ClientRectangle);

								if (this.UserRowSelectionChanged != null)
								{
									UserRowSelectionChanged(this, rowRect);
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine("Exception in PerformDragOver: " + ex.ToString());
			}
		}

		/// <summary>
		/// Event if the mouse is moved over the control. The mouse move event is passed to the parent class
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			if (GridMouseMove != null)
			{
				GridMouseMove(e);
			}
		}

		/// <summary>
		/// Event if the mouse button is released above the control. The mouse up event is passed to the parent class
		/// </summary>
		/// <param name="e">Mouse event arguments</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);

			if (GridMouseUp != null)
			{
				GridMouseUp(e);
			}
		}

		/// <summary>
		/// Event that a column is added to the current grid. The event is passed to the base control
		/// </summary>
		/// <param name="e">Column event arguments</param>
		protected override void OnColumnAdded(ColumnAddedEventArgs e)
		{
			base.OnColumnAdded(e);
		}

		/// <summary>
		/// Event that a column is removed from the current grid. The event is passed to the base control
		/// </summary>
		/// <param name="e">Column event arguments</param>
		protected override void OnColumnRemoved(ColumnRemovedEventArgs e)
		{
			base.OnColumnRemoved(e);
		}


		#endregion
		#region Column - and Row Management

		/// <summary>
		/// Iterates over the manager cells of the manager row
		/// </summary>
		private void SubscribeManagerRowEvents()
		{
			foreach (ColumnManagerCell columnManagerCell in managerRow.Cells)
			{
			}
		}


		

		#endregion
		#region Selected Rows - and User-Interaction-Management

		public bool CanShowFieldEditor = false;
		/// <summary>
		/// Selected rows of the grid.
		/// </summary>
		public List<Row> SelectedRows
		{
			get
			{
				try
				{
					List<Xceed.Grid.Row> selectedRows = new List<Row>();
					foreach (Row row in HeaderRows)
					{
						// Rows are returned only while canBeSelected is true; otherwise the list
						// is always empty.
						if (row.IsSelected && canBeSelected)
						{
							selectedRows.Add(row);
						}
					}
					return selectedRows;
				}
				catch (Exception exc)
				{
					MarketManager.Core.AppUtils.Logger.Info("QuoteGrid: Fehler:" + exc.ToString());
					return new List<Xceed.Grid.Row>();
				}
			}
		}
		#endregion

		#region Private methods
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public int Height
		{
			get { return base.Height; }
			set
			{
				// Zero and negative heights are ignored, so the control keeps its previous height.
				if (value > 0)
					base.Height = value;
			}
		}

		private void CanBeSelectedChanged()
		{
			foreach (Xceed.Grid.Row row in HeaderRows)
			{
				row.CanBeSelected = this.canBeSelected;
			}
		}
		

		private void quoteGrid_SelectedRowsChanged(object sender, EventArgs e)
		{
			// CurrentRow is used as the reference row, so with several rows selected only the
			// current row's area is reported.
			if (SelectedRows.Count > 0 && CurrentRow != null && this.canBeSelected)
			{
				Rectangle rowRect = CurrentRow.ClientRectangleToGrid(CurrentRow.ClientRectangle);
				if (this.UserRowSelectionChanged != null)
				{
					UserRowSelectionChanged(this, rowRect);
				}

			}
		}
		#endregion

		#region Componenets

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			
			// Unsubscribed on every call, including finalization with disposing false, where
			// base.Dispose is then not called.
			SelectedRowsChanged -= new EventHandler(quoteGrid_SelectedRowsChanged);
			
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				base.Dispose(disposing);
			}
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public event UserRowDraggedHandler UserDragged;
		#endregion


		#region get


		/// <summary>
		/// Gets the row list of the grids
		/// </summary>
		/// <param name="rowCollection">Row collection of a Xceed Grid</param>
		/// <returns>All rows of the Xceed Grid</returns>
		public static List<Row> GetListOfRows(RowList rowCollection)
		{
			List<Xceed.Grid.Row> rowList = new List<Row>();

			foreach (Xceed.Grid.Row row in rowCollection)
			{
				rowList.Add(row);
			}

			return rowList;
		}

		/// <summary>
		/// Gets a list of columns contained in the grid
		/// </summary>
		/// <returns>List of all columns in the grid</returns>
		public List<QuoteListColumn> GetColumnList()
		{
			return this.GetColumnList(true);
		}

		/// <summary>
		/// Gets a list of columns contained in the grid
		/// sorted by column index
		/// </summary>
		/// <returns>List of all columns in the grid sorted by column index</returns>
		public List<QuoteListColumn> GetColumnList(bool withSortByVisibleIndex)
		{
			List<QuoteListColumn> tempColumns = new List<QuoteListColumn>();
			// Every column must be a QuoteListColumn, otherwise the foreach cast throws.
			foreach (QuoteListColumn column in this.Columns)
			{
				tempColumns.Add(column);
			}
			
			if (withSortByVisibleIndex)
			{
				tempColumns.Sort(SortColumnIndexComparison);
			}
			return tempColumns;
		}

		/// <summary>
		/// Gets a list of columns contained in the grid
		/// sorted by column index, considering visibilty of column.
		/// </summary>
		/// <returns>List of columns in the grid sorted by column index filtered for visibility</returns>
		public List<QuoteListColumn> GetVisibleColumnList()
		{
			return this.GetVisibleColumnList(true);
		}

		/// <summary>
		/// Gets a list of columns contained in the grid
		/// sorted by column index, considering visibilty of column.
		/// </summary>
		/// <param name="withSortByVisibleIndex">sort arg passed to retrieval function</param>
		/// <returns>List of columns in the grid sorted by column index and filtered for visibility</returns>
		public List<QuoteListColumn> GetVisibleColumnList(bool withSortByVisibleIndex)
		{
			List<QuoteListColumn> tempColumns = new List<QuoteListColumn>();
			foreach (QuoteListColumn column in this.Columns)
			{
				if (column.Visible)
					tempColumns.Add(column);
			}

			if (withSortByVisibleIndex)
			{
				tempColumns.Sort(SortColumnIndexComparison);
			}

			return tempColumns;
		}
		#endregion

		#region Director methods

		/// <summary>
		/// Sort compare method
		/// </summary>
		/// <param name="lhs">lhs column</param>
		/// <param name="rhs">rhs column</param>
		/// <returns>a positive value if lhs is bigger, a negative value if it's smaller, 0 if equal</returns>
		public static int SortColumnIndexComparison(QuoteListColumn lhs, QuoteListColumn rhs)
		{
			// Orders columns ascending by VisibleIndex; List.Sort is not stable, so columns with
			// equal indexes may swap.
			return lhs.VisibleIndex.CompareTo(rhs.VisibleIndex);
		}

		

		

		#endregion

		#region checks

		/// <summary>
		/// Checks if there is a cell in edit.
		/// </summary>
		/// <returns>true, if any cell is in edit; false otherwise</returns>
		public bool HasCellInEdit()
		{
			// Only QuotelistValueRow header rows are checked; other rows never count as being
			// edited.
			foreach(var headerRow in HeaderRows)
			{
				var quotelistValueRow = headerRow as QuotelistValueRow;
				if(quotelistValueRow != null)
				{
					foreach (Xceed.Grid.Cell cell in quotelistValueRow.Cells)
				{
					if (cell.IsBeingEdited)
						return true;
				}
				}
				
			}
			return false;
		}

		#endregion

		#region types

		/// <summary>
		/// Gets the cell under the point provided
		/// </summary>
		/// <param name="point">point, which may refer to a cell</param>
		/// <returns>Cell or null.</returns>
		public Xceed.Grid.Cell GetCellAtPoint(Point point)
		{
			VisualGridElement visualGridElement = GetVisualGridElementAtPoint(point);
			// Returns null both when nothing is hit and when the hit element is not a cell, such
			// as a row selector.
			if (visualGridElement is Xceed.Grid.Cell)
			{
				return visualGridElement as Xceed.Grid.Cell;
			}
			else 
			{
				return null;
			}
		}

		#endregion
	}
}
