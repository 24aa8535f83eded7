/*
 * Builds the extra output arguments for a generated worksheet formula from a "clear target"
 * checkbox, a "linewise" checkbox and a free-text field, and keeps those three values between
 * sessions. The two checkbox states are turned into option strings by HistoryParameterSet and
 * joined into one quoted argument, and the text becomes a second quoted argument.
 * AdditionalParametersAsFormulaString joins those arguments with the list separator. SaveSettings
 * and LoadSettings store and restore the three controls under keys made from each control's Name
 * plus SettingsSuffix.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.UI.Controls.Interfaces;
using Galsato.DataAnalyticsXL.UI.Interfaces;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class OutputOptions : UserControl, IOutputOptions, ISettingsControl
    {
        #region fields

        private IContainer components;
        private UltraGroupBox ugOutputOptions;
        private UltraPanel ultraPanel1;
        private UltraLabel ultraLabel2;
        protected internal UltraTextEditor TB_FUNCTIONTEXT;
        protected internal UltraCheckEditor UCE_CLEAR_TARGET;
        protected internal UltraCheckEditor CB_LINEWISE;

        /// <summary>
        /// Placed between arguments by AdditionalParametersAsFormulaString; it is fixed to a comma
        /// and never read from regional settings.
        /// </summary>
        private string listSeparator = ",";

        #endregion

        #region constructor

        public OutputOptions()
        {
            InitializeComponent();
        }

        #endregion

        #region properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FunctionText
        {
            // TB_FUNCTIONTEXT is set to Nullable = false, so Value is expected to be non-null and
            // ToString gives "" for an empty box.
            get { return TB_FUNCTIONTEXT.Value.ToString(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ClearOption
        {
            get {
                return HistoryParameterSet.GetClearOptionString(this.UCE_CLEAR_TARGET.Checked);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Linewise
        {
            get { return HistoryParameterSet.GetLinewiseOptionString(this.CB_LINEWISE.Checked); }
        }

        /// <summary>
        /// Returns at most two items. Both option strings are joined into one argument: with clear
        /// option "a" and linewise "b" the first item is "\"ab\"". The function text, if any,
        /// follows as "\"text\"". If all three are empty, the list is empty.
        /// </summary>
        public List<string> AdditionalParameters {
            get
            {
                List<string> functionParameters = new List<string>();

                var hasAdditionalParams = "";
                if (!string.IsNullOrEmpty(ClearOption))
                {
                    hasAdditionalParams += ClearOption;
                }
                if (!string.IsNullOrEmpty(Linewise))
                {
                    hasAdditionalParams += Linewise;
                }
                // Only non-empty option strings were appended above, so one set option still gives
                // a single quoted argument and no set option gives none.
                if (!String.IsNullOrEmpty(hasAdditionalParams))
                {
                    functionParameters.Add("\"" + hasAdditionalParams + "\"");
                }
                if (!string.IsNullOrEmpty(FunctionText))
                {
                    functionParameters.Add("\"" + FunctionText + "\"");
                }
                return functionParameters;
            }
        }

        public String AdditionalParametersAsFormulaString {
            get {
                string functionParameters = "";
                List<string> allParams = AdditionalParameters;
                // Separators go only between items: two items "\"x\"" and "\"y\"" give
                // "\"x\",\"y\"", one item is returned as is, and an empty list gives "".
                if (allParams != null && allParams.Count > 0)
                {
                    for (int i = 0; i < allParams.Count - 1; i++)
                    {
                        var item = allParams[i];
                        functionParameters += item + listSeparator;
                    }
                    functionParameters += allParams[allParams.Count - 1];
                }
                return functionParameters;
            }
        }
        #endregion

        /// <summary>
        /// Virtual so a derived control can use its own key suffix; otherwise two instances would
        /// read and write the same settings keys.
        /// </summary>
        public virtual string SettingsSuffix
        {
            get { return "_OutputOptions"; }
        }

        /// <summary>
        /// Saves the UI settings
        /// </summary>
        public void SaveSettings()
        {
            // Keys are control Name plus suffix, e.g. "UCE_CLEAR_TARGET_OutputOptions"; renaming a
            // control orphans its stored value.
            ExcelAddin.Instance.SaveSetting(this.UCE_CLEAR_TARGET.Name + this.SettingsSuffix, this.UCE_CLEAR_TARGET.Checked);
            ExcelAddin.Instance.SaveSetting(this.CB_LINEWISE.Name + this.SettingsSuffix, this.CB_LINEWISE.Checked);
            ExcelAddin.Instance.SaveSetting(this.TB_FUNCTIONTEXT.Name + this.SettingsSuffix, this.TB_FUNCTIONTEXT.Value.ToString());
        }

        /// <summary>
        /// Loads the UI settings
        /// </summary>
        public void LoadSettings()
        {
            // When no add-in instance exists, the controls keep their designer defaults.
            if (ExcelAddin.Instance != null)
            {
                this.UCE_CLEAR_TARGET.Checked = ExcelAddin.Instance.LoadBoolSetting(this.UCE_CLEAR_TARGET.Name + this.SettingsSuffix, false);
                this.CB_LINEWISE.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_LINEWISE.Name + this.SettingsSuffix, false);
                // The text is read through AppUtils.Settings rather than ExcelAddin.Instance,
                // using the same key that SaveSettings writes; a missing key gives an empty box.
                this.TB_FUNCTIONTEXT.Value = AppUtils.Settings.GetString(this.TB_FUNCTIONTEXT.Name + this.SettingsSuffix, "");
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputOptions));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.CB_LINEWISE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.UCE_CLEAR_TARGET = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.TB_FUNCTIONTEXT = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ugOutputOptions = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_LINEWISE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UCE_CLEAR_TARGET)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FUNCTIONTEXT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugOutputOptions)).BeginInit();
            this.ugOutputOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.CB_LINEWISE);
            this.ultraPanel1.ClientArea.Controls.Add(this.UCE_CLEAR_TARGET);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraLabel2);
            this.ultraPanel1.ClientArea.Controls.Add(this.TB_FUNCTIONTEXT);
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // CB_LINEWISE
            // 
            appearance1.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            appearance1.FontData.Name = resources.GetString("resource.Name");
            appearance1.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            this.CB_LINEWISE.Appearance = appearance1;
            this.CB_LINEWISE.BackColor = System.Drawing.Color.Transparent;
            this.CB_LINEWISE.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_LINEWISE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_LINEWISE, "CB_LINEWISE");
            this.CB_LINEWISE.Name = "CB_LINEWISE";
            this.CB_LINEWISE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // UCE_CLEAR_TARGET
            // 
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            appearance2.FontData.Name = resources.GetString("resource.Name1");
            appearance2.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints1")));
            this.UCE_CLEAR_TARGET.Appearance = appearance2;
            this.UCE_CLEAR_TARGET.BackColor = System.Drawing.Color.Transparent;
            this.UCE_CLEAR_TARGET.BackColorInternal = System.Drawing.Color.Transparent;
            this.UCE_CLEAR_TARGET.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.UCE_CLEAR_TARGET, "UCE_CLEAR_TARGET");
            this.UCE_CLEAR_TARGET.Name = "UCE_CLEAR_TARGET";
            this.UCE_CLEAR_TARGET.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            this.UCE_CLEAR_TARGET.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel2
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3, "appearance3");
            this.ultraLabel2.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // TB_FUNCTIONTEXT
            // 
            appearance4.BorderColor = System.Drawing.Color.FromArgb(160, 160, 160);
            resources.ApplyResources(appearance4, "appearance4");
            this.TB_FUNCTIONTEXT.Appearance = appearance4;
            this.TB_FUNCTIONTEXT.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.TB_FUNCTIONTEXT, "TB_FUNCTIONTEXT");
            this.TB_FUNCTIONTEXT.Name = "TB_FUNCTIONTEXT";
            this.TB_FUNCTIONTEXT.Nullable = false;
            this.TB_FUNCTIONTEXT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ugOutputOptions
            // 
            appearance5.FontData.Name = resources.GetString("resource.Name2");
            appearance5.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints2")));
            this.ugOutputOptions.Appearance = appearance5;
            appearance6.BorderColor = System.Drawing.Color.Black;
            this.ugOutputOptions.ContentAreaAppearance = appearance6;
            this.ugOutputOptions.Controls.Add(this.ultraPanel1);
            resources.ApplyResources(this.ugOutputOptions, "ugOutputOptions");
            appearance7.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
            appearance7.FontData.Name = resources.GetString("resource.Name3");
            appearance7.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints3")));
            this.ugOutputOptions.HeaderAppearance = appearance7;
            this.ugOutputOptions.Name = "ugOutputOptions";
            // 
            // OutputOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ugOutputOptions);
            this.Name = "OutputOptions";
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_LINEWISE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UCE_CLEAR_TARGET)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FUNCTIONTEXT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugOutputOptions)).EndInit();
            this.ugOutputOptions.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
