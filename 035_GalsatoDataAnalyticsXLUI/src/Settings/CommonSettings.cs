/*
 * Builds the configuration page for the add-in's auto-connect, request-status and throttle
 * options. Each value is read from the ExcelAddin singleton when the page is created and written
 * back when Save runs. The constructor lays out the controls before filling them, so Initialize
 * relies on InitializeComponent having created every control. The throttle controls appear only
 * when throttling is permissioned, and the interval loaded at that point is kept so Save can tell
 * whether the user changed it.
 */
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings;
using MarketManager.Ui.Settings.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Galsato.DataAnalyticsXL.UI.Settings {
    /// <summary>
    /// Configuration page for the common add-in settings.
    /// </summary>
    public class CommonSettings : ConfigurationBaseControl
    {
        /// <summary>
        /// Throttle interval as loaded in Initialize; it stays 0 when throttling is not
        /// permissioned, because it is only set in the permissioned branch.
        /// </summary>
        private int oldThrottleInterval;

        private System.ComponentModel.IContainer components;
        private ThemeGroupBox gbCommonSettings;
        private UltraLabel lbThrottleMs;
        private UltraNumericEditor editThrottle;
        private UltraLabel lbThrottle;
        private UltraCheckEditor cbShowRequestStatus;
        private UltraCheckEditor cbAutomaticallyConnect;
        public event EventHandler ShowRequestStatusChanged;

        /// <summary>
        /// Configuration class that implements the parameters that are switchable via the Configuration dialog.
        /// </summary>
        public CommonSettings(string configName, ConfigurationBaseForm owningForm) : base(configName, owningForm)
        {
            InitializeComponent();
            Initialize();
        }


        private void Initialize()
        {
            this.cbAutomaticallyConnect.Checked = ExcelAddin.Instance.AutoConnect;
            // In terminal mode the checkbox is greyed out but still shows the stored value, and
            // Save still writes that value back.
            if (ExcelAddin.Instance.IsTerminalMode)
            {
                cbAutomaticallyConnect.Enabled = false;
            }

            cbShowRequestStatus.Checked = ExcelAddin.Instance.ShowRequestState;

            // Without the permission, the throttle label, editor and unit label are hidden, and
            // the group box and the page are set to fixed smaller sizes.
            if (!ExcelAddin.Instance.IsThrottlingPermissioned)
            {
                this.gbCommonSettings.Size = new System.Drawing.Size(264, 75);
                this.gbCommonSettings.Refresh();

                this.lbThrottle.Visible = false;
                this.lbThrottleMs.Visible = false;
                this.editThrottle.Visible = false;

                this.Size = new System.Drawing.Size(323, 245);
                this.Refresh();
            }
            else
            {
                this.oldThrottleInterval = ExcelAddin.Instance.Throttle;
                this.editThrottle.Value = ExcelAddin.Instance.Throttle;
                // The Leave handler is attached only here, so the minimum check runs only when the
                // throttle editor is shown.
                this.editThrottle.Leave += new EventHandler(editThrottle_Leave);
            }
        }

        /// <summary>
        /// When focus leaves the editor, a nonzero value below MinThrottleInterval is raised to
        /// that minimum and zero is left as it is. For example, with a minimum of 100, an entry of
        /// 40 becomes 100 while 0 stays 0. The handler is detached while the value is replaced and
        /// attached again afterwards.
        /// </summary>
        private void editThrottle_Leave(object sender, EventArgs e)
        {
            int value = (int)this.editThrottle.Value;
            if (value != 0)
            {
                if (value < ExcelAddin.Instance.MinThrottleInterval)
                {
                    this.editThrottle.Leave -= editThrottle_Leave;
                    this.editThrottle.Value = ExcelAddin.Instance.MinThrottleInterval;
                    this.editThrottle.Leave += new EventHandler(editThrottle_Leave);
                }
            }

        }

        public override void Save()
        {
            // Each flag is set on the add-in and also persisted through RegHelper.
            ExcelAddin.Instance.AutoConnect = this.cbAutomaticallyConnect.Checked;
            ExcelAddin.Instance.RegHelper.SetAutoConnect(this.cbAutomaticallyConnect.Checked);

            ExcelAddin.Instance.ShowRequestState = this.cbShowRequestStatus.Checked;
            ExcelAddin.Instance.RegHelper.SetShowRequestStatus(this.cbShowRequestStatus.Checked);

            if (ExcelAddin.Instance.IsThrottlingPermissioned)
            {
                // Throttle is assigned only when the value differs from the one loaded; for
                // example, a value loaded as 500 and still 500 writes nothing.
                if (this.oldThrottleInterval != (int)this.editThrottle.Value)
                {
                    ExcelAddin.Instance.Throttle = (int)this.editThrottle.Value;
                }
            }

            // Raised after all values have been stored, so handlers see the saved state.
            this.ShowRequestStatusChanged.Invoke(this, null);
        }

        /// <summary>
        /// Release resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the throttle editor is limited to the range 0 to 999999, and text and
        /// positions are applied from the page's resources.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonSettings));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.gbCommonSettings = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.lbThrottleMs = new Infragistics.Win.Misc.UltraLabel();
            this.editThrottle = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lbThrottle = new Infragistics.Win.Misc.UltraLabel();
            this.cbShowRequestStatus = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbAutomaticallyConnect = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.gbCommonSettings)).BeginInit();
            this.gbCommonSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editThrottle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShowRequestStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutomaticallyConnect)).BeginInit();
            this.SuspendLayout();
            // 
            // gbCommonSettings
            // 
            this.gbCommonSettings.BodyHeight = 403;
            this.gbCommonSettings.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Line;
            this.gbCommonSettings.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.RoundedSoftBorders;
            this.gbCommonSettings.Controls.Add(this.lbThrottleMs);
            this.gbCommonSettings.Controls.Add(this.editThrottle);
            this.gbCommonSettings.Controls.Add(this.lbThrottle);
            this.gbCommonSettings.Controls.Add(this.cbShowRequestStatus);
            this.gbCommonSettings.Controls.Add(this.cbAutomaticallyConnect);
            resources.ApplyResources(this.gbCommonSettings, "gbCommonSettings");
            this.gbCommonSettings.Name = "gbCommonSettings";
            // 
            // lbThrottleMs
            // 
            resources.ApplyResources(appearance1, "appearance1");
            this.lbThrottleMs.Appearance = appearance1;
            resources.ApplyResources(this.lbThrottleMs, "lbThrottleMs");
            this.lbThrottleMs.Name = "lbThrottleMs";
            // 
            // editThrottle
            // 
            resources.ApplyResources(this.editThrottle, "editThrottle");
            this.editThrottle.MaxValue = 999999;
            this.editThrottle.MinValue = 0;
            this.editThrottle.Name = "editThrottle";
            this.editThrottle.PromptChar = ' ';
            // 
            // lbThrottle
            // 
            resources.ApplyResources(appearance2, "appearance2");
            this.lbThrottle.Appearance = appearance2;
            resources.ApplyResources(this.lbThrottle, "lbThrottle");
            this.lbThrottle.Name = "lbThrottle";
            // 
            // cbShowRequestStatus
            // 
            resources.ApplyResources(this.cbShowRequestStatus, "cbShowRequestStatus");
            this.cbShowRequestStatus.Name = "cbShowRequestStatus";
            // 
            // cbAutomaticallyConnect
            // 
            resources.ApplyResources(this.cbAutomaticallyConnect, "cbAutomaticallyConnect");
            this.cbAutomaticallyConnect.Name = "cbAutomaticallyConnect";
            // 
            // CommonSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbCommonSettings);
            this.Name = "CommonSettings";
            ((System.ComponentModel.ISupportInitialize)(this.gbCommonSettings)).EndInit();
            this.gbCommonSettings.ResumeLayout(false);
            this.gbCommonSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.editThrottle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbShowRequestStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbAutomaticallyConnect)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
