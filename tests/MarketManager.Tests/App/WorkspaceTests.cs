using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using DevExpress.XtraPrinting;
using MarketManager.Core;
using MarketManager.Data.Fields;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Controls;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Reporting;
using MarketManager.Ui.Settings;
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
                    // A window docked in each of two worksheets, on the second also the past times
                    // and sales (their look kept in their old-style settings), floating: floating
                    // windows go along with the selected worksheet; the first is selected.
                    Click(form, "TB_ALL_FIELDS");
                    Worksheets(form)[0].GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single().Dock(true);
                    Click(form, "ADD_WORKSHEET");
                    TextBoxTool name = (TextBoxTool)Tools(form).Tools["NAME"];
                    name.Text = "Bonds";
                    form.HandleToolValueChanged(new ToolEventArgs(name));
                    Click(form, "TB_ALL_FIELDS");
                    Worksheets(form)[1].GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single().Dock(true);
                    Click(form, "TB_TIMES_AND_SALES_PAST");
                    Worksheets(form)[0].Tab.Selected = true;
                    // A window that fails to save is left out and told in a message box.
                    WithDialogs(() => MainFormTests.Call<object>(form, "SaveApplication", wss), open => open.Close());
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
                    // The floating past times and sales go with the selected worksheet.
                    Assert.Single(Worksheets(form).SelectMany(Windows).OfType<MarketManager.Ui.TimesAndSales.TimesAndSalesPast>());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control descendant in Descendants(child))
                    yield return descendant;
            }
        }

        /// <summary>
        /// Runs the action while a timer hands each modal window that opens to the answer, once.
        /// </summary>
        private static void WithDialogs(Action action, Action<Form> answer)
        {
            HashSet<Form> answered = new HashSet<Form>();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(o => o.Visible && o.Modal && answered.Add(o)).ToArray())
                    answer(open);
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static T Find<T>(Form form) where T : Control
        {
            return form as T ?? Descendants(form).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The file dialog's answer: the file name typed in, then Save.
        /// </summary>
        private static void SaveAs(Form open, string file)
        {
            Button save = Descendants(open).OfType<Button>().FirstOrDefault(b => b.Text == "Save");
            if (save != null)
            {
                Descendants(open).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                save.PerformClick();
            }
        }

        /// <summary>
        /// The exit of a changed workspace that has no file yet: Yes to saving the changes, then
        /// the save dialog cancelled. Nothing was saved, so the program stays open.
        /// </summary>
        [Fact]
        public void TheExitStaysOpenWhenTheSaveDialogForTheChangesIsCancelled()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    Click(form, "TB_ALL_FIELDS");
                    WithDialogs(() => Click(form, "EXIT"), open => open.DialogResult = Descendants(open).OfType<Button>().Any(b => b.Text == "Save") ? DialogResult.Cancel : DialogResult.Yes);
                    Assert.False(form.IsDisposed);
                    Assert.Single(Windows(Worksheets(form)[0]).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A save over a damaged workspace file (not a zip) fails: the workspace stays marked as
        /// changed, so its changes are still offered for saving.
        /// </summary>
        [Fact]
        public void AWorkspaceSaveThatFailsKeepsTheChanges()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                string wss = Path.Combine(f.Folders.User, "Bonds.wss");
                File.WriteAllText(wss, "damaged");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    Click(form, "TB_ALL_FIELDS");
                    WithDialogs(() => MainFormTests.Call<object>(form, "SaveApplication", wss), open => open.Close());
                    Assert.True((bool)typeof(MainForm).GetProperty("HasChanged", Any).GetValue(form));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        [Fact]
        public void AWorksheetLayoutSavedFromTheMenuIsAppliedAsANewWorksheetWithItsPanes()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // A layout keeps the panes of the worksheet's two windows, not the windows.
                    Click(form, "TB_ALL_FIELDS");
                    Click(form, "TB_ALL_FIELDS");
                    string wsl = Path.Combine(AppUtils.Settings.GetDirectory(MarketManager.Core.Settings.Directory.Layouts), "Fields.wsl");
                    // The name typed in the save dialog, in the folder it starts in.
                    WithDialogs(() => Click(form, "SAVE_WORKSHEET_LAYOUT"), open => SaveAs(open, "Fields"));

                    // The layout dialog lists the layouts of the folder, the first selected; Load.
                    WorksheetLayoutDialog shown = null;
                    WithDialogs(() => Click(form, "LOAD_WORKSHEET_LAYOUT"), open =>
                    {
                        shown = Find<WorksheetLayoutDialog>(open);
                        open.DialogResult = DialogResult.OK;
                    });
                    Assert.Equal(wsl, shown.SelectedLayout.FileName);
                    Assert.Equal(2, shown.SelectedLayout.Preview.Rectangles.Length);
                    Assert.Equal(2, Worksheets(form).Count);
                    Worksheet applied = Worksheets(form)[1];
                    Assert.True(applied.Tab.Selected);
                    DockableControlPane[] panes = applied.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().ToArray();
                    Assert.Equal(2, panes.Length);
                    Assert.All(panes, p => Assert.Empty(((QuickAccessPanel)p.Control).Controls.OfType<MarketManager.Ui.AllFields.AllFieldsWindow>()));
                    Assert.Equal(2, Windows(Worksheets(form)[0]).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>().Count());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A worksheet whose first window's assembly is not there (saved by a build with a module
        /// this one lacks) still gets its other windows when it is loaded.
        /// </summary>
        [Fact]
        public void AWorksheetWithAWindowOfAMissingAssemblyStillGetsItsOtherWindows()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // Two docked windows on a second worksheet, which is loaded when selected.
                    Click(form, "ADD_WORKSHEET");
                    Click(form, "TB_ALL_FIELDS");
                    Click(form, "TB_ALL_FIELDS");
                    foreach (DockableControlPane pane in Worksheets(form)[1].GroupForm.UDM.ControlPanes)
                        pane.Dock(true);
                    Worksheets(form)[0].Tab.Selected = true;
                    WithDialogs(() => MainFormTests.Call<object>(form, "SaveApplication", Path.Combine(f.Folders.User, "Two.wss")), open => open.Close());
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
                    Worksheet sheet = Worksheets(form)[1];
                    // The first window, with its settings, as one of a module this build lacks.
                    PropertyInfo data = typeof(Worksheet).GetProperty("SerializationData", Any);
                    Regex first = new Regex(@"MarketManager\.Ui\.AllFields, (?=[^<]*</AssemblyName>)");
                    data.SetValue(sheet, first.Replace((string)data.GetValue(sheet), "MarketManager.Ui.Gone, ", 1));
                    sheet.Tab.Selected = true;
                    Assert.Equal(2, sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Count(p => p.Control is QuickAccessPanel));
                    Assert.Single(Windows(sheet).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// Windows taken out of the worksheets, saved as the workspace saves them, of which the
        /// first's assembly is not there: the others still come back when they are loaded.
        /// </summary>
        [Fact]
        public void UnlinkedWindowsWithOneOfAMissingAssemblyStillGetTheOthers()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                List<Form> windows = (List<Form>)typeof(MainForm).GetField("externalWindows", Any).GetValue(form);
                try
                {
                    Click(form, "TB_ALL_FIELDS");
                    Click(form, "TB_ALL_FIELDS");
                    foreach (DockableControlPane pane in Worksheets(form)[0].GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().ToArray())
                        form.ShowControlInForm(pane.Control.Controls[0]);
                    object[] args = { false, false, MarketManager.Ui.Frame.Controls.SaveWorksheetAnswer.Yes };
                    string data = MainFormTests.Call<MarketManager.Ui.Frame.Workspace.Serialize.SingleWorksheetElement>(form, "SerializeAllUnlinkedControls", args).ControlData;
                    foreach (Form window in windows.ToArray())
                        window.Close();
                    Regex first = new Regex(@"MarketManager\.Ui\.AllFields, (?=[^<]*</AssemblyName>)");
                    MainFormTests.Call<object>(form, "LoadUnlinkedWorksheetElements", first.Replace(data, "MarketManager.Ui.Gone, ", 1));
                    Assert.Single(windows.SelectMany(w => w.Controls.Cast<Control>()).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                }
                finally
                {
                    foreach (Form window in windows.ToArray())
                        window.Dispose();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A workspace file whose worksheet row has lost its file names fails to load: the user
        /// is told so, and the workspace no longer counts as loading.
        /// </summary>
        [Fact]
        public void AWorkspaceThatFailsToLoadIsToldAndNoLongerLoading()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                string txt = Path.Combine(f.Folders.User, "Damaged.txt");
                WorkspaceFiles workspace = new WorkspaceFiles();
                workspace.Files.AddFilesRow(null, null, null, null, null, null, "Damaged-1.ctrl", null, null, null, null);
                workspace.WriteXml(txt);
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    MainFormTests.Call<object>(form, "LoadApplication", txt);
                    Application.OpenForms.OfType<MarketManager.Ui.Look.Controls.ThemeMessageBoxNonModal>().Single().Close();
                    Assert.False((bool)typeof(MainForm).GetField("isWorkspaceLoading", Any).GetValue(form));
                    // a worksheet row without its control file: the older version's box, and no longer loading
                    workspace.Files.Clear();
                    workspace.Files.AddFilesRow(null, null, "Old-1.xml", "Old-1.style", null, null, null, null, null, null, null);
                    workspace.WriteXml(txt);
                    string box = null;
                    WithDialogs(() => MainFormTests.Call<object>(form, "LoadApplication", txt), open => { box = open.Text + string.Join(" ", Descendants(open).Select(c => c.Text)); open.Close(); });
                    Assert.NotNull(box);
                    Assert.False((bool)typeof(MainForm).GetField("isWorkspaceLoading", Any).GetValue(form));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A workspace opened again while one of its worksheets was not selected yet: its
        /// worksheets and windows come back, and no error is shown.
        /// </summary>
        [Fact]
        public void AWorkspaceOpenedAgainWithAWorksheetNotSelectedYetComesBack()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                string wss = Path.Combine(f.Folders.User, "Two.wss");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    Click(form, "ADD_WORKSHEET");
                    Click(form, "TB_ALL_FIELDS");
                    Worksheets(form)[0].Tab.Selected = true;
                    WithDialogs(() => MainFormTests.Call<object>(form, "SaveApplication", wss), open => open.Close());
                    MainFormTests.Call<object>(form, "LoadApplication", wss);
                    MainFormTests.Call<object>(form, "LoadApplication", wss);
                    Assert.Empty(Application.OpenForms.OfType<MarketManager.Ui.Look.Controls.ThemeMessageBoxNonModal>());
                    Assert.Equal(2, Worksheets(form).Count);
                    Worksheets(form)[1].Tab.Selected = true;
                    Assert.Single(Windows(Worksheets(form)[1]).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>());
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A tab style given the default's colours but no font follows the default font, as its
        /// FONT does.
        /// </summary>
        [Fact]
        public void ATabStyleWithTheDefaultColoursAndNoFontIsTheDefault()
        {
            MarketManager.Ui.Main.Style.SingleTabStyle style = new MarketManager.Ui.Main.Style.SingleTabStyle("Sheet");
            style.COLOR = new MarketManager.Ui.Style.ForeBackColor(SystemColors.ControlText, Color.LightSteelBlue);
            Assert.True(style.IsMMF3Default);
        }

        [Fact]
        public void TheSettingsDialogAndTheAboutBoxOpenFromTheMenu()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ConfigurationBaseForm settings = null;
                    string[] pages = null;
                    WithDialogs(() => Click(form, "SETTINGS"), open =>
                    {
                        settings = Find<ConfigurationBaseForm>(open);
                        pages = settings.OptionsTreeView.Nodes.Cast<Infragistics.Win.UltraWinTree.UltraTreeNode>().Select(n => n.Text).ToArray();
                        open.DialogResult = DialogResult.Cancel;
                    });
                    Assert.Subset(new HashSet<string>(pages), new HashSet<string> { "Login", "Proxy", "MSC" });
                    // It opens on its first page, not on an empty one.
                    Assert.Equal("Login", settings.OptionsTreeView.ActiveNode.Text);

                    string texts = null;
                    WithDialogs(() => Click(form, "ABOUT"), open =>
                    {
                        texts = string.Join("|", Descendants(Find<AboutBoxBase>(open)).Select(c => c.Text));
                        open.DialogResult = DialogResult.Cancel;
                    });
                    // The version of the program's manifest.
                    Assert.Contains("UNIVERSAL.Version 1.0", texts);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The print preview of the selected worksheet (MainForm's PrintWorksheet, the key Ctrl+P)
        /// shows its window's content; a chart window of the worksheet is exported as an image of
        /// the size chosen in the export dialog (a size other than the chart's: Mono's GDI+ has no
        /// metafile encoder).
        /// </summary>
        [Fact]
        public void TheWorksheetIsPreviewedForPrintingAndAChartExportedAsAnImage()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    Click(form, "TB_ALL_FIELDS");
                    MarketManager.Ui.AllFields.AllFieldsWindow window = Windows(Worksheets(form)[0]).OfType<MarketManager.Ui.AllFields.AllFieldsWindow>().Single();
                    window.Instrument = "SAP.ETR";
                    TableLayoutGrid table = Descendants(window).OfType<MatrixControl<TableLayoutGrid>>().Single().Grid;
                    MainFormTests.Pump(() => table.Elements.Any(e => e.Id == "49" && ((Field)e.ValueCell.Value).HasValidValue));
                    string[] texts = null;
                    WithDialogs(() => MainFormTests.Call<object>(form, "PrintWorksheet"), open =>
                    {
                        ReportPreviewForm preview = open as ReportPreviewForm;
                        texts = preview.PrintingSystemBase.Pages.SelectMany(p => p.Bricks).OfType<TextBrick>().Select(b => b.Text).ToArray();
                        preview.Close();
                    });
                    Assert.Contains("SAP SE", texts);

                    ChartControl chart = form.AddChart(ControlType.Chart, new ChartControl { Size = new Size(600, 400) }, true);
                    string file = Path.Combine(f.Folders.User, "chart.png");
                    WithDialogs(() => form.ExportControlAsImage(chart), open =>
                    {
                        ExportToGraphicPagelessForm options = Find<ExportToGraphicPagelessForm>(open);
                        if (options == null)
                        {
                            SaveAs(open, file);
                            return;
                        }
                        ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)options.Controls["numericUpDownImageWidth"]).Value = 300;
                        ((Infragistics.Win.UltraWinEditors.UltraNumericEditor)options.Controls["numericUpDownImageHeight"]).Value = 200;
                        open.DialogResult = DialogResult.OK;
                    });
                    using (Bitmap image = new Bitmap(file))
                    {
                        Assert.Equal(new Size(300, 200), image.Size);
                    }
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
