using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix.TimeAndSales;
using MarketManager.Ui.Pages.Controls;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// Windows of the started terminal, opened from the file menu's window list, up to the program's exit.
    /// </summary>
    [Collection("DataCore")]
    public class ExitTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Descendants<T>(child))
                    yield return t;
            }
        }

        /// <summary>The window a click on the tool in the file menu's window list adds to the selected worksheet.</summary>
        private static T Open<T>(MainForm form, string key) where T : Control
        {
            ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key).PerformClick();
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants<T>(p.Control)).Last();
        }

        // A double click on a page pointer opens its page, and the page window's page box, which
        // showed the page before, shows the new page's number.
        [Fact]
        public void APageLinkFollowedShowsItsNumberInThePageBox()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Data, "pages/1.P.txt", "Pages\n<PDL V=1.000000>\n<PH>\n<PN>1</PN>\n<PT>Pages</PT>\n</PH>\n<PB W=40 H=2>\n<OB O=T X=0 Y=1 W=12 H=1 DW=12 DH=1 A=0 >Equities</OB>\n<OB O=P X=14 Y=1 W=3 H=1 DW=3 DH=1 A=8 >100</OB>\n</PB>\n</PDL>\n");
                CoreFolders.Write(f.Data, "pages/100.P.txt", "Equities 100\n<PDL V=1.000000>\n<PH>\n<PN>100</PN>\n<PT>Equities 100</PT>\n</PH>\n<PB W=40 H=2>\n<OB O=T X=0 Y=1 W=8 H=1 DW=8 DH=1 A=0 >SAP SE</OB>\n</PB>\n</PDL>\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    PDLWindow window = Open<PDLWindow>(form, "TB_PAGES");
                    PDLPanel panel = Descendants<PDLPanel>(window).Single();
                    ToolStripComboBox box = Descendants<ToolStrip>(window).SelectMany(s => s.Items.OfType<ToolStripComboBox>()).Single(i => ((ToolBase)i.Tag).Key == "TB_PAGE_HISTORY");
                    MainFormTests.Pump(() => panel.GetPageData().Contains("Equities"));
                    Assert.Equal("1", box.Text);

                    // The user's double click on the pointer.
                    var items = (System.Collections.IEnumerable)typeof(PDLPanel).GetField("controlList", Any).GetValue(panel);
                    Rectangle pointer = items.Cast<PDLControlItem>().Single(i => i.FieldItemType == PDLControlItem.ItemType.POINTER).Bounds;
                    Point center = new Point(pointer.X + pointer.Width / 2, pointer.Y + pointer.Height / 2);
                    Cursor.Position = panel.PointToScreen(center);
                    MainFormTests.Pump(() => panel.PointToClient(Control.MousePosition) == center);
                    typeof(Control).GetMethod("OnMouseDown", Any).Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 2, center.X, center.Y, 0) });

                    MainFormTests.Pump(() => panel.GetPageData().Contains("SAP SE"));
                    Assert.Equal("100", window.PageNumber);
                    Assert.Equal("100", box.Text);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // The exit (the file menu's exit, the workspace not saved) releases the open times-and-sales
        // and page windows before the data core stops: nothing faults in their release (the user's
        // log), their tables are disposed, and the finalizers find nothing to throw at.
        [Fact]
        public void TheExitReleasesTheWindowsBeforeTheDataCore()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // The user's log, as the program's start copies its configuration.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", "NLog.config"), Path.Combine(f.Folders.User, "Properties", "NLog.config"), true);
                Directory.CreateDirectory(Path.Combine(f.Folders.User, "Log"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    ((TextBoxTool)tools.Toolbars["MAIN"].Tools["TB_QUICK_SEARCH"]).Control.Text = "SAP.ETR";
                    QuickGrid[] tables = Descendants<QuickGrid>(Open<TimesAndSalesControl>(form, "TB_TIMES_AND_SALES")).ToArray();
                    PDLWindow page = Open<PDLWindow>(form, "TB_PAGES");
                    MainFormTests.Pump(() => Descendants<PDLPanel>(page).Single().PageNumber.Length > 0);

                    MainFormTests.Answer(DialogResult.No);
                    form.HandleToolClick(form, new MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs(new ToolClickEventArgs(tools.Tools["EXIT"], null), new MarketManager.Ui.DataObject()), new MarketManager.Ui.DataObject());
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    Assert.True(page.IsDisposed);
                    Assert.All(tables, t => Assert.True(t.IsDisposed));
                    NLog.LogManager.Flush();
                    string log = File.ReadAllText(Path.Combine(f.Folders.User, "Log", "MMF.log"));
                    Assert.DoesNotContain("Exception in Dispose", log);
                    Assert.DoesNotContain("NotCleanlyDisposedException", log);
                }
                finally
                {
                    MainFormTests.Close(form);
                    NLog.LogManager.Configuration = null;
                }
            }
        }

        // A times-and-sales table left to its finalizer (Dispose(false)) leaves its scroll bars,
        // controls with finalizers of their own, alone: disposed from there at the process end they
        // threw in Mono's X11 driver, which was gone (a fatal NullReferenceException at the exit).
        [Fact]
        public void ATimesAndSalesTableFinalizedLeavesItsScrollBarsToTheirFinalizers()
        {
            TimesAndSalesTable table = new TimesAndSalesTable();
            Control bar = (Control)table.ScrollableHelper.HorizontalScrollBar;
            typeof(QuickGrid).GetMethod("Dispose", Any, null, new[] { typeof(bool) }, null).Invoke(table, new object[] { false });
            Assert.False(bar.IsDisposed);
        }
    }
}
