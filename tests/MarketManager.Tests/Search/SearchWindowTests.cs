/*
 * Exercises the search window inside a plain WinForms form. InSearchWindow installs a test main
 * UI, clears the process-wide search metadata and waits for it to reload before it runs a test
 * body. Open then adds a new MainSearchControl to the form, waits for its sub-control to
 * initialise and selects a tab by key. Private fields and controls are reached by reflection. A
 * modal dialog is answered from an Application.Idle handler, because the call under test shows it
 * and returns only once it closes. Pump is the shared wait, and finally blocks reset the static UI
 * state so later tests start clean.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Tests.Core;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search;
using MarketManager.Ui.Search.Parameters.Config.Controls;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using Xunit;
using DataObject = MarketManager.Ui.DataObject;

namespace MarketManager.Tests.Search
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which these need because they share
    /// static UI and metadata state.
    /// </summary>
    [Collection("DataCore")]
    public class SearchWindowTests : IClassFixture<DataCoreSession>
    {
        /// <summary>
        /// The session is created once by xUnit for the whole class and handed to every test.
        /// </summary>
        private readonly DataCoreSession f;

        public SearchWindowTests(DataCoreSession session)
        {
            f = session;
        }

        [Fact]
        public void CriteriaSavedForTheUserComeBackWhenTheSearchWindowOpensAgain()
        {
            // Both windows of this test are opened in the same form, one after the other.
            InSearchWindow(f, form =>
            {
                RtsBaseSearchSubControl equities = Open(form, "EquitySearch").CurrentSearchSubControl;
                SearchParameterText name = (SearchParameterText)equities.SearchParameters.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
                name.Value = new SearchParameterValueText("Siemens*");
                // The final assertion checks Enabled as well, so the enabling set here must
                // survive the save and reload along with the text.
                name.SetEnabling(true, EnablingCause.byUserInput);
                MainSearchControl window = (MainSearchControl)form.Controls[0];
                // The toolbar press is built by hand: a library ToolClickEventArgs for a
                // ButtonTool keyed SAVE_SETTINGS, wrapped in the window's own event args with an
                // empty DataObject.
                window.HandleToolClick(new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(new ButtonTool("SAVE_SETTINGS"), null), new DataObject()));
                // Disposing the first window removes it from the form, so the second Open starts
                // from the saved settings alone.
                window.Dispose();

                equities = Open(form, "EquitySearch").CurrentSearchSubControl;
                SearchParameterText restored = (SearchParameterText)equities.SearchParameters.GetSearchParamterByKey("STK_ISIN_WKN_NAME_TB");
                Assert.Equal("Siemens*", restored.Value.Text);
                Assert.True(restored.Enabled);
            });
        }

        [Fact]
        public void ACriterionHiddenInTheConfigurationIsNotShownInTheCriteriaPanel()
        {
            // The instruments are written before InSearchWindow loads the metadata, so the
            // metadata is built from these rows.
            CoreFolders.Write(f.Data, "instruments.txt",
                "SIE.ETR|Name=Siemens AG|ISIN=DE0007236101|Exchange=ETR|Type=STK|Country=DE\n" +
                "SIEL.LSE|Name=Siemens Ltd|ISIN=GB0007236101|Exchange=LSE|Type=STK|Country=GB\n");
            InSearchWindow(f, form =>
            {
                RtsBaseSearchSubControl equities = Open(form, "EquitySearch").CurrentSearchSubControl;
                // The stand-in's stocks have countries, so the finders' metadata offers the country; the configuration shows it.
                Assert.Contains("STK_COUNTRY", ShownCriteria(equities));

                // hide is declared first and assigned after, so the lambda can unsubscribe itself
                // by name.
                EventHandler hide = null;
                hide = (s, e) =>
                {
                    ThemeDialog dialog = System.Windows.Forms.Application.OpenForms.OfType<ThemeDialog>().FirstOrDefault(d => d.Visible);
                    // Idle also fires before the dialog is visible, and returning early keeps the
                    // handler attached until it is.
                    if (dialog == null)
                        return;
                    // The handler removes itself before it acts, so the Idle events raised while
                    // the dialog closes do not repeat the edits.
                    System.Windows.Forms.Application.Idle -= hide;
                    // The user takes the country out of the region's selected criteria and presses OK.
                    foreach (ConfigControl config in Descendants<ConfigControl>(dialog))
                    {
                        // The list holds items by their shown caption, so the country is matched
                        // by that text and not by its key.
                        UltraListView selected = (UltraListView)typeof(ConfigControl).GetField("lvwIn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(config);
                        // ToArray takes a copy first, because pressing remove changes the items
                        // being enumerated.
                        foreach (UltraListViewItem item in selected.Items.Cast<UltraListViewItem>().Where(i => i.Text == "Land").ToArray())
                        {
                            selected.SelectedItems.Add(item);
                            Descendants<UltraButton>(config).Single(b => b.Name == "butRemove").PerformClick();
                        }
                    }
                    // The OK button is found through its Tag's CustomButtonDefinition result, not
                    // through its name.
                    Descendants<UltraButton>(dialog).Single(b => b.Tag is CustomButtonDefinition && ((CustomButtonDefinition)b.Tag).Result == DialogResult.OK).PerformClick();
                };
                System.Windows.Forms.Application.Idle += hide;
                // As the region group's configuration icon does.
                equities.ShowDisplayConfigForm("STK_REGION");
                try
                {
                    Assert.DoesNotContain("STK_COUNTRY", ShownCriteria(equities));
                    // The region's user list held only the country, so after the removal it must
                    // be empty.
                    Assert.Empty(SearchParameters.UserConfig.GetDisplayConfigUser("STK_REGION"));
                }
                finally
                {
                    // The user list is put back to the country alone and saved, so later tests see
                    // the country again even if an assertion failed.
                    SearchParameters.UserConfig.GetDisplayConfigUser("STK_REGION").Fill(new[] { "STK_COUNTRY" });
                    SearchParameters.UserConfig.Save();
                }
            });
        }

        /// <summary>The criteria whose controls the panel shows.</summary>
        internal static string[] ShownCriteria(Control panel)
        {
            // Visible is false for a control under any hidden parent, so only criteria actually on
            // screen count. Distinct folds together a parameter that has several controls.
            return Descendants<Control>(panel).Where(c => c.Visible).OfType<MarketManager.Ui.Search.Controls.ParameterControls.IParameterControl>().Select(c => c.Parameter.Id).Distinct().ToArray();
        }

        /// <summary>
        /// Walks the tree depth-first and lazily. A control that matches T still has its own
        /// children searched.
        /// </summary>
        internal static IEnumerable<T> Descendants<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T t in Descendants<T>(child))
                    yield return t;
            }
        }

        /// <summary>
        /// Runs a test of the search window in a form of the main window's (default) look, once the finders'
        /// metadata has arrived as the main window loads it once the user is logged on.
        /// </summary>
        internal static void InSearchWindow(DataCoreSession f, Action<Form> test)
        {
            // The configuration file shipped beside the test binaries is copied into the app
            // folder before ControlFileInfos is created.
            CoreFolders.Write(f.Folders.App, "Properties/ControlFileInfos.xml", File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Properties", "ControlFileInfos.xml")));
            using (Form form = new Form())
            {
                // MainUi.Instance is static, so it must be set before any window is built and
                // cleared in the finally block.
                MainUi.Instance = new TestMainUi(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), f.DataCore) { ControlFileInfos = new ControlFileInfos() };
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // The finders' metadata is loaded once a process: this test's instruments give it anew.
                    typeof(SearchParameterMetadata).GetField("isInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    ((IDictionary)typeof(SearchParameterMetadata).GetField("metadata", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
                    // The completion callback is registered before loading starts, so a load that
                    // finishes at once cannot be missed.
                    bool metadata = false;
                    SearchParameterMetadata.Initialize((sender, e) => metadata = true);
                    SearchParameterMetadata.Initialize(f.DataCore.WebRequestServer, f.DataCore);
                    // If the metadata never arrives, Pump gives up after about six seconds and the
                    // test body runs anyway.
                    Pump(() => metadata);
                    test(form);
                    // ToArray is needed because each Dispose removes the window from
                    // form.Controls.
                    foreach (Control window in form.Controls.Cast<Control>().ToArray())
                        window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    // UiThreadHelper keeps a static Control; disposing it and nulling the field
                    // lets the next test create its own.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                    // The windows' result grids read the standard headings of this folder.
                    QuickSearchTests.ForgetHeadings();
                }
            }
        }

        /// <summary>A new search window, as the main window creates it, on the tab of the given kind.</summary>
        internal static RtsMainSearchControlEx Open(Form form, string tab)
        {
            MainSearchControl window = new MainSearchControl();
            window.Dock = DockStyle.Fill;
            form.Controls.Add(window);
            // The form is shown so the window's controls get handles and can report themselves as
            // visible.
            form.Show();
            // The sub-control is created by MainSearchControl and is read from its private field.
            RtsMainSearchControlEx search = (RtsMainSearchControlEx)typeof(MainSearchControl).GetField("mainSearchSubControl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            // Tabs are chosen only after the sub-control reports itself initialised.
            Pump(() => search.IsInitialized);
            UltraTabControl tabs = (UltraTabControl)typeof(RtsMainSearchControlEx).GetField("tabInput", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(search);
            // Tabs are indexed by key, for example "EquitySearch".
            tabs.SelectedTab = tabs.Tabs[tab];
            return search;
        }

        internal static void Pump(Func<bool> done)
        {
            // The condition is checked before each round. At most 300 rounds of message pumping
            // plus a 20 ms sleep means about six seconds. On timeout it returns quietly and leaves
            // the failure to the caller's asserts.
            for (int i = 0; i < 300 && !done(); i++)
            {
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
