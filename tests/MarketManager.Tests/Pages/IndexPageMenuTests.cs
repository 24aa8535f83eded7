/*
 * Starts the main window, opens a page window through the pages tool and loads an index page into
 * it, then works that page's context menu three times. Each right click is simulated by invoking
 * the page's protected OnMouseUp, and the menu that appears is found through ToolStripManager's
 * private list of tool strips. The first round checks the items and hides the toolbar, the second
 * changes the page through the menu's text box, and the third prints while a timer catches and
 * closes the preview. The main window is closed in finally, and the fixture is disposed by the
 * using block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.App;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Pages.Controls;
using MarketManager.Ui.Pages.DZ;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Pages
{
    /// <summary>
    /// The DZ index page's context menu (PM_DZINDEXPAGE in Config/Tools.xml), in the page window
    /// the main window's pages tool opens, showing a page id of the DZ index pages.
    /// </summary>
    [Collection("DataCore")]
    public class IndexPageMenuTests
    {
        /// <summary>
        /// Public and non-public instance members, used to reach private fields and protected
        /// methods through reflection.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A right click on the index page opens its menu: the page box shows the page and takes
        /// another when the menu closes, the toolbar item (checked while the window's toolbar shows)
        /// hides the toolbar, and print opens the page's print preview.
        /// </summary>
        [Fact]
        public void TheIndexPagesMenuTakesAPageHidesTheToolbarAndPrints()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // The toolbars manager is a private field of MainForm; its TB_PAGES tool is
                    // clicked the way the toolbar itself would pass it on.
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_PAGES"], null), new DataObject()), new DataObject());
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    // The page window is the only PDLWindow among the controls of the worksheet's
                    // docked panes; Single throws if the pages tool opened none or more than one.
                    PDLWindow window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<PDLWindow>().Single();
                    window.PageNumber = "DZ1";
                    IndexPage page = MarketManager.Tests.Search.SearchWindowTests.Descendants<IndexPage>(window).Single();

                    ContextMenuStrip menu = RightClick(page);
                    Assert.Equal(new[] { "TB_PAGE", "SHOW_TOOLBAR", "PRINT" }, menu.Items.Cast<ToolStripItem>().Select(i => ((ToolBase)i.Tag).Key));
                    Assert.True(((ToolStripMenuItem)Item(menu, "SHOW_TOOLBAR")).Checked);
                    Item(menu, "SHOW_TOOLBAR").PerformClick();
                    Assert.False(window.ToolbarVisible);

                    menu = RightClick(page);
                    TextBox box = (TextBox)((ToolStripControlHost)Item(menu, "TB_PAGE")).Control;
                    Assert.Equal("DZ1", box.Text);
                    box.Text = "DZ2";
                    // The window is expected to take the box's text as its page when the menu
                    // closes.
                    menu.Close();
                    Assert.Equal("DZ2", window.PageNumber);

                    menu = RightClick(page);
                    System.Drawing.Image[] pictures = null;
                    // A Windows Forms timer ticks on this thread from the message loop, so its
                    // ticks come through while the print click is under way and the preview is
                    // open.
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        ReportPreviewForm preview = Application.OpenForms.OfType<ReportPreviewForm>().FirstOrDefault(o => o.Visible);
                        if (preview != null)
                        {
                            timer.Stop();
                            // Collects the images of all image bricks on the preview's pages
                            // before closing the preview; the assert below needs at least one.
                            pictures = preview.PrintingSystemBase.Pages.SelectMany(p => p.Bricks).OfType<DevExpress.XtraPrinting.ImageBrick>().Select(b => b.Image).ToArray();
                            preview.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        Item(menu, "PRINT").PerformClick();
                    }
                    finally
                    {
                        // Disposed in finally, so the timer stops even when no preview ever
                        // appears.
                        timer.Dispose();
                    }
                    Assert.NotEmpty(pictures);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>The context menu the toolbars manager shows for a right click on the page.</summary>
        private static ContextMenuStrip RightClick(IndexPage page)
        {
            // A right-button release at (10, 10) with one click, passed to the page's protected
            // OnMouseUp.
            typeof(IndexPage).GetMethod("OnMouseUp", Any).Invoke(page, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0) });
            // ToolStripManager keeps its tool strips in a private static list of WeakReference;
            // targets already collected come out as null, and OfType drops them.
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // Exactly one visible context menu is expected; Single throws if none is open or
            // several are.
            return strips.Select(r => r.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
        }

        private static ToolStripItem Item(ContextMenuStrip menu, string key)
        {
            // Items are told apart by the Key of the ToolBase kept in their Tag.
            return menu.Items.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key);
        }
    }
}
