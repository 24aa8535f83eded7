/*
 * Tests the field picker combo. It fills the combo's table with three fields, types into it and
 * sends keys straight to its text editor. Press calls the protected OnKeyDown by reflection, so no
 * focus or message loop is needed. TryValueAndText then tells whether Return chose a field or
 * Escape chose none.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Tests.Core;
using MarketManager.Ui;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class FieldListComboTests
    {
        private static void Press(Control control, Keys key)
        {
            // The key goes straight to OnKeyDown of the given control, so it is sent to the inner
            // text editor and not to the combo.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void TypingFiltersTheFieldsAndReturnChoosesTheSelectedOne()
        {
            // The combo is created after new folders are initialised.
            new CoreFolders().Initialize();
            using (FieldListCombo combo = new FieldListCombo())
            {
                DataTable fields = new DataTable();
                // The three text columns use the combo's own keys, and the metadata column holds
                // objects, here null.
                foreach (string column in new[] { FieldListCombo.FieldIdColumnKey, FieldListCombo.FieldNameColumnKey, FieldListCombo.FieldDescriptionColumnKey })
                    fields.Columns.Add(column);
                fields.Columns.Add(FieldListCombo.FieldMetaDataColumnKey, typeof(object));
                fields.Rows.Add("22", "Bid", "Best bid", null);
                fields.Rows.Add("25", "Ask", "Best ask", null);
                fields.Rows.Add("30", "Bid size", "Volume at the best bid", null);
                combo.DataTable = fields;
                UltraTextEditor text = combo.Controls.OfType<UltraTextEditor>().Single();

                // Typing keeps the rows with "bid" in any column and selects the one named so;
                // Down and Up move the selection, which stops at the last row, and Return chooses.
                combo.Text = "bid";
                // "bid" matches the name of rows 22 and 30 in any case, while row 25 matches in no
                // column.
                Assert.Equal(new[] { "22", "30" }, combo.GridControl.Rows.Select(r => (string)r.Cells["ID"].Value).ToArray());
                Assert.Equal("22", combo.GridControl.SelectedValue);
                Press(text, Keys.Down);
                // The first Down moves from 22 to 30, and the second stays on 30 because it is the
                // last row.
                Press(text, Keys.Down);
                Assert.Equal("Bid size", combo.GridControl.SelectedText);
                Press(text, Keys.Up);
                Assert.Equal("Bid", combo.GridControl.SelectedText);
                Press(text, Keys.Return);

                string value, name;
                // After Return the chosen row gives both its id and its name.
                Assert.True(combo.TryValueAndText(out value, out name));
                Assert.Equal("22", value);
                Assert.Equal("Bid", name);

                // A typed name that matches a row whole selects it; Escape chooses nothing.
                combo.Text = "ask";
                Assert.Equal("25", combo.GridControl.SelectedValue);
                Press(text, Keys.Escape);
                // Escape leaves nothing chosen even though row 25 was selected.
                Assert.False(combo.TryValueAndText(out value, out name));
            }
        }
    }
}
