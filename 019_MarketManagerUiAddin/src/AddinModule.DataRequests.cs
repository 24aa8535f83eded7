/*
 * Exposes COM-visible entry points that refresh web-fed worksheet data (history, index
 * composition, yield structure, chains, Convensys) and report how many requests of each type are
 * pending or failed. Public methods check IsConnected first and then hand off to private workers.
 * Those workers reset the tracked request info for their type and run the helper functions that
 * issue requests. The completion and failure handlers later write results to sheets and refresh
 * that same request info, which keeps the counters current. The Convensys path builds input data
 * per sheet, writes one header row as an array, and then fills the rows below it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Update;
using MarketManager.Ui.Addin.Helpers;
using MarketManager.Ui.Addin.Interfaces;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Data.Web.Events;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Convensys;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Xls;
using Galsato.DataAnalyticsXL.UI.Controls;
using ObroVik.MSO;
using Excel = Microsoft.Office.Interop.Excel;

namespace MarketManager.Ui.Addin
{
    public partial class AddinModule : ADXAddinModule, IContributionExcelAddin
    {
        /// <summary>
        /// Creates the container lazily on first call, so later calls return the same instance.
        /// </summary>
        public override System.ComponentModel.IContainer GetContainer()
        {
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            return components;
        }

        [ComRegisterFunction()]
        public static void AddinRegister(Type t)
        {
            // Registration errors are shown in a message box and swallowed, so the registering
            // process does not see an exception.
            try
            {
                ADXAddinModule.ADXRegister(t);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// returns the directory in which the addin is located 
        /// </summary>
        /// <returns>current binary directory </returns>
        private static string GetExecutablePath()
        {
            // Resolves the folder from the file location of the assembly running this code.
            FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            return fileInfo.DirectoryName;
        }

        [ComUnregisterFunction()]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        /// <summary>
        /// Returns Excel Application Object
        /// </summary>
        public Excel.Application ExcelApp
        {
            get
            {
                // The as-cast yields null when the host is not Excel.
                return HostApplication as Excel.Application;
            }
        }

        [ComVisible(false)]
        private void adxRibbonButton1_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            // Goes through the public overload, so nothing happens unless connected, and all
            // worksheets are refreshed.
            RefreshHistoryData();
        }

        /// <summary>
        /// Each counter returns -1 when not connected, so callers can tell "no connection" apart
        /// from zero requests.
        /// </summary>
        [ComVisible(true)]
        public int OutstandingHistoryDataRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.HistoryData).Count; 
            return -1;
        }

        [ComVisible(true)]
        public int FailedHistoryDataRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetFailedRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.HistoryData).Count;
            return -1;
        }

        [ComVisible(true)]
        public int OutstandingIntradayDataRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IntradayData).Count;
            return -1;
        }

        [ComVisible(true)]
        public int FailedIntradayDataRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetFailedRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IntradayData).Count;
            return -1;
        }

        [ComVisible(true)]
        public int OutstandingIndexCompositionRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition).Count;
            return -1;
        }

        [ComVisible(true)]
        public int FailedIndexCompositionRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetFailedRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition).Count;
            return -1;
        }


        [ComVisible(true)]
        public int OutstandingYieldStructureRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetCurrentRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.YieldStructure).Count;
            return -1;
        }

        [ComVisible(true)]
        public int FailedIndexYieldStructureRequests()
        {
            if (IsConnected())
                return WebRequestHelper.GetFailedRequestsFromType(RunningRequestInfo.RequestInfoTypeEnum.YieldStructure).Count;
            return -1;
        }

        [ComVisible(true)]
        public bool IsConnected()
        {
            // Both the connection flag and the RTD permission must hold; either one false disables
            // every gated entry point.
            return (connected && m_isRtdPermissioned);
        }
        
        [ComVisible(true)]
        public void RefreshConvensys(bool onlyWorksheet, bool ignoreSymbolRange = false, bool checkForSymbolCol = true)
        {
            // Needs Convensys permission, a connection and at least one worksheet; otherwise the
            // call returns without doing anything.
            if (IsConvensysPermissioned && this.IsConnected() && HelperFunctions.WorksheetsInActiveWorkbook.Count > 0)
            {
              
                // Remembers the active sheet, because the loop below activates each sheet in turn
                // and must restore the user's view afterwards.
                int oriActiveSheet = ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook.ActiveSheet.Index;
                Sheets worksheets = ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook.Worksheets;
                if (onlyWorksheet)
                {
                    // Single-sheet mode skips a protected sheet silently and never reports an
                    // error.
                    if (!ConvensysExcelHelper.IsWorksheetProtected())
                    {
                        RefreshConvensysOnSheet(ignoreSymbolRange,checkForSymbolCol);
                    }
                    return;
                }

                // Excel interop collections are 1-based. Each sheet is activated first because
                // RefreshConvensysOnSheet reads the active sheet, for example its name in error
                // text.
                for (int i = 1; i <= worksheets.Count; i++)
                {
                    worksheets[i].Activate();
                    if (!ConvensysExcelHelper.IsWorksheetProtected())
                    {
                           if (!RefreshConvensysOnSheet(ignoreSymbolRange, checkForSymbolCol))
                            {
                            // The first sheet that fails stops the whole run; its errors have
                            // already been shown, and the original sheet is restored before
                            // returning.
                            worksheets[oriActiveSheet].Activate();
                            return;
                            }
                    }
                }

                worksheets[oriActiveSheet].Activate();
            }
        }

        private bool RefreshConvensysOnSheet(bool ignoreSymbolRange = false, bool checkForSymbolCol = true) {
            ConvensysInputData ciD = ConvensysExcelHelper.CreateConvensysInputData(ignoreSymbolRange);
            // Returns true when the sheet was handled or deliberately skipped, and false when
            // errors were shown and the caller should stop.
            int errors = ciD.Errors.Count;
            if (errors == 0)
            {
                RefreshConvensysData(ciD, ignoreSymbolRange, checkForSymbolCol);
                return true;
            }
            else if (errors == 1 && !checkForSymbolCol)
            {
                if (ciD.Errors[0].IndexOf("Keine Spalte mit Funktion") != -1
                    || ciD.Errors[0].IndexOf("No symbol column defined with functon") != -1)
                {
                    return true;
                }
            }

            // The stop notice and the sheet name are inserted at positions 0 and 1 so they head
            // the error list ahead of the collected errors.
            ciD.Errors.Insert(0, Resources.Addin.ERROR_CONVENSYS_STOPPED);
            ciD.Errors.Insert(1, Resources.Addin.ERROR_ON_SHEET + " '" + ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook.ActiveSheet.Name + "'");
            ShowConvensysErrors(ciD);
            return false;
        }

        private void ShowConvensysErrors(ConvensysInputData ciD)
        {
            // Builds one text with a bullet line per error, shows it in a dialog, and logs the
            // same text at Info level.
            if (ciD.HasErrors())
            {
                var errors = ciD.Errors;
                var temp = Resources.Addin.CONVENSYS_DATA_NOT_COMPLETE + Environment.NewLine + Environment.NewLine;
                foreach (var errorString in errors)
                {
                    temp += "- " + errorString + Environment.NewLine;
                }
                MessageBox.Show(temp, Resources.Addin.WINDOWHEADER_INPUT_ERROR);
                AppUtils.Logger.Info(
                    "Fehler beim Erstellen der Convensys-Eingabedaten: " + temp);
                return;
            }
        }

        private void RefreshConvensysData(ConvensysInputData ciD, bool ignoreSymbolRange = false, bool checkForSymbolCol = true)
        {
            // Guards against callers passing input data that already contains errors.
            if (ciD.HasErrors())
            {
                ShowConvensysErrors(ciD);
                return;
            }

            // Historical mode rewrites the header row and the data rows; otherwise only
            // ActualizeJustConv runs on the symbol range.
            if(ciD.Historical)
            {
                //update Convensys data
                var symbols = ConvensysExcelHelper.CollectSymbolsOnSheet(ciD.SymbolRange);
                // Name and ISIN columns sit left of the symbol column, so the header starts that
                // many columns earlier. Example: symbol in column 4 with both enabled puts the
                // header start at column 2 (B).
                int addCellsForHeader = 0;
                if (ciD.IsInsertName)
                {
                    ++addCellsForHeader; 
                }
                if (ciD.IsInsertIsin)
                {
                    ++addCellsForHeader;
                }

                int column = ciD.SymbolRange.Column - addCellsForHeader;
                Excel.Range cellRange = ExcelApp.Range[ExcelHelper.GetColumnLetter(column) + ciD.SymbolRange.Row];
                // Widens the start cell to NrOfCols cells on the same row, matching the width of
                // the array written below.
                cellRange = cellRange.Worksheet.Range[cellRange.Offset[0, 0], cellRange.Offset[0, ciD.NrOfCols - 1]];

                //now set data
                object[,] cellData = new object[1, ciD.NrOfCols];
                // Each header setter writes at colIndex and advances it, so the order of the calls
                // fixes the column order.
                int colIndex = 0;
                SetConvensysHeaders(cellData, ciD, symbols.Count, ref colIndex);

                // endIndex marks the slot after the period columns: one per year, or three per
                // year (Q1–Q3). Example: colIndex 4 and DiffYears 3 gives 7 in year mode and 13
                // otherwise.
                int endIndex = colIndex;
                if (ciD.IsYear())
                {
                    endIndex = colIndex + ciD.DiffYears;
                    SetConvensysHeadersYears(cellData, ciD, ref colIndex);
                }
                else
                {
                    endIndex = colIndex + (ciD.DiffYears * 3);
                    SetConvensysHeadersOther(cellData, ciD, ref colIndex);
                }

                //set convensys fields
                if (ciD.ConvensysFields.Count > 0)
                {
                    // Skips one slot, leaving an empty column between the period headers and the
                    // Convensys fields. Example: endIndex 7 puts the first field at index 8.
                    // NrOfCols must be large enough for these indexes.
                    endIndex++;
                    foreach (var convensysField in ciD.ConvensysFields)
                    {
                        cellData[0, endIndex++] = convensysField;
                    }
                }

                // Assigning the whole 2-D array writes the header row in one interop call.
                cellRange.Value2 = cellData;

                //now fill the rows below the header row
                ConvensysExcelHelper.UpdateSheet((ciD.SymbolRange.Row + 1), symbols, ciD);
            }
            else
            {
                ActualizeJustConv(ciD.SymbolRange);
            }
        }

        private void SetConvensysHeaders(object[,] cellData, ConvensysInputData ciD, int nrOfSymbols, ref int colIndex)
        {
            // Clears the entire rows from the header row through one row per symbol. Example:
            // header row 5 with 10 symbols clears rows 5–15.
            if (ciD.IsClearRow)
            {
                ExcelApp.Range["A" + ciD.SymbolRange.Row, "A" + (ciD.SymbolRange.Row + nrOfSymbols)].EntireRow.Clear();
            }

            if (ciD.IsInsertName)
            {
                cellData[0, colIndex++] = TranslateWithCurrentCulture("TEXT_AKTIE");
            }

            if (ciD.IsInsertIsin)
            {
                cellData[0, colIndex++] = TranslateWithCurrentCulture("TEXT_ISIN");
            }

            // The symbol column header is a formula, not translated text.
            cellData[0, colIndex++] = "=galsatoSymbol()";

            if (ciD.IsInsertLastPrice)
            {
                cellData[0, colIndex++] = TranslateWithCurrentCulture("TEXT_PX_LAST");
            }

            // The years label is always written and directly precedes the period columns.
            cellData[0, colIndex++] = TranslateWithCurrentCulture("TEXT_JAHRE");
        }

        private void SetConvensysHeadersYears(object[,] cellData, ConvensysInputData ciD, ref int colIndex)
        {
            // Sort "C" counts up from YearFrom; any other value counts down from YearTo. Example
            // with DiffYears 3: YearFrom, YearFrom+1, YearFrom+2 versus YearTo, YearTo-1,
            // YearTo-2.
            for (int year = 0; year < ciD.DiffYears; year++)
            {
                if ("C".Equals(ciD.Sort))
                {
                    // Concatenation with "" makes the header value a string rather than a number.
                    cellData[0, colIndex + year] = "" + (ciD.YearFrom + year);
                }
                else
                {
                    cellData[0, colIndex + year] = "" + (ciD.YearTo - year);
                }
            }
        }

        private void SetConvensysHeadersOther(object[,] cellData, ConvensysInputData ciD, ref int colIndex)
        {
            // The start year is YearTo only for sort "R" and YearFrom otherwise; the direction of
            // later years is chosen separately by the "C" check below.
            int j = ciD.YearFrom;
            if ("R".Equals(ciD.Sort))
            {
                j = ciD.YearTo;
            }
            // Writes three columns per year. The post-increment or post-decrement on the Q3 line
            // prints the current year and then moves on. Example with "C", YearFrom Y and
            // DiffYears 2: Y/Q1, Y/Q2, Y/Q3, Y+1/Q1, Y+1/Q2, Y+1/Q3.
            for (int year = 0; year < (ciD.DiffYears * 3); year += 3)
            {
                cellData[0, colIndex + year] = "" + j + "/Q1";
                cellData[0, colIndex + year + 1] = "" + j + "/Q2";
                if ("C".Equals(ciD.Sort))
                {
                    cellData[0, colIndex + year + 2] = "" + (j++) + "/Q3";
                }
                else
                {
                    cellData[0, colIndex + year + 2] = "" + (j--) + "/Q3";
                }
            }
        }

        [ComVisible(true)]
        public void RefreshHistoryData()
        {
            // Passing false refreshes history functions on all worksheets, while the ActiveSheet
            // variant passes true.
            if (IsConnected())
                RefreshHistoryData(false);
        }

        [ComVisible(true)]
        public void RefreshChains(bool onlyCurrentWorksheet)
        {
            // Chain refresh is delegated entirely to chainMonitor and does not reset request info.
            if (IsConnected())
                chainMonitor.RefreshChains(onlyCurrentWorksheet);
        }

        [ComVisible(true)]
        public void RefreshHistoryDataOnActiveSheet()
        {
            if (IsConnected())
                RefreshHistoryData(true);
        }

        [ComVisible(false)]
        private void RefreshHistoryData(bool onlyCurrentWorksheet)
        {
            try
            {
                // Tracked history requests are reset before new ones are issued, so the
                // outstanding and failed counters describe only this refresh. Exceptions are
                // logged and not rethrown to the COM caller.
                ExcelContributionAddin.ContributionAddinInstance.ResetWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.HistoryData);
                HelperFunctions.ExecuteGalsatoHistorieFunction(onlyCurrentWorksheet);
                HelperFunctions.ExecuteGalsatoHistorie2Function(onlyCurrentWorksheet);

            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        [ComVisible(true)]
        public void RefreshIndexComposition()
        {
            // Status display is off for both public index-composition entry points.
            if (IsConnected())
                RefreshIndexComposition(false, false);
        }

        [ComVisible(true)]
        public void RefreshIndexCompositionOnActiveSheet()
        {
            if (IsConnected())
                RefreshIndexComposition(true, false);
        }

        [ComVisible(false)]
        private void RefreshIndexComposition(bool onlyCurrentWorksheet, bool showStatus)
        {
            try
            {
                // Resets index-composition tracking first, in the same order as the history
                // refresh.
                ExcelContributionAddin.ContributionAddinInstance.ResetWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition);
                HelperFunctions.ExecuteGalsatoIndexCompositionFunction(onlyCurrentWorksheet, showStatus);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        [ComVisible(true)]
        public void RefreshYieldStructure()
        {
            if (IsConnected())
                RefreshYieldStructure(false, false);
        }

        [ComVisible(true)]
        public void RefreshYieldStructureOnActiveSheet()
        {
            if (IsConnected())
                RefreshYieldStructure(true, false);
        }

        [ComVisible(false)]
        private void RefreshYieldStructure(bool onlyCurrentWorksheet, bool showStatus)
        {
            // Yield structure also needs interest-rate permission; without it the call does
            // nothing and logs nothing.
            if (m_isInterestRateStructurePermissioned)
            {
                try
                {
                    ExcelContributionAddin.ContributionAddinInstance.ResetWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.YieldStructure);
                    HelperFunctions.ExecuteGalsatoYieldStructureFunction(onlyCurrentWorksheet, showStatus);
                }
                catch (Exception ex)
                {
                    AppUtils.Logger.Info(ex);
                }
            }
        }

        /// <summary>
        /// Runs when a history request completes: it writes the data to the sheet and then
        /// refreshes request info so the outstanding count drops.
        /// </summary>
        private void ProcessHistoryData(object sender, HistoryDataCompletedEventArgs e)
        {
            try
            {
                AppUtils.Logger.Info(
                    "Die historischen Daten für das Instrument '" + e.Parameters.Instrument +
                    "' wurden erfolgreich abgerufen.");
                WorksheetHelper.SetHistoryData(e);
                ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.HistoryData);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// A failed history request updates the counters, posts an error status message to the
        /// user, and logs the failure.
        /// </summary>
        private void ProcessFailedHistoryData(object sender, HistoryDataFailedEventArgs e)
        {
            ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.HistoryData);
            ExcelAddin.Instance.AddMessage(new StatusMessage(MessageType.Error, "History data could not be refreshed for " + e.Parameters.Instrument));
            AppUtils.Logger.Info("Die historischen Daten für das Instrument '" + e.Parameters.Instrument + "' konnten nicht abgerufen werden.");
        }

        private void ProcessChainData(object sender, ChainReveivedEventArgs e)
        {
            // Chain data is written directly, with no logging or exception handling around it.
            WorksheetHelper.SetChainData(e);
        }

        /// <summary>
        /// Mirrors ProcessHistoryData for index compositions: it logs, writes to the sheet, then
        /// refreshes the request counters.
        /// </summary>
        private void ProcessIndexComposition(object sender, IndexCompositionCompletedEventArgs e)
        {
            try
            {
                AppUtils.Logger.Info("Die Indexzusammensetzung für das Instrument '" + e.Parameters.Instrument + "' wurde erfolgreich abgerufen.");
                WorksheetHelper.SetIndexCompositionData(e);
                ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition);
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info(ex);
            }
        }

        private void ProcessIndexCompositionFailed(object sender, IndexCompositionFailedEventArgs e)
        {
            // Unlike the history failure handler, this one only refreshes counters and logs; no
            // status message is posted.
            ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(RunningRequestInfo.RequestInfoTypeEnum.IndexComposition);
            AppUtils.Logger.Info("Die Indexzusammensetzung für das Instrument '" + e.Parameter.Instrument + "' konnte nicht abgerufen werden.");
        }

    }
}
