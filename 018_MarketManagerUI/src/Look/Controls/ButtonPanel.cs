/*
 * Lays out a dialog's row of command buttons from CustomButtonDefinition objects, plus an optional
 * check box, and reports clicks back by definition instead of closing the form. AddButtons builds
 * one UltraButton per definition, keeps the definition in the button's Tag and subscribes to the
 * change events of modifiable definitions. definition_Changed then copies their text, enabled and
 * visible state back to the buttons. OnLayout right-aligns the visible buttons and gives the check
 * box the space left on the left. ClearLayoutArea undoes AddButtons so the panel can be refilled,
 * and Dispose runs it too.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Look.Controls
{
    /// <summary>
    /// The button row at the bottom of a dialog: one button per CustomButtonDefinition, aligned to
    /// the right in the order given, and an optional check box on the left. A click raises
    /// CustomButtonClicked with the button's definition; the buttons set no DialogResult themselves,
    /// the dialog decides. The buttons whose DefaultAction is Accept or Cancel become the form's
    /// AcceptButton or CancelButton.
    /// </summary>
    public class ButtonPanel : UserControl
    {
        /// <summary>
        /// Horizontal gap in pixels between neighbouring visible buttons.
        /// </summary>
        private const int buttonSpacing = 6;
        /// <summary>
        /// Space kept at the right edge before the last button and at the left edge before the
        /// check box.
        /// </summary>
        private const int margin = 6;
        /// <summary>
        /// Every button gets this fixed size; its height also sets the check box height and the
        /// vertical centring.
        /// </summary>
        private static readonly Size buttonSize = new Size(75, 23);

        /// <summary>
        /// Holds the buttons in definition order; layout walks it backwards and TabIndex is taken
        /// from its count.
        /// </summary>
        private readonly List<UltraButton> buttons = new List<UltraButton>();
        /// <summary>
        /// Created once and reused after ClearLayoutArea, which only hides it.
        /// </summary>
        private readonly UltraCheckEditor checkBox = new UltraCheckEditor();

        public ButtonPanel()
        {
            checkBox.Visible = false;
            checkBox.BackColor = Color.Transparent;
            checkBox.CheckedChanged += checkBox_CheckedChanged;
            Controls.Add(checkBox);
        }

        public event EventHandler<CustomButtonClickedEventArgs> CustomButtonClicked;

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return checkBox.Checked; }
        }

        public void AddButtons(ICollection<CustomButtonDefinition> definitions)
        {
            // A null collection adds nothing and skips the layout pass.
            if (definitions == null)
                return;

            // Looked up once; if the panel is not on a form yet, no AcceptButton or CancelButton
            // is assigned, so call this after the panel has been placed.
            Form form = FindForm();
            foreach (CustomButtonDefinition definition in definitions)
            {
                UltraButton button = new UltraButton();
                button.Size = buttonSize;
                button.Text = definition.Text;
                // button_Click and definition_Changed find the definition again through Tag.
                button.Tag = definition;
                // Tab order follows the definitions, starting at 1; after ClearLayoutArea the
                // count is 0 again, so a new set restarts at 1.
                button.TabIndex = buttons.Count + 1;
                button.Click += button_Click;

                // Only modifiable definitions can change after creation, so only these get their
                // initial state copied and their change events subscribed.
                ModifiableCustomButtonDefinition modifiable = definition as ModifiableCustomButtonDefinition;
                if (modifiable != null)
                {
                    button.Enabled = modifiable.Enabled;
                    button.Visible = modifiable.Visible;
                    modifiable.TextChanged += definition_Changed;
                    modifiable.EnabledChanged += definition_Changed;
                    modifiable.VisibleChanged += definition_Changed;
                }

                if (form != null)
                {
                    // With several Accept or Cancel definitions, the last one in the collection
                    // wins.
                    if (definition.DefaultAction == DefaultAction.Accept)
                        form.AcceptButton = button;
                    else if (definition.DefaultAction == DefaultAction.Cancel)
                        form.CancelButton = button;
                }

                buttons.Add(button);
                Controls.Add(button);
            }
            // Lays the new buttons out at once instead of waiting for the next resize.
            PerformLayout();
        }

        public void SetCheckBox(bool visible, string text, bool isChecked)
        {
            checkBox.Text = text;
            checkBox.Checked = isChecked;
            checkBox.Visible = visible;
            // Showing or hiding the check box changes its space, hence a new layout.
            PerformLayout();
        }

        /// <summary>
        /// Removes the buttons and hides the check box, so the panel can take another set.
        /// </summary>
        public void ClearLayoutArea()
        {
            foreach (UltraButton button in buttons)
            {
                // Unsubscribing means later changes to the definitions no longer reach this panel
                // or its disposed buttons.
                button.Click -= button_Click;
                ModifiableCustomButtonDefinition modifiable = button.Tag as ModifiableCustomButtonDefinition;
                if (modifiable != null)
                {
                    modifiable.TextChanged -= definition_Changed;
                    modifiable.EnabledChanged -= definition_Changed;
                    modifiable.VisibleChanged -= definition_Changed;
                }
                Controls.Remove(button);
                button.Dispose();
            }
            buttons.Clear();
            checkBox.Visible = false;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Centres the row vertically: a height of 35 gives top (35 - 23) / 2 = 6; a panel
            // lower than a button clamps to 0.
            int top = Math.Max(0, (ClientSize.Height - buttonSize.Height) / 2);
            int right = ClientSize.Width - margin;
            // Starting from the last definition places it rightmost, so the buttons read left to
            // right in the given order; hidden ones are skipped and leave no gap. With width 400,
            // right starts at 394, the last button goes to x 319, the one before to 238, and right
            // ends at 232.
            for (int i = buttons.Count - 1; i >= 0; i--)
            {
                if (!buttons[i].Visible)
                    continue;
                buttons[i].Location = new Point(right - buttonSize.Width, top);
                right -= buttonSize.Width + buttonSpacing;
            }
            // The check box fills from the left margin up to the leftmost button. In the example
            // above that is x 6 with width 226; it gets zero width when the buttons take the whole
            // row.
            checkBox.SetBounds(margin, top, Math.Max(0, right - margin), buttonSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ClearLayoutArea();
            base.Dispose(disposing);
        }

        private void button_Click(object sender, EventArgs e)
        {
            CustomButtonDefinition definition = (CustomButtonDefinition)((Control)sender).Tag;
            if (CustomButtonClicked != null)
                CustomButtonClicked(this, new CustomButtonClickedEventArgs(definition));
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckedChanged != null)
                CheckedChanged(this, e);
        }

        private void definition_Changed(object sender, EventArgs e)
        {
            foreach (UltraButton button in buttons)
            {
                ModifiableCustomButtonDefinition modifiable = button.Tag as ModifiableCustomButtonDefinition;
                // Matches by reference, so every button built from this definition is updated and
                // buttons with other definitions never match.
                if (ReferenceEquals(modifiable, sender))
                {
                    button.Text = modifiable.Text;
                    button.Enabled = modifiable.Enabled;
                    button.Visible = modifiable.Visible;
                }
            }
            // A change in visibility moves the other buttons and resizes the check box.
            PerformLayout();
        }
    }
}
