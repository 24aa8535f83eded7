/*
 * Exercises windows of the started terminal the way a user would. Each test starts the main form
 * over a fresh DataCoreFixture, opens a window through the windows menu tool with the given key,
 * and acts on it. It may enter text into a toolbar box and press Enter, look at private header
 * controls, or capture the screen. Each test closes the form in a finally block. Open searches the
 * docked panes of the selected worksheet, including the pane controls themselves, and takes the
 * last match.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.App;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Pages.Controls;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Reuters.Controls;
using Xunit;

namespace MarketManager.Tests.Quotelist
{
    /// <summary>
    /// The windows of the started terminal, opened from its windows menu and used as a user does.
    /// </summary>
    [Collection("DataCore")]
    public class StartedWindowsTests
    {
        /// <summary>The window a click on the tool in the windows menu adds to the selected worksheet.</summary>
        private static T Open<T>(MainForm form, string key) where T : Control
        {
            // The drop-down is shown first so that its items exist and can be clicked.
            ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key).PerformClick();
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            // Each pane's own control is included along with its descendants, so a window that is
            // itself the pane control is found too; Last picks the most recent match.
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Select(p => p.Control).SelectMany(c => new[] { c }.Concat(Descendants<Control>(c))).OfType<T>().Last();
        }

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

        /// <summary>Enter pressed in the box of a window's toolbar tool.</summary>
        private static void Enter(Control window, string key, string text)
        {
            // The box is found by the tool key held in its Tag, and Single fails if there is no
            // such box or more than one.
            ToolStripComboBox box = Descendants<ToolStrip>(window).SelectMany(s => s.Items.OfType<ToolStripComboBox>()).Single(i => ((ToolBase)i.Tag).Key == key);
            ((ComboBoxTool)box.Tag).Text = text;
            // OnKeyDown is protected, so it is invoked by reflection to deliver Enter without
            // focus or a real keyboard.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box.ComboBox, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        // The venues' list shows its column titles: no bar of its header grid covers them.
        [Fact]
        public void AQuoteListsColumnTitlesShow()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ((TextBoxTool)((UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).Toolbars["MAIN"].Tools["TB_QUICK_SEARCH"]).Control.Text = "SAP.ETR";
                    QuotePanel venues = Open<ArbitragePanel>(form, "TB_ARBITRAGE");
                    // headerGrid is a private field of QuotePanel, read by reflection.
                    Control header = (Control)typeof(QuotePanel).GetField("headerGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(venues);
                    // At least 18 pixels of height are required to show a row of titles.
                    Assert.True(header.Height >= 18);
                    // Any visible child control of the header grid would sit over the titles, so
                    // none may be visible.
                    Assert.DoesNotContain(header.Controls.Cast<Control>(), c => c.Visible);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // The all-fields window's sort bar shows on the screen: its titles are drawn over its header colour.
        [Fact]
        public void TheAllFieldsSortBarShows()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    Control sorter = Descendants<MarketManager.Ui.AllFields.Sorter>(Open<MarketManager.Ui.AllFields.AllFieldsWindow>(form, "TB_ALL_FIELDS")).Single();
                    // Refresh paints the control at once, so the screen holds its current drawing
                    // before it is captured.
                    sorter.Refresh();
                    using (System.Drawing.Bitmap shown = new System.Drawing.Bitmap(sorter.Width, sorter.Height))
                    {
                        using (System.Drawing.Graphics screen = System.Drawing.Graphics.FromImage(shown))
                            screen.CopyFromScreen(sorter.PointToScreen(System.Drawing.Point.Empty), System.Drawing.Point.Empty, sorter.Size);
                        // The pixels are taken along the middle row. A plain bar gives one or two
                        // colours, so more than two distinct colours means titles were drawn over
                        // the header colour.
                        Assert.True(Enumerable.Range(0, shown.Width).Select(x => shown.GetPixel(x, sorter.Height / 2).ToArgb()).Distinct().Count() > 2);
                    }
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // With the permissions document the stand-in gives every user, a RIC entered in the Reuters window's box shows its page.
        [Fact]
        public void WithTheShippedPermissionsARicEnteredInTheReutersWindowShowsItsPage()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // This is the data file expected to serve the entered RIC; the test then waits for
                // its text.
                CoreFolders.Write(f.Data, "reuters/DE_MENU01.page.txt", "REUTERS MENU\n");
                // The test user's permission file is replaced by the permissions document copied
                // to the output's MMConfig folder.
                CoreFolders.Write(System.IO.Path.Combine(f.Folders.App, "Config"), "perm_alice.xml", System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MMConfig", "galsatoPermissionsUser.xml")));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ReutersControl window = Open<ReutersControl>(form, "TB_REUTERS");
                    Enter(window, "CB_RIC", "DE/MENU01");
                    // Pump waits until the page text appears; the assertion that follows repeats
                    // the check, so a timed-out wait still fails the test.
                    MainFormTests.Pump(() => Descendants<ReutersPageControl>(window).Any(p => p.ClipBoardText.Contains("REUTERS MENU")));
                    Assert.Contains(Descendants<ReutersPageControl>(window), p => p.ClipBoardText.Contains("REUTERS MENU"));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        // A page number typed into the page window's box and entered opens that page.
        [Fact]
        public void APageNumberEnteredInThePageWindowsBoxOpensThatPage()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // The first line is the page's title; the rest is a PDL document whose body holds
                // a single text object.
                CoreFolders.Write(f.Data, "pages/100.P.txt", "Equities 100\n<PDL V=1.000000>\n<PH>\n<PN>100</PN>\n<PT>Equities 100</PT>\n</PH>\n<PB W=40 H=2>\n<OB O=T X=0 Y=1 W=8 H=1 DW=8 DH=1 A=0 >SAP SE</OB>\n</PB>\n</PDL>\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    PDLWindow window = Open<PDLWindow>(form, "TB_PAGES");
                    // The page history box's key is how the page window's page box is found.
                    Enter(window, "TB_PAGE_HISTORY", "100");
                    PDLPanel panel = Descendants<PDLPanel>(window).Single();
                    // The page loads asynchronously, so the test waits until the panel's page data
                    // contains the text before asserting.
                    MainFormTests.Pump(() => panel.GetPageData().Contains("SAP SE"));
                    Assert.Contains("SAP SE", panel.GetPageData());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
