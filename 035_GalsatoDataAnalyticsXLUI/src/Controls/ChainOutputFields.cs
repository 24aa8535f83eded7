/*
 * A WinForms settings panel where the user ticks market data fields and may type extra ones into a
 * text box. GetSelectedFields turns the ticked boxes into a semicolon-separated list of their Tag
 * strings, in a fixed order, followed by the free text. SaveSettings and LoadSettings store and
 * restore only the tick states, each under the key SettingsSuffix plus the checkbox Name. Both
 * methods do nothing while ExcelAddin.Instance is null. The constructor loads settings straight
 * after building the controls, so that first load uses whatever ControlContext is at that moment.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class ChainOutputFields : UserControl, ISettingsControl
    {
        /// <summary>
        /// Each checkbox's Tag is a string set in InitializeComponent. GetSelectedFields emits the
        /// Tag, not the caption.
        /// </summary>
        public UltraCheckEditor cbAsk;
        public UltraCheckEditor cbBid;
        public UltraCheckEditor cbLast;
        public UltraCheckEditor cbName;
        internal Infragistics.Win.Misc.UltraGroupBox gbOutputFields;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor editOtherFields;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        public UltraCheckEditor cbTime;
        public UltraCheckEditor cbDate;
        public UltraCheckEditor cbCurrency;
        public UltraCheckEditor cbDueDate;
        public UltraCheckEditor cbYield;
        public UltraCheckEditor cbPercentageChange;
        public UltraCheckEditor cbChange;
        #region Constructor
        public ChainOutputFields()
        {
            InitializeComponent();

            // At this point controlContext is still empty, so keys here start with
            // "_ChainOutputFields_". Setting ControlContext later only affects later Save or Load
            // calls.
            LoadSettings();
        }
        #endregion

        #region Member Methods
        #region Public
        /// <summary>
        /// Appends "Tag;" for each checked box in the order Name, Last, Bid, Ask, Change,
        /// PercentageChange, Yield, DueDate, Currency, Date, Time. For example, Name and Bid
        /// checked with no extra text gives "49;30;", which is trimmed to "49;30". If nothing is
        /// checked and the text is empty, it returns "".
        /// </summary>
        public string GetSelectedFields()
        {
            string s = "";

            s += cbName.Checked ? cbName.Tag + ";" : "";
            s += cbLast.Checked ? cbLast.Tag + ";" : "";
            s += cbBid.Checked ? cbBid.Tag + ";" : "";
            s += cbAsk.Checked ? cbAsk.Tag + ";" : "";
            s += cbChange.Checked ? cbChange.Tag + ";" : "";
            s += cbPercentageChange.Checked ? cbPercentageChange.Tag + ";" : "";
            s += cbYield.Checked ? cbYield.Tag + ";" : "";
            s += cbDueDate.Checked ? cbDueDate.Tag + ";" : "";
            s += cbCurrency.Checked ? cbCurrency.Tag + ";" : "";
            s += cbDate.Checked ? cbDate.Tag + ";" : "";
            s += cbTime.Checked ? cbTime.Tag + ";" : "";

            // Extra text is appended verbatim after the last separator, so it is not trimmed. Name
            // and Bid plus "X" gives "49;30;X". Extra text alone gives "X".
            if (!string.IsNullOrEmpty(editOtherFields.Text))
                s += editOtherFields.Text;
            else if (!string.IsNullOrEmpty(s))
                s = s.Substring(0, s.LastIndexOf(";"));

            return s;
        }
        #endregion

        #region Settings
        /// <summary>
        /// Saves only the eleven checkbox states. The text typed in editOtherFields is not stored.
        /// </summary>
        public virtual void SaveSettings()
        {
            if (ExcelAddin.Instance == null)
                return;

            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbName.Name, cbName.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbLast.Name, cbLast.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbBid.Name, cbBid.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbAsk.Name, cbAsk.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbChange.Name, cbChange.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbPercentageChange.Name, cbPercentageChange.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbYield.Name, cbYield.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbDueDate.Name, cbDueDate.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbCurrency.Name, cbCurrency.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbDate.Name, cbDate.Checked);
            ExcelAddin.Instance.SaveSetting(SettingsSuffix + cbTime.Name, cbTime.Checked);
        }

        /// <summary>
        /// A missing key reads as false, so boxes with no saved value come up unchecked.
        /// </summary>
        public virtual void LoadSettings()
        {
            if (ExcelAddin.Instance == null)
                return;

            cbName.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbName.Name, false);
            cbLast.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbLast.Name, false);
            cbBid.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbBid.Name, false);
            cbAsk.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbAsk.Name, false);
            cbChange.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbChange.Name, false);
            cbPercentageChange.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbPercentageChange.Name, false);
            cbYield.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbYield.Name, false);
            cbDueDate.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbDueDate.Name, false);
            cbCurrency.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbCurrency.Name, false);
            cbDate.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbDate.Name, false);
            cbTime.Checked = AppUtils.Settings.GetBool(SettingsSuffix + cbTime.Name, false);
        }

        #endregion
        #endregion

        #region Member Attributes
        /// <summary>
        /// The key prefix is built on every call. With ControlContext "Chain", cbBid is stored as
        /// "Chain_ChainOutputFields_cbBid".
        /// </summary>
        public virtual string SettingsSuffix { get { return ControlContext + "_ChainOutputFields_"; } }
        public string ControlContext { get => controlContext; set => controlContext = value; }
        #endregion
        #region Windows Form Designer Path. Do Not Modify!
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, sets each checkbox's Tag, and places them all in gbOutputFields.
        /// Captions and layout come from a local resource manager for ChainOutputFields.
        /// LoadSettings depends on these controls, so it must run after this method.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChainOutputFields));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            this.cbAsk = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbBid = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbLast = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbName = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.gbOutputFields = new Infragistics.Win.Misc.UltraGroupBox();
            this.cbTime = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbDate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbCurrency = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbDueDate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbYield = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbPercentageChange = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbChange = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.editOtherFields = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.cbAsk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLast)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbOutputFields)).BeginInit();
            this.gbOutputFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCurrency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDueDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbYield)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPercentageChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbChange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editOtherFields)).BeginInit();
            this.SuspendLayout();
            // 
            // cbAsk
            // 
            this.cbAsk.BackColor = System.Drawing.Color.Transparent;
            this.cbAsk.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbAsk.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbAsk, "cbAsk");
            this.cbAsk.Name = "cbAsk";
            this.cbAsk.Tag = "28";
            this.cbAsk.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbBid
            // 
            this.cbBid.BackColor = System.Drawing.Color.Transparent;
            this.cbBid.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbBid.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbBid, "cbBid");
            this.cbBid.Name = "cbBid";
            this.cbBid.Tag = "30";
            this.cbBid.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbLast
            // 
            this.cbLast.BackColor = System.Drawing.Color.Transparent;
            this.cbLast.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbLast.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbLast, "cbLast");
            this.cbLast.Name = "cbLast";
            this.cbLast.Tag = "80";
            this.cbLast.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbName
            // 
            this.cbName.BackColor = System.Drawing.Color.Transparent;
            this.cbName.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbName.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbName, "cbName");
            this.cbName.Name = "cbName";
            this.cbName.Tag = "49";
            this.cbName.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // gbOutputFields
            // 
            appearance1.BorderColor = System.Drawing.Color.Black;
            this.gbOutputFields.Appearance = appearance1;
            this.gbOutputFields.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.LeftInsideContentAreaLeft;
            appearance2.BorderColor = System.Drawing.Color.Black;
            this.gbOutputFields.ContentAreaAppearance = appearance2;
            this.gbOutputFields.Controls.Add(this.cbTime);
            this.gbOutputFields.Controls.Add(this.cbDate);
            this.gbOutputFields.Controls.Add(this.cbCurrency);
            this.gbOutputFields.Controls.Add(this.cbDueDate);
            this.gbOutputFields.Controls.Add(this.cbYield);
            this.gbOutputFields.Controls.Add(this.cbPercentageChange);
            this.gbOutputFields.Controls.Add(this.cbChange);
            this.gbOutputFields.Controls.Add(this.editOtherFields);
            this.gbOutputFields.Controls.Add(this.ultraLabel1);
            this.gbOutputFields.Controls.Add(this.cbAsk);
            this.gbOutputFields.Controls.Add(this.cbBid);
            this.gbOutputFields.Controls.Add(this.cbLast);
            this.gbOutputFields.Controls.Add(this.cbName);
            resources.ApplyResources(this.gbOutputFields, "gbOutputFields");
            appearance3.BorderColor = System.Drawing.Color.Black;
            appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.gbOutputFields.HeaderAppearance = appearance3;
            this.gbOutputFields.Name = "gbOutputFields";
            // 
            // cbTime
            // 
            this.cbTime.BackColor = System.Drawing.Color.Transparent;
            this.cbTime.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbTime.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbTime, "cbTime");
            this.cbTime.Name = "cbTime";
            this.cbTime.Tag = "26";
            this.cbTime.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbDate
            // 
            this.cbDate.BackColor = System.Drawing.Color.Transparent;
            this.cbDate.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbDate.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbDate, "cbDate");
            this.cbDate.Name = "cbDate";
            this.cbDate.Tag = "25";
            this.cbDate.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbCurrency
            // 
            this.cbCurrency.BackColor = System.Drawing.Color.Transparent;
            this.cbCurrency.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbCurrency.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbCurrency, "cbCurrency");
            this.cbCurrency.Name = "cbCurrency";
            this.cbCurrency.Tag = "48";
            this.cbCurrency.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbDueDate
            // 
            this.cbDueDate.BackColor = System.Drawing.Color.Transparent;
            this.cbDueDate.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbDueDate.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbDueDate, "cbDueDate");
            this.cbDueDate.Name = "cbDueDate";
            this.cbDueDate.Tag = "149";
            this.cbDueDate.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbYield
            // 
            this.cbYield.BackColor = System.Drawing.Color.Transparent;
            this.cbYield.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbYield.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbYield, "cbYield");
            this.cbYield.Name = "cbYield";
            this.cbYield.Tag = "84";
            this.cbYield.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbPercentageChange
            // 
            this.cbPercentageChange.BackColor = System.Drawing.Color.Transparent;
            this.cbPercentageChange.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbPercentageChange.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbPercentageChange, "cbPercentageChange");
            this.cbPercentageChange.Name = "cbPercentageChange";
            this.cbPercentageChange.Tag = "164";
            this.cbPercentageChange.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // cbChange
            // 
            this.cbChange.BackColor = System.Drawing.Color.Transparent;
            this.cbChange.BackColorInternal = System.Drawing.Color.Transparent;
            this.cbChange.GlyphInfo = global::Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.cbChange, "cbChange");
            this.cbChange.Name = "cbChange";
            this.cbChange.Tag = "64";
            this.cbChange.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // editOtherFields
            // 
            resources.ApplyResources(this.editOtherFields, "editOtherFields");
            this.editOtherFields.Name = "editOtherFields";
            appearance4.ForeColor = System.Drawing.Color.Silver;
            this.editOtherFields.NullTextAppearance = appearance4;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(appearance5, "appearance4");
            this.ultraLabel1.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // ChainOutputFields
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.gbOutputFields);
            this.Name = "ChainOutputFields";
            ((System.ComponentModel.ISupportInitialize)(this.cbAsk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLast)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbOutputFields)).EndInit();
            this.gbOutputFields.ResumeLayout(false);
            this.gbOutputFields.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbCurrency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDueDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbYield)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPercentageChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbChange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editOtherFields)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        private IContainer components;
        private ComponentResourceManager translation = new ComponentResourceManager(typeof(Translations.Translations));
        private ComponentResourceManager resources = new ComponentResourceManager(typeof(HistoryOutputFields));
        /// <summary>
        /// Defaults to empty rather than null, so SettingsSuffix never starts with the text "null".
        /// </summary>
        private string controlContext = "";
    }
}
