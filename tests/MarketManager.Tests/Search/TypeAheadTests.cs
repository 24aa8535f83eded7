/*
 * Tests the instrument type-ahead. The popup is built through its non-public constructor and
 * registered on a text editor. After text is typed, the test pumps messages until the popup's
 * private suggestion list fills, then checks its names. The finally block tears down the static
 * main UI and UiThreadHelper state, as the search window tests do.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Data;
using MarketManager.Data.Web.XmlInterface.GeneratedByXsd;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search;
using MarketManager.Ui.Serialization;
using Xunit;

namespace MarketManager.Tests.Search
{
    /// <summary>
    /// The shared "DataCore" collection keeps this test from running alongside others that set
    /// MainUi.Instance.
    /// </summary>
    [Collection("DataCore")]
    public class TypeAheadTests : IClassFixture<DataCoreSession>
    {
        private readonly DataCoreSession f;

        public TypeAheadTests(DataCoreSession f)
        {
            this.f = f;
        }

        // The stand-in's instruments (DataCoreFixture, alice logged on) hold one whose name contains "bmw": BMW AG.
        [Fact]
        public void TheTypeAheadOffersTheInstrumentsHoldingTheTypedText()
        {
            var theme = new MMF3Theme();
            // One theme fills all three roles of the theme set, and no form is given because the
            // popup is never shown on screen.
            MainUi.Instance = new TestMainUi(null, new ThemeManager(new Defaults(), new ThemeManager.Themes(new Theme[] { theme }, theme, theme)), f.DataCore);
            f.DataCore.MagicCallFromUiThread();
            // AutoCompleteControl has no public parameterless constructor, so it is created with
            // nonPublic set to true.
            AutoCompleteControl popup = (AutoCompleteControl)System.Activator.CreateInstance(typeof(AutoCompleteControl), true);
            try
            {
                using (UltraTextEditor editor = new UltraTextEditor())
                {
                    // The editor is registered before its text changes, so the popup is attached
                    // when the typing happens.
                    popup.Register(editor);
                    editor.Text = "bmw";
                    // The list is fetched once and then polled, so the test relies on the popup
                    // filling this same list instance.
                    var suggestions = (List<InstrumentData>)typeof(AutoCompleteControl).GetField("suggestionList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
                    // At most 300 rounds of 20 ms, about six seconds; if nothing arrives, the
                    // assertion below reports the empty list.
                    for (int i = 0; i < 300 && suggestions.Count == 0; i++)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.Equal(new[] { "BMW AG" }, suggestions.Select(s => s.name));
                    // The popup is unregistered while the editor still exists, before the using
                    // block disposes the editor.
                    popup.UnRegister(editor);
                }
            }
            finally
            {
                popup.Dispose();
                // The static UI thread helper control is disposed and cleared, so the next test
                // builds a fresh one.
                FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                ((Control)instance.GetValue(null)).Dispose();
                instance.SetValue(null, null);
                MainUi.Instance = null;
            }
        }
    }
}
