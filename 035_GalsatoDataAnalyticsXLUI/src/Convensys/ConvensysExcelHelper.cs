/*
 * Reads and writes a worksheet layout built from marker functions. A symbol function heads a
 * column of symbols, and field functions starting with =galsatoConv( sit in the symbol's row.
 * Above them sits either one =galsatoConvHistory call or separate start-year, end-year, field,
 * period and sort functions. CreateConvensysInputData finds each marker, which must occur only
 * once, checks that it sits above the symbol row and parses its parameters into a
 * ConvensysInputData. UpdateSheet uses that object with the symbols from CollectSymbolsOnSheet and
 * writes one row of RTD formulas per symbol through FillRowCellData. Options are kept as custom
 * properties of the active sheet: ParseConvensysHistory writes them and the separate-function path
 * reads them back. AddFieldFunctions and AddInstrumentFunction add a column or a row to the
 * layout, and like UpdateSheet they do nothing on a protected sheet.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Convensys
{
    public static partial class ConvensysExcelHelper
    {
        /// <summary>
        /// Finds the first cell on the active sheet whose content matches functionName and paints
        /// it light grey. If nothing matches, the sheet is left unchanged.
        /// </summary>
        private static void SetConvensysFunctionCellBackgroundGrey(string functionName)
        {
            // Late-bound access through dynamic, so the Find call below goes through
            // InvokeMethod1033 rather than the typed interop method.
            dynamic cells = ExcelAddin.Instance.ExcelApp.ActiveSheet.Cells;

            dynamic range = ExcelAddin.Instance.InvokeMethod1033(cells, "Find", functionName);

            if (range != null)
            {
                // Interior.Color takes an OLE colour integer, so the .NET Color is converted with
                // ColorTranslator.ToOle first.
                range.Interior.Color = ColorTranslator.ToOle(Color.LightGray);
            }
        }

        /// <summary>
        /// Reads the column of symbols under the symbol function, starting one row below it and
        /// stopping at the first empty cell. For example, with the symbol function in B5, B6="X",
        /// B7="Y" and B8 empty, the result is ["X", "Y"]. A null range gives an empty list. The
        /// stop rule matches CountSymbols, so both see the same rows.
        /// </summary>
        public static List<string> CollectSymbolsOnSheet(Microsoft.Office.Interop.Excel.Range rangeSymbol)
        {
            var symbolsOnSheet = new List<string>();
            int rowIndex = 1;
            if (rangeSymbol != null) {
                object symbol;
                do {
                    // Builds an A1-style address such as "B6" from the column letter and the row,
                    // then reads Value2. The local GetProperty1033 returns null on an exception,
                    // so a failed read ends the scan just like an empty cell.
                    symbol = GetProperty1033(ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(rangeSymbol.Column) + (rangeSymbol.Row + rowIndex)], "Value2");
                    if (symbol != null) {
                        symbolsOnSheet.Add(symbol.ToString());
                    }
                    rowIndex++;
                } while (symbol != null);
            }

            return symbolsOnSheet;
        }

        /// <summary>
        /// Returns the cell only when functionName occurs exactly once on the active sheet. If
        /// there is no match, it returns null and duplicateError stays false. When FindNext comes
        /// back to a different cell, or gives no cell, it returns null with duplicateError set to
        /// true. The loop body runs at most once.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.Range FindFirstConvensysFuncionOnSheet(string functionName, out bool duplicateError)
        {
            duplicateError = false;

            Microsoft.Office.Interop.Excel.Range cells = ExcelAddin.Instance.ExcelApp.ActiveSheet.Cells;

            Microsoft.Office.Interop.Excel.Range range = (Microsoft.Office.Interop.Excel.Range)ExcelAddin.Instance.InvokeMethod1033(cells, "Find", functionName);
            Microsoft.Office.Interop.Excel.Range after = range;
            while (range != null) {
                // FindNext wraps around, so with a single match it returns that same first cell
                // again.
                range = ExcelAddin.Instance.InvokeMethod1033(cells, "FindNext", range) as Microsoft.Office.Interop.Excel.Range;
                // Same row and column as the first hit means no second occurrence exists.
                if (range != null && after.Column == range.Column && after.Row == range.Row) {
                    return range;
                } else {
                    duplicateError = true;
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the text between the first '(' and the last ')', with every double quote
        /// removed. For example, =galsatoConvSD("2015") gives 2015. A second '(' makes it return
        /// false with an empty value, because nested calls are not accepted as parameters.
        /// </summary>
        private static bool TryParseConvensysFormula(string formula, out string parameterValue)
        {
            // Quotes are stripped first, so both =galsatoConvSD("2015") and =galsatoConvSD(2015)
            // give 2015.
            formula = formula.Replace("\"", "");
            var firstBracket = string.Empty;
            var openBrackets = 0;

            var parameterStartIndex = 0;
            for (var i = 0; i < formula.Length; i++) {
                if (formula[i] == '(') {
                    // Each bracket moves firstBracket to end just before that bracket, so after
                    // the loop it holds the text up to the last ')'.
                    firstBracket = formula.Substring(0, i);
                    openBrackets++;
                    if (openBrackets > 1) // weitere Klammernebenen sind nicht erlaubt.
                    {
                        parameterValue = "";
                        return false;
                    } else if (openBrackets == 1) {
                        // The parameter starts right after the first '('. In =galsatoConvSD(2015)
                        // the '(' is at index 14, so the value starts at index 15.
                        parameterStartIndex = i + 1;
                        continue;
                    }
                }
                if (formula[i] == ')') {
                    if (i < formula.Length) {
                        firstBracket = formula.Substring(0, i); // bis hierher war die Funktion erlaubt.
                        continue;
                    }
                }
                if (formula[i] == ',') {
                    parameterValue = "";
                }
            }

            // With no '(' in the formula, parameterStartIndex is still 0 and firstBracket is still
            // empty, so the result is "" and true.
            parameterValue = firstBracket.Substring(parameterStartIndex);
            return true;
        }

        /// <summary>
        /// Fills ciD from the arguments of a =galsatoConvHistory formula. The return value is true
        /// on failure: fewer than four parameters, or no Excel application. The position of each
        /// argument is matched against ConvensysHistoryParameter. Before it reads any argument, it
        /// resets the option properties on the active sheet, so flags left from an earlier run do
        /// not remain when the formula omits them.
        /// </summary>
        private static bool ParseConvensysHistory(string formula, ConvensysInputData ciD)
        {
            var hasErrors = false;

            var valueCell = "";
            var parameters = UDFParameterParser<string>.ParseFormulaParameters(formula);
            if (parameters.Count > 3 && ExcelAddin.Instance.ExcelApp != null) {
                AddCustomProperty("CONV_INSERTNAME", "0");
                AddCustomProperty("CONV_INSERTISIN", "0");
                AddCustomProperty("CONV_INSERTLASTPRICE", "0");
                AddCustomProperty("CONV_CLEARROW", "0");
                // This default value is not "1" and not a bool, so GetCustomPropertyValueOrDefault
                // later reads it as false.
                AddCustomProperty("CONV_SHORTFORMULA", "CONV_SHORTFORMULA");

                int parameterIndex = 0;
                foreach (string parameter in parameters) {
                    switch (parameterIndex) {
                        case (int)ConvensysHistoryParameter.YearFrom:
                            // int.Parse throws on text that is not a number. The caller catches
                            // this and reports ERROR_PARSING_INPUT_PARAMETER.
                            ciD.YearFrom = int.Parse(UDFParameterParser<string>.Parse(parameter));
                            break;
                        case (int)ConvensysHistoryParameter.YearTo:
                            ciD.YearTo = int.Parse(UDFParameterParser<string>.Parse(parameter));
                            break;
                        case (int)ConvensysHistoryParameter.KeyDataId:
                            ciD.FieldId = UDFParameterParser<string>.Parse(parameter);
                            break;
                        case (int)ConvensysHistoryParameter.Period:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            // Only "Y" and "Q" are accepted here. Anything else, including "YRN",
                            // falls back to "Y".
                            if ("Y".Equals(valueCell) || "Q".Equals(valueCell)) {
                                ciD.Period = valueCell;
                            } else {
                                ciD.Period = "Y";
                            }
                            break;
                        case (int)ConvensysHistoryParameter.Sort:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            // Any value other than "C" or "R" falls back to "C".
                            if ("C".Equals(valueCell) || "R".Equals(valueCell)) {
                                ciD.Sort = valueCell;
                            } else {
                                ciD.Sort = "C";
                            }
                            break;
                        case (int)ConvensysHistoryParameter.InsertName:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            // A flag is true only for exactly "1". The bool is stored as a sheet
                            // property so the separate-function path can read it back.
                            ciD.IsInsertName = "1".Equals(valueCell);
                            AddCustomProperty("CONV_INSERTNAME", ciD.IsInsertName);
                            break;
                        case (int)ConvensysHistoryParameter.InsertIsin:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            ciD.IsInsertIsin = "1".Equals(valueCell);
                            AddCustomProperty("CONV_INSERTISIN", ciD.IsInsertIsin);
                            break;
                        case (int)ConvensysHistoryParameter.InsertLastPrice:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            ciD.IsInsertLastPrice = "1".Equals(valueCell);
                            AddCustomProperty("CONV_INSERTLASTPRICE", ciD.IsInsertLastPrice);
                            break;
                        case (int)ConvensysHistoryParameter.ClearRow:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            ciD.IsClearRow = "1".Equals(valueCell);
                            AddCustomProperty("CONV_CLEARROW", ciD.IsClearRow);
                            break;
                        case (int)ConvensysHistoryParameter.ShortFormula:
                            valueCell = UDFParameterParser<string>.Parse(parameter);
                            ciD.IsShortFormula = "1".Equals(valueCell);
                            AddCustomProperty("CONV_SHORTFORMULA", ciD.IsShortFormula);
                            break;
                    }
                    parameterIndex++;
                }
            } else {
                hasErrors = true;
            }

            return hasErrors;
        }

        /// <summary>
        /// Builds the input for UpdateSheet from the markers on the active sheet. A duplicate
        /// =galsatoConvHistory or symbol function adds an error and returns at once. A missing
        /// symbol function also returns, and it records an error unless ignoreSymbolRange is set.
        /// Without a history function, the separate functions decide whether the sheet is
        /// historical. If it is not, the result holds only SymbolRange, with no years, fields or
        /// period. Errors are gathered in ciData.Errors rather than thrown, except where a step has
        /// no try/catch.
        /// </summary>
        public static ConvensysInputData CreateConvensysInputData(bool ignoreSymbolRange)
        {
            var ciData = new ConvensysInputData();

            var valueCell = "";
            bool duplicateError;
            // The '(' keeps the search from matching any longer name that starts with
            // =galsatoConvHistory.
            var convHistoryRange = FindFirstConvensysFuncionOnSheet("=galsatoConvHistory(", out duplicateError);
            if (duplicateError) {
                ciData.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvHistory().");
                return ciData;
            }
            // The text is a prefix of the cell formula, so =galsatoSymbol matches a cell holding
            // =galsatoSymbol(...) whatever its arguments.
            var symbolRange = FindFirstConvensysFuncionOnSheet("=galsatoSymbol", out duplicateError);
            if (duplicateError) {
                ciData.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoSymbol().");
                return ciData;
            }
            if (symbolRange == null) {
                if (!ignoreSymbolRange) {
                    ciData.Errors.Add(Resource.MISSING_SYMBOL_COL);
                }
                return ciData;
            }
            ciData.SymbolRange = symbolRange;
            Microsoft.Office.Interop.Excel.Range dateFromRange = null;
            Microsoft.Office.Interop.Excel.Range dateToRange = null;
            Microsoft.Office.Interop.Excel.Range fieldIdRange = null;
            Microsoft.Office.Interop.Excel.Range periodRange = null;
            Microsoft.Office.Interop.Excel.Range sortRange = null;

            if (convHistoryRange == null) {
                // Looks for the separate field, start-year, end-year, period and sort functions,
                // records duplicates and position errors, and sets Historical.
                SetAndValidateRanges(ciData, out fieldIdRange, out dateFromRange, out dateToRange, out periodRange, out sortRange);
                if (!ciData.Historical) {
                    return ciData;
                }
            } else {
                ciData.Historical = true;
            }
            if (ciData.HasErrors()) {
                return ciData;
            }

            var formula = "";
            if (convHistoryRange != null) {
                formula = ExcelAddin.Instance.GetProperty1033(convHistoryRange, "Formula") as string;
                // The symbol function must sit in a row strictly below the history function.
                // Otherwise the history formula is not parsed at all.
                if (symbolRange.Row <= convHistoryRange.Row) {
                    ciData.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                } else {
                    // ParseConvensysHistory writes custom properties to the active sheet, so
                    // activating the history cell's sheet first makes those writes land on that
                    // sheet.
                    ExcelAddin.Instance.InvokeMethod1033(convHistoryRange.Worksheet, "Activate");
                    // A true return and an exception, such as a year "abc" reaching int.Parse,
                    // both produce the same error message.
                    try { if (ParseConvensysHistory(formula, ciData)) { ciData.Errors.Add(Resource.ERROR_PARSING_INPUT_PARAMETER); } } catch { ciData.Errors.Add(Resource.ERROR_PARSING_INPUT_PARAMETER); }
                }
            } else {
                // Separate-function path: the start year, end year, period, sort and field id each
                // come from their own marker cell.
                formula = ExcelAddin.Instance.GetProperty1033(dateFromRange, "Formula") as string;
                ExcelAddin.Instance.InvokeMethod1033(dateFromRange.Worksheet, "Activate");
                string yearFrom;
                TryParseConvensysFormula(formula, out yearFrom);
                if (yearFrom == null) {
                    ciData.Errors.Add(Resource.ERROR_PARSING_DATE_FROM);
                } else {
                    try {
                        ciData.YearFrom = UDFParameterParser<int>.Parse(yearFrom);
                        // Years before 2000 are rejected. For example, =galsatoConvSD("1999")
                        // parses to 1999 and adds ERROR_PARSING_DATE_FROM.
                        if (ciData.YearFrom < 2000) {
                            ciData.Errors.Add(Resource.ERROR_PARSING_DATE_FROM);
                        }
                    } catch {
                        ciData.Errors.Add(Resource.ERROR_PARSING_DATE_FROM);
                    }
                }

                formula = ExcelAddin.Instance.GetProperty1033(dateToRange, "Formula") as string;
                ExcelAddin.Instance.InvokeMethod1033(dateToRange.Worksheet, "Activate");
                string yearTo;
                TryParseConvensysFormula(formula, out yearTo);
                if (yearTo == null) {
                    ciData.Errors.Add(Resource.ERROR_PARSING_DATE_TO);
                } else {
                    try {
                        ciData.YearTo = UDFParameterParser<int>.Parse(yearTo);
                    } catch {
                        ciData.Errors.Add(Resource.ERROR_PARSING_DATE_TO);
                    }
                }

                // For example, start 2015 and end 2012 gives this error, and the method returns
                // before period, sort and field id are read.
                if (ciData.YearTo < ciData.YearFrom) {
                    ciData.Errors.Add(Resource.DATE_FROM_BEFORE_DATE_TO);
                    return ciData;
                }

                FillPeriod(ciData, periodRange);
                FillSort(ciData, sortRange);
                // Stores the field function's absolute address, for example "$C$3" for a function
                // in C3. FillRowCellData prefers this over FieldId, so the year formulas refer to
                // that cell.
                valueCell = "$" + ExcelHelper.GetColumnLetter(fieldIdRange.Column) + "$" + fieldIdRange.Row;
                ciData.CellFieldId = valueCell;
                formula = ExcelAddin.Instance.GetProperty1033(fieldIdRange, "Formula") as string;
                ExcelAddin.Instance.InvokeMethod1033(fieldIdRange.Worksheet, "Activate");
                string fieldIdParam;
                TryParseConvensysFormula(formula, out fieldIdParam);
                // The field id is read as an integer and stored back as text. Unlike the year
                // parsing, this step has no try/catch here.
                ciData.FieldId = UDFParameterParser<int>.Parse(fieldIdParam).ToString();

                // Reads back the option flags that a history-function run stored on the sheet. A
                // property that was never written gives false.
                var customProperties = GetCustomProperties(ConvensysExcelConstants.CONVENSYS_CP);
                ciData.IsInsertName = GetCustomPropertyValueOrDefault(customProperties, "CONV_INSERTNAME");
                ciData.IsInsertIsin = GetCustomPropertyValueOrDefault(customProperties, "CONV_INSERTISIN");
                ciData.IsInsertLastPrice = GetCustomPropertyValueOrDefault(customProperties, "CONV_INSERTLASTPRICE");
                ciData.IsClearRow = GetCustomPropertyValueOrDefault(customProperties, "CONV_CLEARROW");
                ciData.IsShortFormula = GetCustomPropertyValueOrDefault(customProperties, "CONV_SHORTFORMULA");
            }

            // Runs for both the history path and the separate-function path, and also after errors
            // added in the history branch. It collects the =galsatoConv formulas in the symbol
            // row.
            ciData.ConvensysFields = GatherFieldFunctions(symbolRange);
            return ciData;
        }

        /// <summary>
        /// Looks up propertyName in the dictionary built by GetCustomProperties. A missing name
        /// gives defaultValue, which is false unless the caller passes another value. For example,
        /// a stored "0" or "CONV_SHORTFORMULA" gives false, and a stored true or "1" gives true.
        /// </summary>
        private static bool GetCustomPropertyValueOrDefault(Dictionary<string, Microsoft.Office.Interop.Excel.CustomProperty> properties, string propertyName, bool defaultValue = false)
        {
            if (properties.ContainsKey(propertyName)) {
                // A property counts as true when its value is the string "1" or the boolean true.
                var value = (object)properties[propertyName].Value;
                return value is bool ? (bool)value : "1".Equals(value as string);
            }
            return defaultValue;
        }

        /// <summary>
        /// Sets ciD.Period from the period function. It is only called on the separate-function
        /// path, where Historical is already true, so a missing period function always yields "Y"
        /// there. Nested brackets in the formula add PERIOD_NOT_FOUND, and any value other than Q,
        /// Y or YRN becomes "Y".
        /// </summary>
        private static void FillPeriod(ConvensysInputData ciD, Microsoft.Office.Interop.Excel.Range periodRange)
        {
            if (ciD.Historical && periodRange == null) {
                ciD.Period = "Y";
                return;
            }
            var convPeriod = "";
            var formula = ExcelAddin.Instance.GetProperty1033(periodRange, "Formula") as string;
            // Activating the sheet of the period cell comes before the parse, matching the order
            // used for the other marker cells.
            ExcelAddin.Instance.InvokeMethod1033(periodRange.Worksheet, "Activate");
            if (!TryParseConvensysFormula(formula, out convPeriod)) {
                ciD.Errors.Add(Resource.PERIOD_NOT_FOUND);
                return;
            }

            // The bracket content goes through UDFParameterParser before it is compared with "Q",
            // "Y" and "YRN".
            convPeriod = UDFParameterParser<string>.Parse(convPeriod);

            if (!"Q".Equals(convPeriod) && !"Y".Equals(convPeriod) && !"YRN".Equals(convPeriod)) {
                convPeriod = "Y";
            }

            ciD.Period = convPeriod;
        }

        /// <summary>
        /// Like FillPeriod, but sort problems never add an error. A missing sort function, nested
        /// brackets and any value other than "C" or "R" all give "C".
        /// </summary>
        private static void FillSort(ConvensysInputData ciD, Microsoft.Office.Interop.Excel.Range sortRange)
        {
            string convSort;
            if (ciD.Historical && sortRange == null) {
                ciD.Sort = "C";
                return;
            }
            // Reads Formula through the typed interop property, unlike FillPeriod, which goes
            // through GetProperty1033.
            var sortFormula = sortRange.Formula;
            ExcelAddin.Instance.InvokeMethod1033(sortRange.Worksheet, "Activate");
            if (!TryParseConvensysFormula(sortFormula, out convSort)) {
                convSort = "C";
            } else {
                convSort = UDFParameterParser<string>.Parse(convSort);
                if (!"C".Equals(convSort) && !"R".Equals(convSort)) {
                    convSort = "C";
                }
            }

            ciD.Sort = convSort;
        }

        /// <summary>
        /// Finds each separate marker function once. Every duplicate is recorded before the method
        /// returns, so the user sees all of them together. A start-year, end-year, period or sort
        /// function makes the sheet historical; a field function alone does not. In historical
        /// mode, the field, start-year and end-year functions are required. Every marker that is
        /// found must sit in a row above the symbol function. Each misplaced marker adds its own
        /// SYMBOL_FUNCTION_NOT_LAST entry.
        /// </summary>
        private static void SetAndValidateRanges(ConvensysInputData ciD, out Microsoft.Office.Interop.Excel.Range fieldIdRange, out Microsoft.Office.Interop.Excel.Range dateFromRange,
                                                    out Microsoft.Office.Interop.Excel.Range dateToRange, out Microsoft.Office.Interop.Excel.Range periodRange, out Microsoft.Office.Interop.Excel.Range sortRange)
        {
            bool duplicateError;
            // The '(' keeps this search from matching any longer name that starts with
            // =galsatoConvField.
            fieldIdRange = FindFirstConvensysFuncionOnSheet("=galsatoConvField(", out duplicateError);
            if (duplicateError) {
                ciD.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvField().");
            }
            dateFromRange = FindFirstConvensysFuncionOnSheet("=galsatoConvSD", out duplicateError);
            if (duplicateError) {
                ciD.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvSD().");
            }
            dateToRange = FindFirstConvensysFuncionOnSheet("=galsatoConvED", out duplicateError);
            if (duplicateError) {
                ciD.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvED().");
            }
            periodRange = FindFirstConvensysFuncionOnSheet("=galsatoConvPeriod", out duplicateError);
            if (duplicateError) {
                ciD.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvPeriod().");
            }
            sortRange = FindFirstConvensysFuncionOnSheet("=galsatoConvSort", out duplicateError);
            if (duplicateError) {
                ciD.Errors.Add(Resource.ONLY_ONE_FUNCTION + " =galsatoConvSort().");
            }
            // After duplicates the out ranges cannot be trusted, so no position checks are made.
            if (ciD.HasErrors()) {
                return;
            }

            if (dateFromRange != null || dateToRange != null || periodRange != null || sortRange != null) {
                ciD.Historical = true;
                // Despite the name, this holds the row of the symbol function, and all markers are
                // compared against it.
                var indexSymbolsCol = ciD.SymbolRange.Row;
                if (fieldIdRange == null) {
                    ciD.Errors.Add(Resource.FIELDH_NOT_FOUND);
                } else if (indexSymbolsCol <= fieldIdRange.Row) {
                    ciD.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                }

                if (dateFromRange == null) {
                    ciD.Errors.Add(Resource.DATE_FROM_NOT_FOUND);
                } else if (indexSymbolsCol <= dateFromRange.Row) {
                    ciD.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                }

                if (dateToRange == null) {
                    ciD.Errors.Add(Resource.DATE_TO_NOT_FOUND);
                } else if (indexSymbolsCol <= dateToRange.Row) {
                    ciD.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                }
                // Period and sort are optional, so only their position is checked when they are
                // present.
                if (periodRange != null && ciD.SymbolRange.Row <= periodRange.Row) {
                    ciD.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                }
                if (sortRange != null && ciD.SymbolRange.Row <= sortRange.Row) {
                    ciD.Errors.Add(Resource.SYMBOL_FUNCTION_NOT_LAST);
                }
            } else {
                ciD.Historical = false;
            }
        }

        /// <summary>
        /// Scans the active sheet's custom properties for an exact name match and returns null when
        /// there is none.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.CustomProperty GetCustomProperty(string propertyName)
        {
            foreach (Microsoft.Office.Interop.Excel.CustomProperty item in ((Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveSheet).CustomProperties) {
                if (item.Name == propertyName) {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Collects only the active sheet's custom properties whose names appear in propertyNames,
        /// keyed by name. Names with no property on the sheet are simply missing from the result.
        /// </summary>
        public static Dictionary<string, Microsoft.Office.Interop.Excel.CustomProperty> GetCustomProperties(List<string> propertyNames)
        {
            var ret = new Dictionary<string, Microsoft.Office.Interop.Excel.CustomProperty>();
            foreach (Microsoft.Office.Interop.Excel.CustomProperty item in ((Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveSheet).CustomProperties) {
                if (propertyNames.Contains(item.Name)) {
                    ret.Add(item.Name, item);
                }
            }
            return ret;
        }

        /// <summary>
        /// Updates the value of an existing property with this name or, if none exists, adds a new
        /// one to the active sheet, so one name never gets a second entry through this method.
        /// </summary>
        public static void AddCustomProperty(string propertyName, object value)
        {
            var activeSheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveSheet;
            var existingProperty = GetCustomProperty(propertyName);
            if (existingProperty != null) {
                existingProperty.Value = value;
            } else {
                activeSheet.CustomProperties.Add(propertyName, value);
            }
        }

        /// <summary>
        /// Fills row fillIndex of cellData with the formulas for one symbol. symbolCell is the
        /// symbol's A1 address, for example "D7". Nothing is written unless ciD.InitialYear is set.
        /// Columns are used in this order: optional name, optional ISIN, the symbol text, optional
        /// last price, one empty cell, the year or quarter columns, then, after one more gap, one
        /// column per field function. The caller must size cellData to at least this width;
        /// UpdateSheet uses ciD.NrOfCols.
        /// </summary>
        public static void FillRowCellData(object[,] cellData, int fillIndex, string symbol, string symbolCell, ConvensysInputData ciD)
        {
            var initialYear = ciD.InitialYear;
            // A cell address such as "$C$3" goes into the year formulas unquoted, so the RTD call
            // reads the field id from that cell. Otherwise the literal FieldId is used.
            string fieldId = !(string.IsNullOrEmpty(ciD.CellFieldId)) ? ciD.CellFieldId : ciD.FieldId;

            if (initialYear != null) {
                var firstConvensysFunctionCell = 0;
                if (ciD.IsInsertName) {
                    // Field ids "10" and "12" feed the name and ISIN columns. Each column used
                    // moves firstConvensysFunctionCell one step to the right.
                    cellData[fillIndex, firstConvensysFunctionCell++] = GenerateConvensysRTD(symbolCell, "10");
                }
                if (ciD.IsInsertIsin) {
                    cellData[fillIndex, firstConvensysFunctionCell++] = GenerateConvensysRTD(symbolCell, "12");
                }
                // This cell lines up with the symbol column because UpdateSheet starts the block
                // one column to the left for each name or ISIN column.
                cellData[fillIndex, firstConvensysFunctionCell++] = symbol;
                if (ciD.IsInsertLastPrice) {
                    // The last price comes from marketmanager.rtd with field "80" rather than from
                    // convensys.rtd.
                    cellData[fillIndex, firstConvensysFunctionCell++] = "=" + ExcelAddin.Instance.RTDFunction + "(\"marketmanager.rtd\",\"\"," + symbolCell + ",\"80\")";
                }
                // Leaves one empty column between the instrument columns and the year data.
                cellData[fillIndex, firstConvensysFunctionCell++] = "";
                var firstFieldCell = firstConvensysFunctionCell;

                // Example: InitialYear 2015, DiffYears 3, Period "Y", chronological order gives
                // columns for 2015, 2016 and 2017. In the other order it gives 2015, 2014 and
                // 2013.
                if (ciD.IsYear()) {
                    for (int yearCounter = 0; yearCounter < ciD.DiffYears; yearCounter++) {
                        // With IsYear true but a Period other than "Y" or "YRN", these columns
                        // stay null.
                        if ("Y".Equals(ciD.Period)) {
                            cellData[fillIndex, firstConvensysFunctionCell + yearCounter] = GenerateConvensysRTDYear(symbolCell, fieldId, initialYear);
                        } else if ("YRN".Equals(ciD.Period)) {
                            cellData[fillIndex, firstConvensysFunctionCell + yearCounter] = GenerateConvensysRTDShortFiscalYear(symbolCell, fieldId, initialYear);
                        }

                        if (ciD.IsChronological()) {
                            initialYear = initialYear + 1;
                        } else {
                            initialYear = initialYear - 1;
                        }
                        // firstFieldCell follows the data columns, so after the loop it points
                        // just past the last year column.
                        firstFieldCell++;
                    }
                } else {
                    // Each year takes three columns, for Q1, Q2 and Q3, so the counter moves in
                    // steps of 3. For example, DiffYears 2 fills six columns.
                    for (int quartalCounter = 0; quartalCounter < ciD.DiffYears * 3; quartalCounter = quartalCounter + 3) {
                        cellData[fillIndex, firstConvensysFunctionCell + quartalCounter] = GenerateConvensysRTDQuartal(symbolCell, fieldId, initialYear, 1);
                        cellData[fillIndex, firstConvensysFunctionCell + quartalCounter + 1] = GenerateConvensysRTDQuartal(symbolCell, fieldId, initialYear, 2);
                        cellData[fillIndex, firstConvensysFunctionCell + quartalCounter + 2] = GenerateConvensysRTDQuartal(symbolCell, fieldId, initialYear, 3);

                        if (ciD.IsChronological()) {
                            initialYear = initialYear + 1;
                        } else {
                            initialYear = initialYear - 1;
                        }
                        firstFieldCell = firstFieldCell + 3;
                    }
                }

                if (ciD.ConvensysFields != null && ciD.ConvensysFields.Count() > 0) {
                    // Skips one more column, leaving a gap between the year data and the field
                    // columns.
                    firstFieldCell++;
                    foreach (string value in ciD.ConvensysFields) {
                        // Uses the first argument of each stored =galsatoConv formula as the field
                        // id. For example, =galsatoConv(10) gives "10".
                        cellData[fillIndex, firstFieldCell++] = GenerateConvensysRTD(symbolCell, GetFormulaParams(value)[0]);
                    }
                }
            }

        }

        /// <summary>
        /// Builds a convensys RTD formula whose topic is the symbol cell and whose field id is
        /// quoted. With symbol cell "B7" and field "10" it gives
        /// =&lt;RTDFunction&gt;("convensys.rtd","",B7,"10"), where RTDFunction comes from
        /// ExcelAddin.
        /// </summary>
        public static string GenerateConvensysRTD(string symbolCell, string fieldId)
        {
            return "=" + ExcelAddin.Instance.RTDFunction + "(\"convensys.rtd\",\"\"," + symbolCell + ",\"" + fieldId + "\")";
        }

        private static string GenerateConvensysRTDYear(string symbolCell, string fieldId, int? year)
        {
            // fieldId stays unquoted so it can be a cell address such as $C$3, while the year is
            // quoted. A null year adds nothing, giving "".
            return "=" + ExcelAddin.Instance.RTDFunction + "(\"convensys.rtd\",\"\"," + symbolCell + "," + fieldId + ",\"" + year + "\")";
        }

        private static string GenerateConvensysRTDShortFiscalYear(string symbolCell, string fieldId, int? year)
        {
            // Same as the yearly formula plus a fifth argument "YRN".
            return "=" + ExcelAddin.Instance.RTDFunction + "(\"convensys.rtd\",\"\"," + symbolCell + "," + fieldId + ",\"" + year + "\",\"YRN\")";
        }
        private static string GenerateConvensysRTDQuartal(string symbolCell, string fieldId, int? year, int quartal)
        {
            // Adds "Q1", "Q2" or "Q3" as the fifth argument, from the quartal number.
            return "=" + ExcelAddin.Instance.RTDFunction + "(\"convensys.rtd\",\"\"," + symbolCell + "," + fieldId + ",\"" + year + "\",\"Q" + quartal + "\")";
        }

        /// <summary>
        /// Appends one column per field id to the right of the existing field functions in the
        /// symbol row. The top cell holds =galsatoConv(id) and each symbol row below holds the
        /// matching RTD formula. A protected sheet or a duplicate or missing symbol function stops
        /// it without writing anything.
        /// </summary>
        public static void AddFieldFunctions(List<string> fieldIds)
        {
            if (IsWorksheetProtected()) {
                return;
            }
            bool duplicateError;
            var symbolRange = FindFirstConvensysFuncionOnSheet("=galsatoSymbol", out duplicateError);

            if (duplicateError || symbolRange == null) {
                return;
            }

            // Counts the non-empty cells directly under the symbol function, which gives the
            // number of data rows to fill.
            var symbolsCount = CountSymbols(symbolRange.Column, symbolRange.Row + 1);

            Microsoft.Office.Interop.Excel.Range lastFieldRange = GetLastFieldFunctionInSymbolRow(symbolRange.Row);
            Microsoft.Office.Interop.Excel.Range fillRange = null;
            // Row 0 holds the =galsatoConv header for each field, and rows 1 to symbolsCount hold
            // one RTD formula per symbol.
            var cellValues = new object[symbolsCount + 1, fieldIds.Count];

            if (lastFieldRange != null) {
                // New columns start just right of the rightmost existing field function. For
                // example, last field in F5, two ids and three symbols gives G5:H8.
                var fromColumnLetter = ExcelHelper.GetColumnLetter(lastFieldRange.Column + 1);
                var toColumnLetter = ExcelHelper.GetColumnLetter(lastFieldRange.Column + fieldIds.Count);
                fillRange = ExcelAddin.Instance.ExcelApp.Range[fromColumnLetter + symbolRange.Row, toColumnLetter + (symbolRange.Row + symbolsCount)];
            } else {
                Microsoft.Office.Interop.Excel.Range firstEmptyCell = FindFirstEmptyCellAfterSymbolsCol(symbolRange);
                // Without an existing field function, the block starts one column right of the
                // cell returned by FindFirstEmptyCellAfterSymbolsCol, in that cell's row.
                var fromColumnLetter = ExcelHelper.GetColumnLetter(firstEmptyCell.Column + 1);
                var toColumnLetter = ExcelHelper.GetColumnLetter(firstEmptyCell.Column + fieldIds.Count);
                fillRange = ExcelAddin.Instance.ExcelApp.Range[fromColumnLetter + firstEmptyCell.Row, toColumnLetter + (firstEmptyCell.Row + symbolsCount)];
            }

            int fieldIndex = 0;
            foreach (var field in fieldIds) {
                var symbolRangeRow = symbolRange.Row + 1;
                cellValues[0, fieldIndex] = "=galsatoConv(" + field + ")";
                for (int symbolIndex = 0; symbolIndex < symbolsCount; symbolIndex++) {
                    // References such as "B6" are relative, so each RTD formula points at the
                    // symbol in its own row.
                    cellValues[symbolIndex + 1, fieldIndex] = GenerateConvensysRTD(ExcelHelper.GetColumnLetter(symbolRange.Column) + (symbolRangeRow), field);
                    symbolRangeRow++;
                }
                fieldIndex++;
            }
            // Writes the whole block in one Value2 assignment instead of cell by cell.
            fillRange.Value2 = cellValues;
        }

        /// <summary>
        /// Writes one new row right below the last symbol. The instrument text goes into the symbol
        /// column, and under each field function goes an RTD formula that refers to the new symbol
        /// cell. For example, symbol function in C5 with C6:C8 filled and field functions in E5 and
        /// G5 gives a write to C9:G9. C9 gets the instrument, E9 and G9 get RTD formulas on C9, and
        /// D9 and F9 are null entries of the array.
        /// </summary>
        public static void AddInstrumentFunction(string instrument, Microsoft.Office.Interop.Excel.Range symbolRange)
        {
            if (IsWorksheetProtected()) {
                return;
            }
            var symbolsCount = CountSymbols(symbolRange.Column, symbolRange.Row + 1);

            var fieldRanges = GatherFieldFunctionsRanges(symbolRange.Row);

            int modifiedSymbolRowIndex = symbolRange.Row + symbolsCount + 1; //+1 weil untere Zeile

            // int.MinValue marks "not set yet", so the first field column found initialises both
            // bounds.
            int minColIndex = int.MinValue;
            int maxColIndex = int.MinValue;
            foreach (Microsoft.Office.Interop.Excel.Range item in fieldRanges) {
                if (item.Column < minColIndex || minColIndex == int.MinValue) {
                    minColIndex = item.Column;
                }
                if (item.Column > maxColIndex || maxColIndex == int.MinValue) {
                    maxColIndex = item.Column;
                }
            }
            // Widens the bounds so the symbol column is always inside the written range, including
            // when there are no field functions.
            if (minColIndex > symbolRange.Column || minColIndex == int.MinValue) {
                minColIndex = symbolRange.Column;
            }
            if (maxColIndex < symbolRange.Column || maxColIndex == int.MinValue) {
                maxColIndex = symbolRange.Column;
            }

            var maulAlsXCellCount = maxColIndex - minColIndex + 1;
            var AlsXFieldBarren = ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(minColIndex) + modifiedSymbolRowIndex, ExcelHelper.GetColumnLetter(maxColIndex) + modifiedSymbolRowIndex];

            var yes = new object[1, maulAlsXCellCount];
            // Array index 0 is column minColIndex, so every column is placed by subtracting
            // minColIndex.
            yes[0, symbolRange.Column - minColIndex] = instrument;

            foreach (Microsoft.Office.Interop.Excel.Range item in fieldRanges) {
                var symbolColLetter = "";
                // The out value is the field id read from the header formula, for example "10"
                // from =galsatoConv("10").
                TryParseConvensysFormula(item.Formula, out symbolColLetter);

                yes[0, item.Column - minColIndex] = GenerateConvensysRTD(ExcelHelper.GetColumnLetter(symbolRange.Column) + (modifiedSymbolRowIndex), symbolColLetter);
            }
            AlsXFieldBarren.Value2 = yes;
        }

        /// <summary>
        /// Returns true and shows a message box when the active sheet protects contents, drawing
        /// objects or scenarios. Callers then simply return, so the user sees only this message. No
        /// active sheet counts as not protected.
        /// </summary>
        public static bool IsWorksheetProtected()
        {
            var worksheetDynamic = ExcelAddin.Instance.ExcelApp.ActiveSheet;
            if (worksheetDynamic != null) {
                var worksheet = (Microsoft.Office.Interop.Excel.Worksheet)worksheetDynamic;
                if (worksheet.ProtectContents || worksheet.ProtectDrawingObjects || worksheet.ProtectScenarios) {
                    System.Windows.Forms.MessageBox.Show(Resource.WORKSHEET_PROTECTED, Resource.WINDOWHEADER_ADVICE);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the formula text of every cell in the symbol's row that contains =galsatoConv(,
        /// in the order Find and FindNext visit them. The loop stops when FindNext comes back to
        /// the first hit. A null symbolRange gives an empty list.
        /// </summary>
        public static List<string> GatherFieldFunctions(Microsoft.Office.Interop.Excel.Range symbolRange)
        {
            var convFunctions = new List<string>();

            var sheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveSheet;
            if (symbolRange != null) {
                Microsoft.Office.Interop.Excel.Range row = sheet.Rows[symbolRange.Row];

                // The '(' keeps the search from also matching =galsatoConvField, =galsatoConvSD
                // and the other longer names that share this prefix.
                Microsoft.Office.Interop.Excel.Range myRange = (Microsoft.Office.Interop.Excel.Range)ExcelAddin.Instance.InvokeMethod1033(row, "Find", "=galsatoConv(");
                Microsoft.Office.Interop.Excel.Range last = myRange;
                while (myRange != null) {
                    convFunctions.Add(ExcelAddin.Instance.GetProperty1033(myRange, "Formula").ToString());

                    myRange = ExcelAddin.Instance.InvokeMethod1033(row, "FindNext", myRange) as Microsoft.Office.Interop.Excel.Range;
                    if (last.Column == myRange.Column && last.Row == myRange.Row) {
                        break;
                    }
                }
            }

            return convFunctions;
        }

        /// <summary>
        /// Same search as GatherFieldFunctions, but it returns the cells themselves.
        /// AddInstrumentFunction needs their columns and formulas.
        /// </summary>
        public static List<Microsoft.Office.Interop.Excel.Range> GatherFieldFunctionsRanges(int indexSymbolRow)
        {
            var ranges = new List<Microsoft.Office.Interop.Excel.Range>();

            Microsoft.Office.Interop.Excel.Range row = ((Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveSheet).Rows[indexSymbolRow];

            var myRange = (Microsoft.Office.Interop.Excel.Range)ExcelAddin.Instance.InvokeMethod1033(row, "Find", "=galsatoConv(");
            var last = myRange;
            while (myRange != null) {
                ranges.Add(myRange);

                myRange = ExcelAddin.Instance.InvokeMethod1033(row, "FindNext", myRange) as Microsoft.Office.Interop.Excel.Range;
                if (last.Column == myRange.Column && last.Row == myRange.Row) {
                    break;
                }
            }

            return ranges;
        }

        /// <summary>
        /// Returns the field function cell with the highest column in the given row, or null when
        /// the row has none. AddFieldFunctions uses it to decide where new field columns begin.
        /// </summary>
        public static Microsoft.Office.Interop.Excel.Range GetLastFieldFunctionInSymbolRow(int rowIndexSymbolFunction)
        {
            Microsoft.Office.Interop.Excel.Worksheet actSheet = (Microsoft.Office.Interop.Excel.Worksheet)ExcelAddin.Instance.ExcelApp.ActiveWorkbook.ActiveSheet;
            Microsoft.Office.Interop.Excel.Range foundMax = null;

            Microsoft.Office.Interop.Excel.Range found = null;
            Microsoft.Office.Interop.Excel.Range row = actSheet.Rows[rowIndexSymbolFunction];

            found = (Microsoft.Office.Interop.Excel.Range)ExcelAddin.Instance.InvokeMethod1033(row, "Find", "=galsatoConv(");
            foundMax = found;

            Microsoft.Office.Interop.Excel.Range last = found;

            while (found != null) {
                found = ExcelAddin.Instance.InvokeMethod1033(row, "FindNext", found) as Microsoft.Office.Interop.Excel.Range;
                if (last.Column == found.Column && last.Row == found.Row) {
                    break;
                }
                // Keeps the rightmost hit, because FindNext may not visit the cells from left to
                // right.
                if (found.Column > foundMax.Column) {
                    foundMax = found;
                }
            }
            return foundMax;
        }

        /// <summary>
        /// Splits the arguments of the outermost call at top-level commas and strips quotes from
        /// each. For example, =galsatoConv("10",A1) gives ["10", "A1"]. Commas inside nested
        /// brackets are not treated as separators.
        /// </summary>
        private static List<string> GetFormulaParams(string formula)
        {
            var convFunctions = new List<string>();

            var firstBracket = string.Empty;
            var openBrackets = false;
            var openBracketCount = 0;
            var parameterStartIndex = 0;
            var parameterEndIndex = 0;

            var initialParameter = true;
            for (var i = 0; i < formula.Length; i++) {
                if (formula[i] == '(') {
                    firstBracket = formula.Substring(0, i);
                    openBracketCount++;
                    if (openBracketCount > 1) {
                        // Depth above 1 means the current character is inside a nested call, so
                        // commas there do not split arguments.
                        openBrackets = true;
                    }
                    if (openBracketCount == 1) {
                        parameterStartIndex = i + 1;
                    }
                }
                if (formula[i] == ')') {
                    firstBracket = formula.Substring(0, i);
                    openBracketCount--;
                    // Returning to depth 1 means the nested call has closed, so commas count as
                    // separators again.
                    if (openBracketCount == 1) {
                        openBrackets = false;
                    }
                }
                // Example: =galsatoConv(f(1,2),3) gives ["f(1,2)", "3"]. The comma inside f( is
                // skipped, and the top-level comma ends the first argument.
                if (formula[i] == ',') {
                    initialParameter = false;
                    firstBracket = formula.Substring(0, i);
                    if (!openBrackets) {
                        if (parameterEndIndex == 0) {
                            var givenValue = firstBracket.Substring(parameterStartIndex);
                            convFunctions.Add(givenValue.Replace("\"", ""));
                        } else {
                            var givenValue = firstBracket.Substring(parameterEndIndex);
                            convFunctions.Add(givenValue.Replace("\"", ""));
                        }
                        // The next argument starts right after this comma.
                        parameterEndIndex = i + 1;
                    }
                }
            }

            var value = "";
            if (!initialParameter) {
                // The last argument ends at the final ')', because firstBracket was last cut
                // there. A call with no commas takes the whole bracket content.
                value = firstBracket.Substring(parameterEndIndex);
            } else {
                value = firstBracket.Substring(parameterStartIndex);
            }
            convFunctions.Add(value.Replace("\"", ""));
            return convFunctions;
        }

        /// <summary>
        /// Writes the formulas for all symbols in one block starting at row initialRowIndexSymbols.
        /// It needs a ciD from CreateConvensysInputData with SymbolRange and NrOfCols set, and a
        /// symbol list such as the one from CollectSymbolsOnSheet. Rows are built in memory by
        /// FillRowCellData and written in one assignment.
        /// </summary>
        public static void UpdateSheet(int initialRowIndexSymbols, List<string> symbolsOnSheet, ConvensysInputData ciD)
        {
            Logger.Instance.Debug(ciD.ToString());
            if (IsWorksheetProtected()) {
                return;
            }
            var symbolRange = ciD.SymbolRange;
            var symbolColLetter = ExcelHelper.GetColumnLetter(symbolRange.Column);

            // One array row per symbol. The width comes from ciD.NrOfCols, which must cover every
            // column FillRowCellData fills.
            object[,] cellData = new object[symbolsOnSheet.Count, ciD.NrOfCols];
            for (var indexRows = 0; indexRows < symbolsOnSheet.Count; indexRows++) {
                Logger.Instance.Debug("Erzeuge Convensys-Formeln für Symbol '" + symbolsOnSheet[indexRows] + "' in Zeile " + (initialRowIndexSymbols + indexRows) + ".");
                FillRowCellData(cellData, indexRows, symbolsOnSheet[indexRows], symbolColLetter + (initialRowIndexSymbols + indexRows), ciD);
            }

            var firstConvensysFunctionColIndex = 0;
            if (ciD.IsInsertName) {
                firstConvensysFunctionColIndex++;
            }
            if (ciD.IsInsertIsin) {
                firstConvensysFunctionColIndex++;
            }
            // Moves the block start left by one column each for the name and ISIN columns, so the
            // symbol text lands in the symbol column. For example, symbol column D (4) with both
            // options on starts at B (2).
            firstConvensysFunctionColIndex = symbolRange.Column - firstConvensysFunctionColIndex; //1-basierte Indizierung! (Spalte A)

            if (ciD.IsClearRow) {
                if (symbolsOnSheet.Count() > 0) {
                    // Clears the entire worksheet rows of all symbols before writing, so cells
                    // outside the new block are emptied too.
                    ExcelAddin.Instance.ExcelApp.Range["A" + initialRowIndexSymbols, "A" + (initialRowIndexSymbols + symbolsOnSheet.Count() - 1)].EntireRow.Clear();
                }
            }
            var convRange = ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(firstConvensysFunctionColIndex) + initialRowIndexSymbols];
            // Assigns the array to a block of symbolsOnSheet.Count rows by NrOfCols columns,
            // anchored at the computed start cell.
            convRange.Worksheet.Range[convRange.get_Offset(0, 0), convRange.get_Offset(symbolsOnSheet.Count - 1, ciD.NrOfCols - 1)].Formula = cellData;
        }

        /// <summary>
        /// Counts consecutive non-empty cells in column indexSymbolsCol from row initialRowIndex
        /// downward and stops at the first empty one. For example, with B6="X", B7="Y" and B8
        /// empty, it returns 2.
        /// </summary>
        public static int CountSymbols(int indexSymbolsCol, int initialRowIndex)
        {
            int rowIndex = 0;
            dynamic currentCell;
            var symbolsCount = 0;
            do {
                currentCell = GetProperty1033(ExcelAddin.Instance.ExcelApp.Range[ExcelHelper.GetColumnLetter(indexSymbolsCol) + (initialRowIndex + rowIndex)], "Value2");
                if (currentCell != null) {
                    symbolsCount++;
                }
                rowIndex++;
            } while (currentCell != null);

            return symbolsCount;
        }

        /// <summary>
        /// Wraps ExcelInvokeHelper.GetProperty1033 and logs any exception instead of passing it on.
        /// Callers therefore see null both for an empty value and for a failed read.
        /// </summary>
        public static object GetProperty1033(object target, string name, params object[] args)
        {
            object ret = null;
            try {
                ret = ExcelInvokeHelper.GetProperty1033(target, name, args);
            } catch (Exception ex) {
                Logger.Instance.Error(ex);
            }
            return ret;
        }
    }

}
