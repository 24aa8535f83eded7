/*
 * Shows a cross-rate grid in which each row and column header holds a currency code. Each body
 * cell's instrument is the row code plus the column code plus a fixed suffix, read with a fixed
 * field id. Header cells get a currency viewer and a list editor backed by one shared currency
 * table, which InitInputBox fills. Choosing a code in a header cell sets that row's or column's
 * instrument. All settings come from the parent CrossRateMatrixControl, so most members throw
 * until the control has that parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;


using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Matrix.BaseComponents;
using MarketManager.Ui.Matrix.CellEditors;
using MarketManager.Ui.Matrix.CellViewers;

using MarketManager.Ui.Matrix.CrossRateMatrix.Look;
using MarketManager.Ui.Tools;

using MarketManager.Ui.Matrix;
using MarketManager.Data;
using MarketManager.Ui.Reporting;
using MarketManager.Data.Web;

namespace MarketManager.Ui.Matrix.CrossRateMatrix
{
    /// <summary>
    /// @see SymmetricMatrixFieldsControl
    /// </summary>
    public class CrossRateMatrix : SymmetricMatrixFieldsControl<TableGrid>
    {
        /// <summary>
        /// Applied as MinWidth to every column passed to HandleAfterElementsAdd, header or body.
        /// </summary>
        private const int minControlWidth = 60;
        /// <summary>
        /// Application setting key holding a comma-separated list of currency codes that
        /// InitInputBox places first in the picker.
        /// </summary>
        private const string onTopCurrenciesKey = "CROSSRATE_ON_TOP";

        /// <summary>
        /// Cache for MaxColumnsOrRows, where 0 means not yet read; a stored setting of 0 makes
        /// every access read the setting again.
        /// </summary>
        private int maxColumnCount = 0;
        /// <summary>
        /// One table shared by every header cell editor: column 0 holds the currency code, column 1
        /// its display name.
        /// </summary>
        private DataTable currencyList = new DataTable();

        public CrossRateMatrix()
        {
            this.Table.CanDragDrop = true;
        }

        /// <summary>
        /// Die SerializableProperties sind jetzt public und geben die Properties vom Parent zurück.
        /// Es muss davon ausgegangen werden, dass die Zuweisung der SerializableProperties
        /// nach XmlDeserialization initialisiert wird. Zu diesem Zeitpunkt ist der CrossRateMatrix
        /// Control aber noch nicht erstellt und noch ohne Parent. Aus diesem Grund wird hier der CrossRateMatrixControl 
        /// als Parent aufgerufen und die SerializableProperties von Diesem zurückgegeben.        
        /// Dieses Verhalten ist nicht in Ordnung, aber ohne Eingriff in die generischen Controls schwierig zu ändern.
        /// </summary>
        public new CrossRateMatrixProperties SerializableProperties
        {
            get
            {
                // Every member that reads settings goes through this getter, including
                // SymmetricMatrixProperties, ConfigAppearance and HandleAfterElementsAdd, so each
                // of them throws while the parent is missing or of another type.
                if (this.Parent != null && this.Parent is CrossRateMatrixControl)
                {
                    return (this.Parent as CrossRateMatrixControl).SerializableProperties;
                }
                else
                {
                    throw new Exception("CrossRateMatrix: auf SerializableProperties konnte nicht zugegriffen werden. Grund: zuerst muss der Parent editiert werden.");
                }
            }
        }

        /// <summary>
        /// Hands the base class the same properties object the parent owns, so both edit one
        /// instance.
        /// </summary>
        protected override ISymmetricMatrixProperties SymmetricMatrixProperties
        {
            get
            {
                return SerializableProperties;
            }
        }

        protected override MarketManager.Ui.Look.IConfigAppearance ConfigAppearance
        {
            get { return SerializableProperties.Appearances.Config; }
        }

        /// <summary>
        /// Fixed menu keys returned to the base class, one each for the body, the header, column
        /// headers and row headers.
        /// </summary>
        protected override string PopupMenu
        {
            get { return "PM_CROSSRATE_MATRIX"; }
        }

        protected override string PopupMenuHeader
        {
            get { return "PM_CROSSRATE_MATRIX_HEADER"; }
        }

        protected override string PopupMenuColumnHeader
        {
            get { return "PM_COLUMN_CROSSRATE_MATRIX"; }
        }

        protected override string PopupMenuRowHeader
        {
            get { return "PM_ROW_CROSSRATE_MATRIX"; }
        }

        /// <summary>
        /// Appended in GetInstrumentAndFieldId, for example row "EUR" and column "USD" give
        /// "EURUSD.DEF.S.CR.MMF".
        /// </summary>
        protected override string InstrumentSuffix
        {
            get { return ".DEF.S.CR.MMF"; }
        }

        /// <summary>
        /// Paired with every instrument built in GetInstrumentAndFieldId and cleared there whenever
        /// either currency is missing.
        /// </summary>
        protected override string FieldId
        {
            get { return "80"; }
        }

        protected override string SymmetricSettingKey
        {
            get { return "SHOW_SYMMETRIC_MESSAGE_CROSSRATE_MATRIX"; }
        }

        protected override int MaxColumnsOrRows
        {
            get
            {
                // Read once from the application settings, with 10 as the default when the key is
                // absent.
                if (maxColumnCount == 0)
                {
                    maxColumnCount = AppUtils.ApplicationSettings.GetInt("CROSSRATE_MATRIX_MAX_COLUMN_COUNT", 10);
                }

                return maxColumnCount;
            }
        }

        protected override void HandleAfterElementsAdd(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
        {
            ImageOrTextMode imageOrTextMode;
            // Flags and header text give TextAndImage, flags alone give Image, and hidden flags
            // give Text whatever HeaderTextVisible says.
            if (SerializableProperties.FlagsVisible)
            { 
                imageOrTextMode = SerializableProperties.HeaderTextVisible ? ImageOrTextMode.TextAndImage : ImageOrTextMode.Image;
            }
            else
            {
                imageOrTextMode = ImageOrTextMode.Text;
            }

            foreach (Column col in addRemoveTableElementsHelper.Columns)
            {
                // A column not found in this.Columns gets the currency viewer and list editor; a
                // column that is found gets a plain numeric viewer.
                if (!this.Columns.Contains(col))
                {
                    col.CellViewer = new CurrencyCellViewer(this.PainterCollection, imageOrTextMode);
                    col.CellEditor = new ListCellEditor(currencyList, 0, 0, true, true);
                    col.CellEditor.OnBeforeCellEditorOpen += CellEditor_OnBeforeCellEditorOpen;
                    col.CellEditor.OnCellEditorValueChanged += CellEditor_OnCellEditorValueChanged;
                }
                else
                {
                    col.CellViewer = new CellViewer(this.PainterCollection, col.ColumnProperty.TextOptions);
                    // The number of decimals comes from the settings, for example DecimalPlaces 4
                    // gives the format "N4".
                    col.ColumnProperty.Format = "N" + SerializableProperties.DecimalPlaces;
                }                
                col.MinWidth = minControlWidth;
            }

            foreach (Row row in addRemoveTableElementsHelper.Rows)
            {
                // Only header rows are given viewers and editors; body rows are left as they are.
                if (this.Table.HeaderRows.Contains(row))
                {
                    row.CellViewer = new CurrencyCellViewer(this.PainterCollection, imageOrTextMode);
                    row.CellEditor = new ListCellEditor(currencyList, 0, 0, true, true);
                    row.CellEditor.OnBeforeCellEditorOpen += CellEditor_OnBeforeCellEditorOpen;                    
                    row.CellEditor.OnCellEditorValueChanged += CellEditor_OnCellEditorValueChanged;
                }
            }
        }

        /// <summary>
        /// Styles the picker with the content appearance before it opens, so it matches the grid
        /// body.
        /// </summary>
        private void CellEditor_OnBeforeCellEditorOpen(Control control, MatrixCell cell)
        {
            AppearanceUtil.ApplyAppearance(control as UltraCombo, SerializableProperties.Appearances.Content);
        }
        
        /// <summary>
        /// Detaches the handlers using the same Contains tests as HandleAfterElementsAdd, so each
        /// element loses exactly what was attached to it, and only then hands over to the base.
        /// </summary>
        protected override void HandleBeforeElementsRemove(AddRemoveTableElementsHelper addRemoveTableElementsHelper)
        {
            foreach (Column col in addRemoveTableElementsHelper.Columns)
            {
                if (!this.Columns.Contains(col))
                {
                    col.CellEditor.OnCellEditorValueChanged -= CellEditor_OnCellEditorValueChanged;
                    col.CellEditor.OnBeforeCellEditorOpen -= CellEditor_OnBeforeCellEditorOpen;
                }
            }

            foreach (Row row in addRemoveTableElementsHelper.Rows)
            {
                if (this.Table.HeaderRows.Contains(row))
                {
                    row.CellEditor.OnBeforeCellEditorOpen -= CellEditor_OnBeforeCellEditorOpen;
                    row.CellEditor.OnCellEditorValueChanged -= CellEditor_OnCellEditorValueChanged;
                }
            }

            base.HandleBeforeElementsRemove(addRemoveTableElementsHelper);
        }        

        /// <summary>
        /// Keeps a row or column instrument in step with the code chosen in its header cell; a cell
        /// lying in both a header row and a header column updates both its column and its row.
        /// </summary>
        private void CellEditor_OnCellEditorValueChanged(Control control, MatrixCell cell, bool hasValueChange)
        {
            //Bei der ListCell wird der Text auch für den Instrumentennamen verwendet.
            //veraendert sich der Text (ValueChanged == true) wird auch das Instrument conform zum Text gesetzt.
            if (cell is ValueCell)
            {
                ValueCell valueCell = (ValueCell)cell;
                if (this.Table.HeaderRows.Contains(valueCell.Row))
                {
                    SetInstrument(valueCell.Column, valueCell.Text);
                }
                if (this.Table.HeaderColumns.Contains(valueCell.Column))
                {
                    SetInstrument(valueCell.Row, valueCell.Text);
                }
            }
        }

        /// <summary>
        /// Must run only once, because adding the two columns a second time makes the DataTable
        /// throw a duplicate-name exception. It fills the picker with the configured favourites
        /// first, in setting order (default EUR, USD, GBP, CHF), then every other currency sorted
        /// by name.
        /// </summary>
        public void InitInputBox()
        {
            currencyList.Columns.Add(AppUtils.Translations["ISO"]);
            currencyList.Columns.Add(AppUtils.Translations["Name"]);            
            string currencys = AppUtils.Settings.GetString(onTopCurrenciesKey, "EUR,USD,GBP,CHF");
            string[] currencyNames = currencys.Split(',');
            for (int i = 0; i < currencyNames.Length; i++)
            {
                Currency c = AppUtils.Currencies.GetCurrency(currencyNames[i]);
                // Codes that the currency lookup does not return are skipped.
                if (c != null)
                {
                    this.currencyList.Rows.Add(new object[] { c.Name, c.DisplayName });    
                }                    
            }

            IList<Currency> list = AppUtils.Currencies.GetCurrencies(Currencies.CurrencySort.Name);
            foreach (Currency currency in list)
            {
                bool exist = false;

                // Compares each candidate with every row added so far by code, so a favourite is
                // not listed a second time in the name-sorted part.
                foreach (DataRow row in currencyList.Rows)
                {
                    //nicht doppelt hinzufuegen
                    if (row[0].ToString().Equals(currency.Name))
                    {
                        exist = true;
                        break;
                    }
                }

                if (!exist)
                {
                    this.currencyList.Rows.Add(new object[] { currency.Name, currency.DisplayName });    
                }                    
            }
        }

        /// <summary>
        /// Stores the instrument and mirrors it into the header cell: a row's cell in the first
        /// header column, or a column's cell in the first header row, with both Value and Text set.
        /// </summary>
        protected override void SetInstrument(BaseTableElement element, string instrument)
        {
            element.Instrument = instrument;

            if (element is Row)
            {
                ValueCell cell = (element as Row).Cells[Table.HeaderColumns[0]];
                cell.Value = instrument;
                cell.Text = instrument;
            }

            if (element is Column)
            {
                ValueCell cell = Table.HeaderRows[0].Cells[element as Column];
                cell.Value = instrument;
                cell.Text = instrument;
            }
        }

        /// <summary>
        /// Builds the body cell's instrument, for example row "GBP" and column "CHF" give
        /// "GBPCHF.DEF.S.CR.MMF" with field "80". If either side is empty, both outputs are empty
        /// and the method returns false.
        /// </summary>
        protected override bool GetInstrumentAndFieldId(Row row, Column column, out string instrument, out string fieldId)
        {
            string rowInstrument = row.Instrument;
            string colInstrument = column.Instrument;
            fieldId = FieldId;

            if (!string.IsNullOrEmpty(rowInstrument) && !string.IsNullOrEmpty(colInstrument))
            {
                instrument = rowInstrument + colInstrument + InstrumentSuffix;
            }
            else
            {
                instrument = string.Empty;
                fieldId = string.Empty;
            }

            return !string.IsNullOrEmpty(instrument) && !string.IsNullOrEmpty(fieldId);
        }

        protected override void DragDropFieldList(FieldLists fieldList, Point point)
        {

            // Positions the table at the drop point and acts only when the current cell is a
            // column or row header; drops on body cells do nothing.
            Table.InitPosition(point);
            if (Table.GetCellType(Table.CurrentCell) == CellType.ColumnHeaderCell
             || Table.GetCellType(Table.CurrentCell) == CellType.RowHeaderCell)
            {
                AddInstrumentListToTable(Table.CurrentCell, fieldList, true, false);
            }
        }

        /// <summary>
        /// Refuses data that came from this same table and leaves all other data to the base
        /// handling.
        /// </summary>
        protected override void Table_DragEnter(object sender, DragEventArgs e)
        {
            // do not allow drag from this table into this table
            if(e.Data is DataObject && Table.IsDataObjectFromThis((DataObject)e.Data))
            {
                e.Effect = DragDropEffects.None;
            }
            else
            {
                base.Table_DragEnter(sender, e);
            }
        } 
    }
}
