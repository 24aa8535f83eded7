using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// Workspaces, worksheet layouts, print preview and the dialogs of the main window, started as
    /// Program.Main starts it.
    /// </summary>
    [Collection("DataCore")]
    public class WorkspaceTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static List<Worksheet> Worksheets(MainForm form)
        {
            return (List<Worksheet>)typeof(MainForm).GetField("worksheets", Any).GetValue(form);
        }

        private static UltraToolbarsManager Tools(MainForm form)
        {
            return (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
        }

        /// <summary>
        /// A click on the tool of the main window's menus or toolbar.
        /// </summary>
        private static void Click(MainForm form, string tool)
        {
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(Tools(form).Tools[tool], null), new DataObject()), new DataObject());
        }

        private static IEnumerable<Control> Windows(Worksheet sheet)
        {
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>());
        }

        [Fact]
        public void TheStandardWorkspaceComesBackAtTheNextStartWithItsWorksheetsAndWindows()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                string wss = Path.Combine(f.Folders.User, "Bonds.wss");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // A window on each of two worksheets; the first is the selected one.
                    Click(form, "TB_ALL_FIELDS");
                    Click(form, "ADD_WORKSHEET");
                    TextBoxTool name = (TextBoxTool)Tools(form).Tools["NAME"];
                    name.Text = "Bonds";
                    form.HandleToolValueChanged(new ToolEventArgs(name));
                    Click(form, "TB_ALL_FIELDS");
                    Worksheets(form)[0].Tab.Selected = true;
                    MainFormTests.Call<object>(form, "SaveApplication", wss);
                    Click(form, "SET_STANDARD_WORKSPACE");
                }
                finally
                {
                    MainFormTests.Close(form);
                }

                form = MainFormTests.Start(f, "secret");
                try
                {
                    MainFormTests.Pump(() => Worksheets(form).Count == 2);
                    Assert.Equal(new[] { "FRAME.Worksheet1", "Bonds" }, Worksheets(form).Select(w => w.Tab.Text).ToArray());
                    // The selected worksheet's window is there; the other's is made when the user
                    // selects its tab.
                    Assert.Single(Windows(Worksheets(form)[0]).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                    Worksheet bonds = Worksheets(form)[1];
                    Assert.Empty(Windows(bonds));
                    bonds.Tab.Selected = true;
                    Assert.Single(Windows(bonds).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
