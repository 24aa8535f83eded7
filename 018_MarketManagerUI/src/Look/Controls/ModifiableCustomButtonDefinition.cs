/*
 * Wraps a custom button definition so that its caption, enabled state and visibility can change
 * after construction, and raises a matching event for each change. Each setter compares the new
 * value with the current one and fires its event only when they differ, so assigning the same
 * value again raises nothing. Visible and Enabled are stored in this class and both start as true.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Look.Controls
{
    //********************************************************
    // A version of the CustomButtonDefinition class that can
    //  be modified after it is created.
    //
    // Adds change events and allows the caption, enabled state
    //  and visibility to be changed.
    //********************************************************
    public class ModifiableCustomButtonDefinition : CustomButtonDefinition
    {
        //--------------- modification events --------------------
        public event EventHandler TextChanged;

        /// <summary>
        /// Raises TextChanged with empty event data. When there are no subscribers the delegate is
        /// null and nothing happens.
        /// </summary>
        private void OnTextChanged()
        {
            if (TextChanged != null)
            {
                TextChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler EnabledChanged;

        /// <summary>
        /// Raises EnabledChanged in the same way as OnTextChanged; it is called only from the
        /// Enabled setter after the field has changed.
        /// </summary>
        private void OnEnabledChanged()
        {
            if (EnabledChanged != null)
            {
                EnabledChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler VisibleChanged;

        private void OnVisibleChanged()
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(this, EventArgs.Empty);
            }
        }

        //---------------- features substituted in from the base class ----------
        private bool visible = true;

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnVisibleChanged();
                }
            }
        }

        private bool enabled = true;

        /// <summary>
        /// For example, setting true to false fires EnabledChanged once, while setting true to true
        /// fires nothing.
        /// </summary>
        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled != value)
                {
                    enabled = value;
                    OnEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Hides the inherited Text with new, so code that holds this object as a
        /// CustomButtonDefinition uses the base property and never raises TextChanged. The setter
        /// compares against base.Text and writes the inherited text field.
        /// </summary>
        public new string Text
        {
            get { return base.Text; }
            set
            {
                if (base.Text != value)
                {
                    text = value;
                    OnTextChanged();
                }
            }
        }

        #region Sealed Overloaded Constructors

        /// <summary>
        /// Copies Id, Text, Result and DefaultAction from an existing definition. Visible and
        /// Enabled still start at true, and a null argument throws before the base constructor
        /// runs.
        /// </summary>
        public ModifiableCustomButtonDefinition(CustomButtonDefinition buttonDefinition)
            : base(buttonDefinition.Id, buttonDefinition.Text, buttonDefinition.Result, buttonDefinition.DefaultAction) { }

        public ModifiableCustomButtonDefinition(string id, string text,
            DialogResult result, DefaultAction defaultAction)
            : base(id, text, result, defaultAction) { }

        /// <summary>
        /// Passes straight through to the matching base constructor overload.
        /// </summary>
        public ModifiableCustomButtonDefinition(string id, string text,
            DialogResult result)
            : base(id, text, result) { }

        public ModifiableCustomButtonDefinition(string id, string text)
            : base(id, text) { }

        #endregion Sealed Overloaded Constructors
    }
}
