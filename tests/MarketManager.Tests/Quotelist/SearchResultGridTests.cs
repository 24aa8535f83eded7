/*
 * Tests paging in the search result grid without starting the full terminal. It writes headings
 * that define the equity result columns, then hosts a SearchResultGridContainer on a plain form
 * under a test MainUi. A local search closure stands in for the searcher: it sets the slice of 25
 * result ids that belongs to the requested page. The PageChanged handler calls that closure, but
 * only for pages the user asked for, which are recorded. Clicking the pager's private next button
 * then walks through the three pages. The finally block resets static state (the UI thread helper
 * and the loaded headings) so later tests start fresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using MarketManager.Data;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Quotelist
{
    [Collection("DataCore")]
    public class SearchResultGridTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public SearchResultGridTests(DataCoreSession session)
        {
            f = session;
        }

        [Fact]
        public void TheResultGridPagesThroughTwentyFiveResultsTenAtATime()
        {
            // The result grid's columns for an equity search: symbol and name.
            CoreFolders.Write(f.Folders.App, "General/Headings.xml",
                "<Headings><HeadingCaption Name=\"Search_EquityBasic\" VisibleName=\"Aktien\" Visible=\"true\" Overridable=\"true\" EditableBy=\"QuoteList\">" +
                "<SingleHeading GALSATOFieldNumber=\"18\" Text=\"Symbol\" VisibleIndex=\"1\" /><SingleHeading GALSATOFieldNumber=\"49\" Text=\"Name\" VisibleIndex=\"2\" />" +
                "</HeadingCaption></Headings>");
            CoreFolders.Write(f.Folders.App, "General/SecTypeHeadings.xml", "<Headings />");
            // The result ids run from "R1.ETR" to "R25.ETR".
            string[] results = Enumerable.Range(1, 25).Select(i => "R" + i + ".ETR").ToArray();
            using (var form = new Form())
            {
                var themeManager = new ThemeManager(new Defaults(), ThemeHelper.Themes);
                var host = new TestMainUi(form, themeManager, f.DataCore);
                MainUi.Instance = host;
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // As the quick search makes it: with the dialogs' look and its data context.
                    var container = new SearchResultGridContainer(MarketManager.Ui.Look.Controls.ThemeDialog.ContentAppearance);
                    container.DataContext = f.DataCore.DataContextManager.GetContext(host);
                    form.Controls.Add(container);
                    form.Show();
                    // As the search does: a page asked for is searched and set; the pages the grid
                    // raises while it is being set are not searched again.
                    var requested = new List<int>();
                    // The flag is true only while SetData runs, so pages the grid raises as a side
                    // effect of being set are neither recorded nor searched again.
                    bool settingData = false;
                    Action<int> search = page =>
                    {
                        settingData = true;
                        // Page p shows results (p-1)*10 onward, at most 10 of them. Page 3 skips
                        // 20 and so gets the last 5.
                        container.SetData(results.Length, 10, page, new FieldLists(results.Skip((page - 1) * 10).Take(10)), SearchResultControlType.EquityBasic);
                        settingData = false;
                    };
                    // Searching from inside the handler mirrors a real search answering a page
                    // change; without the flag this could re-enter SetData.
                    container.PageChanged += (sender, page) => { if (!settingData) { requested.Add(page); search(page); } };
                    // Page 1 is set directly rather than requested, so it never appears in the
                    // requested list.
                    search(1);
                    Assert.Equal(results.Take(10), Shown(container));

                    // The pager and its next button are private fields, read by reflection.
                    var pager = (PagerControl)typeof(SearchResultGridContainer).GetField("pagerControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(container);
                    var next = (UltraButton)typeof(PagerControl).GetField("next", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pager);
                    Assert.True(pager.Visible);
                    // 25 results at 10 a page need 3 pages: two full pages and one of 5.
                    Assert.Equal(3, pager.PageCount);
                    next.PerformClick();
                    Assert.Equal(results.Skip(10).Take(10), Shown(container));
                    next.PerformClick();
                    Assert.Equal(results.Skip(20), Shown(container));
                    // Only the two clicks requested pages; page 1 came from the direct call.
                    Assert.Equal(new[] { 2, 3 }, requested);
                    // On the last page there is no page after it, so next is disabled.
                    Assert.False(next.Enabled);
                    System.Windows.Forms.Application.DoEvents();
                }
                finally
                {
                    MainUi.Instance = null;
                    // UiThreadHelper keeps a static control. It is disposed and cleared so that a
                    // later test creates its own.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                }
            }
        }

        private static IEnumerable<string> Shown(SearchResultGridContainer container)
        {
            // ToArray takes a snapshot of the rows shown at this moment, so later page changes do
            // not alter a list already compared.
            return container.ResultGrid.GridControl.HeaderRows.OfType<QuotelistValueRow>().Select(r => r.Instrument).ToArray();
        }
    }
}
