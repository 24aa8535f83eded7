using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.App;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix.TimeAndSales;
using Xunit;
using ColumnHeader = MarketManager.Ui.Matrix.TimeAndSales.ColumnHeader;

namespace MarketManager.Tests.Matrix
{
    /// <summary>The times and sales window opened from its tool in the started terminal.</summary>
    [Collection("DataCore")]
    public class TimesAndSalesLayoutTests
    {
        // Its toolbar takes the top of the window and its tabs and tables lie below it (the toolbar covered the tabs and
        // the tables' column titles).
        [Fact]
        public void TheTablesLieBelowTheToolbar()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_TIMES_AND_SALES").PerformClick();
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    TimesAndSalesControl window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants(p.Control)).OfType<TimesAndSalesControl>().Single();
                    Application.DoEvents();
                    UltraToolbarsDockArea top = window.Controls.OfType<UltraToolbarsDockArea>().Single(a => a.DockedPosition == DockedPosition.Top);
                    Control tables = window.Controls.OfType<Panel>().Single(p => p.Dock == DockStyle.Fill);
                    Assert.True(top.Height > 0 && top.Top == 0);
                    Assert.Equal(top.Bottom, tables.Top);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // A column dragged from the front to the end of a table: the columns behind it move up to the front and it starts
        // where the last of them ends (they kept their places, leaving a gap at the front, and it came after them).
        [Fact]
        public void AColumnMovedToTheEndStartsWhereTheColumnsBeforeItEnd()
        {
            ColumnCollection columns = new ColumnCollection();
            foreach (int width in new[] { 50, 60, 70 })
                columns.Add(new ColumnHeader(null, true, IntradayHelper.TradeKey, width));
            ColumnHeader moved = columns[0];
            columns.MoveColumn(0, 2);
            Assert.Same(moved, columns[2]);
            Assert.Equal(new[] { 0, 60, 130 }, columns.Select(c => c.AbsoluteLocation.X));
        }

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
