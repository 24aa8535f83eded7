/*
 * Tests the instrument list editor. It finds the editor's text box, add and clear buttons and grid
 * by their control names, and gives the editor a logged-on data context. It checks that an added
 * entry is trimmed and shown in the grid, that the add button is off for an instrument already
 * listed, and that clear empties both the list and the grid's table.
 */
using System.Data;
using System.Linq;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Tests.Data;
using MarketManager.Ui.Controls;
using Xunit;

namespace MarketManager.Tests.Ui
{
    [Collection("DataCore")]
    public class InstrumentListEditorTests
    {
        [Fact]
        public void TheInstrumentListEditorAddsATypedInstrumentOnceAndClearsTheList()
        {
            // The fixture and the editor are created for this test alone and are both disposed
            // when it ends.
            using (DataCoreFixture f = new DataCoreFixture())
            using (InstrumentListEditor editor = new InstrumentListEditor())
            {
                f.LogOn("alice", "secret");
                // The editor needs a logged-on data context, so logging on comes first.
                editor.DataContext = f.DataCore.DataContext;
                UltraTextEditor text = (UltraTextEditor)editor.Controls["InstrumentTextBox"];
                UltraButton add = (UltraButton)editor.Controls["AddApplyButton"];
                UltraGrid grid = (UltraGrid)editor.Controls["InstrumentGrid"];
                // The grid's DataSource is a DataSet whose first table mirrors the editor's list.
                DataTable rows = ((DataSet)grid.DataSource).Tables[0];

                // Surrounding spaces are trimmed, as the assertions below show.
                text.Text = " SAP.ETR ";
                add.PerformClick();
                Assert.Equal(new[] { "SAP.ETR" }, editor.Instruments.Cast<string>().ToArray());
                Assert.Equal("SAP.ETR", rows.Rows[0]["InstrumentColumn"]);
                // The text box is cleared after a successful add.
                Assert.Equal("", text.Text);

                text.Text = "SAP.ETR";               // already listed: the button is off
                Assert.False(add.Enabled);

                ((UltraButton)editor.Controls["ClearButton"]).PerformClick();
                // Clear empties the editor's list and the grid's table together.
                Assert.Empty(editor.Instruments.Cast<string>());
                Assert.Equal(0, rows.Rows.Count);
            }
        }
    }
}
