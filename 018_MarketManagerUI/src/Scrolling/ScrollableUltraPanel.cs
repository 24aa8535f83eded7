/*
 * Panel that blocks the automatic scroll to a focused child, scrolls vertically on the mouse wheel
 * with clamping, and lets callers bring a control into view or restore saved scroll values.
 * WndProc intercepts right-button-up messages and, when the click point lies outside the client
 * area, rewrites the message's point to (-1, -1) before the base handles it. GetPoint and SetPoint
 * unpack and pack that point in the message parameter.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using static MarketManager.Core.AppUtils;

namespace MarketManager.Ui.Scrolling
{
    public class ScrollableUltraPanel : UltraPanel
    {
        private const int WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// ScrollToControl reports positions as negative offsets, hence the sign flips here and in
        /// BringControlIntoView.
        /// </summary>
        protected override Point ScrollToControl(Control activeControl)
        {
            // Return the current scroll position; don't perform any scrolling.
            return new Point((this.HorizontalScrollProperties.Value) * -1, (this.VerticalScrollProperties.Value) * -1);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            try
            {
                // Both directions compute Value - Delta, and only the bound that is checked
                // differs. Example: Value 100 and Delta -120 give 220, capped at Maximum.
                if (e.Delta != 0)
                {
                    var value = this.VerticalScrollProperties.Value - e.Delta;
                    if (e.Delta > 0)
                    {
                        if (value < this.VerticalScrollProperties.Minimum)
                        {
                            value = this.VerticalScrollProperties.Minimum;
                        }
                    }
                    else if (e.Delta < 0)
                    {
                        if (value > this.VerticalScrollProperties.Maximum)
                        {
                            value = this.VerticalScrollProperties.Maximum;
                        }
                    }

                    this.VerticalScrollProperties.Value = value;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("MarketManager.Ui.Scrolling.ScrollableUltraPanel -> Fehler beim Interpretieren der Mausrad Eingabe.");
                Console.WriteLine(ex.ToString());
            }

        }

        /// <summary>
        /// Uses the base computation that this class otherwise suppresses, then applies it by
        /// flipping the signs back into scroll values.
        /// </summary>
        public void BringControlIntoView(Control control)
        {
            var position = base.ScrollToControl(control);
            this.HorizontalScrollProperties.Value = position.X * -1;
            this.VerticalScrollProperties.Value = position.Y * -1;
        }

        public void ApplyScrollPostion(int horizontalScrollValue, int verticalScrollValue)
        {
            // Only values above Minimum and up to Maximum are applied, so a value equal to Minimum
            // leaves the current position unchanged.
            if (horizontalScrollValue> HorizontalScrollProperties.Minimum && horizontalScrollValue <= HorizontalScrollProperties.Maximum)
            {
                HorizontalScrollProperties.Value = horizontalScrollValue;
            }

            if (verticalScrollValue > VerticalScrollProperties.Minimum && verticalScrollValue <= VerticalScrollProperties.Maximum)
            {                
                VerticalScrollProperties.Value = verticalScrollValue;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_RBUTTONUP)
            {
                // The coordinates come from the message's lParam through GetPoint.
                var ptInScreenCoords = GetPoint(m.LParam);
                if (!ClientArea.ClientRectangle.Contains(ptInScreenCoords))
                {
                    // The point (-1, -1) replaces clicks outside ClientArea before the base sees
                    // the message.
                    m.LParam = SetPoint(new Point(-1));
                }
            }
            base.WndProc(ref m);
        }

        private static Point GetPoint(IntPtr hPoint)
        {
            // On 64-bit the pointer is read as a long and truncated to its low 32 bits. x is the
            // low word and y the high word, and the short casts keep negative coordinates, so
            // 0x00140032 gives x 50 and y 20.
            var lParam = (uint)(IntPtr.Size == 8 ? hPoint.ToInt64() : hPoint.ToInt32());
            var x = (short)lParam;
            var y = (short)(lParam >> 16);

            return new Point(x, y);
        }

        private static IntPtr SetPoint(Point point)
        {
            // Reverses GetPoint by putting Y in the high word and X, masked, in the low word. For
            // (-1, -1) this yields -1, so the whole parameter becomes all ones.
            var result = (point.Y << 16) | (point.X & 0xffff);
            return new IntPtr(result);
        }
    }
}
