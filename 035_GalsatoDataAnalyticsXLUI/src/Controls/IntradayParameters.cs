/*
 * Collects an instrument, a date and time range, an aggregation interval and output fields, and
 * turns them into an Excel formula for the active cell. When ExcelAddin.Instance exists, the
 * constructor fills the aggregation combo, routes the child controls' change events into
 * DaxlInputChanged and loads persisted settings. Dispose saves those settings back. The
 * aggregation combo switches the output-field control between aggregation and tick-by-tick modes.
 * GetFormulaText builds the formula text and ApplyChanges writes it into the active cell.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using MarketManager.Core;
using MarketManager.Data.Common;
using Galsato.DataAnalyticsXL.Data.Web.Extensions;
using Galsato.DataAnalyticsXL.UI.Interfaces;
using Galsato.DataAnalyticsXL.UI.Translations;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    public class IntradayParameters : UserControl, IParametersControl, ISettingsControl, IDaxlTreeControl
	{
		#region Properties

		/// <summary>
		/// Supplies the localized display texts for the aggregation combo rows.
		/// </summary>
		private System.ComponentModel.ComponentResourceManager translation = new System.ComponentModel.ComponentResourceManager(typeof(Translations.Translations));

		#endregion

		#region Events

		/// <summary>
		/// Event fires when the User changes any of the input data.
		/// </summary>
		public event EventHandler DaxlInputChanged = delegate { };

		/// <summary>
		/// Event fires when the Visibility of the control changes
		/// in Size. It is meant to get fired to tell the control 
		/// containing the user control tob e fitted agin.
		/// </summary>
		public event EventHandler InputSizeChanged = delegate { };

		#endregion


		#region CTOR

		/// <summary>
		/// Default Constructor.
		/// </summary>
		public IntradayParameters()
		{
			InitializeComponent();

		    // Without the add-in, for example in the designer, the combo stays empty, no events
		    // are wired and no settings are loaded.
		    if (ExcelAddin.Instance != null)
		    {
		        // The rows must exist before LoadSettings assigns comboAggregation.Value, because
		        // that value is matched against the Id column.
		        InitAggregationMethods();

                comboAggregation.ValueChanged += new EventHandler(comboAggregation_ValueChanged);

                // Handlers on the same event run in subscription order, so OnInstrumentChanged
                // clears the function text before OnInputChanged notifies listeners.
                instrumentInputData.OnInputStateChanged += OnInstrumentChanged;
                instrumentInputData.OnInputStateChanged += OnInputChanged;
                intradayOutputFields.OnInputStateChanged += OnInputChanged;

                LoadSettings();
                // Raised once after loading so that listeners see the initial state.
                DaxlInputChanged(this, EventArgs.Empty);
		    }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets a XLS Formula as a String.
		/// </summary>
		/// <returns></returns>
		public String GetFormulaText()
		{
		    // The double-quote character wraps the instrument and both date arguments as Excel
		    // string literals.
		    char q = '\x22';
			string delim = ",";

			// With function name F, instrument X and a five-minute interval, the result has the
			// shape =F("X","from date time","to date time",interval,fields).
			string command = "=" + this.intradayOutputFields.GetFunctionName() + "(";
            command += q + this.instrumentInputData.Instrument + q + delim;
            // Date and time use Excel's local formats and are joined by a space into one quoted
            // argument, so Excel reads them in the user's locale.
            command += q + this.instrumentInputData.DateFrom.ToString(ExcelLocaleHelper.GetDateFormatLocal()) + " " + this.instrumentInputData.DateFrom.ToString(ExcelLocaleHelper.GetTimeFormatLocal(false)) + q + delim;
            command += q + this.instrumentInputData.DateTo.ToString(ExcelLocaleHelper.GetDateFormatLocal()) + " " + this.instrumentInputData.DateTo.ToString(ExcelLocaleHelper.GetTimeFormatLocal(false)) + q + delim;
            // CompleteTimespan leaves out the aggregation argument entirely, while any other
            // interval appends its description unquoted.
            if (!IntradayAggregation.CompleteTimespan.Equals(comboAggregation.SelectedRow.Cells[0].Value))
			{
                command += ((IntradayAggregation)comboAggregation.SelectedRow.Cells[0].Value).ToDescription() + delim;
			}
            // The output fields always follow, with no delimiter after them, and the line-wise
            // checkbox state is passed in.
            command += this.intradayOutputFields.GetOutputFormatFields(this.intradayOutputOptions.CB_LINEWISE.Checked);

            string addit = this.intradayOutputOptions.AdditionalParametersAsFormulaString;
		    // A comma is added only when extra parameters exist, which avoids an empty trailing
		    // argument.
		    if (!string.IsNullOrEmpty(addit))
		    {
		        command += delim;
                command += addit;
		    }

			command += ")";

			return command;
		}
		#endregion

		#region Private Methods

	    /// <summary>
	    /// The table has a hidden Id column holding the enum value, used as ValueMember, and a
	    /// Value column with the localized text that is displayed, one row for each of the nine
	    /// intervals.
	    /// </summary>
	    private void InitAggregationMethods()
	    {
	        var dt = new DataTable();
            dt.Columns.Add("Id", typeof (IntradayAggregation));
            dt.Columns.Add("Value", typeof (string));
            dt.Rows.Add(IntradayAggregation.TickByTick, translation.GetString("INTRADAY_AGGR_TICK_BY_TICK"));
            dt.Rows.Add(IntradayAggregation.OneMinute, translation.GetString("INTRADAY_AGGR_1_MINUTE"));
            dt.Rows.Add(IntradayAggregation.TwoMinutes, translation.GetString("INTRADAY_AGGR_2_MINUTES"));
            dt.Rows.Add(IntradayAggregation.FiveMinutes, translation.GetString("INTRADAY_AGGR_5_MINUTES"));
            dt.Rows.Add(IntradayAggregation.TenMinutes, translation.GetString("INTRADAY_AGGR_10_MINUTES"));
            dt.Rows.Add(IntradayAggregation.FifteenMinutes, translation.GetString("INTRADAY_AGGR_15_MINUTES"));
            dt.Rows.Add(IntradayAggregation.ThirtyMinutes, translation.GetString("INTRADAY_AGGR_30_MINUTES"));
            dt.Rows.Add(IntradayAggregation.SixtyMinutes, translation.GetString("INTRADAY_AGGR_60_MINUTES"));
		    dt.Rows.Add(IntradayAggregation.CompleteTimespan, translation.GetString("INTRADAY_AGGR_COMPLETE_TIMESPAN"));

		    comboAggregation.DataSource = dt;
		    comboAggregation.DisplayMember = dt.Columns[1].ColumnName;
		    comboAggregation.ValueMember = dt.Columns[0].ColumnName;
		    comboAggregation.DisplayLayout.Bands[0].Columns[0].Hidden = true;
		    comboAggregation.DisplayLayout.Bands[0].Columns[1].Width = 145;
		    comboAggregation.DisplayLayout.Bands[0].ColHeadersVisible = false;
		}

        /// <summary>
        /// Saves the Settings.
        /// </summary>
        public virtual void SaveSettings()
        {
            if (ExcelAddin.Instance != null)
            {
                // The setting key is the combo name plus the "_IntradayInput" suffix, and it
                // stores the currently selected enum value.
                ExcelAddin.Instance.SaveSetting(comboAggregation.Name + SettingsSuffix, comboAggregation.Value);
                this.intradayOutputFields.SaveSettings();
                this.instrumentInputData.SaveSettings();
            }
        }

        /// <summary>
        /// Loads the Settings.
        /// </summary>
        public virtual void LoadSettings()
        {
            if (ExcelAddin.Instance != null)
            {
                // When nothing is stored, the default "1" is used. Because the ValueChanged
                // handler is already attached, assigning Value also updates the output-field
                // modes.
                comboAggregation.Value = AppUtils.Settings.GetString(comboAggregation.Name + SettingsSuffix, "1");
                this.intradayOutputFields.LoadSettings();
                this.instrumentInputData.LoadSettings();
            }
        }

        #endregion

        #region Private Members

        private InstrumentInputData instrumentInputData;

        private IntradayOutputFields intradayOutputFields;

	    #region designer

	    private System.ComponentModel.IContainer components;
	    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	    private Infragistics.Win.Misc.UltraGroupBox gbCommon;
	    private Infragistics.Win.Misc.UltraPanel ultraPanel1;
	    private Infragistics.Win.UltraWinGrid.UltraCombo comboAggregation;
	    private Infragistics.Win.Misc.UltraLabel lbAggregation;
	    private OutputOptions intradayOutputOptions;
	    private DataWritingWarning dataWritingWarning1;

	    private void InitializeComponent()
	    {
	        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntradayParameters));
	        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
	        Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
	        this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
	        this.comboAggregation = new Infragistics.Win.UltraWinGrid.UltraCombo();
	        this.lbAggregation = new Infragistics.Win.Misc.UltraLabel();
	        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
	        this.gbCommon = new Infragistics.Win.Misc.UltraGroupBox();
	        this.instrumentInputData = new InstrumentInputData();
	        this.intradayOutputOptions = new OutputOptions();
	        this.intradayOutputFields = new IntradayOutputFields();
	        this.dataWritingWarning1 = new DataWritingWarning();
	        this.ultraPanel1.ClientArea.SuspendLayout();
	        this.ultraPanel1.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.comboAggregation)).BeginInit();
	        this.tableLayoutPanel1.SuspendLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.gbCommon)).BeginInit();
	        this.gbCommon.SuspendLayout();
	        this.SuspendLayout();
	        // 
	        // ultraPanel1
	        // 
	        resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
	        // 
	        // ultraPanel1.ClientArea
	        // 
	        this.ultraPanel1.ClientArea.Controls.Add(this.comboAggregation);
	        this.ultraPanel1.ClientArea.Controls.Add(this.lbAggregation);
	        this.ultraPanel1.Name = "ultraPanel1";
	        // 
	        // comboAggregation
	        // 
	        this.comboAggregation.AllowNull = Infragistics.Win.DefaultableBoolean.False;
	        appearance1.BackColor = System.Drawing.SystemColors.Window;
	        appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
	        this.comboAggregation.DisplayLayout.Appearance = appearance1;
	        this.comboAggregation.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
	        appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
	        appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
	        appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
	        appearance2.BorderColor = System.Drawing.SystemColors.Window;
	        this.comboAggregation.DisplayLayout.GroupByBox.Appearance = appearance2;
	        appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
	        this.comboAggregation.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
	        this.comboAggregation.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
	        appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
	        appearance4.BackColor2 = System.Drawing.SystemColors.Control;
	        appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
	        appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
	        this.comboAggregation.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
	        appearance5.BackColor = System.Drawing.SystemColors.Window;
	        appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
	        this.comboAggregation.DisplayLayout.Override.ActiveCellAppearance = appearance5;
	        this.comboAggregation.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
	        this.comboAggregation.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
	        this.comboAggregation.DisplayLayout.Override.CellPadding = 0;
	        appearance6.BackColor = System.Drawing.SystemColors.Control;
	        appearance6.BackColor2 = System.Drawing.SystemColors.ControlDark;
	        appearance6.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
	        appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Elliptical;
	        appearance6.BorderColor = System.Drawing.SystemColors.Window;
	        this.comboAggregation.DisplayLayout.Override.GroupByRowAppearance = appearance6;
	        resources.ApplyResources(appearance7, "appearance7");
	        this.comboAggregation.DisplayLayout.Override.HeaderAppearance = appearance7;
	        this.comboAggregation.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
	        this.comboAggregation.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
	        this.comboAggregation.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
	        this.comboAggregation.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
	        this.comboAggregation.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
	        this.comboAggregation.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
	        this.comboAggregation.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
	        resources.ApplyResources(this.comboAggregation, "comboAggregation");
	        this.comboAggregation.Name = "comboAggregation";
	        this.comboAggregation.PreferredDropDownSize = new System.Drawing.Size(145, 130);
	        this.comboAggregation.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
	        // 
	        // lbAggregation
	        // 
	        resources.ApplyResources(appearance8, "appearance8");
	        this.lbAggregation.Appearance = appearance8;
	        resources.ApplyResources(this.lbAggregation, "lbAggregation");
	        this.lbAggregation.Name = "lbAggregation";
	        // 
	        // tableLayoutPanel1
	        // 
	        resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
	        this.tableLayoutPanel1.Controls.Add(this.gbCommon, 0, 0);
	        this.tableLayoutPanel1.Controls.Add(this.intradayOutputOptions, 0, 1);
	        this.tableLayoutPanel1.Controls.Add(this.intradayOutputFields, 0, 2);
	        this.tableLayoutPanel1.Controls.Add(this.dataWritingWarning1, 0, 3);
	        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
	        // 
	        // gbCommon
	        // 
	        appearance9.BorderColor = System.Drawing.Color.Black;
	        this.gbCommon.ContentAreaAppearance = appearance9;
	        this.gbCommon.Controls.Add(this.ultraPanel1);
	        this.gbCommon.Controls.Add(this.instrumentInputData);
	        resources.ApplyResources(this.gbCommon, "gbCommon");
	        appearance10.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
	        this.gbCommon.HeaderAppearance = appearance10;
	        this.gbCommon.Name = "gbCommon";
	        // 
	        // instrumentInputData
	        // 
	        this.instrumentInputData.BackColor = System.Drawing.Color.White;
	        this.instrumentInputData.ControlContext = "Intraday";
	        this.instrumentInputData.DateFrom = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
	        this.instrumentInputData.DateTo = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
	        this.instrumentInputData.DateToEnabled = true;
	        resources.ApplyResources(this.instrumentInputData, "instrumentInputData");
	        this.instrumentInputData.LastSymbol = "";
	        this.instrumentInputData.Name = "instrumentInputData";
	        // 
	        // intradayOutputOptions
	        // 
	        this.intradayOutputOptions.BackColor = System.Drawing.Color.White;
	        resources.ApplyResources(this.intradayOutputOptions, "intradayOutputOptions");
	        this.intradayOutputOptions.Name = "intradayOutputOptions";
	        // 
	        // intradayOutputFields
	        // 
	        resources.ApplyResources(this.intradayOutputFields, "intradayOutputFields");
	        this.intradayOutputFields.BackColor = System.Drawing.Color.White;
	        this.intradayOutputFields.IsAggregationMode = false;
	        this.intradayOutputFields.IsTickByTick = false;
	        this.intradayOutputFields.Name = "intradayOutputFields";
	        // 
	        // dataWritingWarning1
	        // 
	        this.dataWritingWarning1.BackColor = System.Drawing.Color.White;
	        resources.ApplyResources(this.dataWritingWarning1, "dataWritingWarning1");
	        this.dataWritingWarning1.Name = "dataWritingWarning1";
	        // 
	        // IntradayParameters
	        // 
	        resources.ApplyResources(this, "$this");
	        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	        this.BackColor = System.Drawing.Color.White;
	        this.Controls.Add(this.tableLayoutPanel1);
	        this.Name = "IntradayParameters";
	        this.ultraPanel1.ClientArea.ResumeLayout(false);
	        this.ultraPanel1.ClientArea.PerformLayout();
	        this.ultraPanel1.ResumeLayout(false);
	        this.ultraPanel1.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.comboAggregation)).EndInit();
	        this.tableLayoutPanel1.ResumeLayout(false);
	        this.tableLayoutPanel1.PerformLayout();
	        ((System.ComponentModel.ISupportInitialize)(this.gbCommon)).EndInit();
	        this.gbCommon.ResumeLayout(false);
	        this.gbCommon.PerformLayout();
	        this.ResumeLayout(false);
	        this.PerformLayout();
	    }

	    #endregion

	    #endregion

        #region ISettingsControl Members

        /// <summary>
        /// Gets the Installed Control's Settings suffix.
        /// </summary>
	    public String SettingsSuffix
	    {
            // This suffix is shared by every settings key that this control writes.
            get { return "_IntradayInput"; }
	    }

        private void OnInputChanged(object sender, EventArgs eventArgs)
        {
            DaxlInputChanged(this, EventArgs.Empty);
        }

	    /// <summary>
	    /// Event gets fired when the Instrument is changed.
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="eventArgs"></param>
	    private void OnInstrumentChanged(object sender, EventArgs eventArgs)
	    {
	        // Only InstrumentInputDataEventArgs carry the security type and symbol, so any other
	        // argument type is ignored.
	        var args = eventArgs as InstrumentInputDataEventArgs;
            // The function text is cleared only when a security type is known and the symbol
            // differs from LastSymbol, ignoring case.
            if (args != null &&
                args.SecType != SecType.None &&
                !string.Equals(args.Symbol, instrumentInputData.LastSymbol, StringComparison.InvariantCultureIgnoreCase))
            {
                this.intradayOutputOptions.TB_FUNCTIONTEXT.Value = "";
            }
	    }

	    #endregion
	
        #region IParametersControl Members

        /// <summary>
        /// Applies the State of this Control to an Excel Cell.
        /// </summary>
        /// <exception cref="InvalidOperationException">Thrown, when an Invalid state prevents the Control from Applying.</exception>
		public void ApplyChanges()
		{
            if (ExcelAddin.Instance != null)
            {
                try
                {
                    // Any exception from building the formula or writing the cell is only traced
                    // and never rethrown, so the caller sees no failure.
                    string command = GetFormulaText();

                    AppUtils.Logger.Debug("Setze Formel '" + command + "' in Zelle '" +
                                    ExcelAddin.Instance.ExcelApp.ActiveCell.get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing) +
                                    "'.");

                    // Assigning Formula writes to whichever cell is active in Excel at that
                    // moment.
                    ExcelAddin.Instance.ExcelApp.ActiveCell.Formula = command;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.WriteLine(e);
                }
            }
		}
	    /// <summary>
	    /// Returns true, if the current state of the Control is so, that it is valid to apply its state.
	    /// </summary>
	    /// <returns></returns>
	    public Boolean CanApply { get { return true; } }

        /// <summary>
        /// Returns true, if the current state of the Control is so, that it is valid to assume its state for Downloading/Processing data.
        /// </summary>
        /// <returns></returns>
        public Boolean CanAssume { get { return true; } }

	    /// <summary>
        /// Validates all of the Input of the Instrumentinput control.
        /// </summary>
        /// <returns></returns>
        public List<string> ValidateInput()
		{
			// Messages from the instrument input come first, then those from the output fields,
			// and an empty list means no complaints.
			var result = new List<string>();

            result.AddRange(this.instrumentInputData.ValidateInput());
            result.AddRange(this.intradayOutputFields.ValidateInput());

			return result;
		}

		/// <summary>
		/// Height required to view the complete user control.
		/// </summary>
        public int VisibilityHeight { get { return tableLayoutPanel1.ClientSize.Height + 60; } }

		/// <summary>
        /// Width required to view the complete user control.
        /// </summary>
        public int VisibilityWidth { get { return tableLayoutPanel1.ClientSize.Width + 20; } }

		#endregion

        #region IDaxlTreeControl implementation

        /// <summary>
        /// Disposing for resources.
        /// </summary>
        /// <param name="disposing">Indicates if it's really disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Settings are saved only on explicit disposal, and this happens before the designer
            // components are disposed.
            if (disposing)
            {
                SaveSettings();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void comboAggregation_ValueChanged(object sender, EventArgs e)
        {
            // Each property is assigned only when its value actually changes, so its setter does
            // not run for an unchanged mode.
            var current = this.intradayOutputFields.IsAggregationMode;
            // CompleteTimespan turns on aggregation mode and TickByTick turns on tick-by-tick
            // mode, while the fixed-minute intervals leave both off.
            var value = ((IntradayAggregation) this.comboAggregation.SelectedRow.Cells[0].Value).Equals(IntradayAggregation.CompleteTimespan);

            if (current != value)
            {
                this.intradayOutputFields.IsAggregationMode = value;
            }

            current = this.intradayOutputFields.IsTickByTick;
            value = ((IntradayAggregation)this.comboAggregation.SelectedRow.Cells[0].Value).Equals(IntradayAggregation.TickByTick);

            if (current != value)
            {
                this.intradayOutputFields.IsTickByTick = value;
            }

            // Revalidates the output fields under the new modes, and the returned message list is
            // discarded.
            this.intradayOutputFields.ValidateInput();
        }
    }
}
