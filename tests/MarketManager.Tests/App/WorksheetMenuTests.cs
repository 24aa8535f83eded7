/*
 * Starts the main form and opens the worksheet menu of its menu strip. There it finds the hosted
 * NAME box, which must show the worksheet's name. The host item is then painted into a bitmap, and
 * something must be drawn left of the box, where the caption belongs.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Tests.Data;
using MarketManager.Tests.Search;
using MarketManager.Ui.Frame;
using Xunit;

namespace MarketManager.Tests.App
{
    /// <summary>
    /// The worksheet menu of the started main window.
    /// </summary>
    [Collection("DataCore")]
    public class WorksheetMenuTests
    {
        /// <summary>
        /// The menu's name box shows its tool's caption (Tools.xml's Name) left of the box.
        /// </summary>
        [Fact]
        public void TheWorksheetMenusNameBoxShowsItsCaption()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ToolStripMenuItem menu = SearchWindowTests.Descendants<MenuStrip>(form).Single().Items.OfType<ToolStripMenuItem>().Single(i => ((ToolBase)i.Tag).Key == "PM_WORKSHEET");
                    menu.ShowDropDown();
                    ToolStripControlHost name = menu.DropDownItems.OfType<ToolStripControlHost>().Single(i => ((ToolBase)i.Tag).Key == "NAME");
                    Assert.Equal("FRAME.Worksheet1", name.Control.Text);
                    using (Bitmap bitmap = new Bitmap(name.Width, name.Height))
                    {
                        using (Graphics graphics = Graphics.FromImage(bitmap))
                            typeof(ToolStripItem).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(name, new object[] { new PaintEventArgs(graphics, new Rectangle(Point.Empty, bitmap.Size)) });
                        // This is the box's offset inside the item; a positive gap leaves room for
                        // the caption.
                        int boxLeft = name.Control.Left - name.Bounds.Left;
                        Assert.True(boxLeft > 0);
                        // A new bitmap starts fully transparent, so any pixel with nonzero alpha
                        // in that strip has been drawn by the paint.
                        Assert.Contains(Enumerable.Range(0, boxLeft).SelectMany(x => Enumerable.Range(0, bitmap.Height).Select(y => bitmap.GetPixel(x, y))), c => c.A > 0);
                    }
                    menu.HideDropDown();
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }
    }
}
