using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.App;
using MarketManager.Data.Metadata;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Search;
using MarketManager.Ui.Search.Common;
using Xunit;

namespace MarketManager.Tests.Search
{
    [Collection("DataCore")]
    public class DetailSearchStartTests
    {
        private const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The window that holds the control's window, as Mono keeps it.</summary>
        private static System.IntPtr ParentWindow(Control control)
        {
            System.Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            object window = hwnd.GetMethod("ObjectFromHandle", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { control.Handle });
            object parent = hwnd.GetProperty("Parent", BindingFlags.Public | BindingFlags.Instance).GetValue(window, null);
            return parent == null ? System.IntPtr.Zero : (System.IntPtr)hwnd.GetProperty("Handle", BindingFlags.Public | BindingFlags.Instance).GetValue(parent, null);
        }

        /// <summary>The sub controls that failed to build, as the log has them.</summary>
        private static int Errors()
        {
            return System.Text.RegularExpressions.Regex.Matches(MarketManager.Tests.Core.CoreFolders.Log, "RtsBaseSearchSubControl: Fehler in ctor").Count;
        }

        /// <summary>
        /// The detail search opened from the main window's windows menu shows the common search on
        /// its page: the tab it selects is shown, with the criteria of the finders' metadata.
        /// </summary>
        [Fact]
        public void TheDetailSearchOpenedFromTheWindowsMenuShowsTheCommonSearchWithItsCriteria()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(f.Data, "instruments.txt"), "VOD.LSE|Name=Vodafone|Exchange=LSE|Currency=GBP|SecType=1|49=Vodafone\nSAPX.IDX|Name=SAP Index|Exchange=IDX|SecType=5|49=SAP Index\nSAPA.ETR|Name=SAP Aktienanleihe|Exchange=ETR|Type=GIS|49=SAP Aktienanleihe\n");
                // The finders' metadata is loaded once a process: the logon loads this test's anew.
                typeof(SearchParameterMetadata).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                ((System.Collections.IDictionary)typeof(SearchParameterMetadata).GetField("metadata", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    // As in the started terminal, the metadata that the logon asked for is there before the window opens.
                    bool metadata = false;
                    SearchParameterMetadata.Initialize((sender, e) => metadata = true);
                    SearchWindowTests.Pump(() => metadata);
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    int errors = Errors();
                    menu.ShowDropDown();
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_SEARCH").PerformClick();
                    MainSearchControl window = Application.OpenForms.Cast<Form>().SelectMany(SearchWindowTests.Descendants<MainSearchControl>).Single();
                    // The window makes its search control anew when it takes its properties.
                    RtsMainSearchControlEx search = null;
                    SearchWindowTests.Pump(() => (search = (RtsMainSearchControlEx)typeof(MainSearchControl).GetField("mainSearchSubControl", Any).GetValue(window)).IsInitialized && !search.IsDisposed);

                    // Its sub control is made once the window has its look, whose theme gives its header's icons.
                    Assert.Equal(errors, Errors());
                    UltraTab tab = ((UltraTabControl)typeof(RtsMainSearchControlEx).GetField("tabInput", Any).GetValue(search)).SelectedTab;
                    Assert.Equal("CommonSearch", tab.Key);
                    Assert.True(tab.Visible);
                    RtsCommonSearch common = SearchWindowTests.Descendants<RtsCommonSearch>(tab.TabPage).Single();
                    Assert.True(common.Visible);
                    // The stand-in's exchanges and currencies in the market and currency criteria.
                    SearchParameterMultiSelect markets = (SearchParameterMultiSelect)common.SearchParameters.GetSearchParamterByKey("COMMON_MARKET");
                    Assert.Equal(new[] { "ETR", "FXVWD", "IDX", "LSE" }, markets.Metadata.Select(entry => entry.Key));
                    // The criterion's list shows them.
                    Assert.Contains("ETR FXVWD IDX LSE", SearchWindowTests.Descendants<MarketManager.Ui.Search.Controls.SelectControl>(common).Select(list => string.Join(" ", list.DataSource.Select(entry => entry.Key))));
                    Assert.Contains("COMMON_CURRENCY", SearchWindowTests.ShownCriteria(common));
                    // The result panel's window lies in its place in the search window, where its results show.
                    Assert.Equal(search.SearchResultPanel.Parent.Handle, ParentWindow(search.SearchResultPanel));

                    // A search for SAP counts its hits by type in the result tabs: a stock and an index, no bond; the
                    // other hits are those of no such type, a reverse convertible.
                    ((Infragistics.Win.UltraWinEditors.UltraTextEditor)typeof(MarketManager.Ui.Search.Controls.ParameterControls.RtsMultiTextBox).GetField("ultraTextEditor1", Any).GetValue(SearchWindowTests.Descendants<MarketManager.Ui.Search.Controls.ParameterControls.RtsMultiTextBox>(common).Single())).Text = "SAP";
                    UltraTabControl results = (UltraTabControl)search.SearchResultPanel.Controls[0];
                    SearchWindowTests.Pump(() => results.Tabs["CommonIndex"].Text.Contains("("));
                    Assert.Equal(new[] { "Aktien\n(1)", "Anleihen\n(0)", "Indizes\n(1)", "Sonstige Treffer\n(1)" }, new[] { "CommonEquity", "CommonBond", "CommonIndex", "CommonMSC" }.Select(key => results.Tabs[key].Text));
                    // The first tab with hits stays selected.
                    Assert.Equal("CommonEquity", results.SelectedTab.Key);
                    // The other hits' tab lists its reverse convertible in its grid, with its name.
                    results.SelectedTab = results.Tabs["CommonMSC"];
                    Xceed.Grid.GridControl grid = search.SearchResultPanel.SearchResultcontrol.ResultGrid.GridControl;
                    System.Func<string[]> rows = () => grid.HeaderRows.OfType<MarketManager.Ui.Quotelist.Rows.QuotelistValueRow>().Select(row => row.Instrument + " " + string.Join(" ", grid.Columns.OfType<MarketManager.Ui.Quotelist.Columns.QuoteListColumn>().Where(c => c.FieldID == "49").Select(c => row.Cells[c].Value as MarketManager.Data.Fields.Field).Select(name => name != null && name.HasValidValue ? name.ToString(false) : "-"))).ToArray();
                    SearchWindowTests.Pump(() => rows().Contains("SAPA.ETR SAP Aktienanleihe"));
                    Assert.Equal(new[] { "SAPA.ETR SAP Aktienanleihe" }, rows());

                    // Back from the equities' tab, the common search's criteria show again: their panel is as high as they are.
                    UltraTabControl tabs = (UltraTabControl)typeof(RtsMainSearchControlEx).GetField("tabInput", Any).GetValue(search);
                    tabs.SelectedTab = tabs.Tabs["EquitySearch"];
                    tabs.SelectedTab = tabs.Tabs["CommonSearch"];
                    Control criteria = SearchWindowTests.Descendants<MarketManager.Ui.Search.Controls.ParameterControls.RtsMultiTextBox>(tabs.SelectedTab.TabPage).Single().Parent;
                    Assert.Equal(criteria.Controls.Cast<Control>().Sum(c => c.Height), criteria.Height);
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
