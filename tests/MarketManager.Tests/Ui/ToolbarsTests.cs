/*
 * Builds the main toolbar from a Tools.xml written into the session's application folder. It
 * checks that a tool whose mandatory function the logged-on user lacks is hidden, and that
 * clicking a visible tool reaches the host. A TestMainUi is installed as MainUi.Instance and given
 * a ToolbarsCreator over a toolbars manager docked in a form. A ToolbarsHelper is then wired to
 * that manager, creator and host, and the permission pass runs before any assertion. The
 * DataCoreSession fixture supplies the folders and the logged-on data core shared by the whole
 * class.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using Xunit;

namespace MarketManager.Tests.Ui
{
    [Collection("DataCore")]
    public class ToolbarsTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public ToolbarsTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>
        /// A theme manager whose single theme is also the active theme and the print theme, so no
        /// choice between themes comes into play.
        /// </summary>
        private static ThemeManager Theme()
        {
            var theme = new MMF3Theme();
            return new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme));
        }

        [Fact]
        public void ToolbarsAreBuiltFromTheToolDefinitionsWithoutTheToolsTheUserMayNotUseAndAClickReachesTheHost()
        {
            // Two window buttons on the main toolbar; the times-and-sales one needs a function
            // alice's permissions do not grant.
            CoreFolders.Write(f.Folders.App, "Config/Tools.xml",
                "<ToolsBackingStore xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><RootToolList>" +
                "<RootTool xsi:type=\"ButtonRootTool\"><Name>TB_SEARCH</Name><InstanceCaption>Search</InstanceCaption><ControlType>Search</ControlType></RootTool>" +
                "<RootTool xsi:type=\"ButtonRootTool\"><Name>TB_TIMES_AND_SALES</Name><InstanceCaption>Times</InstanceCaption><ControlType>TimesAndSalesVertical</ControlType></RootTool>" +
                "</RootToolList><ToolPermissionList><ToolPermission><Name>TB_TIMES_AND_SALES</Name>" +
                "<MandatoryPermissionableFunctions><PermissionableFunction>TimeAndSales</PermissionableFunction></MandatoryPermissionableFunctions></ToolPermission></ToolPermissionList>" +
                "<ToolbarList><Toolbar><Name>MAIN</Name><IsUsedInMainForm>true</IsUsedInMainForm><ItemList>" +
                "<ToolbarItem><Name>TB_SEARCH</Name></ToolbarItem><ToolbarItem><Name>TB_TIMES_AND_SALES</Name></ToolbarItem>" +
                "</ItemList></Toolbar></ToolbarList></ToolsBackingStore>");

            using (var form = new Form())
            using (var manager = new UltraToolbarsManager())
            {
                // The manager docks inside this form. The click below searches the form's own
                // controls for the toolbar items, so the docking target matters.
                manager.DockWithinContainer = form;
                var host = new TestMainUi(form, Theme(), f.DataCore);
                MainUi.Instance = host;
                try
                {
                    // The host's IsToolPermissioned and CreateTool forward to this creator, so it
                    // is assigned before the helper and the permission pass can call them.
                    host.ToolbarsCreator = new ToolbarsCreator(manager);
                    var helper = new ToolbarsHelper(manager, host.ToolbarsCreator, host);
                    // After this pass, the times-and-sales tool is still on the toolbar but
                    // invisible: the next assertions find both keys in order, and only the search
                    // tool is visible.
                    host.ToolbarsCreator.CheckToolbarPermissions();

                    UltraToolbar toolbar = manager.Toolbars["MAIN"];
                    Assert.Equal(new[] { "TB_SEARCH", "TB_TIMES_AND_SALES" }, toolbar.Tools.Select(t => t.Key));
                    Assert.True(manager.Tools["TB_SEARCH"].SharedProps.Visible);
                    Assert.False(manager.Tools["TB_TIMES_AND_SALES"].SharedProps.Visible);

                    // The stand-in shows the toolbars once the form has its window.
                    Assert.NotEqual(System.IntPtr.Zero, form.Handle);
                    // The item is found by its caption, because the items in the form show the
                    // instance caption rather than the key. First throws if no item shows it.
                    ToolStripItem search = form.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text.Contains("Search"));
                    search.PerformClick();
                    // Exactly one key means the click went through ToolbarsHelper to the recording
                    // overload of HandleToolClick, and that nothing else was clicked.
                    Assert.Equal(new[] { "TB_SEARCH" }, host.ClickedTools);
                    helper.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                }
            }
        }
    }
}
