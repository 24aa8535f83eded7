using MarketManager.Ui.Search.Look.Appearance;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    internal class RtsBooleanControl : RtsParameterControlBase
    {
        protected SearchParameterBool Parameter
        {
            get { return (SearchParameterBool)base.Parameter; }
        }

        private System.ComponentModel.IContainer components = null;

        #region Constructor
        public RtsBooleanControl(SearchParameterBool parentParameter, RtsBaseSearchSubControl owner,
            SearchConfigAppearance searchConfigAppearance)
            : base(parentParameter, owner, searchConfigAppearance)
        {
            InitializeComponent();
            Height = 0;
            Parameter.EnabledChanged += Parameter_EnabledChanged;
        }

        private void Parameter_EnabledChanged(object sender, EventArgs e)
        {
            Parameter.Value = (SearchParameterValueBool)GetSearchParameterValue();
        }
        #endregion

        #region Overriden parent methods
        protected override void ApplyParameterValues()
        {
            // We don't have to apply anything because this control contains no input
        }

        protected override void SetValuesToParameter()
        {
        }

        protected override void AttachInputControlChangeEvents()
        {
            // Contains no input controls so no change events can be attached
        }

        protected override void DetachInputControlChangeEvents()
        {
            // Contains no input controls so no change events can be deattached
        }

        protected override void UpdateInputControlStatus()
        {
        }

        protected override SearchParameterValue GetSearchParameterValue()
        {
            return new SearchParameterValueBool(Parameter.Enabled);
        }
        #endregion

        #region IDisposable Support
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
                if (Parameter != null)
                {
                    Parameter.EnabledChanged -= Parameter_EnabledChanged;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
