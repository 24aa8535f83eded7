/*
 * Describes a scroll bar with Windows Forms range members and scroll events. It has separate
 * Visible and Displayed flags, layout suspension, and an integer GetCheckValue call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace MarketManager.Ui.Matrix
{
    public interface IScrollBar
    {
        event EventHandler ValueChanged;

        event ScrollEventHandler Scroll;

        bool Visible { get; set; }

        bool Displayed { get; set; }

        int Height { get; set; }

        int Width { get; set; }

        Point Location { get; set; }

        int Minimum { get; set; }

        int Maximum { get; set; }

        int SmallChange { get; set; }

        int LargeChange { get; set; }

        int Value { get; set; }

        void SuspendLayout();

        void ResumeLayout();

        int GetCheckValue(int value);
    }
}
