using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>A window opened from its tool floats over the worksheet in a window of its own.</summary>
    [Collection("DataCore")]
    public class FloatingWindowTests
    {
        // The worksheet shows no close button on its windows (they close from their captions): the floating window has no
        // close box of its own, which closed it and left it to come back empty with the next window.
        [Fact]
        public void AFloatingWindowHasNoCloseBoxOfItsOwn()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_ALL_FIELDS").PerformClick();
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    Form window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single().Control.FindForm();
                    Assert.NotSame(form, window);
                    Assert.False(window.ControlBox);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // A floating window follows the selected worksheet (MoveAllFloatingWindows): on the added sheet it floats again
        // (it came docked into the new sheet, and its first sheet's layout had no window left).
        [Fact]
        public void AFloatingWindowGoesAlongToTheAddedWorksheetAndFloatsThere()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    form.HandleToolClick(form, new MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs(new ToolClickEventArgs(tools.Tools["TB_ALL_FIELDS"], null), new MarketManager.Ui.DataObject()), new MarketManager.Ui.DataObject());
                    Worksheet first = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    Worksheet second = MainFormTests.Call<Worksheet>(form, "AddWorksheet");
                    Assert.Empty(first.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>());
                    DockableControlPane pane = second.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single();
                    Assert.Equal(DockedState.Floating, pane.DockedState);
                    Assert.NotSame(form, pane.Control.FindForm());
                    Assert.True(pane.Control.FindForm().Visible);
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
