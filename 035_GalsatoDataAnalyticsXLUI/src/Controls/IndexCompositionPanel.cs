/*
 * Collects an instrument and an optional extra text, keeps them under settings keys, and on apply
 * writes a galsatoIndexComposition formula into the active Excel cell. The Load event restores the
 * saved values through LoadSettings. Edits to the instrument box raise DaxlInputChanged so the
 * host can re-read CanApply, CanAssume and ValidateInput. ApplyChanges then builds the formula
 * with GetFormulaText and assigns it to the active cell. Saving is a separate call, SaveSettings,
 * which ApplyChanges does not make.
 */
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    /// <summary>
    /// panel for galsatoIndexComposition
    /// </summary>
    public class IndexCompositionPanel : System.Windows.Forms.UserControl, ISettingsControl, IDaxlTreeControl
    {
        #region member

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TB_INSTRUMENT;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor TB_FUNCTIONTEXT;
        private Infragistics.Win.Misc.UltraGroupBox ugIndexComposition;
        private DataWritingWarning dataWritingWarning1;

        /// <summary>
        /// Looks up localized strings keyed on the Translations type; ValidateInput uses it for its
        /// error messages.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager translation = new System.ComponentModel.ComponentResourceManager(typeof(Translations.Translations));

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexCompositionPanel"/> class.
        /// </summary>
        public IndexCompositionPanel()
        {
            InitializeComponent();
        }

        #endregion


        #region Events

        /// <summary>
        /// Handles the ValueChanged event of the UltraTextEditor control objects.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void TB_INSTRUMENT_ValueChanged(object sender, EventArgs e)
        {
            // Only the instrument box is wired to this handler; edits to TB_FUNCTIONTEXT raise no
            // event.
            DaxlInputChanged(this, EventArgs.Empty);
        }
        #endregion

        #region ISettingsControl
        /// <summary>
        /// Both events start with an empty handler, so raising them with no subscribers never
        /// throws a NullReferenceException.
        /// </summary>
        public event EventHandler DaxlInputChanged = (e, l) => { };
        public event EventHandler InputSizeChanged = (e, l) => { };
        /// <summary>
        /// Saves PanelSettings for a specified "PanelName"
        /// </summary>
        public void SaveSettings()
        {
            // Without an add-in instance nothing is persisted.
            if (ExcelAddin.Instance != null)
            {
                // The key is the control name plus SettingsSuffix, e.g.
                // "TB_INSTRUMENT_IndexComposition", so each box has its own entry.
                ExcelAddin.Instance.SaveSetting(TB_INSTRUMENT.Name + SettingsSuffix, TB_INSTRUMENT.Text);
                ExcelAddin.Instance.SaveSetting(TB_FUNCTIONTEXT.Name + SettingsSuffix, TB_FUNCTIONTEXT.Text);
            }
        }

        /// <summary>
        /// Loads PanelSettings for a specified "PanelName"
        /// </summary>
        public void LoadSettings()
        {
            if ((ExcelAddin.Instance != null))
            {
                // Reads the keys SaveSettings wrote; a missing key yields "" and leaves the box
                // empty.
                TB_INSTRUMENT.Text = AppUtils.Settings.GetString(TB_INSTRUMENT.Name + SettingsSuffix, "");
                TB_FUNCTIONTEXT.Text = AppUtils.Settings.GetString(TB_FUNCTIONTEXT.Name + SettingsSuffix, "");
            }
        }

        /// <summary>
        /// Gets the settings suffix.
        /// </summary>
        public string SettingsSuffix
        {
            get
            {
                return "_IndexComposition";
            }
        }

        /// <summary>
        /// Gets the text for a function.
        /// </summary>
        /// <returns></returns>
        public virtual string GetFormulaText()
        {
            // The double-quote character, used to wrap every formula argument as a string literal.
            char q = '\u0022';
            // Points one row below the active cell: with the active cell in row 5 the row part is
            // 6. This reads ExcelAddin.Instance without a null check; SetFormula checks it before
            // calling.
            string targetCell = ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column) + (ExcelAddin.Instance.ExcelApp.ActiveCell.Row + 1);
            var separator = ",";
            // An empty extra text drops the third argument, so the formula has two arguments
            // instead of three.
            if (!string.IsNullOrEmpty(TB_FUNCTIONTEXT.Value.ToString()))
            {
                // With instrument DAX, target B6 and extra text x this gives
                // =galsatoIndexComposition("DAX","B6","x"). The instrument box upper-cases input,
                // so the first argument is always upper case.
                return "=galsatoIndexComposition(" + q + TB_INSTRUMENT.Text + q + separator + q + targetCell + q + separator + q + TB_FUNCTIONTEXT.Value.ToString() + q + ")";
            }
            else
            {
                return "=galsatoIndexComposition(" + q + TB_INSTRUMENT.Text + q + separator + q + targetCell + q + ")";
            }

        }

        /// <summary>
        /// Sets the formula.
        /// </summary>
        private void SetFormula()
        {
            if ((ExcelAddin.Instance != null))
            {
                try
                {
                    var tmpFormula = GetFormulaText();
                    // Logs the formula and the active cell's A1-style address before writing, so
                    // the log shows the intended target even if the write fails.
                    AppUtils.Logger.Debug("Setze Formel '" + tmpFormula + "' in Zelle '" + ExcelAddin.Instance.ExcelApp.ActiveCell.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing) + "'.");
                    // set formula
                    ExcelAddin.Instance.ExcelApp.ActiveCell.Formula = tmpFormula;

                }
                catch (System.Exception ex)
                {
                    // Any failure is only traced and swallowed, so ApplyChanges returns normally
                    // and the caller never learns the cell was not written.
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }

        /// <summary>
        /// Handles the Load event of the IndexCompositionPanel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void IndexCompositionPanel_Load(object sender, EventArgs e)
        {
            // Restores the last saved inputs each time the panel loads.
            LoadSettings();
        }

        /// <summary>
        /// Applies all changes.
        /// </summary>
        public void ApplyChanges()
        {
            SetFormula();
        }
        #endregion


        #region IChangeTree

        /// <summary>
        /// Validates the input.
        /// </summary>
        /// <returns></returns>
        public List<string> ValidateInput()
        {
            // An empty list means the input is valid; each failed check adds one localized
            // message.
            List<string> errors = new List<string>();

            // validate input
            if ("".Equals(TB_INSTRUMENT.Value.ToString()))
            {
                errors.Add(translation.GetString("ERROR_INPUT_INSTRUMENT_EMPTY"));
            }
            return errors;
        }

        /// <summary>
        /// Returns true if the panel allows the user to apply changes. If
        /// the user cannot apply changes yet (due to missing
        /// information, or to invalid information)
        /// this property should return false.
        /// </summary>
        public bool CanApply
        {
            // Requires only a non-empty instrument, the same rule ValidateInput checks and the
            // same as CanAssume. An empty extra text is allowed.
            get { return !String.IsNullOrEmpty(TB_INSTRUMENT.Text); }
        }

        /// <summary>
        /// Returns true if the panel allows the user to assume changes.
        /// If the user cannot assume changes
        /// (due to missing information) this property should return
        /// false.
        /// </summary>
        public bool CanAssume
        {
            get { return !String.IsNullOrEmpty(TB_INSTRUMENT.Text); }
        }

        /// <summary>
        /// Returns the height of the panel to achieve optimal 
        /// visibility.
        /// </summary>
        public int VisibilityHeight
        {
            get { return 250; }
        }

        /// <summary>
        /// Returns the width of the panel to achieve optimal
        /// visibility.
        /// </summary>
        public int VisibilityWidth
        {
            get { return 487; }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexCompositionPanel));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.TB_INSTRUMENT = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.TB_FUNCTIONTEXT = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ugIndexComposition = new Infragistics.Win.Misc.UltraGroupBox();
            this.dataWritingWarning1 = new DataWritingWarning();
            ((System.ComponentModel.ISupportInitialize)(this.TB_INSTRUMENT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FUNCTIONTEXT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugIndexComposition)).BeginInit();
            this.ugIndexComposition.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel1.Appearance = appearance1;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // TB_INSTRUMENT
            // 
            appearance2.BorderColor = System.Drawing.Color.FromArgb(160, 160, 160);
            appearance2.BorderColor2 = System.Drawing.Color.FromArgb(160, 160, 160);
            this.TB_INSTRUMENT.Appearance = appearance2;
            this.TB_INSTRUMENT.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.TB_INSTRUMENT.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            resources.ApplyResources(this.TB_INSTRUMENT, "TB_INSTRUMENT");
            this.TB_INSTRUMENT.Name = "TB_INSTRUMENT";
            this.TB_INSTRUMENT.Nullable = false;
            this.TB_INSTRUMENT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.TB_INSTRUMENT.ValueChanged += new System.EventHandler(this.TB_INSTRUMENT_ValueChanged);
            // 
            // ultraLabel2
            // 
            appearance3.BackColor = System.Drawing.Color.Transparent;
            this.ultraLabel2.Appearance = appearance3;
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // TB_FUNCTIONTEXT
            // 
            appearance4.BorderColor = System.Drawing.Color.FromArgb(160, 160, 160);
            appearance4.BorderColor2 = System.Drawing.Color.FromArgb(160, 160, 160);
            this.TB_FUNCTIONTEXT.Appearance = appearance4;
            this.TB_FUNCTIONTEXT.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            resources.ApplyResources(this.TB_FUNCTIONTEXT, "TB_FUNCTIONTEXT");
            this.TB_FUNCTIONTEXT.Name = "TB_FUNCTIONTEXT";
            this.TB_FUNCTIONTEXT.Nullable = false;
            this.TB_FUNCTIONTEXT.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ugIndexComposition
            // 
            appearance5.BorderColor = System.Drawing.Color.Black;
            appearance5.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.ugIndexComposition.ContentAreaAppearance = appearance5;
            this.ugIndexComposition.Controls.Add(this.TB_INSTRUMENT);
            this.ugIndexComposition.Controls.Add(this.ultraLabel2);
            this.ugIndexComposition.Controls.Add(this.ultraLabel1);
            this.ugIndexComposition.Controls.Add(this.TB_FUNCTIONTEXT);
            resources.ApplyResources(this.ugIndexComposition, "ugIndexComposition");
            appearance6.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            this.ugIndexComposition.HeaderAppearance = appearance6;
            this.ugIndexComposition.Name = "ugIndexComposition";
            // 
            // dataWritingWarning1
            // 
            this.dataWritingWarning1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.dataWritingWarning1, "dataWritingWarning1");
            this.dataWritingWarning1.Name = "dataWritingWarning1";
            // 
            // IndexCompositionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dataWritingWarning1);
            this.Controls.Add(this.ugIndexComposition);
            this.Name = "IndexCompositionPanel";
            this.Load += new System.EventHandler(this.IndexCompositionPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TB_INSTRUMENT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TB_FUNCTIONTEXT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ugIndexComposition)).EndInit();
            this.ugIndexComposition.ResumeLayout(false);
            this.ugIndexComposition.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
