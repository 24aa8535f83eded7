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
