/*
 * Wraps a single check box as a theme-editor field and reports its state through BoolChanged. The
 * event is fired from CheckedChanged, so setting Value from code raises BoolChanged too, but only
 * when the state actually changes.
 */
using System;
using System.Windows.Forms;
using Raldator.Util;

namespace MarketManager.Ui.Look.Controls.Dev
{
    /// <summary>
    /// Edits one flag of a theme in the theme editor; BoolChanged reports each change.
    /// </summary>
    internal class BoolEditor : UserControl
    {
        private readonly CheckBox checkBox = new CheckBox();

        public BoolEditor()
        {
            checkBox.Dock = DockStyle.Top;
            checkBox.CheckedChanged += checkBox_CheckedChanged;
            Controls.Add(checkBox);
            // Makes the control exactly one check box high.
            Height = checkBox.Height;
        }

        public event EventDelegate<BoolEditor, bool> BoolChanged;

        public bool Value
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (BoolChanged != null)
                BoolChanged(this, Value);
        }
    }
}
