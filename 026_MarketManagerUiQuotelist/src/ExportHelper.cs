/*
 * Schedules and runs CSV exports of a QuotePanel's quote list. ExportSettings, given to the
 * constructor or set through AutomaticExport, drive a WinForms timer. Each tick computes the next
 * export minute with GetDateTimeForExport and GetToDate, exports when that minute has come, and
 * re-arms the timer for the remaining time or for one day. The timer stops once the range has
 * passed. ExportQuoteList connects a disconnected panel first and finishes the export from the
 * recap event, keeping the file name in a field meanwhile.
 */
using System;
using System.IO;
using System.Windows.Forms;

using MarketManager.Core;

namespace MarketManager.Ui.Quotelist
{
    public class ExportHelper : IDisposable
    {
        private QuotePanel panel;
        
        public ExportHelper(QuotePanel panel, ExportSettings exportSettings)
        {
            this.panel = panel;
            this.exportSettings = exportSettings;

            // Runs one tick at once, so saved settings are planned, or exported, as soon as the
            // helper exists.
            exportTimer.Tick += new EventHandler(exportTimer_Tick);
            if (exportSettings != null)
                exportTimer_Tick(this, new EventArgs());
        }

        /// <summary>
        /// Returns the next export minute at or after now, or a value before now when none is left.
        /// For example, with EveryDay set, a start of 08:30 on an earlier day and now at 10:00,
        /// today's 08:30 is past, so tomorrow at 08:30 is returned. A one-time start earlier today
        /// is returned unchanged and, being before now, makes exportTimer_Tick stop.
        /// </summary>
        private System.DateTime GetDateTimeForExport(ExportSettings exportSettings, System.DateTime now)
        {
            System.DateTime dateTimeFrom = exportSettings.DateTimeFrom;
            System.DateTime toDate = GetToDate(exportSettings);

            AppUtils.Logger.Info("ExportHelper.GetDateTimeForExport(): now = " + now + " dateTimeFrom =" + dateTimeFrom + " toDate = " + toDate + " täglich wiederholen: " + exportSettings.EveryDay.ToString());

            if (now > toDate || dateTimeFrom > toDate)
            {
                AppUtils.Logger.Info("ExportHelper: Der Termin ist schon abgelaufen.");
                // Now minus one day is a value that exportTimer_Tick sees as earlier than now,
                // which ends the schedule.
                return now.AddDays(-1.0);
            }

            if (dateTimeFrom < now && exportSettings.EveryDay)
            {
                if (dateTimeFrom.Date < now.Date)
                {
                    dateTimeFrom = now.Date + exportSettings.DateTimeFrom.TimeOfDay;
                    if (dateTimeFrom < now)
                        dateTimeFrom = dateTimeFrom.AddDays(1.0);
                }
                else
                {
                    // The start lies earlier on today's date, so today's slot is gone and the next
                    // one is tomorrow at the same time.
                    dateTimeFrom = now.Date.AddDays(1.0) + exportSettings.DateTimeFrom.TimeOfDay;
                }
            }

            AppUtils.Logger.Info("ExportHelper: Der nächste Termin ist: " + dateTimeFrom);
            return dateTimeFrom;
        }

        /// <summary>
        /// Ends the range at 23:59:59 of a day. When repeating with an end day, that day is DateTo.
        /// When repeating without one, it is the last representable date. For a single export, it
        /// is the start day.
        /// </summary>
        private System.DateTime GetToDate(ExportSettings exportSettings)
        {
            System.TimeSpan time = new System.TimeSpan(23, 59, 59);

            if (exportSettings.EveryDay)
            {
                if (exportSettings.EndDay && exportSettings.DateTo.HasValue)
                    return exportSettings.DateTo.Value.Date + time;

                return System.DateTime.MaxValue.Date + time;
            }

            return exportSettings.DateTimeFrom.Date + time;
        }

        private void exportTimer_Tick(object sender, EventArgs e)
        {
            if (exportSettings == null) return;

            System.DateTime now = System.DateTime.Now;
            // Drops the seconds so that now can equal the minute-exact time from ExportDialog; an
            // export runs only on that exact match.
            now = new System.DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, 0);
            // The timer is stopped before planning; each path below either returns with it stopped
            // or starts it again with a new interval.
            exportTimer.Stop();

            System.DateTime dateTime = GetDateTimeForExport(exportSettings, now);
            if (dateTime < now)
            {
                AppUtils.Logger.Info("QuoteList.ExportHelper1: Akt.Zeit: " + System.DateTime.Now.ToString() + ", aber berechnete Exportzeit(" + dateTime.ToString() + ") < gerundete Akt.Zeit(" + now.ToString() + "). Der ExportTimer ist gestoppt.");
                return;
            }

            var forExportDate = dateTime;

            if (dateTime == now)
            {
                bool exported = this.ExportQuoteList(this.panel, this.GetFileName(this.exportSettings, dateTime));
                if (exported)
                    AppUtils.Logger.Info("QuoteList.ExportHelper2a: Die QuoteList ist exportiert. Zeit: " + dateTime.ToString());
                else
                    AppUtils.Logger.Info("QuoteList.ExportHelper: Die QuoteList soll erst in wenigen Sekunden wegen des Connects exportiert werden");

                // Plans from one day after the export time. For a one-time export that day lies
                // past the range, so GetDateTimeForExport returns it minus a day, which equals
                // forExportDate, and the check below stops the timer. For a daily export it
                // returns the next day's minute.
                dateTime = this.GetDateTimeForExport(exportSettings, dateTime.AddDays(1.0));

                if (dateTime <= forExportDate)
                {
                    AppUtils.Logger.Info("Neue Exportzeit(" + dateTime.ToString() + ") ist gleich oder kleiner letzte Exportzeit (" + forExportDate.ToString() + "). Der Zeitraum ist anscheinend abgelaufen und der ExportTimer ist deswegen gestoppt.");
                    return;
                }
            }

            // Measured from the real clock, not from the rounded now, so the wait ends at the
            // target minute itself.
            TimeSpan tDiff = dateTime.Subtract(System.DateTime.Now);
            if (tDiff.Days > 0)
            {
                // When the target is a day or more away, the timer waits 24 hours (86400000 ms)
                // and plans again on that tick.
                exportTimer.Interval = 86400000;
                AppUtils.Logger.Info("QuoteList.ExportHelper3: Akt Zeit: " + System.DateTime.Now.ToString() + ". Der Timer ist wieder gestartet. Interval: " + exportTimer.Interval.ToString());
                exportTimer.Start();
            }
            else
            {
                // Counts whole seconds to the target and rounds leftover milliseconds up so the
                // tick does not come early. For example, 2 h 5 min 30.4 s gives (7200 + 300 + 30 +
                // 1) * 1000 = 7531000 ms.
                this.exportTimer.Interval = (tDiff.Hours * 3600 + tDiff.Minutes * 60 + tDiff.Seconds + (tDiff.Milliseconds > 0 ? 1 : 0)) * 1000;
                AppUtils.Logger.Info("QuoteList.ExportHelper3: Akt Zeit: " + System.DateTime.Now.ToString() + ". Der Timer ist wieder gestartet. Interval: " + exportTimer.Interval.ToString());
                exportTimer.Start();
            }         
        }

        System.Windows.Forms.Timer exportTimer = new System.Windows.Forms.Timer();

        private ExportSettings exportSettings;

        public ExportSettings ExportSettings
        {
            get { return exportSettings; }
        }

        internal const string prefix = "QuoteListExport.";
        internal const string extention = "csv";
        internal const string ext = ".csv";

        /// <summary>
        /// Holds the target of an export deferred by a connect, until quotePanel_OnRecapReceived
        /// uses it.
        /// </summary>
        private string fileName = "";

        /// <summary>
        /// Removes ".csv" from the stored name and appends it again. When DateTimeExt is set, it
        /// inserts "_" plus year, month and day, then "_" plus hour and minute. For example,
        /// "quotes.csv" at 14:05 becomes "quotes_&lt;year&gt;&lt;MM&gt;&lt;dd&gt;_1405.csv".
        /// Replace removes every occurrence of ".csv", not only a trailing one.
        /// </summary>
        private string GetFileName(ExportSettings exportSettings, System.DateTime now)
        {
            string result = exportSettings.FileName.Replace(ext, "");

            if (exportSettings.DateTimeExt)
            {
                string s = "00";
                return result + "_" + now.Year + now.Month.ToString(s) + now.Day.ToString(s) + "_" + now.Hour.ToString(s) + now.Minute.ToString(s) + ext;
            }

            return result + ext;
        }

        private static string GetDirectory()
        {
            return Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Variable), "QuoteList");
        }

        /// <summary>
        /// Exportiert die QuoteList-Eintage als CSV-Datei
        /// </summary>
        public void ExportQuoteList(QuotePanel quotePanel)
        {
            string fileName = ShowSaveFileDialog();

            // An empty result means the dialog was not confirmed, and nothing is written.
            if (!string.IsNullOrEmpty(fileName))
            {
                ExportQuoteList(quotePanel, fileName);
            }
        }

        /// <summary>
        /// Returns the chosen path, or an empty string unless the dialog ends with OK.
        /// </summary>
        public static string ShowSaveFileDialog()
        {
            string fileName = "";

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.DefaultExt = extention;
            saveFileDialog.InitialDirectory = GetDirectory();
            saveFileDialog.Filter = AppUtils.Translations["DateiFormat.csv Dateien"] + " (*.csv)|*.csv";
            saveFileDialog.Title = AppUtils.Translations["QUOTELIST.Export_QUOTE_LIST_CSVEXPORT_TITLE"];
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                fileName = saveFileDialog.FileName;
                saveFileDialog.Dispose();
                saveFileDialog = null;
            }

            return fileName;
        }
        
        /// <summary>
        /// Returns true only when the CSV was written by this call. A disconnected panel is
        /// connected and the method returns false; the export then runs from the recap handler.
        /// Writer failures and exceptions are logged and also return false.
        /// </summary>
        public bool ExportQuoteList(QuotePanel quotePanel, string fileName)
        {
            try
            {
                if ( !quotePanel.IsConnected)
                {
                    // The handler and the name are set before Connect so both are in place when
                    // the recap event arrives.
                    quotePanel.OnRecapReceivedQuotePanel += new QuotePanel.RecapReceivedHandler(quotePanel_OnRecapReceived);
                    this.fileName = fileName;
                    quotePanel.Connect();
                    return false;
                }


                QuoteListCsvWriter csvWriter = new QuoteListCsvWriter();
                bool result = csvWriter.Write(quotePanel, fileName, Raldator.Common.Data.DataSeriesDisplayModificationMode.None);
                if (!result)
                {
                    AppUtils.Logger.Info("Beim Exportieren der QuoteList-Datei " + fileName + " kam es zum Fehler.");
                    return false;
                }

                AppUtils.Logger.Info("Die Export des QuoteList war erfolgreich. Datei: " + fileName);
                return true;
            }
            catch (Exception ex)
            {
                AppUtils.Logger.Info("Beim Exportieren der QuoteList-Datei " + fileName + " kam es zu einem Fehler: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs the deferred export, then unsubscribes and disconnects, so the panel goes back to
        /// being unconnected and a later recap does not export again.
        /// </summary>
        private void quotePanel_OnRecapReceived(QuotePanel quotePanel)
        {
            ExportQuoteList(quotePanel, fileName);
            quotePanel.OnRecapReceivedQuotePanel -= new QuotePanel.RecapReceivedHandler(quotePanel_OnRecapReceived);
            quotePanel.Disconnect();
        }

        /// <summary>
        /// Shows ExportDialog with the current settings. OK replaces them, Abort from its delete
        /// button clears them, and any other result keeps them. The timer is then stopped and, if
        /// settings remain, replanned at once by a direct tick.
        /// </summary>
        public void AutomaticExport()
        {
            ExportDialog exportDialog = new ExportDialog(this.exportSettings);
            var result = MarketManager.Ui.Look.Controls.ThemeDialog.ShowConfigControl<ExportDialog>(exportDialog, AppUtils.Translations["QUOTELIST.Export_Automatischer Export"]);
            switch (result)
            {
                case System.Windows.Forms.DialogResult.OK:
                    this.exportSettings = exportDialog.GetExportSettings();
                    break;
                case System.Windows.Forms.DialogResult.Abort:
                    this.exportSettings = null;
                    break;
            }

            exportTimer.Stop();
            if (exportSettings != null)
                exportTimer_Tick(null, new EventArgs());
            exportDialog.Dispose();
            exportDialog = null;
        }

        public void Dispose()
        {
            // Setting the timer to null makes a second call skip this block.
            if (this.exportTimer != null)
            {
                exportTimer.Stop();
                exportTimer.Tick -= new EventHandler(exportTimer_Tick);
                exportTimer.Dispose();
                exportTimer = null;
            }
            this.panel = null;
        }

    }
}
