using MarketManager.Ui.Look;
namespace MarketManager.Ui.Quotelist
{
	using MarketManager.Core.AppInfos;
	using static MarketManager.Core.AppUtils;
	using MarketManager.Data;
	using static MarketManager.Data.Fields.FieldCache;
	using MarketManager.Data.Fields;
	using MarketManager.Ui.AppInfos;
	using MarketManager.Ui.HeadingsManager;
	using MarketManager.Ui.Matrix;
	using MarketManager.Ui.Navigator;
	using MarketManager.Ui.Quotelist.CellEditors;
	using MarketManager.Ui.Quotelist.Cells;
	using MarketManager.Ui.Quotelist.CellViewer;
	using MarketManager.Ui.Quotelist.Columns;
	using MarketManager.Ui.Quotelist.Data;
	using MarketManager.Ui.Quotelist.Rows;
	using MarketManager.Ui.Reporting;
	using MarketManager.Ui.Style;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Linq;
	using System.Windows.Forms;
	using Xceed.Grid;

	/// <summary>
	/// Ein allgemeines Panel, worauf die Steuerelement angeordnet sind.
	/// </summary>
	public partial class QuotePanel : FieldsControl, IConnectableControl, ISupportInitialize, IControlType, IReportControl, 
		IReportOwner, Ui.Controls.IFixHeaderTable, ISupportQuotePanelScrollOnRowSelection, IIgnoreApplyAppearance,
		ITooltipTableContainer
	{
		#region Private Methods

		/// <summary>
		/// Entferne die ausgewählte Spales.
		/// </summary>
		/// <param name="column">zu entfernende Spalte</param>
		private void DeleteColumn(QuoteListColumn column)
		{
			GridBeginInit();
			if (toolTip != null && toolTip.Cell != null && toolTip.Cell is QuotelistValueCell && (toolTip.Cell as QuotelistValueCell).ParentColumn == column)
			{
				toolTip.ResetCell();
			}

			DeleteColumnEvents(column);

			DeleteColumnFields(column);

			int colId = column.Index;
			Column headerColumn = headerGrid.Columns[colId];
			headerGrid.Columns.Remove(headerColumn);

			Column gridColumn = gridControl.Columns[colId];
			gridControl.Columns.Remove(gridColumn);
			SetControlHeightAndPosition();
			SetControlsWidth();
			OnWorkspaceItemHasChanged();
			InitHeaderPanel(true);
			GridEndInit();
		}

		/// <summary>
		/// Unsubscribe all events of a column.
		/// </summary>
		/// <param name="col">events of column to delete</param>
		private void DeleteColumnEvents(QuoteListColumn col)
		{
			QuoteListColumn column = (QuoteListColumn)gridControl.Columns[col.Index];

			(columnManagerRow.Cells[column.Index] as QuotelistColumnManagerCell).OnCellDoubleClick
				-= new QuotelistColumnManagerCell.CellDoubleClickHandler(columnManagerCell_OnCellDoubleClick);

			(columnManagerRowHeader.Cells[column.Index] as QuotelistColumnManagerCell).OnCellDoubleClick
				-= new QuotelistColumnManagerCell.CellDoubleClickHandler(columnManagerCell_OnCellDoubleClick);

			Column headerColumn = headerGrid.Columns[column.Index];
			this.RemoveHeaderColumnEvents(headerColumn);

			if (column.Equals(selectedColumn))
			{
				selectedColumn = null;
			}

			if (sortColumn != null && sortColumn.Equals(column))
			{
				sortColumn = null;
			}

			if (column is QuotelistInstrumentColumn)
			{
				(column as QuotelistInstrumentColumn).LeaveEdit -= new InstrumentCellEditor.LeaveEditHandler(keyColumn_LeaveEdit);
			}

			LeaveEditForAllCells();

			// Release the CellEditor, free the variant watching active
			if (column.CellEditorManager != null)
			{
				column.CellEditorManager.Dispose();
			}

			gridControl.Columns[column.Index].VisibleIndexChanged -= new EventHandler(column_VisibleIndexChanged);
			gridControl.Columns[column.Index].VisibleChanged -= new EventHandler(column_VisibleChanged);
			gridControl.Columns[column.Index].WidthChanged -= new EventHandler(column_WidthChanged);
			gridControl.Columns[column.Index].TitleChanged -= new EventHandler(column_TitleChanged);
			(gridControl.Columns[column.Index] as QuoteListColumn).OnFieldIdChanged -= new QuoteListColumn.FieldIdChangedHandler(QuotePanel_OnFieldIdChanged);
		}

		/// <summary>
		/// Remove the fields from the panel.
		/// </summary>
		/// <param name="column">column with the fields</param>
		private void DeleteColumnFields(QuoteListColumn column)
		{
			this.Fields.SuspendAddRemove();

			foreach (Row row in gridControl.HeaderRows)
			{
				// Es handelt sich um die Zeilen mit den Werten
				var valueRow = row as QuotelistValueRow;
				if (valueRow != null)
				{
					var cell = valueRow.Cells[column.Index];
					if (cell != null)
					{
						// von der cell das Field auslesen
						var field = BaseCellViewer.GetCellField(cell);

						List<Cell> list;
						// Prüfen, ob es eine Relation gibt
						if (field != null && fieldCellRelation.TryGetValue(field, out list))
						{
							list.Remove(cell);
							if (list.Count == 0)
							{
								fieldCellRelation.Remove(field);
								this.Fields.Remove(field);
							}
						}

						// Map aus dem Redraw entfernen
						paintUpdateListCell.Remove((cell as QuotelistValueCell).Key);
					}
				}
			}

			foreach (Row row in headerGrid.HeaderRows)
			{
				// Es handelt sich um die Zeilen mit den Werten
				var valueRow = row as QuotelistValueRow;
				if (valueRow != null)
				{
					var cell = valueRow.Cells[column.Index];
					if (cell != null)
					{
						// von der cell das Field auslesen
						var field = BaseCellViewer.GetCellField(cell);

						List<Cell> list;
						// Prüfen, ob es eine Relation gibt
						if (field != null && fieldCellRelation.TryGetValue(field, out list))
						{
							list.Remove(cell);
							if (list.Count == 0)
							{
								fieldCellRelation.Remove(field);
								this.Fields.Remove(field);
							}
						}

						// Map aus dem Redraw entfernen
						paintUpdateListCell.Remove((cell as QuotelistValueCell).Key);
					}
				}
			}

			this.Fields.ResumeAddRemove();
		}

		/// <summary>
		/// Erstellt die Spalten.
		/// </summary>
		/// <param name="columnList">List of Columns</param>
		public void CreateColumnsFromList(List<QuotelistColumnProperty> columnList)
		{
			columnList.Sort((QuotelistColumnProperty left, QuotelistColumnProperty right) => left.VisibleIndex.CompareTo(right.VisibleIndex));
			CreateColumns(columnList, true);
			AdjustSort();
		}

		private void OnWorkspaceItemHasChanged()
		{
			if (!isInitializing && MainUi.Instance != null)
				MainUi.Instance.OnWorkspaceItemChanged(this, WorkspaceItemHasChangedEventArgs.Default);
		}

		/// <summary>
		/// Setzt den Check-Zustand eines StateButtons im Popup-Menü.
		/// </summary>
		/// <param name="popupTool">das Popup-Menü</param>
		/// <param name="stateButtonKey">Schlüssel des StateButtons</param>
		/// <param name="isChecked">der neue Check-Zustand</param>
		private void FlippStateButton(Infragistics.Win.UltraWinToolbars.PopupMenuTool popupTool, string stateButtonKey, bool isChecked)
		{
			if (popupTool != null)
			{
				if (popupTool.Tools.Exists(stateButtonKey))
				{
					Infragistics.Win.UltraWinToolbars.StateButtonTool stateButton = popupTool.Tools[stateButtonKey] as Infragistics.Win.UltraWinToolbars.StateButtonTool;
					if (stateButton != null)
					{
						stateButton.Checked = isChecked;
					}
				}
			}
		}

		private void gridControl_UserRowSelectionChanged(object sender, Rectangle rowRect)
		{
			if (UserRowSelectionChanged != null)
			{
				this.UserRowSelectionChanged(
					this, rowRect, Rectangle.Empty, isHeaderPresent ? headerControl.Height + topSplitter.Height : 0, 0);
			}

			if (gridControl != null && gridControl.CanSelectedRowsEventSend)
			{
				MarketManager.Ui.DataObject dataObject = new MarketManager.Ui.DataObject();
				dataObject.SetData(typeof(List<Row>), this.gridControl.SelectedRows);
				base.FillDataObject(dataObject);

				MarketManager.Core.AppInfos.AppInfos.Add(new MarketManager.Ui.AppInfos.SelectionAppInfo(this.ControlType, dataObject.GetFieldLists()));
			}
		}

		/// <summary>
		/// Sorts the Grid correktly
		/// </summary>
		protected internal void SortGrid()
		{
			if (sortColumn != null)
			{
				this.SortGrid(sortColumn);
			}
		}

		/// <summary>
		/// Sorts the Grid
		/// </summary>
		/// <param name="sortColumn">the column to sort</param>
		protected virtual void SortGrid(QuoteListColumn sortColumn)
		{
			List<Row> currentGridControlSelectedRows = gridControl.SelectedRows;
			List<Row> currentHeaderGridSelectedRows = headerGrid.SelectedRows;

			if (BeforeGridSorted != null)
			{
				CancelEventArgs ce = new CancelEventArgs();
				this.BeforeGridSorted(this, ce);
				if (ce.Cancel)
					return;
			}

			if (sortColumn == null || !sortColumn.CanBeSorted)
			{
				// ignore sorting operations for a column which is a subcolumn of another column and is not yet visible
				return;
			}

			// Hack fuers event suspending
			gridControl.UserRowSelectionChanged -= new Grid.QuoteGrid.RowSelectionChangedHandler(gridControl_UserRowSelectionChanged);

			// Wenn direction == none und Ausgangsnorm war anders -> initialrowliste auf rows zuruecksetzen
			if (sortColumn.SortDirection == Xceed.Grid.SortDirection.None && oldSortDirection != Xceed.Grid.SortDirection.None)
			{
				if (initialRowListBeforeSort.Count != gridControl.HeaderRows.Count)
				{
					initialRowListBeforeSort.Clear();
					foreach (Row row in gridControl.HeaderRows)
					{
						try
						{
							initialRowListBeforeSort.Add(row);
						}
						catch (Exception e)
						{
							Logger.Info(e);
						}
					}
				}

				try
				{
					gridControl.HeaderRows.Clear();
					foreach (Row row in initialRowListBeforeSort)
					{
						gridControl.HeaderRows.Add(row);
					}
					RebuildRowAlternate();
				}
				catch (Exception e)
				{
					Logger.Info(e);
				}
				oldSortDirection = sortColumn.SortDirection;
				SetSelectedRows(currentGridControlSelectedRows, currentHeaderGridSelectedRows);

				// Wiederherstellung des event handlings
				gridControl.UserRowSelectionChanged += new Grid.QuoteGrid.RowSelectionChangedHandler(gridControl_UserRowSelectionChanged);
			}
			else
			{
				oldSortDirection = sortColumn.SortDirection;
				try
				{
					int valueRowsCount = 0;
					gridControl.BeginInit();

					foreach (Row row in gridControl.HeaderRows)
					{
						if (row is QuotelistValueRow)
						{
							valueRowsCount++;
						}
					}

					object[] values = new object[valueRowsCount];
					QuotelistValueRow[] rowsSorted = new QuotelistValueRow[valueRowsCount];
					List<Row> optionalRows = new System.Collections.Generic.List<Row>();
					int i = 0;
					bool isFieldValue = false;
					foreach (Row row in gridControl.HeaderRows)
					{
						if (row is QuotelistValueRow)
						{
							QuotelistValueRow valueRow = row as QuotelistValueRow;
							if (valueRow.Cells[sortColumn.FieldName].Value == null)
								values[i] = null;

							if (valueRow.Cells[sortColumn.FieldName].Value != null && valueRow.Cells[sortColumn.FieldName].Value is MarketManager.Data.Fields.Field)
							{
								Field field = valueRow.Cells[sortColumn.FieldName].Value as Field;
								values[i] = field;
								isFieldValue = true;
							}


							if (valueRow.Cells[sortColumn.FieldName].Value != null && !(valueRow.Cells[sortColumn.FieldName].Value is MarketManager.Data.Fields.Field))
								values[i] = valueRow.Cells[sortColumn.FieldName].Value;


							rowsSorted[i] = valueRow;

							i++;
						}
						else
						{
							optionalRows.Add(row);
						}
					}

					List<QuotelistValueRow> rowsSortedList = new List<QuotelistValueRow>(rowsSorted);

					if (values.Length > 0)
					{
						if (!isFieldValue)
						{
							// Retrieve the array indices with the sorted keys
							Array.Sort(values, rowsSorted, System.Collections.Comparer.DefaultInvariant);
							rowsSortedList = new List<QuotelistValueRow>(rowsSorted);
						}
						else
						{
							Field[] forceSort = new Field[values.Length];
							values.CopyTo(forceSort, 0);
							rowsSortedList.Sort(QuoteListValueRowComparisonFunction);
						}
					}

					// Now returns the array items in a sequential order
					// -> sorting rows
					// -> remove Rows that are not of type QuotelistValueRow
					gridControl.HeaderRows.Clear();

					// On Sort.Ascedning sorting: Reset the rows in the grid control
					if (sortColumn.SortDirection == Xceed.Grid.SortDirection.Ascending)
					{
						for (int j = 0; j < rowsSortedList.Count; j++)
						{
							gridControl.HeaderRows.Add(rowsSortedList[j]);
						}
					}

					// On Sort.Descending sorting: Reset the rows in the grid control in the descending order
					if (sortColumn.SortDirection == Xceed.Grid.SortDirection.Descending)
					{
						for (int j = rowsSortedList.Count - 1; j >= 0; j--)
						{
							gridControl.HeaderRows.Add(rowsSortedList[j]);
						}
					}

					// Other rows to be added
					foreach (Row row in optionalRows)
					{
						gridControl.HeaderRows.Add(row);
					}
				}
				catch (Exception e)
				{
					Logger.Info(e);
				}
				finally
				{
					try
					{
						gridControl.EndInit();
					}
					catch (Exception)
					{
					}
				}

				RebuildRowAlternate();
				SetSelectedRows(currentGridControlSelectedRows, currentHeaderGridSelectedRows);

				// Hack zur Wiederherstellung des event handlings
				gridControl.UserRowSelectionChanged -= new Grid.QuoteGrid.RowSelectionChangedHandler(gridControl_UserRowSelectionChanged);
				gridControl.UserRowSelectionChanged += new Grid.QuoteGrid.RowSelectionChangedHandler(gridControl_UserRowSelectionChanged);
			}
		}

		/// <summary>
		/// Setzt die übergebene Zeilen auf selektiert.
		/// </summary>
		/// <param name="selectedRows">Main Zeilen die ausgewählt werden</param>
		/// <param name="fixSelectedRows">Fixed header zeilen die ausgewählt werden</param>
		protected void SetSelectedRows(List<Row> selectedRows, List<Row> fixSelectedRows)
		{
			foreach (Row row in gridControl.HeaderRows)
			{
				row.IsSelected = selectedRows.Contains(row);
			}
			foreach (Row row in headerGrid.HeaderRows)
			{
				row.IsSelected = fixSelectedRows.Contains(row);
			}
		}

		private int QuoteListValueRowComparisonFunction(QuotelistValueRow lhs, QuotelistValueRow rhs)
		{
			object lhsValue = lhs.Cells[sortColumn.FieldName].Value;
			object rhsValue = rhs.Cells[sortColumn.FieldName].Value;

			int result;
			if (lhsValue == null && rhsValue == null)
				result = 0;
			else if (lhsValue == null && rhsValue != null)
			{
				if (rhsValue is Field)
					result = (rhsValue as Field).HasValidValue ? -1 : 0;
				result = -1;
			}
			else if (lhsValue != null && rhsValue == null)
			{
				if (lhsValue is Field)
					result = (lhsValue as Field).HasValidValue ? +1 : 0;
				result = +1;
			}
			else if (lhsValue is Field && rhsValue is Field)
			{
				result = (lhsValue as Field).CompareTo(rhsValue as Field);
				if (result == 0) // is multiinstrumentfield?
					result = ((Field)lhsValue).Instrument.CompareTo(((Field)rhsValue).Instrument);
			}
			else if (lhsValue is IComparable && rhsValue is IComparable)
			{
				result = (lhsValue as IComparable).CompareTo(rhsValue);
			}
			else
			{
				result = 0;
			}

			return result;
		}

		/// <summary>
		/// Prüft ob übergebene Row die gleiche Instrumente wie in valueRowElement haben
		/// </summary>
		/// <param name="valueRowElement">Das Row-Element von serialisierte Daten</param>
		/// <param name="row">Die aktuelle Row</param>
		/// <returns>Ob die gleiche Instrumente wie in valueRowElement haben oder nicht</returns>
		private bool AssertSameInstruments(MarketManager.Ui.Quotelist.Serialize.ValueRowElement valueRowElement, QuotelistValueRow row)
		{
			bool sameInstruments = true;
			sameInstruments = string.IsNullOrEmpty(valueRowElement.Instrument) == string.IsNullOrEmpty(row.Instrument);
			if (sameInstruments && !string.IsNullOrEmpty(valueRowElement.Instrument))
			{
				sameInstruments &= valueRowElement.Instrument.Equals(row.Instrument);
			}
			return sameInstruments;
		}

		/// <summary>
		/// Tritt auf, wenn sich das ausgewählte Navigations-Control ändert.
		/// </summary>
		public event CancelEventHandler SelectedNavigationControlChanged;

		/// <summary>
		/// Löst das Ereignis SelectedNavigationControlChanged aus.
		/// </summary>
		protected virtual void OnSelectedNavigationControlChanged()
		{
			CancelEventArgs e = new CancelEventArgs(false);
			if (this.SelectedNavigationControlChanged != null)
			{
				this.SelectedNavigationControlChanged(this, e);
			}
		}

		/// <summary>
		/// Setzt den empfangenen kommentar von RowElement-Object.
		/// </summary>
		/// <param name="rowElement">Serialisiert Comment</param>
		public void AssignCommentToRowElement(MarketManager.Ui.Quotelist.Serialize.RowElement rowElement)
		{
			try
			{
				if (rowElement.ValueRowElement != null)
				{
					if (rowElement.RowIndex < gridControl.HeaderRows.Count)
					{
						ValueRow valueRow = gridControl.HeaderRows[rowElement.RowIndex] as ValueRow;

						if (rowElement.ValueRowElement.CommentList != null && rowElement.ValueRowElement.CommentList.Count > 0 && valueRow != null)
						{
							foreach (var comment in rowElement.ValueRowElement.CommentList)
							{
								valueRow.Cells[comment.FieldName].Value = comment.Text;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Info("Fehler in AssignCommentToRowElement: " + ex.ToString());
			}
		}

		/// <summary>
		/// Ersetze Cell-Field  einer Spalte mit einem anderen Feld.
		/// </summary>
		/// <param name="targetColumn">die Spalte deren Feld ersetzt werden soll</param>
		/// <param name="targetFieldID">die FeldId, ersetzt das aktuelle Field von der Spalte</param>
		public virtual void ReplaceColumnField(QuoteListColumn targetColumn, string targetFieldID)
		{
			try
			{
				if (targetColumn == null
					|| string.IsNullOrEmpty(targetColumn.FieldID)
					&& targetColumn.FieldID == targetFieldID) return;

				// Alte Fields von der Spalte werden entfernt.
				this.DeleteColumnFields(targetColumn);

				// von DataCore holt die meta infos von der Feldid
				FieldMetaData field = DataCore.GetFieldMetaData(targetFieldID);

				MarketManager.Ui.Look.PainterBase painter = (targetColumn.CellViewerManager as BaseCellViewer).ValuePainter;

				// Kommentar- und Instrumentspalten werden entfernt und an gleicher Position neu angelegt
				if (targetColumn is QuotelistCommentColumn || targetColumn is QuotelistInstrumentColumn)
				{
					int visibleIndex = targetColumn.VisibleIndex;
					DeleteColumn(targetColumn);
					targetColumn = AddColumn(targetFieldID, visibleIndex);
				}

				string fieldCacheName = field.Name;

				// Prüfung ob bereits eine Spalte mit identischem Namen existiert.
				// Wenn ja, wird der Name nach Muster: -0, -1 ... abgeändert.
				foreach (QuoteListColumn col in gridControl.Columns)
				{
					if (col.FieldName.Equals(field.Name))
					{
						int idx = 0;
						if (columnsWithSameNameCount.TryGetValue(field.Name, out idx))
						{
							columnsWithSameNameCount.Remove(field.Name);
							idx++;
							columnsWithSameNameCount.Add(field.Name, idx);
						}
						else
						{
							columnsWithSameNameCount.Add(field.Name, 1);
						}

						fieldCacheName = field.Name + "-" + idx;
						columnsWithSameNameCount[fieldCacheName] = idx;
					}
				}

				targetColumn.FieldID = targetFieldID;

				QuoteListColumn headerControlTargetColumn = headerGrid.Columns[targetColumn.Index] as QuoteListColumn;
				headerControlTargetColumn.FieldID = targetFieldID;

				// Titel und Column-Type auf MessageColumn setzen
				targetColumn.Title = field.Name;
				targetColumn.ColumnType = QuotelistColumnType.MessageColumn;
				headerControlTargetColumn.ColumnType = targetColumn.ColumnType;

				targetColumn.IsLocked = QuotelistColumnLocked.Unlocked;
				headerControlTargetColumn.IsLocked = QuotelistColumnLocked.Unlocked;

				// Horizontal-Align der Column abändern.
				switch (field.DataType)
				{
					case FieldDataType.Double:
						targetColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
						break;
					case FieldDataType.Boolean:
						targetColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Right;
						break;
					default:
						targetColumn.HorizontalAlignment = Xceed.Grid.HorizontalAlignment.Left;
						break;
				}

				headerControlTargetColumn.HorizontalAlignment = targetColumn.HorizontalAlignment;

				// Viewer von der Spalte festlegen
				SetCellViewManagerIntern(targetColumn, painter);
				SetCellViewManagerIntern(headerControlTargetColumn, (headerControlTargetColumn.CellViewerManager as BaseCellViewer).ValuePainter);

				// ggf. die col.Format überschreiben abhängig vom FieldTyp (fürs exporting)
				SetColumn164Format(targetFieldID, targetColumn);
				SetColumn164Format(targetFieldID, headerControlTargetColumn);

				// Column-Edit setzen
				if (field.EditableByUser)
				{
					targetColumn.ReadOnly = false;
					headerControlTargetColumn.ReadOnly = false;
				}
				else
				{
					targetColumn.ReadOnly = true;
					headerControlTargetColumn.ReadOnly = true;
				}

				// on width changed für alle column.
				foreach (QuoteListColumn col in gridControl.Columns)
				{
					col.WidthChanged -= new EventHandler(column_WidthChanged);
					col.WidthChanged += new EventHandler(column_WidthChanged);
				}

				SetCellViewManager((Xceed.Grid.Column)targetColumn, this.gridControl.HeaderRows);
				SetCellViewManager((Xceed.Grid.Column)headerControlTargetColumn, this.headerGrid.HeaderRows);

				// Cell-Fields setzen
				this.AssignCellFields(targetColumn);

				// Spaltengröße neu anpassen
				AutoSizeColumn(targetColumn, true);

				// Speicherung alles in einmal
				OnWorkspaceItemHasChanged();

				// Breite der Controls neu setzen
				SetControlsWidth();
			}
			catch (Exception ex)
			{
				Logger.Info(ex);
			}
		}

		/// <summary>
		/// Um Column-Field einer Spalt abandern. 
		/// </summary>
		private void ShowColumnReplaceDialog()
		{
			using (ColumnDialog dialog = new ColumnDialog())
			{
				dialog.LoadFields(null, null);

				if (MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl(dialog, Translator.Translation("REPLACE_COLUMN_TITLE")) == DialogResult.OK)
				{
					foreach (FieldMetaData field in dialog.SelectedItems)
					{
						// Nur die erste ausgewählte Spalte ersetzt die ausgewählte Spalte.
						this.ReplaceColumnField(this.selectedColumn, field.Id);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Bild für die Zellen-Reportgenerierung wird hier der QuotelistValueRow abgearbeitet,
		/// Es werden alle Zellen nach Zellen abgefrägt ob ein CellViewer vorhanden ist.
		/// Anschließend wird der piktographische Inhalt ermittelt.
		/// </summary>
		/// <param name="row">die QuotelistValueRow</param>
		/// <returns>ReportGridRow-Object</returns>
		private ReportGridRow ProcessQuotelistValueRow(QuotelistValueRow row)
		{
			ReportGridRow resultRow = new ReportGridRow();
			ReportGridCell resultCell = null;

			foreach (var col in sortedGridControlColumns)
			{
				QuotelistValueCell cell = (QuotelistValueCell)row.Cells[col.Index];
				if (!cell.ParentColumn.Visible)
				{
					continue;
				}

				BaseCellViewer viewer = cell.CellViewerManager as BaseCellViewer;
				QuoteListColumn column = cell.ParentColumn as QuoteListColumn;

				resultCell = new ReportGridCell();
				resultRow.Cells.Add(resultCell);

				if (viewer is BarCellViewer || viewer is StarCellViewer || viewer is MultipleRecommendationCellViewer
					|| viewer is ImageCellViewerBase || (viewer is MarketManager.Ui.Matrix.CellViewers.ISelfPaintedForReport))
				{
					GridCellPaintManager.PaintGridCellDel paintGridCellDel = new GridCellPaintManager.PaintGridCellDel(viewer.PaintCellInternal);
					GridCellPaintManager gcpm = new GridCellPaintManager(cell, paintGridCellDel);
					resultCell.GridCellPaintManager = gcpm;
				}
				else
				{
					viewer.ApplyCell(resultCell, cell, new Rectangle(0, 0, cell.ParentColumn.Width, cell.ParentRow.Height));
				}

				// Die Zeichnung der Rasterlinie mit Farbe vom Content
				if (this.GridVisible)
				{
					resultCell.Appearance.BorderColor = (this.contentAppearance as MarketManager.Ui.Look.ITableGridColorAppearance).TableGridColor;
				}
			}
			return resultRow;
		}

		/// <summary>
		/// Diese Function Prüft eine ganze Zeile Objekt, die von tYPEN QuotelistcolumnManager Row sind.
		/// Bild für die Zellen-Reportgenerierung
		/// Es werden alle Zellen nach Zellen abgefrägt ob ein CellViewer vorhanden ist.
		/// Anschließend wird der piktographische Inhalt ermittelt.
		/// </summary>
		/// <param name="columnManagerRow">die <see cref="MarketManager.Ui.Quotelist.Rows.QuotelistColumnManagerRow "/> </param>
		/// <returns>Ein <see cref="MarketManager.Ui.Reporting.ReportGridRow"/></returns>
		private ReportGridRow ProcessQuotelistHeaderRow(QuotelistColumnManagerRow columnManagerRow)
		{
			ReportGridRow resultRow = new ReportGridRow();
			ReportGridCell resultCell = null;

			foreach (var col in sortedGridControlColumns)
			{
				if (!col.Visible)
				{
					continue;
				}

				QuotelistColumnManagerCell cell = columnManagerRow.Cells[col.FieldName] as QuotelistColumnManagerCell;
				BaseCellViewer viewer = cell.CellViewerManager as BaseCellViewer;

				resultCell = new ReportGridCell();
				resultRow.Cells.Add(resultCell);

				if (viewer is BarCellViewer || viewer is StarCellViewer || viewer is MultipleRecommendationCellViewer
					|| viewer is ImageCellViewerBase || (viewer is MarketManager.Ui.Matrix.CellViewers.ISelfPaintedForReport))
				{
					GridCellPaintManager.PaintGridCellDel paintGridCellDel = new GridCellPaintManager.PaintGridCellDel(viewer.PaintCellInternal);
					GridCellPaintManager gcpm = new GridCellPaintManager(cell, paintGridCellDel);
					resultCell.GridCellPaintManager = gcpm;
				}
				else
				{
					viewer.ApplyCell(resultCell, cell, new Rectangle(0, 0, cell.ParentColumn.Width, cell.ParentRow.Height));
				}

				// Die Zeichnung der Rasterlinie mit Farbe vom Content
				if (this.GridVisible)
				{
					resultCell.Appearance.BorderColor = (this.contentAppearance as MarketManager.Ui.Look.ITableGridColorAppearance).TableGridColor;
				}
			}
			return resultRow;
		}

		#endregion Private Methods

		#region Public Methods

		/// <summary>
		/// Gibt eine Liste der Object die gerendert oder exportiert werden.
		/// Die Zeichnung der Header-Gridcell wird hier noch zugewiesen mit dem PaintCell-Methode 
		/// aus dem Viewer
		/// Fuer die row werden nur diejenigen Zellen betrachtet, die im Gesamtgrid sichtbar sind.
		/// Anhand des PaintCell-Methode vom Viewer wird der Inhalt zugewiesen.
		/// </summary>
		/// <returns>IReportObject[] </returns>
		public virtual IReportObject[] GetReportObjects()
		{
			return this.GetReportObjects(false);
		}

		#endregion Public Methods

	}
}
