/*
 * Provides a panel where the user picks an instrument, a date range, an aggregation and output
 * options, then turns these into a galsatoHistory2 formula that it writes into Excel's active
 * cell. The child controls raise change events, and the wizard forwards them as DaxlInputChanged
 * or InputSizeChanged so a host can refresh its preview or layout. The aggregation combo decides
 * the input mode, which is pushed to the data options and output fields and shows or hides the
 * dedicated-days panel. Settings are restored in the constructor and stored again on Dispose under
 * keys ending in SettingsSuffix. Without an ExcelAddin instance the control builds its layout but
 * wires nothing and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using MarketManager.Core;

using Galsato.DataAnalyticsXL.UI.Properties;

namespace Galsato.DataAnalyticsXL.UI.Controls
{
    using System.Data;

    using MarketManager.Data.Common;

    using Galsato.DataAnalyticsXL.Data.Web.Extensions;
    using Galsato.DataAnalyticsXL.UI.Interfaces;
    using Galsato.DataAnalyticsXL.UI.Xls;

    using Button = System.Windows.Forms.Button;
    using CheckBox = System.Windows.Forms.CheckBox;
    using Control = System.Windows.Forms.Control;
    using RadioButton = System.Windows.Forms.RadioButton;
    using TextBox = System.Windows.Forms.TextBox;

    public class HistoryWizard : UserControl, ISettingsControl, IParametersControl, IDaxlTreeControl
    {
        /// <summary>
        /// LME composite flag taken from the most recent typed instrument change event.
        /// </summary>
        private bool lmeComposite;

        /// <summary>
        /// LME warehouse flag taken from the most recent typed instrument change event.
        /// </summary>
        private bool lmeWarehouse;

        /// <summary>
        /// Backing field for HistoryInputMode; it is set to Days in the constructor and switched by
        /// the aggregation combo.
        /// </summary>
        private HistoryInputMode historyInputMode;

        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        protected internal System.Windows.Forms.ErrorProvider ErrorProvider;

        private System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(HistoryWizard));

        /// <summary>
        /// Supplies the localized display texts for the aggregation rows.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager translation =
           new System.ComponentModel.ComponentResourceManager(typeof(Galsato.DataAnalyticsXL.UI.Translations.Translations));

        private Infragistics.Win.UltraWinSchedule.UltraCalendarLook CalendarLook;

        private HistoryOutputFields historyOutputFields;

        private HistoryDataOptions historyDataOptions;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

        private Infragistics.Win.Misc.UltraGroupBox ugInstrument;

        private InstrumentInputData instrumentInputData;

        private Infragistics.Win.Misc.UltraPanel ultraPanel1;

        private Infragistics.Win.Misc.UltraLabel lbAggregation;

        private Infragistics.Win.UltraWinGrid.UltraCombo comboAggregation;

        /// <summary>
        /// Shown only while Day aggregation is selected; its text is added to the formula only in
        /// Days mode.
        /// </summary>
        private HistoryDedicatedDaysPanel historyDedicatedDaysPanel;

        private OutputOptions historyOutputOptions;

        private DataWritingWarning dataWritingWarning1;

        /// <summary>
        /// Starting with an empty delegate lets the class raise the event directly, even when
        /// nothing has subscribed.
        /// </summary>
        public event EventHandler DaxlInputChanged = delegate { };

        public event EventHandler InputSizeChanged = delegate { };

        public HistoryWizard()
        {
            this.InitializeComponent();
            if (ExcelAddin.Instance != null)
            {
                // Must run before LoadSettings, which selects a combo row by its stored index and
                // needs the rows to exist.
                this.InitAggregationMethods();

                // Starts in Days mode, which matches Day being row 0, the row
                // InitAggregationMethods selects.
                this.historyDataOptions.HistoryInputMode = HistoryInputMode.Days;
                this.HistoryInputMode = HistoryInputMode.Days;
                this.historyDedicatedDaysPanel.Height = 50;

                if (AppUtils.Settings != null)
                {
                    // Sets only the display format of the pickers; the formula text formats the
                    // dates separately.
                    this.instrumentInputData.DTP_FROM.Format = AppUtils.Settings.DateTimeFormatInfo.ShortDatePattern;
                    this.instrumentInputData.DTP_TO.Format = AppUtils.Settings.DateTimeFormatInfo.ShortDatePattern;
                }

                this.comboAggregation.ValueChanged += this.comboAggregation_ValueChanged;
                this.comboAggregation.ValueChanged +=new EventHandler(this.comboAggregation_ValueChanged);
                // Changes in the output fields only need forwarding, while instrument changes also
                // adjust other controls.
                this.historyOutputFields.OnInputStateChanged += this.OnInputChanged;
                this.instrumentInputData.OnInputStateChanged += this.OnInstrumentChanged;
                this.historyDedicatedDaysPanel.InputSizeChanged += this.OnInputSizeChanged;
                this.historyDataOptions.cbAverage.CheckedChanged += new EventHandler(this.cbAverage_CheckedChanged);

                this.LoadSettings();
                // Raised once at the end so listeners receive the state restored from settings.
                this.DaxlInputChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Averaging clears and locks the output-date checkbox. Unchecking unlocks it only when
        /// optionOther is enabled, so it follows that option's state.
        /// </summary>
        private void cbAverage_CheckedChanged(object sender, EventArgs e)
        {
            this.historyOutputFields.IsAverage = this.historyDataOptions.cbAverage.Checked;

            if (this.historyDataOptions.cbAverage.Checked)
            {
                this.historyOutputFields.CB_NON_FONDS_OUTPUT_DATE.Checked = false;
                this.historyOutputFields.CB_NON_FONDS_OUTPUT_DATE.Enabled = false;
            }
            else
            {
                this.historyOutputFields.CB_NON_FONDS_OUTPUT_DATE.Enabled =
                    this.historyOutputFields.optionOther.Enabled;
            }
        }

        private void OnInputSizeChanged(object sender, EventArgs e)
        {
            
                this.InputSizeChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Only InstrumentInputDataEventArgs carry the security type and LME flags; any other args
        /// just forward the change.
        /// </summary>
        private void OnInstrumentChanged(object sender, EventArgs eventArgs)
        {
            if (eventArgs is InstrumentInputDataEventArgs)
            {
                InstrumentInputDataEventArgs e = (InstrumentInputDataEventArgs)eventArgs;
                this.lmeComposite = e.LmeComposite;
                this.lmeWarehouse = e.LmeWarehosue;

                // Averaging is offered for every security type except Quote and Special; for those
                // two it is also unchecked.
                if (e.SecType != SecType.Quote && e.SecType != SecType.Special)
                {
                    this.historyDataOptions.cbAverage.Enabled = true;
                }
                else
                {
                    this.historyDataOptions.cbAverage.Checked = false;
                    this.historyDataOptions.cbAverage.Enabled = false;
                }

                this.historyOutputFields.UpdateAvailableFields(e.SecType, e.LmeComposite, e.LmeWarehosue, true);

                // Clears the custom function text when a known security type arrives with a new
                // symbol. The comparison ignores case, so "abc" after "ABC" keeps the text.
                if (e.SecType != SecType.Unknown
                    && !String.Equals(e.Symbol, this.instrumentInputData.LastSymbol, StringComparison.InvariantCultureIgnoreCase))
                {
                    this.historyOutputOptions.TB_FUNCTIONTEXT.Value = "";
                }
            }
            this.DaxlInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Initialisiert die Aggregationsmethoden
        /// </summary>
        private void InitAggregationMethods()
        {
            // The Id column holds the Aggregation value and the Value column its translated label.
            // Row order Day, Week, Month, Quartal, Year matters, because saved settings store a
            // row index rather than the value.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add("Id", typeof(Aggregation));
            dataTable.Columns.Add("Value", typeof(string));

            dataTable.Rows.Add(new object[] { Aggregation.Day, this.translation.GetString("AGGREGATION_DAY") });
            dataTable.Rows.Add(new object[] { Aggregation.Week, this.translation.GetString("AGGREGATION_WEEK") });
            dataTable.Rows.Add(new object[] { Aggregation.Month, this.translation.GetString("AGGREGATION_MONTH") });
            dataTable.Rows.Add(new object[] { Aggregation.Quartal, this.translation.GetString("AGGREGATION_QUARTAL") });
            dataTable.Rows.Add(new object[] { Aggregation.Year, this.translation.GetString("AGGREGATION_YEAR") });

            this.comboAggregation.DataSource = dataTable;
            this.comboAggregation.DisplayMember = dataTable.Columns[1].ColumnName;
            this.comboAggregation.ValueMember = dataTable.Columns[0].ColumnName;
            // Hides the Id column and the headers, so the dropdown shows only the labels.
            this.comboAggregation.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            this.comboAggregation.DisplayLayout.Bands[0].Columns[1].Width = 145;
            this.comboAggregation.DisplayLayout.Bands[0].ColHeadersVisible = false;
            this.comboAggregation.Rows[0].Selected = true;
        }

        /// <summary>
        /// Aktualisiert den Daxl-String des HistoryWizards
        /// </summary>
        private void OnInputChanged(object sender, EventArgs eventArgs)
        {
            this.DaxlInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Extra formula arguments, in this order: the output format fields, the dividends and
        /// corporate-actions flags as "True"/"False", one quoted string of options, then quoted
        /// function text. The option pieces are joined with no separator; for example, fill "F" and
        /// linewise "L" give "\"FL\"". When all pieces are empty the quoted string is left out, so
        /// the later arguments move forward one position.
        /// </summary>
        public List<string> AdditionalParameters
        {
            get
            {
                var q = new List<string>();
                q.AddRange(this.historyOutputFields.OutputFormatFields);
                q.Add(this.historyDataOptions.WithDividends.ToString());
                q.Add(this.historyDataOptions.WithCorporateActions.ToString());

                string fills = "";

                if ((this.historyDataOptions.HistoryInputMode == HistoryInputMode.Days))
                {
                    // The dedicated-days text is included only in Days mode, which the aggregation
                    // combo sets for Day.
                    fills += this.historyDedicatedDaysPanel.SpecialDaysDate;
                }

                if (!string.IsNullOrEmpty(this.historyDataOptions.FillOption))
                {
                    fills += this.historyDataOptions.FillOption;
                }

                if (!string.IsNullOrEmpty(this.historyOutputOptions.ClearOption))
                {
                    fills += this.historyOutputOptions.ClearOption;
                }

                if (!string.IsNullOrEmpty(this.historyOutputOptions.Linewise))
                {
                    fills += this.historyOutputOptions.Linewise;
                }

                if (!string.IsNullOrEmpty(fills))
                {
                    q.Add("\"" + fills + "\"");
                }

                if (!string.IsNullOrEmpty(this.historyOutputOptions.FunctionText))
                {
                    q.Add("\"" + this.historyOutputOptions.FunctionText + "\"");
                }

                return q;
            }
        }

        /// <summary>
        /// Each child stores its own settings. The aggregation is stored as its row index under the
        /// combo name plus SettingsSuffix, and nothing is stored when no row is selected.
        /// </summary>
        public virtual void SaveSettings()
        {
            if (ExcelAddin.Instance != null)
            {
                this.historyDedicatedDaysPanel.SaveSettings();

                this.historyOutputFields.SaveSettings();
                this.instrumentInputData.SaveSettings();
                this.historyOutputOptions.SaveSettings();
                this.historyDataOptions.SaveSettings();

                if (this.comboAggregation.SelectedRow != null)
                {
                    ExcelAddin.Instance.SaveSetting(this.comboAggregation.Name + this.SettingsSuffix, this.comboAggregation.SelectedRow.Index);
                }
            }
        }

        public virtual void LoadSettings()
        {
            if (ExcelAddin.Instance != null)
            {
                this.historyDedicatedDaysPanel.LoadSettings();

                historyOutputFields.LoadSettings();
                instrumentInputData.LoadSettings();
                this.historyOutputOptions.LoadSettings();
                this.historyDataOptions.LoadSettings();

                // Defaults to 0, the Day row, when no value is stored.
                int index = AppUtils.Settings.GetInt(this.comboAggregation.Name + this.SettingsSuffix, 0);
                if (this.comboAggregation.Rows != null)
                {
                    // A stored index at or beyond the row count falls back to the first row.
                    if (index < this.comboAggregation.Rows.Count)
                    {
                        this.comboAggregation.Rows[index].Selected = true;
                    }
                    else
                    {
                        this.comboAggregation.Rows[0].Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Virtual, so derived wizards can keep their settings under their own keys.
        /// </summary>
        public virtual string SettingsSuffix => "_HistoryInput";

        public virtual string GetFormulaText()
        {
            // Stays empty when no add-in instance exists, so ApplyChanges then has nothing to
            // write.
            string result = string.Empty;
            if (ExcelAddin.Instance != null)
            {
                char quote = '"';
                string seperator = ",";
                string outputRange = "";
                // Chooses where the result is written relative to the active cell. For the active
                // cell at column 3, row 5, the default uses column 3 and row 6, and linewise
                // output uses column 4 and row 5.
                if (!this.historyOutputOptions.CB_LINEWISE.Checked)
                {
                    outputRange = ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column) +
                                  (ExcelAddin.Instance.ExcelApp.ActiveCell.Row + 1);
                }
                else
                {
                    outputRange =
                    ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column + 1) +
                    ExcelAddin.Instance.ExcelApp.ActiveCell.Row;
                }

                // Builds
                // =galsatoHistory2("symbol","from","to",<aggregation><sort>,fill,"range"[,extra...]).
                // Both dates use Excel's local date format, so the text matches what the user's
                // Excel expects.
                result = "=" + "galsatoHistory2(" + quote + this.instrumentInputData.TB_INSTRUMENT.Text + quote + seperator + quote
                         + ((DateTime)this.instrumentInputData.DTP_FROM.Value).ToString(ExcelLocaleHelper.GetDateFormatLocal())
                         + quote + seperator + quote
                         + ((DateTime)this.instrumentInputData.DTP_TO.Value).ToString(
                             ExcelLocaleHelper.GetDateFormatLocal()) + quote + seperator
                         + this.GetAggregationString() + this.historyDataOptions.SortDescending + seperator + this.historyDataOptions.FillData + seperator + quote + outputRange + quote;

                // Appends the extra arguments joined by commas, with a leading comma; for example,
                // ["a","b"] adds ",a,b". When the list is empty only the closing parenthesis
                // follows.
                List<string> additional = this.AdditionalParameters;
                if (additional != null && additional.Count > 0)
                {
                    result += seperator;
                    for (int i = 0; i < additional.Count - 1; i++)
                    {
                        string add = additional[i];
                        result = result + add + seperator;
                    }

                    result += additional[additional.Count - 1];
                }

                result += ")";
            }

            return result;
        }

        /// <summary>
        /// Reads the hidden Id cell of the selected row and turns the Aggregation value into its
        /// description text. It depends on a row being selected, which InitAggregationMethods and
        /// LoadSettings ensure.
        /// </summary>
        private string GetAggregationString()
        {
            return ((Aggregation)this.comboAggregation.SelectedRow.Cells[0].Value).ToDescription();
        }

        private void ValuesChanged(object sender, EventArgs e)
        {
            this.DaxlInputChanged(this, EventArgs.Empty);
        }

        private void OutputOptionsChanged(object sender, EventArgs e)
        {
            this.DaxlInputChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A plain field accessor; setting it does not reach the child controls, so
        /// comboAggregation_ValueChanged sets each one itself.
        /// </summary>
        [Description("HistoryInput Mode")]
        public HistoryInputMode HistoryInputMode
        {
            get => this.historyInputMode;
            set => this.historyInputMode = value;
        }

        /// <summary>
        /// Builds the formula, logs it with the active cell's A1 address, and assigns it to that
        /// cell's Formula. Any exception is only traced, so the caller gets no failure signal.
        /// </summary>
        public void ApplyChanges()
        {
            if (ExcelAddin.Instance != null)
            {
                try
                {
                    string formelStr = this.GetFormulaText();

                    AppUtils.Logger.Debug("Setze Formel '" + formelStr + "' in Zelle '"
                                          + (ExcelAddin.Instance.ExcelApp.ActiveCell != null ? ExcelAddin.Instance.ExcelApp.ActiveCell.get_Address(ReferenceStyle: Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1) : string.Empty) + "'.");
                    ExcelAddin.Instance.ExcelApp.ActiveCell.Formula = formelStr;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine(ex);
                }
            }
        }

        #region ISettingsControl Member

        /// <summary>
        /// The wizard always reports that it can apply and assume its input.
        /// </summary>
        public bool CanApply => true;

        public bool CanAssume => true;

        #endregion

        #region IParameterControl Members

        /// <summary>
        /// Prueft die Eingabe im UserControl
        /// </summary>
        /// <returns>return im Erfolgsfall List<String>() mit Error-Strings, Erfolgsfall Count=null(es können aber Warnungen angezeigt werden)</returns>
        public List<string> ValidateInput()
        {
            List<string> errorList = new List<string>();
            errorList.AddRange(this.instrumentInputData.ValidateInput());
            errorList.AddRange(this.historyOutputFields.ValidateInput());
            return errorList;
        }
        #endregion
        #region IDaxlTreeControl
        /// <summary>
        /// The preferred size is the layout table plus fixed margins: 60 pixels in height and 20 in
        /// width.
        /// </summary>
        public int VisibilityHeight => this.tableLayoutPanel2.Height + 60;

        public int VisibilityWidth => this.tableLayoutPanel2.Width + 20;
        #endregion

        /// <summary>
        /// Day aggregation shows the dedicated-days panel and sets Days mode on the wizard, the
        /// data options and the output fields. Any other row, or no selection, hides the panel and
        /// sets Default mode on all three.
        /// </summary>
        private void comboAggregation_ValueChanged(object sender, EventArgs e)
        {
            if (this.comboAggregation.SelectedRow != null
                && ((Aggregation)this.comboAggregation.SelectedRow.Cells[0].Value).Equals(Aggregation.Day))
            {
                this.historyDedicatedDaysPanel.Visible = true;
                this.historyDataOptions.HistoryInputMode = HistoryInputMode.Days;
                this.HistoryInputMode = HistoryInputMode.Days;
                this.historyOutputFields.HistoryInputMode = HistoryInputMode.Days;
            }
            else
            {
                this.historyDedicatedDaysPanel.Visible = false;
                this.historyDataOptions.HistoryInputMode = HistoryInputMode.Default;
                this.HistoryInputMode = HistoryInputMode.Default;
                this.historyOutputFields.HistoryInputMode = HistoryInputMode.Default;
            }

            // The panel's visibility changes the needed height, so the host is told to re-measure.
            this.InputSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                // Settings are saved first, while the child controls still hold their values.
                this.SaveSettings();

                this.comboAggregation.ValueChanged -= this.comboAggregation_ValueChanged;
                this.instrumentInputData.OnInputStateChanged -= this.OnInstrumentChanged;
                this.historyDedicatedDaysPanel.InputSizeChanged -= this.OnInputSizeChanged;

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The table's rows hold the instrument group with the aggregation
        /// combo, then the dedicated days, data options, output options, output fields and the
        /// data-writing warning, in that order.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 =new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HistoryWizard));
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance gridACAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance gridGBAppearance = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance gridHeadCAppearance = new Infragistics.Win.Appearance();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.comboAggregation = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.lbAggregation = new Infragistics.Win.Misc.UltraLabel();
            this.ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.historyOutputFields = new HistoryOutputFields();
            this.historyDataOptions = new HistoryDataOptions();
            this.ugInstrument = new Infragistics.Win.Misc.UltraGroupBox();
            this.instrumentInputData = new InstrumentInputData();
            this.historyDedicatedDaysPanel = new HistoryDedicatedDaysPanel();
            this.historyOutputOptions = new OutputOptions();
            this.CalendarLook = new Infragistics.Win.UltraWinSchedule.UltraCalendarLook(this.components);
            this.dataWritingWarning1 = new Galsato.DataAnalyticsXL.UI.Controls.DataWritingWarning();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboAggregation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ugInstrument)).BeginInit();
            this.ugInstrument.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.comboAggregation);
            this.ultraPanel1.ClientArea.Controls.Add(this.lbAggregation);
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // comboAggregation
            // 
            this.comboAggregation.AllowNull = Infragistics.Win.DefaultableBoolean.False;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboAggregation.DisplayLayout.Appearance = appearance9;
            this.comboAggregation.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance10.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance10.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance10.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance10.BorderColor = System.Drawing.SystemColors.Window;
            this.comboAggregation.DisplayLayout.GroupByBox.Appearance = appearance10;
            appearance2.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboAggregation.DisplayLayout.GroupByBox.BandLabelAppearance = appearance2;
            this.comboAggregation.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance3.BackColor2 = System.Drawing.SystemColors.Control;
            appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboAggregation.DisplayLayout.GroupByBox.PromptAppearance = appearance3;
            appearance4.BackColor = System.Drawing.SystemColors.Window;
            appearance4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboAggregation.DisplayLayout.Override.ActiveCellAppearance = appearance4;
            this.comboAggregation.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboAggregation.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboAggregation.DisplayLayout.Override.CellPadding = 0;
            appearance5.BackColor = System.Drawing.SystemColors.Control;
            appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance5.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance5.BorderColor = System.Drawing.SystemColors.Window;
            this.comboAggregation.DisplayLayout.Override.GroupByRowAppearance = appearance5;
            resources.ApplyResources(appearance6, "appearance7");
            this.comboAggregation.DisplayLayout.Override.HeaderAppearance = appearance6;
            this.comboAggregation.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboAggregation.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.comboAggregation.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.comboAggregation.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboAggregation.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboAggregation.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboAggregation.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            resources.ApplyResources(this.comboAggregation, "comboAggregation");
            this.comboAggregation.Name = "comboAggregation";
            this.comboAggregation.PreferredDropDownSize = new System.Drawing.Size(145, 100);
            this.comboAggregation.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            resources.ApplyResources(appearance11, "appearance8");
            this.lbAggregation.Appearance = appearance11;
            resources.ApplyResources(this.lbAggregation, "lbAggregation");
            this.lbAggregation.Name = "lbAggregation";
            // 
            // ErrorProvider
            // 
            this.ErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.ErrorProvider.ContainerControl = this;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.historyOutputFields, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.historyDataOptions, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.ugInstrument, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.historyDedicatedDaysPanel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.historyOutputOptions, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.dataWritingWarning1, 0, 5);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // historyOutputFields
            // 
            this.historyOutputFields.BackColor = System.Drawing.Color.White;
            this.historyOutputFields.ControlContext = "History";
            resources.ApplyResources(this.historyOutputFields, "historyOutputFields");
            this.historyOutputFields.HistoryInputMode = Galsato.DataAnalyticsXL.UI.Controls.HistoryInputMode.Default;
            this.historyOutputFields.Name = "historyOutputFields";
            // 
            // historyDataOptions
            // 
            this.historyDataOptions.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.historyDataOptions, "historyDataOptions");
            this.historyDataOptions.HistoryInputMode = HistoryInputMode.Default;
            this.historyDataOptions.Name = "historyDataOptions";
            // 
            // ugInstrument
            // 
            gridACAppearance.BorderColor = System.Drawing.Color.Black;
            this.ugInstrument.Appearance = gridACAppearance;
            gridGBAppearance.BorderColor = System.Drawing.Color.Black;
            gridGBAppearance.BorderColor2 = System.Drawing.Color.Black;
            this.ugInstrument.ContentAreaAppearance = gridGBAppearance;
            this.ugInstrument.Controls.Add(this.ultraPanel1);
            this.ugInstrument.Controls.Add(this.instrumentInputData);
            resources.ApplyResources(this.ugInstrument, "ugInstrument");
            gridHeadCAppearance.BorderColor = System.Drawing.Color.Black;
            gridHeadCAppearance.BorderColor2 = System.Drawing.Color.Black;
            gridHeadCAppearance.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.ugInstrument.HeaderAppearance = gridHeadCAppearance;
            this.ugInstrument.Name = "ugInstrument";
            // 
            // instrumentInputData
            // 
            this.instrumentInputData.BackColor = System.Drawing.Color.White;
            this.instrumentInputData.ControlContext = "History";
            this.instrumentInputData.DateFrom = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
            this.instrumentInputData.DateTo = new System.DateTime(2010, 4, 29, 0, 0, 0, 0);
            this.instrumentInputData.DateToEnabled = true;
            resources.ApplyResources(this.instrumentInputData, "instrumentInputData");
            this.instrumentInputData.LastSymbol = "";
            this.instrumentInputData.Name = "instrumentInputData";
            // 
            // historyDedicatedDaysPanel
            // 
            resources.ApplyResources(this.historyDedicatedDaysPanel, "historyDedicatedDaysPanel");
            this.historyDedicatedDaysPanel.BackColor = System.Drawing.Color.White;
            this.historyDedicatedDaysPanel.Name = "historyDedicatedDaysPanel";
            // 
            // historyOutputOptions
            // 
            this.historyOutputOptions.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.historyOutputOptions, "historyOutputOptions");
            this.historyOutputOptions.Name = "historyOutputOptions";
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
            // HistoryWizard
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "HistoryWizard";
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ClientArea.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.comboAggregation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ErrorProvider)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ugInstrument)).EndInit();
            this.ugInstrument.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
