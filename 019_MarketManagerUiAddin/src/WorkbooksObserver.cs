/*
 * Polls Excel for its worksheets and compares each snapshot with the one before. Start takes the
 * first snapshot and starts the timer. Each tick takes a new snapshot, raises one event for each
 * sheet that appeared and then for each that vanished, and keeps the new snapshot. Stop only halts
 * the timer; a later Start takes a fresh baseline.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace MarketManager.Ui.Addin
{
    /// <summary>
    /// Watches the worksheets of Excel's open workbooks once a second and raises
    /// WorksheetAddOrRemove when one has been added or removed since the last look.
    /// </summary>
    public class WorkbooksObserver
    {
        /// <summary>
        /// This is a Windows Forms timer, so Check runs on the UI thread.
        /// </summary>
        private readonly Timer timer = new Timer { Interval = 1000 };
        private Dictionary<string, object> sheets;

        public event EventHandler<WorksheetAddOrRemoveEventArgs> WorksheetAddOrRemove;

        public WorkbooksObserver()
        {
            timer.Tick += (sender, e) => Check();
        }

        public void Start()
        {
            // The baseline must exist before the first tick, because Check reads it.
            sheets = Sheets();
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        private static Dictionary<string, object> Sheets()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Microsoft.Office.Interop.Excel.Application excel = ExcelContributionAddin.ContributionAddinInstance == null ? null : ExcelContributionAddin.ContributionAddinInstance.ExcelApp;
            // With no add-in instance or no Excel application the snapshot is empty. Sheets
            // present once Excel becomes available are then all reported as added.
            if (excel == null)
            {
                return result;
            }
            int book = 0;
            foreach (Workbook workbook in excel.Workbooks)
            {
                book++;
                foreach (Worksheet worksheet in workbook.Worksheets)
                {
                    // The key is the workbook's 1-based position plus the sheet name, for example
                    // "2!Sheet1". Renaming a sheet, or closing a workbook so that later ones move
                    // up, therefore appears as sheets removed and added.
                    result[book + "!" + worksheet.Name] = worksheet;
                }
            }
            return result;
        }

        private void Check()
        {
            Dictionary<string, object> now = Sheets();
            foreach (KeyValuePair<string, object> sheet in now)
            {
                if (!sheets.ContainsKey(sheet.Key))
                {
                    OnWorksheetAddOrRemove(sheet.Value);
                }
            }
            foreach (KeyValuePair<string, object> sheet in sheets)
            {
                if (!now.ContainsKey(sheet.Key))
                {
                    // Removed sheets are reported with the object from the earlier snapshot;
                    // additions and removals use the same event.
                    OnWorksheetAddOrRemove(sheet.Value);
                }
            }
            sheets = now;
        }

        private void OnWorksheetAddOrRemove(object worksheet)
        {
            EventHandler<WorksheetAddOrRemoveEventArgs> handler = WorksheetAddOrRemove;
            if (handler != null)
            {
                handler(this, new WorksheetAddOrRemoveEventArgs(worksheet));
            }
        }
    }
}
