/*
 * Starts the main form, clicks the browser item of its windows menu, and looks for the new window
 * among the panes of the selected worksheet's docking manager. Exactly one pane must hold an
 * IEBrowser. That browser must report the IEBrowser control type, and the pane must be enabled
 * with no overlay panel over it.
 */
using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Frame.Controls;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The browser opened from the main window's windows menu.
    /// </summary>
    [Collection("DataCore")]
    public class BrowserWindowTests
    {
        private static System.Collections.Generic.IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Descendants<T>(child))
                    yield return t;
            }
        }

        /// <summary>
        /// The windows menu's browser is an IEBrowser window that the main form shows, not covered
        /// by the overlay of a removed window type (UNIVERSAL.ControlExistiertNichtMehr).
        /// </summary>
        [Fact]
        public void TheBrowserOfTheWindowsMenuIsShownAndNotCoveredAsRemoved()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // The worksheet is taken before the click, because the new window is expected
                    // to land in it.
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    // Items are found by the Key of the ToolBase in their Tag, not by their text.
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_BROWSER").PerformClick();

                    DockableControlPane pane = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>()
                        .Single(p => p.Control.Controls.OfType<MarketManager.Ui.Browser.IEBrowser>().Any());
                    var browser = pane.Control.Controls.OfType<MarketManager.Ui.Browser.IEBrowser>().Single();
                    Assert.Equal(ControlType.IEBrowser, ((IControlType)browser).ControlType);
                    // An overlay panel is what covers a window whose type is no longer supported,
                    // so none may be present here.
                    Assert.Empty(pane.Control.Controls.OfType<NoControlOverlayPanel>());
                    Assert.True(pane.Control.Enabled);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
