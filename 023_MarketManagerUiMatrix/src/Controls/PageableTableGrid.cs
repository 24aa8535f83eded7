/*
 * Shows a list of typed objects as a paged table and exports the whole list as a printable report
 * grid. AddDataRows flattens each object's public fields into an object array, using one field
 * order that fieldInfoIndex records and every later lookup relies on. ShowPage copies one page
 * slice of those arrays into the grid's rows, and SortData reorders the arrays in place. Report
 * export walks the full list, not just the visible page, and picks colours per row. AddDataRows
 * must run before ShowPage, SortData or export, since they all read fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Matrix.Comparer;
using MarketManager.Ui.Reporting;

namespace MarketManager.Ui.Matrix.Controls
{
    public class PageableTableGrid : PageableTableControlBase<TableGrid>
    {
        private FieldInfo[] fields = null;

        /// <summary>
        /// Holds every loaded row, not just the visible page; each array is laid out in the order
        /// of fields.
        /// </summary>
        private List<object[]> dataRowList = new List<object[]>();

        private Dictionary<FieldInfo, int> fieldInfoIndex = new Dictionary<FieldInfo, int>();

        public PageableTableGrid()
            : base()
        {
        }

		/// <summary>
		/// Replaces any previous data: the field map and row list are rebuilt from scratch, and the
		/// new rows are re-sorted if the grid already has a sorted column.
		/// </summary>
		public void AddDataRows<T>(List<T> dataList)
        {
			Type type = typeof(T);

            fields = type.GetFields();

            fieldInfoIndex.Clear();
            int counter = 0;

            dataRowList.Clear();

            foreach (FieldInfo fieldInfo in fields)
            {
                fieldInfoIndex.Add(fieldInfo, counter++);
            }

			foreach (T data in dataList)
            {
                object[] rowData = new object[fields.Length];

                int i = 0;
                foreach (FieldInfo fieldInfo in fields)
                {
                    rowData[i] = fieldInfo.GetValue(data);
                    i++;
                }
                dataRowList.Add(rowData);
            }

            TotalRowCount = dataRowList.Count;

            if (Grid.SortedColumn != null)
            {
                SortData(Grid.SortedColumn, Grid.SortedColumn.ColumnProperty.SortDirection);
            }
        }

        /// <summary>
        /// Matches a field to a grid column by FieldID and returns null when none matches, so the
        /// column list built in ShowPage can hold nulls.
        /// </summary>
        private Column GetColumn(FieldInfo fieldInfo)
        {
            foreach (Column column in Grid.Columns)
            {
                if (fieldInfo.Name == column.ColumnProperty.FieldID)
                {
                    return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Throws when the column's FieldID names no loaded field.
        /// </summary>
        private int GetFieldInfoIndex(Column column)
        {
            foreach (FieldInfo fieldInfo in fields)
            {
                if (fieldInfo.Name == column.ColumnProperty.FieldID)
                {
                    return fieldInfoIndex[fieldInfo];
                }
            }
            throw new ArgumentNullException("Der Spaltenname entspricht nicht den vorhandenen FieldInfos");
        }

        /// <summary>
        /// Page numbers start at 1: with RowsPerPage 20, page 3 gives rowBase 40 and shows rows 40
        /// to 59, or fewer if the list ends first.
        /// </summary>
        public void ShowPage(int pageNumber)
        {
            // Painting and row add/remove stay suspended until the page is filled, and each
            // suspend is paired with a resume below.
            Grid.SuspendPaint();
            Grid.Rows.SuspendAddRemove();

            Grid.DeleteAllValueRows();
            int rowBase = (pageNumber - 1) * RowsPerPage;
            int rows = (rowBase + RowsPerPage);
            
            // One entry per field, in the same order as each row array, so InitCells can pair each
            // value with its column.
            List<Column> columns = new List<Column>();
            foreach (FieldInfo fieldInfo in fields)
            {
                columns.Add(GetColumn(fieldInfo));
            }

            for (int i = rowBase; i < rows; i++)
            {
                if (i >= 0 && i < dataRowList.Count)
                {
                    Row r = Grid.AddValueRow(false);
                    Grid.InitCells(r, dataRowList[i], columns);
                }
                else
                {
                    break;
                }
            }

            Grid.Rows.ResumeAddRemove();

            Grid.Rows.SetAlternateRows(0);
            
            Grid.ResumePaint();

            this.CurrentPage = pageNumber;
        }

        /// <summary>
        /// Removes only the value rows and keeps the table, unlike Clear, which deletes the table;
        /// neither resets fields.
        /// </summary>
        public void ClearData()
        {
            this.dataRowList.Clear();
            Grid.DeleteAllValueRows();
            TotalRowCount = 0;
        }

        public void Clear()
        {
            this.dataRowList.Clear();
            Grid.DeleteTable();
            TotalRowCount = 0;
        }

		/// <summary>
		/// Sorts in place by repeated passes that compare each row's key with the row before it and
		/// swap the pair when the comparer returns -1, until a pass makes no swap. On the first
		/// step of a pass, row 0 is compared with itself.
		/// </summary>
		public void SortData(Column column, SortDirection sortDirection)
		{
			try
			{
				if (this.dataRowList.Count > 0)
				{
					bool swapped = false;
					do
					{
						swapped = false;
						int index = GetFieldInfoIndex(column);
						object[] rowValue1 = this.dataRowList[0];

						CellComparer comparer = new CellComparer(sortDirection);
						for (int i = 0; i < this.dataRowList.Count; i++)
						{
							int compare = comparer.Compare(this.dataRowList[i][index], rowValue1[index]);
							switch (compare)
							{
								case -1: //insert before
									this.dataRowList[i - 1] = this.dataRowList[i];
									this.dataRowList[i] = rowValue1;
									swapped = true;
									break;
								case 0: // do nothing
									break;
								case 1: // do nothing
									break;
							}
							// Carries the row now at position i forward as the predecessor for the
							// next comparison.
							rowValue1 = this.dataRowList[i];
						}
					} while (swapped);
				}
			}
			catch (Exception e)
			{
				// Errors are logged and swallowed, which can leave the list partly sorted.
				AppUtils.Logger.Info(e.ToString());
			}
		}

		#region Print & PDF
		/// <summary>
		/// Builds one report table: the header row first, then a row for every loaded data row, all
		/// using the height of the grid's first row.
		/// </summary>
		public IReportObject[] GetReportAllObjects()
		{
			List<IReportObject> reportObjects = new List<IReportObject>();

			ReportGrid gridPart = new ReportGrid();
			List<object> reportColumns = Grid.GetReportColumns();

			Grid.InitReportColumns(reportColumns, gridPart);
			ReportGridRow headerRow = Grid.GetReportGridRow(Grid.ColumnManagerRow, reportColumns);
			gridPart.HeaderRow = headerRow;
			gridPart.Rows.Add(headerRow);

			int counter = 0;
			foreach (object[] rowValue in dataRowList)
			{
				gridPart.Rows.Add(GetReportGridRow(rowValue, reportColumns, Grid.Rows[0].Height, counter));
				counter++;
			}

			reportObjects.Add(new ReportTable(gridPart, ReportControlInsertType.GROUPFOOTER, false, 0, 0));

			return reportObjects.ToArray();
		}

		public ReportGridRow GetReportGridRow(object[] dataRow, List<object> reportColumns, int rowHeight, int rowIndex)
		{
			ReportGridRow result = new ReportGridRow();
			result.RowHeight = rowHeight;

			// Report entries that are Column objects get a formatted value cell, and any other
			// entry gets a dummy cell, so each row has one cell per report column.
			for (int i = 0; i < reportColumns.Count; i++)
			{
				CellAppearance cellAppearance = new CellAppearance();
				if (reportColumns[i] is Column)
				{
					//spaltenwert
					Column column = (Column)reportColumns[i];

					int index = GetFieldInfoIndex(column);
					MatrixCell cell = new MatrixCell(dataRow[index]);
					cell.Text = null;

					ReportGridCell reportCell = new ReportGridCell();
					CellViewer cv = column.CellViewer;
					// Odd row indexes (1, 3, 5) get alternate colours, and report cells are never
					// drawn as selected or highlighted.
					column.CellViewer.ApplyCellWithColumnProperties(reportCell, cell, Grid.PainterCollection.GetPainter(this.Grid), new MarketManager.Ui.Look.PainterOptions(MarketManager.Ui.Look.PainterFont.Default, GetPainterColors(cell, rowIndex % 2 == 1, false, false)), column.ColumnProperty.Format, column.Width, rowHeight);
					column.CellViewer.ApplyBorder(reportCell, cell, Grid.BorderType);

					result.Cells.Add(reportCell);
				}
				else
				{
					result.Cells.Add(Grid.GetDummyReportCell());
				}
			}
			return result;
		}

		/// <summary>
		/// Checks run in order: header cell first, then selection, highlight, and alternate (only
		/// if the appearance supports alternate colours), with default last.
		/// </summary>
		public MarketManager.Ui.Look.PainterColors GetPainterColors(MatrixCell cell, bool isAlternate, bool isSelected, bool IsHightlighted)
		{
			if (cell is HeaderManagerCell) return MarketManager.Ui.Look.PainterColors.TableHeader;
			if (isSelected) return MarketManager.Ui.Look.PainterColors.Selection;
			if (IsHightlighted) return MarketManager.Ui.Look.PainterColors.Highlight;
			if (isAlternate && ContentAppearance is MarketManager.Ui.Look.IAlternateColorsAppearance)
				return MarketManager.Ui.Look.PainterColors.Alternate;
			return MarketManager.Ui.Look.PainterColors.Default;
		}

		#endregion

	}
}
