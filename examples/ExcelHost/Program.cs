// The host example: plays Excel's part for the Excel add-in (part 019) over the in-memory Excel of
// stubs/Office and the add-in framework stand-in of stubs/ObroVik, as Excel would: on an STA thread
// with a message loop it loads the add-in (Host: its module, worksheet functions, RTD servers and
// timer macro, with the installation of this folder), logs on with the ribbon's connect button, enters
// the formulas it was given, clicks the ribbon's refresh-all button, runs Excel's message loop for five
// seconds and prints the cells.
//   mono examples/ExcelHost/bin/Debug/ExcelHost.exe USER PASSWORD "A1=formula" ...
using System;
using System.Collections.Generic;
using ObroVik.MSO;

namespace ExcelHost
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // Excel's process ends with the threads the add-in's data connection left running.
            Environment.Exit(Run(args));
        }

        private static int Run(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ExcelHost.exe USER PASSWORD \"A1=formula\" ...");
                return 1;
            }
            using (Host host = new Host(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (!host.Connect(args[0], args[1]))
                {
                    Console.Error.WriteLine("not connected");
                    return 2;
                }

                List<string> cells = new List<string>();
                for (int i = 2; i < args.Length; i++)
                {
                    int separator = args[i].IndexOf('=');
                    if (separator <= 0)
                    {
                        Console.Error.WriteLine("usage: ExcelHost.exe USER PASSWORD \"A1=formula\" ...");
                        return 1;
                    }
                    cells.Add(args[i].Substring(0, separator));
                    host.Sheet.Range[args[i].Substring(0, separator)].Formula = args[i].Substring(separator + 1);
                }

                ADXLoader.Click(host.Addin, "btRefreshAll");
                host.Until(() => false, 5000);

                foreach (string cell in cells)
                {
                    Microsoft.Office.Interop.Excel.Range range = host.Sheet.Range[cell];
                    Console.WriteLine(cell + "\t" + range.Formula + "\t" + range.Value2);
                }
            }
            return 0;
        }
    }
}
