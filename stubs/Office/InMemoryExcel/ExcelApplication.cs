// Part of the in-memory Excel (stand-in for Excel): the Application. Besides the interop members the
// add-ins call, it takes from the host program what a real Excel finds by itself:
//   RegisterMacro(name, macro)          what Run(name, args...) calls (a VBA macro of a loaded workbook);
//   RegisterFunction(name, function)    a worksheet function (of a loaded XLL), called with the calling
//                                       cell and the arguments (a Range for a reference);
//   RegisterRtdServer(progId, server)   the RTD server that =RTD(progId, "", topic...) starts;
//   ProcessRtdUpdates()                 Excel's idle work: after a server's UpdateNotify, fetch its
//                                       values (RefreshData) and recalculate the cells that show them.
// Calculation is manual but for the cell being entered: a formula is calculated when it is entered,
// every formula when Calculate is called.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using ObroVik.RTD;

namespace InMemoryExcel
{
    public class ExcelApplication : Application, IRTDUpdateEvent
    {
        private readonly ExcelWorkbooks workbooks;
        private readonly ExcelRtd rtd;
        private readonly Dictionary<string, Func<object[], object>> macros = new Dictionary<string, Func<object[], object>>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Func<Range, object[], object>> functions = new Dictionary<string, Func<Range, object[], object>>(StringComparer.OrdinalIgnoreCase);

        public ExcelApplication()
        {
            this.workbooks = new ExcelWorkbooks(this);
            this.rtd = new ExcelRtd(this);
        }

        public event AppEvents_NewWorkbookEventHandler NewWorkbook;

        public event AppEvents_SheetCalculateEventHandler SheetCalculate;

        public event AppEvents_SheetChangeEventHandler SheetChange;

        internal ExcelWorkbook Active { get; set; }

        internal Search LastSearch { get; set; }

        internal ExcelRtd RtdTopics
        {
            get { return this.rtd; }
        }

        public Workbook ActiveWorkbook
        {
            get { return this.Active; }
        }

        public object ActiveSheet
        {
            get { return this.Active == null ? null : this.Active.ActiveSheet; }
        }

        public Range ActiveCell
        {
            get { return this.Active == null ? null : this.Active.ActiveWorksheet.ActiveCell; }
        }

        public Workbooks Workbooks
        {
            get { return this.workbooks; }
        }

        public Sheets Sheets
        {
            get { return this.Active == null ? null : this.Active.Worksheets; }
        }

        public bool Ready
        {
            get { return true; }
        }

        public RTD RTD
        {
            get { return this.rtd; }
        }

        /// <summary>A reference on the active sheet, or on the sheet it names ("Sheet2!A1", "[Book1]Sheet1!$A$1").</summary>
        public Range get_Range(object Cell1, [Optional] object Cell2)
        {
            string sheetName;
            int top, left, bottom, right;
            if (Cell1 is string && CellAddress.TryParse((string)Cell1, out sheetName, out top, out left, out bottom, out right) && sheetName != null)
            {
                ExcelWorksheet sheet = this.FindSheet(sheetName);
                if (sheet == null)
                {
                    throw new COMException("Exception from HRESULT: 0x800A03EC");
                }
                return sheet.get_Range(Cell1, Cell2);
            }
            return this.Active.ActiveWorksheet.get_Range(Cell1, Cell2);
        }

        internal ExcelWorksheet FindSheet(string name)
        {
            if (this.Active != null && this.Active.Find(name) != null)
            {
                return this.Active.Find(name);
            }
            foreach (ExcelWorkbook workbook in this.workbooks)
            {
                if (workbook.Find(name) != null)
                {
                    return workbook.Find(name);
                }
            }
            return null;
        }

        /// <summary>Runs a macro the host registered; the name may carry a workbook ("Book1!Macro").</summary>
        public object Run([Optional] object Macro, [Optional] object Arg1, [Optional] object Arg2, [Optional] object Arg3, [Optional] object Arg4, [Optional] object Arg5, [Optional] object Arg6, [Optional] object Arg7, [Optional] object Arg8, [Optional] object Arg9, [Optional] object Arg10)
        {
            string name = Convert.ToString(Macro);
            Func<object[], object> macro;
            if (!this.macros.TryGetValue(name, out macro) && !this.macros.TryGetValue(name.Substring(name.LastIndexOf('!') + 1), out macro))
            {
                throw new COMException("Cannot run the macro '" + name + "'. The macro may not be available in this workbook or all macros may be disabled.");
            }
            List<object> args = new List<object>();
            foreach (object arg in new[] { Arg1, Arg2, Arg3, Arg4, Arg5, Arg6, Arg7, Arg8, Arg9, Arg10 })
            {
                if (arg != null && arg != Type.Missing)
                {
                    args.Add(arg);
                }
            }
            return macro(args.ToArray());
        }

        /// <summary>Fetches pending RTD values, then recalculates every formula of every open workbook.</summary>
        public void Calculate()
        {
            this.ProcessRtdUpdates();
            foreach (ExcelWorkbook workbook in this.workbooks)
            {
                foreach (ExcelWorksheet sheet in workbook.Worksheets)
                {
                    sheet.Calculate();
                }
            }
        }

        public object Evaluate(object Name)
        {
            return this.Active.ActiveWorksheet.Evaluate(Name);
        }

        public void RegisterMacro(string name, Func<object[], object> macro)
        {
            this.macros[name] = macro;
        }

        public void RegisterFunction(string name, Func<Range, object[], object> function)
        {
            this.functions[name] = function;
        }

        public void RegisterRtdServer(string progId, IRtdServer server)
        {
            this.rtd.Servers[progId] = server;
        }

        /// <summary>Returns true when an RTD server had notified new values.</summary>
        public bool ProcessRtdUpdates()
        {
            return this.rtd.Refresh();
        }

        void IRTDUpdateEvent.UpdateNotify()
        {
            this.rtd.Notified();
        }

        internal bool TryGetFunction(string name, out Func<Range, object[], object> function)
        {
            return this.functions.TryGetValue(name, out function);
        }

        internal void OnNewWorkbook(ExcelWorkbook workbook)
        {
            if (this.NewWorkbook != null) this.NewWorkbook(workbook);
        }

        internal void OnSheetChange(ExcelWorksheet sheet, Range target)
        {
            if (this.SheetChange != null) this.SheetChange(sheet, target);
        }

        internal void OnSheetCalculate(ExcelWorksheet sheet)
        {
            if (this.SheetCalculate != null) this.SheetCalculate(sheet);
        }
    }
}
