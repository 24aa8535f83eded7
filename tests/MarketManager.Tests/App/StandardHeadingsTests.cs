using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The standard headings that ship beside the program (General/Headings.xml) give the windows
    /// that ask for them by name their columns.
    /// </summary>
    [Collection("DataCore")]
    public class StandardHeadingsTests
    {
        private static T Open<T>(MainForm form, UltraToolbarsManager tools, string tool, string instrument) where T : Control
        {
            ((TextBoxTool)tools.Toolbars["MAIN"].Tools["TB_QUICK_SEARCH"]).Control.Text = instrument;
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
            return MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet").GroupForm.UDM.ControlPanes.Cast<DockableControlPane>()
                .SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<T>().Single();
        }

        private static QuotePanel Panel(Control window)
        {
            return window as QuotePanel ?? window.Controls.Cast<Control>().Select(Panel).FirstOrDefault(p => p != null);
        }

        /// <summary>
        /// The window's columns, which must be the heading's, then its rows (instrument, name and
        /// last price) once they show what is expected or after the wait.
        /// </summary>
        private static string Rows(Control window, string expected)
        {
            QuotePanel panel = Panel(window);
            Func<QuoteListColumn[]> columns = () => panel.GridControl.Columns.OfType<QuoteListColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToArray();
            Func<string> rows = () => string.Join(", ", panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument + " " + string.Join(" ",
                columns().Where(c => c.FieldID == "49" || c.FieldID == "80").Select(c => r.Cells[c].Value is Field && ((Field)r.Cells[c].Value).HasValidValue ? ((Field)r.Cells[c].Value).ToString(false) : "-"))));
            MainFormTests.Pump(() => rows() == expected);
            Assert.Equal(new[] { "18", "49", "80", "30", "28", "53" }, columns().Select(c => c.FieldID));
            return rows();
        }

        [Fact]
        public void TheQuoteIndexAndTheArbitrageWindowOpenedFromTheirToolsShowTheColumnsOfTheirShippedHeadings()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "General")))
                    CoreFolders.Write(f.Folders.App, "General/" + Path.GetFileName(file), File.ReadAllText(file));
                // An index with constituents (bit 34 of its quotation flags), as the server holds it.
                File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), "DAX.ETR|Name=DAX|Exchange=ETR|SecType=3|PermissionType=RT|49=DAX|80=15000|2039=AQAAAAQ=|Constituents=SAP.ETR,BMW.ETR\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    var tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    // The index's list, then the venues of SAP's ISIN, each from its tool with the instrument typed in the quick-search box.
                    const string index = "DAX.ETR DAX 15,000.00, BMW.ETR BMW AG 88.20, SAP.ETR SAP SE 101.50";
                    Assert.Equal(index, Rows(Open<QuoteIndexControl>(form, tools, "TB_QUOTE_INDEX", "DAX.ETR"), index));
                    Assert.Equal("SAP.ETR SAP SE 101.50", Rows(Open<BRANODOR.Quotes.ArbitrageWindow>(form, tools, "TB_ARBITRAGE", "SAP.ETR"), "SAP.ETR SAP SE 101.50"));
                }
                finally
                {
                    MainFormTests.Close(form);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                }
            }
        }
    }
}
