/*
 * Correlation matrix control: a symmetric grid whose header row and header column hold
 * instruments, and whose inner cells each subscribe to a correlation field. That field is keyed by
 * the row instrument, the column instrument and the current period parameters.
 * GetInstrumentAndFieldId maps each cell to the instrument and field it requests. Header cells
 * request FieldIdHeader, and OnRecapReceived switches them to fieldIdHeader2, then to plain
 * instrument text, when a recap delivers no valid value. Settings live in the parent
 * CorrelationMatrixControl's properties, so anything reading SerializableProperties needs the
 * control to be parented first. Editing a header cell copies its instrument to the matching column
 * or row.
 */
#pragma warning disable

using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;
using MarketManager.Ui.Matrix.CorrelationMatrix.Look;
using MarketManager.Ui.Reporting;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;
using g = Raldator.Common;
using ic = Infragistics.Win.UltraWinGrid;
using mmData = MarketManager.Data.Fields;
using App = MarketManager.Core.AppUtils;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	public class CorrelationMatrix : SymmetricMatrixFieldsControl<TableGrid>, IReportOwner
	{
		#region Member
		/// <summary>
		/// Field id requested by header cells; it can be changed through FieldIdHeader, unlike the
		/// fallback id fieldIdHeader2.
		/// </summary>
		private string fieldIdHeader = "78";
		private const string fieldIdHeader2 = "96";

		private const string DateFormat = "ddMMyyyy";

#pragma warning disable
		private const string translationPrefix = "CorrelationMatrix_";

		private const int countDefaultColumnAndRows = 5;

		/// <summary>
		/// Cache for MaxColumnsOrRows; 0 means the setting has not been read yet.
		/// </summary>
		private int maxColumnCount = 0;
		#endregion

		#region Properties

		/// <summary>
		/// Setting a new id re-subscribes every header cell except the corner cell.
		/// </summary>
		internal string FieldIdHeader
		{
			get { return fieldIdHeader; }
			set
			{
				if (fieldIdHeader == value)
					return;
				// Wenn die FieldRefs schon einmal erstellt wurden.
				string instrument, fieldId;
				List<MatrixCell> cellsForRefs = new List<MatrixCell>();
				// The header cells are captured once, so that the remove pass and the add pass
				// walk the same set.
				cellsForRefs.AddRange(Table.GetAllHeaderCells(false));
				foreach (ValueCell cell in cellsForRefs)
				{
					// Kopfhaltezelle wird nie angefragt und ist auch nur Hacktechnisch mit Kopfhaltezelle hier.
					if (cell == Table.CornerCell)
						continue;
					// This runs while fieldIdHeader still holds the old id, so the old
					// subscriptions are the ones removed; assigning first would try to remove refs
					// for the new id and leave the old ones in place.
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
						RemoveFieldRef(instrument, fieldId, cell);
				}
				// Wenn ein neuer Kopfkurs gesetzt wird erst mal alle FieldRefs entfernen und anschließend neue definieren.
				fieldIdHeader = value;
				foreach (ValueCell cell in cellsForRefs)
				{
					// Kopfhaltezelle wird nie angefragt und ist auch nur Hacktechnisch mit Kopfhaltezelle hier.
					if (cell == Table.CornerCell)
						continue;
					if (GetInstrumentAndFieldId(cell, out instrument, out fieldId))
						AddFieldRef(instrument, fieldId, cell);
				}
			}
		}

		public CorrelationMatrixProperties SerializableProperties
		{
			get
			{
				// Throws until the control sits inside a CorrelationMatrixControl, which also
				// breaks ConfigAppearance, inner-cell keys, data-column formatting and reports
				// when used too early.
				if (this.Parent != null && this.Parent is CorrelationMatrixControl)
				{
					return ((CorrelationMatrixControl)this.Parent).SerializableProperties;
				}
				else
				{
					throw new Exception("CorrelationMatrix: auf SerializableProperties konnte nicht zugegriffen werden. Grund: zuerst muss der Parent editiert werden.");
				}
			}
		}

		protected override ISymmetricMatrixProperties SymmetricMatrixProperties
		{
			get { return SerializableProperties; }
		}

		protected override string FieldId
		{
			// Field requested by inner cells, together with the combined row/column/parameter key
			// built in GetInstrumentAndFieldId.
			get { return "107000"; }
		}

		protected override string InstrumentSuffix
		{
			get { return ""; }
		}

		protected override string PopupMenu
		{
			get { return "PM_CORRELATION_MATRIX"; }
		}

		protected override string PopupMenuColumnHeader
		{
			get { return "PM_COLUMN_CORRELATION_MATRIX"; }
		}

		protected override string PopupMenuHeader
		{
			get { return "PM_CORRELATION_MATRIX_HEADER"; }
		}

		protected override string PopupMenuRowHeader
		{
			get { return "PM_ROW_CORRELATION_MATRIX"; }
		}

		protected override string SymmetricSettingKey
		{
			get { return "SHOW_SYMMETRIC_MESSAGE_CORRELATION_MATRIX"; }
		}

		protected override int MaxColumnsOrRows
		{
			get
			{
				// Read lazily from the application settings, with 10 as the default; a stored 0 is
				// never cached, so it is looked up again on every access.
				if (maxColumnCount == 0)
					maxColumnCount = ((SettingsBase)App.ApplicationSettings).GetInt("CORRELATION_MATRIX_MAX_COLUMN_COUNT", 10);
				return maxColumnCount;
			}
		}
		#endregion

		#region Construktor
		public CorrelationMatrix()
			: base()
		{
			// Drops are allowed here, but Table_DragEnter refuses drags that started in this same
			// table.
			Table.CanDragDrop = true;
			Table.HeaderColumns.AutoSizeMode = Matrix.AutoSizeMode.MaxFittedSize;
			Table.Columns.AutoSizeMode = Matrix.AutoSizeMode.MaxFittedSize;
		}
		#endregion

		#region Methods

		protected override void InitCornerCell()
		{
			base.InitCornerCell();
			Table.CornerCell.Text = Translator.Translation("Correlation", translationPrefix);
			Table.CornerCell.CellViewer.TextOptions = new Raldator.Gdi.TextOptions(Raldator.Gdi.TextAlignment.CenterCenter, true, false);
		}

		/// <summary>
		/// Also mirrors the instrument onto the element's header cell: row i updates header cell
		/// (i, -1) and column j updates (-1, j). A missing header cell is skipped.
		/// </summary>
		protected override void SetInstrument(BaseTableElement element, string instrument)
		{
			element.Instrument = instrument;
			if (element is Row)
			{
				ValueCell rowHead = Table.GetHeaderCell(element.Index, -1);
				if (rowHead != null) rowHead.Instrument = instrument;
			}
			else if (element is Column)
			{
				ValueCell colHead = Table.GetHeaderCell(-1, element.Index);
				if (colHead != null) colHead.Instrument = instrument;
			}
		}

		/// <summary>
		/// Any update to either header field triggers one AutoSizeColumns and returns, so a batch
		/// with many header updates resizes only once; updates to correlation values alone never
		/// resize.
		/// </summary>
		protected override void OnFieldCacheChanged(object sender, mmData.FieldCache.FieldCacheChangedEventArgs e)
		{
			base.OnFieldCacheChanged(sender, e);

			foreach (FieldList stdFields in e.Fields.Values)
			{
				foreach (Field field in stdFields)
				{
					if (field.MetaData.Id == FieldIdHeader || field.MetaData.Id == fieldIdHeader2)
					{
						Table.AutoSizeColumns();
						return;
					}
				}
			}
		}

		protected override void OnRecapReceived(Dictionary<string, FieldList> fields)
		{
			base.OnRecapReceived(fields);

			// The reference swaps below run between SuspendAddRemove and ResumeAddRemove, as
			// SetParameters does.
			SuspendAddRemove();
			foreach (string instrument in fields.Keys)
			{
				foreach (Field field in fields[instrument])
				{
					List<ValueCell> cells = GetCellsForField(field);
					for (int i = 0; i < cells.Count; i++)
					{
						// Fallback chain for header cells only. If FieldIdHeader arrives without a
						// valid value, the cell switches to fieldIdHeader2. If that one is also
						// invalid, the cell drops its subscription, clears its value and shows the
						// instrument name. Fields with valid values keep their subscription.
						if ((Table.HeaderColumns.Contains(cells[i].Column) || Table.HeaderRows.Contains(cells[i].Row)) && (!field.HasValidValue))
						{
							if (field.MetaData.Id == FieldIdHeader)
							{
								RemoveFieldRef(instrument, FieldIdHeader, cells[i]);
								AddFieldRef(instrument, fieldIdHeader2, cells[i]);
							}
							else if (field.MetaData.Id == fieldIdHeader2)
							{
								RemoveFieldRef(instrument, fieldIdHeader2, cells[i]);
								cells[i].Value = null;

								cells[i].Text = instrument;
							}
						}
					}
				}
			}
			ResumeAddRemove();
		}

		/// <summary>
		/// Columns found in Columns are data columns and get correlation viewers; every other added
		/// column is treated as a header column. For rows, only header rows get a new viewer and
		/// editor, and data rows keep theirs.
		/// </summary>
		protected override void HandleAfterElementsAdd(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
		{
			foreach (Column column in addRemoveTableElementsHelper.Columns)
			{
				// DefaultElement haben in der Regel eine nicht NULL-CellViewer welche zuvor disposiert werden sollte
				if (column.CellViewer != null) column.CellViewer.Dispose();
				if (Columns.Contains(column))
				{
					column.CellViewer = new CorrelationValueCellViewer(PainterCollection);
					// Number format follows the decimal-places setting, e.g. DecimalPlaces 3 gives
					// "N3", which shows 0.8421 as 0.842.
					column.ColumnProperty.Format = "N" + SerializableProperties.DecimalPlaces.ToString();
				}
				else
				{
					column.CellViewer = new FieldHeaderCellViewer(PainterCollection);
					column.CellEditor = new InstrumentCellEditor();
					// Header editors report edits to CellEditor_OnCellEditorValueChanged, which
					// keeps the opposite axis in sync.
					column.CellEditor.OnCellEditorValueChanged += CellEditor_OnCellEditorValueChanged;
				}
			}
			foreach (Row row in addRemoveTableElementsHelper.Rows)
			{
				if (!Rows.Contains(row))
				{
					if (row.CellViewer != null) row.CellViewer.Dispose();
					row.CellViewer = new FieldHeaderCellViewer(PainterCollection);
					row.CellEditor = new InstrumentCellEditor();
					row.CellEditor.OnCellEditorValueChanged += CellEditor_OnCellEditorValueChanged;
				}
			}
		}

		/// <summary>
		/// Überprüft ob es sich bei der bearbeiteten Zelle um eine der beiden Zellen handelt die
		/// gesperrt sind, damit man es verbindet.
		/// </summary>
		private void CellEditor_OnCellEditorValueChanged(Control control, MatrixCell cell, bool hasValueChange)
		{
			// A header-row cell over column j pushes its instrument to column j, and a
			// header-column cell beside row i pushes it to row i. Cells that are not ValueCells
			// are ignored.
			if (cell is ValueCell)
			{
				ValueCell c = (ValueCell)cell;

				// Die Kopfhaltezelle kann auf der jeweiligen seite das Instrument wechseln.
				if (Table.HeaderRows.Contains(c.Row))
					c.Column.Instrument = c.Instrument;
				if (Table.HeaderColumns.Contains(c.Column))
					c.Row.Instrument = c.Instrument;
			}
		}
		
		/// <summary>
		/// Inner-cell keys contain Parameters.GetId(), so the new parameters are stored first.
		/// </summary>
		public void SetParameters(PerformanceParameter parameter)
		{
			SuspendAddRemove();
			SerializableProperties.Parameters = parameter;

			// Parameter müssen natürlich auch an die Zeile gebunden sein, jetzt wo sie aus der Property geholt werden.
			foreach (Row row in Rows)
			{
				// Each row instrument is set to empty and then back to the same symbol, so that
				// the row's cells can pick up the new parameter id.
				string symbol = row.Instrument;
				row.Instrument = "";
				row.Instrument = symbol;
			}
			ResumeAddRemove();
		}

		/// <summary>
		/// Builds the period caption used in the report. The start part depends on the kind of
		/// start: a relative code (YTD, MTD, ...), an offset with a unit, or a fixed DateFrom.
		/// </summary>
		public string GetTextForParameter(PerformanceParameter parameter)
		{
			string header = "";
			
				if (parameter.IsRelativeStart)
				{

					switch (parameter.RelativeStart)
					{
						case "YTD":
							header += App.Translations["CorrelationMatrix_vom Jahresbeginn"];
							break;
						case "MTD":
							header += App.Translations["CorrelationMatrix_vom Monatsbeginn"];
							break;
						case "QTD":
							header += App.Translations["CorrelationMatrix_vom Quartalbeginn"];
							break;
						case "WTD":
							header += App.Translations["CorrelationMatrix_vom Wochenbeginn"];
							break;
						case "DTD":
							header += App.Translations["CorrelationMatrix_vom Tagesbeginn"];
							// An unrecognised relative code adds nothing.
							break;
					}
				}
				else if (parameter.IsOffsetedStart)
				{
					switch (parameter.StartOffsetPeriod)
					{
						case TimePeriod.Day:
							header += parameter.StartOffsetValue + " " + App.Translations["CorrelationMatrix_Days"];
							break;
						case TimePeriod.Month:
							header += parameter.StartOffsetValue + " " + App.Translations["CorrelationMatrix_Months"];
							break;
						case TimePeriod.Quarter:
							// Quarters are shown as months, e.g. an offset of 2 quarters reads "6"
							// followed by the translated Months text.
							header += parameter.StartOffsetValue * 3 + " " + App.Translations["CorrelationMatrix_Months"];
							break;
						case TimePeriod.Week:
							header += parameter.StartOffsetValue + " " + App.Translations["CorrelationMatrix_Weeks"];
							break;
						case TimePeriod.Year:
							header += parameter.StartOffsetValue + " " + App.Translations["CorrelationMatrix_Years"];
							break;
					}
				}
				else
				{
					header += App.Translations["CorrelationMatrix_vom"] + " " + parameter.DateFrom.ToShortDateString();
				}

				if (parameter.IsCurrentDay)
				{
					header += " " + App.Translations["CorrelationMatrix_bis heute"];
				}
				else
				{
					// When the period does not end today, the start part built above is discarded
					// and replaced by explicit start and end dates from GetStartDate and
					// GetEndDate.
					header = App.Translations["CorrelationMatrix_vom"] + " " + parameter.GetStartDate().Date.ToShortDateString() + " " + App.Translations["CorrelationMatrix_bis zum"] + " " + parameter.GetEndDate().Date.ToShortDateString();
				}
			return header;
		}

		public void FillSerializableProperties(CorrelationMatrixProperties serializableProperties)
		{
			// Clear empties the old list objects before they are replaced, so any holder of those
			// lists sees them empty.
			serializableProperties.RowHeader.Clear();
			serializableProperties.ColumnHeader.Clear();
			serializableProperties.RowHeader = GetRowInstruments();
			serializableProperties.ColumnHeader = GetColumnInstruments();
		}
		#endregion

		#region Methods (protected, Vererbung)
		/// <summary>
		/// Double clicks are deliberately ignored in this matrix.
		/// </summary>
		protected override void DoubleLeftClick(FieldLists fields) { }

		protected override IConfigAppearance ConfigAppearance
		{
			get { return SerializableProperties.Appearances.Config; }
		}

		/// <summary>
		/// Header-row cells request the column's instrument and header-column cells the row's
		/// instrument, both with FieldIdHeader. A cell that is in both takes the header-row branch.
		/// Inner cells need both instruments set, e.g. row "A", column "B" and parameter id P give
		/// "A B P" with FieldId. Returns false when the instrument or field id is empty.
		/// </summary>
		protected override bool GetInstrumentAndFieldId(Row row, Column column, out string instrument, out string fieldId)
		{
			instrument = String.Empty;
			fieldId = String.Empty;

			// Hier wird bestimmt ob Symmetrie vorliegt und welche FieldId angefragt werden muss.
			string instrumentRow = row.Instrument;
			string instrumentColumn = column.Instrument;
			if (Table.HeaderRows.Contains(row))
			{
				instrument = instrumentColumn;
				fieldId = FieldIdHeader;
			}
			else if (Table.HeaderColumns.Contains(column))
			{
				instrument = instrumentRow;
				fieldId = FieldIdHeader;
			}
			else if (!String.IsNullOrEmpty(instrumentColumn) &&
			         !String.IsNullOrEmpty(instrumentRow))
			{
				instrument = instrumentRow + " " + instrumentColumn + " " + SerializableProperties.Parameters.GetId();
				fieldId = FieldId;
			}

			return !String.IsNullOrEmpty(instrument) && !String.IsNullOrEmpty(fieldId);
		}

		protected override void Table_DragEnter(object sender, DragEventArgs e)
		{
			// Drags that started in this table get no effect; all others go to the base handling.
			if (e.Data is DataObject && Table.IsDataObjectFromThis((DataObject)e.Data))
				e.Effect = DragDropEffects.None;
			else
				base.Table_DragEnter(sender, e);
		}
		#endregion

		#region IReportOwner Members

		/// <summary>
		/// Returns three report objects: the translated control-type title, the period caption, and
		/// only the first object of the base report.
		/// </summary>
		public override IReportObject[] GetReportObjects()
		{
			List<IReportObject> reportTables = new List<IReportObject>();
			reportTables.Add(ReportTable.CreateHeader(Translator.Translation(ControlType.Matrix.ToString(), "ControlType."), 600,
					ReportControlInsertType.ToBottomFitToPage, false));
			
			//Ab hier können wir die Parameter normal übergeben.
			reportTables.Add(ReportTable.CreateHeader(GetTextForParameter(SerializableProperties.Parameters), 600, ReportControlInsertType.ToBottomFitToPage, false));
			reportTables.Add(base.GetReportObjects()[0]);

			return reportTables.ToArray();
		}

		/// <summary>
		/// The report is not fitted to page width and prints on landscape A4.
		/// </summary>
		public bool FitX
		{
			get { return false; }
		}

		public bool Landscape
		{
			get { return true; }
		}

		public PaperKind ReportPaperKind
		{
			get { return System.Drawing.Printing.PaperKind.A4; }
		}

		#endregion
	}
}
