/*
 * Edits a performance calculation setting in a WinForms user control: a start point, an end point
 * and mode flags, turned into a PerformanceParameter. Each editor's change handler calls
 * InitParameter. It reads the option sets and combos, builds a new parameter, keeps it in
 * performanceParameter and shows the resulting start and end dates in the summary labels.
 * SetFieldID goes the other way, loading a parameter or field id into the controls while canInit
 * is false. The canInit flag is the shared gate: the constructor, OnLoad and
 * checkDifference_CheckedChanged clear it while they change several controls, then set it again
 * before one final rebuild. The host dialog drives the control through ButtonClicked, and
 * FieldTitle and FieldId resolve the current parameter to a performance field.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Data.Fields;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Performance
{
    /// <summary>
    /// Implements ITranslation through TranslationPrefix and IConfigDialogControl through
    /// ButtonClicked, CheckChanged and ButtonCollection.
    /// </summary>
    public class PerformanceInput: UserControl, ITranslation, IConfigDialogControl
    {
        private const string prefix = "PerformanceInput.";

        #region UI Controls

        private UltraLabel labelStartDate;
        private UltraCheckEditor checkWithDividends;
        private ThemeCalendarCombo editorDateFrom;
        private ThemeCalendarCombo editorDateTo;
        private UltraCheckEditor checkWithCorporateAction;
        private UltraCheckEditor checkWithPercentage;
        private ThemeGroupBox ultraGroupBox1;
        /// <summary>
        /// Start option values: 0 takes the absolute date from editorDateFrom, 1 an offset of
        /// txtOffset periods of comboOffset, 2 a relative start key from comboBegin. The designer
        /// lists them in the order 0, 2, 1.
        /// </summary>
        private UltraOptionSet optionSetStartTime;
        private UltraCombo comboOffset;
        private UltraNumericEditor txtOffset;
        private ThemeGroupBox ultraGroupBox2;
        /// <summary>
        /// End option values: 0 is the absolute date from editorDateTo, 1 the current day, 2 a
        /// relative end built from comboEnd or comboDifference together with uneDifference.
        /// </summary>
        private UltraOptionSet optionSetEndTime;
        private ThemeGroupBox grpBoxMode;
        private UltraCombo comboBegin;
        private UltraCombo comboEnd;
        /// <summary>
        /// Period count for the relative end, limited by the designer to 0 through 999.
        /// </summary>
        private UltraNumericEditor uneDifference;
        private UltraLabel labelMinus;
        private UltraCombo comboDifference;
        /// <summary>
        /// When checked, the relative end is entered as a count of comboDifference periods instead
        /// of comboEnd minus a difference; the state is stored in the PERFORMANCE_INPUT_EASY
        /// setting.
        /// </summary>
        private UltraCheckEditor checkDifference;
        private UltraLabel labelFromDate;
        private UltraLabel ultraLabel3;
        private UltraLabel labelToDate;
        private UltraLabel ultraLabel1;
        private ThemeGroupBox themeGroupBox1;

        #endregion

        /// <summary>
        /// Mask of mode check boxes to show; only the DisplayedMode setter applies it to the
        /// controls.
        /// </summary>
        private PerfMode displayedMode = PerfMode.Percentage | PerfMode.Dividends | PerfMode.Factors;
        /// <summary>
        /// Last parameter built by InitParameter or passed to SetFieldID; null until one of them
        /// has run.
        /// </summary>
        private PerformanceParameter performanceParameter;
        /// <summary>
        /// Gate for InitParameter: while false, it returns null and leaves performanceParameter
        /// alone, so handlers fired during bulk control updates do not build from partly set
        /// controls.
        /// </summary>
        private bool canInit = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Raised from comboOffset_ValueChanged with the period key and the offset editor, so a
        /// subscriber can adjust that editor for the chosen period.
        /// </summary>
        public event ComboOffsetChangedHandler OnComboOffsetChanged;
        public delegate void ComboOffsetChangedHandler(object value, UltraNumericEditor editor);

        /// <summary>
        /// Binds the four combos before assigning their Value, because a key such as "M" or "AM"
        /// can only select a row of a bound list. InitParameter then builds the first parameter
        /// from these defaults: start one month back from the end, end on the current day.
        /// </summary>
        public PerformanceInput()
        {
            InitializeComponent();

            // Absolute defaults: start on January 1 of the current year and end yesterday. They
            // only matter once the absolute options are chosen.
            editorDateFrom.Value = new DateTime(DateTime.Today.Year, 1, 1);
            editorDateTo.Value = DateTime.Today.AddDays(-1);
            BackColor = Color.White;

            BindComboOffset();
            BindBeginCombo();
            BindEndCombo();
            BindDifferenceCombo();

            txtOffset.NumericType = NumericType.Integer;
            txtOffset.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            // A blank prompt character keeps empty positions of the offset mask from showing a
            // placeholder.
            txtOffset.PromptChar = ' ';  

            optionSetStartTime.Value = 1;
            comboOffset.Value = "M";

            optionSetEndTime.Value = 1;   
            comboEnd.Value = "AM";

            uneDifference.Value = 1;   
            comboDifference.Value = "M";
            checkDifference.Checked = false;

            Translator.TranslateTextControls(Controls, TranslationPrefix);
            // The difference mode comes from the stored setting, with true passed to GetBool as
            // the default.
            checkDifference.Checked = AppUtils.Settings.GetBool("PERFORMANCE_INPUT_EASY", true);
            canInit = true;
            InitParameter();
            InitRelativEndItemText();
        }

        public PerformanceParameter PerformanceParameter
        {
            get { return performanceParameter; }
        }

        /// <summary>
        /// Reads the start date straight from its editor; the cast needs a DateTime there. The
        /// setter writes only when the current parameter has an absolute start, so
        /// performanceParameter must be set first. It clamps the value into the MinDate to MaxDate
        /// range of a fresh UltraDateTimeEditor, so a date before MinDate is stored as MinDate.
        /// </summary>
        private DateTime DateFrom
        {
            get
            {
                return (DateTime)editorDateFrom.Value;
            }
            set
            {
                if (performanceParameter.IsStartDateAbsolute)
                {
                    var ldateFrom = new UltraDateTimeEditor();
                    if (value <= ldateFrom.MinDate)
                        value = (DateTime)ldateFrom.MinDate;
                    if (value >= ldateFrom.MaxDate)
                        value = (DateTime)ldateFrom.MaxDate;

                    editorDateFrom.Value = value;
                }

            }
        }

        /// <summary>
        /// Same rules as DateFrom for the end date, gated by IsEndDateAbsolute.
        /// </summary>
        private DateTime DateTo
        {
            get
            {
                return (DateTime)editorDateTo.Value;
            }
            set
            {
                if (performanceParameter.IsEndDateAbsolute)
                {
                    var ldateTo = new UltraDateTimeEditor();
                    if (value <= ldateTo.MinDate)
                        value = (DateTime)ldateTo.MinDate;
                    if (value >= ldateTo.MaxDate)
                        value = (DateTime)ldateTo.MaxDate;                    
                    editorDateTo.Value = value;
                }
            }
        }

        private bool WithDividends
        {
            get
            {
                return checkWithDividends.Checked;
            }
            set
            {
                checkWithDividends.Checked = value;
            }
        }

        private bool WithCorporateAction
        {
            get
            {
                return checkWithCorporateAction.Checked;
            }
            set
            {
                checkWithCorporateAction.Checked = value;
            }
        }

        private bool WithPercentage
        {
            get
            {
                return checkWithPercentage.Checked;
            }
            set
            {
                checkWithPercentage.Checked = value;
            }
        }

        /// <summary>
        /// True when the start option is 1, the offset back from the end. The setter maps false to
        /// 0, the absolute start, and never to 2.
        /// </summary>
        private bool IsStartTimeRelative
        {
            get
            {
                return Convert.ToInt32(optionSetStartTime.Value) == 1;
            }
            set
            {
                if (value)
                    optionSetStartTime.Value = 1;
                else
                    optionSetStartTime.Value = 0;
            }
        }

        /// <summary>
        /// True when the end option is 1, the current day; assigning false leaves the option set as
        /// it is.
        /// </summary>
        private bool IsEndTimeRelative
        {
            get
            {
                return Convert.ToInt32(optionSetEndTime.Value) == 1;
            }
            set
            {
                if (value)    
                    optionSetEndTime.Value = 1;
            }
        }

        /// <summary>
        /// Returns 0 when the offset editor is null or DBNull, or holds text that does not parse as
        /// an int, because TryParse leaves lint at 0 when it fails.
        /// </summary>
        private int StartTimeOffset
        {
            get
            {
                int lint = 0;
                if (txtOffset.Value != null && txtOffset.Value != DBNull.Value)
                    int.TryParse(txtOffset.Value.ToString(), out lint);

                return lint;
            }
            set
            {
                txtOffset.Value = value;
            }
        }

        /// <summary>
        /// Combines the three check boxes into flags over PerfMode.Default, e.g. dividends and
        /// percentage checked give Default | Dividends | Percentage. The setter tests each flag on
        /// its own, so flags other than these three are dropped.
        /// </summary>
        private PerfMode PerfMode
        {
            get
            {
                PerfMode lpm = PerfMode.Default;

                if (WithDividends)
                    lpm = lpm | PerfMode.Dividends;

                if (WithCorporateAction)
                    lpm = lpm | PerfMode.Factors;

                if (WithPercentage)
                    lpm = lpm | PerfMode.Percentage;

                return lpm;
            }
            set
            {

                WithDividends = (value & PerfMode.Dividends) == PerfMode.Dividends;
                WithCorporateAction = (value & PerfMode.Factors) == PerfMode.Factors;
                WithPercentage = (value & PerfMode.Percentage) == PerfMode.Percentage;
            }
        }

        /// <summary>
        /// Stores the mask and shows only the check boxes whose flag is in it. A hidden box keeps
        /// its checked state and still feeds PerfMode.
        /// </summary>
        public PerfMode DisplayedMode
        {
            get { return displayedMode; }
            set
            {
                displayedMode = value;

                checkWithDividends.Visible = (value & PerfMode.Dividends) == PerfMode.Dividends;
                checkWithCorporateAction.Visible = (value & PerfMode.Factors) == PerfMode.Factors;
                checkWithPercentage.Visible = (value & PerfMode.Percentage) == PerfMode.Percentage;
            }
        }

        #region ITranslation Members
        /// <summary>
        /// Key prefix passed to Translator.TranslateTextControls in the constructor.
        /// </summary>
        public string TranslationPrefix
        {
            get { return "QUOTELIST_PERFORMANCE_INPUT_"; }
        }
        #endregion

        /// <summary>
        /// Builds a fresh PerformanceParameter from the controls, makes it current, copies the mode
        /// flags and refreshes the date labels. The combo branches read Cells[0] of the selected
        /// row, the hidden key column, so the chosen option needs a selected row.
        /// </summary>
        public PerformanceParameter InitParameter()
        {
            if (canInit)
            {
                PerformanceParameter lperframamce = new PerformanceParameter();
                switch (Convert.ToInt32(optionSetStartTime.Value))
                {
                    case 0:
                        lperframamce.DateStart = (DateTime)editorDateFrom.Value;
                        break;
                    case 1:
                        // The offset start key is the count followed by the period key: txtOffset
                        // 3 with comboOffset on "M" gives "3M".
                        lperframamce.StartOffset = txtOffset.Value.ToString() +
                                                   comboOffset.SelectedRow.Cells[0].Value.ToString();
                        break;
                    case 2:
                        lperframamce.RelativeStartKey = comboBegin.SelectedRow.Cells[0].Value.ToString();
                        break;
                }

                switch (Convert.ToInt32(optionSetEndTime.Value))
                {
                    case 0:
                        lperframamce.IsCurrentDay = false;
                        lperframamce.DateEnd = (DateTime)editorDateTo.Value;
                        break;
                    case 1:
                        lperframamce.IsCurrentDay = true;
                        break;
                    case 2:
                        lperframamce.IsCurrentDay = false;
                        // In difference mode the count is raised by one and the key starts with
                        // "A" plus the period: uneDifference 1 with "M" gives "AM-2M". Otherwise
                        // comboEnd's key is used as is: "AQ" with 1 and "M" gives "AQ-1M".
                        var ldifference = checkDifference.Checked ? (int)uneDifference.Value + 1 : (int)uneDifference.Value;
                        var lstrEnd = checkDifference.Checked ? "A" + comboDifference.SelectedRow.Cells[0].Value.ToString() : comboEnd.SelectedRow.Cells[0].Value.ToString();
                        lperframamce.RelativeEndKey = lstrEnd + "-" + ldifference + comboDifference.SelectedRow.Cells[0].Value.ToString();
                        break;
                }

                performanceParameter = lperframamce;
                // Mode is set after the switches because each call starts from a new parameter.
                performanceParameter.Mode = PerfMode;
                SetFromToDate();
                return performanceParameter;
            }

            return null;
        }

        /// <summary>
        /// Formats GetStartDate and GetEndDate of the current parameter as dates into the summary
        /// labels; performanceParameter must not be null.
        /// </summary>
        private void SetFromToDate()
        {
            labelFromDate.Text = DateTimeField.GetString(performanceParameter.GetStartDate(), DateTimeField.DateTimeDisplayType.Date);
            labelToDate.Text = DateTimeField.GetString(performanceParameter.GetEndDate(), DateTimeField.DateTimeDisplayType.Date);
        }

        /// <summary>
        /// False while SetFieldID writes the controls. While it is false,
        /// checkDifference_CheckedChanged neither stores the setting nor copies end offsets back
        /// from the parameter.
        /// </summary>
        private bool setProperty = true;
        /// <summary>
        /// Builds the parameter from a field id through the PerformanceParameter constructor and
        /// loads it.
        /// </summary>
        public void SetFieldID(string fieldId)
        {
            SetFieldID(new PerformanceParameter(fieldId));
        }

        /// <summary>
        /// Loads a parameter into the controls; null is ignored. The given object becomes
        /// performanceParameter as is. With canInit cleared, the ValueChanged handlers raised by
        /// these assignments do not replace it, and no rebuild runs at the end.
        /// </summary>
        public void SetFieldID (PerformanceParameter performanceParameter)
        {
            if (performanceParameter != null)
            {
                canInit = false;
                setProperty = false;
                this.performanceParameter = performanceParameter;

                #region Setzen der Perfomances spezifischen Controls

                PerfMode = performanceParameter.Mode;

                // An offset start takes priority over a relative start; if neither applies, the
                // absolute date option is used.
                if (performanceParameter.IsOffsetedStart)
                    optionSetStartTime.Value = 1;
                else if (performanceParameter.IsRelativeStart)
                    optionSetStartTime.Value = 2;
                else
                    optionSetStartTime.Value = 0;

                // The current day takes priority over a relative end; if neither applies, the
                // absolute end date is used.
                if (performanceParameter.IsCurrentDay)
                    optionSetEndTime.Value = 1;
                else if (performanceParameter.IsRelativeEnd)
                    optionSetEndTime.Value = 2;
                else
                    optionSetEndTime.Value = 0;

                if (performanceParameter.IsOffsetedStart)
                {
                    // Period key and count are set separately, matching the "3M" form
                    // InitParameter builds.
                    comboOffset.Value = performanceParameter.GetStartOffsetPeriodToString();
                    StartTimeOffset = performanceParameter.StartOffsetValue;
                }

                if (performanceParameter.IsRelativeStart)
                    comboBegin.Value = performanceParameter.RelativeStartKey;

                if (performanceParameter.IsRelativeEnd)
                {
                    comboEnd.Value = performanceParameter.ActualPeriod;
                    // An end offset of zero leaves the difference editor and period combo at their
                    // previous values.
                    if (performanceParameter.EndOffsetValue > 0)
                    {
                        uneDifference.Value = performanceParameter.EndOffsetValue;
                        comboDifference.Value = performanceParameter.GetEndOffsetPeriodToString();
                    }
                }
                #endregion 

                // The date setters write only for an absolute start or end, so relative parameters
                // keep the editors' earlier dates.
                DateFrom = performanceParameter.DateStart;
                DateTo = performanceParameter.DateEnd;
                canInit = true;
                setProperty = true;
            }
        }

        /// <summary>
        /// Each read asks the application's field server for the performance field matching the
        /// current parameter and returns its name.
        /// </summary>
        public string FieldTitle
        {
            get
            {
                var lfmd = MainUi.Instance.DataCore.FieldServer.GetPerformanceField(performanceParameter);
                return lfmd.Name;
            }
        }

        /// <summary>
        /// Looked up the same way as FieldTitle, returning the field's id.
        /// </summary>
        public string FieldId
        {
            get
            {
                var lfmd = MainUi.Instance.DataCore.FieldServer.GetPerformanceField(performanceParameter);
                return lfmd.Id;
            }
        }

        #region "Init Ui"
        /// <summary>
        /// Binde das Combo für Starten Datum mit Offset
        /// </summary>
        private void BindComboOffset()
        {
            // Keys are the period codes D, W, M, Q and Y used in offset strings; the values are
            // translated captions.
            var bindingSource = new BindingSource();
            // Setting the item type first gives the binding source Key and Value columns before
            // rows are added.
            bindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("D", AppUtils.Translations["PerformanceInput.Tage"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("W", AppUtils.Translations["PerformanceInput.Wochen"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("M", AppUtils.Translations["PerformanceInput.Monate"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("Q", AppUtils.Translations["PerformanceInput.Quartale"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("Y", AppUtils.Translations["PerformanceInput.Jahre"]));

            comboOffset.DataSource = bindingSource;
            comboOffset.DataBind();

            // Verberge die Keyspalte
            comboOffset.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            // With the key column hidden and headers off, the dropdown shows only captions across
            // its full width. ValueMember Key lets Value be set and read as the code.
            comboOffset.DisplayLayout.Bands[0].ColHeadersVisible = false;
            comboOffset.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            comboOffset.ValueMember = "Key";
            comboOffset.DisplayMember = "Value";
        }

        /// <summary>
        /// Binde das Combo für Starten Datum als relatives Datum
        /// </summary>
        private void BindBeginCombo()
        {
            // Relative start keys; unlike the offset combo, the first row, DTD, is preselected so
            // a row is selected before any value is assigned.
            var bindingSource = new BindingSource();
            bindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);

            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("DTD", AppUtils.Translations["PerformanceInput.Tagesbeginn"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("WTD", AppUtils.Translations["PerformanceInput.Wochenbeginn"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("MTD", AppUtils.Translations["PerformanceInput.Monatsbeginn"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("QTD", AppUtils.Translations["PerformanceInput.Quartalbeginn"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("YTD", AppUtils.Translations["PerformanceInput.Jahresbeginn"]));

            comboBegin.DataSource = bindingSource;
            comboBegin.DataBind();

            // Versteckte die Key Spalte
            comboBegin.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            comboBegin.DisplayLayout.Bands[0].ColHeadersVisible = false;
            comboBegin.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            comboBegin.ValueMember = "Key";
            comboBegin.DisplayMember = "Value";
            comboBegin.SelectedRow = comboBegin.Rows[0];
        }

        /// <summary>
        /// Binde das Combo für Endes Datum als relatives Datum
        /// </summary>
        private void BindEndCombo()
        {

            // End keys AD to AY share the "A" prefix that difference mode builds from the period
            // code in InitParameter. Captions come through Translator.Translation, and the first
            // row is preselected.
            var bindingSource = new BindingSource();
            bindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);

            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("AD", Translator.Translation("PerformanceInput.Ende des akt Tages")));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("AW", Translator.Translation("PerformanceInput.Ende der akt Woche")));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("AM", Translator.Translation("PerformanceInput.Ende des akt Monats")));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("AQ", Translator.Translation("PerformanceInput.Ende des akt Quartals")));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("AY", Translator.Translation("PerformanceInput.Ende des akt Jahres")));


            comboEnd.DataSource = bindingSource;
            comboEnd.DataBind();

            // Versteckte die Key Spalte
            comboEnd.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            comboEnd.DisplayLayout.Bands[0].ColHeadersVisible = false;
            comboEnd.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;

            comboEnd.ValueMember = "Key";
            comboEnd.DisplayMember = "Value";
            comboEnd.SelectedRow = comboEnd.Rows[0];
        }

        /// <summary>
        /// Binde das Combo für Endes Datum als relatives Datum
        /// </summary>
        private void BindDifferenceCombo()
        {

            // Same period codes as the offset combo; its value also sets the caption of end option
            // 2 through InitRelativEndItemText.
            var bindingSource = new BindingSource();
            bindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);

            bindingSource.DataSource = typeof(System.Collections.Generic.KeyValuePair<string, string>);
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("D", AppUtils.Translations["PerformanceInput.Tage"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("W", AppUtils.Translations["PerformanceInput.Wochen"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("M", AppUtils.Translations["PerformanceInput.Monate"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("Q", AppUtils.Translations["PerformanceInput.Quartale"]));
            bindingSource.List.Add(new System.Collections.Generic.KeyValuePair<string, string>("Y", AppUtils.Translations["PerformanceInput.Jahre"]));


            comboDifference.DataSource = bindingSource;

            comboDifference.DataBind();     

            // Verbergen der Key-Spalte
            comboDifference.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            comboDifference.DisplayLayout.Bands[0].ColHeadersVisible = false;
            comboDifference.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;  

            comboDifference.ValueMember = "Key";
            comboDifference.DisplayMember = "Value";
        }
        #endregion

        /// <summary>
        /// Fills each combo or option set still without a value with a default while canInit is
        /// false, and resets the difference count to 1. If a parameter is already held, e.g. one
        /// passed to SetFieldID before the control was shown, it is loaded into the controls again;
        /// otherwise a new one is built.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            canInit = false;

            if (comboOffset.Value == null)
                comboOffset.Value = "M";
            if (comboEnd.Value == null)
                comboEnd.Value = "AM";
            if (comboBegin.Value == null)
                comboBegin.Value = "YTD";                       
            uneDifference.Value = 1;
            if (comboDifference.Value == null)
                comboDifference.Value = "M";

            if (optionSetStartTime.Value == null)  
                optionSetStartTime.Value = 1;   
            if (optionSetEndTime.Value == null)
                optionSetEndTime.Value = 1;              
            
            canInit = true;
            if (performanceParameter != null)
            {
                SetFieldID(performanceParameter);
                SetFromToDate();
            }
            else
                InitParameter();              
            
            checkDifference.Checked = AppUtils.Settings.GetBool("PERFORMANCE_INPUT_EASY", true);
            // Called directly because assigning Checked raises CheckedChanged only when the state
            // changes, yet the layout and caption must match on load.
            checkDifference_CheckedChanged(this, EventArgs.Empty);
         } 

        /// <summary>
        /// Disables the start editors, then enables only those of the chosen option. A null or
        /// DBNull value leaves comboBegin as it was and the rest disabled.
        /// </summary>
        void optionSetStartTime_ValueChanged(object sender, EventArgs e)
        {
            comboOffset.Enabled = txtOffset.Enabled = labelStartDate.Enabled = false;
            editorDateFrom.Enabled = false;

            if (optionSetStartTime.Value != null && optionSetStartTime.Value != DBNull.Value)
            {
                switch (Convert.ToInt32(optionSetStartTime.Value))
                {
                    case 0:
                        editorDateFrom.Enabled = true;
                        comboBegin.Enabled = false;
                        break;
                    case 1:
                        comboOffset.Enabled = txtOffset.Enabled = labelStartDate.Enabled = true;
                        comboBegin.Enabled = false;
                        break;
                    case 2:
                        comboBegin.Enabled = true;
                        break;
                }
            }

            InitParameter();
        }

        /// <summary>
        /// A missing end option is forced to 1, the current day, before the switch. Only option 2
        /// enables the relative end editors.
        /// </summary>
        void optionSetEndTime_ValueChanged(object sender, EventArgs e)
        {
            if (optionSetEndTime.Value == null || optionSetEndTime.Value == DBNull.Value)
                optionSetEndTime.Value = 1;

            switch (Convert.ToInt32(optionSetEndTime.Value))
            {
                case 0:
                    editorDateTo.Enabled = true;
                    comboEnd.Enabled = false;
                    checkDifference.Enabled = false;
                    comboDifference.Enabled = false;
                    uneDifference.Enabled = false;
                    break;
                case 1:
                    editorDateTo.Enabled = false;
                    comboEnd.Enabled = false;
                    checkDifference.Enabled = false;
                    comboDifference.Enabled = false;
                    uneDifference.Enabled = false;
                    break;
                case 2:
                    editorDateTo.Enabled = false;
                    comboEnd.Enabled = true;
                    checkDifference.Enabled = true;
                    comboDifference.Enabled = true;
                    uneDifference.Enabled = true;
                    break;
            }
            InitParameter();
        }

        /// <summary>
        /// A cleared period falls back to "M". The handler is detached around that assignment so it
        /// does not run again for it. Subscribers get the final key before the rebuild.
        /// </summary>
        void comboOffset_ValueChanged(object sender, EventArgs e)
        {
            if (comboOffset.Value == null)
            {
                comboOffset.ValueChanged -= comboOffset_ValueChanged;
                comboOffset.Value = "M";
                comboOffset.ValueChanged += comboOffset_ValueChanged;
            }

            //Ereignis an oberste Schicht weiterleiten
            if (OnComboOffsetChanged != null)
                OnComboOffsetChanged(comboOffset.Value, txtOffset);

            InitParameter();
        }

        /// <summary>
        /// Clears canInit while it swaps the relative end layout, so the value changes below do not
        /// rebuild the parameter, then rebuilds once at the end.
        /// </summary>
        void checkDifference_CheckedChanged(object sender, EventArgs e)
        {
            canInit = false;
            InitRelativEndItemText();
            // The moved controls take comboEnd's Y so the row stays aligned in both layouts.
            var y = comboEnd.Location.Y;

            if (checkDifference.Checked)
            {
                comboEnd.Visible = false;
                labelMinus.Visible = false;
                ultraLabel1.Visible = true;

                // Difference mode: the count takes comboEnd's place, the period combo follows with
                // a 1 pixel overlap, and the caption label starts 5 pixels after both.
                uneDifference.Location = new Point(comboEnd.Location.X, y);
                comboDifference.Location = new Point(uneDifference.Location.X + uneDifference.Width - 1, y);
                ultraLabel1.Location = new Point(uneDifference.Location.X + uneDifference.Width + comboDifference.Width + 5, y);
            }
            else
            {

                comboEnd.Visible = true;
                labelMinus.Visible = true;
                ultraLabel1.Visible = false;

                // Classic mode puts the count and period combo back at fixed X positions after the
                // minus label.
                uneDifference.Location = new Point(158, y);
                comboDifference.Location = new Point(205, y);
            }

            if (comboEnd.Value == null)
                comboEnd.Value = "AM";

            // Skipped while SetFieldID is loading.
            if (this.setProperty)
            {
                AppUtils.Settings["PERFORMANCE_INPUT_EASY"] = checkDifference.Checked.ToString();

                if (performanceParameter != null)
                {
                    // The count shows one less when checked because InitParameter adds one in that
                    // mode. An EndOffsetValue of 2 shows as 1 checked and 2 unchecked; 0 stays 0
                    // through Math.Max.
                    if (!checkDifference.Checked)
                    {
                        if (!string.IsNullOrEmpty(performanceParameter.ActualPeriod))
                            comboEnd.Value = performanceParameter.ActualPeriod;
                        uneDifference.Value = performanceParameter.EndOffsetValue;
                    }
                    else
                        uneDifference.Value = Math.Max(performanceParameter.EndOffsetValue - 1, 0);
                }
            }

            canInit = true;
            InitParameter();
        }

        /// <summary>
        /// Sets the caption of end option 2 to match the mode. In difference mode the caption names
        /// the previous period of comboDifference; otherwise a generic relative caption is used. A
        /// key other than D, W, M, Q or Y leaves ls empty and the caption unchanged.
        /// </summary>
        private void InitRelativEndItemText()
        {
            if (comboDifference.Value == null)
                comboDifference.Value = "M";

            var ls = "";
            if (checkDifference.Checked)
            {
                switch (comboDifference.Value.ToString())
                {
                    case "M":
                        ls = Translator.Translation("PerformanceInput.Relativ zum Ende des Vormonats");
                        break;
                    case "Y":
                        ls = Translator.Translation("PerformanceInput.Relativ zum Ende des Vorjahres");
                        break;
                    case "D":
                        ls = Translator.Translation("PerformanceInput.Relativ zu gestern");
                        break;
                    case "Q":
                        ls = Translator.Translation("PerformanceInput.Relativ zum Ende des Vorquartals");
                        break;
                    case "W":
                        ls = Translator.Translation("PerformanceInput.Relativ zum Ende des Vorwoche");
                        break;
                }
            }
            else
            {
                ls = Translator.Translation("PerformanceInput.Relativ zu");
            }

            if (!string.IsNullOrEmpty(ls))
                optionSetEndTime.Items[2].DisplayText = ls;
        }

        /// <summary>
        /// Shared handler for editors whose change only needs a rebuild: both date editors,
        /// txtOffset, uneDifference, comboBegin and comboEnd.
        /// </summary>
        private void ValueChanged(object sender, EventArgs e)
        {
            InitParameter();
        }

        /// <summary>
        /// The period also changes the option caption, so the caption is updated before the
        /// rebuild.
        /// </summary>
        private void comboDifference_ValueChanged(object sender, EventArgs e)
        {
            InitRelativEndItemText();
            InitParameter();
        }

        /// <summary>
        /// Matches "OK" case-insensitively by upper-casing the id, so the host reads a parameter
        /// built from the final state; other ids do nothing here.
        /// </summary>
        public void ButtonClicked(string buttonId)
        {
            if (buttonId.ToUpper() == "OK")
                InitParameter();
        }

        /// <summary>
        /// The host's check state needs no reaction here.
        /// </summary>
        public void CheckChanged(bool isChecked)
        {
        }

        /// <summary>
        /// Offers the host dialog the predefined OK and Cancel buttons.
        /// </summary>
        public System.Collections.Generic.ICollection<CustomButtonDefinition> ButtonCollection
        {
            get { return CustomButtonDefinition.Sets.OkCancel; }
        }

        /// <summary>
        /// Detaches the comboOffset handler before disposing the designer components; both steps
        /// run only when disposing and components is not null.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                if (this.comboOffset != null)
                    this.comboOffset.ValueChanged -= new System.EventHandler(this.comboOffset_ValueChanged);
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
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance50 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance23 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance27 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance32 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance33 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance34 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance35 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance36 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance37 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance38 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance39 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance40 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance41 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance42 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance43 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance44 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem5 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem6 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.Appearance appearance45 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance46 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance47 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance48 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance49 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance51 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance52 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance53 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance54 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance55 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance56 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueListItem valueListItem7 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem8 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem9 = new Infragistics.Win.ValueListItem();
            this.themeGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.labelFromDate = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.labelToDate = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox2 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.checkDifference = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.comboDifference = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.labelMinus = new Infragistics.Win.Misc.UltraLabel();
            this.comboEnd = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.uneDifference = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.editorDateTo = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.optionSetEndTime = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.comboBegin = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.labelStartDate = new Infragistics.Win.Misc.UltraLabel();
            this.comboOffset = new Infragistics.Win.UltraWinGrid.UltraCombo();
            this.txtOffset = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.editorDateFrom = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.optionSetStartTime = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.grpBoxMode = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.checkWithCorporateAction = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkWithDividends = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.checkWithPercentage = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).BeginInit();
            this.themeGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).BeginInit();
            this.ultraGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkDifference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboDifference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDifference)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editorDateTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBegin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editorDateFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetStartTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxMode)).BeginInit();
            this.grpBoxMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithCorporateAction)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithDividends)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithPercentage)).BeginInit();
            this.SuspendLayout();
            // 
            // themeGroupBox1
            // 
            this.themeGroupBox1.BodyHeight = 62;
            this.themeGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.themeGroupBox1.Controls.Add(this.labelFromDate);
            this.themeGroupBox1.Controls.Add(this.ultraLabel3);
            this.themeGroupBox1.Controls.Add(this.labelToDate);
            this.themeGroupBox1.Location = new System.Drawing.Point(312, 131);
            this.themeGroupBox1.Name = "themeGroupBox1";
            this.themeGroupBox1.Size = new System.Drawing.Size(300, 81);
            this.themeGroupBox1.TabIndex = 17;
            this.themeGroupBox1.Text = "Ausgewählter Zeitraum";
            // 
            // labelFromDate
            // 
            appearance1.TextHAlignAsString = "Right";
            appearance1.TextVAlignAsString = "Middle";
            this.labelFromDate.Appearance = appearance1;
            this.labelFromDate.Location = new System.Drawing.Point(70, 35);
            this.labelFromDate.Name = "labelFromDate";
            this.labelFromDate.Size = new System.Drawing.Size(71, 23);
            this.labelFromDate.TabIndex = 15;
            this.labelFromDate.Text = "01.01.2011  ";
            // 
            // ultraLabel3
            // 
            appearance11.TextHAlignAsString = "Center";
            appearance11.TextVAlignAsString = "Middle";
            this.ultraLabel3.Appearance = appearance11;
            this.ultraLabel3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ultraLabel3.Location = new System.Drawing.Point(147, 35);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(13, 23);
            this.ultraLabel3.TabIndex = 13;
            this.ultraLabel3.Text = "-";
            // 
            // labelToDate
            // 
            appearance50.TextHAlignAsString = "Left";
            appearance50.TextVAlignAsString = "Middle";
            this.labelToDate.Appearance = appearance50;
            this.labelToDate.Location = new System.Drawing.Point(168, 35);
            this.labelToDate.Name = "labelToDate";
            this.labelToDate.Size = new System.Drawing.Size(82, 23);
            this.labelToDate.TabIndex = 16;
            this.labelToDate.Text = "31.03.2011  ";
            // 
            // ultraGroupBox2
            // 
            this.ultraGroupBox2.BodyHeight = 108;
            this.ultraGroupBox2.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.ultraGroupBox2.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox2.Controls.Add(this.checkDifference);
            this.ultraGroupBox2.Controls.Add(this.comboDifference);
            this.ultraGroupBox2.Controls.Add(this.labelMinus);
            this.ultraGroupBox2.Controls.Add(this.comboEnd);
            this.ultraGroupBox2.Controls.Add(this.uneDifference);
            this.ultraGroupBox2.Controls.Add(this.editorDateTo);
            this.ultraGroupBox2.Controls.Add(this.optionSetEndTime);
            this.ultraGroupBox2.Location = new System.Drawing.Point(312, 4);
            this.ultraGroupBox2.Name = "ultraGroupBox2";
            this.ultraGroupBox2.Size = new System.Drawing.Size(300, 127);
            this.ultraGroupBox2.TabIndex = 11;
            this.ultraGroupBox2.Text = "Endzeitpunkt auswählen";
            // 
            // ultraLabel1
            // 
            appearance2.TextVAlignAsString = "Middle";
            this.ultraLabel1.Appearance = appearance2;
            this.ultraLabel1.Location = new System.Drawing.Point(158, 76);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(114, 21);
            this.ultraLabel1.TabIndex = 13;
            this.ultraLabel1.Text = "in die Vergangenheit";
            this.ultraLabel1.Visible = false;
            // 
            // checkDifference
            // 
            this.checkDifference.Location = new System.Drawing.Point(278, 78);
            this.checkDifference.Name = "checkDifference";
            this.checkDifference.Size = new System.Drawing.Size(16, 13);
            this.checkDifference.TabIndex = 9;
            this.checkDifference.CheckedChanged += new System.EventHandler(this.checkDifference_CheckedChanged);
            // 
            // comboDifference
            // 
            appearance3.BackColor = System.Drawing.SystemColors.Window;
            appearance3.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboDifference.DisplayLayout.Appearance = appearance3;
            this.comboDifference.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboDifference.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance4.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance4.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance4.BorderColor = System.Drawing.SystemColors.Window;
            this.comboDifference.DisplayLayout.GroupByBox.Appearance = appearance4;
            appearance5.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboDifference.DisplayLayout.GroupByBox.BandLabelAppearance = appearance5;
            this.comboDifference.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance6.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance6.BackColor2 = System.Drawing.SystemColors.Control;
            appearance6.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance6.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboDifference.DisplayLayout.GroupByBox.PromptAppearance = appearance6;
            this.comboDifference.DisplayLayout.MaxColScrollRegions = 1;
            this.comboDifference.DisplayLayout.MaxRowScrollRegions = 1;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            appearance7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboDifference.DisplayLayout.Override.ActiveCellAppearance = appearance7;
            appearance8.BackColor = System.Drawing.SystemColors.Highlight;
            appearance8.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboDifference.DisplayLayout.Override.ActiveRowAppearance = appearance8;
            this.comboDifference.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboDifference.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            this.comboDifference.DisplayLayout.Override.CardAreaAppearance = appearance9;
            appearance10.BorderColor = System.Drawing.Color.Silver;
            appearance10.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboDifference.DisplayLayout.Override.CellAppearance = appearance10;
            this.comboDifference.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboDifference.DisplayLayout.Override.CellPadding = 0;
            appearance12.BackColor = System.Drawing.SystemColors.Control;
            appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance12.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance12.BorderColor = System.Drawing.SystemColors.Window;
            this.comboDifference.DisplayLayout.Override.GroupByRowAppearance = appearance12;
            appearance13.TextHAlignAsString = "Left";
            this.comboDifference.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.comboDifference.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboDifference.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance14.BackColor = System.Drawing.SystemColors.Window;
            appearance14.BorderColor = System.Drawing.Color.Silver;
            this.comboDifference.DisplayLayout.Override.RowAppearance = appearance14;
            this.comboDifference.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance15.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboDifference.DisplayLayout.Override.TemplateAddRowAppearance = appearance15;
            this.comboDifference.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboDifference.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboDifference.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboDifference.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboDifference.Location = new System.Drawing.Point(205, 97);
            this.comboDifference.MaximumSize = new System.Drawing.Size(300, 22);
            this.comboDifference.MinimumSize = new System.Drawing.Size(0, 22);
            this.comboDifference.Name = "comboDifference";
            this.comboDifference.Size = new System.Drawing.Size(89, 22);
            this.comboDifference.TabIndex = 12;
            this.comboDifference.ValueChanged += new System.EventHandler(this.comboDifference_ValueChanged);
            // 
            // labelMinus
            // 
            appearance27.TextHAlignAsString = "Center";
            this.labelMinus.Appearance = appearance27;
            this.labelMinus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMinus.Location = new System.Drawing.Point(149, 101);
            this.labelMinus.Margin = new System.Windows.Forms.Padding(0);
            this.labelMinus.Name = "labelMinus";
            this.labelMinus.Size = new System.Drawing.Size(9, 22);
            this.labelMinus.TabIndex = 11;
            this.labelMinus.Text = "-";
            // 
            // comboEnd
            // 
            appearance16.TextVAlignAsString = "Middle";
            this.comboEnd.Appearance = appearance16;
            appearance17.BackColor = System.Drawing.SystemColors.Window;
            appearance17.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboEnd.DisplayLayout.Appearance = appearance17;
            this.comboEnd.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboEnd.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance18.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance18.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance18.BorderColor = System.Drawing.SystemColors.Window;
            this.comboEnd.DisplayLayout.GroupByBox.Appearance = appearance18;
            appearance20.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboEnd.DisplayLayout.GroupByBox.BandLabelAppearance = appearance20;
            this.comboEnd.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance21.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance21.BackColor2 = System.Drawing.SystemColors.Control;
            appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance21.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboEnd.DisplayLayout.GroupByBox.PromptAppearance = appearance21;
            this.comboEnd.DisplayLayout.MaxColScrollRegions = 1;
            this.comboEnd.DisplayLayout.MaxRowScrollRegions = 1;
            appearance22.BackColor = System.Drawing.SystemColors.Window;
            appearance22.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboEnd.DisplayLayout.Override.ActiveCellAppearance = appearance22;
            appearance23.BackColor = System.Drawing.SystemColors.Highlight;
            appearance23.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboEnd.DisplayLayout.Override.ActiveRowAppearance = appearance23;
            this.comboEnd.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboEnd.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance24.BackColor = System.Drawing.SystemColors.Window;
            this.comboEnd.DisplayLayout.Override.CardAreaAppearance = appearance24;
            appearance25.BorderColor = System.Drawing.Color.Silver;
            appearance25.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboEnd.DisplayLayout.Override.CellAppearance = appearance25;
            this.comboEnd.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboEnd.DisplayLayout.Override.CellPadding = 0;
            appearance26.BackColor = System.Drawing.SystemColors.Control;
            appearance26.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance26.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance26.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance26.BorderColor = System.Drawing.SystemColors.Window;
            this.comboEnd.DisplayLayout.Override.GroupByRowAppearance = appearance26;
            appearance28.TextHAlignAsString = "Left";
            this.comboEnd.DisplayLayout.Override.HeaderAppearance = appearance28;
            this.comboEnd.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboEnd.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance29.BackColor = System.Drawing.SystemColors.Window;
            appearance29.BorderColor = System.Drawing.Color.Silver;
            this.comboEnd.DisplayLayout.Override.RowAppearance = appearance29;
            this.comboEnd.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance30.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboEnd.DisplayLayout.Override.TemplateAddRowAppearance = appearance30;
            this.comboEnd.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboEnd.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboEnd.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboEnd.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboEnd.Location = new System.Drawing.Point(7, 97);
            this.comboEnd.MaximumSize = new System.Drawing.Size(300, 22);
            this.comboEnd.MinimumSize = new System.Drawing.Size(0, 22);
            this.comboEnd.Name = "comboEnd";
            this.comboEnd.Size = new System.Drawing.Size(141, 22);
            this.comboEnd.TabIndex = 9;
            this.comboEnd.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // uneDifference
            // 
            this.uneDifference.AutoSize = false;
            this.uneDifference.Location = new System.Drawing.Point(159, 97);
            this.uneDifference.MaskInput = "nnn";
            this.uneDifference.MaximumSize = new System.Drawing.Size(49, 22);
            this.uneDifference.MaxValue = 999;
            this.uneDifference.MinimumSize = new System.Drawing.Size(20, 22);
            this.uneDifference.MinValue = 0;
            this.uneDifference.Name = "uneDifference";
            this.uneDifference.PromptChar = ' ';
            this.uneDifference.Size = new System.Drawing.Size(47, 22);
            this.uneDifference.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.uneDifference.TabIndex = 7;
            this.uneDifference.Value = 1;
            this.uneDifference.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // editorDateTo
            // 
            this.editorDateTo.Enabled = false;
            this.editorDateTo.IsError = false;
            this.editorDateTo.IsHighlighted = false;
            this.editorDateTo.Location = new System.Drawing.Point(158, 24);
            this.editorDateTo.Name = "editorDateTo";
            this.editorDateTo.NonAutoSizeHeight = 21;
            this.editorDateTo.Size = new System.Drawing.Size(136, 21);
            this.editorDateTo.TabIndex = 4;
            this.editorDateTo.Value = new System.DateTime(2009, 7, 28, 0, 0, 0, 0);
            this.editorDateTo.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // optionSetEndTime
            // 
            this.optionSetEndTime.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = 0;
            valueListItem1.DisplayText = "UNIVERSAL.Absolut";
            valueListItem2.DataValue = 1;
            valueListItem2.DisplayText = "Jetzt";
            valueListItem3.DataValue = 2;
            valueListItem3.DisplayText = " Relativ zu heute";
            this.optionSetEndTime.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2,
            valueListItem3});
            this.optionSetEndTime.ItemSpacingVertical = 10;
            this.optionSetEndTime.Location = new System.Drawing.Point(7, 22);
            this.optionSetEndTime.Name = "optionSetEndTime";
            this.optionSetEndTime.Size = new System.Drawing.Size(269, 73);
            this.optionSetEndTime.TabIndex = 4;
            this.optionSetEndTime.ValueChanged += new System.EventHandler(this.optionSetEndTime_ValueChanged);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.BodyHeight = 108;
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.ultraGroupBox1.Controls.Add(this.comboBegin);
            this.ultraGroupBox1.Controls.Add(this.labelStartDate);
            this.ultraGroupBox1.Controls.Add(this.comboOffset);
            this.ultraGroupBox1.Controls.Add(this.txtOffset);
            this.ultraGroupBox1.Controls.Add(this.editorDateFrom);
            this.ultraGroupBox1.Controls.Add(this.optionSetStartTime);
            this.ultraGroupBox1.Location = new System.Drawing.Point(4, 4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(300, 127);
            this.ultraGroupBox1.TabIndex = 10;
            this.ultraGroupBox1.Text = "Startzeitpunkt auswählen";
            // 
            // comboBegin
            // 
            appearance31.BackColor = System.Drawing.SystemColors.Window;
            appearance31.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboBegin.DisplayLayout.Appearance = appearance31;
            this.comboBegin.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboBegin.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance32.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance32.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance32.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance32.BorderColor = System.Drawing.SystemColors.Window;
            this.comboBegin.DisplayLayout.GroupByBox.Appearance = appearance32;
            appearance33.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboBegin.DisplayLayout.GroupByBox.BandLabelAppearance = appearance33;
            this.comboBegin.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance34.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance34.BackColor2 = System.Drawing.SystemColors.Control;
            appearance34.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance34.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboBegin.DisplayLayout.GroupByBox.PromptAppearance = appearance34;
            this.comboBegin.DisplayLayout.MaxColScrollRegions = 1;
            this.comboBegin.DisplayLayout.MaxRowScrollRegions = 1;
            appearance35.BackColor = System.Drawing.SystemColors.Window;
            appearance35.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboBegin.DisplayLayout.Override.ActiveCellAppearance = appearance35;
            appearance36.BackColor = System.Drawing.SystemColors.Highlight;
            appearance36.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboBegin.DisplayLayout.Override.ActiveRowAppearance = appearance36;
            this.comboBegin.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboBegin.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance37.BackColor = System.Drawing.SystemColors.Window;
            this.comboBegin.DisplayLayout.Override.CardAreaAppearance = appearance37;
            appearance38.BorderColor = System.Drawing.Color.Silver;
            appearance38.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboBegin.DisplayLayout.Override.CellAppearance = appearance38;
            this.comboBegin.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboBegin.DisplayLayout.Override.CellPadding = 0;
            appearance39.BackColor = System.Drawing.SystemColors.Control;
            appearance39.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance39.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance39.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance39.BorderColor = System.Drawing.SystemColors.Window;
            this.comboBegin.DisplayLayout.Override.GroupByRowAppearance = appearance39;
            appearance40.TextHAlignAsString = "Left";
            this.comboBegin.DisplayLayout.Override.HeaderAppearance = appearance40;
            this.comboBegin.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboBegin.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance41.BackColor = System.Drawing.SystemColors.Window;
            appearance41.BorderColor = System.Drawing.Color.Silver;
            this.comboBegin.DisplayLayout.Override.RowAppearance = appearance41;
            this.comboBegin.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance42.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboBegin.DisplayLayout.Override.TemplateAddRowAppearance = appearance42;
            this.comboBegin.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboBegin.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboBegin.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboBegin.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboBegin.Location = new System.Drawing.Point(130, 49);
            this.comboBegin.Name = "comboBegin";
            this.comboBegin.Size = new System.Drawing.Size(163, 22);
            this.comboBegin.TabIndex = 8;
            this.comboBegin.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // labelStartDate
            // 
            appearance43.TextVAlignAsString = "Middle";
            this.labelStartDate.Appearance = appearance43;
            this.labelStartDate.Location = new System.Drawing.Point(14, 95);
            this.labelStartDate.Name = "labelStartDate";
            this.labelStartDate.Size = new System.Drawing.Size(63, 19);
            this.labelStartDate.TabIndex = 1;
            // 
            // comboOffset
            // 
            appearance44.BackColor = System.Drawing.SystemColors.Window;
            appearance44.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.comboOffset.DisplayLayout.Appearance = appearance44;
            this.comboOffset.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.comboOffset.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance45.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance45.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance45.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance45.BorderColor = System.Drawing.SystemColors.Window;
            this.comboOffset.DisplayLayout.GroupByBox.Appearance = appearance45;
            appearance46.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboOffset.DisplayLayout.GroupByBox.BandLabelAppearance = appearance46;
            this.comboOffset.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance47.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance47.BackColor2 = System.Drawing.SystemColors.Control;
            appearance47.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance47.ForeColor = System.Drawing.SystemColors.GrayText;
            this.comboOffset.DisplayLayout.GroupByBox.PromptAppearance = appearance47;
            this.comboOffset.DisplayLayout.MaxColScrollRegions = 1;
            this.comboOffset.DisplayLayout.MaxRowScrollRegions = 1;
            appearance48.BackColor = System.Drawing.SystemColors.Window;
            appearance48.ForeColor = System.Drawing.SystemColors.ControlText;
            this.comboOffset.DisplayLayout.Override.ActiveCellAppearance = appearance48;
            appearance49.BackColor = System.Drawing.SystemColors.Highlight;
            appearance49.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.comboOffset.DisplayLayout.Override.ActiveRowAppearance = appearance49;
            this.comboOffset.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.comboOffset.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance51.BackColor = System.Drawing.SystemColors.Window;
            this.comboOffset.DisplayLayout.Override.CardAreaAppearance = appearance51;
            appearance52.BorderColor = System.Drawing.Color.Silver;
            appearance52.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.comboOffset.DisplayLayout.Override.CellAppearance = appearance52;
            this.comboOffset.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.comboOffset.DisplayLayout.Override.CellPadding = 0;
            appearance53.BackColor = System.Drawing.SystemColors.Control;
            appearance53.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance53.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance53.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance53.BorderColor = System.Drawing.SystemColors.Window;
            this.comboOffset.DisplayLayout.Override.GroupByRowAppearance = appearance53;
            appearance54.TextHAlignAsString = "Left";
            this.comboOffset.DisplayLayout.Override.HeaderAppearance = appearance54;
            this.comboOffset.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.comboOffset.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance55.BackColor = System.Drawing.SystemColors.Window;
            appearance55.BorderColor = System.Drawing.Color.Silver;
            this.comboOffset.DisplayLayout.Override.RowAppearance = appearance55;
            this.comboOffset.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance56.BackColor = System.Drawing.SystemColors.ControlLight;
            this.comboOffset.DisplayLayout.Override.TemplateAddRowAppearance = appearance56;
            this.comboOffset.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.comboOffset.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.comboOffset.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.comboOffset.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            this.comboOffset.Location = new System.Drawing.Point(130, 97);
            this.comboOffset.MaximumSize = new System.Drawing.Size(155, 22);
            this.comboOffset.MinimumSize = new System.Drawing.Size(163, 22);
            this.comboOffset.Name = "comboOffset";
            this.comboOffset.Size = new System.Drawing.Size(163, 22);
            this.comboOffset.TabIndex = 7;
            this.comboOffset.ValueChanged += new System.EventHandler(this.comboOffset_ValueChanged);
            // 
            // txtOffset
            // 
            this.txtOffset.AutoSize = false;
            this.txtOffset.Location = new System.Drawing.Point(82, 97);
            this.txtOffset.MaximumSize = new System.Drawing.Size(49, 23);
            this.txtOffset.MaxValue = 99;
            this.txtOffset.MinimumSize = new System.Drawing.Size(20, 22);
            this.txtOffset.MinValue = 1;
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.PromptChar = ' ';
            this.txtOffset.Size = new System.Drawing.Size(49, 22);
            this.txtOffset.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.txtOffset.TabIndex = 6;
            this.txtOffset.Value = 1;
            this.txtOffset.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // editorDateFrom
            // 
            this.editorDateFrom.Enabled = false;
            this.editorDateFrom.IsError = false;
            this.editorDateFrom.IsHighlighted = false;
            this.editorDateFrom.Location = new System.Drawing.Point(130, 24);
            this.editorDateFrom.Name = "editorDateFrom";
            this.editorDateFrom.NonAutoSizeHeight = 21;
            this.editorDateFrom.Size = new System.Drawing.Size(163, 21);
            this.editorDateFrom.TabIndex = 3;
            this.editorDateFrom.Value = new System.DateTime(2009, 7, 28, 0, 0, 0, 0);
            this.editorDateFrom.ValueChanged += new System.EventHandler(this.ValueChanged);
            // 
            // optionSetStartTime
            // 
            this.optionSetStartTime.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem4.DataValue = 0;
            valueListItem4.DisplayText = "UNIVERSAL.Absolut";
            valueListItem5.DataValue = 2;
            valueListItem5.DisplayText = "Relativbeginn";
            valueListItem6.DataValue = 1;
            valueListItem6.DisplayText = "Zeitraum vom Endzeitpunkt in die Vergangenheit";
            this.optionSetStartTime.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem4,
            valueListItem5,
            valueListItem6});
            this.optionSetStartTime.ItemSpacingVertical = 10;
            this.optionSetStartTime.Location = new System.Drawing.Point(7, 22);
            this.optionSetStartTime.Name = "optionSetStartTime";
            this.optionSetStartTime.Size = new System.Drawing.Size(285, 73);
            this.optionSetStartTime.TabIndex = 4;
            this.optionSetStartTime.ValueChanged += new System.EventHandler(this.optionSetStartTime_ValueChanged);
            // 
            // grpBoxMode
            // 
            this.grpBoxMode.BodyHeight = 62;
            this.grpBoxMode.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
            this.grpBoxMode.Controls.Add(this.checkWithCorporateAction);
            this.grpBoxMode.Controls.Add(this.checkWithDividends);
            this.grpBoxMode.Controls.Add(this.checkWithPercentage);
            this.grpBoxMode.Location = new System.Drawing.Point(4, 131);
            this.grpBoxMode.Name = "grpBoxMode";
            this.grpBoxMode.Size = new System.Drawing.Size(300, 81);
            this.grpBoxMode.TabIndex = 12;
            this.grpBoxMode.Text = "Modus";
            // 
            // checkWithCorporateAction
            // 
            this.checkWithCorporateAction.Location = new System.Drawing.Point(7, 38);
            this.checkWithCorporateAction.Name = "checkWithCorporateAction";
            this.checkWithCorporateAction.Size = new System.Drawing.Size(285, 20);
            this.checkWithCorporateAction.TabIndex = 7;
            this.checkWithCorporateAction.Text = "Mit Kapitalmassnahmen";
            // 
            // checkWithDividends
            // 
            this.checkWithDividends.Location = new System.Drawing.Point(7, 18);
            this.checkWithDividends.Name = "checkWithDividends";
            this.checkWithDividends.Size = new System.Drawing.Size(285, 20);
            this.checkWithDividends.TabIndex = 2;
            this.checkWithDividends.Text = "Mit Dividenden";
            // 
            // checkWithPercentage
            // 
            this.checkWithPercentage.Location = new System.Drawing.Point(7, 58);
            this.checkWithPercentage.Name = "checkWithPercentage";
            this.checkWithPercentage.Size = new System.Drawing.Size(286, 20);
            this.checkWithPercentage.TabIndex = 8;
            this.checkWithPercentage.Text = "Prozentual";
            // 
            // PerformanceInput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.themeGroupBox1);
            this.Controls.Add(this.ultraGroupBox2);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.grpBoxMode);
            this.Name = "PerformanceInput";
            this.Size = new System.Drawing.Size(616, 216);
            ((System.ComponentModel.ISupportInitialize)(this.themeGroupBox1)).EndInit();
            this.themeGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox2)).EndInit();
            this.ultraGroupBox2.ResumeLayout(false);
            this.ultraGroupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkDifference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboDifference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.uneDifference)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editorDateTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.comboBegin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editorDateFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.optionSetStartTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpBoxMode)).EndInit();
            this.grpBoxMode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkWithCorporateAction)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithDividends)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkWithPercentage)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion 
    }
}
