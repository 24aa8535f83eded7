/*
 * Static helpers that connect the add-in to the running Excel application: they build per-machine
 * and per-user data folders from the assembly's company and product attributes, expose the open
 * workbooks, sheets and active cell, and locate cells whose formulas call the add-in's worksheet
 * functions. For each function type, a search collects the matching cells; a per-cell method then
 * parses the formula, fills a web parameter set stamped by AddAuthentication, subscribes handlers
 * on a fresh WebRequestHelper, posts a status message and starts the request. The completion and
 * failure handlers do not write to the sheet themselves; each wraps sender and event args in a
 * CommandQueueEntry and enqueues it on the shared
 * ExcelContributionAddin.ContributionAddinInstance. Every Excel access goes through that instance
 * or ExcelAddin.Instance, so both must exist before any member here is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Galsato.DataAnalyticsXL.Data.Web;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.UI;

using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Data;
using Galsato.DataAnalyticsXL.UI.Xls;
using ExcelAddin = Galsato.DataAnalyticsXL.UI.ExcelAddin;
using Range = Microsoft.Office.Interop.Excel.Range;

using MarketManager.Ui.Addin.Data;
using MarketManager.Ui.Addin.Data.UDF;

namespace MarketManager.Ui.Addin.Helpers
{
	[ComVisible(false)]
	public partial class HelperFunctions
	{
#region Properties

		#region public static string CommonAppDataPath
		/// <summary>
		/// Machine-wide folder laid out as CommonApplicationData\Company\Product, with the two
		/// inner names read from this assembly's attributes; nothing here creates the folder.
		/// </summary>
		public static string CommonAppDataPath
		{
			get
			{
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AssemblyCompanyName), AssemblyProductName);
			}
		}		
		#endregion

		#region public static string UserAppDataPath
		/// <summary>
		/// Same layout as CommonAppDataPath but under the per-user roaming ApplicationData folder,
		/// so each Windows user gets separate data.
		/// </summary>
		public static string UserAppDataPath
		{
			get
			{
				return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AssemblyCompanyName), AssemblyProductName);
			}
		}
		#endregion

		#region AssemblyProductName

		/// <summary>
		/// The executing assembly must carry AssemblyProductAttribute, because the looked-up
		/// attribute is cast and dereferenced with no check.
		/// </summary>
		public static string AssemblyProductName
		{
			get
			{
				return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute))).Product;
			}
		}
		#endregion

		#region AssemblyCompanyName

		/// <summary>
		/// Same lookup as AssemblyProductName, for AssemblyCompanyAttribute; both path properties
		/// depend on it.
		/// </summary>
		public static string AssemblyCompanyName
		{
			get
			{
				return ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(Assembly.GetExecutingAssembly(), typeof(AssemblyCompanyAttribute))).Company;
			}
		}
		#endregion
		
		#region private static Workbooks Workbooks
		/// <summary>
		/// The Workbooks collection of the Excel application held by the contribution add-in; every
		/// workbook-wide search below starts from here.
		/// </summary>
		private static Microsoft.Office.Interop.Excel.Workbooks Workbooks
		{
			get
			{
				return ExcelContributionAddin.ContributionAddinInstance.ExcelApp.Workbooks;
			}
		}
		#endregion

		#region public static List<Worksheet> WorksheetsInAllWorkbooks
		/// <summary>
		/// Flattens every worksheet of every open workbook into one list, ordered by workbook and
		/// then by sheet; an empty list comes back when Workbooks is null. Chart sheets are not
		/// included because only each workbook's Worksheets collection is walked.
		/// </summary>
		public static List<Worksheet> WorksheetsInAllWorkbooks
		{
			get
			{
				List<Worksheet> worksheets = new List<Worksheet>();
				if (Workbooks != null)
				{
					// Workbooks is enumerated as plain objects and each one is cast to Workbook
					// before its sheets are read.
					foreach (object workbookObj in Workbooks)
					{
						foreach (Worksheet sheet in ((Workbook)workbookObj).Worksheets)
						{
							worksheets.Add(sheet);
						}
					}
				}
				return worksheets;
			}
		}
		#endregion

		#region public static List<Worksheet> WorksheetsInActiveWorkbook
		/// <summary>
		/// Worksheets of the active workbook only, in tab order; an empty list when Excel has no
		/// active workbook, for example when every workbook is closed.
		/// </summary>
		public static List<Worksheet> WorksheetsInActiveWorkbook
		{
			get
			{
				Workbook activeWorkbook = ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook;
				List<Worksheet> worksheets = new List<Worksheet>();
				if (activeWorkbook != null)
				{
					foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in activeWorkbook.Worksheets)
					{
						worksheets.Add(sheet);
					}
				}
				return worksheets;
			}
		}
		#endregion

		#region public static Workbook ActiveWorkbook
		/// <summary>
		/// Read live from Excel on every access, so the value follows whatever the user activates
		/// between calls.
		/// </summary>
		public static Workbook ActiveWorkbook
		{
			get { return ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook; }
		}
		#endregion

		#region public static Worksheet ActiveWorksheet
		/// <summary>
		/// The active sheet of the application, returned as a Worksheet.
		/// </summary>
		public static Worksheet ActiveWorksheet
		{
			get { return ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveSheet; }
		}
		#endregion

		#region public Microsoft.Office.Interop.Excel.Range ActiveCell

		/// <summary>
		/// Read through the en-US call helper; the "as" cast turns any non-Range result into null,
		/// so callers must handle a null cell.
		/// </summary>
		public static Microsoft.Office.Interop.Excel.Range ActiveCell
		{
			get
			{
				Microsoft.Office.Interop.Excel.Range range = global::Galsato.DataAnalyticsXL.UI.Xls.ExcelInvokeHelper.GetProperty1033(ExcelContributionAddin.ContributionAddinInstance.ExcelApp, "ActiveCell") as Microsoft.Office.Interop.Excel.Range;
				return range;
			}
		}
		#endregion

		#region public static bool IsAddinOperational
		public static bool IsAddinOperational
		{
			get
			{
                // Evaluates to true only when the contribution add-in instance exists and reports
                // IsInitialised; a missing instance yields false instead of an exception.
                return (ExcelContributionAddin.ContributionAddinInstance != null && (ExcelContributionAddin.ContributionAddinInstance == null || ExcelContributionAddin.ContributionAddinInstance.IsInitialised));
			}
		}
		#endregion

#endregion Properties

#region Methods

		#region GetCellReferenceFromColumnRow

		/// <summary>
		/// Joins the column letter from ExcelHelper with the row number, so if GetColumnLetter(3)
		/// gives "C", column 3 and row 7 produce "C7".
		/// </summary>
		public static string GetCellReferenceFromColumnRow(int column, int row)
		{
			return global::Galsato.DataAnalyticsXL.UI.Xls.ExcelHelper.GetColumnLetter(column) + row;
		}

		#endregion GetCellReferenceFromColumnRow

		#region Date/Time methods

		#region GetDefaultDateTimeFormatLocal
		/// <summary>
		/// This method and the three below forward to ExcelLocaleHelper unchanged, passing any
		/// useAmPm flag straight through; they exist so callers in this add-in need only this
		/// class.
		/// </summary>
		public static String GetDefaultDateTimeFormatLocal()
		{
			return global::Galsato.DataAnalyticsXL.UI.Xls.ExcelLocaleHelper.GetDefaultDateTimeFormatLocal();
		}
		#endregion

		#region GetDateTimeFormatLocal
		public static String GetDateTimeFormatLocal(bool useAmPm)
		{
			return global::Galsato.DataAnalyticsXL.UI.Xls.ExcelLocaleHelper.GetDateTimeFormatLocal(useAmPm);
		}
		#endregion

		#region GetDateFormatLocal
		public static String GetDateFormatLocal()
		{
			return global::Galsato.DataAnalyticsXL.UI.Xls.ExcelLocaleHelper.GetDateFormatLocal();
		}
		#endregion

		#region GetTimeFormatLocal
		public static String GetTimeFormatLocal(bool useAmPm)
		{
			return global::Galsato.DataAnalyticsXL.UI.Xls.ExcelLocaleHelper.GetTimeFormatLocal(useAmPm);
		}
		#endregion

		#endregion Date/Time methods

		#region Excel methods/helpers

		#region GetRangeAsA1String
		/// <summary>
		/// Calls Range.AddressLocal with RowAbsolute and ColumnAbsolute true, A1 style and External
		/// true, so the result carries absolute markers plus the workbook and sheet prefix, for
		/// example "[Book1]Sheet1!$A$1". FindGalsatoFunction compares addresses built the same way.
		/// </summary>
		public static string GetRangeAsA1String(Microsoft.Office.Interop.Excel.Range functionRange)
		{
			return ExcelContributionAddin.ContributionAddinInstance.InvokeMethodInfo1033(functionRange, typeof(Microsoft.Office.Interop.Excel.Range), "get_AddressLocal", true, true, XlReferenceStyle.xlA1, true, null) as string;
		}
		#endregion

		#region GetValue2FormulaArrayFromRange
		/// <summary>
		/// Gives callers a two-dimensional array for both values whatever the range size, so they
		/// can always index with two indices.
		/// </summary>
		public static Value2FormulaArray GetValue2FormulaArrayFromRange(Microsoft.Office.Interop.Excel.Range range)
		{
			Value2FormulaArray result = new Value2FormulaArray();


			// Both values are read through the en-US call helper so that formulas come back in
			// English function names and separators.
			object value2 = ExcelContributionAddin.ContributionAddinInstance.GetProperty1033(range, "Value2");
			object formula = ExcelContributionAddin.ContributionAddinInstance.GetProperty1033(range, "Formula");

			// Excel returns an array only for a multi-cell range; a single cell yields a scalar.
			if (value2 is Array)
			{
				result.Value2 = value2 as Array;
			}
			else
			{
				// The wrapper is zero-based with its value at [0,0], whereas arrays from Excel
				// start at index 1, so callers should read bounds with GetLowerBound rather than
				// assume either base.
				result.Value2 = new object[1,1];
				result.Value2.SetValue(value2, new int[] { 0, 0 });
			}
			if (formula is Array)
			{
				result.Formula = formula as Array;
			}
			else
			{
				// Same wrapping as for Value2, so Formula and Value2 always have matching rank.
				result.Formula = new object[1, 1];
				result.Formula.SetValue(formula, new int[] { 0, 0 });
			}


			return result;
		}
		#endregion GetValue2FormulaArrayFromRange

		#region FindGalsatoFunction

		/// <summary>
		/// Searches only the active sheet and returns an empty list when no workbook is active, so
		/// callers need no null check.
		/// </summary>
		public static List<Range> FindGalsatoFunctionInActiveWorksheet(string partialFunctionName)
		{
			if (ActiveWorkbook != null)
			{
				List<Worksheet> sheetsToSearch = new List<Worksheet>() { ActiveWorksheet };
				return FindGalsatoFunction(partialFunctionName, sheetsToSearch);
			}
			return new List<Range>();
		}

		/// <summary>
		/// Wraps a single sheet in a list so it takes the same path as the multi-sheet searches.
		/// </summary>
		public static List<Range> FindGalsatoFunction(string partialFunctionName, Worksheet sheetToSearch)
		{
			List<Worksheet> sheetsToSearch = new List<Worksheet>() { sheetToSearch };
			return FindGalsatoFunction(partialFunctionName, sheetsToSearch);
		}

		/// <summary>
		/// Searches every worksheet of the active workbook, leaving other open workbooks out.
		/// </summary>
		public static List<Range> FindGalsatoFunctionInActiveWorkbook(string partialFunctionName)
		{
			List<Worksheet> sheetsToSearch = WorksheetsInActiveWorkbook;
			return FindGalsatoFunction(partialFunctionName, sheetsToSearch);
		}

		/// <summary>
		/// Searches every worksheet of every open workbook, in the order WorksheetsInAllWorkbooks
		/// returns them.
		/// </summary>
		public static List<Range> FindGalsatoFunctionInAllWorkbooks(string partialFunctionName)
		{
			List<Worksheet> sheetsToSearch = WorksheetsInAllWorkbooks;
			return FindGalsatoFunction(partialFunctionName, sheetsToSearch);
		}

		/// <summary>
		/// Runs the range search over each sheet's whole Cells range and concatenates the hits
		/// sheet by sheet.
		/// </summary>
		private static List<Range> FindGalsatoFunction(string partialFunctionName, List<Worksheet> sheetsToSearch)
		{
			List<Range> resultRange = new List<Range>();

      for (int sheetIndexToSearch = 0; sheetIndexToSearch < sheetsToSearch.Count; sheetIndexToSearch++)
      {
        Range rangeToSearch = sheetsToSearch[sheetIndexToSearch].Cells;

        resultRange.AddRange(FindGalsatoFunction(partialFunctionName, rangeToSearch));
      }

			return resultRange;
		}

		/// <summary>
		/// Two matching rules apply depending on the range size. A single cell matches only when
		/// its formula text starts with "=" followed by the name, compared case-sensitively. A
		/// larger range uses Excel's Find over formulas with partial matching and MatchCase false,
		/// so a cell also matches when the name appears anywhere in its formula, such as inside a
		/// SUM, in any letter case.
		/// </summary>
		public static List<Range> FindGalsatoFunction(string partialFunctionName, Range searchRange)
		{
			List<Range> res = new List<Range>();
			object missing = System.Type.Missing;

			if (searchRange.Rows.Count == 1 && searchRange.Columns.Count == 1)
			{
				string formula = searchRange.Formula as string;

				if (!string.IsNullOrEmpty(formula))
				{
					// StartsWith needs the exact prefix, so a formula with a space after "=" or
					// different casing of the name is not matched.
					if (formula.StartsWith("=" + partialFunctionName))
					{
						res.Add(searchRange);
					}
				}
			}
			else if (searchRange.Rows.Count > 1 || searchRange.Columns.Count > 1)
			{
				Microsoft.Office.Interop.Excel.Range firstResultRange = null;
				Microsoft.Office.Interop.Excel.Range range = null;

				// The arguments map to What, After, LookIn, LookAt, SearchOrder, SearchDirection,
				// MatchCase, MatchByte and SearchFormat; Excel keeps LookIn, LookAt and
				// SearchOrder from one Find call to the next, which is why they are set explicitly
				// here.
				range = global::Galsato.DataAnalyticsXL.UI.Xls.ExcelInvokeHelper.InvokeMethod1033(searchRange, "Find", partialFunctionName,
					missing, XlFindLookIn.xlFormulas, XlLookAt.xlPart, missing, missing, false, missing, missing) as Microsoft.Office.Interop.Excel.Range;

				string firstRange = String.Empty;

				// Excel's Find wraps around the range. For example, with hits at B2 and D5, B2 is
				// recorded as the first address and added, FindNext returns D5, which is added,
				// then FindNext returns B2 again, its address equals the first, and the loop ends
				// with [B2, D5].
				while (range != null)
				{
					// break if we are back at the start of our search
					if (firstResultRange == null)
					{
						firstResultRange = range;
						firstRange = firstResultRange.get_AddressLocal(missing, missing, XlReferenceStyle.xlA1, missing, missing);
						// The first address is taken in the same absolute, external A1 form as
						// curRange below, so the two strings are equal exactly when Find has come
						// back to the same cell.
						firstRange = ExcelContributionAddin.ContributionAddinInstance.InvokeMethodInfo1033(firstResultRange, typeof(Microsoft.Office.Interop.Excel.Range), "get_AddressLocal", true, true, XlReferenceStyle.xlA1, true, null) as string;
					}
					else
					{
						string curRange = ExcelContributionAddin.ContributionAddinInstance.InvokeMethodInfo1033(range, typeof(Microsoft.Office.Interop.Excel.Range), "get_AddressLocal", true, true, XlReferenceStyle.xlA1, true, null) as string;

						if (firstRange.Equals(curRange))
						{
							break;
						}
					}

					// Only cells that did not close the cycle get added, so the first hit appears
					// once.
					res.Add(range);

					Range preRange = range;

					// FindNext continues from the previous hit using the settings of the Find call
					// above.
					range = global::Galsato.DataAnalyticsXL.UI.Xls.ExcelInvokeHelper.InvokeMethod1033(searchRange, "FindNext", range) as Microsoft.Office.Interop.Excel.Range;

					// Stops when FindNext returns the very cell it was given, identified by sheet
					// index, row and column; this ends the loop when the search does not advance.
					if (preRange.Worksheet.Index == range.Worksheet.Index &&
						preRange.Row == range.Row &&
						preRange.Column == range.Column)
					{
						break;
					}
				}

			}

			return res;
		}

		/// <summary>
		/// Scope choice: the active sheet when onlyCurrentWorksheet is true, otherwise all sheets
		/// of the active workbook; other open workbooks are never searched here.
		/// </summary>
		public static List<Microsoft.Office.Interop.Excel.Range> FindGalsatoFunction(bool onlyCurrentWorksheet, string functionName)
		{		
			if (onlyCurrentWorksheet)
				return FindGalsatoFunctionInActiveWorksheet(functionName);
			else
				return FindGalsatoFunctionInActiveWorkbook(functionName);
		}

		#endregion
		
		#region GetRange

		/// <summary>
		/// Asks the application's Range property to resolve the text through the en-US helper. A
		/// true result means only that the call did not throw; range holds the result cast to
		/// Range. On an exception the method traces it and returns false with range left null.
		/// </summary>
		public static bool GetRange(string rangeAsStringA1Local, out Microsoft.Office.Interop.Excel.Range range)
		{
			range = null;
			bool valid = false;

			try
			{
				range = ExcelContributionAddin.ContributionAddinInstance.InvokeMethodInfo1033(ExcelContributionAddin.ContributionAddinInstance.ExcelApp, typeof(Microsoft.Office.Interop.Excel._Application), "get_Range", rangeAsStringA1Local, System.Type.Missing) as Microsoft.Office.Interop.Excel.Range;


				valid = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);

			}

			return valid;
		}
		/// <summary>
		/// This method will execute a macro
		/// </summary>
		/// <param name="oRunArgs">The array of arguments to execute the macro with</param>
		public static void RunMacro(object[] oRunArgs)
		{
			try
			{
				// Each non-null argument is traced before the call, so the trace output shows what
				// was passed to Application.Run.
				if (oRunArgs != null)
				{
					foreach (object obj in oRunArgs)
					{
						if (obj != null) Trace.WriteLine(obj.ToString());
					}
				}
				
				// Exceptions are not handled inside this helper, so they reach the catch block
				// below.
				ExcelContributionAddin.ContributionAddinInstance.
					  InvokeMethod1033WithoutExceptionHandling(
						ExcelAddin.Instance.ExcelApp, "Run", oRunArgs
					  );
			}
			catch (Exception ex)
			{
				// A message box appears only when the exception wraps a COMException, showing its
				// source and message; any other exception is swallowed without a trace.
				if (ex.InnerException != null &&
					ex.InnerException is System.Runtime.InteropServices.COMException)
					MessageBox.Show(ex.InnerException.Source + Environment.NewLine + ex.InnerException.Message, "galsato data analytics XL - Run Macro");
			}
		}

		
		/// <summary>
		/// Same call as RunMacro, with a header line in the trace and no catch, so every exception
		/// reaches the caller.
		/// </summary>
		public static void RunMacroWithoutExceptionHandling(object[] oRunArgs)
		{
			Trace.WriteLine("Run Macro with params: ");
			if (oRunArgs != null)
			{
				foreach (object obj in oRunArgs)
				{
					if (obj != null) Trace.WriteLine(obj.ToString());
				}
			}
			ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033WithoutExceptionHandling(ExcelAddin.Instance.ExcelApp, "Run", oRunArgs);
		}
		#endregion
		
		#endregion Excel methods/helpers
		
#region Execute GALSATO functions
		#region ExecuteGalsatoHistorieFunction

		/// <summary>
		/// Scans the active workbook sheet by sheet, skipping all but the active sheet when
		/// onlyCurrentWorksheet is true. Each cell whose formula parses as history parameters gets
		/// its own WebRequestHelper and request, written directly from the formula's target cell.
		/// </summary>
		public static void ExecuteGalsatoHistorieFunction(bool onlyCurrentWorksheet)
		{
			Sheets sheets = ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook.Worksheets;
			// The Sheets collection is 1-based, hence the loop from 1 to Count inclusive.
			for (int i = 1; i <= sheets.Count; i++)
			{
				Worksheet sheet = sheets[i] as Worksheet;

				var result = (ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveSheet as Worksheet == sheet);
				
				
				if(!result && onlyCurrentWorksheet)
					continue;

				Range sheetRange = sheet.Cells;

				// The search text includes the leading "=", so only cells whose formula text
				// contains "=galsatoHistorie" are found.
				Microsoft.Office.Interop.Excel.Range firstResult = ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(sheetRange, "Find", "=galsatoHistorie", Type.Missing, XlFindLookIn.xlFormulas, XlLookAt.xlPart,
					 Type.Missing, XlSearchDirection.xlNext, false, Type.Missing, Type.Missing) as Microsoft.Office.Interop.Excel.Range;
				// The first hit is kept so the loop below can tell when FindNext has wrapped back
				// to it.
				Microsoft.Office.Interop.Excel.Range result2 = firstResult;
				while (firstResult != null)
				{
					// Hits whose cell holds text rather than a formula are passed over without a
					// message.
					if (firstResult.HasFormula == true)
					{
						string fx = firstResult.Formula as string;

						HistoryParameters args = new HistoryParameters();
						// The found cell's sheet is made active before Parse, which receives only
						// the formula text and the Excel application, not the cell.
						ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(firstResult.Worksheet, "Activate");
						if (!args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
						{
							// Rebuilds a one-cell range from the target's sheet and its first row
							// and column, so a multi-cell TargetCell is narrowed to its top-left
							// cell.
							Range targetRange = args.TargetCell.Worksheet.Range[GetCellReferenceFromColumnRow(args.TargetCell.Column, args.TargetCell.Row)];

							global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet();
							AddAuthentication(parameters);
							parameters.DateFrom = args.From;
							parameters.DateTo = args.To;
							parameters.FillData = args.FillData;
							parameters.Instrument = args.Instrument;
							parameters.SortDescending = args.SortDescending;
							// The same positions that ExecuteGalsatoHistorie2FunctionA fills with
							// day, week, month and year aggregation are fixed here to 1, 0, 0, 0.
							parameters.DetermineTimeUnit(1, 0, 0, 0);
							parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
							parameters.SetAdditionalParameter("TARGET_CELL", targetRange);

							global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
							// Only the completion event is subscribed in this method;
							// HistoryDataFailed has no handler attached for these requests.
							requestHelper.HistoryDataCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataCompletedEventArgs>(requestHelper_HistoryDataCompleted);

							// Announces the formula in the status area before the request starts.
							ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("EXECUTE_FUNCTION") + " " + fx));

							requestHelper.GetHistoryData(parameters);
						}
						else
						{
							// A formula that does not parse is reported with the sheet name, and
							// the scan goes on to the next hit.
							StatusMessage status = new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + firstResult.Worksheet.Name);

							ExcelAddin.Instance.AddMessage(status);
						}

					}
					// The stop check compares only column and row with the first hit, which is
					// enough because each search covers a single sheet.
					firstResult = sheetRange.FindNext(firstResult);

					if (result2.Column == firstResult.Column && result2.Row == firstResult.Row)
					{
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Collects the cells for UDFFunctions.History2Name in the chosen scope and runs each one.
		/// </summary>
		public static void ExecuteGalsatoHistorie2Function(bool onlyCurrentWorksheet)
		{
			var ranges = HelperFunctions.FindGalsatoFunction(onlyCurrentWorksheet, UDFFunctions.History2Name);


			try
			{
				// One exception stops the loop, so the remaining ranges are skipped;
				// ExecuteGalsatoHistorie2Function(Range) catches its own errors, so this happens only
				// on enumeration failure.
				foreach(var range in ranges)
				{
					ExecuteGalsatoHistorie2Function(range);
				}

			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

		}

		/// <summary>
		/// The two try blocks keep failures apart: if issuing the request throws, the error is
		/// traced and history2Executed stays false, so the request list is not refreshed; a failing
		/// refresh is traced on its own.
		/// </summary>
		public static void ExecuteGalsatoHistorie2Function(Microsoft.Office.Interop.Excel.Range range)
		{
			bool history2Executed = false;

			try
			{
				history2Executed = ExecuteGalsatoHistorie2FunctionA(range);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

			try
			{
				if (history2Executed)
				{
					// The running-request list for history data is refreshed after each started
					// request, once per cell.
					ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(global::Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum.HistoryData);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// Parses the galsatoHistory2 formula of the cell and requests its history, to be written
		/// from its target cell on; false when the formula does not parse.
		/// </summary>
		private static bool ExecuteGalsatoHistorie2FunctionA(Microsoft.Office.Interop.Excel.Range range)
		{
			string fx = range.Formula as string;
			History2Parameters args = new History2Parameters();
			// A failed parse posts an error message naming the formula and the sheet, and returns
			// false so the caller skips the refresh.
			if (args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
			{
				ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + range.Worksheet.Name));
				return false;
			}

			global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.HistoryParameterSet();
			AddAuthentication(parameters);
			parameters.Instrument = args.Instrument;
			parameters.DateFrom = args.From;
			parameters.DateTo = args.To;
			parameters.FillData = args.FillData;
			parameters.SortDescending = args.SortDescending;
			parameters.OutputFormatNonFonds = args.OutputFormatNonFonds;
			parameters.OutputFormatFonds = args.OutputFormatFonds;
			parameters.WithDividens = args.WithDividens;
			parameters.WithCorporateActions = args.WithCorporateActions;
			parameters.AdvancedOptions = args.AdvancedOptions;
			// Day, week, month and year aggregation values come from the parsed formula, unlike
			// the fixed 1, 0, 0, 0 used by ExecuteGalsatoHistorieFunction.
			parameters.DetermineTimeUnit(args.DayAggreagtion, args.WeekAggreagtion, args.MonthAggreagtion, args.YearAggreagtion);
			parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
			// The parsed target cell is passed as it is, without narrowing it to a single cell.
			parameters.SetAdditionalParameter("TARGET_CELL", args.TargetCell);

			global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
			requestHelper.HistoryDataCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataCompletedEventArgs>(requestHelper_HistoryDataCompleted);
			requestHelper.HistoryDataFailed += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataFailedEventArgs>(requestHelper_HistoryDataFailed);
			ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("EXECUTE_FUNCTION") + " " + fx));
			// The request is only started here, and results arrive later through the two handlers,
			// so true means the request was issued, not that data arrived.
			requestHelper.GetHistoryData(parameters);
			return true;
		}

		/// <summary>
		/// Handlers in this file never process data on the thread that raises the event. Each one
		/// records the add-in instance, a processing name, sender and args, and the current time,
		/// then enqueues the entry; the name string must match what the queue's consumer expects.
		/// </summary>
		protected static void requestHelper_HistoryDayDataCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessHistoryDayData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Failure counterpart for day history data, queued under its own processing name.
		/// </summary>
		private static void requestHelper_HistoryDayDataFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessFailedHistoryDayData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Subscribed by both history paths; queues the completed result for "ProcessHistoryData".
		/// </summary>
		protected static void requestHelper_HistoryDataCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessHistoryData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}
		
		/// <summary>
		/// Subscribed only by ExecuteGalsatoHistorie2FunctionA.
		/// </summary>
		private static void requestHelper_HistoryDataFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.HistoryDataFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessFailedHistoryData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		#endregion

		#region Intraday stuff

		#region ExecuteGalsatoIntradayFunction

		[ComVisible(false)]
		public static void ExecuteGalsatoIntraday2Function(bool onlyCurrentWorksheet)
		{
			// No try block is needed around this loop for per-cell failures because the per-range
			// overload catches its own errors, so one bad formula does not stop the rest.
			var ranges = FindGalsatoFunction(onlyCurrentWorksheet, UDFFunctions.Intraday2Name);
			
			foreach(var range in ranges)
			{
				ExecuteGalsatoIntraday2Function(range);
			}
		}

		[ComVisible(false)]
		public static void ExecuteGalsatoIntraday2Function(Microsoft.Office.Interop.Excel.Range targetRange)
		{
			// Same two-step pattern as the history path: issue the request, then refresh the
			// intraday request list only if it started.
			bool intraday2Executed = false;
			try
			{
				intraday2Executed = ExecuteGalsatoIntraday2FunctionA(targetRange);
			
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

			try
			{
				if (intraday2Executed)
				{
					ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(global::Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum.IntradayData);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}
		/// <summary>
		/// Parses the galsatoIntradayHistory2 formula of the cell and requests its trades, bids
		/// and asks, to be written from its target cell on; false when the formula does not parse.
		/// </summary>
		private static bool ExecuteGalsatoIntraday2FunctionA(Microsoft.Office.Interop.Excel.Range range)
		{
			string fx = range.Formula as string;
			Intraday2Parameters args = new Intraday2Parameters();
			if (args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
			{
				ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + range.Worksheet.Name));
				return false;
			}

			global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterSet();
			AddAuthentication(parameters);
			parameters.Instrument = args.Instrument;
			parameters.DateTimeFrom = args.From;
			parameters.DateTimeTo = args.To;
			// Trade, bid and ask are switched on separately, each with its own output format.
			parameters.WithTrade = args.WithTrade;
			parameters.WithBid = args.WithBid;
			parameters.WithAsk = args.WithAsk;
			parameters.OutputFormatTrade = args.OutputFormatTrade;
			parameters.OutputFormatBid = args.OutputFormatBid;
			parameters.OutputFormatAsk = args.OutputFormatAsk;
			parameters.AdvancedOptions = args.AdvancedOptions;
			// Intraday requests take one minute-based aggregation value, unlike the four-part time
			// unit for history.
			parameters.DetermineTimeUnit(args.MinuteAggregation);
			parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
			parameters.SetAdditionalParameter("TARGET_CELL", args.TargetCell);

			// Each cell gets its own WebRequestHelper and its own pair of handlers.
			global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
			requestHelper.IntradayDataCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayCompletedEventArgs>(requestHelper_IntradayDataCompleted);
			requestHelper.IntradayDataFailed += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayFailedEventArgs>(requestHelper_IntradayDataFailed);
			ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("EXECUTE_FUNCTION") + " " + fx));
			requestHelper.GetIntradayData(parameters);
			return true;
		}

		/// <summary>
		/// Queues "ProcessFailedIntradayData" for failed intraday requests.
		/// </summary>
		private static void requestHelper_IntradayDataFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessFailedIntradayData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Queues "ProcessIntradayData" for completed intraday requests.
		/// </summary>
		private static void requestHelper_IntradayDataCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessIntradayData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}
		#endregion ExecuteGalsatoIntradayFunction
		#endregion Intraday stuff

		#region Aggregated Intraday stuff

		#region ExecuteGalsatoAggregatedIntraday

		/// <summary>
		/// Requests the aggregated intraday values of every galsatoIntradayHistoryAggregated
		/// formula (of the active sheet or of all sheets) in one batch, each to be written at the
		/// target cell of its formula.
		/// </summary>
		[ComVisible(false)]
		public static void ExecuteGalsatoIntradayAggregatedFunction(bool onlyCurrentWorksheet)
		{
			// Unlike the other functions, these formulas are gathered into one list and sent as a
			// single request.
			List<global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayAggregatedParameters> parameterList = new List<global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IIntradayAggregatedParameters>();
			try
			{
				foreach (Range range in FindGalsatoFunction(onlyCurrentWorksheet, UDFFunctions.IntradayAggregationName))
				{
					string fx = range.Formula as string;
					MarketManager.Ui.Addin.Data.UDF.IntradayAggregatedParameters args = new MarketManager.Ui.Addin.Data.UDF.IntradayAggregatedParameters();
					// A formula that fails to parse is reported and skipped, and the remaining
					// formulas are still collected.
					if (args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
					{
						ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + range.Worksheet.Name));
						continue;
					}
					global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterAggregatedSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IntradayParameterAggregatedSet();
					AddAuthentication(parameters);
					parameters.Instrument = args.Instrument;
					parameters.DateTimeFrom = args.From;
					parameters.DateTimeTo = args.To;
					parameters.RequestedFields = args.RequestedFields;
					parameters.AdvancedOptions = args.AdvancedOptions;
					parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
					parameters.SetAdditionalParameter("TARGET_CELL", args.TargetCell);
					// No per-formula EXECUTE_FUNCTION message is posted on this path.
					parameterList.Add(parameters);
				}

				// No request is made, and no refresh happens, when nothing parsed.
				if (parameterList.Count > 0)
				{
					global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
					requestHelper.IntradayAggregatedDataCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayAggregatedCompletedEventArgs>(requestHelper_IntradayAggregatedDataCompleted);
					// Failure arrives through the general IntradayDataFailed event, but goes to
					// the aggregated failure handler so it is queued under the aggregated name.
					requestHelper.IntradayDataFailed += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayFailedEventArgs>(requestHelper_IntradayAggregatedDataFailed);
					requestHelper.GetIntradayAggregatedData(parameterList);
					// The refresh uses the IntradayData request type, the same one as single
					// intraday requests.
					ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(global::Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum.IntradayData);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// Queues "ProcessFailedIntradayAggregatedData".
		/// </summary>
		private static void requestHelper_IntradayAggregatedDataFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessFailedIntradayAggregatedData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Queues "ProcessIntradayAggregatedData" for the batch result.
		/// </summary>
		private static void requestHelper_IntradayAggregatedDataCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IntradayAggregatedCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessIntradayAggregatedData", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}
		#endregion

		#endregion Aggregated Intraday stuff

		#region ExecuteGalsatoIndexComposition
		
		public static void ExecuteGalsatoIndexCompositionFunction(bool onlyCurrentWorksheet, bool showStatus)
		{
			// Finds every cell that uses UDFFunctions.IndexCompositionName in the chosen scope and
			// runs each one.
			var ranges = FindGalsatoFunction(onlyCurrentWorksheet, UDFFunctions.IndexCompositionName);

			try
			{
				foreach(var range in ranges)
				{
					ExecuteGalsatoIndexCompositionFunction(range);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		public static void ExecuteGalsatoIndexCompositionFunction(Microsoft.Office.Interop.Excel.Range range)
		{
			// Same two-step pattern as the other per-cell runners, with the refresh using the
			// IndexComposition request type.
			bool indexCompExecuted = false;

			try
			{
				indexCompExecuted = ExecuteGalsatoIndexCompositionFunctionA(range);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

			try
			{
				if (indexCompExecuted)
				{
					ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(global::Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum.IndexComposition);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// Parses the galsatoIndexComposition formula of the cell and requests the index's
		/// members, to be written from its target cell on; false when the formula does not parse.
		/// </summary>
		private static bool ExecuteGalsatoIndexCompositionFunctionA(Microsoft.Office.Interop.Excel.Range range)
		{
			string fx = range.Formula as string;
			IndexCompositionParameter args = new IndexCompositionParameter();
			// A failed parse posts an error message and returns false.
			if (args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
			{
				ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + range.Worksheet.Name));
				return false;
			}

			global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IndexCompositionParameterSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.IndexCompositionParameterSet();
			AddAuthentication(parameters);
			// Only the instrument comes from the formula, besides the target cell.
			parameters.Instrument = args.Instrument;
			parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
			parameters.SetAdditionalParameter("TARGET_CELL", args.TargetCell);

			global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
			requestHelper.IndexCompositionCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IndexCompositionCompletedEventArgs>(requestHelper_IndexCompositionCompleted);
			requestHelper.IndexCompositionFailed += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.IndexCompositionFailedEventArgs>(requestHelper_IndexCompositionFailed);
			ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("EXECUTE_FUNCTION") + " " + fx));
			requestHelper.GetIndexComposition(parameters);
			return true;
		}

		/// <summary>
		/// Queues "ProcessIndexCompositionFailed".
		/// </summary>
		private static void requestHelper_IndexCompositionFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IndexCompositionFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessIndexCompositionFailed", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Queues "ProcessIndexComposition".
		/// </summary>
		private static void requestHelper_IndexCompositionCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.IndexCompositionCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessIndexComposition", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}
		#endregion ExecuteGalsatoIndexComposition

		#region ExecuteGalsatoYieldStructure

		public static void ExecuteGalsatoYieldStructureFunction(bool onlyCurrentWorksheet, bool showStatus)
		{
			// Finds every cell that uses UDFFunctions.YieldStructureName in the chosen scope and
			// runs each one.
			var ranges = FindGalsatoFunction(onlyCurrentWorksheet, UDFFunctions.YieldStructureName);

			try
			{
				foreach(var range in ranges)
				{
					ExecuteGalsatoYieldStructureFunction(range);
				}

			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

		}


		public static void ExecuteGalsatoYieldStructureFunction(Range range)
		{
			// success is true only when the request was started; the YieldStructure request list
			// is refreshed only then.
			bool success = false;

			try
			{
				success = ExecuteGalsatoYieldStructureFunctionA(range);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}

			try
			{
				if (success)
				{
					ExcelContributionAddin.ContributionAddinInstance.RefreshWebRequestInfos(global::Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum.YieldStructure);
				}
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		/// <summary>
		/// Parses the galsatoYieldStructure formula of the cell and requests the country's yield
		/// curve of the date, to be written from its target cell on; false when the formula does
		/// not parse.
		/// </summary>
		private static bool ExecuteGalsatoYieldStructureFunctionA(Microsoft.Office.Interop.Excel.Range range)
		{
			string fx = range.Formula as string;
			YieldStructureParameter args = new YieldStructureParameter();
			// A failed parse posts an error message and returns false.
			if (args.Parse(fx, ExcelContributionAddin.ContributionAddinInstance.ExcelApp).Error)
			{
				ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Error, fx + " " + ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("WORKSHEET_LOCATION") + " " + range.Worksheet.Name));
				return false;
			}

			global::Galsato.DataAnalyticsXL.Data.Web.Parameters.YieldStructureParameterSet parameters = new global::Galsato.DataAnalyticsXL.Data.Web.Parameters.YieldStructureParameterSet();
			AddAuthentication(parameters);
			// The request is keyed by country ISO code and a single date taken from the parsed
			// formula.
			parameters.CountryISO = args.CountryIso;
			parameters.Date = args.Date;
			parameters.SetAdditionalParameter("DIRECT_TO_WORKSHEET", true);
			parameters.SetAdditionalParameter("TARGET_CELL", args.TargetCell);

			global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper requestHelper = new global::Galsato.DataAnalyticsXL.Data.Web.WebRequestHelper(ExcelContributionAddin.ContributionAddinInstance.DataCore.WebRequestServer);
			requestHelper.YieldStructureCompleted += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.YieldStructureCompletedEventArgs>(requestHelper_YieldStructureCompleted);
			requestHelper.YieldStructureFailed += new EventHandler<global::Galsato.DataAnalyticsXL.Data.Web.Events.YieldStructureFailedEventArgs>(requestHelper_YieldStructureFailed);
			ExcelAddin.Instance.AddMessage(new StatusMessage(global::Galsato.DataAnalyticsXL.UI.Controls.MessageType.Normal, ExcelContributionAddin.ContributionAddinInstance.TranslateWithCurrentCulture("EXECUTE_FUNCTION") + " " + fx));
			requestHelper.GetYieldStructure(parameters);
			return true;
		}

		/// <summary>
		/// Queues "ProcessYieldStructureFailed".
		/// </summary>
		private static void requestHelper_YieldStructureFailed(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.YieldStructureFailedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessYieldStructureFailed", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}

		/// <summary>
		/// Queues "ProcessYieldStructure".
		/// </summary>
		private static void requestHelper_YieldStructureCompleted(object sender, global::Galsato.DataAnalyticsXL.Data.Web.Events.YieldStructureCompletedEventArgs e)
		{
			var commandQueueEntry = new CommandQueueEntry(ExcelContributionAddin.ContributionAddinInstance, "ProcessYieldStructure", new List<object>(new object[] { sender, e }), System.DateTime.Now);
			ExcelContributionAddin.ContributionAddinInstance.EnqueueCommand(commandQueueEntry);
		}
		#endregion ExecuteGalsatoYieldStructure

		#region Helper for FIN requests


		/// <summary>
		/// Stamps each parameter set with the app id, auth type and user that ExcelAddin.Instance
		/// holds at the moment the request is built; each builder in this file calls it right after
		/// creating its parameter set.
		/// </summary>
		private static void AddAuthentication(global::Galsato.DataAnalyticsXL.Data.Web.Interfaces.IParameter parameters)
		{
            parameters.AppId = ExcelAddin.Instance.AppId;
            parameters.AuthType = ExcelAddin.Instance.DmXmlAuthType;
            parameters.User = ExcelAddin.Instance.User;
		}
		#endregion Helper for FIN requests

		#region Legacy

		#region FindConvensysFields

		/// <summary>
		/// Collects cells whose formula contains "=galsatoConv(" in the active workbook. The first
		/// hit on each sheet is always kept, and later hits only when they lie on row
		/// rowIndexSymbols and are not already listed. For example, with rowIndexSymbols 3 and hits
		/// at A1, B3, C3 and D5, the result is A1, B3 and C3.
		/// </summary>
		public static List<Range> FindConvensysFields(int rowIndexSymbols, bool onlyCurrentWorksheet)
		{
			List<Range> resultRange = new List<Range>();

			Sheets sheets = ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveWorkbook.Worksheets;
			for (int i = 1; i <= sheets.Count; i++)
			{
				Worksheet sheet = sheets[i] as Worksheet;

				if(ExcelContributionAddin.ContributionAddinInstance.ExcelApp.ActiveSheet as Worksheet == sheet || !onlyCurrentWorksheet)
				{
					Range sheetRange = sheet.Cells;

					// Only What is given, so Excel reuses the LookIn, LookAt and SearchOrder it
					// saved from the last Find call, such as the formula and partial-match
					// settings used by FindGalsatoFunction.
					Microsoft.Office.Interop.Excel.Range firstResult = ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(
						sheetRange, "Find", "=galsatoConv(") as Microsoft.Office.Interop.Excel.Range;
					
					Microsoft.Office.Interop.Excel.Range result2 = firstResult;

					if (firstResult != null)
					{
						// The first hit is added without checking its row.
						resultRange.Add(firstResult);
					}

					while (firstResult != null)
					{
						firstResult = ExcelContributionAddin.ContributionAddinInstance.InvokeMethod1033(
							sheetRange, "FindNext", firstResult) as Microsoft.Office.Interop.Excel.Range;

						// The loop ends when FindNext wraps back to the first hit's row and
						// column.
						if (result2.Column == firstResult.Column && result2.Row == firstResult.Row)
						{
							break;
						}
						if (rowIndexSymbols == firstResult.Row &&
							!resultRange.Contains(firstResult))
						{
							resultRange.Add(firstResult);
						}
					}
				}
			}

			return resultRange;
		}
		#endregion FindConvensysFields

		#endregion Legacy

#endregion Execute GALSATO functions

#endregion Methods
	}
}
