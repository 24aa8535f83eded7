using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The main window's tools and the windows they open, in the program's own culture (German),
    /// with the texts and tools the program ships (011's Translations_de.xml, 022's Config/Tools.xml).
    /// </summary>
    [Collection("DataCore")]
    public class WindowTitleTests
    {
        /// <summary>
        /// The toolbar and the windows menu show the tools' texts, not their keys; a window opened
        /// from the windows menu takes its title from its tool.
        /// </summary>
        [Fact]
        public void TheToolsShowTheirTextsAndAWindowOpenedFromItsToolHasItsTitle()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    Assert.Equal("Neues Arbeitsblatt", tools.Toolbars["MAIN"].Tools["ADD_WORKSHEET"].CaptionResolved);
                    Assert.Equal("Alle Felder", tools.Toolbars["MAIN"].Tools["TB_ALL_FIELDS"].CaptionResolved);

                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    Assert.Equal("Fenster", menu.Text);
                    menu.ShowDropDown();
                    ToolStripItem item = menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_CROSSRATE_MATRIX");
                    Assert.Equal("Kreuzkurse", item.Text);
                    item.PerformClick();
                    BRANODOR.Workspace.Worksheet sheet = MainFormTests.Call<BRANODOR.Workspace.Worksheet>(form, "GetSelectedWorksheet");
                    Control window = sheet.GroupForm.UDM.ControlPanes.Cast<Infragistics.Win.UltraWinDock.DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<MarketManager.Ui.Matrix.CrossRateMatrix.CrossRateMatrixControl>().Single();
                    Assert.Equal("Kreuzkurse", window.FindForm().Text);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A window that gives itself a title (ITitleControl) shows it in its caption: the past
        /// times and sales name the quick-search box's instrument, which they take before they are
        /// docked.
        /// </summary>
        [Fact]
        public void AWindowOpenedWithAnInstrumentShowsTheTitleItGivesItself()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    ((TextBoxTool)tools.Tools["TB_QUICK_SEARCH"]).Text = "SAP.ETR";
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_TIMES_AND_SALES_PAST").PerformClick();
                    BRANODOR.Workspace.Worksheet sheet = MainFormTests.Call<BRANODOR.Workspace.Worksheet>(form, "GetSelectedWorksheet");
                    Infragistics.Win.UltraWinDock.DockableControlPane pane = sheet.GroupForm.UDM.ControlPanes.Cast<Infragistics.Win.UltraWinDock.DockableControlPane>().Single(p => p.Control.Controls[0] is MarketManager.Ui.TimesAndSales.TimesAndSalesPast);
                    Assert.Equal("SAP.ETR", pane.Text);
                    Assert.Equal("SAP.ETR", pane.Control.FindForm().Text);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The main toolbar's connection display shows the active theme's image of the data core's
        /// state (a green dot when connected, a red one when the server is gone) and names each
        /// server with its state in its tooltip.
        /// </summary>
        [Fact]
        public void TheMainToolbarShowsTheConnection()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripItem status = Descendants<ToolStrip>(form).SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == "DATACORE_STATUS");
                    Assert.Equal(string.Join(System.Environment.NewLine, "Kursserver verfügbar", "Seitenserver verfügbar", "Nachrichtenserver verfügbar"), status.ToolTipText);
                    Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 128, 0), ((System.Drawing.Bitmap)status.Image).GetPixel(8, 8));

                    f.Server.Stop();
                    string down = string.Join(System.Environment.NewLine, "Kursserver nicht verfügbar", "Seitenserver nicht verfügbar", "Nachrichtenserver nicht verfügbar");
                    MainFormTests.Pump(() => status.ToolTipText == down);
                    Assert.Equal(down, status.ToolTipText);
                    Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 0), ((System.Drawing.Bitmap)status.Image).GetPixel(8, 8));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The navigator's field list names its columns, and the program's own fields (013's
        /// MiscFieldProvider: the news flag 106101), in the shipped German texts.
        /// </summary>
        [Fact]
        public void TheFieldListNamesItsColumnAndTheProgramsOwnFieldsInGerman()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    var bar = (Infragistics.Win.UltraWinExplorerBar.UltraExplorerBar)typeof(MainForm).GetField("explorerBar", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                    bar.SelectedGroup = bar.Groups[1];
                    MarketManager.Ui.FieldListCombo list = Descendants<MarketManager.Ui.FieldListCombo>(bar.Groups[1].Container).First();
                    Assert.Equal("Feldname", list.GridControl.Columns["FIELDNAME"].Header.Caption);
                    Assert.Equal("Nachrichten vorhanden", list.DataTable.Rows.Cast<System.Data.DataRow>().Single(r => Convert.ToString(r["ID"]) == "106101")["FIELDNAME"]);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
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
    }
}
