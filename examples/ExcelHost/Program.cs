// The host example: plays Excel's part for the Excel add-in (part 019) over the in-memory Excel of
// stubs/Office and the add-in framework stand-in of stubs/ObroVik, as Excel would: on an STA thread
// with a message loop it opens a workbook, loads the add-in's worksheet-function module, enters the
// formulas it was given, calculates them and prints the cells. The add-in module itself (AddinModule,
// with its ribbon, log-on and RTD servers) is loaded here once part 019 compiles it.
//   mono examples/ExcelHost/bin/Debug/ExcelHost.exe "A1=formula" ...
using System;
using System.Collections.Generic;
using InMemoryExcel;
using MarketManager.Ui.Addin;
using Microsoft.Office.Interop.Excel;
using ObroVik.MSO;

namespace ExcelHost
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            ExcelApplication excel = new ExcelApplication();
            Worksheet sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];

            UDFFunctions functions = new UDFFunctions();
            foreach (string name in ADXLoader.Connect(functions, excel))
            {
                string function = name;
                excel.RegisterFunction(function, (caller, values) => ADXLoader.CallFunction(functions, function, caller, values));
            }

            List<string> cells = new List<string>();
            foreach (string arg in args)
            {
                int separator = arg.IndexOf('=');
                if (separator <= 0)
                {
                    Console.Error.WriteLine("usage: ExcelHost.exe \"A1=formula\" ...");
                    return 1;
                }
                cells.Add(arg.Substring(0, separator));
                sheet.Range[arg.Substring(0, separator)].Formula = arg.Substring(separator + 1);
            }

            // Excel calculates from its message loop.
            excel.Calculate();
            System.Windows.Forms.Application.DoEvents();

            foreach (string cell in cells)
            {
                Range range = sheet.Range[cell];
                Console.WriteLine(cell + "\t" + range.Formula + "\t" + range.Value2);
            }
            return 0;
        }
    }
}
