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
using MarketManager.Data.DataLinking.BlockTrades;
using MarketManager.Ui.Matrix.Octopus;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix.TimeAndSales;
using MarketManager.Ui.TimesAndSales;
using MarketManager.Ui;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The context menus of the times and sales, exchange and instrument windows, which the
    /// windows open by name from the main window's tools (Config/Tools.xml), in the program's
    /// culture (German): opened as a right click opens them, their items clicked.
    /// </summary>
    [Collection("DataCore")]
    public class WindowMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The times and sales' header menu: a column hidden; the table template saved as the
        /// user's own, after which the template menu offers to load and delete it; the standard
        /// template loaded again shows the hidden column.
        /// </summary>
        [Fact]
        public void TheTimesAndSalesHeaderMenuHidesAColumnAndKeepsTheTablesAsTheUsersTemplate()
        {
            Run("TB_TIMES_AND_SALES", (MainForm form, TimesAndSalesControl window) =>
            {
                // The menu hands the instrument's fields of the table's columns on.
                window.Instrument = "SAP.ETR";
                TimesAndSalesTable table = (TimesAndSalesTable)typeof(TimesAndSalesControl).GetField("timesAndSalesTableAll", Any).GetValue(window);
                Func<string[]> shown = () => table.TableManagement.GetVisibleColumns().Select(c => c.ColumnProperty.ColumnName).ToArray();
                string[] columns = shown();
                Action rightClickSecondHeader = () =>
                {
                    MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader second = table.TableManagement.GetVisibleColumns()[1];
                    table.Table_MouseClick(table, new MouseEventArgs(MouseButtons.Right, 1, second.RelativeLocation.X + second.Width / 2, 2, 0));
                };

                rightClickSecondHeader();
                ContextMenuStrip menu = OpenMenu();
                Assert.Equal(new[] { "Spalten konfigurieren...", "Spalte ausblenden", "Tabellenvorlage" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                // The column configuration, each column of the first table a check box a line high.
                Assert.Equal(new[] { "Spaltenkonfiguration", "Time", "Last", "Volume", "Bid", "Bid volume", "Ask", "Ask volume" }, Modal(() => Item(menu.Items, "COLUMNS_CONFIG").PerformClick()));
                rightClickSecondHeader();
                menu = OpenMenu();
                Item(menu.Items, "COLUMN_HIDE").PerformClick();
                Assert.Equal(columns.Where((c, i) => i != 1).ToArray(), shown());

                // The table's menu: the window's settings, their first tab the general ones.
                table.Table_MouseClick(table, new MouseEventArgs(MouseButtons.Right, 1, 5, table.Height - 5, 0));
                menu = OpenMenu();
                Assert.Equal(new[] { "Drucken...", "Konfiguration..." }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                string[] settings = null;
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Modal);
                    if (dialog != null)
                    {
                        timer.Stop();
                        settings = MarketManager.Tests.Search.SearchWindowTests.Descendants<Infragistics.Win.UltraWinTabControl.UltraTabControl>(dialog)
                            .SelectMany(t => t.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().Where(tab => tab.Selected).Select(tab => tab.Index + " " + t.Tabs.Count)).ToArray();
                        settings = settings.Concat(MarketManager.Tests.Search.SearchWindowTests.Descendants<Infragistics.Win.UltraWinTabControl.UltraTabControl>(dialog)
                            .SelectMany(t => t.Tabs.Cast<Infragistics.Win.UltraWinTabControl.UltraTab>().Select(tab => tab.Text))).ToArray();
                        dialog.DialogResult = DialogResult.Cancel;
                    }
                };
                timer.Start();
                try
                {
                    Item(menu.Items, "CONFIGURATION").PerformClick();
                }
                finally
                {
                    timer.Dispose();
                }
                // The general tab selected, the period the second.
                Assert.Equal("0 2", settings[0]);
                Assert.Equal("Zeitspanne", settings[2]);

                rightClickSecondHeader();
                ToolStripItemCollection template = SubMenu(OpenMenu(), "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE");
                Assert.Equal(new[] { "HEADER_DEFINE_AS_DEFAULT", "LOAD_DEFAULT_HEADER" }, Available(template));
                Item(template, "HEADER_DEFINE_AS_DEFAULT").PerformClick();

                rightClickSecondHeader();
                template = SubMenu(OpenMenu(), "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE");
                Assert.Equal(new[] { "HEADER_DEFINE_AS_DEFAULT", "LOAD_DEFAULT_HEADER", "LOAD_USER_HEADER", "DELETE_USER_HEADER" }, Available(template));
                Assert.Equal(new[] { "Als eigene Vorlage speichern", "Standardvorlage laden", "Eigene Vorlage laden", "Eigene Vorlage löschen" }, template.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                Item(template, "LOAD_DEFAULT_HEADER").PerformClick();
                Assert.Equal(columns, shown());
            });
        }

        /// <summary>
        /// The past times and sales' header menu (a right click on a column's header): the tables
        /// saved as the user's template, which the template menu then offers to load and delete;
        /// deleted, the standard template shows the same trades.
        /// </summary>
        [Fact]
        public void ThePastTimesAndSalesHeaderMenuKeepsTheTablesAsTheUsersTemplate()
        {
            Session(f =>
            {
                // The sample data stubs/MarketServer ships: SAP.ETR's quote and its trades of that day.
                string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
                File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                CoreFolders.Write(f.Data, "timeseries/SAP.ETR.csv", File.ReadAllText(Path.Combine(shipped, "timeseries", "SAP.ETR.csv")));
            }, form =>
            {
                TimesAndSalesPast window = Open<TimesAndSalesPast>(form, "TB_TIMES_AND_SALES_PAST");
                window.Instrument = "SAP.ETR";
                PageableGrid grid = MarketManager.Tests.Search.SearchWindowTests.Descendants<PageableGrid>(window).First();
                MainFormTests.Pump(() => grid.Rows.Count == 2);
                DataGridView view = MarketManager.Tests.Search.SearchWindowTests.Descendants<DataGridView>(grid).Single();
                Action rightClickHeader = () =>
                {
                    System.Drawing.Rectangle header = view.GetCellDisplayRectangle(1, -1, false);
                    RightClick(view, header.X + 5, header.Y + 5);
                };

                rightClickHeader();
                ContextMenuStrip menu = OpenMenu();
                Assert.Equal(new[] { "Spalten konfigurieren...", "Tabellenvorlage" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                ToolStripItemCollection template = SubMenu(menu, "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE");
                Assert.Equal(new[] { "HEADER_DEFINE_AS_DEFAULT", "LOAD_DEFAULT_HEADER" }, Available(template));
                Item(template, "HEADER_DEFINE_AS_DEFAULT").PerformClick();

                rightClickHeader();
                template = SubMenu(OpenMenu(), "PM_TIMES_AND_SALES_VERTICAL_TEMPLATE");
                Assert.Equal(new[] { "HEADER_DEFINE_AS_DEFAULT", "LOAD_DEFAULT_HEADER", "LOAD_USER_HEADER", "DELETE_USER_HEADER" }, Available(template));
                Item(template, "DELETE_USER_HEADER").PerformClick();
                MarketManager.Ui.HeadingsManager.UserHeadingMapping mapping;
                Assert.False(MarketManager.Ui.HeadingsManager.HeadingsManager.Instance.TryGetUnderlyingMapping("TimesAndSalesPast_AllData", out mapping));
                Assert.Equal(2, grid.Rows.Count);
            });
        }

        /// <summary>
        /// The exchange views' menus (a right click on a settlement, a block trade, a volume)
        /// open a window of the instrument clicked on: the settlement's index, the block trade's
        /// option, the volume's figures.
        /// </summary>
        [Fact]
        public void TheExchangeViewsMenusOpenAWindowOfTheInstrumentClickedOn()
        {
            Session(f =>
            {
                // The sample data stubs/MarketServer ships: DAX.IDX's trades, Eurex's block trades of each day, MFOX's volumes.
                string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "MarketServer", "data");
                File.Copy(Path.Combine(shipped, "instruments.txt"), Path.Combine(f.Data, "instruments.txt"), true);
                foreach (string file in new[] { "timeseries/DAX.IDX.csv", "blocktrades/XEUE.csv", "volumes/MFOXTOTAL.XEQDV.csv" })
                    CoreFolders.Write(f.Data, file, File.ReadAllText(Path.Combine(shipped, file)));
            }, form =>
            {
                SettlementControl settlement = Open<SettlementControl>(form, "TB_SETTLEMENT");
                QuickGrid grid = MarketManager.Tests.Search.SearchWindowTests.Descendants<QuickGrid>(settlement).Single();
                MainFormTests.Pump(() => grid.TableManagement.RowCount > 0);
                RightClick(grid, 10, grid.TableManagement.GetVisibleRows()[0].RelativeLocation.Y + 5);
                ContextMenuStrip menu = OpenMenu();
                Assert.Equal(new[] { "Times and Sales", "Times and Sales (historisch)" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                Item(menu.Items, "TB_TIMES_AND_SALES").PerformClick();
                Assert.Equal("DAX.IDX", Windows<TimesAndSalesControl>(form).Single().Instrument);

                // The exchanges' classes are asked for once a process, when the Octopus user logs on: asked again of this session.
                foreach (string flag in new[] { "metadataIsRequested", "metadataIsInitialized" })
                    typeof(BlockTrades).GetField(flag, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                typeof(BlockTrades).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { MainUi.Instance.DataCore.WebRequestServer });
                Type underlyings = typeof(BlockTrades).Assembly.GetType("MarketManager.Data.DataLinking.BlockTrades.UnderlyingDictionary");
                underlyings.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
                underlyings.GetMethod("Initialize").Invoke(null, new object[] { MainUi.Instance.DataCore.DataContext });
                MainFormTests.Pump(() => BlockTrades.CheckMetadata((s, e) => { }));
                BlockTradesControl blockTrades = Open<BlockTradesControl>(form, "TB_BLOCK_TRADES");
                grid = MarketManager.Tests.Search.SearchWindowTests.Descendants<QuickGrid>(blockTrades).Single();
                MainFormTests.Pump(() => grid.TableManagement.RowCount > 0);
                RightClick(grid, 10, grid.TableManagement.GetVisibleRows()[0].RelativeLocation.Y + 5);
                Item(OpenMenu().Items, "TB_TIMES_AND_SALES_PAST").PerformClick();
                // The day's first trade, in an ODAX call.
                Assert.Equal("ODAX2703C16000.XEUE", Windows<TimesAndSalesPast>(form).Single().Instrument);

                VolumeInfoControl volumes = Open<VolumeInfoControl>(form, "TB_VOLUME_INFORMATION");
                VolumeInfoPanel panel = MarketManager.Tests.Search.SearchWindowTests.Descendants<VolumeInfoPanel>(volumes).Single();
                System.Collections.IDictionary cells = (System.Collections.IDictionary)typeof(VolumeInfoPanel).GetField("fieldPaintInfos", Any).GetValue(panel);
                MainFormTests.Pump(() => cells.Count > 0);
                MarketManager.Data.Fields.Field field = cells.Keys.Cast<MarketManager.Data.Fields.Field>().First(k => k.Instrument == "MFOX.S.U.OCTOPUS.VI.MMF");
                System.Drawing.Rectangle cell = (System.Drawing.Rectangle)cells[field].GetType().GetField("Rectangle").GetValue(cells[field]);
                RightClick(panel, cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                Item(OpenMenu().Items, "TB_TIMES_AND_SALES").PerformClick();
                Assert.Equal(new[] { "DAX.IDX", "MFOX.S.U.OCTOPUS.VI.MMF" }, Windows<TimesAndSalesControl>(form).Select(w => w.Instrument).ToArray());
            });
        }

        /// <summary>
        /// The analog instruments' menu (a right click on a column's title of the CFD's analogs)
        /// replaces that column by the field chosen in the column dialog.
        /// </summary>
        [Fact]
        public void TheAnalogInstrumentsMenuReplacesTheColumnClickedOn()
        {
            Session(f =>
            {
                // A CFD and its analog instruments as the server holds them (security type 21 is a CFD).
                File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), "DAX.CFD|Name=DAX CFD|Exchange=CFD|SecType=21|PermissionType=RT|49=DAX CFD|80=15000|Analogs=BMW.ETR,SAP.ETR\n");
            }, form =>
            {
                // The terminal knows an instrument's type once its fields have come.
                MainUi.Instance.DataCore.FieldServer.Request(this, "DAX.CFD", "80", true);
                MainFormTests.Pump(() => MainUi.Instance.DataCore.FieldServer.SecurityTypeCache.Contains("DAX.CFD"));
                MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl window = Open<MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl>(form, "TB_ANALOG_INSTRUMENTS");
                window.Instrument = "DAX.CFD";
                MainFormTests.Pump(() => window.Controls.OfType<MarketManager.Ui.Quotelist.QuotePanel>().Any(t => t.GridControl.DataRows.Count == 2));
                MarketManager.Ui.Quotelist.QuotePanel table = window.Controls.OfType<MarketManager.Ui.Quotelist.QuotePanel>().Single();
                MarketManager.Ui.Quotelist.Columns.QuoteListColumn last = table.GridControl.Columns.OfType<MarketManager.Ui.Quotelist.Columns.QuoteListColumn>().Single(c => c.FieldID == "80");
                Xceed.Grid.Cell title = table.GridControl.FixedHeaderRows.OfType<Xceed.Grid.ColumnManagerRow>().First().Cells[last.Index];
                foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                    typeof(Control).GetMethod(handler, Any).Invoke(table.GridControl, new object[] { new MouseEventArgs(MouseButtons.Right, 1, title.Bounds.X + 5, title.Bounds.Y + 3, 0) });

                ContextMenuStrip menu = OpenMenu();
                Assert.Equal(new[] { "Spalte ersetzen..." }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
                EventHandler pick = null;
                pick = (s, e) =>
                {
                    MarketManager.Ui.Look.Controls.ThemeDialog dialog = Application.OpenForms.OfType<MarketManager.Ui.Look.Controls.ThemeDialog>().FirstOrDefault(d => d.Visible);
                    if (dialog == null)
                        return;
                    Application.Idle -= pick;
                    // The user types the name of the volume field and presses OK.
                    MarketManager.Ui.FieldListCombo combo = MarketManager.Tests.Search.SearchWindowTests.Descendants<MarketManager.Ui.FieldListCombo>(dialog).Single();
                    combo.Text = MainUi.Instance.DataCore.GetFieldMetaData("53").Name;
                    MarketManager.Tests.Search.SearchWindowTests.Descendants<Infragistics.Win.Misc.UltraButton>(dialog).Single(b => ((MarketManager.Ui.Look.Controls.CustomButtonDefinition)b.Tag).DefaultAction == MarketManager.Ui.Look.Controls.DefaultAction.Accept).PerformClick();
                };
                Application.Idle += pick;
                Item(menu.Items, "REPLACE_COLUMN").PerformClick();
                Assert.Equal("53", last.FieldID);
            });
        }

        /// <summary>
        /// A right click on the times and sales' table as the mouse gives it (the button's
        /// messages to the table's window, whose context-menu message goes on to the window's tab
        /// control, themed with a menu without items) shows the table's menu alone: the empty menu
        /// showed too, over the window's own.
        /// </summary>
        [Fact]
        public void ARightClickOnTheTimesAndSalesTableShowsItsMenuAlone()
        {
            Run("TB_TIMES_AND_SALES", (MainForm form, TimesAndSalesControl window) =>
            {
                TimesAndSalesTable table = (TimesAndSalesTable)typeof(TimesAndSalesControl).GetField("timesAndSalesTableAll", Any).GetValue(window);
                foreach (int message in new[] { 0x0204, 0x0205 })
                    typeof(Control).GetMethod("WndProc", Any).Invoke(table, new object[] { Message.Create(table.Handle, message, IntPtr.Zero, (IntPtr)(20 | (table.Height / 2 << 16))) });
                Application.DoEvents();
                ContextMenuStrip menu = OpenMenu();
                string[] items = Available(menu.Items);
                menu.Close();
                Assert.Equal(new[] { "PRINT", "CONFIGURATION" }, items);
            });
        }

        /// <summary>
        /// The terminal started in German, the window opened from its tool as the main window
        /// opens it, the test run on it.
        /// </summary>
        private static void Run<T>(string tool, Action<MainForm, T> test) where T : Control
        {
            Session(f => { }, form => test(form, Open<T>(form, tool)));
        }

        /// <summary>The terminal started in German over the market server's data as given, the test run on it.</summary>
        private static void Session(Action<DataCoreFixture> data, Action<MainForm> test)
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                data(f);
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    test(form);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>The window of a tool, opened as the main window opens it.</summary>
        private static T Open<T>(MainForm form, string tool) where T : Control
        {
            UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
            T window = Windows<T>(form).Single();
            Application.DoEvents();
            return window;
        }

        /// <summary>The windows of a type in the selected worksheet.</summary>
        private static IEnumerable<T> Windows<T>(MainForm form) where T : Control
        {
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => MarketManager.Tests.Search.SearchWindowTests.Descendants<T>(p.Control)).ToArray();
        }

        /// <summary>A right click on a control, as the mouse gives it.</summary>
        private static void RightClick(Control control, int x, int y)
        {
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Right, 1, x, y, 0) });
        }

        /// <summary>
        /// The texts of the dialog an action opens, which is cancelled: its title, then the texts
        /// of the check boxes its first tab shows whole (as high as a line of their text).
        /// </summary>
        private static string[] Modal(Action action)
        {
            string[] texts = null;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    texts = new[] { dialog.Text }.Concat(MarketManager.Tests.Search.SearchWindowTests.Descendants<Infragistics.Win.UltraWinEditors.UltraCheckEditor>(dialog)
                        .Where(c => c.Visible && c.Height >= c.Font.Height).Select(c => c.Text)).ToArray();
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return texts;
        }

        /// <summary>The context menu the toolbars manager shows, with the menu's tools as its items.</summary>
        private static ContextMenuStrip OpenMenu()
        {
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return strips.Select(r => r.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
        }

        private static ToolStripItem Item(ToolStripItemCollection items, string key)
        {
            return items.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key);
        }

        /// <summary>The items of a sub-menu, opened as the mouse opens it.</summary>
        private static ToolStripItemCollection SubMenu(ContextMenuStrip menu, string key)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)Item(menu.Items, key);
            item.ShowDropDown();
            return item.DropDownItems;
        }

        /// <summary>The keys of the items a menu shows.</summary>
        private static string[] Available(ToolStripItemCollection items)
        {
            return items.Cast<ToolStripItem>().Where(i => i.Available).Select(i => ((ToolBase)i.Tag).Key).ToArray();
        }
    }
}
