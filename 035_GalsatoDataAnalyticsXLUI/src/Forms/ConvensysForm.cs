using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Convensys;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Properties;
using Galsato.DataAnalyticsXL.UI.Translations;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Forms
{
    /// <summary>
    /// Class <c>ConvensysForm</c>
    /// The <c>ConvensysForm</c> shows a form, where the field for the user selection as well as the period settings can be set.
    /// </summary>
    public partial class ConvensysForm : UserControl, IDaxlTreeControl
    {
        /// <summary>
        /// Input last passed to InitializeWithConvensysInput; stays null until a non-null input is
        /// given, which turns off the first-two-rows check in CanCreateInput.
        /// </summary>
        private ConvensysInputData ciD;

        /// <summary>
        /// Both events start with an empty handler, so raising them never needs a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event EventHandler DaxlInputChanged = (e, l) => { };
        public event EventHandler InputSizeChanged = (e, l) => { };

        private ComponentResourceManager resources = new ComponentResourceManager(typeof(ConvensysForm));
        private ComponentResourceManager translations = new ComponentResourceManager(typeof(Galsato.DataAnalyticsXL.UI.Translations.Translations));

        /// <summary>
        /// Initializes a new instance of the <see cref="ConvensysForm"/> class.
        /// </summary>
        public ConvensysForm()
        {
            // Initialize designer generated components
            InitializeComponent();

            // Set the form text
            Text = translations.GetString("CONVENSYS_FIELDSELECTION_FORM_TITLE");

            // Set event handlers for field selection and period panel
            dateRequestParameterPanel.AfterValueChanged += OnInputChanged;
            fieldSelection1.FieldListChangedEventHandler += OnFieldListChanged;
            fieldSelection1.FieldSelectionEventHandler += OnFieldSelectionChanged;
        }

        /// <summary>
        /// Raised when the user picks a cell in the field list, so the host can re-run validation.
        /// </summary>
        private void OnFieldSelectionChanged(object sender, DataGridViewCellEventArgs e)
        {
            DaxlInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initializes the view with the data of an existing <paramref name="convensysInputData"/> object or with default values if none is given.
        /// </summary>
        /// <param name="showHistoric">true if historic view type should be shown in <c>FieldSelection</c></param>
        /// <param name="selectField">true if a field inside the selection should be selected</param>
        /// <param name="ciD"><c>ConvensysInputData</c> an existing input object</param>
        public void InitializeWithConvensysInput(bool showHistoric, bool selectField, ConvensysInputData ciD)
        {
            // Logging
            if (ciD != null && ciD.DiffYears > -1)
            {
                // Only an input with DiffYears of zero or more is logged as data; a negative
                // DiffYears is treated like no input.
                Logger.Instance.Debug("Initialisiere Convensys-Eingabemaske mit folgenden Daten:");
                Logger.Instance.Debug(ciD.ToString());
            }
            else Logger.Instance.Debug("Initialisiere Convensys-Eingabemaske ohne Daten.");

            // The period panel is shown only for the historic view, and ValidateInput checks it
            // only while it is visible.
            dateRequestParameterPanel.Visible = showHistoric;

            fieldSelection1.Activate(showHistoric);
            if (selectField && ciD != null && !string.IsNullOrEmpty(ciD.FieldId))
            {
                fieldSelection1.SelectField(ciD.FieldId);
            }
            else
            {
                // With no stored field id, or when selectField is false, the first entry is chosen
                // so that GetSelectedRow is not null.
                fieldSelection1.SelectFirstEntryInActiveList();
            }

            if (ciD != null)
            {
                this.ciD = ciD;
                dateRequestParameterPanel.CB_NAME.Checked = ciD.IsInsertName;
                dateRequestParameterPanel.CB_ISIN.Checked = ciD.IsInsertIsin;
                dateRequestParameterPanel.CB_LASTPRICE.Checked = ciD.IsInsertLastPrice;
                dateRequestParameterPanel.CB_CLEARROW.Checked = ciD.IsClearRow;
                dateRequestParameterPanel.CB_SHORT_FORMULA.Checked = ciD.IsShortFormula;

                // The year lists are indexed from 2000, so index = year - 2000; for example 2018
                // gives index 18. A year of 0 means unset and falls back to the current year. A
                // year before 2000 would give a negative index.
                dateRequestParameterPanel.DTP_FROM.SelectedIndex = (ciD.YearFrom != 0 ? ciD.YearFrom : DateTime.Now.Year) - 2000;
                dateRequestParameterPanel.DTP_TO.SelectedIndex = (ciD.YearTo != 0 ? ciD.YearTo : DateTime.Now.Year) - 2000;

                // Set sort order checkbox state based on the stored sort value ('R' for reverse, otherwise normal)
                if (ciD.Sort != null)
                {
                    // Only "R" checks the box, so any other stored value, "C" included, leaves it
                    // unchecked.
                    dateRequestParameterPanel.CB_SHORT_REV_CHRONOLOGICAL.Checked = ciD.Sort.Equals("R");
                }

                // Set the period combo based on the stored period value
                if (fieldSelection1.IsHistoricalView)
                {
                    // Period is read without a null check here, while Sort is checked first. Any
                    // value other than "Q" or "YRN" maps to "Y".
                    if (ciD.Period.Equals("Q"))
                    {
                        dateRequestParameterPanel.comboPeriod.Value = "Q";
                    }
                    else if (ciD.Period.Equals("YRN"))
                    {
                        dateRequestParameterPanel.comboPeriod.Value = "YRN";
                    }
                    else
                    {
                        dateRequestParameterPanel.comboPeriod.Value = "Y";
                    }
                }
            }

            // Raised even when ciD is null, so the host re-validates after every initialisation.
            DaxlInputChanged(this, EventArgs.Empty);
        }

        private void OnFieldListChanged(BasicDataGridListCtrl ctrl)
        {
            DaxlInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checks if the input form can be applied to the Excel sheet.
        /// </summary>
        /// <returns>List of error messages which should be shown in case of missing conditions</returns>
        public List<string> CanCreateInput()
        {
            List<string> result = new List<string>();
            bool doubleExistingSymbolFunctions;
            // A second =galsatoSymbol anywhere on the sheet blocks the whole input. The first one
            // found also decides where rows are written in CreateInputView.
            Range convSymbolFunction = ConvensysExcelHelper.FindFirstConvensysFuncionOnSheet("=galsatoSymbol", out doubleExistingSymbolFunctions);

            // 1st condition: not more than 1 =galsatoSymbol function is allowed
            if (doubleExistingSymbolFunctions)
            {
                Logger.Instance.Error("Fehler beim Befüllen des Excelsheets für den Abruf historischer Daten: Funktion '=galsatoSymbol' doppelt auf Sheet vorhanden.");
                result.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoSymbol().");
                return result;
            }

            if (!fieldSelection1.IsHistoricalView)
            {
                // 2nd condition: for 'no historical view', if there is no =galsatoSymbol function we'll show the error message
                if (convSymbolFunction == null)
                {
                    Logger.Instance.Error("Fehler beim Befüllen des Excelsheets für den Abruf historischer Daten: Funktion '=galsatoSymbol' fehlt.");
                    result.Add(Resource.MISSING_SYMBOL_COL);
                }
                // 3rd condition: for 'no historical view', if there is a =galsatoSymbol function it must not be placed in the first two rows.
                else if (!fieldSelection1.IsHistoricalView && convSymbolFunction != null && ciD != null && ciD.Historical && convSymbolFunction.Row < 3)
                {
                    Logger.Instance.Error("Fehler beim Befüllen des Excelsheets für den Abruf historischer Daten: Symbolspalte darf nicht in den ersten beiden Zeilen stehen.");
                    result.Add(Resource.CONVENSYS_FUNCTION_SYMBOL_ERROR);
                }
            }
            return result;
        }

        /// <summary>
        /// Creates the input and modifies the Excel sheet.
        /// This method is called by <c>ApplyChanges()</c>.
        /// </summary>
        public virtual void CreateInputView()
        {
            // avoid applying changes when worksheet is protected
            if (ConvensysExcelHelper.IsWorksheetProtected())
                return;

            // another quickfix to avoid silly fails (no field selected)
            if (fieldSelection1.GetSelectedRow() == null) return;

            Logger.Instance.Info("Befülle Excelsheet mit Convensys-Eingabedaten.");
            // Any error from CanCreateInput stops here without showing a message; the same
            // conditions are reported to the user through ValidateInput and the grid.
            if (CanCreateInput().Count > 0) return;

            if (!fieldSelection1.IsHistoricalView)
            {
                // Convensys: readout of field values
                ConvensysExcelHelper.AddFieldFunctions(fieldSelection1.GetSelectedFieldIds());
                return;
            }
            // Convensys: readout of field values over time
            var dataRow = fieldSelection1.GetSelectedRow();

            // is there already a galsatoSymbol found?
            bool dblFunctionsFound;
            Range convSymbol = ConvensysExcelHelper.FindFirstConvensysFuncionOnSheet("=galsatoSymbol", out dblFunctionsFound);
            List<string> WertPapiereIDs = ConvensysExcelHelper.CollectSymbolsOnSheet(convSymbol);

            // Yearly periods ("Y", "YRN") take one column per year, while any other period takes
            // three columns per year (Q1 to Q3).
            bool isYearOrYRN = dateRequestParameterPanel.comboPeriod.SelectedItem.DataValue.ToString().Equals("Y") || dateRequestParameterPanel.comboPeriod.SelectedItem.DataValue.ToString().Equals("YRN");
            int yearFrom = int.Parse(dateRequestParameterPanel.DTP_FROM.SelectedItem.DisplayText);
            int yearTo = int.Parse(dateRequestParameterPanel.DTP_TO.SelectedItem.DisplayText);
            bool insertName = dateRequestParameterPanel.CB_NAME.Checked;
            bool insertISIN = dateRequestParameterPanel.CB_ISIN.Checked;
            bool InsertPxLast = dateRequestParameterPanel.CB_LASTPRICE.Checked;
            bool clearRow = dateRequestParameterPanel.CB_CLEARROW.Checked;
            bool isShortFormula = dateRequestParameterPanel.CB_SHORT_FORMULA.Checked;
            // Both ends are included: 2018 to 2020 gives 3 years. If To is before From the result
            // is zero or negative, and the array sizes below depend on it.
            int diffYears = yearTo - yearFrom + 1;
            string sortCheckbox = dateRequestParameterPanel.CB_SHORT_REV_CHRONOLOGICAL.Checked ? "R" : "C";
            string period = dateRequestParameterPanel.comboPeriod.SelectedItem.DataValue.ToString();
            // compatibility fix
            bool isRevChrono = "C".Equals(sortCheckbox);

            // Starts at A1 for the full view; the short view moves it to the existing or active
            // cell.
            var ActiveCellAddress = ExcelAddin.Instance.ExcelApp.Range["A1"];
            string fieldId = dataRow.RowData[0].GetStringValue();
            string cellAddress = "A5";

            // save the cell properties for manually updating the input later
            ConvensysExcelHelper.AddCustomProperty("CONV_INSERTISIN", insertISIN ? "1" : "0");
            ConvensysExcelHelper.AddCustomProperty("CONV_INSERTNAME", insertName ? "1" : "0");
            ConvensysExcelHelper.AddCustomProperty("CONV_INSERTLASTPRICE", InsertPxLast ? "1" : "0");
            ConvensysExcelHelper.AddCustomProperty("CONV_CLEARROW", clearRow ? "1" : "0");
            ConvensysExcelHelper.AddCustomProperty("CONV_SHORTFORMULA", isShortFormula ? "1" : "0");

            #region short view
            // Convensys short view: insert only one single function in first row
            if (isShortFormula)
            {
                // If there is an existing Convensys input, search for an 'galsatoConvHistory' function
                Range convHistory = ConvensysExcelHelper.FindFirstConvensysFuncionOnSheet("galsatoConvHistory(", out dblFunctionsFound);
                // Do not go further if there are double occurences of 'galsatoConvHistory'.
                if (dblFunctionsFound)
                {
                    Logger.Instance.Error("Fehler beim Befüllen des Excelsheets für den Abruf historischer Daten: Funktion 'galsatoConvHistory' doppelt auf Sheet vorhanden.");
                    MessageBox.Show(Resource.ONLY_ONE_FUNCTION + " galsatoConvHistory().", Resource.WINDOWHEADER_ADVICE);
                    return;
                }
                // An existing galsatoConvHistory cell is reused, so applying again overwrites the
                // one formula instead of adding a second.
                ActiveCellAddress = convHistory != null ? convHistory : ExcelAddin.Instance.ExcelApp.ActiveCell;
                object[,] idArray = new object[1, 1];
                // Every argument is passed as a quoted string, years included, in a fixed order:
                // from, to, field, period, sort, name, ISIN, last price, clear row, short formula.
                idArray[0, 0] = "=galsatoConvHistory(\"" + yearFrom + "\",\"" + yearTo + "\",\"" + fieldId + "\",\"" + period + "\",\"" + sortCheckbox + "\",\""
                                + (insertName ? "1" : "0") + "\",\"" + (insertISIN ? "1" : "0") + "\",\"" + (InsertPxLast ? "1" : "0") + "\",\"" + (clearRow ? "1" : "0") + "\",\"" + (isShortFormula ? "1" : "0") + "\")";
                Logger.Instance.Debug("Setze Formel '" + idArray[0, 0] + "' in Zelle '" + ActiveCellAddress.Address[Type.Missing, Type.Missing, XlReferenceStyle.xlA1] + "'.");
                ActiveCellAddress.Value2 = idArray;
                // In the short view the header row starts at A3, below the single formula.
                cellAddress = "A3";
            }
            #endregion

            #region full view
            // Convensys full view: insert field functions with additional columns for start date as well as end date
            else
            {
                // Create / append Data to new empty sheet
                ActiveCellAddress = ActiveCellAddress.Worksheet.Range[ActiveCellAddress.Offset[0, 0], ActiveCellAddress.Offset[2, 10]];
                // The array is 5 x 11, but only the first 3 rows fit the A1:K3 target range; cells
                // that are never set are written as empty and clear the matching cells.
                object[,] objDataCallCriteriaArray2D = new object[5, 11];
                objDataCallCriteriaArray2D[0, 0] = translations.GetString("TEXT_FIELD_ID"); // A1
                objDataCallCriteriaArray2D[1, 0] = translations.GetString("TEXT_FIELD");    // A2
                objDataCallCriteriaArray2D[0, 9] = translations.GetString("TEXT_PERIOD");
                objDataCallCriteriaArray2D[0, 10] = "=galsatoConvPeriod(\"" + period + "\")";
                objDataCallCriteriaArray2D[0, 6] = translations.GetString("TEXT_START_DATE");
                objDataCallCriteriaArray2D[0, 7] = "=galsatoConvSD(" + yearFrom + ")";
                objDataCallCriteriaArray2D[1, 9] = translations.GetString("TEXT_SORT");
                objDataCallCriteriaArray2D[1, 10] = "=galsatoConvSort(\"" + sortCheckbox + "\")";
                objDataCallCriteriaArray2D[1, 6] = translations.GetString("TEXT_END_DATE");
                objDataCallCriteriaArray2D[1, 7] = "=galsatoConvED(" + yearTo + ")";
                // add formula for FieldId in B1
                objDataCallCriteriaArray2D[0, 1] = "=galsatoConvField(" + fieldId + ")";
                // set formula for name of field in B2
                objDataCallCriteriaArray2D[1, 1] = "=galsatoConvFieldname(B1)";
                ActiveCellAddress.Value2 = objDataCallCriteriaArray2D;
            }
            #endregion

            // First, add all additional fieldFunctions here and than add fieldFunctions.
            // Add block if field functions already exist: remove or mark existing field functions and add them in next line
            List<string> fieldFunctions = ConvensysExcelHelper.GatherFieldFunctions(convSymbol);
            #region array length
            // Set the length of the output array:
            //  with symbol (if exists) => + 2 (1 empty + 1 column) : [Share Name] + [ISIN (if exists)] + [|WertpapierID] + [Pxlast (if exists)] + [Years] + 1 (empty column)
            //  without symbol (counter == 0) => [Share Name] + [ISIN (if exists)] + [|WertpapierID] + [Pxlast (if exists)] + [Years}
            int arrayLength = 2 + (insertName ? 1 : 0) + (insertISIN ? 1 : 0) + (InsertPxLast ? 1 : 0) + (isYearOrYRN ? diffYears : diffYears * 3) + (fieldFunctions.Count() > 0 ? fieldFunctions.Count() + 1 : 0);
            #endregion
            object[,] objDataArray = new object[1, arrayLength];
            #region calculate insert row and address
            // Without a symbol cell, data rows start at row 6, below the A5 header row of the full
            // view.
            int newInsertRow = 6;
            if (convSymbol != null)
            {
                #region fill data in existing sheet
                // count optional input columns
                int inputColumns = 0;
                // name column
                if (insertName)
                {
                    inputColumns++;
                }
                // ISIN column
                if (insertISIN)
                {
                    inputColumns++;
                }
                // get column number for insert
                inputColumns = convSymbol.Column - inputColumns;
                // calculate parameters for new insert
                cellAddress = ExcelHelper.GetColumnLetter(inputColumns) + convSymbol.Row;
                newInsertRow = convSymbol.Row + 1;
                if (clearRow)
                {
                    // Clears the header row and one row for each collected symbol below it, across
                    // entire rows.
                    ExcelAddin.Instance.ExcelApp.Range["A" + convSymbol.Row, "A" + (convSymbol.Row + WertPapiereIDs.Count())].EntireRow.Clear();
                }
                #endregion
            }
            #endregion
            #region fill data into empty sheet
            Range insertRange = ExcelAddin.Instance.ExcelApp.Range[cellAddress];
            // a few things to clear first
            if (clearRow)
            {
                // clear column
                ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(insertRange.Column) + insertRange.Row].EntireRow.Clear();
            }
            int count = 0;
            // add the share name
            if (insertName)
            {
                objDataArray[0, count++] = translations.GetString("TEXT_SHARE");
            }
            // add the ISIN if needed
            if (insertISIN)
            {
                objDataArray[0, count++] = translations.GetString("TEXT_ISIN");
            }
            // add the WPKN column
            objDataArray[0, count++] = "=galsatoSymbol()";
            // add the Px_last column if needed
            if (InsertPxLast)
            {
                objDataArray[0, count++] = translations.GetString("TEXT_PX_LAST");
            }
            // add the rest of the result column
            objDataArray[0, count++] = translations.GetString("TEXT_YEARS");
            #endregion
            #region add data columns into array
            // count again to determine where to write to
            int dataColNewColCount = count;
            // add years without Quaters to array
            if (isYearOrYRN)
            {
                // Column headers are bare year numbers; "C" order writes yearFrom upward, and "R"
                // writes yearTo downward.
                for (int i = 0; i < diffYears; i++)
                {
                    // show latest year at first column
                    objDataArray[0, dataColNewColCount + i] = isRevChrono ? yearFrom++ : yearTo--;
                    count++;
                }
            }
            // add with Quaters to array
            else
            {
                int year = isRevChrono ? yearFrom : yearTo;
                // Only Q1 to Q3 are written per year, which matches the diffYears * 3 in
                // arrayLength.
                for (int i = 0; i < diffYears * 3; i += 3)
                {
                    objDataArray[0, dataColNewColCount + i] = year + "/Q1";
                    objDataArray[0, dataColNewColCount + 1 + i] = year + "/Q2";
                    objDataArray[0, dataColNewColCount + 2 + i] = isRevChrono ? year++ + "/Q3" : year-- + "/Q3";
                    count += 3;
                }
            }
            // add the field functions
            if (fieldFunctions.Count() > 0)
            {
                // Skipping one slot leaves an empty column between the year headers and the
                // existing field functions.
                count++;
                foreach (string item in fieldFunctions)
                {
                    objDataArray[0, count++] = item;
                }
            }
            // The target width is exactly arrayLength, so it has to match the array size or Excel
            // will not fill it correctly.
            insertRange = ActiveCellAddress.Worksheet.Range[insertRange.Offset[0, 0], insertRange.Offset[0, arrayLength - 1]];
            insertRange.Value2 = objDataArray;
            // The sheet just written is read back; a null result skips filling the data rows.
            var input = ConvensysExcelHelper.CreateConvensysInputData(true);
            #endregion
            // do not add Data if input == null
            if (input != null)
            {
                Logger.Instance.Info("Excelsheet erfolgreich mit Convensys-Eingabedaten befüllt.");
                ConvensysExcelHelper.UpdateSheet(newInsertRow, WertPapiereIDs, input);
            }
        }

        void ConvensysForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            fieldSelection1.ResetMask();
        }

        /// <summary>
        /// Unload most changes before closing the panel.
        /// Clear up also left references to event objects.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // workaround: Occurs if user closes panel using navigator's close button (x)
                dateRequestParameterPanel.AfterValueChanged -= OnInputChanged;

                // FieldSelectionEventHandler is not detached here, unlike the two other
                // subscriptions.
                fieldSelection1.FieldListChangedEventHandler -= OnFieldListChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// IDaxlTreeControl:
        /// Put all information into the Excel sheet.
        /// </summary>
        public void ApplyChanges()
        {
            CreateInputView();
        }

        /// <summary>
        /// IDaxlTreeControl:
        /// Check if the user input is valid.
        /// Called by the custom PropertyGrid.
        /// </summary>
        /// <returns>List of validation messages, empty if the user input is valid</returns>
        public List<string> ValidateInput()
        {
            List<string> returnValue = new List<string>();
            returnValue.AddRange(fieldSelection1.ValidateInput());
            if (dateRequestParameterPanel.Visible)
            {
                returnValue.AddRange(dateRequestParameterPanel.ValidateInput());
            }
            return returnValue;
        }

        /// <summary>
        /// Apply is always offered; CanCreateInput and the worksheet-protection check decide later
        /// whether anything is written.
        /// </summary>
        public bool CanApply => true;
        public bool CanAssume => fieldSelection1.IsHistoricalView;
        public int VisibilityHeight
        {
            get
            {
                // The panel is taller in the historic view to make room for the visible period
                // panel.
                return fieldSelection1.IsHistoricalView ? 792 : 519;
            }
        }

        public int VisibilityWidth => 680;

        private void OnInputChanged(object sender, EventArgs eventArgs)
        {
            DaxlInputChanged(this, EventArgs.Empty);
        }
    }
}
