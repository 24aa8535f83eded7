/*
 * Wraps a NumericUpDown as a theme-editor field for whole numbers and reports them through
 * IntChanged. Setting Value from code also raises the event whenever the number changes.
 */
using System;
using System.Windows.Forms;
using Raldator.Util;

namespace MarketManager.Ui.Look.Controls.Dev
{
    /// <summary>
    /// Edits one whole number of a theme in the theme editor; IntChanged reports each change.
    /// </summary>
    internal class IntEditor : UserControl
    {
        private readonly NumericUpDown numericUpDown = new NumericUpDown();

        public IntEditor()
        {
            // Widened to the full int range so any int can be set without an out-of-range
            // exception, and the value read back always fits an int.
            numericUpDown.Minimum = int.MinValue;
            numericUpDown.Maximum = int.MaxValue;
            numericUpDown.Dock = DockStyle.Top;
            numericUpDown.ValueChanged += numericUpDown_ValueChanged;
            Controls.Add(numericUpDown);
            Height = numericUpDown.Height;
        }

        public event EventDelegate<IntEditor, int> IntChanged;

        public int Value
        {
            // Cast from decimal; with the default of zero decimal places the value stays whole.
            get { return (int)numericUpDown.Value; }
            set { numericUpDown.Value = value; }
        }

        private void numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (IntChanged != null)
                IntChanged(this, Value);
        }
    }
}
