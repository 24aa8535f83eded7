// The host example's Excel: the in-memory Excel of stubs/Office with the add-in of part 019 loaded as
// Excel loads it: the add-in module (its ribbon and start events through the framework's loader), its
// worksheet functions, its two RTD servers and the timer macro of its workbook DAXL.xla, which calls
// back the add-in's VBA connection to run the command queue. Message boxes are answered with OK and
// their texts kept, as a user reading them would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using InMemoryExcel;
using MarketManager.Ui.Addin;
using MarketManager.Ui.Addin.VBA;
using MarketManager.Ui.Settings.Classes;
using Microsoft.Office.Interop.Excel;
using ObroVik.MSO;

namespace ExcelHost
{
    public class Host : IDisposable
    {
        public readonly ExcelApplication Excel = new ExcelApplication();
        public readonly AddinModule Addin;
        public readonly Worksheet Sheet;
        public readonly List<string> Messages = new List<string>();
        private readonly System.Windows.Forms.Timer messageBoxes = new System.Windows.Forms.Timer { Interval = 100 };

        /// <param name="installation">The folder of the add-in's settings files that the installer copies.</param>
        public Host(string installation)
        {
            Install(installation);
            messageBoxes.Tick += (sender, e) => AnswerMessageBoxes();
            messageBoxes.Start();
            Sheet = (Worksheet)Excel.Workbooks.Add().Worksheets[1];
            Addin = new AddinModule();
            Excel.RegisterMacro(AddinModule.VBATimerModuleName + "." + AddinModule.DAXLTimerStartMacroName, args =>
            {
                VBAConnection vba;
                Addin.GetEventSink(out vba);
                vba.CheckCommandQueue();
                return null;
            });
            UDFFunctions functions = new UDFFunctions();
            foreach (string name in ADXLoader.Connect(functions, Excel))
            {
                string function = name;
                Excel.RegisterFunction(function, (caller, values) => ADXLoader.CallFunction(functions, function, caller, values));
            }
            Excel.RegisterRtdServer("marketmanager.rtd", new RTDServerModule());
            Excel.RegisterRtdServer("convensys.rtd", new RTDServerModuleConvensys());
            ADXLoader.Connect(Addin, Excel);
        }

        /// <summary>
        /// The add-in's installation for all users: its settings folders (among them the market server's
        /// and the web servers' addresses on this machine, and the headings of its lists) in the add-in's
        /// common data folder, where the installer puts them, written now (the add-in copies them to the
        /// user's folder when they are newer than the copies there).
        /// </summary>
        private static void Install(string installation)
        {
            foreach (string source in System.IO.Directory.GetDirectories(installation))
            {
                string target = System.IO.Path.Combine(MarketManager.Ui.Addin.Helpers.HelperFunctions.CommonAppDataPath, System.IO.Path.GetFileName(source));
                System.IO.Directory.CreateDirectory(target);
                foreach (string file in System.IO.Directory.GetFiles(source))
                {
                    System.IO.File.Copy(file, System.IO.Path.Combine(target, System.IO.Path.GetFileName(file)), true);
                    System.IO.File.SetLastWriteTimeUtc(System.IO.Path.Combine(target, System.IO.Path.GetFileName(file)), DateTime.UtcNow);
                }
            }
        }

        /// <summary>The ribbon's connect button with the log-on stored in the settings.</summary>
        public bool Connect(string user, string password)
        {
            SettingsObject.Instance.Login.UserName = user;
            SettingsObject.Instance.Login.Password = password;
            int messages = Messages.Count;
            ADXLoader.Click(Addin, "B_CONNECT");
            return Until(() => Addin.IsConnected() || Messages.Count > messages, 60000) && Addin.IsConnected();
        }

        /// <summary>Runs Excel's message loop and idle work until the condition holds or the time is up.</summary>
        public bool Until(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (true)
            {
                System.Windows.Forms.Application.DoEvents();
                if (Excel.ProcessRtdUpdates())
                {
                    Excel.Calculate();
                }
                if (condition())
                {
                    return true;
                }
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
        }

        private void AnswerMessageBoxes()
        {
            foreach (Form form in new List<Form>(System.Windows.Forms.Application.OpenForms.OfType<Form>()))
            {
                if (form.GetType().Name.Contains("MessageBox"))
                {
                    System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    Messages.Add(form.Text + ": " + (text == null ? "" : text.GetValue(form)));
                    Console.Error.WriteLine("message box: " + Messages[Messages.Count - 1]);
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Closing Excel: the workbook's cells let their RTD topics go (the servers are terminated
        /// when no cell shows their topics), then the add-in is unloaded.
        /// </summary>
        public void Dispose()
        {
            Sheet.UsedRange.ClearContents();
            ADXLoader.Disconnect(Addin);
            messageBoxes.Dispose();
        }
    }
}
