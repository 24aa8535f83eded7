using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Search;
using MarketManager.Ui.AllFields;
using MarketManager.Ui.Frame;
using MarketManager.Ui.TimesAndSales;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The main window's menus that MainForm's handlers name (Config/Tools.xml): the main menu's
    /// file, extras and info menus, and the window list (PM_OPEN_AS) through which a window's
    /// caption replaces the window by another type (PM_REPLACE_CONTROL); in the program's own
    /// culture (German), with the texts the program ships.
    /// </summary>
    [Collection("DataCore")]
    public class MainMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private static ToolStripMenuItem Item(ToolStripItemCollection items, string key)
        {
            return items.OfType<ToolStripMenuItem>().Single(i => ((ToolBase)i.Tag).Key == key);
        }

        /// <summary>
        /// The main menu's window list (PM_OPEN_AS in the file menu), the file menu dropped down.
        /// </summary>
        internal static ToolStripMenuItem WindowsMenu(Control form)
        {
            ToolStripMenuItem file = Item(SearchWindowTests.Descendants<MenuStrip>(form).Single().Items, "PM_FILE");
            file.ShowDropDown();
            return Item(file.DropDownItems, "PM_OPEN_AS");
        }

        /// <summary>
        /// The window list button of a window's caption opens PM_REPLACE_CONTROL with the window's
        /// title; its PM_OPEN_AS item for another type replaces the window in its pane by a window
        /// of that type with the window's instrument.
        /// </summary>
        [Fact]
        public void AWindowIsReplacedByAnotherTypeThroughItsCaptionsWindowList()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_ALL_FIELDS"], null), new DataObject()), new DataObject());
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    DockableControlPane pane = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single();
                    pane.Control.Controls.OfType<AllFieldsWindow>().Single().Instrument = "SAP.ETR";

                    MainFormTests.ClickCaption<CustomCaptionWindowListUIElement>((DockableWindow)pane.Control.Parent);
                    List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                    ContextMenuStrip menu = strips.Select(r => r.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
                    Assert.Equal("Alle Felder", menu.Items.OfType<ToolStripControlHost>().Single(i => ((ToolBase)i.Tag).Key == "TB_PANE_TITLE").Control.Text);
                    ToolStripMenuItem openAs = Item(menu.Items, "PM_OPEN_AS");
                    Assert.Equal("Öffnen als", openAs.Text);
                    openAs.ShowDropDown();
                    Item(openAs.DropDownItems, "TB_TIMES_AND_SALES_PAST").PerformClick();

                    Assert.Same(pane, sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Single());
                    TimesAndSalesPast past = pane.Control.Controls.OfType<TimesAndSalesPast>().Single();
                    Assert.Empty(pane.Control.Controls.OfType<AllFieldsWindow>());
                    Assert.Equal("SAP.ETR", past.Instrument);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The main menu holds the file, workspace, worksheet, extras and info menus; the file
        /// menu's window list opens a window, the extras menu holds the settings and the info
        /// menu's item opens the about box.
        /// </summary>
        [Fact]
        public void TheMainMenusFileExtrasAndInfoMenusDoWhatTheirItemsSay()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripItemCollection main = SearchWindowTests.Descendants<MenuStrip>(form).Single().Items;
                    Assert.Equal(new[] { "Datei", "Arbeitsbereich", "Arbeitsblatt", "Extras", "Hilfe" }, main.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray());

                    ToolStripMenuItem windows = WindowsMenu(form);
                    Assert.Equal("Fenster", windows.Text);
                    Assert.True(windows.Enabled);
                    windows.ShowDropDown();
                    Item(windows.DropDownItems, "TB_ALL_FIELDS").PerformClick();
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    Assert.Single(sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.OfType<AllFieldsWindow>()));

                    ToolStripMenuItem extras = Item(main, "PM_EXTRAS");
                    extras.ShowDropDown();
                    Assert.Equal("Einstellungen...", Item(extras.DropDownItems, "SETTINGS").Text);
                    extras.HideDropDown();

                    ToolStripMenuItem info = Item(main, "PM_INFO");
                    info.ShowDropDown();
                    ToolStripMenuItem about = Item(info.DropDownItems, "ABOUT");
                    Assert.Equal("Info...", about.Text);
                    bool aboutBox = false;
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && o.Modal);
                        if (open != null)
                        {
                            timer.Stop();
                            aboutBox = SearchWindowTests.Descendants<MarketManager.Ui.Controls.AboutBoxBase>(open).Any();
                            open.DialogResult = DialogResult.Cancel;
                        }
                    };
                    timer.Start();
                    try
                    {
                        about.PerformClick();
                    }
                    finally
                    {
                        timer.Dispose();
                    }
                    Assert.True(aboutBox);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
