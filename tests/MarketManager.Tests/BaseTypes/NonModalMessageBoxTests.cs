/*
 * Shows a warning box that is not modal and checks, from inside its Shown event, that the message
 * sits in a visible label of nonzero size. It then checks that pressing the only button leaves the
 * box with DialogResult.OK.
 */
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using MarketManager.BaseTypes;
using MarketManager.Tests.Core;
using Xunit;

namespace MarketManager.Tests.BaseTypes
{
    [Collection("AppUtils")]
    public class NonModalMessageBoxTests
    {
        [Fact]
        public void ShowsTheMessageUntilOkIsPressed()
        {
            new CoreFolders().Initialize();
            var box = new NonModalMessageBox();
            string shown = null;
            bool labelVisible = false;
            // The handler runs once the box appears. It records the label's text and size, then
            // clicks the single button, so the asserts after Show see the values it set.
            box.Shown += delegate
            {
                UltraLabel label = box.Controls.OfType<UltraLabel>().Single();
                shown = label.Text;
                labelVisible = label.Visible && label.Width > 0 && label.Height > 0;
                box.Controls.OfType<UltraButton>().Single().PerformClick();
            };

            box.Show(NonModalMessageBox.Type.Warning, "title", "Connection lost");

            Assert.Equal("Connection lost", shown);
            Assert.True(labelVisible);
            Assert.Equal(DialogResult.OK, box.DialogResult);
            box.Dispose();
        }
    }
}
