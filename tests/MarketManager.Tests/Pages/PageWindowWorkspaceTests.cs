/*
 * Drives the full started terminal through a workspace round trip. A page file is written into the
 * fixture's data folder, the main form is started, a page window is opened from the windows menu
 * and the page is entered into it. After the page text appears, the workspace is saved while any
 * modal dialog is recorded and closed, and it is made the standard workspace. The form is then
 * closed and started again over the same fixture, which must restore exactly one page window on
 * the same page. The helpers search only the docked panes of the selected worksheet, and they
 * reach non-public members by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
using Xunit;

namespace MarketManager.Tests.Pages
{
    /// <summary>
    /// The page window of the started terminal, opened from the windows menu, in a saved and
    /// reopened workspace.
    /// </summary>
    [Collection("DataCore")]
    public class PageWindowWorkspaceTests
    {
        /// <summary>
        /// The first line is the page's title; the rest is a PDL document whose body holds one text
        /// object, and the test waits for that object's text.
        /// </summary>
        private const string Page100 = "Equities 100\n<PDL V=1.000000>\n<PH>\n<PN>100</PN>\n<PT>Equities 100</PT>\n</PH>\n<PB W=40 H=2>\n<OB O=T X=0 Y=1 W=8 H=1 DW=8 DH=1 A=0 >SAP SE</OB>\n</PB>\n</PDL>\n";

        /// <summary>
        /// The type filter does not stop the descent: children of a non-matching control are still
        /// searched. The root itself is never yielded.
        /// </summary>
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

        private static IEnumerable<T> Windows<T>(MainForm form) where T : Control
        {
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            // Only controls inside the dock manager's control panes of the selected worksheet are
            // searched, so windows elsewhere in the form are not found.
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants<T>(p.Control));
        }

        /// <summary>The window a click on the tool in the windows menu adds to the selected worksheet.</summary>
        private static PDLWindow OpenPageWindow(MainForm form)
        {
            ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_PAGES").PerformClick();
            // When several page windows exist, the last match is taken.
            return Windows<PDLWindow>(form).Last();
        }

        /// <summary>Enter pressed in the page window's page box.</summary>
        private static void EnterPage(PDLWindow window, string page)
        {
            // The tool is matched by the key of the ToolBase held in each item's Tag; Single fails
            // if there is no such box or more than one.
            ToolStripComboBox box = Descendants<ToolStrip>(window).SelectMany(s => s.Items.OfType<ToolStripComboBox>()).Single(i => ((ToolBase)i.Tag).Key == "TB_PAGE_HISTORY");
            ((ComboBoxTool)box.Tag).Text = page;
            // OnKeyDown is protected, so it is invoked by reflection to deliver Enter without the
            // box needing focus or a real key press.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box.ComboBox, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>
        /// Runs the action; the texts of each modal window that opens meanwhile are kept, and the
        /// window is closed.
        /// </summary>
        private static List<string> Dialogs(Action action)
        {
            List<string> shown = new List<string>();
            // answered.Add returns false for a form already seen, so each dialog is recorded and
            // closed only once.
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            // A WinForms timer ticks on the UI thread, so it only fires while messages are being
            // pumped, for instance by the modal loop of a dialog opened inside the action.
            timer.Tick += (s, e) =>
            {
                // ToArray takes a snapshot first, because closing a form changes
                // Application.OpenForms during the loop.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(o => o.Visible && o.Modal && answered.Add(o)).ToArray())
                {
                    // An entry is the form's caption followed by the text of every control on it,
                    // joined with '|'.
                    shown.Add(string.Join("|", new[] { open.Text }.Concat(Descendants<Control>(open).Select(c => c.Text))));
                    open.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // The timer is disposed in finally, so it stops even if the action throws.
                timer.Dispose();
            }
            return shown;
        }

        // A workspace holding a page window on page 100 is saved with no warning, and opened again
        // (as the standard workspace at the next start) it shows that page window on page 100.
        [Fact]
        public void AWorkspaceWithAPageWindowIsSavedWithoutWarningAndReopensOnItsPage()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Data, "pages/100.P.txt", Page100);
                string wss = Path.Combine(f.Folders.User, "Pages.wss");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    PDLWindow window = OpenPageWindow(form);
                    EnterPage(window, "100");
                    PDLPanel panel = Descendants<PDLPanel>(window).Single();
                    MainFormTests.Pump(() => panel.GetPageData().Contains("SAP SE"));

                    // An empty list means the save opened no modal dialog at all.
                    Assert.Empty(Dialogs(() => MainFormTests.Call<object>(form, "SaveApplication", wss)));
                    // The standard-workspace tool's click is raised directly on the form, with the
                    // toolbar's event arguments wrapped in the app's own arguments type.
                    form.HandleToolClick(form, new MarketManager.Ui.Tools.ToolbarsHelper.ToolClickEventArgs(new ToolClickEventArgs(Tools(form).Tools["SET_STANDARD_WORKSPACE"], null), new MarketManager.Ui.DataObject()), new MarketManager.Ui.DataObject());
                }
                finally
                {
                    // Closing in finally keeps a failed assertion from leaving the started form
                    // open for the next test.
                    MainFormTests.Close(form);
                }

                // The second start uses the same fixture folders, so it loads the workspace saved
                // and marked as standard above.
                form = MainFormTests.Start(f, "secret");
                try
                {
                    // The wait ends once any restored panel shows the page text; Single then
                    // checks that exactly one page window was restored.
                    MainFormTests.Pump(() => Windows<PDLPanel>(form).Any(p => p.GetPageData().Contains("SAP SE")));
                    PDLWindow reopened = Windows<PDLWindow>(form).Single();
                    Assert.Equal("100", reopened.PageNumber);
                    Assert.Contains("SAP SE", Descendants<PDLPanel>(reopened).Single().GetPageData());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        private static UltraToolbarsManager Tools(MainForm form)
        {
            // toolbarsManager is a private field, read by reflection.
            return (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }
    }
}
