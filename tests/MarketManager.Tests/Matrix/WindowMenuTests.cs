using System;
using System.Collections.Generic;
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
                Item(menu.Items, "COLUMN_HIDE").PerformClick();
                Assert.Equal(columns.Where((c, i) => i != 1).ToArray(), shown());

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
        /// saved as the user's template, which the template menu then offers to load and delete.
        /// </summary>
        [Fact]
        public void ThePastTimesAndSalesHeaderMenuKeepsTheTablesAsTheUsersTemplate()
        {
            Run("TB_TIMES_AND_SALES_PAST", (MainForm form, TimesAndSalesPast window) =>
            {
                PageableGrid grid = MarketManager.Tests.Search.SearchWindowTests.Descendants<PageableGrid>(window).First();
                DataGridView view = MarketManager.Tests.Search.SearchWindowTests.Descendants<DataGridView>(grid).Single();
                Action rightClickHeader = () =>
                {
                    System.Drawing.Rectangle header = view.GetCellDisplayRectangle(1, -1, false);
                    typeof(Control).GetMethod("OnMouseUp", Any).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Right, 1, header.X + 5, header.Y + 5, 0) });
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
            });
        }

        /// <summary>
        /// The terminal started in German, the window opened from its tool as the main window
        /// opens it, the test run on it.
        /// </summary>
        private static void Run<T>(string tool, Action<MainForm, T> test) where T : Control
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    T window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => MarketManager.Tests.Search.SearchWindowTests.Descendants<T>(p.Control)).Single();
                    Application.DoEvents();
                    test(form, window);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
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
