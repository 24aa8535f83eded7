/*
 * A Windows Forms user control that places a grid of type T inside a scrolling wrapper and binds
 * the grid's cells to live market fields through an optional FieldsTableConsumer. Outside design
 * mode the parameterless constructor creates the grid host, wraps it in the scroll control and
 * subscribes to grid, size and drag events. The consumer constructors then attach a consumer whose
 * cell, recap, cache and field events are routed into virtual hooks. Instruments arriving by
 * drag-drop or SetDataObject are written into rows, and optionally columns, between
 * SuspendAddRemove and ResumeAddRemove, so reference changes are batched. Dispose releases the
 * consumer, the events, the scroll wrapper and the grid host, in that order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;

using MarketManager.Data.Fields;
using static MarketManager.Data.Fields.FieldCache;
using MarketManager.Data;

using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Core;

namespace MarketManager.Ui.Matrix
{
	public class TableControl<T> : UserControl, IConnectableControl, IReportControl, ISetDataObjectControl where T : TableGrid, new()
	{
		/// <summary>
		/// Upper bound on the columns AddInstrumentListToTable may create; once it is reached, the
		/// remaining instruments of that call are not placed in columns.
		/// </summary>
		private int maxColumnCount = 1000;

		/// <summary>
		/// Upper bound on the rows AddInstrumentListToTable may create; once it is reached, the
		/// remaining instruments of that call are not placed in rows.
		/// </summary>
		private int maxRowCount = 10000;

		/// <summary>
		/// Grid host. Table, Appearance and the drag events all go through it, so it is required by
		/// almost every member; it stays null in design mode and is set to null by Dispose.
		/// </summary>
		private MatrixControl<T> tableContainer;

		/// <summary>
		/// Scroll wrapper that holds tableContainer as its child and fills this control.
		/// </summary>
		protected ScrollableTableControl<T> scrollableTableControl;

		/// <summary>
		/// Null when the parameterless constructor is used. GetCellsForField, the field reference
		/// helpers, RemoveOldInstrument, AddNewInstrument, Connect and Disconnect call it without a
		/// null check, so a consumer must be attached before they are used.
		/// </summary>
		private FieldsTableConsumer<T> tableFieldsConsumer;

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Columns Columns
		{
			get
			{
				return Table.Columns;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Rows Rows
		{
			get
			{
				return Table.Rows;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		protected ScrollableTableControl<T> ScrollableTableControl
		{
			get
			{
				return scrollableTableControl;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		protected int MaxColumnCount
		{
			get
			{
				return maxColumnCount;
			}
			set
			{
				maxColumnCount = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		protected int MaxRowCount
		{
			get
			{
				return maxRowCount;
			}
			set
			{
				maxRowCount = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public TableGrid Table
		{
			get
			{
                // Every Table access reads the container's Grid, so the grid is reachable only
                // while tableContainer is set.
                return (TableGrid)tableContainer.Grid;
			}
			protected set
			{
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public virtual IAppearance Appearance
		{
			get
			{
				return tableContainer.Appearance;
			}
			set
			{
				// The appearance is applied in three places: the container stores it, the grid
				// applies it to its elements, and AppearanceUtil applies it to this control
				// itself.
				tableContainer.Appearance = value;
				Table.ApplyAppearance(value);
				AppearanceUtil.ApplyAppearance(this, value, true);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool OnlyOnePaintControl
		{
			get
			{
				return tableContainer.OnlyOnePaintControl;
			}
			set
			{
				tableContainer.OnlyOnePaintControl = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool CanSortColumns
		{
			get
			{
				return Table.CanSortColumns;
			}
			set
			{
				Table.CanSortColumns = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool CanMoveColumns
		{
			get
			{
				return Table.CanMoveColumns;
			}
			set
			{
				Table.CanMoveColumns = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public bool CanMoveRows
		{
			get
			{
				return Table.CanMoveRows;
			}
			set
			{
				Table.CanMoveRows = value;
			}
		}

		public bool IsDisplayed
		{
			get
			{
				return Table.IsDisplayed;
			}
			set
			{
				Table.IsDisplayed = value;
			}
		}
		#endregion

		/// <summary>
		/// Constructs a control without a FieldsTableConsumer
		/// </summary>
		public TableControl()
		{
			// In design mode no grid, scroll wrapper or event wiring is created, so Table and
			// every property built on it cannot be used in the designer.
			if (!TableContainer.IsInDesignMode)
			{
				// Order matters: InitScrollbar places tableContainer inside the wrapper, and
				// AddTableEvents subscribes to both Table and tableContainer, so the container has
				// to be created first.
				InitTable();
				InitScrollbar();
				AddTableEvents();
			}
		}

		/// <summary>
		/// Constructs a control with a FieldsTableConsumer
		/// </summary>
		/// <param name="useFieldChanged"></param>
		public TableControl(bool useFieldChanged)
			:this(useFieldChanged, false, null)
		{
		}

		/// <summary>
		/// Constructs a control with a FieldsTableConsumer
		/// </summary>
		/// <param name="useFieldChanged"></param>
		/// <param name="fieldAsCellValue"></param>
		/// <param name="dataContext"></param>
		public TableControl(bool useFieldChanged, bool fieldAsCellValue, DataContext dataContext)
			: this(new FieldsTableConsumer<T>(dataContext, useFieldChanged, fieldAsCellValue))
		{
		}

		/// <summary>
		/// Constructs a control with a FieldsTableConsumer with the parameters specified in the tableFieldsConsumer
		/// </summary>
		/// <param name="tableFieldsConsumer"></param>
		public TableControl(FieldsTableConsumer<T> tableFieldsConsumer)
			: this()
		{
			// this() has already built the grid host by this point, so the consumer can be handed
			// the container straight away.
			InitFieldsConsumer(tableFieldsConsumer);
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
		}

		protected virtual void DoubleLeftClick(FieldLists fields)
		{
			// The selection is packed into a DataObject because ShowControl receives the opened
			// view's input in that form.
			DataObject dragObject = new DataObject();
			dragObject.SetFieldLists(fields);

			// Without Ctrl a double-click opens the FullQuote view, and with Ctrl it opens the
			// News view. Nothing opens when the selection holds no fields, and only the first
			// field is written to the log.
			if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
			{
				if (dragObject.GetFieldLists().AllFields.Length > 0)
				{
					AppUtils.Logger.Info("FullQuote für " + dragObject.GetFieldLists().AllFields[0].Instrument + " " + dragObject.GetFieldLists().AllFields[0].MetaData.Id + " aufrufen");
					MainUi.Instance.ShowControl(ControlType.FullQuote, dragObject);
				}
			}

			if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
			{
                if (dragObject.GetFieldLists().AllFields.Length > 0)
                {
                    AppUtils.Logger.Info("News für " + dragObject.GetFieldLists().AllFields[0].Instrument + " " + dragObject.GetFieldLists().AllFields[0].MetaData.Id + " aufrufen");
                    MainUi.Instance.ShowControl(ControlType.News, dragObject);
				}
			}
		}

		protected virtual void InitScrollbar()
		{
			// The wrapper fills this control and takes tableContainer as its content; its two
			// events are removed again in Dispose.
			scrollableTableControl = new ScrollableTableControl<T>();
			scrollableTableControl.Dock = DockStyle.Fill;
			scrollableTableControl.AddTable(tableContainer);
			this.Controls.Add(scrollableTableControl);
			scrollableTableControl.Scroll += new ScrollEventHandler(scrollableTableControl_Scroll);
			scrollableTableControl.OnScollbarValueChanged += new ScrollableTableControl<T>.ScollbarValueChangedHandler(scrollableTableControl_OnScollbarValueChanged);
		}

		void scrollableTableControl_OnScollbarValueChanged(ScrollEventArgs e)
		{
			// Raises this control's own Scroll event through UserControl.OnScroll, so listeners on
			// TableControl are told about scrollbar changes inside the wrapper.
			OnScroll(e);
		}

		void scrollableTableControl_Scroll(object sender, ScrollEventArgs e)
		{
		}

		protected virtual void InitTable()
		{
            // Virtual so derived controls can create a different container; whatever it creates
            // must exist before InitScrollbar runs.
            tableContainer = new MatrixControl<T>(); 
		}

		protected void DisposeFieldsConsumer()
		{
			if (tableFieldsConsumer != null)
			{
				// The events are removed before disposal so the consumer cannot call back into
				// this control. The field is then cleared, so repeated calls do nothing and the
				// null-checking forwarders treat the control as having no consumer.
				RemoveFieldConsumerEvents();
				tableFieldsConsumer.Dispose();
				tableFieldsConsumer = null;
			}
		}

		public void InitFieldConsumer(DataContext dataContext, bool useFieldChanged, bool fieldAsCellValue)
		{
			InitFieldsConsumer(new FieldsTableConsumer<T>(dataContext, useFieldChanged, fieldAsCellValue));
		}

		protected void InitFieldsConsumer(FieldsTableConsumer<T> fieldsConsumer)
		{
			// The consumer receives the same container that hosts the grid, which lets it write
			// field values into that grid's cells. Its events are wired afterwards.
			tableFieldsConsumer = fieldsConsumer;
			if (tableFieldsConsumer != null)
				tableFieldsConsumer.TableContainer = tableContainer;

                AddFieldConsumerEvents();

		}

		private void AddFieldConsumerEvents()
		{
			if (tableFieldsConsumer != null)
			{
				// Each consumer event is mapped to a virtual hook further down, so derived
				// controls override those hooks rather than subscribing themselves.
				tableFieldsConsumer.OnCellValueChanged += new FieldsTableConsumer<T>.CellValueChangeHandler(OnCellValueChanged);
				tableFieldsConsumer.OnHandleRecapReceived += new FieldsTableConsumer<T>.RecapReceivedHandler(OnRecapReceived);
				tableFieldsConsumer.OnHandleFieldCacheChanged += new FieldsTableConsumer<T>.FieldCacheChangedHandler(OnFieldCacheChanged);
				tableFieldsConsumer.OnHandleFieldChanged += new FieldsTableConsumer<T>.FieldChangedHandler(OnFieldChanged);
			}
		}

		private void RemoveFieldConsumerEvents()
		{
			if (tableFieldsConsumer != null)
			{
				// New delegates over the same methods compare equal to the ones added earlier, so
				// -= removes the original subscriptions.
				tableFieldsConsumer.OnCellValueChanged -= new FieldsTableConsumer<T>.CellValueChangeHandler(OnCellValueChanged);
				tableFieldsConsumer.OnHandleRecapReceived -= new FieldsTableConsumer<T>.RecapReceivedHandler(OnRecapReceived);
				tableFieldsConsumer.OnHandleFieldCacheChanged -= new FieldsTableConsumer<T>.FieldCacheChangedHandler(OnFieldCacheChanged);
				tableFieldsConsumer.OnHandleFieldChanged -= new FieldsTableConsumer<T>.FieldChangedHandler(OnFieldChanged);
			}
		}

		protected virtual void OnFieldChanged(Field field)
		{
		}

		protected virtual void OnFieldCacheChanged(object sender, FieldCacheChangedEventArgs e)
		{
		}

		protected virtual void OnRecapReceived(Dictionary<string, FieldList> fields)
		{
			// Once the consumer reports received data, columns are sized to their content if the
			// grid allows it, with force set to false.
			if (Table.CanAutoSizeColumns)
				Table.AutoSizeColumns(false);
		}

		protected virtual void OnCellClick(List<MatrixCell> selectedCells, MouseEventArgs e)
		{
			// A null or empty selection is reported as CellType.None. Otherwise the type of the
			// first selected cell decides. The cell argument passed on is null, so overrides of
			// the three-argument form should use cellType and the table selection.
			if (selectedCells == null || selectedCells.Count == 0)
			{
				OnCellClick(null, CellType.None, e);
				return;
			}
			if (selectedCells.Count < 1)
				return;

			OnCellClick(null, Table.GetCellType(selectedCells[0]), e);
		}

		protected virtual void OnCellClick(MatrixCell selectedCell, CellType cellType, MouseEventArgs e)
		{
			// Only a left double-click on a value cell triggers anything; it passes the current
			// table selection to DoubleLeftClick.
			if (cellType == CellType.ValueCell && e.Button == MouseButtons.Left)
			{
				if (e.Clicks == 2)
				{
					// Vollquote aufrufen                   
					DoubleLeftClick(GetSelectedFields());
				}
			}
		}

		protected virtual void DeleteTable()
		{
			Table.DeleteTable();
		}

		protected virtual void DragDropFieldList(FieldLists fieldList, Point point)
		{
			// InitPosition sets Table.CurrentCell from the drop point, and that cell becomes the
			// anchor for the insert; the element-move flag is reset afterwards.
			Table.InitPosition(point);
			AddInstrumentListToTable(Table.CurrentCell, fieldList);
			Table.IsElementMove = false;
		}

		protected virtual void HandleBeforeElementsRemove(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
		{
			// Eigentlich muss nur die Instrumente auf leer setzen, der Rest macht das AddFieldReferenceToTable in dem 
			// Data Dispacher
			foreach (Column element in addRemoveTableElementsHelper.Columns)
			{
				// Both the column and the row loops run over the helper's lists; elements whose
				// instrument is already empty are simply set to empty again.
				element.Instrument = "";
			}

			foreach (Row element in addRemoveTableElementsHelper.Rows)
			{
				element.Instrument = "";
			}
		}
		protected virtual void HandleAfterElementsAdd(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
		{
			foreach (Column element in addRemoveTableElementsHelper.Columns)
			{
                // The header row is found by its id "columnHeader". For each added column, its
                // header cell gets a sortable viewer only when both the column and the grid allow
                // sorting, and otherwise its viewer is cleared. The resulting viewer, which may be
                // null, is registered with the painter collection.
                Row row = Table.HeaderRows["columnHeader"];

				if (row != null && row.Cells.ContainsColumn(element))
				{
					ValueCell cell = row.Cells[element];

					if (element.ColumnProperty.AllowSorting && Table.CanSortColumns)
					{
						cell.CellViewer = new SortableHeaderCellViewer(Table.PainterCollection);
					}
					else
					{
						cell.CellViewer = null;
					}
					Table.PainterCollection.AddPainterConsumer(cell.CellViewer);
				}
			}
			

			

			// Only added header rows are handled. The "columnHeader" row gets sortable viewers on
			// the cells of sortable columns, and any other header row gets a standard viewer on
			// the row itself.
			foreach (Row element in addRemoveTableElementsHelper.Rows)
			{
				if (Table.HeaderRows.Contains(element))
				{
                    if (element.Id == "columnHeader")
					{
						foreach (ValueCell myCell in element.Cells.AllCells)
						{
							if (myCell.Column.ColumnProperty.AllowSorting)
							{
								myCell.CellViewer = new SortableHeaderCellViewer(Table.PainterCollection);
								Table.PainterCollection.AddPainterConsumer(myCell.CellViewer);
							}
						}
					}
					else
					{
						element.CellViewer = new StandardHeaderCellViewer(Table.PainterCollection);
						Table.PainterCollection.AddPainterConsumer(element.CellViewer);
					}
				}
			}
		}

		public void CreateColumnsFromHeading(string heading, bool userOverridable, bool clearColumns)
		{
			Table.CreateColumnsFromHeading(heading, userOverridable, clearColumns);
		}

		public void SuspendPaint()
		{
			// Pair with ResumePaint so that grid updates are batched into one repaint.
			Table.SuspendPaint();
		}

		public void ResumePaint()
		{
			Table.ResumePaint();
		}

		/// <summary>
		/// Gibt die von der Table selektierten FieldLists zurück, wobei da einzelne Zellen oder
		/// Headerzellen selektiert sein können und auch Lücken sein können, kann es sein, dass
		/// Nullwerte darin auftauchen. Es muss Index verwendet werden um eine korrekte Indizierung in das Array
		/// zu erreichen, da es ein Array fester Größe ist.
		/// </summary>
		/// <returns></returns>
		public virtual FieldLists GetSelectedFields()
		{
			return Table.GetSelectedFields();
		}

		/// <summary>
		/// Gibt die von der Table selektierten Objekte, wobei da einzelne Zellen oder
		/// Headerzellen selektiert sein können und auch Lücken sein können, kann es sein, dass
		/// Nullwerte darin auftauchen. Es muss Index verwendet werden um eine korrekte Indizierung in das Array
		/// zu erreichen, da es ein Array fester Größe ist.
		/// </summary>
		/// <returns></returns>
		public virtual object[,] GetSelectedObjects()
		{
			return Table.GetSelectedObjects();
		}

		public virtual IReportObject[] GetReportObjects()
		{
			return Table.GetReportObjects();
		}

		public void AutoSizeColumns()
		{
			// The parameterless overload always forces the resize.
			Table.AutoSizeColumns(true);
		}

		public void AutoSizeColumns(bool force)
		{
			Table.AutoSizeColumns(force);
		}

		public void SuspendAddRemove()
		{
			// Does nothing without a consumer. Each call is matched by ResumeAddRemove in
			// AddInstrumentListToTable, RemoveOldInstrument and AddNewInstrument, so field
			// references change in batches.
			if (tableFieldsConsumer != null)
				tableFieldsConsumer.SuspendAddRemove();
		}

		public void ResumeAddRemove()
		{
			if (tableFieldsConsumer != null)
				tableFieldsConsumer.ResumeAddRemove();
		}

		public List<ValueCell> GetCellsForField(Field field)
		{
			// This and the helpers below forward to the consumer without a null check.
			return tableFieldsConsumer.GetCellsForField(field);
		}

		protected void AddFieldRef(Field field, ValueCell cell)
		{
			tableFieldsConsumer.AddFieldRef(field, cell);
		}

		protected void RemoveFieldRef(Field field, ValueCell cell)
		{
			tableFieldsConsumer.RemoveFieldRef(field, cell);
		}

		protected void AddFieldRef(string instrument, string fieldId, ValueCell cell)
		{
			tableFieldsConsumer.AddFieldRef(instrument, fieldId, cell);
		}

		protected void RemoveFieldRef(string instrument, string fieldId, ValueCell cell)
		{
			tableFieldsConsumer.RemoveFieldRef(instrument, fieldId, cell);
		}

		protected Field GetField(string instrument, string fieldId)
		{
			return tableFieldsConsumer.GetField(instrument, fieldId);
		}

		public List<string> GetColumnInstruments()
		{
			// The list has one entry per column, in column order, including columns whose
			// instrument is empty.
			List<string> result = new List<string>();

			foreach (Column element in Columns)
			{
				result.Add(element.Instrument);
			}
			return result;
		}

		public List<string> GetRowInstruments()
		{
			List<string> result = new List<string>();

			foreach (Row element in Rows)
			{
				result.Add(element.Instrument);
			}
			return result;
		}

		protected virtual void AddInstrumentListToTable(ValueCell selectedCell, FieldLists list)
		{
			AddInstrumentListToTable(selectedCell, list, false, true);
		}

		/// <summary>
		/// Rows fill from the selected cell's row. Each instrument is skipped if it is already in a
		/// row, unless duplicates are allowed; otherwise it goes into the row at count if that row
		/// is empty, or else a new row is added at count, and count then advances. For example, if
		/// the selected row index is 2, row 2 is empty, row 3 holds A, and the instruments are X
		/// and Y: X fills row 2, and Y gets a new row at index 3. Columns are filled the same way
		/// only when columnAdd is set.
		/// </summary>
		public virtual void AddInstrumentListToTable(ValueCell selectedCell, FieldLists list, bool columnAdd, bool allowDuplicateInstruments)
		{
			// Returns before SuspendAddRemove, so a null cell leaves the consumer unsuspended.
			if (selectedCell == null)
				return;

			// Alles im Paint verändern aber mit miminalen Aktualisierungen
			SuspendAddRemove();

			int count;

			// A selected cell that is not in the value rows, such as a header cell, skips the row
			// phase.
			if (Table.Rows.Contains(selectedCell.Row))
			{
				count = selectedCell.Row.Index;

				foreach (string instrument in list.Instruments)
				{
					// The duplicate check also sees rows filled earlier in this loop, so with
					// duplicates off an instrument that appears twice in the list is placed only
					// once.
					if (allowDuplicateInstruments || Table.Rows.IndexOfInstrument(instrument) == -1)
					{
						// Checking count < Count first keeps the indexer inside the row range once
						// count has passed the last row.
						if ((count < Table.Rows.Count) && String.IsNullOrEmpty(Table.Rows[count].Instrument))
						{
							Table.Rows[count].Instrument = instrument;
						}
						else
						{
							// When the cap is reached the loop ends, and the instruments that are
							// left are dropped without any notice.
							if (Table.Rows.Count < MaxRowCount)
							{
								AddRow(count, instrument, false);
							}
							else
							{
								break;
							}

						}
						count++;
					}
				}
			}

			if (columnAdd && Table.Columns.Contains(selectedCell.Column))
			{
				count = selectedCell.Column.Index;

				foreach (string instrument in list.Instruments)
				{
					if (allowDuplicateInstruments || Table.Columns.IndexOfInstrument(instrument) == -1)
					{
						if ((count < Table.Columns.Count) && String.IsNullOrEmpty(Table.Columns[count].Instrument))
						{
							Table.Columns[count].Instrument = instrument;
						}
						else
						{
							if (Table.Columns.Count < MaxColumnCount)
							{
								AddColumn(count, instrument);
							}
							else
							{
								break;
							}
						}
						count++;
					}
				}
			}
			// All reference changes are released together, followed by one full repaint.
			ResumeAddRemove();
			Table.PaintWholeControl();
		}

		protected virtual void AddColumn(int index, string instrument)
		{
			Column column = Table.AddColumn(index);
			column.Instrument = instrument;
		}

		protected virtual void AddRow(int index, string instrument, bool paint)
		{
			// Callers pass paint false because the batch repaints once at the end.
			Row row = Table.AddValueRow(index, paint);
			row.Instrument = instrument;
		}

		protected virtual bool GetInstrumentAndFieldId(ValueCell cell, out string instrument, out string fieldId)
		{
			// A null cell gives false and two empty strings.
			if (cell != null)
			{
				return GetInstrumentAndFieldId(cell.Row, cell.Column, out instrument, out fieldId);
			}
			instrument = String.Empty;
			fieldId = String.Empty;

			return false;
		}

		protected virtual bool GetInstrumentAndFieldId(Row row, Column column, out string instrument, out string fieldId)
		{
			instrument = row.Instrument;
			fieldId = column.ColumnProperty.FieldID;

			// True only when both the instrument and the field id are non-empty, which is the
			// condition for holding a field reference on a cell.
			return (!String.IsNullOrEmpty(instrument)) && (!String.IsNullOrEmpty(fieldId));
		}

		/// <summary>
		/// Reads each element's current Instrument, so it removes the references for whatever
		/// instrument the element holds when it is called. Rows use their own cells, and columns
		/// use Table.GetCellsForColumn.
		/// </summary>
		public void RemoveOldInstrument(BaseTableElement element)
		{
			SuspendAddRemove();
			string instrument;
			string fieldId;

			if (element is Row)
			{
				foreach (ValueCell cell in ((Row)element).Cells.AllCells)
				{
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
					{
						tableFieldsConsumer.RemoveFieldRef(instrument, fieldId, cell);
					}
				}
			}

			if (element is Column)
			{
				foreach (ValueCell cell in Table.GetCellsForColumn((Column)element))
				{
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
					{
						tableFieldsConsumer.RemoveFieldRef(instrument, fieldId, cell);
					}
				}
			}
			ResumeAddRemove();
		}

		/// <summary>
		/// Adds the consumer references for the element's current instrument. It also copies the
		/// instrument into header cells whose header column or row has an InstrumentCellEditor, so
		/// those header cells show it. For columns it walks Table.GetAllCellsForColumn.
		/// </summary>
		public void AddNewInstrument(BaseTableElement element)
		{
			SuspendAddRemove();
			string instrument;
			string fieldId;

			if (element is Row)
			{
				foreach (ValueCell cell in ((Row)element).Cells.AllCells)
				{
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
					{
						tableFieldsConsumer.AddFieldRef(instrument, fieldId, cell);
					}
				}

				foreach (Column myCol in Table.HeaderColumns)
				{
					if (myCol.CellEditor != null && myCol.CellEditor is InstrumentCellEditor)
					{
						((Row)element).Cells[myCol].Instrument = ((Row)element).Instrument;
					}
				}
			}

			if (element is Column)
			{
				foreach (ValueCell cell in Table.GetAllCellsForColumn((Column)element))
				{
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
					{
						tableFieldsConsumer.AddFieldRef(instrument, fieldId, cell);
					}
				}

				foreach (Row myRow in Table.HeaderRows)
				{
					if (myRow.CellEditor != null && myRow.CellEditor is InstrumentCellEditor)
					{
						myRow.Cells[(Column)element].Instrument = ((Column)element).Instrument;
					}
				}
			}
			ResumeAddRemove();
		}

		protected virtual void OnElementPropertyChanged(BaseTableElement element, ElementPropertyEvent propertyEvent)
		{
		}

		protected virtual void OnCellValueChanged(ValueCell cell)
		{
		}

		protected void AddTableEvents()
		{
			// Every subscription here must be undone in RemoveTableEvents; size events from value
			// and header collections alike lead to the same scrollbar recalculation.
			Table.HeaderColumns.OnElementPropertyChanged += new BaseTableElementCollection<Column>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.HeaderRows.OnElementPropertyChanged += new BaseTableElementCollection<Row>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.Columns.OnElementPropertyChanged += new BaseTableElementCollection<Column>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.Rows.OnElementPropertyChanged += new BaseTableElementCollection<Row>.ElementPropertyChangedHandler(OnElementPropertyChanged);

			Table.Rows.OnSizeChanged += new BaseTableElementCollection<Row>.SizeChangedHandler(Row_OnSizeChanged);
			Table.HeaderRows.OnSizeChanged += new BaseTableElementCollection<Row>.SizeChangedHandler(Row_OnSizeChanged);
			Table.Columns.OnSizeChanged += new BaseTableElementCollection<Column>.SizeChangedHandler(Columns_OnSizeChanged);
			Table.HeaderColumns.OnSizeChanged += new BaseTableElementCollection<Column>.SizeChangedHandler(Columns_OnSizeChanged);

			Table.HandleAfterElementsAdd += new TableGrid.AddTableElementsHandler(HandleAfterElementsAdd);
			Table.HandleBeforeElementsRemove += new TableGrid.RemoveTableElementsHandler(HandleBeforeElementsRemove);
			Table.OnCellClick += new TableGrid.OnCellClickHandler(OnCellClick);

			tableContainer.DragDrop += new DragEventHandler(Table_DragDrop);
			tableContainer.DragEnter += new DragEventHandler(Table_DragEnter);
			DragDrop += new DragEventHandler(this.FieldsTableControl_DragDrop);
		}

		protected void RemoveTableEvents()
		{
			Table.HeaderColumns.OnElementPropertyChanged -= new BaseTableElementCollection<Column>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.HeaderRows.OnElementPropertyChanged -= new BaseTableElementCollection<Row>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.Columns.OnElementPropertyChanged -= new BaseTableElementCollection<Column>.ElementPropertyChangedHandler(OnElementPropertyChanged);
			Table.Rows.OnElementPropertyChanged -= new BaseTableElementCollection<Row>.ElementPropertyChangedHandler(OnElementPropertyChanged);

			Table.Rows.OnSizeChanged -= new BaseTableElementCollection<Row>.SizeChangedHandler(Row_OnSizeChanged);
			Table.HeaderRows.OnSizeChanged -= new BaseTableElementCollection<Row>.SizeChangedHandler(Row_OnSizeChanged);
			Table.Columns.OnSizeChanged -= new BaseTableElementCollection<Column>.SizeChangedHandler(Columns_OnSizeChanged);
			Table.HeaderColumns.OnSizeChanged -= new BaseTableElementCollection<Column>.SizeChangedHandler(Columns_OnSizeChanged);

			Table.HandleAfterElementsAdd -= new TableGrid.AddTableElementsHandler(HandleAfterElementsAdd);
			Table.HandleBeforeElementsRemove -= new TableGrid.RemoveTableElementsHandler(HandleBeforeElementsRemove);
			Table.OnCellClick -= new TableGrid.OnCellClickHandler(OnCellClick);

			tableContainer.DragDrop -= new DragEventHandler(Table_DragDrop);
			tableContainer.DragEnter -= new DragEventHandler(Table_DragEnter);
			DragDrop -= new DragEventHandler(this.FieldsTableControl_DragDrop);
		}

		void Columns_OnSizeChanged(BaseTableElementCollection<Column> collection)
		{
			// Any row or column size change, in headers too, makes the wrapper recompute its
			// scrollbar ranges.
			if (scrollableTableControl != null)
			{
				scrollableTableControl.InitScrollbars();
			}
		}

		void Row_OnSizeChanged(BaseTableElementCollection<Row> collection)
		{
			if (scrollableTableControl != null)
			{
				scrollableTableControl.InitScrollbars();
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// Keeps the grid host at this control's size. The null check covers design mode and
			// the time after Dispose.
			if (tableContainer != null)
				tableContainer.Size = Size;
		}

		protected virtual void Table_DragEnter(object sender, DragEventArgs e)
		{
			// Rejected when the grid disallows drag-drop or the data holds neither field lists nor
			// rows.
			if (!(e.Data.GetDataPresent(typeof(FieldLists)) || e.Data.GetDataPresent(typeof(List<Row>))) || !Table.CanDragDrop)
			{
				e.Effect = DragDropEffects.None;
			}
			else
			{
				// Field lists are accepted only with at least one instrument. Row lists are
				// accepted only when their first row belongs to this table, so rows dragged from
				// another table give None.
				if (e.Data.GetDataPresent(typeof(FieldLists)) && ((FieldLists)e.Data.GetData(typeof(FieldLists))).Instruments.Length>0)
				{
					e.Effect = DragDropEffects.Copy;
				}
				else if (e.Data.GetDataPresent(typeof(List<Row>)))
				{
					List<Row> myList = (List<Row>)e.Data.GetData(typeof(List<Row>));
					if (myList.Count>0 && Rows.Contains(myList[0]))
					{
						e.Effect = DragDropEffects.Copy;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
		}

		private void FieldsTableControl_DragDrop(object sender, DragEventArgs e)
		{
			AppUtils.Logger.Info("FieldsTableControl_DragDrop");
		}

		protected virtual void Table_DragDrop(object sender, DragEventArgs e)
		{
			bool result = false;

			// Rows are moved only when CanMoveRows is set and the first dragged row belongs to
			// this table; otherwise field lists are tried next.
			if (e.Data.GetDataPresent(typeof(List<Row>)) && Table.CanMoveRows)
			{
				List<Row> elements = (List<Row>)e.Data.GetData(typeof(List<Row>));
				if (elements.Count > 0 && Rows.Contains(elements[0]))
				{
					result = true;
				}
			}

			if ((e.Data.GetDataPresent(typeof(List<Row>)) && Table.CanMoveRows) && result)
			{
				// e.X and e.Y are in screen coordinates, so they are converted to client
				// coordinates before the grid looks up the target cell.
				Point p = PointToClient(new Point(e.X, e.Y));

				List<Row> rows = (List<Row>)e.Data.GetData(typeof(List<Row>));
				Table.InitPosition(p);
				if (Table.CurrentCell != null && rows.Count > 0)
				{
					// The dragged rows move to the index of the row under the drop point; nothing
					// moves when no cell lies under it.
					Table.MoveRows(rows, Table.CurrentCell.Row.Index);

				}
				Table.IsElementMove = false;
			}
			else if (e.Data.GetDataPresent(typeof(FieldLists)) && Table.CanDragDrop)
			{
				FieldLists fieldList = (FieldLists)e.Data.GetData(typeof(FieldLists));
				// A field list without instruments is ignored.
				if (fieldList.Instruments.Length != 0)
				{
					Point point = PointToClient(new Point(e.X, e.Y));
					DragDropFieldList(fieldList, point);
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The consumer goes first so no value updates reach a grid that is being torn down.
			// Grid events are removed while Table can still be reached. The container is taken out
			// of the wrapper before the wrapper is disposed, because disposing a Windows Forms
			// control also disposes its child controls; the container is then disposed on its own.
			DisposeFieldsConsumer();
			if (tableContainer != null)
			{
				RemoveTableEvents();
				if (scrollableTableControl != null)
				{
					scrollableTableControl.Scroll -= new ScrollEventHandler(scrollableTableControl_Scroll);
					scrollableTableControl.OnScollbarValueChanged -= new ScrollableTableControl<T>.ScollbarValueChangedHandler(scrollableTableControl_OnScollbarValueChanged);
					scrollableTableControl.Controls.Remove(tableContainer);
					scrollableTableControl.Dispose();
				}
				tableContainer.Dispose();
				tableContainer = null;

				
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Connect Method, FieldsTableConsumer must have the parameter IsDisconneced
		/// </summary>
		public void Connect()
		{
			// Reconnects only when the consumer is disconnected, so repeated calls do nothing; a
			// consumer has to be attached.
			if (tableFieldsConsumer.IsDisconnected)
			{
				tableFieldsConsumer.ReConnect();
			}
		}

		/// <summary>
		/// Disconnect Method, FieldsTableConsumer must have the parameter IsDisconneced
		/// </summary>
		public void Disconnect()
		{
			// Disconnects only when the consumer is connected, so repeated calls do nothing.
			if (!tableFieldsConsumer.IsDisconnected)
			{
				tableFieldsConsumer.Disconnect();
			}
		}

		public void PostInitialize(ControlProperties controlProperties)
		{
			// Container settings are applied only when the main UI exists and properties were
			// given; the scroll wrapper receives the properties in every case, even null.
			if (MainUi.Instance != null && controlProperties != null)
			{
				MainUi.Instance.SetContainerProperties(this, controlProperties.ContainerProperties);
			}
			scrollableTableControl.SetControlProperties(controlProperties);
		}

		public ControlProperties GetControlProperties(ControlProperties controlProperties)
		{
			if (MainUi.Instance != null)
			{
				// controlProperties must not be null here. The wrapper adds its own settings and
				// its return value is passed back.
				controlProperties.ContainerProperties = MainUi.Instance.GetContainerProperties(this);
			}
			return scrollableTableControl.GetControlProperties(controlProperties);
		}

		public virtual void SetDataObject(DataObject dataObject)
		{
			// Instruments are placed as rows starting at the current cell, never as columns, with
			// duplicates allowed; with no current cell nothing is added.
			if (dataObject != null)
			{
				FieldLists fieldLists = dataObject.GetFieldLists();
				if (fieldLists != null)
					AddInstrumentListToTable(Table.CurrentCell, fieldLists, false, true);
			}
		}

		protected virtual void GetSelectedData(out object[,] objects, out FieldLists fieldLists)
		{
			// Both results are read from the same current selection.
			objects = Table.GetSelectedObjects();
			fieldLists = Table.GetSelectedFields();
		}

		public void InitScrollbars()
		{
			scrollableTableControl.InitScrollbars();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int HorizontalScrollMax
		{
			get
			{
				return scrollableTableControl.HorizontalScrollMax;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int HorizontalScrollbarHeight
		{
			get
			{
				// Reports 0 while the bar is hidden, so callers can subtract it in layout code
				// without a check.
				return scrollableTableControl.IsHorizontalScrollbarVisible ? scrollableTableControl.HScrollBar.Height : 0;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int VerticalScrollbarWidth
		{
			get
			{
				// Visibility is read from the vertical bar's Displayed flag, and the width is 0
				// when it is not shown.
				return scrollableTableControl.VScrollBar.Displayed ? scrollableTableControl.VScrollBar.Width : 0;
			}
		}
	}
}
