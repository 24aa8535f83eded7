/*
 * Writes the results of completed history, intraday, index-composition, yield-curve and chain
 * requests into Excel cells, starting at the range stored under the TARGET_CELL additional
 * parameter of each request (chains carry it on their own parameter object). The public Set...
 * methods check that target, build two-dimensional object arrays and assign each one to a
 * worksheet range through Value2, so an array's shape has to match the range it is written to.
 * Advanced options choose linewise output, where data sits at the target cell, or table output,
 * where the target cell gets a name formula, the row below gets headings and data starts two rows
 * down. The private writers share the "=NA()" marker for missing values, GetRTDField for
 * live-value formulas and ClearTargetColumns for wiping earlier output before a write. Alongside
 * sit a random key generator and two readers of the active workbook's custom document properties.
 */
using MarketManager.Data.Chains;
using MarketManager.Data.Fields;
using MarketManager.Ui.Addin.Data;
using MarketManager.Ui.Addin.Interfaces;
using MarketManager.Ui.Addin.Properties;
using MarketManager.Ui.Addin.Data.UDF;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using Galsato.DataAnalyticsXL.Logging;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;
using Galsato.DataAnalyticsXL.Data.Web.Data;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using Galsato.DataAnalyticsXL.Data.Web.Helper;
using Galsato.DataAnalyticsXL.Data.Web.Interfaces;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Xceed.Grid;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using System;
using System.Collections.Generic;
using Infragistics.Win;

namespace MarketManager.Ui.Addin.Helpers
{
    /// <summary>
    /// Helper class for Excel worksheet actions
    /// </summary>
    partial class WorksheetHelper
    {
        /// <summary>
        /// Text written into a cell for a missing value; Excel enters a string starting with '=' as
        /// a formula, so the cell shows #N/A instead of a blank or a zero.
        /// </summary>
        private static string functionNV = "=NA()";

        /// <summary>
        /// Sets the history data for a day to excel
        /// </summary>
        /// <param name="e"></param>
        public static void SetHistoryDayData(HistoryDataCompletedEventArgs e)
        {
            // Only a HistoryParameterSet request is handled; for any other parameter type, or
            // null, the method returns without touching the sheet.
            if (e.Parameters != null && e.Parameters is HistoryParameterSet)
            {
                var p = e.Parameters as HistoryParameterSet;

                // Every failure inside, including COM errors from a range that has since vanished,
                // is caught below and only logged, so an event handler calling this never sees an
                // exception.
                try
                {
                    bool directToExcel = false;
                    Microsoft.Office.Interop.Excel.Range targetCell = null;
                    object targetCellTemp = null;
                    bool isValidTargetCell = false;

                    // Both additional parameters must be present and the target must be an Excel
                    // Range; if either lookup fails, isValidTargetCell stays false and nothing is
                    // written.
                    if (e.Parameters.TryGetAdditionalParameter("DIRECT_TO_WORKSHEET", out directToExcel) &&
                        e.Parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                    {
                        targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;

                        // Reading Worksheet is the probe for a dead range. Any COMException leaves
                        // isValidTargetCell false, so the write is skipped; the object-null test
                        // only names the expected cause. Other exception types reach the outer
                        // catch.
                        try
                        {
                            // if worksheet is null, the COMException was thrown and target range is no more valid
                            Worksheet ws = targetCell.Worksheet;
                            isValidTargetCell = true;
                        }
                        catch (System.Runtime.InteropServices.COMException vbaEx)
                        {
                            DetailedCOMException ex = new DetailedCOMException(vbaEx);
                            if (ex.Is_VBA_E_OBJECT_NULL)
                            {
                                isValidTargetCell = false;
                            }
                        }
                    }

                    // Both conditions are needed: a live target cell and DIRECT_TO_WORKSHEET set
                    // to true by the caller.
                    if (isValidTargetCell)
                    {
                        if (directToExcel)
                        {
                            // Funds and other instruments keep their own output formats on the
                            // parameter set; the format is a ';'-separated list of field
                            // descriptions.
                            string format = e.IsFonds ? p.OutputFormatFonds : p.OutputFormatNonFonds;

                            if (e.IsLME)
                            {
                                // The LME format arrives wrapped as "LME:{...}"; removing the
                                // prefix and every closing brace leaves only the field list. For
                                // example a wrapped list of two codes becomes "code1;code2", which
                                // splits into two headings.
                                format = format.Replace("LME:{", "");
                                format = format.Replace("}", "");
                            }

                            // Each heading becomes one output column, in the order it appears in
                            // the format string.
                            string[] tempHeadings = format.Split(new char[] { ';' });

                            // A single output row is allocated and refilled for each history row,
                            // so after the loop it holds the values of the last row in e.Values.
                            // With no rows it stays all null and writing it blanks the cells.
                            object[,] cellData = new object[1, tempHeadings.Length];

                            foreach (HistoryValues rw in e.Values)
                            {
                                int index = 0;

                                // set output strings
                                foreach (string colName in tempHeadings)
                                {
                                    try
                                    {
                                        object result = null;

                                        if (e.IsFonds)
                                        {
                                            // The heading text is matched against the enum member
                                            // descriptions of the instrument's kind (fund, LME or
                                            // bond fields); an unknown description ends in the
                                            // ArgumentException handler below.
                                            result = rw.GetHistoryValue(colName.GetValueFromDescription<FondFieldId>());
                                        }
                                        else if (e.IsLME)
                                        {
                                            result = rw.GetHistoryValue(colName.GetValueFromDescription<LMEFieldId>());
                                        }
                                        else
                                        {
                                            result = rw.GetHistoryValue(colName.GetValueFromDescription<BondFieldId>());
                                        }

                                        // Null and NaN both become an empty string, so a missing
                                        // value shows as a blank cell here rather than as #N/A.
                                        if (result != null)
                                        {
                                            if (result is double && double.NaN.Equals(result))
                                            {
                                                cellData[0, index] = "";
                                            }
                                            else
                                            {
                                                cellData[0, index] = result;
                                            }
                                        }
                                        else
                                        {
                                            cellData[0, index] = "";
                                        }
                                    }
                                    catch (ArgumentException)
                                    {
                                        ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).TranslateWithCurrentCulture("INVALID_FIELD_IN_FUNCTION_1") +
                                            colName + ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).TranslateWithCurrentCulture("INVALID_FIELD_IN_FUNCTION_2") + "'galsatoHistoryDay'." + ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).TranslateWithCurrentCulture("INVALID_FIELD_IN_FUNCTION_3")));

                                        // The status message above is shown to the user; this
                                        // trace line records the same problem, and the cell is
                                        // still filled so the column stays in place.
                                        Trace.TraceError("Invalid field '" + colName + "' in function 'galsatoHistoryDay'. Value is set to Empty.");

                                        cellData[0, index] = "";
                                    }

                                    // The index advances on success and on failure alike, keeping
                                    // each value under its own heading.
                                    index++;
                                }
                            }

                            // cellData.Length counts every element of the 1 x n array, so the
                            // range runs from the target cell n - 1 columns to the right: with
                            // three headings, the target cell and the two cells beside it.
                            targetCell.Worksheet[targetCell, targetCell.Offset[0, cellData.Length - 1]].Value2 = cellData;
                        }
                    }
                }
                catch (Exception e0)
                {
                    // Any failure, such as a COM error while writing, is logged and not rethrown.
                    Logger.Instance.Error(e0);
                }
            }
        }

        /// <summary>
        /// Sets the History Data to the Excel Worksheet
        /// </summary>
        /// <param name="e"></param>
        public static void SetHistoryData(HistoryDataCompletedEventArgs e)
        {
            // Unlike SetHistoryDayData, e.Parameters is used without a null or type check; a
            // failure there lands in the catch below.
            try
            {
                bool directToExcel = false;
                Microsoft.Office.Interop.Excel.Range targetCell = null;
                object targetCellTemp = null;
                bool isValidTargetCell = false;

                // Same target lookup as the day variant: both additional parameters must exist and
                // TARGET_CELL must hold an Excel Range.
                if (e.Parameters.TryGetAdditionalParameter("DIRECT_TO_WORKSHEET", out directToExcel) &&
                    e.Parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                {
                    targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;

                    // Probe the range: a COMException while reading its Worksheet leaves the
                    // target invalid and skips the write.
                    try
                    {
                        // if worksheet is null, the COMException was thrown and target range is no more valid
                        Worksheet ws = targetCell.Worksheet;
                        isValidTargetCell = true;
                    }
                    catch (System.Runtime.InteropServices.COMException vbaEx)
                    {
                        DetailedCOMException ex = new DetailedCOMException(vbaEx);
                        if (ex.Is_VBA_E_OBJECT_NULL)
                        {
                            isValidTargetCell = false;
                        }
                    }
                }

                // Nothing below runs unless the target is live and DIRECT_TO_WORKSHEET is true.
                if (isValidTargetCell && directToExcel == true)
                {
                    int nrOfResultColumns = 0;
                    // This starting default is replaced in every branch below; it only guarantees
                    // outputColumns is never unassigned.
                    string outputColumns = HistoryParameterSet.DefaultNonFondsOutputFormat;
                    string[] outputColumnArry;

                    // LME requests take their field list from the non-fund format without falling
                    // back to a default format.
                    if (e.IsLME)
                    {
                        outputColumns = e.Parameters.OutputFormatNonFonds;
                        nrOfResultColumns = HistoryParameterSet.GetHistoryOutputColumnCount(outputColumns, HistoryParameterType.LME, out outputColumnArry);
                    }
                    else if (e.IsFonds)
                    {
                        // Fund requests use the default fund format when no format was given.
                        if (string.IsNullOrEmpty(e.Parameters.OutputFormatFonds))
                        {
                            outputColumns = HistoryParameterSet.DefaultFondsOutputFormat;
                        }
                        else
                        {
                            outputColumns = e.Parameters.OutputFormatFonds;
                        }

                        nrOfResultColumns = HistoryParameterSet.GetHistoryOutputColumnCount(outputColumns, HistoryParameterType.Funds, out outputColumnArry);
                    }
                    else if (!e.Parameters.OutputFormatNonFonds.StartsWith("AVG:{"))
                    {
                        // Reached only when the non-fund format does not begin with "AVG:{"; an
                        // empty format falls back to the default non-fund format.
                        if (string.IsNullOrEmpty(e.Parameters.OutputFormatNonFonds))
                        {
                            outputColumns = HistoryParameterSet.DefaultNonFondsOutputFormat;
                        }
                        else
                        {
                            outputColumns = e.Parameters.OutputFormatNonFonds;
                        }

                        nrOfResultColumns = HistoryParameterSet.GetHistoryOutputColumnCount(outputColumns, HistoryParameterType.Standard, out outputColumnArry);
                    }

                    // for non fonds I got also another output format with averages
                    else
                    {
                        // A format beginning with "AVG:{" asks for one row of averages, so its
                        // columns are counted as the StandardAvg type.
                        outputColumns = e.Parameters.OutputFormatNonFonds;
                        nrOfResultColumns = HistoryParameterSet.GetHistoryOutputColumnCount(outputColumns, HistoryParameterType.StandardAvg, out outputColumnArry);
                    }

                    // A column count of zero, for a format naming no known field, writes nothing
                    // at all.
                    if (nrOfResultColumns > 0)
                    {
                        // Dispatch depends only on whether "AVG" appears anywhere in the chosen
                        // format string, not on the branch taken above.
                        if (outputColumns.IndexOf("AVG") != -1)
                        {
                            SetNonFondsDataAvg(e, outputColumns, outputColumnArry, targetCell, nrOfResultColumns);
                        }
                        else
                        {
                            SetNonFondsDataNormal(e, outputColumns, outputColumnArry, targetCell, nrOfResultColumns);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the helpers called above are logged here too, because they are
                // not caught there.
                Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Writes one row a history value below the target cell (beside it, linewise), the column
        /// headings above them in table mode, with the writer of the instrument's kind.
        /// </summary>
        private static void SetNonFondsDataNormal(HistoryDataCompletedEventArgs e, string outputColumns, string[] outputColumnArry, Microsoft.Office.Interop.Excel.Range targetCell, int nrOfResultColumns)
        {
            // The advanced options string carries the layout (linewise or table) and the fill mode
            // for rows marked as filled up.
            bool isLinewise = HistoryParameterSet.IsLinewiseOption(e.Parameters.AdvancedOptions);
            bool fillWithNV = HistoryParameterSet.IsFillOptionNV(e.Parameters.AdvancedOptions);
            bool fillWithEmpty = HistoryParameterSet.IsFillOptionEMPTY(e.Parameters.AdvancedOptions);
            // One array row per history row and nrOfResultColumns columns; the writers below must
            // fill no more columns than the count reports, or the index overflow is logged by
            // SetHistoryData.
            object[,] cellData = new object[e.Values.Count, nrOfResultColumns];

            for (int rowIndex = 0; rowIndex < e.Values.Count; rowIndex++)
            {
                HistoryValues rw = e.Values[rowIndex];
                // The instrument kind picks the column writer; each writer places its columns in a
                // fixed order from index 0.
                if (e.IsLME)
                {
                    SetHistoryCellDataLME(e, outputColumns, fillWithNV, fillWithEmpty, cellData, rowIndex, rw);
                }
                else if (e.IsFonds)
                {
                    // Fund rows get at most three columns, in the order date, issue, redemption,
                    // each present only when the format asks for it.
                    int colIndex = 0;
                    if (HistoryParameterSet.IsDateOutput(outputColumns))
                    {
                        cellData[rowIndex, colIndex++] = rw.time;
                    }
                    if (HistoryParameterSet.IsIssueOutput(outputColumns))
                    {
                        SetCellData(e.Parameters, fillWithNV, fillWithEmpty, rw, rw.issue, cellData, rowIndex, colIndex++);
                    }
                    if (HistoryParameterSet.IsRedemptionOutput(outputColumns))
                    {
                        SetCellData(e.Parameters, fillWithNV, fillWithEmpty, rw, rw.redemption, cellData, rowIndex, colIndex++);
                    }
                }
                else
                {
                    SetHistoryCellDataNonFonds(e, outputColumns, fillWithNV, fillWithEmpty, cellData, rowIndex, rw);
                }
            }

            // The date flag tells the writer whether the first column holds dates and so needs a
            // date number format.
            WriteHistoryCells(e, outputColumnArry, targetCell, isLinewise, cellData, HistoryParameterSet.IsDateOutput(outputColumns));
        }

        /// <summary>
        /// Writes one row holding the average of each requested field (O, H, L, C, V of the
        /// AVG:{...} format) over the rows that carry a value.
        /// </summary>
        private static void SetNonFondsDataAvg(HistoryDataCompletedEventArgs e, string outputColumns, string[] outputColumnArry, Microsoft.Office.Interop.Excel.Range targetCell, int nrOfResultColumns)
        {
            // The field codes listed inside the "AVG:{...}" wrapper of the format.
            List<string> fields = HistoryParameterSet.GetFields(outputColumns, HistoryParameterSet.AVG_START);
            object[,] cellData = new object[1, nrOfResultColumns];
            int colIndex = 0;
            // Output columns always follow this order, whatever order the codes have in the
            // format; a requested code outside these five gets no column.
            foreach (string field in new string[] { "O", "H", "L", "C", "V" })
            {
                if (!fields.Contains(field))
                    continue;
                double sum = 0;
                int count = 0;
                foreach (HistoryValues rw in e.Values)
                {
                    // Picks the row value for the current code; the final fallback reads volume,
                    // reached only for "V" because the loop filters other codes out.
                    double value = field == "O" ? rw.open : field == "H" ? rw.high : field == "L" ? rw.low : field == "C" ? rw.close : rw.volume;
                    // NaN values and filled-up rows are left out of both the sum and the count, so
                    // padding rows do not pull the average down.
                    if (!double.IsNaN(value) && !rw.isFilledUp)
                    {
                        sum += value;
                        count++;
                    }
                }
                // Example: closes 10, NaN and 14 with no filled-up rows give (10 + 14) / 2 = 12.
                // When no row qualifies, the cell gets the #N/A formula instead of dividing by
                // zero.
                cellData[0, colIndex++] = count > 0 ? (object)(sum / count) : functionNV;
            }

            // The date flag is false because an average row has no date column to format.
            WriteHistoryCells(e, outputColumnArry, targetCell, HistoryParameterSet.IsLinewiseOption(e.Parameters.AdvancedOptions), cellData, false);
        }

        /// <summary>
        /// Shared by the history writers: clears old output when asked, writes the table header in
        /// table mode, then assigns the whole data block in one Value2 call.
        /// </summary>
        private static void WriteHistoryCells(HistoryDataCompletedEventArgs e, string[] headings, Microsoft.Office.Interop.Excel.Range targetCell, bool isLinewise, object[,] cellData, bool showDate)
        {
            Microsoft.Office.Interop.Excel.Range dateTimeRange;
            Microsoft.Office.Interop.Excel.Range targetRange;
            int rows = cellData.GetLength(0);
            int columns = cellData.GetLength(1);
            // The two ranges depend on layout and on the number of data rows; see
            // GetDateTimeAndTargetRange for the exact offsets.
            GetDateTimeAndTargetRange(isLinewise, targetCell, rows, columns, out dateTimeRange, out targetRange);

            // Clearing comes before any write, otherwise the new values would be erased. It starts
            // at the first data row, so in table mode the name and heading rows are not cleared.
            if (HistoryParameterSet.IsClearOption(e.Parameters.AdvancedOptions))
            {
                ClearTargetColumns(targetRange, targetCell.Column, targetCell.Column + columns - 1);
            }

            // In table mode the target cell becomes an RTD formula for the instrument's name and
            // the next row gets the headings, so data starts two rows below.
            if (!isLinewise)
            {
                targetCell.Formula = GetRTDField(e.Parameters.Instrument, "49"); // Field for Name;
                // A one-dimensional string array assigned to a one-row range fills it from left to
                // right, one heading a cell.
                targetCell.Worksheet[targetCell.Offset[1, 0], targetCell.Offset[1, columns - 1]].Value2 = headings;
            }

            // With no rows nothing is written, but the header and any clearing above still take
            // effect.
            if (rows > 0)
            {
                targetRange.Value2 = cellData;
                // dateTimeRange is non-null only when there is at least one data row; it covers
                // the first column, which holds the dates.
                if (showDate && dateTimeRange != null)
                {
                    dateTimeRange.NumberFormat = HelperFunctions.GetDateFormatLocal();
                }
            }
        }

        /// <summary>
        /// Computes where history data goes. Table layout starts data two rows below the target
        /// cell (below name and headings); linewise layout starts at the target cell itself. The
        /// date range is the first column of the data block.
        /// </summary>
        private static void GetDateTimeAndTargetRange(bool isLinewise, Microsoft.Office.Interop.Excel.Range targetCell, int dataLength, int resultColumnCount, out Microsoft.Office.Interop.Excel.Range dateTimeRange, out Microsoft.Office.Interop.Excel.Range targetRange)
        {
            dateTimeRange = null;
            targetRange = null;

            if (!isLinewise)
            {
                if (dataLength > 0)
                {
                    // Example: three rows and four columns in table mode give offset rows 2 to 4
                    // by columns 0 to 3 for data, and offset rows 2 to 4 of column 0 for dates.
                    dateTimeRange = targetCell.Worksheet[targetCell.Offset[2, 0], targetCell.Offset[dataLength + 1, 0]];
                    targetRange = targetCell.Worksheet[targetCell.Offset[2, 0], targetCell.Offset[dataLength + 1, resultColumnCount - 1]];
                }
                else
                {
                    // With no data the range runs from offset row 2 back to offset row 1; a range
                    // between two corner cells spans both, so it covers those two rows, and no
                    // date range is set.
                    targetRange = targetCell.Worksheet[targetCell.Offset[2, 0], targetCell.Offset[1, resultColumnCount - 1]];
                }
            }
            else
            {
                if (dataLength > 0)
                {
                    // Linewise: three rows occupy offset rows 0 to 2, starting in the target
                    // cell's own row.
                    dateTimeRange = targetCell.Worksheet[targetCell.Offset[0, 0], targetCell.Offset[dataLength - 1, 0]];
                    targetRange = targetCell.Worksheet[targetCell.Offset[0, 0], targetCell.Offset[dataLength - 1, resultColumnCount - 1]];
                }
                else
                {
                    // Without data the range is just the target cell's row across all result
                    // columns, so clearing still has a row to start from.
                    targetRange = targetCell.Worksheet[targetCell.Offset[0, 0], targetCell.Offset[0, resultColumnCount -1]];
                }
            }
        }

        /// <summary>
        /// Puts one history value into the array and decides between value, #N/A and empty. The
        /// fill-up rule is checked first: the #N/A fill mode wins over the empty mode if both are
        /// set. Only without a fill-up match is the value itself tested for NaN.
        /// </summary>
        private static void SetCellData(IHistoryParameters parameters, bool fillWithNV, bool fillWithEmpty, HistoryValues historyValues, double value, object[,] cellData, int rowIndex, int colIndex)
        {
            // default history functions
            if (parameters.FillData && fillWithNV && historyValues.isFilledUp)
            {
                // A filled-up row under the #N/A fill mode gets #N/A even when it carries a
                // number.
                cellData[rowIndex, colIndex] = functionNV;
            }
            else if (parameters.FillData && fillWithEmpty && historyValues.isFilledUp)
            {   
                //dont set anything, is already empty
            }
            else
            {
                // Double.Equals treats NaN as equal to NaN (unlike ==), so this test does detect a
                // missing value.
                if (!value.Equals(double.NaN))
                {
                    cellData[rowIndex, colIndex] = value;
                }
                else
                {
                    cellData[rowIndex, colIndex] = functionNV;
                }
            }
        }

        /// <summary>
        /// Fills one non-fund history row in the fixed order date, open, high, low, close, volume;
        /// each column is present only when the format names it, and the returned row is the one
        /// passed in.
        /// </summary>
        private static HistoryValues SetHistoryCellDataNonFonds(HistoryDataCompletedEventArgs e, string outputFormat, bool fillWithNV, bool fillWithEmpty, object[,] cellData, int rowIndex, HistoryValues rw)
        {
            // Running column index shared with SetCellDataNonFonds through ref, so each written
            // field moves the next one right.
            int actualColumnIndex = 0;

            // The date is stored as a DateTime; WriteHistoryCells gives this column its date
            // format afterwards.
            if (HistoryParameterSet.IsDateOutput(outputFormat))
            {
                cellData[rowIndex, actualColumnIndex] = rw.time;
                actualColumnIndex++;
            }

            if (HistoryParameterSet.IsOpenOutput(outputFormat))
            {
                // Example: a format asking for date, open and close yields columns date, open,
                // close at indexes 0, 1, 2.
                SetCellDataNonFonds(e.Parameters.FillData, rw.isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.open, rowIndex, ref actualColumnIndex);
            }

            if (HistoryParameterSet.IsHighOutput(outputFormat))
            {
                SetCellDataNonFonds(e.Parameters.FillData, rw.isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.high, rowIndex, ref actualColumnIndex);
            }

            if (HistoryParameterSet.IsLowOutput(outputFormat))
            {
                SetCellDataNonFonds(e.Parameters.FillData, rw.isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.low, rowIndex, ref actualColumnIndex);
            }

            if (HistoryParameterSet.IsCloseOutput(outputFormat))
            {
                SetCellDataNonFonds(e.Parameters.FillData, rw.isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.close, rowIndex, ref actualColumnIndex);
            }

            if (HistoryParameterSet.IsVolumeOutput(outputFormat))
            {
                SetCellDataNonFonds(e.Parameters.FillData, rw.isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.volume, rowIndex, ref actualColumnIndex);
            }

            // Callers ignore this return value; the array is filled in place.
            return rw;
        }

        /// <summary>
        /// Fills one LME history row. Fields are read from the "LME:{...}" list and matched by
        /// their enum descriptions, and columns come out in the fixed order below, whatever order
        /// the list uses.
        /// </summary>
        private static HistoryValues SetHistoryCellDataLME(HistoryDataCompletedEventArgs e, string outputFormat, bool fillWithNV, bool fillWithEmpty, object[,] cellData, int rowIndex, HistoryValues rw)
        {
            int actualColumnIndex = 0;
            bool isFillData = e.Parameters.FillData;
            bool isFilledUp = rw.isFilledUp;

            // List of field descriptions found inside the "LME:{" wrapper of the format string.
            List<string> columns = HistoryParameterSet.GetFields(outputFormat, "LME:{");

            // A requested date goes first as a DateTime, matching the date-format handling in
            // WriteHistoryCells.
            if(columns.Contains(LMEFieldId.Date.ToDescription()))
            {
                cellData[rowIndex, actualColumnIndex] = rw.time;
                actualColumnIndex++;
            }

            if (columns.Contains(LMEFieldId.Provisional_Evaluation.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.provEvaluation, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Final_Evaluation.ToDescription()))
            {
                // The final-evaluation field is filled from the row's interpoClosing value.
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.interpoClosing, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Settlement.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.settlement, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Unofficial_Bid.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.unofficialBid, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Unofficial_Ask.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.unofficialAsk, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Official_Bid.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.officialBid, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Official_Ask.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.officialAsk, rowIndex, ref actualColumnIndex);
            }

            if (columns.Contains(LMEFieldId.Trade.ToDescription()))
            {
                SetCellDataNonFonds(isFillData, isFilledUp, fillWithEmpty, fillWithNV, cellData, rw.trade, rowIndex, ref actualColumnIndex);
            }

            // As with the non-fund writer, the result is written into cellData and the return
            // value goes unused.
            return rw;
        }

        /// <summary>
        /// Same decision as SetCellData, but for callers that pass the flags directly, and it
        /// advances the shared column index afterwards.
        /// </summary>
        private static void SetCellDataNonFonds(bool fillData, bool isFilledUp, bool fillWithEmpty, bool fillWithNV, object[,] cellData, double value, int rowIndex, ref int columnIndex)
        {
            // default history functions
            if (fillData && fillWithNV && isFilledUp)
            {
                // Filled-up row under the #N/A fill mode: #N/A whatever the value.
                cellData[rowIndex, columnIndex] = functionNV;
            }
            else if (fillData && fillWithEmpty && isFilledUp)
            {
                //dont set anything, is already empty
            }
            else
            {
                // NaN detection works through Double.Equals, which reports NaN equal to NaN.
                if (!value.Equals(double.NaN))
                {
                    cellData[rowIndex, columnIndex] = value;
                }
                else
                {
                    cellData[rowIndex, columnIndex] = functionNV;
                }
            }

            // The index advances even when the cell is left empty, so later fields stay in their
            // own columns.
            columnIndex++;
        }

        /// <summary>
        /// Fills nrOfRows array rows from initialRowIndex with placeholder content: optionally a
        /// date column counting up one day a row from dateFrom, then #N/A or empty strings in every
        /// other column.
        /// </summary>
        private static void FillEmptyValueData(object[,] cellData, int initialRowIndex, int nrOfCols, int nrOfRows, bool fillWithNV, bool showDate, DateTime dateFrom)
        {
            for (int rowIndex = 0; rowIndex < nrOfRows; rowIndex++)
            {
                int colIndex = 0;

                if (showDate)
                {
                    // dateFrom is a local copy, so stepping it a day at a time does not affect the
                    // caller. Example: a start date and three rows give that date and the next two
                    // days.
                    cellData[initialRowIndex + rowIndex, 0] = dateFrom;
                    dateFrom = dateFrom.AddDays(1);
                    colIndex++;
                }

                // Starting at colIndex skips the date column when one was written.
                for (int loopCol = colIndex; loopCol < nrOfCols; loopCol++)
                {
                    if (fillWithNV)
                    {
                        cellData[initialRowIndex + rowIndex, loopCol] = functionNV;
                    }
                    else
                    {
                        cellData[initialRowIndex + rowIndex, loopCol] = "";
                    }
                }
            }
        }
        
        /// <summary>
        /// Sets the Intraday Data
        /// </summary>
        /// <param name="e"></param>
        public static void SetIntradayData(global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayCompletedEventArgs e)
        {
            // Failures are logged and not rethrown, like the other public writers.
            try
            {
                // The request parameters travel as the event's UserObject; anything else is
                // ignored.
                if (e.UserObject != null && e.UserObject is global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters)
                {
                    global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters parameters = e.UserObject as global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters;
                    bool directToExcel = false;
                    object targetCellTemp = null;
                    bool isValidTargetCell = false;

                    bool isLinewise = HistoryParameterSet.IsLinewiseOption(parameters.AdvancedOptions);

                    // Unlike the history writers, the target range is not probed through its
                    // Worksheet here; each Add... method fetches it again from TARGET_CELL.
                    if (parameters.TryGetAdditionalParameter("DIRECT_TO_WORKSHEET", out directToExcel) &&
                        parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                    {
                        Microsoft.Office.Interop.Excel.Range targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                        isValidTargetCell = true;
                    }

                    if (isValidTargetCell && directToExcel == true)
                    {
                        int colFrom = 0;
                        int rowFrom = 0;

                        // Tick data and aggregated data use different writers; in both, trade, bid
                        // and ask blocks are placed side by side from left to right in that order.
                        if (parameters.IsTickData)
                        {
                            int countColumnsInsertedTrade = 0;
                            int countColumnsInsertedBid = 0;
                            int countColumnsInsertedAsk = 0;

                            if (parameters.WithTrade)
                            {
                                AddTickDataToWorksheet(parameters, colFrom, rowFrom, e.TradeValues, TickDataType.Trade, out countColumnsInsertedTrade);

                                // Table mode leaves one empty column between blocks. Example:
                                // trade with 3 columns and bid with 2 gives trade at 0 to 2, bid
                                // at 4 to 5 and ask starting at 7; linewise packs them at 0, 3 and
                                // 5.
                                colFrom += isLinewise ? countColumnsInsertedTrade : countColumnsInsertedTrade + 1;
                            }

                            if (parameters.WithBid)
                            {
                                AddTickDataToWorksheet(parameters, colFrom, rowFrom, e.BidValues, TickDataType.BestBid, out countColumnsInsertedBid);

                                colFrom += isLinewise ? countColumnsInsertedBid : countColumnsInsertedBid + 1;
                            }

                            if (parameters.WithAsk)
                            {
                                AddTickDataToWorksheet(parameters, colFrom, rowFrom, e.AskValues, TickDataType.BestAsk, out countColumnsInsertedAsk);

                                colFrom += isLinewise ? countColumnsInsertedAsk : countColumnsInsertedAsk + 1;
                            }
                        }
                        else // Aggregated
                        {
                            // Every block starts at row offset 0; only the column offset changes.
                            int offset = 0;
                            if (parameters.WithTrade)
                            {
                                AddDataToWorksheet(parameters, colFrom, offset, e.TradeValues, TickDataType.Trade);
                                // Aggregated blocks follow each other without a spacer column in
                                // either layout.
                                colFrom += GetAggregatedIntradayColumnsInfo(parameters, TickDataType.Trade).CountColumns;
                            }

                            if (parameters.WithBid)
                            {
                                AddDataToWorksheet(parameters, colFrom, offset, e.BidValues, TickDataType.BestBid);
                                colFrom += GetAggregatedIntradayColumnsInfo(parameters, TickDataType.BestBid).CountColumns;
                            }

                            if (parameters.WithAsk)
                            {
                                AddDataToWorksheet(parameters, colFrom, offset, e.AskValues, TickDataType.BestAsk);
                                colFrom += GetAggregatedIntradayColumnsInfo(parameters, TickDataType.BestAsk).CountColumns;
                            }
                        }

                        // Reached only after all requested blocks were written without an
                        // exception.
                        Logger.Instance.Debug("Die Intradaydaten wurden erfolgreich eingefügt.");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Writes one row a request below the target cell of its formula: the requested fields
        /// (RequestedFields, "OT;OB;OA" style codes; the close of bid, ask and trade when none is
        /// given) in their order.
        /// </summary>
        public static void SetIntradayAggregatedData(IntradayAggregatedCompletedEventArgs e)
        {
            try
            {
                // One item a request; each finds its own target cell through its own parameter
                // set.
                foreach (global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData data in e.Values)
                {
                    object targetCellTemp = null;
                    IntradayParameterAggregatedSet parameters = data.IntradayParameterAggregatedSet;
                    // Items without parameters or without a Range in TARGET_CELL are skipped and
                    // the rest still processed.
                    if (parameters == null || !parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) || !(targetCellTemp is Microsoft.Office.Interop.Excel.Range))
                        continue;

                    List<AggregatedFieldId> fields = new List<AggregatedFieldId>();
                    // With no requested fields, three columns are written: close bid, close ask,
                    // close trade.
                    if (string.IsNullOrEmpty(parameters.RequestedFields))
                    {
                        fields.AddRange(new[] { AggregatedFieldId.CloseBid, AggregatedFieldId.CloseAsk, AggregatedFieldId.CloseTrade });
                    }
                    else
                    {
                        // Codes are ';'-separated, empty entries dropped and spaces trimmed, then
                        // matched to AggregatedFieldId by description. The try encloses the whole
                        // loop, so a failure on one item leaves the remaining items unwritten.
                        foreach (string code in parameters.RequestedFields.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            fields.Add(code.Trim().GetValueFromDescription<AggregatedFieldId>());
                        }
                    }

                    // One row with a column per field, in the requested order.
                    object[,] cellData = new object[1, fields.Count];
                    for (int i = 0; i < fields.Count; i++)
                    {
                        cellData[0, i] = GetValue(fields[i], data);
                    }
                    Microsoft.Office.Interop.Excel.Range targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                    // The range runs from the target cell across fields.Count columns, matching
                    // the 1 x n array.
                    targetCell.Worksheet[targetCell, targetCell.Offset[0, fields.Count - 1]].Value2 = cellData;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Writes the members of the index one a row from the target cell down.
        /// </summary>
        public static void SetIndexCompositionData(IndexCompositionCompletedEventArgs e)
        {
            try
            {
                object targetCellTemp = null;
                // An empty instrument list writes nothing, which also keeps the Offset below from
                // going negative.
                if (e.Instruments.Count > 0 && e.Parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                {
                    Microsoft.Office.Interop.Excel.Range targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                    object[,] cellData = new object[e.Instruments.Count, 1];
                    for (int i = 0; i < e.Instruments.Count; i++)
                    {
                        cellData[i, 0] = e.Instruments[i];
                    }
                    // Example: five instruments fill the target cell and the four cells below it.
                    targetCell.Worksheet[targetCell, targetCell.Offset[e.Instruments.Count - 1, 0]].Value2 = cellData;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Writes the yield curve from the target cell on: one row a term, its term and its yield
        /// (#N/A where the curve has no value).
        /// </summary>
        public static void SetYieldStructureData(YieldStructureCompletedEventArgs e)
        {
            try
            {
                object targetCellTemp = null;
                // A null or empty structure, or a missing target, writes nothing.
                if (e.Structure != null && e.Structure.Count > 0 && e.Parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                {
                    Microsoft.Office.Interop.Excel.Range targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                    object[,] cellData = new object[e.Structure.Count, 2];
                    for (int i = 0; i < e.Structure.Count; i++)
                    {
                        cellData[i, 0] = e.Structure[i].Term;
                        // The cast to object is needed so both arms of the conditional share a
                        // type; missing values become the #N/A formula.
                        cellData[i, 1] = e.Structure[i].IsNullValue ? (object)functionNV : (double)e.Structure[i].Value;
                    }
                    // Two columns, term and yield, for as many rows as the structure has entries.
                    targetCell.Worksheet[targetCell, targetCell.Offset[e.Structure.Count - 1, 1]].Value2 = cellData;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Error(ex);
            }
        }

        /// <summary>
        /// Maps one field flag to the matching value of an aggregated data item. The checks run in
        /// this order and the first flag whose bits are all set in field wins.
        /// </summary>
        private static object GetValue(AggregatedFieldId field, global::Galsato.DataAnalyticsXL.Data.Web.Data.IntradayAggregatedData data)
        {
            if ((field & AggregatedFieldId.OpenBid) == AggregatedFieldId.OpenBid)
            {
                return data.OpenBid;
            }
            else if ((field & AggregatedFieldId.OpenAsk) == AggregatedFieldId.OpenAsk)
            {
                return data.OpenAsk;
            }
            else if ((field & AggregatedFieldId.OpenTrade) == AggregatedFieldId.OpenTrade)
            {
                return data.OpenTrade;
            }
            else if ((field & AggregatedFieldId.CloseBid) == AggregatedFieldId.CloseBid)
            {
                return data.LastBid;
            }
            else if ((field & AggregatedFieldId.CloseAsk) == AggregatedFieldId.CloseAsk)
            {
                return data.LastAsk;
            }
            else if ((field & AggregatedFieldId.CloseTrade) == AggregatedFieldId.CloseTrade)
            {
                return data.LastTrade;
            }
            else if ((field & AggregatedFieldId.LowBid) == AggregatedFieldId.LowBid)
            {
                return data.LowBid;
            }
            else if ((field & AggregatedFieldId.LowAsk) == AggregatedFieldId.LowAsk)
            {
                return data.LowAsk;
            }
            else if ((field & AggregatedFieldId.LowTrade) == AggregatedFieldId.LowTrade)
            {
                return data.LowTrade;
            }
            else if ((field & AggregatedFieldId.HighBid) == AggregatedFieldId.HighBid)
            {
                return data.HighBid;
            }
            else if ((field & AggregatedFieldId.HighAsk) == AggregatedFieldId.HighAsk)
            {
                return data.HighAsk;
            }
            else if ((field & AggregatedFieldId.HighTrade) == AggregatedFieldId.HighTrade)
            {
                return data.HighTrade;
            }
            else if ((field & AggregatedFieldId.VolumeBid) == AggregatedFieldId.VolumeBid)
            {
                return data.VolumeBid;
            }
            else if ((field & AggregatedFieldId.VolumeAsk) == AggregatedFieldId.VolumeAsk)
            {
                return data.VolumeAsk;
            }
            else if ((field & AggregatedFieldId.VolumeTrade) == AggregatedFieldId.VolumeTrade)
            {
                return data.VolumeTrade;
            }

            // A field matching none of the flags gives an empty string, which writes a blank cell.
            return "";
        }

        /// <summary>
        /// Column count and output format of one tick type, as worked out by
        /// GetAggregatedIntradayColumnsInfo.
        /// </summary>
        private class AggregatedColumnInfo
        {
            public int CountColumns;
            public string OutputFormat;
        }

        /// <summary>
        /// Picks the output format for a tick type, using the parameter's own format when set and
        /// the default for that type otherwise; unknown tick types use the trade default.
        /// </summary>
        private static AggregatedColumnInfo GetAggregatedIntradayColumnsInfo(global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters parameters, TickDataType tickDataType)
        {
            AggregatedColumnInfo info = new AggregatedColumnInfo();
            string outputFormat = string.Empty;

            switch (tickDataType)
            {
                case TickDataType.Trade:
                    if (!string.IsNullOrEmpty(parameters.OutputFormatTrade))
                    {
                        outputFormat = parameters.OutputFormatTrade;
                    }
                    else
                    {
                        outputFormat = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatTrade;
                    }
                    break;
                case TickDataType.BestBid:
                    if (!string.IsNullOrEmpty(parameters.OutputFormatBid))
                    {
                        outputFormat = parameters.OutputFormatBid;
                    }
                    else
                    {
                        outputFormat = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatBid;
                    }
                    break;
                case TickDataType.BestAsk:
                    if (!string.IsNullOrEmpty(parameters.OutputFormatAsk))
                    {
                        outputFormat = parameters.OutputFormatAsk;
                    }
                    else
                    {
                        outputFormat = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatAsk;
                    }
                    break;
                default:
                    outputFormat = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.DefaultOutputFormatTrade;
                    break;
            }

            // Each character of the format counts as one column, so a three-character format gives
            // three columns.
            info.CountColumns = outputFormat.Length;
            info.OutputFormat = outputFormat;

            return info;
        }

        /// <summary>
        /// Adds intraday tick data to the worksheet
        /// </summary>
        /// <param name="columnFrom">The column in the worksheet where to start adding data</param>
        /// <param name="values">The tick data</param>
        private static void AddTickDataToWorksheet(global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters parameters, int columnFrom, int rowFrom, List<AggregatedTradeValue> values, TickDataType tickDataType, out int insertedColumns)
        {
            // Stays 0 when there is no usable target, so the caller advances its column offset by
            // nothing (linewise) or by the spacer only (table mode).
            insertedColumns = 0;
            Microsoft.Office.Interop.Excel.Range targetCell = null;
            object targetCellTemp = null;
            bool isValidTargetCell = false;

            // The target comes from TARGET_CELL again; an invalid one writes nothing.
            if (parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
            {
                targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                isValidTargetCell = true;
            }

            if (isValidTargetCell)
            {
                AggregatedColumnInfo info = GetAggregatedIntradayColumnsInfo(parameters, tickDataType);

                int countColumnsToInsert = info.CountColumns;
                // The reported width is the format length, even if some of its characters match
                // none of the four column checks; such columns stay empty.
                insertedColumns = countColumnsToInsert;

                string outputFormat = info.OutputFormat;

                bool insertTime = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsTimeOutput(outputFormat);
                bool insertLast = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsCloseOutput(outputFormat);
                bool insertVolume = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsVolumeOutput(outputFormat);

                bool isLinewise = AdvancedOptionsHelper.IsLinewiseOption(parameters.AdvancedOptions);

                // The high-low column is written when the format asks for high-low or for high.
                bool insertHighLow = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsHighLowOutput(outputFormat) || global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsHighOutput(outputFormat);
                
                Microsoft.Office.Interop.Excel.Range entireRange;
                Microsoft.Office.Interop.Excel.Range timeRange;
                Microsoft.Office.Interop.Excel.Range targetRange = null;

                if (isLinewise)
                {
                    // Linewise: the block starts at rowFrom and is at least one row tall even with
                    // no ticks, so the clear has a range. Example: 5 ticks and 3 columns give
                    // offset rows 0 to 4 by columns columnFrom to columnFrom + 2.
                    entireRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + Math.Max(values.Count, 1)) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    timeRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + Math.Max(values.Count, 1)) - 1, columnFrom]];
                }
                else
                {
                    // Table mode: data starts two rows below the block's header rows.
                    entireRange = targetCell.Worksheet[targetCell.Offset[2 + rowFrom, columnFrom], targetCell.Offset[(2 + rowFrom + values.Count) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    // targetRange spans the header rows plus data and is used only for the
                    // optional table autoformat below.
                    targetRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + values.Count + 2) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    timeRange = targetCell.Worksheet[targetCell.Offset[2 + rowFrom, columnFrom], targetCell.Offset[(2 + rowFrom + values.Count) - 1, columnFrom]];
                }

                bool clear = AdvancedOptionsHelper.IsClearOption(parameters.AdvancedOptions);

                if (clear)
                {
                    // Clearing covers only this block's columns, from its first data row down to
                    // the last used row of the sheet.
                    ClearTargetColumns(entireRange, targetCell.Column + columnFrom, targetCell.Column + columnFrom + countColumnsToInsert - 1);
                }

                // Linewise keeps at least one row, matching entireRange; table mode has exactly
                // one row a tick.
                object[,] cellData = new object[isLinewise ? Math.Max(values.Count, 1) : values.Count, countColumnsToInsert];

                int index = 0;

                // set output strings
                foreach (AggregatedTradeValue rw in values)
                {
                    int colIndex = 0;

                    if (insertTime)
                    {
                        // Times are stored as OLE Automation date numbers so Excel treats them as
                        // date-time serials, then formatted below.
                        cellData[index, colIndex] = rw.time.ToOADate();
                        colIndex++;
                    }

                    if (insertLast)
                    {
                        cellData[index, colIndex] = rw.last;
                        colIndex++;
                    }

                    if (insertVolume)
                    {
                        cellData[index, colIndex] = rw.volume;
                        colIndex++;
                    }

                    if (insertHighLow)
                    {
                        cellData[index, colIndex] = rw.highLow;
                        colIndex++;
                    }

                    index++;
                }

                // Table mode: name formula at the block's top-left, tick type name beside it,
                // column headings in the next row.
                if (!isLinewise)
                {
                    Microsoft.Office.Interop.Excel.Range headerRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[rowFrom, columnFrom]];
                    string rtdField = GetRTDField(parameters.Instrument, "49"); // Field for Name;
                    headerRange.Formula = rtdField;

                    // The enum member name labels the block, for example Trade.
                    headerRange.Offset[0, 1].Value2 = tickDataType.ToString();

                    // The heading row spans the block width; heading texts follow the same order
                    // as the data columns.
                    Microsoft.Office.Interop.Excel.Range headerRangeColumns = targetCell.Worksheet[targetCell.Offset[rowFrom + 1, columnFrom], targetCell.Offset[rowFrom + 1, columnFrom + (countColumnsToInsert - 1)]];
                    string[] headerColumnNames = new string[countColumnsToInsert];

                    int columnCounter = 0;

                    if (insertTime)
                    {
                        headerColumnNames[columnCounter] = "Time";
                        columnCounter++;
                    }

                    if (insertLast)
                    {
                        headerColumnNames[columnCounter] = "Last";
                        columnCounter++;
                    }

                    if (insertVolume)
                    {
                        headerColumnNames[columnCounter] = "Volume";
                        columnCounter++;
                    }

                    if (insertHighLow)
                    {
                        headerColumnNames[columnCounter] = "High/Low";
                        columnCounter++;
                    }

                    headerRangeColumns.Value2 = headerColumnNames;
                }

                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(entireRange.Worksheet, "Activate");
                // The worksheet is activated before the block is written in one Value2 assignment.
                entireRange.Value2 = cellData;

                if (insertTime)
                {
                    // Only the first column holds times, so only it gets the local time format.
                    timeRange.NumberFormat = HelperFunctions.GetTimeFormatLocal(true);
                }

                // targetRange exists only in table mode, so the autoformat applies to table output
                // and only when the add-in setting allows it.
                if (targetRange != null && ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Settings.AutoFormatIntraday)
                {
                    ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(targetRange, "AutoFormat", XlRangeAutoFormat.xlRangeAutoFormatTable1, Type.Missing, Type.Missing, XlHAlign.xlHAlignCenter, Type.Missing, Type.Missing, false);
                }
            }
        }

        /// <summary>
        /// Sets all Value to the worksheet
        /// </summary>
        /// <param name="columnFrom"></param>
        /// <param name="values"></param>
        private static void AddDataToWorksheet(global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayParameters parameters, int columnFrom, int rowFrom, List<AggregatedTradeValue> values, TickDataType tickDataType)
        {
            // Aggregated counterpart of AddTickDataToWorksheet: same ranges, clearing and header
            // layout, with open, high, low, close and volume columns.
            Microsoft.Office.Interop.Excel.Range targetCell = null;
            object targetCellTemp = null;
            bool isValidTargetCell = false;

            if (parameters.TryGetAdditionalParameter("TARGET_CELL", out targetCellTemp) && targetCellTemp is Microsoft.Office.Interop.Excel.Range)
            {
                targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;
                isValidTargetCell = true;
            }

            if (isValidTargetCell)
            {
                // Width and format come from the same helper the caller uses to advance colFrom,
                // so consecutive blocks stay aligned.
                AggregatedColumnInfo info = GetAggregatedIntradayColumnsInfo(parameters, tickDataType);

                int countColumnsToInsert = info.CountColumns;
                string outputFormat = info.OutputFormat;
                
                bool insertTime = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsTimeOutput(outputFormat);
                bool insertOpen = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsOpenOutput(outputFormat);
                bool insertHigh = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsHighOutput(outputFormat);
                bool insertLow = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsLowOutput(outputFormat);
                bool insertClose = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsCloseOutput(outputFormat);
                bool insertVolume = global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet.IsVolumeOutput(outputFormat);

                bool isLinewise = AdvancedOptionsHelper.IsLinewiseOption(parameters.AdvancedOptions);

                Microsoft.Office.Interop.Excel.Range entireRange;
                Microsoft.Office.Interop.Excel.Range timeRange;
                Microsoft.Office.Interop.Excel.Range targetRange = null;

                // Example in table mode: 10 bars and 6 columns give data at offset rows 2 to 11
                // and a formatted area from row 0 to row 11.
                if (isLinewise)
                {
                    entireRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + Math.Max(values.Count, 1)) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    timeRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + Math.Max(values.Count, 1)) - 1, columnFrom]];
                }
                else
                {
                    entireRange = targetCell.Worksheet[targetCell.Offset[2 + rowFrom, columnFrom], targetCell.Offset[(2 + rowFrom + values.Count) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    targetRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[(rowFrom + values.Count + 2) - 1, columnFrom + (countColumnsToInsert - 1)]];
                    timeRange = targetCell.Worksheet[targetCell.Offset[2 + rowFrom, columnFrom], targetCell.Offset[(2 + rowFrom + values.Count) - 1, columnFrom]];
                }

                bool clear = AdvancedOptionsHelper.IsClearOption(parameters.AdvancedOptions);

                if (clear)
                {
                    ClearTargetColumns(entireRange, targetCell.Column + columnFrom, targetCell.Column + columnFrom + countColumnsToInsert - 1);
                }

                // Same row rule as the tick writer: at least one row linewise, exactly one a bar
                // in table mode.
                object[,] cellData = new object[isLinewise ? Math.Max(values.Count, 1) : values.Count, countColumnsToInsert];

                int index = 0;

                // set output strings
                foreach (AggregatedTradeValue rw in values)
                {
                    int colIndex = 0;

                    if (insertTime)
                    {
                        cellData[index, colIndex] = rw.time.ToOADate();
                        colIndex++;
                    }

                    if (insertOpen)
                    {
                        cellData[index, colIndex] = rw.Open;
                        colIndex++;
                    }

                    if (insertHigh)
                    {
                        cellData[index, colIndex] = rw.High;
                        colIndex++;
                    }

                    if (insertLow)
                    {
                        cellData[index, colIndex] = rw.Low;
                        colIndex++;
                    }

                    if (insertClose)
                    {
                        cellData[index, colIndex] = rw.Close;
                        colIndex++;
                    }

                    if (insertVolume)
                    {
                        cellData[index, colIndex] = rw.volume;
                        colIndex++;
                    }

                    index++;
                }

                // The header mirrors the data columns; a column from the format that matches none
                // of the checks keeps a null heading.
                if (!isLinewise)
                {
                    Microsoft.Office.Interop.Excel.Range headerRange = targetCell.Worksheet[targetCell.Offset[rowFrom, columnFrom], targetCell.Offset[rowFrom, columnFrom]];
                    string rtdField = GetRTDField(parameters.Instrument, "49"); // Field for Name;
                    headerRange.Formula = rtdField;
                    headerRange.Offset[0, 1].Value2 = tickDataType.ToString();

                    Microsoft.Office.Interop.Excel.Range headerRangeColumns = targetCell.Worksheet[targetCell.Offset[rowFrom + 1, columnFrom], targetCell.Offset[rowFrom + 1, columnFrom + (countColumnsToInsert - 1)]];
                    string[] headerColumnNames = new string[countColumnsToInsert];
                    int headerIndex = 0;

                    if (insertTime)
                    {
                        headerColumnNames[headerIndex] = "Time";
                        headerIndex++;
                    }

                    if (insertOpen)
                    {
                        headerColumnNames[headerIndex] = "Open";
                        headerIndex++;
                    }

                    if (insertHigh)
                    {
                        headerColumnNames[headerIndex] = "High";
                        headerIndex++;
                    }

                    if (insertLow)
                    {
                        headerColumnNames[headerIndex] = "Low";
                        headerIndex++;
                    }

                    if (insertClose)
                    {
                        headerColumnNames[headerIndex] = "Close";
                        headerIndex++;
                    }

                    if (insertVolume)
                    {
                        headerColumnNames[headerIndex] = "Volume";
                        headerIndex++;
                    }

                    headerRangeColumns.Value2 = headerColumnNames;
                    headerRange.Formula = rtdField; // HeaderRange 2 times (line above resets the formula)
                }

                ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(entireRange.Worksheet, "Activate");
                // Writes the whole bar block at once after the header.
                entireRange.Value2 = cellData;

                if (insertTime)
                {
                    timeRange.NumberFormat = HelperFunctions.GetTimeFormatLocal(true);
                }

                if (targetRange != null && ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).Settings.AutoFormatIntraday)
                {
                    ((IExcelAddin)ExcelContributionAddin.ContributionAddinInstance).InvokeMethod1033(targetRange, "AutoFormat", XlRangeAutoFormat.xlRangeAutoFormatTable1, Type.Missing, Type.Missing, XlHAlign.xlHAlignCenter, Type.Missing, Type.Missing, false);
                }
            }
        }

        /// <summary>
        /// Builds a formula that calls the add-in's RTD function with the server name, an empty
        /// second argument, the instrument and a field id, so Excel keeps the cell live.
        /// </summary>
        private static string GetRTDField(string instrument, string fieldId)
        {
            return "=" + global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.RTDFunction + "(\"marketmanager.rtd\",,\"" + instrument + "\",\"" + fieldId + "\")";
        }

        /// <summary>
        /// Clears the contents of columns minColumn to maxColumn from targetRange's first row down
        /// to the last row of the sheet's used range; formats stay, only contents go.
        /// </summary>
        private static void ClearTargetColumns(Microsoft.Office.Interop.Excel.Range targetRange, int minColumn, int maxColumn)
        {
            Microsoft.Office.Interop.Excel.Range usedRangeWorksheet = ExcelInvokeHelper.GetProperty1033(targetRange.Worksheet, "UsedRange") as Microsoft.Office.Interop.Excel.Range;

            if (usedRangeWorksheet != null)
            {
                int maxRow = 0;

                // The loop keeps the largest row number in the used range, which is the last used
                // row.
                foreach (Microsoft.Office.Interop.Excel.Range usedRange in usedRangeWorksheet.Rows)
                {
                    maxRow = Math.Max(maxRow, usedRange.Row);
                }

                // Nothing is cleared when the used range ends above the target row. Example:
                // target row 5, used range ending at row 40, columns 3 to 6 clears that block from
                // row 5 to row 40.
                if (maxRow >= targetRange.Row)
                {
                    string startCellRef = ExcelHelper.GetCellReferenceFromColumnRow(minColumn, targetRange.Row);
                    string endCellRef = ExcelHelper.GetCellReferenceFromColumnRow(maxColumn, maxRow);

                    // The corner references come from the column and row numbers.
                    Microsoft.Office.Interop.Excel.Range clearContentRange = targetRange.Worksheet[startCellRef, endCellRef];

                    if (clearContentRange != null)
                    {
                        ExcelInvokeHelper.InvokeMethod1033(clearContentRange, "ClearContents");
                    }
                }
            }
        }

        #region "Document Property Handling"

        /// <summary>
        /// Generates a unique key
        /// </summary>
        /// <returns>The unique key</returns>
        public static string GetUniqueKey()
        {
            // A GUID has 16 bytes, which Base64 turns into 24 characters ending in "==".
            string base64Guid = System.Convert.ToBase64String(Guid.NewGuid().ToByteArray());

            // Replace '=' and '+', which might be a bit (URL) problematic
            return base64Guid.Replace("=", "").Replace("+", "");
        }

        /// <summary>
        /// Read DocumentProperty from Workbook
        /// </summary>
        /// <param name="propertyName">Name to Read</param>
        /// <returns>Value</returns>
        public static string ReadDocumentProperty(string propertyName)
        {
            // Properties are scanned by name in the active workbook; the first match returns its
            // value as text.
            foreach (DocumentProperty prop in (DocumentProperties)global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.ExcelApp.ActiveWorkbook.CustomDocumentProperties)
            {
                if (prop.Name == propertyName)
                {
                    return prop.Value.ToString();
                }
            }

            // Null means no custom property of that name exists.
            return null;
        }

        /// <summary>
        /// Integer variant of ReadDocumentProperty; int.MinValue is returned when the property is
        /// absent, so callers can tell it apart from a stored 0.
        /// </summary>
        public static int ReadDocumentPropertyAsInt(string propertyName)
        {
            int value = int.MinValue;
            
            foreach (DocumentProperty prop in (DocumentProperties)global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.ExcelApp.ActiveWorkbook.CustomDocumentProperties)
            {
                if (prop.Name == propertyName)
                {
                    // The property value is converted to int on assignment, and the method returns
                    // at the first matching name.
                    int v = prop.Value;

                    return v;
                }
            }

            return value;
        }
        #endregion

        /// <summary>
        /// Sets an chain result
        /// </summary>
        /// <param name="e">The received chains with their target parameters</param>
        public static void SetChainData(ChainReveivedEventArgs e)
        {
            // A null event writes nothing.
            if (e != null)
            {
                // Each chain is paired with every chain request listed under the same key, so one
                // chain result can fill several target cells.
                foreach (string key in e.Chain.Keys)
                {
                    Chain ch = e.Chain[key];

                    foreach (Data.UDF.ChainParameter udfChain in e.ChainParameter[key])
                    {
                        // Failures are caught a request at a time, so one broken target does not
                        // stop the other requests.
                        try
                        {
                            Microsoft.Office.Interop.Excel.Range targetCell = null;
                            object targetCellTemp = udfChain.TargetCell;
                            bool isValidTargetCell = false;

                            if (targetCellTemp is Microsoft.Office.Interop.Excel.Range)
                            {
                                targetCell = (Microsoft.Office.Interop.Excel.Range)targetCellTemp;

                                // Probe the stored range; a COMException while reading its
                                // Worksheet leaves the target invalid and skips this request.
                                try
                                {
                                    // if worksheet is null, the COMException was thrown and target range is no more valid
                                    Worksheet ws = targetCell.Worksheet;
                                    isValidTargetCell = true;
                                }
                                catch (System.Runtime.InteropServices.COMException vbaEx)
                                {
                                    DetailedCOMException ex = new DetailedCOMException(vbaEx);
                                    if (ex.Is_VBA_E_OBJECT_NULL)
                                    {
                                        isValidTargetCell = false;
                                    }
                                }
                            }

                            // The block width is one symbol column plus one column a field id.
                            // Example: two field ids give three columns.
                            if (isValidTargetCell && ch.Elements != null)
                            {
                                Microsoft.Office.Interop.Excel.Range ch_targetRange;

                                // Determine the row and column count.
                                int numColumns = 1 + udfChain.FieldIds.Length;
                                bool isLinewise = AdvancedOptionsHelper.IsLinewiseOption(udfChain.AdvancedOptions);
                                bool isClear = AdvancedOptionsHelper.IsClearOption(udfChain.AdvancedOptions);

                                if (isLinewise)
                                {
                                    // Linewise: the clear starts at the target row itself, where
                                    // the chain name is written.
                                    ch_targetRange = targetCell.Worksheet[targetCell, targetCell.Offset[0, numColumns - 1]];

                                    if (isClear)
                                    {
                                        ClearTargetColumns(ch_targetRange, targetCell.Column, targetCell.Offset[0, numColumns - 1].Column);
                                    }
                                }
                                else
                                {
                                    // Table mode: the clear starts two rows down, leaving the name
                                    // and heading rows to be overwritten directly.
                                    ch_targetRange = targetCell.Worksheet[targetCell.Offset[2, 0], targetCell.Offset[2, numColumns - 1]];

                                    if (isClear)
                                    {
                                        ClearTargetColumns(ch_targetRange, targetCell.Offset[2, 0].Column, targetCell.Offset[2, numColumns - 1].Column);
                                    }
                                }

                                int actColumnIndex = 0;
                                int actRowIndex = 0;

                                // create data for headings
                                object[,] cellData = new object[1, 1];
                                // The chain name always goes into the target cell, in both
                                // layouts.
                                cellData[0, 0] = ch.Name;
                                ch_targetRange = udfChain.TargetCell.Worksheet[udfChain.TargetCell.Offset[0, 0], udfChain.TargetCell.Offset[0, 0]];
                                // Writes go through HandleSheetAction; the error handlers here are
                                // empty, so a failed write leaves no message.
                                ExcelContributionAddin.ContributionAddinInstance.HandleSheetAction(() =>
                                {
                                    ch_targetRange.Value2 = cellData;
                                }, ex =>
                                {
                                });

                                // Headings only in table mode: "Symbol" first, then each field's
                                // display name.
                                if (!isLinewise)
                                {
                                    cellData = new object[1, numColumns];
                                    cellData[actRowIndex, actColumnIndex++] = "Symbol";

                                    foreach (string id in udfChain.FieldIds)
                                    {
                                        FieldMetaData meta = MainUi.Instance.DataCore.GetFieldMetaData(id);

                                        // A field id without metadata is labelled "n/a" so the
                                        // heading row keeps its width.
                                        cellData[actRowIndex, actColumnIndex++] = meta != null ? meta.Name : "n/a";
                                    }

                                    ch_targetRange = udfChain.TargetCell.Worksheet[udfChain.TargetCell.Offset[1, 0], udfChain.TargetCell.Offset[1, numColumns - 1]];
                                    ExcelContributionAddin.ContributionAddinInstance.HandleSheetAction(() =>
                                    {
                                        ch_targetRange.Value2 = cellData;
                                    }, ex =>
                                    {
                                    });
                                }

                                actRowIndex = 0;
                                actColumnIndex = 0;

                                // One row a chain element, each with the symbol followed by a live
                                // RTD formula for every field id.
                                cellData = new object[ch.Elements?.Count ?? 1, numColumns];

                                if (ch.Elements != null)
                                {
                                    foreach (string element in ch.Elements)
                                    {
                                        // Each row restarts at column 0 after the previous one,
                                        // because actColumnIndex is reset after the row.
                                        cellData[actRowIndex, actColumnIndex++] = element;

                                        foreach (string id in udfChain.FieldIds)
                                        {
                                            cellData[actRowIndex, actColumnIndex++] = GetRTDField(element, id);
                                        }

                                        actRowIndex++;
                                        actColumnIndex = 0;
                                    }

                                    if (!isLinewise)
                                    {
                                        // Table mode: data from offset row 2. Example: 3 elements
                                        // and 3 columns fill offset rows 2 to 4, columns 0 to 2.
                                        ch_targetRange = udfChain.TargetCell.Worksheet[udfChain.TargetCell.Offset[2, 0], udfChain.TargetCell.Offset[1 + cellData.GetLength(0), numColumns - 1]];
                                    }
                                    else
                                    {
                                        // Linewise: data starts one row below the chain name, so 3
                                        // elements fill offset rows 1 to 3.
                                        ch_targetRange = udfChain.TargetCell.Worksheet[udfChain.TargetCell.Offset[1, 0], udfChain.TargetCell.Offset[cellData.GetLength(0), numColumns - 1]];
                                    }

                                    ExcelContributionAddin.ContributionAddinInstance.HandleSheetAction(() =>
                                    {
                                        ch_targetRange.Value2 = cellData;
                                    }, ex =>
                                    {
                                    });
                                }
                                
                                // The status message is only added for a chain flagged valid; the
                                // cells are written either way.
                                if (ch.IsValid)
                                {
                                    global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, "Chain '" + ch.Symbol + "' " + global::Galsato.DataAnalyticsXL.UI.ExcelAddin.Instance.TranslateWithCurrentCulture("PROCESSED")));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is traced with the chain and stack trace, and the loop
                            // goes on with the next request.
                            Trace.WriteLine("Error occured while execution galsatoChain for chain" + udfChain.Chain + ": " + ex.StackTrace);
                        }
                    }
                }
            }
        }
    }
}
