using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Quotes;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Grid;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Tools;
using Xceed.Grid;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The arbitrage window's context menus (Config/Tools.xml), which it opens by name for a right
    /// click on its venue table: the column menu on a column's header, the list menu elsewhere.
    /// </summary>
    [Collection("DataCore")]
    public class ArbitrageMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// A right click on the header of the venues' name column opens the column menu: its name,
        /// width and alignment boxes show the column's and change them, its highlight item
        /// highlights it; a right click on a venue's row opens the list menu, whose configuration
        /// item opens the window's configuration dialog.
        /// </summary>
        [Fact]
        public void TheColumnMenuChangesTheColumnAndTheListMenuOpensTheConfiguration()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
                    form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools["TB_ARBITRAGE"], null), new DataObject()), new DataObject());
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    ArbitrageWindow window = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>()).OfType<ArbitrageWindow>().Single();
                    window.Instrument = "SAP.ETR";
                    ArbitragePanel venues = MarketManager.Tests.Search.SearchWindowTests.Descendants<ArbitragePanel>(window).Single();
                    MainFormTests.Pump(() => venues.GridControl.HeaderRows.OfType<QuotelistValueRow>().Any());

                    // The header the user sees (the panel's header grid above its rows), at the name column.
                    QuoteGrid header = MarketManager.Tests.Search.SearchWindowTests.Descendants<QuoteGrid>(window).Single(g => g != venues.GridControl);
                    ColumnManagerCell name = header.FixedHeaderRows.OfType<ColumnManagerRow>().Single().Cells.Cast<ColumnManagerCell>().Single(c => c.FieldName == "Name");
                    ContextMenuStrip menu = RightClick(header, name.Bounds);
                    QuoteListColumn column = (QuoteListColumn)venues.GridControl.Columns["Name"];
                    Assert.Equal("Name", Box(menu, "NAME").Text);
                    Box(menu, "NAME").Text = "Venue";
                    Assert.Equal("Venue", column.Title);
                    TextBox width = Box(menu, "WIDTH");
                    Assert.Equal(column.Width.ToString(), width.Text);
                    width.Text = "150";
                    typeof(Control).GetMethod("OnKeyDown", Any).Invoke(width, new object[] { new KeyEventArgs(Keys.Return) });
                    Assert.Equal(150, column.Width);
                    // The alignment box shows the column's alignment and sets the one chosen.
                    ToolStripComboBox alignment = (ToolStripComboBox)Item(menu, "ALIGNMENT");
                    Assert.Equal(MarketManager.Core.AppUtils.Translations["ALIGNMENT"], alignment.GetType().GetProperty("Caption").GetValue(alignment));
                    Assert.Equal(MarketManager.Core.AppUtils.Translations["UNIVERSAL.links"], alignment.Text);
                    alignment.SelectedIndex = alignment.Items.IndexOf(MarketManager.Core.AppUtils.Translations["UNIVERSAL.rechts"]);
                    Assert.Equal(Xceed.Grid.HorizontalAlignment.Right, column.HorizontalAlignment);
                    Item(menu, "HIGHLIGHT_COLUMN").PerformClick();
                    Assert.True(column.ColumnStyle.FontHeightDifference > 0);

                    QuotelistValueRow row = venues.GridControl.HeaderRows.OfType<QuotelistValueRow>().First();
                    menu = RightClick(venues.GridControl, row.Cells[1].Bounds);
                    Assert.Equal(new[] { "CONFIGURATION", "PRINT" }, menu.Items.Cast<ToolStripItem>().Select(i => ((ToolBase)i.Tag).Key));
                    // The dialog shows the window's settings; the grid's lines switched off there and confirmed go
                    // to the venue table.
                    Assert.True(venues.GridVisible);
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Modal);
                        if (dialog != null)
                        {
                            timer.Stop();
                            MarketManager.Ui.Matrix.TableLayoutGrid settings = MarketManager.Tests.Search.SearchWindowTests.Descendants<MarketManager.Ui.Matrix.MatrixControl<MarketManager.Ui.Matrix.TableLayoutGrid>>(dialog).Single().Grid;
                            settings.Elements["GridVisible"].ValueCell.Value = false;
                            dialog.DialogResult = DialogResult.OK;
                        }
                    };
                    timer.Start();
                    try
                    {
                        Item(menu, "CONFIGURATION").PerformClick();
                    }
                    finally
                    {
                        timer.Dispose();
                    }
                    Assert.False(venues.GridVisible);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A right click on the grid at the cell's place (press, click, release, as the grid gets
        /// them); the one context menu the toolbars manager shows then.
        /// </summary>
        private static ContextMenuStrip RightClick(QuoteGrid grid, System.Drawing.Rectangle cell)
        {
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            typeof(QuoteGrid).GetMethod("OnMouseDown", Any).Invoke(grid, new object[] { e });
            typeof(QuoteGrid).GetMethod("OnClick", Any).Invoke(grid, new object[] { e });
            typeof(QuoteGrid).GetMethod("OnMouseUp", Any).Invoke(grid, new object[] { e });
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return strips.Select(r => r.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
        }

        private static ToolStripItem Item(ContextMenuStrip menu, string key)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key);
        }

        private static TextBox Box(ContextMenuStrip menu, string key)
        {
            return (TextBox)((ToolStripControlHost)Item(menu, key)).Control;
        }
    }
}
