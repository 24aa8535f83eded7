/*
 * Panel that scrolls vertically on the mouse wheel by the raw wheel delta in scroll units, clamped
 * to the scroll range. Any failure is written to the console and swallowed.
 */
using System;
using MarketManager.Ui.Scrolling;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using static MarketManager.Core.AppUtils;
using MarketManager.Ui.Controls;

namespace MarketManager.Ui.Scrolling
{
    public class MouseScrollablePanel : UltraPanel
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The base wheel handling runs before the manual adjustment.
            base.OnMouseWheel(e);
            try
            {
                // A positive delta lowers the value. Example: Value 300 and Delta 120 give 180,
                // while Value 50 gives -70, which is clamped to Minimum.
                if (e.Delta > 0)
                {
                    int value = this.VerticalScrollProperties.Value - e.Delta;
                    if (value < this.VerticalScrollProperties.Minimum)
                    {
                        value = this.VerticalScrollProperties.Minimum;
                    }
                    this.VerticalScrollProperties.Value = value;
                }
                else if (e.Delta < 0)
                {
                    // A negative delta raises the value, so Value 180 and Delta -120 give 300,
                    // capped at Maximum. A delta of zero changes nothing.
                    int value = this.VerticalScrollProperties.Value - e.Delta;
                    if (value > this.VerticalScrollProperties.Maximum)
                    {
                        value = this.VerticalScrollProperties.Maximum;
                    }
                    this.VerticalScrollProperties.Value = value;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MarketManager.Ui.Scrolling.MouseScrollablePanel -> Fehler beim Interpretieren der Mausrad Eingabe.");
                System.Console.WriteLine(ex.ToString());
            }
        }
    }
}
