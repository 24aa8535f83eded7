/*
 * Check editor that enables or disables a keyed set of other controls to match its own checked
 * state. Controls are registered by an id or by their Name, and a repeated id replaces the earlier
 * control. OnCheckedValueChanged sets Enabled on each registered control to Checked. Registering a
 * control does not change its Enabled state; that happens only on the next change of the check.
 */
using System.Collections.Generic;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;

namespace MarketManager.Ui.Search
{
    public class MonitoringCheckBoxCtrl : UltraCheckEditor
    {
        /// <summary>
        /// Controls, die sich in diesem Dictionary befinden, werden en- bzw. disabled
        /// </summary>
        private ControlToMonitorCollection controlsToMonitor = new ControlToMonitorCollection();
        private string xmlInterfaceField;
        private System.ComponentModel.IContainer components = null;

        public MonitoringCheckBoxCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds or replaces the entry: an existing id is overwritten, so Add is never called with a
        /// duplicate key.
        /// </summary>
        public void MonitorControl(string id, Control control)
        {
            if (controlsToMonitor != null)
            {
                if (controlsToMonitor.ContainsKey(id))
                {
                    controlsToMonitor[id] = control;
                }
                else
                {
                    controlsToMonitor.Add(id, control);
                }
            }
        }

        public ControlToMonitorCollection MonitoredControls
        {
            get
            {
                return controlsToMonitor;
            }
        }

        /// <summary>
        /// Keys by control.Name, so two controls with the same Name share one entry and the later
        /// one replaces the earlier.
        /// </summary>
        public void MonitorControl(Control control)
        {
            MonitorControl(control.Name, control);
        }

        public string XmlInterfaceField
        {
            get
            {
                return xmlInterfaceField;
            }
            set
            {
                xmlInterfaceField = value;
            }
        }

        protected override void OnCheckedValueChanged()
        {
            base.OnCheckedValueChanged();
            // Runs after the base handling, so every registered control follows each change of the
            // checked value.
            Dictionary<string, Control>.Enumerator enumerator = controlsToMonitor.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Enabled = this.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

    }
}
