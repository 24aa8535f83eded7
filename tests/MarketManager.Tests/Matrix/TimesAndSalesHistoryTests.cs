/*
 * Copies the shipped sample instruments and SAP.ETR series into the fixture's data folder, starts
 * the main window, opens the times and sales window from the Windows menu and waits until its
 * trade table lists that day's trades. A second test calls the intraday helper's private
 * CombineAllData by reflection with hand-built ask and bid series, then reads back the all and
 * bid/ask rows it filled. Descendants walks the control tree so the window can be found inside the
 * worksheet's dock panes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.App;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix.TimeAndSales;
using Raldator.Common.Data;
using Xunit;
using ColumnHeader = MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader;

namespace MarketManager.Tests.Matrix
{
    /// <summary>The times and sales window as the first window of an instrument in a fresh session, over the shipped sample data.</summary>
    [Collection("DataCore")]
    public class TimesAndSalesHistoryTests
    {
        // SAP.ETR's quote is dated 06.03.2024 (25) at 17:30:00 (82): the window lists that day's trades, though no other
        // window has asked for the date (it dated the end of its history today and found none).
        [Fact]
        public void TheWindowListsTheTradesOfTheDayOfTheInstrumentsLastQuote()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // Climbs four folders up from the test's output folder to the repository's stubs
                // folder.
                string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
                File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                File.SetLastWriteTimeUtc(Path.Combine(f.Data, "instruments.txt"), DateTime.UtcNow.AddSeconds(5));
                CoreFolders.Write(f.Data, "timeseries/SAP.ETR.csv", File.ReadAllText(Path.Combine(shipped, "timeseries", "SAP.ETR.csv")));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    // Single fails if the Windows menu holds no item with this tool key, or more
                    // than one.
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_TIMES_AND_SALES").PerformClick();
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    // Descendants yields every control, so OfType narrows them to the one times
                    // and sales window.
                    TimesAndSalesControl window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants(p.Control)).OfType<TimesAndSalesControl>().Single();
                    window.Instrument = "SAP.ETR";
                    // The trade table is a private field of the window, read by reflection.
                    TableManagement trades = ((TimesAndSalesTable)typeof(TimesAndSalesControl).GetField("timesAndSalesTableTrade", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).TableManagement;
                    // Waits for at least two rows; the assert below reads every row, so a third
                    // row would also fail it.
                    MainFormTests.Pump(() => trades.RowCount >= 2);
                    // Column 0 holds each trade's time as a DateTime, formatted here to compare
                    // day and second.
                    Assert.Equal(new[] { "06.03.2024 09:00:00", "06.03.2024 17:30:00" },
                        Enumerable.Range(0, trades.RowCount).Select(r => ((DateTime)trades.GetValueCell(r, 0).CellValue).ToString("dd.MM.yyyy HH:mm:ss")).ToArray());
                }
                finally
                {
                    // Closed in finally so a failed assert still closes the main window.
                    MainFormTests.Close(form);
                }
            }
        }

        // A day whose asks go on after its last bid, with no trades: the all and bid/ask tables list every ask (those
        // after the last bid were dropped once no trade and no bid was left).
        [Fact]
        public void TheAsksAfterTheDaysLastBidAreListed()
        {
            DateTime nine = new DateTime(2024, 3, 6, 9, 0, 0);
            DataSeries asks = new DataSeries(), bids = new DataSeries();
            asks.InnerValueMapping.Add(DataValue.Close);
            bids.InnerValueMapping.Add(DataValue.Close);
            // Three asks a minute apart against a single bid at nine, so the asks at 9:01 and 9:02
            // come after the last bid.
            asks.Add(nine, new[] { 101.0 }, 500);
            asks.Add(nine.AddMinutes(1), new[] { 101.2 }, 300);
            asks.Add(nine.AddMinutes(2), new[] { 101.4 }, 200);
            bids.Add(nine, new[] { 100.8 }, 400);
            // Kept to index the result rows by the ask column.
            ColumnHeader ask = new ColumnHeader(null, true, IntradayHelper.AskKey, 80);
            List<ColumnHeader> columns = new List<ColumnHeader> { ask, new ColumnHeader(null, true, IntradayHelper.BidKey, 80) };
            IntradayHelper helper = new IntradayHelper();
            helper.InitColumns(columns, new List<ColumnHeader>(), columns);
            // The three Rows are filled in place; after Invoke they are read back from this array,
            // the first as the all table and the third as the bid/ask table.
            object[] args = { new Rows(), new Rows(), new Rows(), asks, bids, new DataSeries() };
            typeof(IntradayHelper).GetMethod("CombineAllData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(helper, args);
            foreach (Rows rows in new[] { (Rows)args[0], (Rows)args[2] })
                Assert.Equal(new[] { 101.0, 101.2, 101.4 }, Enumerable.Range(0, rows.Count).Select(r => (double)rows[r][ask].CellValue));
        }

        /// <summary>
        /// Depth first, each child before its own children, at every level and of any type.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control c in Descendants(child))
                    yield return c;
            }
        }
    }
}
