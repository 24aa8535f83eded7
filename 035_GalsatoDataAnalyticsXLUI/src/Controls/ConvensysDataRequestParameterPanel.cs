/*
 * A WinForms user control that collects a year range, a period choice and several checkbox options
 * for a data request, and checks the year inputs. The constructor builds the designer controls,
 * binds the period list, fills both year combos and picks the first period, with the initialized
 * flag held false throughout. CheckInput reports problems as a list of localized messages instead
 * of throwing, and ValidateInput forwards to it. A value change in either year combo is raised
 * again as AfterValueChanged, with the panel as sender.
 */
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinSchedule;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.UI.Translations;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class ConvensysDataRequestParameterPanel : UserControl
    {
        /// <summary>
        /// False only while the constructor runs; while it is false, CheckInput skips parsing and
        /// the year-order check.
        /// </summary>
        public bool Initialized
        {
            get => initialized;
            set => initialized = value;
        }

        #region Designer Code
        private IContainer components;
        private UltraLabel lbDateFrom;
        private UltraLabel lbDateTo;

        private UltraCalendarLook CalendarLook;
        public UltraComboEditor DTP_FROM;
        public UltraComboEditor DTP_TO;
        private UltraGroupBox GB_REQUEST_SETTINGS;
        protected internal UltraCheckEditor CB_LASTPRICE;
        protected internal UltraCheckEditor CB_ISIN;
        protected internal UltraCheckEditor CB_NAME;
        protected internal UltraCheckEditor CB_CLEARROW;
        protected internal UltraCheckEditor CB_SHORT_FORMULA;
        private UltraGroupBox gbAdditionalFields;
        private UltraGroupBox gbOutputOptions;
        protected internal UltraCheckEditor CB_SHORT_REV_CHRONOLOGICAL;
        private UltraLabel ultraLabel1;
        public UltraComboEditor comboPeriod;
        private DataWritingWarning dataWritingWarning1;
        private UltraLabel ultraLabel2;
        #endregion
        private readonly System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvensysDataRequestParameterPanel));
        /// <summary>
        /// Source of every user-facing string built in code here: the period labels and the
        /// CheckInput error messages.
        /// </summary>
        private readonly System.ComponentModel.ComponentResourceManager translations = new ComponentResourceManager(typeof(Translations.Translations));
        private bool initialized = true;
        public ConvensysDataRequestParameterPanel()
        {
            // Cleared before any control exists, so a CheckInput call made during setup does only
            // the null-selection checks.
            initialized = false;
            InitializeComponent();

            InitPeriods();

            // Both combos get the same ascending year list, from 2000 to the current year; in 2024
            // that is 25 items, "2000" to "2024".
            var year = 2000;
            while (year <= DateTime.Now.Year)
            {
                DTP_FROM.Items.Add($"{year}");
                DTP_TO.Items.Add($"{year}");
                year++;
            }

            // Index 0 is the "Y" row, the first row InitPeriods adds, so the combo has to be bound
            // before this line.
            comboPeriod.SelectedIndex = 0;

            // Overrides the designer, which creates this box checked.
            CB_SHORT_REV_CHRONOLOGICAL.Checked = false;
            initialized = true;
        }

        /// <summary>
        /// Initialize the Periods Combo Box, should not be null or 0 items
        /// </summary>
        private void InitPeriods()
        {
            var periods = new DataTable();
            periods.Columns.Add("Id", typeof(string));
            periods.Columns.Add("Value", typeof(string));

            // Id is the short code used as ValueMember, and Value is the translated text the combo
            // displays.
            periods.Rows.Add("Y", translations.GetString("CONVENSYS_PERIOD_YEAR"));
            periods.Rows.Add("Q", translations.GetString("CONVENSYS_PERIOD_QUARTAL"));
            periods.Rows.Add("YRN", translations.GetString("CONVENSYS_PERIOD_SHORT_FISCAL_YEAR"));

            comboPeriod.DataSource = periods;
            comboPeriod.DisplayMember = periods.Columns[1].ColumnName;
            comboPeriod.ValueMember = periods.Columns[0].ColumnName;
        }

        /// <summary>
        /// Returns an empty list when the input is valid. The years are parsed from the selected
        /// display text only when both combos have a selection and the panel is initialized. For
        /// example, From 2010 and To 2005 gives ERROR_INPUT_DATE_FROM, while equal years pass.
        /// </summary>
        public virtual List<string> CheckInput()
        {
            var errorMsg = new List<string>();

            if (DTP_FROM.SelectedItem == null)
            {
                errorMsg.Add(translations.GetString("ERROR_DATE_FROM_INVALID"));
            }

            if (DTP_TO.SelectedItem == null)
            {
                errorMsg.Add(translations.GetString("ERROR_DATE_TO_INVALID"));
            }

            if (errorMsg.Count == 0 && initialized)
            {
                if (!int.TryParse(DTP_FROM.SelectedItem.DisplayText, out var dateFrom))
                {
                    errorMsg.Add(translations.GetString("ERROR_DATE_FROM_INVALID"));
                }

                if (!int.TryParse(DTP_TO.SelectedItem.DisplayText, out var dateTo))
                {
                    errorMsg.Add(translations.GetString("ERROR_DATE_TO_INVALID"));
                }

                // A count of zero here means both parses succeeded, so dateFrom and dateTo hold
                // real years.
                if (errorMsg.Count == 0 && dateTo < dateFrom)
                {
                    errorMsg.Add(translations.GetString("ERROR_INPUT_DATE_FROM"));
                }
            }

            return errorMsg;
        }

        public event AfterValueChangedHandler AfterValueChanged;
        public delegate void AfterValueChangedHandler(object sender, EventArgs eventArgs);

        /// <summary>
        /// Wired to ValueChanged of both DTP_FROM and DTP_TO in InitializeComponent.
        /// </summary>
        private void ValuesChanged(object sender, EventArgs e)
        {
            AfterValueChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Non-virtual entry point; it calls CheckInput, so a subclass override of CheckInput also
        /// applies here.
        /// </summary>
        public List<string> ValidateInput()
        {
            return CheckInput();
        }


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
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvensysDataRequestParameterPanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.DTP_TO = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.DTP_FROM = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.lbDateFrom = new Infragistics.Win.Misc.UltraLabel();
            this.lbDateTo = new Infragistics.Win.Misc.UltraLabel();
            this.GB_REQUEST_SETTINGS = new Infragistics.Win.Misc.UltraGroupBox();
            this.comboPeriod = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.CB_SHORT_FORMULA = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_CLEARROW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_LASTPRICE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ISIN = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_NAME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.gbAdditionalFields = new Infragistics.Win.Misc.UltraGroupBox();
            this.gbOutputOptions = new Infragistics.Win.Misc.UltraGroupBox();
            this.CB_SHORT_REV_CHRONOLOGICAL = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.dataWritingWarning1 = new Galsato.DataAnalyticsXL.UI.Controls.DataWritingWarning();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_TO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_FROM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GB_REQUEST_SETTINGS)).BeginInit();
            this.GB_REQUEST_SETTINGS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_SHORT_FORMULA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_CLEARROW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_LASTPRICE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ISIN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_NAME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbAdditionalFields)).BeginInit();
            this.gbAdditionalFields.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gbOutputOptions)).BeginInit();
            this.gbOutputOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_SHORT_REV_CHRONOLOGICAL)).BeginInit();
            this.SuspendLayout();
            // 
            // DTP_TO
            // 
            this.DTP_TO.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.DTP_TO.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded3;
            this.DTP_TO.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.DTP_TO, "DTP_TO");
            this.DTP_TO.Name = "DTP_TO";
            this.DTP_TO.ValueChanged += new System.EventHandler(this.ValuesChanged);
            // 
            // DTP_FROM
            // 
            this.DTP_FROM.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.DTP_FROM.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded3;
            this.DTP_FROM.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.DTP_FROM, "DTP_FROM");
            this.DTP_FROM.Name = "DTP_FROM";
            this.DTP_FROM.ValueChanged += new System.EventHandler(this.ValuesChanged);
            // 
            // lbDateFrom
            // 
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1, "appearance1");
            this.lbDateFrom.Appearance = appearance1;
            resources.ApplyResources(this.lbDateFrom, "lbDateFrom");
            this.lbDateFrom.Name = "lbDateFrom";
            // 
            // lbDateTo
            // 
            appearance2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2, "appearance2");
            this.lbDateTo.Appearance = appearance2;
            resources.ApplyResources(this.lbDateTo, "lbDateTo");
            this.lbDateTo.Name = "lbDateTo";
            // 
            // GB_REQUEST_SETTINGS
            // 
            appearance3.BorderColor = System.Drawing.Color.Black;
            this.GB_REQUEST_SETTINGS.ContentAreaAppearance = appearance3;
            this.GB_REQUEST_SETTINGS.Controls.Add(this.comboPeriod);
            this.GB_REQUEST_SETTINGS.Controls.Add(this.ultraLabel1);
            this.GB_REQUEST_SETTINGS.Controls.Add(this.DTP_FROM);
            this.GB_REQUEST_SETTINGS.Controls.Add(this.lbDateTo);
            this.GB_REQUEST_SETTINGS.Controls.Add(this.lbDateFrom);
            this.GB_REQUEST_SETTINGS.Controls.Add(this.DTP_TO);
            resources.ApplyResources(this.GB_REQUEST_SETTINGS, "GB_REQUEST_SETTINGS");
            appearance4.BorderColor = System.Drawing.Color.Black;
            appearance4.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.GB_REQUEST_SETTINGS.HeaderAppearance = appearance4;
            this.GB_REQUEST_SETTINGS.Name = "GB_REQUEST_SETTINGS";
            // 
            // comboPeriod
            // 
            this.comboPeriod.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            this.comboPeriod.BorderStyle = Infragistics.Win.UIElementBorderStyle.Rounded3;
            this.comboPeriod.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            resources.ApplyResources(this.comboPeriod, "comboPeriod");
            this.comboPeriod.Name = "comboPeriod";
            // 
            // ultraLabel1
            // 
            appearance5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance5, "appearance4");
            this.ultraLabel1.Appearance = appearance5;
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            this.ultraLabel1.Name = "ultraLabel1";
            // 
            // CB_SHORT_FORMULA
            // 
            this.CB_SHORT_FORMULA.BackColor = System.Drawing.Color.Transparent;
            this.CB_SHORT_FORMULA.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_SHORT_FORMULA.Checked = true;
            this.CB_SHORT_FORMULA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_SHORT_FORMULA.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_SHORT_FORMULA, "CB_SHORT_FORMULA");
            this.CB_SHORT_FORMULA.Name = "CB_SHORT_FORMULA";
            this.CB_SHORT_FORMULA.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_CLEARROW
            // 
            this.CB_CLEARROW.BackColor = System.Drawing.Color.Transparent;
            this.CB_CLEARROW.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_CLEARROW.Checked = true;
            this.CB_CLEARROW.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_CLEARROW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_CLEARROW, "CB_CLEARROW");
            this.CB_CLEARROW.Name = "CB_CLEARROW";
            this.CB_CLEARROW.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_LASTPRICE
            // 
            this.CB_LASTPRICE.BackColor = System.Drawing.Color.Transparent;
            this.CB_LASTPRICE.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_LASTPRICE.Checked = true;
            this.CB_LASTPRICE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_LASTPRICE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_LASTPRICE, "CB_LASTPRICE");
            this.CB_LASTPRICE.Name = "CB_LASTPRICE";
            this.CB_LASTPRICE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_ISIN
            // 
            this.CB_ISIN.BackColor = System.Drawing.Color.Transparent;
            this.CB_ISIN.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_ISIN.Checked = true;
            this.CB_ISIN.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_ISIN.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_ISIN, "CB_ISIN");
            this.CB_ISIN.Name = "CB_ISIN";
            this.CB_ISIN.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_NAME
            // 
            this.CB_NAME.BackColor = System.Drawing.Color.Transparent;
            this.CB_NAME.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_NAME.Checked = true;
            this.CB_NAME.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_NAME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_NAME, "CB_NAME");
            this.CB_NAME.Name = "CB_NAME";
            this.CB_NAME.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // gbAdditionalFields
            // 
            appearance6.BorderColor = System.Drawing.Color.Black;
            appearance6.FontData.BoldAsString = resources.GetString("resource.BoldAsString1");
            this.gbAdditionalFields.Appearance = appearance6;
            appearance7.BorderColor = System.Drawing.Color.Black;
            this.gbAdditionalFields.ContentAreaAppearance = appearance7;
            this.gbAdditionalFields.Controls.Add(this.CB_NAME);
            this.gbAdditionalFields.Controls.Add(this.CB_ISIN);
            this.gbAdditionalFields.Controls.Add(this.CB_LASTPRICE);
            resources.ApplyResources(this.gbAdditionalFields, "gbAdditionalFields");
            this.gbAdditionalFields.Name = "gbAdditionalFields";
            // 
            // gbOutputOptions
            // 
            appearance8.FontData.BoldAsString = resources.GetString("resource.BoldAsString2");
            this.gbOutputOptions.Appearance = appearance8;
            appearance9.BorderColor = System.Drawing.Color.Black;
            this.gbOutputOptions.ContentAreaAppearance = appearance9;
            this.gbOutputOptions.Controls.Add(this.CB_SHORT_REV_CHRONOLOGICAL);
            this.gbOutputOptions.Controls.Add(this.CB_SHORT_FORMULA);
            this.gbOutputOptions.Controls.Add(this.CB_CLEARROW);
            resources.ApplyResources(this.gbOutputOptions, "gbOutputOptions");
            this.gbOutputOptions.Name = "gbOutputOptions";
            // 
            // CB_SHORT_REV_CHRONOLOGICAL
            // 
            this.CB_SHORT_REV_CHRONOLOGICAL.BackColor = System.Drawing.Color.Transparent;
            this.CB_SHORT_REV_CHRONOLOGICAL.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_SHORT_REV_CHRONOLOGICAL.Checked = true;
            this.CB_SHORT_REV_CHRONOLOGICAL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_SHORT_REV_CHRONOLOGICAL.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_SHORT_REV_CHRONOLOGICAL, "CB_SHORT_REV_CHRONOLOGICAL");
            this.CB_SHORT_REV_CHRONOLOGICAL.Name = "CB_SHORT_REV_CHRONOLOGICAL";
            this.CB_SHORT_REV_CHRONOLOGICAL.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CalendarLook
            // 
            this.CalendarLook.ViewStyle = Infragistics.Win.UltraWinSchedule.ViewStyle.Office2010;
            // 
            // dataWritingWarning1
            // 
            this.dataWritingWarning1.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.dataWritingWarning1, "dataWritingWarning1");
            this.dataWritingWarning1.Name = "dataWritingWarning1";
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            this.ultraLabel2.Name = "ultraLabel2";
            // 
            // ConvensysDataRequestParameterPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dataWritingWarning1);
            this.Controls.Add(this.ultraLabel2);
            this.Controls.Add(this.gbOutputOptions);
            this.Controls.Add(this.gbAdditionalFields);
            this.Controls.Add(this.GB_REQUEST_SETTINGS);
            this.Name = "ConvensysDataRequestParameterPanel";
            ((System.ComponentModel.ISupportInitialize)(this.DTP_TO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DTP_FROM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GB_REQUEST_SETTINGS)).EndInit();
            this.GB_REQUEST_SETTINGS.ResumeLayout(false);
            this.GB_REQUEST_SETTINGS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_SHORT_FORMULA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_CLEARROW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_LASTPRICE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ISIN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_NAME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gbAdditionalFields)).EndInit();
            this.gbAdditionalFields.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gbOutputOptions)).EndInit();
            this.gbOutputOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_SHORT_REV_CHRONOLOGICAL)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
