/*
 * Opens a watch list with two columns in a shown form, marks its second column as the selected one
 * through reflection, and fires the replace-column tool, which brings up the column dialog. A
 * one-shot Application.Idle handler drives that dialog from the message loop: it types a field's
 * name into the field combo, reads the id the combo resolves, and clicks the accept button. The
 * test then checks that resolved id, and checks that the grid's columns now read the first id and
 * the new one, in their old order. The data core session is shared with the other tests of the
 * collection, so the finally block puts back every static the run changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MarketManager.Data;
using MarketManager.Tests.Data;
using MarketManager.Tests.Ui;
using MarketManager.Ui;
using MarketManager.Ui.Galsato.Look.Themes;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Navigator;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist.WatchLists;
using MarketManager.Ui.Serialization;
using MarketManager.Ui.Tools;
using Xunit;
using Application = System.Windows.Forms.Application;

namespace MarketManager.Tests.Matrix
{
    /// <summary>
    /// The column dialog (024) as a quote list opens it from its column menu.
    /// </summary>
    [Collection("DataCore")]
    public class ColumnDialogTests : IClassFixture<DataCoreSession>
    {
        /// <summary>
        /// The collection's shared session; its data core feeds the watch list the test opens.
        /// </summary>
        private readonly DataCoreSession f;

        public ColumnDialogTests(DataCoreSession session)
        {
            f = session;
        }

        /// <summary>The test host, placing windows in no container and on the first watch-list tab.</summary>
        private class Host : TestMainUi, IMainUi
        {
            public Host(Form form, DataCore dataCore) : base(form, new ThemeManager(new Defaults(), ThemeHelper.Themes), dataCore) { }
            /// <summary>
            /// Host re-declares IMainUi, so these explicit members replace TestMainUi's for calls
            /// made through the interface; every other member still goes to TestMainUi.
            /// </summary>
            void IMainUi.SetContainerProperties(Control control, ContainerProperties properties) { }
            ContainerProperties IMainUi.GetContainerProperties(Control control) { return null; }
            int IMainUi.GetSelectedWatchlistIndex() { return 0; }
            void IMainUi.OnWorkspaceItemChanged(object sender, WorkspaceItemHasChangedEventArgs eventArgs) { }
        }

        /// <summary>
        /// Walks the control tree depth first and yields every control of type T, including
        /// controls nested inside another match, so a caller's Single() throws when the type occurs
        /// twice anywhere below the root.
        /// </summary>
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

        [Fact]
        public void TheColumnDialogPutsTheChosenFieldIntoTheSelectedColumn()
        {
            using (Form form = new Form())
            {
                // Set before the watch list is created, so its construction already sees this
                // host; the finally block clears it again for the next test.
                MainUi.Instance = new Host(form, f.DataCore);
                f.DataCore.MagicCallFromUiThread();
                try
                {
                    // Two visible columns, id 80 at visible index 0 and id 53 at index 1, each
                    // using its id as field id, field name and column name; the Select overload's
                    // second argument supplies the index.
                    List<QuotelistColumnProperty> columns = new[] { "80", "53" }.Select((id, i) => new QuotelistColumnProperty { FieldID = id, FieldName = id, ColumnName = id, VisibleIndex = i, Visible = true }).ToList();
                    WatchListControl window = new WatchListControl(new WatchListSerializableProperties { ColumnList = columns });
                    window.Dock = DockStyle.Fill;
                    form.Controls.Add(window);
                    form.Show();
                    QuotePanel panel = (QuotePanel)window.SelectedQuotePanel;
                    // The user right-clicks the volume column's header and chooses "replace column".
                    typeof(QuotePanel).GetField("selectedColumn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, panel.GridControl.Columns.OfType<QuoteListColumn>().First(c => c.FieldID == "53"));
                    string chosen = null;
                    // pick starts as null so the lambda can name itself and unsubscribe on its
                    // first run that finds a dialog; without that it would act again on every
                    // later idle.
                    EventHandler pick = null;
                    pick = (s, e) =>
                    {
                        // Idle also fires before the dialog is shown; until a visible ThemeDialog
                        // exists the handler returns and waits for the next idle.
                        ThemeDialog dialog = Application.OpenForms.OfType<ThemeDialog>().FirstOrDefault(d => d.Visible);
                        if (dialog == null)
                            return;
                        Application.Idle -= pick;
                        // In the dialog the user types the name of the ask field and presses OK.
                        FieldListCombo combo = Descendants<FieldListCombo>(Descendants<ColumnDialog>(dialog).Single()).Single();
                        combo.Text = f.DataCore.GetFieldMetaData("25").Name;
                        // Setting the text lets the combo find the matching entry; SelectedValue
                        // then gives that entry's field id, which the first assert expects to be
                        // 25.
                        chosen = combo.GridControl.SelectedValue;
                        // The accept button is the one whose Tag definition has
                        // DefaultAction.Accept; Single throws if the dialog has none or several.
                        Descendants<Infragistics.Win.Misc.UltraButton>(dialog).Single(b => ((CustomButtonDefinition)b.Tag).DefaultAction == DefaultAction.Accept).PerformClick();
                    };
                    Application.Idle += pick;
                    Infragistics.Win.UltraWinToolbars.ButtonTool tool = new Infragistics.Win.UltraWinToolbars.ButtonTool("REPLACE_COLUMN");
                    // The idle handler drives the dialog while this call is under way; the asserts
                    // below read what it left in chosen and in the grid.
                    panel.ToolClickHandler(new ToolbarsHelper.ToolClickEventArgs(new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(tool, null), new MarketManager.Ui.DataObject()));
                    Assert.Equal("25", chosen);
                    // Visible columns other than the one with field id 18, ordered by visible
                    // index: the replaced column keeps index 1, so 53 becomes 25 in place and the
                    // result reads 80, 25.
                    Assert.Equal(new[] { "80", "25" }, panel.GridControl.Columns.OfType<QuoteListColumn>().Where(c => c.Visible && c.FieldID != "18").OrderBy(c => c.VisibleIndex).Select(c => c.FieldID));
                    window.Dispose();
                }
                finally
                {
                    MainUi.Instance = null;
                    // The standard headings are read once a process: the next test's folder reads its own.
                    typeof(StandardQuoteListHeader).GetField("Loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
                    StandardQuoteListHeader.StandardHeadings.Clear();
                    StandardQuoteListHeader.SecTypeHeadings.Clear();
                    // Disposes the control held in UiThreadHelper's private static field and
                    // clears the field, so later tests start with no such control.
                    FieldInfo instance = typeof(UiThreadHelper).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
                    ((Control)instance.GetValue(null)).Dispose();
                    instance.SetValue(null, null);
                }
            }
        }
    }
}
