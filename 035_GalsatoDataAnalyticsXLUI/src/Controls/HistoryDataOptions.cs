/*
 * A WinForms user control that shows history-data options as check editors, exposes their current
 * state as read-only properties, and saves them through the add-in's settings store. The three
 * fill boxes (CB_FILL, CB_FILL_NV, CB_FILL_EMPTY) act as an exclusive group: checking one clears
 * the other two, and leaving all three unchecked is allowed. Checking cbAverage clears and
 * disables CB_FILL_EMPTY, CB_FILL_NV and CB_SORT_DESCENDING. SaveSettings and LoadSettings store
 * one boolean per box, keyed by the box name plus SettingsSuffix.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Xls;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.UI.Controls.Interfaces;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// HistoryDataOptions defines HistoryData`s options, 
    /// this options are:
    /// - SortDescending
    /// - WithDividends
    /// - WithCorporateActions
    /// - FillOption
    /// - Average
    /// </summary>
    public class HistoryDataOptions : UserControl, IHistoryDataOptions, ISettingsControl
    {
        #region fields

        /// <summary>
        /// Backing field for HistoryInputMode; this control only stores and returns it, and it does
        /// not affect any check box.
        /// </summary>
        private HistoryInputMode historyInputMode;

        #endregion

        #region ctors
        public HistoryDataOptions()
        {
            // Must come first, because it creates the check editors that the next two lines
            // subscribe to.
            InitializeComponent();
            this.AppendCheckedChangedHandler();
            this.cbAverage.CheckedChanged += new EventHandler(this.cbAverage_CheckedChanged);
        }

        /// <summary>
        /// Unchecking cbAverage re-enables the three boxes but does not restore their earlier
        /// values.
        /// </summary>
        private void cbAverage_CheckedChanged(object sender, EventArgs e)
        {
            // Detaches the fill handlers while this method changes the boxes, so those changes do
            // not run the exclusivity logic.
            this.RemoveCheckedChangedHandler();

            if (this.cbAverage.Checked)
            {
                this.CB_FILL_EMPTY.Checked = false;
                this.CB_FILL_NV.Checked = false;
                this.CB_SORT_DESCENDING.Checked = false;
            }

            this.CB_FILL_EMPTY.Enabled = !this.cbAverage.Checked;
            this.CB_FILL_NV.Enabled = !this.cbAverage.Checked;
            this.CB_SORT_DESCENDING.Enabled = !this.cbAverage.Checked;

            // Paired with the removal above so each fill handler stays subscribed exactly once;
            // skipping the removal would make every change run the handlers twice.
            this.AppendCheckedChangedHandler();
        }


        /// <summary>
        /// Called once by the constructor and again after each RemoveCheckedChangedHandler call.
        /// </summary>
        private void AppendCheckedChangedHandler()
        {
            this.CB_FILL.CheckedChanged += new System.EventHandler(this.CB_FILL_CheckedChanged);
            this.CB_FILL_EMPTY.CheckedChanged += new System.EventHandler(this.CB_FILL_EMPTY_CheckedChanged);
            this.CB_FILL_NV.CheckedChanged += new System.EventHandler(this.CB_FILL_NV_CheckedChanged);
        }

        /// <summary>
        /// Removal with a new delegate still works, because delegates compare equal when they have
        /// the same target and method.
        /// </summary>
        private void RemoveCheckedChangedHandler()
        {
            this.CB_FILL.CheckedChanged -= new System.EventHandler(this.CB_FILL_CheckedChanged);
            this.CB_FILL_EMPTY.CheckedChanged -= new System.EventHandler(this.CB_FILL_EMPTY_CheckedChanged);
            this.CB_FILL_NV.CheckedChanged -= new System.EventHandler(this.CB_FILL_NV_CheckedChanged);
        }

        #endregion

        #region properties

        [Description("HistoryInput Mode")]
        public HistoryInputMode HistoryInputMode { get => this.historyInputMode; set => this.historyInputMode = value; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean SortDescending => this.CB_SORT_DESCENDING.Checked;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean WithDividends => this.CB_DIVIDENDS.Checked;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean WithCorporateActions => this.CB_CORPORATE_ACTIONS.Checked;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean FillData
        {
            get
            {
                // FillData is true when any one of the three fill boxes is checked, so it is false
                // exactly when FillOption returns an empty string.
                if (this.CB_FILL.Checked || this.CB_FILL_NV.Checked || this.CB_FILL_EMPTY.Checked)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public String FillOption
        {
            get
            {
                // Checks the boxes in order CB_FILL, CB_FILL_NV, CB_FILL_EMPTY, and the first
                // checked box wins; the exclusive handlers normally leave at most one checked.
                if (this.CB_FILL.Checked)
                {
                    return HistoryParameterSet.GetFillOptionString(true, false, false);
                }
                else if (this.CB_FILL_NV.Checked)
                {
                    return HistoryParameterSet.GetFillOptionString(false, true, false);
                }
                else if (this.CB_FILL_EMPTY.Checked)
                {
                    return HistoryParameterSet.GetFillOptionString(false, false, true);
                }
                else
                {
                    return String.Empty;
                }
            }
        }

        /// <summary>
        /// Appended to each box name to form its settings key, for example "CB_FILL" gives
        /// "CB_FILL_HistoryDataOptions"; subclasses can override it to keep separate keys.
        /// </summary>
        public virtual String SettingsSuffix => "_HistoryDataOptions";

        #endregion

        #region save and load settings
        /// <summary>
        /// Writes one boolean per check box, in the same order LoadSettings reads them.
        /// </summary>
        public void SaveSettings()
        {
            ExcelAddin.Instance.SaveSetting(CB_SORT_DESCENDING.Name + SettingsSuffix, CB_SORT_DESCENDING.Checked);
            ExcelAddin.Instance.SaveSetting(CB_DIVIDENDS.Name + SettingsSuffix, CB_DIVIDENDS.Checked);
            ExcelAddin.Instance.SaveSetting(CB_CORPORATE_ACTIONS.Name + SettingsSuffix, CB_CORPORATE_ACTIONS.Checked);
            ExcelAddin.Instance.SaveSetting(CB_FILL.Name + SettingsSuffix, CB_FILL.Checked);
            ExcelAddin.Instance.SaveSetting(CB_FILL_NV.Name + SettingsSuffix, CB_FILL_NV.Checked);
            ExcelAddin.Instance.SaveSetting(CB_FILL_EMPTY.Name + SettingsSuffix, CB_FILL_EMPTY.Checked);
            ExcelAddin.Instance.SaveSetting(cbAverage.Name + SettingsSuffix, cbAverage.Checked);
        }

        /// <summary>
        /// The fill and average handlers are attached while loading, so each assignment that
        /// changes a box can clear other boxes.
        /// </summary>
        public void LoadSettings()
        {
            // With no add-in instance, every box keeps its current state.
            if(ExcelAddin.Instance != null)
            {
                CB_SORT_DESCENDING.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_SORT_DESCENDING.Name + SettingsSuffix, false);
                CB_DIVIDENDS.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_DIVIDENDS.Name + SettingsSuffix, false);
                CB_CORPORATE_ACTIONS.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_CORPORATE_ACTIONS.Name + SettingsSuffix, false);
                CB_FILL.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_FILL.Name + SettingsSuffix, false);
                CB_FILL_NV.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_FILL_NV.Name + SettingsSuffix, false);
                CB_FILL_EMPTY.Checked = ExcelAddin.Instance.LoadBoolSetting(CB_FILL_EMPTY.Name + SettingsSuffix, false);
                // Loaded last: if the stored value is true and differs from the current state, the
                // handler clears and disables CB_FILL_EMPTY, CB_FILL_NV and CB_SORT_DESCENDING. A
                // true value stored for them is overridden.
                cbAverage.Checked = ExcelAddin.Instance.LoadBoolSetting(cbAverage.Name + SettingsSuffix, false);
            }
        }

        #endregion

        #region checked event handler
        /// <summary>
        /// Acts only when the box becomes checked, so unchecking it leaves the others unchanged.
        /// The boxes it clears fire their own handlers, which return at once because those boxes
        /// are now unchecked.
        /// </summary>
        private void CB_FILL_CheckedChanged(Object sender, EventArgs e)
        {
            if (this.CB_FILL.Checked)
            {
                this.CB_FILL_NV.Checked = false;
                this.CB_FILL_EMPTY.Checked = false;
            }
        }

        private void CB_FILL_NV_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CB_FILL_NV.Checked)
            {
                this.CB_FILL.Checked = false;
                this.CB_FILL_EMPTY.Checked = false;
            }
        }

        private void CB_FILL_EMPTY_CheckedChanged(object sender, EventArgs e)
        {
            if (this.CB_FILL_EMPTY.Checked)
            {
                this.CB_FILL_NV.Checked = false;
                this.CB_FILL.Checked = false;
            }
        }
        #endregion

        #region designer

        private System.ComponentModel.IContainer components = null;
        protected internal Infragistics.Win.Misc.UltraGroupBox G_DATA_OPTIONS;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FILL_EMPTY;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FILL_NV;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_CORPORATE_ACTIONS;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_DIVIDENDS;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_SORT_DESCENDING;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_FILL;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor cbAverage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree: seven check editors inside ultraPanel1, which sits inside the
        /// G_DATA_OPTIONS group box. Texts, sizes and positions come from the resource file through
        /// ApplyResources.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryDataOptions));
            Infragistics.Win.Appearance contentAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance headerAppearance = new Infragistics.Win.Appearance();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.cbAverage = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_FILL_EMPTY = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_FILL_NV = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_CORPORATE_ACTIONS = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_DIVIDENDS = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_SORT_DESCENDING = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_FILL = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.G_DATA_OPTIONS = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbAverage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL_EMPTY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL_NV)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_CORPORATE_ACTIONS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_DIVIDENDS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_SORT_DESCENDING)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_DATA_OPTIONS)).BeginInit();
            this.G_DATA_OPTIONS.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.cbAverage);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_FILL_EMPTY);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_FILL_NV);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_CORPORATE_ACTIONS);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_DIVIDENDS);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_SORT_DESCENDING);
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_FILL);
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // cbAverage
            // 
            this.cbAverage.BackColor = System.Drawing.Color.Transparent;
            this.cbAverage.BackColorInternal = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbAverage, "cbAverage");
            this.cbAverage.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.cbAverage.Name = "cbAverage";
            this.cbAverage.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_FILL_EMPTY
            // 
            this.CB_FILL_EMPTY.BackColor = System.Drawing.Color.Transparent;
            this.CB_FILL_EMPTY.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_FILL_EMPTY.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_FILL_EMPTY, "CB_FILL_EMPTY");
            this.CB_FILL_EMPTY.Name = "CB_FILL_EMPTY";
            this.CB_FILL_EMPTY.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_FILL_NV
            // 
            this.CB_FILL_NV.BackColor = System.Drawing.Color.Transparent;
            this.CB_FILL_NV.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_FILL_NV.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_FILL_NV, "CB_FILL_NV");
            this.CB_FILL_NV.Name = "CB_FILL_NV";
            this.CB_FILL_NV.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_CORPORATE_ACTIONS
            // 
            this.CB_CORPORATE_ACTIONS.BackColor = System.Drawing.Color.Transparent;
            this.CB_CORPORATE_ACTIONS.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_CORPORATE_ACTIONS.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_CORPORATE_ACTIONS, "CB_CORPORATE_ACTIONS");
            this.CB_CORPORATE_ACTIONS.Name = "CB_CORPORATE_ACTIONS";
            this.CB_CORPORATE_ACTIONS.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_DIVIDENDS
            // 
            this.CB_DIVIDENDS.BackColor = System.Drawing.Color.Transparent;
            this.CB_DIVIDENDS.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_DIVIDENDS.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_DIVIDENDS, "CB_DIVIDENDS");
            this.CB_DIVIDENDS.Name = "CB_DIVIDENDS";
            this.CB_DIVIDENDS.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_SORT_DESCENDING
            // 
            this.CB_SORT_DESCENDING.BackColor = System.Drawing.Color.Transparent;
            this.CB_SORT_DESCENDING.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_SORT_DESCENDING.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_SORT_DESCENDING, "CB_SORT_DESCENDING");
            this.CB_SORT_DESCENDING.Name = "CB_SORT_DESCENDING";
            this.CB_SORT_DESCENDING.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_FILL
            // 
            this.CB_FILL.BackColor = System.Drawing.Color.Transparent;
            this.CB_FILL.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_FILL.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_FILL, "CB_FILL");
            this.CB_FILL.Name = "CB_FILL";
            this.CB_FILL.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // G_DATA_OPTIONS
            // 
            this.G_DATA_OPTIONS.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Far;
            contentAppearance.BorderColor = System.Drawing.Color.Black;
            this.G_DATA_OPTIONS.ContentAreaAppearance = contentAppearance;
            this.G_DATA_OPTIONS.Controls.Add(this.ultraPanel1);
            resources.ApplyResources(this.G_DATA_OPTIONS, "G_DATA_OPTIONS");
            headerAppearance.BorderColor = System.Drawing.Color.Black;
            headerAppearance.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.G_DATA_OPTIONS.HeaderAppearance = headerAppearance;
            this.G_DATA_OPTIONS.Name = "G_DATA_OPTIONS";
            // 
            // HistoryDataOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.G_DATA_OPTIONS);
            this.Name = "HistoryDataOptions";
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbAverage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL_EMPTY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL_NV)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_CORPORATE_ACTIONS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_DIVIDENDS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_SORT_DESCENDING)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_FILL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_DATA_OPTIONS)).EndInit();
            this.G_DATA_OPTIONS.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
