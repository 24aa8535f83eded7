using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.App;
using MarketManager.Tests.Data;
using MarketManager.Ui.AllFields;
using MarketManager.Ui;
using MarketManager.Ui.Frame;
using MarketManager.Data;
using MarketManager.Data.Chains;
using MarketManager.Tests.Core;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.CapitalMarketFavorites;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Quotelist.WatchLists;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Quotelist
{
    /// <summary>
    /// The watch list as the started terminal opens it from its tool, its menus opened as a right
    /// click opens them.
    /// </summary>
    [Collection("DataCore")]
    public class WatchListMenuTests
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The window the tool adds to the selected worksheet.</summary>
        internal static T Open<T>(MainForm form, string tool) where T : Control
        {
            UltraToolbarsManager tools = (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", Any).GetValue(form);
            form.HandleToolClick(form, new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tools.Tools[tool], null), new DataObject()), new DataObject());
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().Select(p => p.Control).SelectMany(c => new[] { c }.Concat(MarketManager.Tests.Search.SearchWindowTests.Descendants<Control>(c))).OfType<T>().Last();
        }

        /// <summary>
        /// The all-fields window beside the watch list, whose floating window the user makes lower
        /// (opening the watch list resized it so when new windows docked in the sheet): its table
        /// lays its fields out anew in column pairs, and the pair that the fields don't fill gets
        /// empty cells (it threw a NullReferenceException for each resize, and the pair's fields
        /// were not shown).
        /// </summary>
        [Fact]
        public void TheAllFieldsTableMadeLowerShowsItsFieldsInAPairTheyDontFill()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    AllFieldsWindow window = Open<AllFieldsWindow>(form, "TB_ALL_FIELDS");
                    window.Instrument = "SAP.ETR";
                    MatrixControl<TableLayoutGrid> matrix = MarketManager.Tests.Search.SearchWindowTests.Descendants<MatrixControl<TableLayoutGrid>>(window).Single();
                    TableLayoutGrid table = matrix.Grid;
                    MainFormTests.Pump(() => table.Elements.Any(e => e.Id == "49" && ((Field)table.Elements["49"].ValueCell.Value).HasValidValue));
                    int count = table.Elements.Count;
                    Assert.True(count >= 3, count.ToString());
                    // Room for one row less than there are fields: a second pair holding the last field.
                    Form floating = window.FindForm();
                    floating.Height -= matrix.Height - table.Rows.MaxRowHeight * (count - 1) - table.Rows.MaxRowHeight / 2;
                    MainFormTests.Pump(() => false);
                    Assert.Equal(count - 1, table.Rows.Count);
                    Assert.Equal(4, table.Columns.Count);
                    Assert.Same(table.Columns[3], table.Elements[count - 1].ColumnValue);
                    // The pair shows its field through the table's value viewer.
                    Assert.Same(table.ValueCellViewer, table.Columns[3].CellViewer);
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>The context menu (one the toolbars manager makes for each showing) that opening shows, holding the tool.</summary>
        private static ToolStripDropDown Shown(Action open, string key)
        {
            ContextMenuStrip[] before = Menus();
            open();
            return Menus().Except(before).Last(m => m.Items.Cast<ToolStripItem>().Any(i => (i.Tag as ToolBase)?.Key == key));
        }

        private static ContextMenuStrip[] Menus()
        {
            List<WeakReference> strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return strips.Select(r => r.Target).OfType<ContextMenuStrip>().ToArray();
        }

        /// <summary>
        /// Disposes the context menus shown and their submenus, which Mono leaves when their strips
        /// are disposed: the column menu's combo and text boxes, finalized after the display is
        /// gone, would lay their menus out and stop the run.
        /// </summary>
        private static void DisposeMenus()
        {
            foreach (ContextMenuStrip menu in Menus())
            {
                DisposeDropDowns(menu.Items);
                menu.Dispose();
            }
        }

        private static void DisposeDropDowns(ToolStripItemCollection items)
        {
            foreach (ToolStripDropDownItem item in items.OfType<ToolStripDropDownItem>().ToArray())
            {
                DisposeDropDowns(item.DropDownItems);
                item.DropDown.Dispose();
            }
        }

        /// <summary>A right click on the window, outside its grid's headers: its menu, which holds the tool.</summary>
        private static ToolStripDropDown RightClick(IEventControl window, string key)
        {
            return Shown(() => window.HandleMouseUp(window, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0)), key);
        }

        internal static ToolStripItem Item(ToolStripDropDown menu, string key)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => (i.Tag as ToolBase)?.Key == key);
        }


        /// <summary>
        /// Answers the next dialog the window shows: a name typed into a watch list's create or
        /// rename dialog, then OK; or the given answer to a question.
        /// </summary>
        private static void Answer(string name, DialogResult result = DialogResult.OK)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                CreateWatchListDialog create = MarketManager.Tests.Search.SearchWindowTests.Descendants<CreateWatchListDialog>(dialog).SingleOrDefault();
                if (create != null)
                    create.WatchListName = name;
                dialog.DialogResult = result;
            };
            timer.Start();
        }

        private static string[] Rows(QuotePanel panel)
        {
            return panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
        }

        /// <summary>
        /// Instruments dropped on a new watch list make a list of the name typed into the create
        /// dialog, with its columns; the list's menu (PM_WATCH_LIST, a right click) renames it and,
        /// the question answered yes, deletes it.
        /// </summary>
        [Fact]
        public void AWatchListMadeOfDroppedInstrumentsIsRenamedAndDeletedFromItsMenu()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    WatchListControl window = Open<WatchListControl>(form, "TB_WATCHLIST");
                    QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                    DataObject dropped = new DataObject();
                    dropped.SetFieldLists(new FieldLists(new List<string> { "SAP.ETR", "BMW.ETR" }));
                    Answer("Autos und Software");
                    window.HandleDragDrop(panel, new DragEventArgs(dropped, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    MainFormTests.Pump(() => Rows(panel).Length == 2);
                    Assert.Equal(new[] { "SAP.ETR", "BMW.ETR" }, Rows(panel));
                    Assert.NotEmpty(panel.GridControl.Columns.OfType<QuoteListColumn>().Where(c => c.FieldID == "80"));
                    string symbol = ((WatchListSerializableProperties)((MarketManager.Ui.ISerializableControl)window).SerializableProperties).WatchListId;
                    Func<string> stored = () => WatchlistUtils.GetWatchlist(form.DataCore.WebRequestServer, symbol)?.Name;
                    Assert.Equal("Autos und Software", stored());

                    Answer("Favoriten");
                    Item(RightClick(window, "RENAME_WATCH_LIST"), "RENAME_WATCH_LIST").PerformClick();
                    MainFormTests.Pump(() => stored() == "Favoriten");
                    Assert.Equal("Favoriten", stored());

                    Answer(null, DialogResult.Yes);
                    Item(RightClick(window, "DELETE_WATCH_LIST"), "DELETE_WATCH_LIST").PerformClick();
                    MainFormTests.Pump(() => Rows(panel).Length == 0);
                    Assert.Empty(Rows(panel));
                    Assert.Null(stored());
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A click on a watch list row's symbol, as the mouse gives it, opens the instrument
        /// editor; BMW.ETR typed and Enter make the row BMW.ETR's, with its name, at once (the
        /// editor kept the focus, and the row changed only with the user's next click).
        /// </summary>
        [Fact]
        public void AnInstrumentTypedIntoARowsSymbolAndEnteredReplacesTheRowsInstrument()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    WatchListControl window = Open<WatchListControl>(form, "TB_WATCHLIST");
                    QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                    DataObject dropped = new DataObject();
                    dropped.SetFieldLists(new FieldLists(new List<string> { "SAP.ETR", "SAP.FFM" }));
                    Answer("Software");
                    window.HandleDragDrop(panel, new DragEventArgs(dropped, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    MainFormTests.Pump(() => Rows(panel).Length == 2);
                    QuotelistValueRow row = panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Last();
                    Xceed.Grid.Cell symbol = row.Cells[panel.GridControl.Columns.OfType<QuotelistInstrumentColumn>().Single().Index];
                    MouseEventArgs click = new MouseEventArgs(MouseButtons.Left, 1, symbol.Bounds.X + 5, symbol.Bounds.Y + 5, 0);
                    foreach (string handler in new[] { "OnMouseDown", "OnClick", "OnMouseUp" })
                        typeof(MarketManager.Ui.Quotelist.Grid.QuoteGrid).GetMethod(handler, Any).Invoke(panel.GridControl, new object[] { click });
                    Assert.True(symbol.IsBeingEdited);
                    TextBox box = MarketManager.Tests.Search.SearchWindowTests.Descendants<TextBox>(symbol.CellEditorManager.TemplateControl).Single();
                    Assert.True(box.Focused);
                    box.Text = "BMW.ETR";
                    typeof(Control).GetMethod("OnKeyDown", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
                    int nameColumn = panel.GridControl.Columns.OfType<QuoteListColumn>().Single(c => c.FieldID == "49").Index;
                    Func<string> name = () => (panel.GridControl.HeaderRows.OfType<QuotelistValueRow>().Last().Cells[nameColumn].Value as Field)?.StringValue;
                    MainFormTests.Pump(() => name() == "BMW AG");
                    Assert.Equal(new[] { "SAP.ETR", "BMW.ETR" }, Rows(panel));
                    Assert.Equal("BMW AG", name());
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A chain id typed into the chain box of the watch list's menu (PM_CHAIN_WATCH_LIST) and
        /// entered shows the chain's members, which the market server's MSC_Chains names.
        /// </summary>
        [Fact]
        public void AChainEnteredInTheWatchListsMenuShowsItsMembers()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                CoreFolders.Write(f.Data, "chains/#AUTO.txt", "Autos\nBMW.ETR\nSAP.ETR\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    WatchListControl window = Open<WatchListControl>(form, "TB_WATCHLIST");
                    QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                    Control box = ((ToolStripControlHost)Item(RightClick(window, "TB_CHAIN"), "TB_CHAIN")).Control;
                    box.Text = "#AUTO";
                    typeof(Control).GetMethod("OnKeyDown", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
                    MainFormTests.Pump(() => Rows(panel).Length == 2);
                    Assert.Equal(new[] { "BMW.ETR", "SAP.ETR" }, Rows(panel));
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A right click on a column title of a watch list opens its column menu
        /// (PM_COLUMN_WATCH_LIST); the column submenu's REPLACE_COLUMN opens the column dialog,
        /// and the field chosen there takes the column's place.
        /// </summary>
        [Fact]
        public void TheColumnDialogOfAQuoteListsColumnMenuReplacesTheColumnByTheChosenField()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    WatchListControl window = Open<WatchListControl>(form, "TB_WATCHLIST");
                    QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                    string symbol = Watchlist.Create(form.DataCore, new[] { "SAP.ETR", "BMW.ETR" }, "Mine");
                    DataObject list = new DataObject();
                    list.SetWatchlistSymbol(new WatchlistSymbol(symbol));
                    window.SetDataObject(list);
                    MainFormTests.Pump(() => Rows(panel).Length == 2);
                    QuoteListColumn last = panel.GridControl.Columns.OfType<QuoteListColumn>().Single(c => c.FieldID == "80");
                    Xceed.Grid.Cell title = panel.GridControl.FixedHeaderRows.OfType<Xceed.Grid.ColumnManagerRow>().First().Cells[last.Index];
                    System.Drawing.Point at = new System.Drawing.Point(title.Bounds.X + 5, title.Bounds.Y + 3);
                    ToolStripMenuItem columnMenu = (ToolStripMenuItem)Item(Shown(() =>
                    {
                        foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                            typeof(Control).GetMethod(handler, Any).Invoke(panel.GridControl, new object[] { new MouseEventArgs(MouseButtons.Right, 1, at.X, at.Y, 0) });
                    }, "PM_QUOTELIST_COLUMN"), "PM_QUOTELIST_COLUMN");
                    columnMenu.ShowDropDown();
                    string chosen = null;
                    EventHandler pick = null;
                    pick = (s, e) =>
                    {
                        MarketManager.Ui.Look.Controls.ThemeDialog dialog = Application.OpenForms.OfType<MarketManager.Ui.Look.Controls.ThemeDialog>().FirstOrDefault(d => d.Visible);
                        if (dialog == null)
                            return;
                        Application.Idle -= pick;
                        // The user types the name of the date field and presses OK.
                        MarketManager.Ui.FieldListCombo combo = MarketManager.Tests.Search.SearchWindowTests.Descendants<MarketManager.Ui.FieldListCombo>(dialog).Single();
                        combo.Text = form.DataCore.GetFieldMetaData("25").Name;
                        chosen = combo.GridControl.SelectedValue;
                        MarketManager.Tests.Search.SearchWindowTests.Descendants<Infragistics.Win.Misc.UltraButton>(dialog).Single(b => ((MarketManager.Ui.Look.Controls.CustomButtonDefinition)b.Tag).DefaultAction == MarketManager.Ui.Look.Controls.DefaultAction.Accept).PerformClick();
                    };
                    Application.Idle += pick;
                    Item(columnMenu.DropDown, "REPLACE_COLUMN").PerformClick();
                    Assert.Equal("25", chosen);
                    Assert.Equal("25", last.FieldID);
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The quote index's menu (PM_QUOTE_INDEX, a right click) holds its index box, whose entered
        /// index the window then lists, its template submenu and its settings; the capital-market
        /// favourites' menu (PM_CAPITAL_MARKET_FAVORITES) its template submenu and its settings,
        /// which open the settings dialog (in the shipped German texts).
        /// </summary>
        [Fact]
        public void TheQuoteIndexsAndTheFavouritesMenusOpenWithTheirTools()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // The program's own culture, German, with its shipped texts.
                CoreFolders.Write(f.Folders.App, "Properties/Settings.xml", CoreFolders.Pairs("CULTURE", "de", "CHART_UPDATE_INTERVAL", "300"));
                // An offer the server marks as a favourite: the favourites list it, and their menu is theirs once they have.
                System.IO.File.AppendAllText(System.IO.Path.Combine(f.Data, "instruments.txt"), "REN1.GIS|Name=Bond one|Type=GIS|PermissionType=RT|49=Bond one|80=99|kapitalmarktFavorit=true|topProdukt=false|offertenkategorie=Renten\n");
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    QuoteIndexControl index = Open<QuoteIndexControl>(form, "TB_QUOTE_INDEX");
                    ToolStripDropDown menu = RightClick(index, "TB_INSTRUMENT");
                    Assert.Equal(new[] { "TB_INSTRUMENT", "PM_QUOTELIST_TEMPLATE", "CONFIGURATION" }, menu.Items.Cast<ToolStripItem>().Select(i => (i.Tag as ToolBase)?.Key).Where(k => k != null));
                    Control box = ((ToolStripControlHost)Item(menu, "TB_INSTRUMENT")).Control;
                    box.Text = "BMW.ETR";
                    typeof(Control).GetMethod("OnKeyDown", Any).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
                    Assert.Equal("BMW.ETR", index.Instrument);
                    menu.Close();
                    Application.DoEvents();

                    CapitalMarketFavoritesControl favourites = Open<CapitalMarketFavoritesControl>(form, "TB_FAVORITES");
                    QuotePanel offers = favourites.Controls.OfType<QuotePanel>().Single();
                    MainFormTests.Pump(() => Rows(offers).Length == 1);
                    menu = RightClick(favourites, "CONFIGURATION");
                    Assert.Equal(new[] { "PM_QUOTELIST_TEMPLATE", "CONFIGURATION" }, menu.Items.Cast<ToolStripItem>().Select(i => (i.Tag as ToolBase)?.Key).Where(k => k != null));
                    string[] shown = null;
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += (s, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Modal);
                        if (dialog == null)
                            return;
                        timer.Stop();
                        shown = MarketManager.Tests.Search.SearchWindowTests.Descendants<Control>(dialog).Select(c => c.Text).ToArray();
                        dialog.DialogResult = DialogResult.Cancel;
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
                    Assert.Contains("Gitternetzlinien anzeigen", shown);
                }
                finally
                {
                    DisposeMenus();
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
