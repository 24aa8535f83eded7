using System;
using System.Linq;
using System.Windows.Forms;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    #region RtsParameterControlBase

    /// <summary>
    /// Defines the common structure for the paramter controls.
    /// </summary>
    internal class RtsParameterControlBase : UserControl, IParameterControl
    {
        #region Member

        private SearchParameterBase parameter;
        protected bool delayChanges;
        /// <summary>
        /// Supplies the shared delay timer. It is only needed when delayChanges is true.
        /// </summary>
        protected readonly RtsBaseSearchSubControl owner;
        /// <summary>
        /// Field containing the ConfigAppearance object.
        /// </summary>
        protected SearchConfigAppearance configAppearance;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the SearchParameterBase object.
        /// </summary>
        public SearchParameterBase Parameter { get { return this.parameter; } }
        /// <summary> 
        /// Creates and set the SearchConfigAppearance object.
        /// Must set.
        /// </summary>
        /// <value>The SearchConfigAppearance.</value>
        public virtual SearchConfigAppearance SearchConfigAppearance { get { return this.configAppearance; } set { this.configAppearance = value; } }

        #endregion

        #region IParameterControl Members
        /// <summary>
        /// Gets, if the changes have to be delayed or not.
        /// </summary>
        /// <value>
        /// True if the changes have to be delayed, otherwise false.
        /// </value>
        public bool DelayChanges { get { return this.delayChanges; } }
        #endregion

        #region Private Construtor

        /// <summary>
        /// Prevents a default instance of the <see cref="RtsParameterControlBase" /> class from being created.
        /// </summary>
        private RtsParameterControlBase() : this(new SearchParameterBool("Fake", "Fake", "Fake", default(MetadataConsumer)), null, default(SearchConfigAppearance)) { }

        #endregion

        #region Construtor/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RtsParameterControlBase"/> class.
        /// </summary>
        /// <param name="parentParameter">The parent parameter.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="searchConfigAppearance">The configuration of the look.</param>
        public RtsParameterControlBase(SearchParameterBase parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance) : base()
        {
            InitializeComponent();

            // Must be assigned before ApplyAppearance below, which reads it.
            this.configAppearance = searchConfigAppearance;

            this.parameter = parentParameter;
            // Changes made to the parameter elsewhere are pushed into the control through this
            // handler. It is removed in Dispose.
            this.parameter.ValueChanged += new EventHandler(parentParameter_ValueChanged);
            this.Dock = DockStyle.Top;
            this.owner = owner;

            AppearanceUtil.ApplyAppearance(this, this.configAppearance);
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Handles the ValueChanged event of the parentParameter control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        void parentParameter_ValueChanged(object sender, EventArgs e)
        {
            // Input events are detached while values are pushed into the control, so setting the
            // control (for example Checked) does not raise its change event and write the same
            // value straight back to the parameter. They are attached again only after the status
            // update.
            DetachInputControlChangeEvents();
            ApplyParameterValues();
            UpdateInputControlStatus();
            AttachInputControlChangeEvents();
        }

        /// <summary>
        /// Handles the Elapsed event of the changeDelayTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Timers.ElapsedEventArgs"/> instance containing the event data.</param>
        private void changeDelayTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // make sure that the event is only fired once by removing the timer event immediatly.
            owner.ChangeDelayTimer.Elapsed -= new System.Timers.ElapsedEventHandler(changeDelayTimer_Elapsed);
            this.UpdateParameter();
        }


        #endregion

        #region Virtual Methods

        #region ApplyParameterValues
        /// <summary>
        /// Applies the parameter values.
        /// </summary>
        protected virtual void ApplyParameterValues() { }
        #endregion

        #region SetValuesToParameter
        /// <summary>
        /// Sets the values to parameter.
        /// </summary>
        protected virtual void SetValuesToParameter() { }
        #endregion

        #region AttachInputControlChangeEvents
        /// <summary>
        /// Attaches the input control change events.
        /// </summary>
        protected virtual void AttachInputControlChangeEvents() { }

        #endregion

        #region DetachInputControlChangeEvents
        /// <summary>
        /// Detaches the input control change events.
        /// </summary>
        protected virtual void DetachInputControlChangeEvents() { }

        #endregion

        #region UpdateInputControlStatus
        /// <summary>
        /// Updates the input control status.
        /// </summary>
        protected virtual void UpdateInputControlStatus() { }

        #endregion

        #region GetSearchParameterValue
        /// <summary>
        /// to be overridden.
        /// </summary>
        /// <returns>The current SearchParameterValue of the control.</returns>
        protected virtual SearchParameterValue GetSearchParameterValue() { return null; }

        #endregion
        #endregion

        #region Dispose

        /// <summary>
        /// Releases unmanaged resources and optionally releases managed resources
        /// </summary>
        /// <param name="disposing"> </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Remove event that might not be fired because of FilterRows
                if (this.parameter != null)
                {
                    // The parameter can outlive this control. Without this removal, it would keep
                    // the disposed control reachable and still call into it.
                    this.parameter.ValueChanged -= new EventHandler(parentParameter_ValueChanged);
                }

                // Detach the control change events
                DetachInputControlChangeEvents();

                // Remove potential timer event
                if (this.owner != null && this.owner.ChangeDelayTimer != null)
                {
                    // Drops a delayed update still pending, so Elapsed cannot reach this control
                    // after it is disposed.
                    this.owner.ChangeDelayTimer.Elapsed -= new System.Timers.ElapsedEventHandler(changeDelayTimer_Elapsed);
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called from implemented parameter classes when any UI element has changed.
        /// If validation enabled the validation event is fired.
        /// The delay of update depends on the delayChanges member value.
        /// </summary>
        protected void OnChangeInternal()
        {
            // delayChanges is false unless a derived class sets it, so the base default is an
            // immediate update.
            if (this.delayChanges == true)
            {
                InitializeTimer();
                // Stop and then Start restarts the countdown, so a burst of changes leads to one
                // update after the last change.
                this.owner.ChangeDelayTimer.Stop();
                this.owner.ChangeDelayTimer.Start();
            }
            else
            {
                UpdateParameter();
            }
        }
        /// <summary>
        /// Updates the parameter.
        /// </summary>
        private void UpdateParameter()
        {
            // Our own ValueChanged handler is removed while we write to the parameter, so the
            // write does not come back through parentParameter_ValueChanged and reapply values
            // onto the control mid-update. It is attached again at the end of this method.
            this.parameter.ValueChanged -= new EventHandler(parentParameter_ValueChanged);

            EnablingCause cause;
            bool isEnabled;

            if (this.parameter.Validate(GetSearchParameterValue()) != SearchParameterValueValidation.Empty)
            {
                isEnabled = true;
                cause = EnablingCause.byValueChange;
            }
            else
            {
                isEnabled = false;
                cause = EnablingCause.byUserInput;
            }
            this.parameter.SetEnabling(isEnabled, cause);

            // Runs after SetEnabling, so the new value is written with the enabling already set.
            SetValuesToParameter();

            // Update the UI to reflect a parameter enabling status
            UpdateInputControlStatus();


            this.parameter.ValueChanged += new EventHandler(parentParameter_ValueChanged);
        }

        private bool isInitialized = false;
        /// <summary>
        /// Raises the System.Windows.Forms.UserControl.Load event.and initializes the UI elements.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Initialize runs at most once per instance, even if Load is raised again.
            if (isInitialized == false)
            {
                Initialize();
                isInitialized = true;
            }

            base.OnLoad(e);
        }

        #region Initialize
        /// <summary>
        /// Initializes the UI elements.
        /// </summary>
        protected virtual void Initialize()
        {
            // continue only if a value is assigned
            if (this.Parameter.HasValue == true)
            {
                // Remove the event from the parent parameter temporally (to avoid the parent changed event is fired and override the validation message again)
                DetachInputControlChangeEvents();

                // Apply the values to the control
                ApplyParameterValues();

                // Brings the control's status in line with the value just applied.
                UpdateInputControlStatus();
            }

            // Attach the events again
            AttachInputControlChangeEvents();
        }
        #endregion

        #region IntializeTimer

        /// <summary>
        /// Does nothing unless DelayChanges is true. When it is, the owner must not be null.
        /// </summary>
        protected void InitializeTimer()
        {
            if (DelayChanges == true)
            {
                // Create the timer if not all ready created
                if (this.owner.ChangeDelayTimer == null)
                {
                    // Created once by the owner on first use, then reused by all its parameter
                    // controls.
                    this.owner.InitializeTimer();
                }

                // The timer belongs to the owner and is shared. Each call adds this control's
                // handler, which is removed again on Elapsed or in Dispose.
                this.owner.ChangeDelayTimer.Elapsed += new System.Timers.ElapsedEventHandler(changeDelayTimer_Elapsed);
            }
        }


        #endregion

        #endregion

        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
    #endregion // RtsParameterControlBase

    #region RtsCheckBoxControl
    /// <summary>
    /// Edits a yes/no criterion. The checked state also drives the parameter's enabled state.
    /// </summary>
    internal class RtsCheckBoxControl : RtsParameterControlBase
    {
        #region Controls
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor checkBox;
        #endregion
        #region Properties
        /// <summary>
        /// Gets the SearchParameterBool object.
        /// </summary>
        protected new SearchParameterBool Parameter { get { return (SearchParameterBool)base.Parameter; } }

        #endregion

        /// <summary>
        /// This field is separate from the base class's private container. Each Dispose disposes
        /// only its own container.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region construtor/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RtsCheckBoxControl"/> class.
        /// </summary>
        /// <param name="parentParameter">The parent parameter.</param>
        /// <param name="owner">The owner.</param>
        /// <param name="searchConfigAppearance">The Configuration of the Look.</param>
        public RtsCheckBoxControl(SearchParameterBool parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance) : base(parentParameter, owner, searchConfigAppearance)
        {

            // Input events are attached only in Initialize on Load, so setting Checked here raises
            // no OnChangeInternal.
            InitializeComponent();

            // Apply the style
            AppearanceUtil.ApplyAppearance(this.checkBox, this.configAppearance);

            this.checkBox.Text = this.Parameter.Text;

            if (this.Parameter.IsValueNullOrEmpty == false)
            {
                this.checkBox.Checked = this.Parameter.Value.Value;
            }
            else
            {
                // A parameter with no value, or an empty one, is shown as unchecked.
                this.checkBox.Checked = false;
            }

            // Updates the enabling status without considering possible validation results
            this.Parameter.SetEnabling(this.checkBox.Checked, EnablingCause.byValueChange);
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// Handles the CheckedChanged event of the checkBox control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The order matters: with immediate updates, UpdateParameter sets the enabling from
            // validation, and the next line then overwrites it with the checked state, so the box
            // wins. With delayed updates, the timer's later UpdateParameter sets it last instead.
            OnChangeInternal();

            // Updates the enabling status without considering possible validation results
            this.Parameter.SetEnabling(this.checkBox.Checked, EnablingCause.byValueChange);
        }

        #endregion

        #region Overrides
        #region ApplyParameterValues
        /// <summary>
        /// Applies the parameter values.
        /// </summary>
        protected override void ApplyParameterValues()
        {
            // Expects Parameter.Value to be set. Initialize calls this only when HasValue is true.
            this.checkBox.Checked = this.Parameter.Value.Value;
        }

        #endregion

        #region SetValuesToParameter
        /// <summary>
        /// Sets the values to parameter.
        /// </summary>
        protected override void SetValuesToParameter()
        {
            // The cast holds because GetSearchParameterValue in this class always returns a
            // SearchParameterValueBool.
            this.Parameter.Value = (SearchParameterValueBool)this.GetSearchParameterValue();
        }

        #endregion

        #region AttachInputControlChangeEvents
        /// <summary>
        /// Attaches the input control change events.
        /// </summary>
        protected override void AttachInputControlChangeEvents()
        {
            this.checkBox.CheckedChanged += new EventHandler(checkBox_CheckedChanged);
        }

        #endregion
    
        #region DetachInputControlChangeEvents
        /// <summary>
        /// Detaches the input control change events.
        /// </summary>
        protected override void DetachInputControlChangeEvents()
        {
            this.checkBox.CheckedChanged -= new EventHandler(checkBox_CheckedChanged);
        }

        #endregion
    
        #region UpdateInputControlStatus
        /// <summary>
        /// Updates the input control status.
        /// </summary>
        protected override void UpdateInputControlStatus()
        {
        }

        #endregion

        #region GetSearchParameterValue
        /// <summary>
        /// Gets the SearchParameterValue for a specific control.
        /// </summary>
        /// <returns>The current SearchParameterValue for the checkbox.</returns>
        protected override SearchParameterValue GetSearchParameterValue()
        {
            // A new value object is built on each call, so Validate and SetValuesToParameter each
            // receive their own instance.
            return new SearchParameterValueBool(this.checkBox.Checked);
        }

        #endregion
        #endregion // Overrides

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Dispose then unsubscribes the parameter, input and timer handlers.
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.checkBox = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            // 
            // checkBox
            // 
            this.checkBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox.Location = new System.Drawing.Point(2, 0);
            this.checkBox.Name = "checkBox";
            this.checkBox.Size = new System.Drawing.Size(180, 20);
            this.checkBox.TabIndex = 0;
            this.checkBox.Text = "ultraCheckEditor1";
            // 
            // RtsCheckBoxControl
            // 
            this.Controls.Add(this.checkBox);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "RtsCheckBoxControl";
            this.Size = new System.Drawing.Size(225, 20);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
    #endregion // RtsCheckBoxControl
}
