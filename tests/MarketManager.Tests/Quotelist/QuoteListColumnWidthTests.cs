/*
 * Checks that a quote list column grows when a later value is wider than anything it held before.
 * The started terminal opens the arbitrage window for an instrument entered in the quick search
 * box. The test waits for the volume cell to hold a valid value and notes its column width. It
 * then writes instrument data with a 10-digit volume and waits for that value to arrive. The
 * column must now be wider, at least as wide as the cell's fitted size, and must show the value
 * unclipped, which is checked by painting the cell into bitmaps and comparing where its ink ends.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRANODOR.Workspace;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Tests.App;
using MarketManager.Tests.Data;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Quotelist;
using MarketManager.Ui.Quotelist.Cells;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Rows;
using Raldator.Gdi;
using Xunit;

namespace MarketManager.Tests.Quotelist
{
    /// <summary>A quote list of the started terminal, its columns fitted when its rows are added.</summary>
    [Collection("DataCore")]
    public class QuoteListColumnWidthTests
    {
        // A value that comes later and is wider than its column widens it (the venues' volume grows from 6 to 10 digits).
        [Fact]
        public void AColumnWidensToAValueThatComesAfterItsRows()
        {
            using (DataCoreFixture f = new DataCoreFixture())
            {
                MainForm form = MainFormTests.Start(f, "secret");
                try
                {
                    ((TextBoxTool)((UltraToolbarsManager)typeof(MainForm).GetField("toolbarsManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).Tools["TB_QUICK_SEARCH"]).Text = "SAP.ETR";
                    ToolStripMenuItem menu = MainMenuTests.WindowsMenu(form);
                    menu.ShowDropDown();
                    menu.DropDownItems.Cast<ToolStripItem>().Single(i => ((ToolBase)i.Tag).Key == "TB_ARBITRAGE").PerformClick();
                    Worksheet sheet = MainFormTests.Call<Worksheet>(form, "GetSelectedWorksheet");
                    QuotePanel venues = sheet.GroupForm.UDM.ControlPanes.Cast<DockableControlPane>().SelectMany(p => Descendants(p.Control)).OfType<ArbitragePanel>().Single();
                    // This is a function, so each call finds the cell as it is at that moment; it
                    // returns null until exactly one cell holds a valid field with this id.
                    Func<QuotelistValueCell> volume = () => venues.GridControl.HeaderRows.OfType<QuotelistValueRow>().SelectMany(r => r.Cells.OfType<QuotelistValueCell>())
                        .SingleOrDefault(c => c.Value is Field && ((Field)c.Value).MetaData.Id == "53" && ((Field)c.Value).HasValidValue);
                    // Until polls for about ten seconds; the assertion fails if the value never
                    // becomes valid.
                    Assert.True(Until(() => volume() != null));
                    // This is the width before the larger value arrives, and the later check
                    // compares against it.
                    int width = volume().ParentColumn.Width;

                    f.WriteInstruments("101.5", "1234567890");
                    Assert.True(Until(() => ((Field)volume().Value).IntegerValue == 1234567890));
                    using (var graphics = new Raldator.Gdi.GdiGraphics(venues.CreateGraphics(), false))
                        Assert.True(volume().ParentColumn.Width >= volume().GetFittedSize(graphics).Width && volume().ParentColumn.Width > width);
                    // Painted in its column, the value shows whole: its last digit reaches as far as in a wide cell.
                    Assert.Equal(RightmostInk(volume(), 300), RightmostInk(volume(), volume().ParentColumn.Width));
                }
                finally
                {
                    MainFormTests.Close(form);
                }
            }
        }

        /// <summary>The rightmost column of the cell's text, the cell painted by its viewer in a cell of width.</summary>
        private static int RightmostInk(QuotelistValueCell cell, int width)
        {
            // The cell keeps its own height and only the width varies, so the two paintings differ
            // only by the space available.
            using (var bitmap = new Bitmap(width, cell.Bounds.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                using (var gdiGraphics = new GdiGraphics(graphics, false))
                    ((BaseCellViewer)cell.CellViewerManager).PaintCellInternal(cell, cell.ParentColumn, gdiGraphics, new Rectangle(0, 0, width, cell.Bounds.Height), false);
                // This stays -1 when every pixel matches the corner, meaning nothing was painted.
                int right = -1;
                for (int x = 0; x < width; x++)
                    for (int y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y) != bitmap.GetPixel(0, 0))
                            right = x;
                return right;
            }
        }

        private static bool Until(Func<bool> probe)
        {
            // Up to 200 checks, 50 ms apart, pumping messages between them, which is about ten
            // seconds in all.
            for (int i = 0; i < 200 && !probe(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            // The probe is asked once more, so a condition met on the very last pass still returns
            // true.
            return probe();
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            // Unlike the walkers in the other test classes, this one yields the starting control
            // too.
            yield return control;
            foreach (Control child in control.Controls)
                foreach (Control c in Descendants(child))
                    yield return c;
        }
    }
}
