/*
 * Fills the history and chain wizards through their named child controls, applies them, and checks
 * the formula each one writes into the active cell of an in-memory Excel workbook. Each test
 * activates a cell and installs an AddinInTest over that Excel and the shared data core as
 * ExcelAddin.Instance. It then drives the wizard and clears the instance in finally before reading
 * the cell, so the formula is checked after the wizard has been disposed. AddinInTest keeps
 * settings in a dictionary and answers the connection and permission questions with fixed values;
 * the members the wizards do not reach throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI;
using Galsato.DataAnalyticsXL.UI.Controls;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using InMemoryExcel;
using Microsoft.Office.Interop.Excel;
using Xunit;

namespace MarketManager.Tests.Xl
{
    [Collection("DataCore")]
    public class HistoryWizardTests : IClassFixture<XlStandIn>
    {
        private readonly XlStandIn xl;

        public HistoryWizardTests(XlStandIn xl)
        {
            this.xl = xl;
        }

        /// <summary>
        /// The history wizard, as the functions-input window shows it: an instrument typed in, two
        /// dates and the close ticked; Apply writes the history formula into the active cell, its
        /// output one row below.
        /// </summary>
        [Fact]
        public void HistoryWizardWritesTheHistoryFormulaIntoTheActiveCell()
        {
            ExcelApplication excel = new ExcelApplication();
            Worksheet sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];
            // The cell is activated before the wizard exists, so the active cell is already in
            // place when the wizard applies its changes.
            sheet.Range["C5"].Activate();
            ExcelAddin.Instance = new AddinInTest(excel, xl.Core.DataCore);
            try
            {
                using (HistoryWizard wizard = new HistoryWizard())
                {
                    // Controls are reached by their designer names, so renaming one makes Find
                    // throw here before any assertion runs.
                    Find<Control>(wizard, "TB_INSTRUMENT").Text = "SAP.ETR";
                    Find<Infragistics.Win.UltraWinSchedule.UltraCalendarCombo>(wizard, "DTP_FROM").Value = new DateTime(2020, 1, 2);
                    Find<Infragistics.Win.UltraWinSchedule.UltraCalendarCombo>(wizard, "DTP_TO").Value = new DateTime(2020, 1, 31);
                    Find<Infragistics.Win.UltraWinEditors.UltraCheckEditor>(wizard, "CB_NON_FONDS_OUTPUT_CLOSE").Checked = true;
                    // Only the missing-field message is ruled out; any other validation message
                    // would not fail this assertion.
                    Assert.DoesNotContain("No fields are selected.", wizard.ValidateInput());

                    // Applied inside the using block, while the wizard and its controls are still
                    // alive.
                    wizard.ApplyChanges();
                }
            }
            finally
            {
                ExcelAddin.Instance = null;
            }

            // Day aggregation (1,0,0,0), ascending, not filled, output from C6; the close with the
            // bond price kind (CBP), no fund fields, no dividends or corporate actions, and the
            // output options. The dates are in the user's short date format (1/2/2020 under en_US).
            string format = Galsato.DataAnalyticsXL.UI.Xls.ExcelLocaleHelper.GetDateFormatLocal();
            Assert.Equal("=galsatoHistory2(\"SAP.ETR\",\"" + new DateTime(2020, 1, 2).ToString(format) + "\",\"" + new DateTime(2020, 1, 31).ToString(format)
                + "\",1,0,0,0,False,False,\"C6\",\"CBP\",\"\",False,False,\"CLEAR:{FALSE}LINEWISE:{FALSE}\")", sheet.Range["C5"].Formula);
        }

        /// <summary>
        /// The chain wizard: a chain name typed without its '#', Apply writes the chain formula into
        /// the active cell, its output one row below.
        /// </summary>
        [Fact]
        public void ChainWizardWritesTheChainFormulaIntoTheActiveCell()
        {
            ExcelApplication excel = new ExcelApplication();
            Worksheet sheet = (Worksheet)excel.Workbooks.Add().Worksheets[1];
            sheet.Range["B2"].Activate();
            ExcelAddin.Instance = new AddinInTest(excel, xl.Core.DataCore);
            try
            {
                using (ChainInputWizard wizard = new ChainInputWizard())
                {
                    Find<Control>(wizard, "tbChainName").Text = "DAX";
                    // Empty means that, with a chain name given, no validation message remains.
                    Assert.Empty(wizard.ValidateInput());
                    wizard.ApplyChanges();
                }
            }
            finally
            {
                ExcelAddin.Instance = null;
            }

            // The name gets its '#', the output cell B3 goes as a reference, no fields ("") and the
            // output options.
            Assert.Equal("=galsatoChain(\"#DAX\",B3,\"\",\"CLEAR:{FALSE}LINEWISE:{FALSE}\")", sheet.Range["B2"].Formula);
        }

        /// <summary>
        /// Searches all descendants and casts the first control with the given name. It throws
        /// IndexOutOfRangeException when nothing matches, and InvalidCastException when that
        /// control is not a T.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }

    /// <summary>
    /// The add-in as the wizard sees it (ExcelAddin.Instance): Excel, the logged-on DataCore and
    /// its settings, kept in memory.
    /// </summary>
    internal class AddinInTest : IExcelAddin
    {
        /// <summary>
        /// The settings live only as long as this add-in object, so each test, which builds its
        /// own, starts with none saved.
        /// </summary>
        private readonly Dictionary<string, object> settings = new Dictionary<string, object>();

        public AddinInTest(Microsoft.Office.Interop.Excel.Application excel, MarketManager.Data.DataCore dataCore)
        {
            ExcelApp = excel;
            DataCore = dataCore;
        }

        public Microsoft.Office.Interop.Excel.Application ExcelApp { get; }
        public MarketManager.Data.DataCore DataCore { get; }
        public bool IsInShutdown => false;
        public void SaveSetting(string name, object propertyValue) => settings[name] = propertyValue;
        /// <summary>
        /// Each loader returns the stored value cast to the requested type, or the default when the
        /// name is absent. A stored value of another type throws InvalidCastException, and the date
        /// loader falls back to today.
        /// </summary>
        public bool LoadBoolSetting(string name, bool defaultValue) => settings.TryGetValue(name, out object v) ? (bool)v : defaultValue;
        public DateTime LoadDateTimeSetting(string name) => settings.TryGetValue(name, out object v) ? (DateTime)v : DateTime.Today;
        public string LoadStringSetting(string name, string defaultValue) => settings.TryGetValue(name, out object v) ? (string)v : defaultValue;

#pragma warning disable 67
        public event EventHandler DataCoreInitialized, WorksheetChanged, WorkbookOpen, Shutdown, OnThrottleChanged;
        public event EventHandler<Galsato.DataAnalyticsXL.UI.Data.StatusMessageEventArgs> OnStatusMessage;
#pragma warning restore 67
        public object GetProperty1033(object target, string name, params object[] args) => throw new NotSupportedException();
        public object InvokeMethod1033(object target, string name, params object[] args) => throw new NotSupportedException();
        public object InvokeMethodInfo1033(object target, Type targetType, string methodName, params object[] args) => throw new NotSupportedException();
        public object InvokeMethod1033WithoutExceptionHandling(object target, string name, params object[] args) => throw new NotSupportedException();
        /// <summary>
        /// A fixed application id and user name, so any code that reads them sees the same values
        /// on every run.
        /// </summary>
        public string AppId => "155";
        public string User => "alice";
        public string DmXmlAuthType => throw new NotSupportedException();
        public bool IsInitialised => true;
        /// <summary>
        /// Translation returns the key unchanged, so validation messages compare equal to their
        /// keys, such as the missing-field text checked in the history test.
        /// </summary>
        public string TranslateWithCurrentCulture(string key) => key;
        /// <summary>
        /// The comma matches the argument separators in both expected formulas.
        /// </summary>
        public string ListSeparator => ",";
        public Galsato.DataAnalyticsXL.UI.Settings.Settings Settings { get; } = new Galsato.DataAnalyticsXL.UI.Settings.Settings();
        public bool IsRTDLogginEnabled => false;
        public bool IsConnected() => true;
        public Galsato.DataAnalyticsXL.UI.Registry.RegistryHelper RegHelper => throw new NotSupportedException();
        public Galsato.DataAnalyticsXL.Logging.BaseLogger RTDLogger => throw new NotSupportedException();
        public void AddMessage(Galsato.DataAnalyticsXL.UI.Data.StatusMessage message) { }
        public int Throttle { get; set; }
        public bool IsTerminalMode => false;
        public MineNex.Helper.ConvensysHelper ConvensysHelper => throw new NotSupportedException();
        public string RTDFunction => throw new NotSupportedException();
        /// <summary>
        /// The permission flags are fixed: RTD is permitted, the three other permission flags are
        /// off, and permissions count as already requested.
        /// </summary>
        public bool IsRtdPermissioned => true;
        public bool IsReutersPermissioned => false;
        public bool IsThrottlingPermissioned => false;
        public bool IsConvensysPermissioned => false;
        public bool PermissionsRequested => true;
        public void LoadTemplate(string fileName) => throw new NotSupportedException();
        public bool AutoConnect { get; set; }
        public bool ManuallSizeInputWindow { get; set; }
        public bool ShowRequestState { get; set; }
        public int UiLanguage { get; set; }
        /// <summary>
        /// The minimum throttle interval is zero, and Throttle keeps its default of zero unless
        /// code sets it.
        /// </summary>
        public int MinThrottleInterval => 0;
        public void ResetWebRequestInfos(Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum requestType) { }
        public void RefreshWebRequestInfos(Galsato.DataAnalyticsXL.Data.Web.RunningRequestInfo.RequestInfoTypeEnum requestType) { }
        /// <summary>
        /// The add-in connection, startup and shutdown callbacks are empty, so nothing is connected
        /// or shut down.
        /// </summary>
        public void OnConnection(object application, Extensibility.ext_ConnectMode connectMode, object addInInst, ref Array custom) { }
        public void OnDisconnection(Extensibility.ext_DisconnectMode removeMode, ref Array custom) { }
        public void OnAddTeldetraUpdate(ref Array custom) { }
        public void OnStartupComplete(ref Array custom) { }
        public void OnBeginShutdown(ref Array custom) { }
    }
}
