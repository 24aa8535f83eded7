using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.Data;
using MarketManager.Ui;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Matrix;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Search;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Ui.Tools;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The windows of the build opened from the main window's tools (Config/Tools.xml) through its
    /// own click dispatcher, and a worksheet's windows linked to one instrument.
    /// </summary>
    [Collection("DataCore")]
    public class WindowToolTests
    {
        private const System.Reflection.BindingFlags Any = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

        private static UltraToolbarsManager Tools(MainForm form)
        {
            return (UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
        }

        private static Control[] Windows(MainForm form)
        {
            Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
            return sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => p.Control.Controls.Cast<Control>()).ToArray();
        }

        /// <summary>The windows a click on the tool in the windows menu adds to the selected worksheet.</summary>
        private static Control[] Click(MainForm form, string key)
        {
            Control[] before = Windows(form);
            ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
            menu.ShowDropDown();
            menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == key).PerformClick();
            return Windows(form).Except(before).ToArray();
        }

        private static T Click<T>(MainForm form, string key) where T : Control
        {
            return Click(form, key).OfType<T>().Single();
        }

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

        private static double? Last(MarketManager.Ui.AllFields.AllFieldsWindow window)
        {
            TableLayoutGrid table = Descendants<MatrixControl<TableLayoutGrid>>(window).Single().Grid;
            return table.Elements.Any(e => e.Id == "80") && ((Field)table.Elements["80"].ValueCell.Value).HasValidValue ? ((Field)table.Elements["80"].ValueCell.Value).DoubleValue : (double?)null;
        }

        /// <summary>Paints the control and each control in it, as a window's repaint does.</summary>
        private static void Paint(Control control)
        {
            if (control.Width > 0 && control.Height > 0)
                using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
                    control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
            foreach (Control child in control.Controls)
                Paint(child);
        }

        private static bool Until(Func<bool> probe)
        {
            for (int i = 0; i < 200 && !probe(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return probe();
        }

        /// <summary>
        /// Each window tool docks its window in the selected worksheet, which paints; the instrument typed in the
        /// toolbar's quick-search box goes to the new windows, which show its data; Enter in the box
        /// opens the quick search.
        /// </summary>
        [Fact]
        public void EachWindowToolOpensItsWindowInTheSelectedWorksheet()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                // An offer the server marks as a top product among the capital-market favourites, and a stock with its country.
                File.AppendAllText(Path.Combine(f.Data, "instruments.txt"), "TOP1.GIS|Name=Top bond|Type=GIS|PermissionType=RT|49=Top bond|80=101|kapitalmarktFavorit=true|topProdukt=true|offertenkategorie=Renten\n" +
                    "ALV.ETR|Name=Allianz|Exchange=ETR|SecType=1|Country=DE|PermissionType=RT|49=Allianz|80=250\n");
                // The finders' metadata is loaded once a process: the logon loads this test's (Allianz's country) anew.
                typeof(MarketManager.Data.Metadata.SearchParameterMetadata).GetField("isInitialized", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
                ((System.Collections.IDictionary)typeof(MarketManager.Data.Metadata.SearchParameterMetadata).GetField("metadata", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // Typed into the box on the main toolbar (the tool's instance there).
                    TextBoxTool quickSearch = (TextBoxTool)Tools(form).Toolbars["MAIN"].Tools["TB_QUICK_SEARCH"];
                    quickSearch.Control.Text = "SAP.ETR";
                    var windows = new Dictionary<string, Type>
                    {
                        { "TB_SEARCH", typeof(MarketManager.Ui.Search.MainSearchControl) },
                        { "TB_ALL_FIELDS", typeof(MarketManager.Ui.AllFields.AllFieldsWindow) },
                        { "TB_WATCHLIST", typeof(MarketManager.Ui.Quotelist.WatchLists.WatchListControl) },
                        { "TB_QUOTE_INDEX", typeof(MarketManager.Ui.Quotelist.QuoteIndexControl) },
                        { "TB_FAVORITES", typeof(MarketManager.Ui.Quotelist.CapitalMarketFavorites.CapitalMarketFavoritesControl) },
                        { "TB_ANALOG_INSTRUMENTS", typeof(MarketManager.Ui.Quotelist.AnalogInstruments.AnalogInstrumentsControl) },
                        { "TB_ALTERNATIVE_INSTRUMENTS", typeof(MarketManager.Ui.Quotelist.AlternativeInstruments.AlternativeInstrumentControl) },
                        { "TB_TOP_INSTRUMENTS", typeof(MarketManager.Ui.Matrix.TopInstruments.TopInstrumentsControl) },
                        { "TB_TIMES_AND_SALES", typeof(MarketManager.Ui.Matrix.TimeAndSales.TimesAndSalesControl) },
                        { "TB_TIMES_AND_SALES_PAST", typeof(MarketManager.Ui.TimesAndSales.TimesAndSalesPast) },
                        { "TB_CORRELATION_MATRIX", typeof(MarketManager.Ui.Matrix.CorrelationMatrix.CorrelationMatrixControl) },
                        { "TB_CROSSRATE_MATRIX", typeof(MarketManager.Ui.Matrix.CrossRateMatrix.CrossRateMatrixControl) },
                        { "TB_SETTLEMENT", typeof(MarketManager.Ui.Matrix.Octopus.SettlementControl) },
                        { "TB_BLOCK_TRADES", typeof(MarketManager.Ui.Matrix.Octopus.BlockTradesControl) },
                        { "TB_VOLUME_INFORMATION", typeof(MarketManager.Ui.Matrix.Octopus.VolumeInfoControl) },
                        { "TB_PAGES", typeof(MarketManager.Ui.Pages.Controls.PDLWindow) },
                        { "TB_REUTERS", typeof(MarketManager.Ui.Reuters.Controls.ReutersControl) },
                        { "TB_BROWSER", typeof(MarketManager.Ui.Browser.IEBrowser) },
                        { "TB_ARBITRAGE", typeof(BRANODOR.Quotes.ArbitrageWindow) },
                    };
                    var opened = new Dictionary<string, Control>();
                    foreach (KeyValuePair<string, Type> tool in windows)
                        opened[tool.Key] = Click(form, tool.Key).FirstOrDefault(tool.Value.IsInstanceOfType);
                    Assert.Equal(windows.Keys, windows.Keys.Where(k => opened[k] != null));
                    foreach (Control window in opened.Values)
                        Paint(window);

                    // The top instruments open on the tab the tool's data object names.
                    Assert.Equal("FTSE100", ((MarketManager.Ui.Matrix.TopInstruments.TopInstrumentsProperties)((ISerializableControl)opened["TB_TOP_INSTRUMENTS"]).SerializableProperties).ContentKey);
                    foreach (string key in new[] { "TB_ALL_FIELDS", "TB_TIMES_AND_SALES", "TB_ARBITRAGE" })
                        Assert.Equal("SAP.ETR", ((IInstrumentControl)opened[key]).Instrument);
                    // The favourites' top product; the detail search's equities tab (in the new user's look) with the
                    // countries of the stand-in's stocks in its country criterion.
                    Assert.True(Until(() => Descendants<MarketManager.Ui.Quotelist.QuotePanel>(opened["TB_FAVORITES"]).Single().GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).SequenceEqual(new[] { "TOP1.GIS" })));
                    RtsMainSearchControlEx search = (RtsMainSearchControlEx)typeof(MainSearchControl).GetField("mainSearchSubControl", Any).GetValue(opened["TB_SEARCH"]);
                    Assert.True(Until(() => typeof(RtsMainSearchControlEx).GetField("searchParameters", Any).GetValue(search) != null));
                    UltraTabControl tabs = (UltraTabControl)typeof(RtsMainSearchControlEx).GetField("tabInput", Any).GetValue(search);
                    tabs.SelectedTab = tabs.Tabs["EquitySearch"];
                    SearchParameterSingleSelect country = (SearchParameterSingleSelect)search.CurrentSearchSubControl.SearchParameters.GetSearchParamterByKey("STK_COUNTRY");
                    Assert.Contains("DE", country.Metadata.Select(entry => entry.Key));
                    // SAP's last price from the stand-in, and its venues (the quotes of its ISIN).
                    var allFields = (MarketManager.Ui.AllFields.AllFieldsWindow)opened["TB_ALL_FIELDS"];
                    Assert.True(Until(() => Last(allFields) == 101.5));
                    MarketManager.Ui.Quotelist.ArbitragePanel venues = Descendants<MarketManager.Ui.Quotelist.ArbitragePanel>(opened["TB_ARBITRAGE"]).Single();
                    Assert.True(Until(() => venues.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).SequenceEqual(new[] { "SAP.ETR" })));
                    // A title a window gives itself through the main form (as pages and the quote index do) shows in the
                    // title bar of its floating window.
                    form.SetWindowTitle(opened["TB_ARBITRAGE"], "SAP.ETR");
                    Assert.Equal("SAP.ETR", opened["TB_ARBITRAGE"].FindForm().Text);

                    Control[] before = Windows(form);
                    form.HandleToolKeyDown(new ToolKeyEventArgs(quickSearch, new KeyEventArgs(Keys.Enter)));
                    Assert.Equal("SAP.ETR", Windows(form).Except(before).OfType<MarketManager.Ui.Search.QuickSearchControl>().Single().SerializableProperties.SearchString);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// A click on a quick search result's symbol, as the mouse gives it, opens no editor and no
        /// message box: the result grid's symbol cells are read-only (an editor opened, whose
        /// appearance failed with an error box).
        /// </summary>
        [Fact]
        public void AClickOnAQuickSearchResultsSymbolOpensNoEditor()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    TextBoxTool quickSearch = (TextBoxTool)Tools(form).Toolbars["MAIN"].Tools["TB_QUICK_SEARCH"];
                    quickSearch.Control.Text = "SAP";
                    Control[] before = Windows(form);
                    form.HandleToolKeyDown(new ToolKeyEventArgs(quickSearch, new KeyEventArgs(Keys.Enter)));
                    var results = Windows(form).Except(before).OfType<QuickSearchControl>().Single().ResultPanel.SearchResultcontrol.ResultGrid;
                    Assert.True(Until(() => results.GridControl.HeaderRows.OfType<QuotelistValueRow>().Any()));
                    Xceed.Grid.Cell symbol = results.GridControl.HeaderRows.OfType<QuotelistValueRow>().First().Cells[results.GridControl.Columns.OfType<MarketManager.Ui.Quotelist.Columns.QuotelistInstrumentColumn>().Single().Index];
                    MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, symbol.Bounds.X + 5, symbol.Bounds.Y + 5, 0);
                    string box = null;
                    using (Timer boxes = new Timer { Interval = 100 })
                    {
                        // A message box shown is noted and closed.
                        boxes.Tick += (s, a) => Application.OpenForms.Cast<Form>().Where(o => o.Modal).ToList().ForEach(o => { box = string.Join(" ", Descendants<Control>(o).Select(c => c.Text)); o.DialogResult = DialogResult.OK; });
                        boxes.Start();
                        foreach (string handler in new[] { "OnMouseDown", "OnClick", "OnMouseUp" })
                            typeof(MarketManager.Ui.Quotelist.Grid.QuoteGrid).GetMethod(handler, Any).Invoke(results.GridControl, new object[] { e });
                    }
                    Assert.Null(box);
                    Assert.False(symbol.IsBeingEdited);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>
        /// The instrument given in the worksheet menu goes to the worksheet's linked windows; a
        /// window whose link is off keeps its own.
        /// </summary>
        [Fact]
        public void TheWorksheetsInstrumentGoesToItsLinkedWindows()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    UltraToolbarsManager tools = Tools(form);
                    ((TextBoxTool)tools.Tools["TB_QUICK_SEARCH"]).Text = "SAP.ETR";
                    var allFields = Click<MarketManager.Ui.AllFields.AllFieldsWindow>(form, "TB_ALL_FIELDS");
                    var trades = Click<MarketManager.Ui.Matrix.TimeAndSales.TimesAndSalesControl>(form, "TB_TIMES_AND_SALES");
                    var past = Click<MarketManager.Ui.TimesAndSales.TimesAndSalesPast>(form, "TB_TIMES_AND_SALES_PAST");
                    past.CompositeInstrumentEnabled = false;
                    Assert.True(Until(() => Last(allFields) == 101.5));

                    ((TextBoxTool)tools.Tools["TB_WORKSHEET_COMPOSITE_KEY"]).Text = "bmw.etr";
                    form.HandleAfterToolCloseup(new ToolDropdownEventArgs(tools.Tools["PM_WORKSHEET"]));
                    Assert.Equal("BMW.ETR", MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet").WorkSheetKey);
                    Assert.Equal("BMW.ETR", allFields.Instrument);
                    Assert.Equal("BMW.ETR", trades.Instrument);
                    Assert.Equal("SAP.ETR", past.CompositeInstrument);
                    Assert.True(Until(() => Last(allFields) == 88.2));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
