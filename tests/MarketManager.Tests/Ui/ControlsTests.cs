using MarketManager.Ui;
using MarketManager.Ui.Look.Controls;
using Xunit;

namespace MarketManager.Tests.Ui
{
    public class ControlsTests
    {
        private class MinMaxButton : CustomMinMaxWindowUIElement
        {
            public MinMaxButton() : base(null) { }

            public bool Press() { return ButtonClick(); }
        }

        [Fact]
        public void AMinMaxButtonWithoutClickHandlerIgnoresTheClick()
        {
            Assert.False(new MinMaxButton().Press());
        }

        // An item of the same value selects its row, also when the value is a number boxed anew.
        [Fact]
        public void ThemeComboSelectsTheRowOfAnItemWithTheSameValue()
        {
            using (ThemeCombo combo = new ThemeCombo())
            {
                combo.Items.Add(1, "one");
                combo.Items.Add(2, "two");

                combo.SelectedItem = new ThemeComboItem(2, "two");

                Assert.Equal(1, combo.SelectedIndex);
                Assert.Equal("two", combo.SelectedItem.Text);
            }
        }

        // Null clears the selection, so setting the same item again selects it anew (a settlement
        // window rebuilds its settlement so after a reconnect).
        [Fact]
        public void ThemeComboSelectsAnItemAnewAfterNull()
        {
            using (ThemeCombo combo = new ThemeCombo())
            {
                ThemeComboItem item = combo.Items.Add(1, "one");
                combo.SelectedItem = item;
                int selections = 0;
                combo.ItemSelected += (sender, e) => { if (e.Item == item) selections++; };

                combo.SelectedItem = null;
                Assert.Null(combo.SelectedItem);
                combo.SelectedItem = item;

                Assert.Equal(1, selections);
            }
        }
    }
}
