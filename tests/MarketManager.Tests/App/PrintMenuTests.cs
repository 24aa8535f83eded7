/*
 * Opens an all-fields window, loads an instrument into it, and right-clicks it to get its context
 * menu. It then clicks the menu's PRINT item and reads the text of the print preview that appears.
 * The visible menu is found through ToolStripManager's private list of tool strips. The preview is
 * caught by a timer that ticks while the click is still running, and the timer copies the
 * preview's text and closes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.Data;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// A window's print from its context menu, which the window opens by name from the main
    /// window's tools (Config/Tools.xml).
    /// </summary>
    [Collection("DataCore")]
    public class PrintMenuTests
    {
        /// <summary>
        /// Lets reflection find private as well as public instance members.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The all-fields window's right click opens its menu PM_ALL_FIELDS; its PRINT item opens
        /// the print preview of the window with the instrument's data.
        /// </summary>
        [Fact]
        public void TheWindowsContextMenuOpensItsPrintPreview()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    // Opens the all-fields window through the same handler the toolbar uses.
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_ALL_FIELDS"], null), new DataObject()), new DataObject());
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    AllFieldsWindow window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<AllFieldsWindow>().Single();
                    // Setting the instrument starts loading its fields. The wait below runs until
                    // element 49 exists and its field holds a valid value, so the preview has the
                    // instrument's data to print.
                    window.Instrument = "SAP.ETR";
                    TableLayoutGrid table = MarketManager.Tests.Search.SearchWindowTests.Descendants<MatrixControl<TableLayoutGrid>>(window).Single().Grid;
                    MainFormTests.Pump(() => table.Elements.Any(e => e.Id == "49" && ((Field)table.Elements["49"].ValueCell.Value).HasValidValue));

                    window.HandleMouseUp(window, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                    // The context menu the toolbars manager shows, with the menu's tools as its items.
                    List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    ContextMenuStrip menu = strips.Select(r => r.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
                    ToolStripItem print = menu.Items.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "PRINT");
                    string[] texts = null;
                    // A Forms timer ticks on the UI thread's message loop, including any loop the
                    // click itself runs. It checks every 100 ms for a visible preview, collects
                    // the text of every text brick on its pages, stops itself and closes the
                    // preview.
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        ReportPreviewForm preview = Application.OpenForms.OfType<ReportPreviewForm>().FirstOrDefault(o => o.Visible);
                        if (preview != null)
                        {
                            timer.Stop();
                            texts = preview.PrintingSystemBase.Pages.SelectMany(p => p.Bricks).OfType<DevExpress.XtraPrinting.TextBrick>().Select(b => b.Text).ToArray();
                            preview.Close();
                        }
                    };
                    timer.Start();
                    try
                    {
                        print.PerformClick();
                    }
                    finally
                    {
                        // The timer is disposed even if the click throws, so it cannot keep
                        // ticking into later tests.
                        timer.Dispose();
                    }
                    // texts is still null if no preview was ever seen, and the assertion then
                    // fails.
                    Assert.Contains("SAP SE", texts);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
