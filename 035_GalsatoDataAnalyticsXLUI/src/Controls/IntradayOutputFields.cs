/*
 * Builds a WinForms settings panel of Infragistics check boxes for three columns, trade, bid and
 * ask, and turns the selection into the argument text of a spreadsheet formula. Each column has
 * one three-state parent box above seven child boxes. Ticking a child recomputes its parent
 * through GetCheckState, and ticking a parent copies its value onto the enabled, visible children.
 * Each direction detaches the handlers of the other while it writes, so changes don't bounce back
 * and forth. Two flags shape the output: IsAggregationMode changes the function name, the argument
 * layout and the settings keys, and IsTickByTick swaps which children are shown. Any change raises
 * OnInputStateChanged, and SaveSettings and LoadSettings keep the boxes in the add-in's settings
 * store.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Galsato.DataAnalyticsXL.Data.Web.Parameters;
using Galsato.DataAnalyticsXL.UI.Translations;
using Galsato.DataAnalyticsXL.UI.Xls;

namespace Galsato.DataAnalyticsXL.UI.Controls {
    /// <summary>
    /// The control has two independent switches, aggregation mode and tick-by-tick mode. Both only
    /// change which children are enabled or visible and how they are read; every child box is
    /// created in every mode.
    /// </summary>
    public class IntradayOutputFields : UserControl, Galsato.DataAnalyticsXL.UI.Interfaces.ISettingsControl {
        /// <summary>
        /// Backing field for IsAggregationMode. Several getters read this field directly instead of
        /// the property, so writes should go through the setter, which also updates the boxes.
        /// </summary>
        private bool isAggregationMode;
        /// <summary>
        /// Backing field for IsTickByTick. Its value is read at output time, so a hidden child that
        /// is still checked adds nothing to the format strings.
        /// </summary>
        private bool isTickByTick;

        /// <summary>
        /// Designer container, disposed in Dispose when present.
        /// </summary>
        private System.ComponentModel.IContainer components;
        protected internal Infragistics.Win.Misc.UltraGroupBox G_OUTPUT;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// The three public parent boxes are set to ThreeState in InitializeComponent. Their
        /// CheckState is derived from their children, or loaded from settings, and is never set on
        /// its own.
        /// </summary>
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK;
        public Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID;
        private Infragistics.Win.Misc.UltraPanel ultraPanel2;
        /// <summary>
        /// Children of the trade column. Visibility depends on IsTickByTick: OPEN, HIGH and LOW
        /// show only when it is false, and HIGHLOW only when it is true.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_HIGHLOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_VOLUME;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_CLOSE;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_LOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_HIGH;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_OPEN;
        /// <summary>
        /// The TIME children are protected rather than private, and they are the only children left
        /// without a Tag by the designer. In aggregation mode they are forced unchecked and
        /// disabled.
        /// </summary>
        protected Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_TRADE_OUTPUT_FORMAT_TIME;
        private Infragistics.Win.Misc.UltraPanel ultraPanel3;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_HIGHLOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_VOLUME;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_CLOSE;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_LOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_HIGH;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_OPEN;
        protected Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_BID_OUTPUT_FORMAT_TIME;
        private Infragistics.Win.Misc.UltraPanel ultraPanel4;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_HIGHLOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_VOLUME;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_CLOSE;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_LOW;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_HIGH;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_OPEN;
        protected Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ASK_OUTPUT_FORMAT_TIME;

        /// <summary>
        /// Resource manager for this control's own resources. InitializeComponent builds a local
        /// one of the same type for the layout.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntradayOutputFields));
        /// <summary>
        /// Used only by ValidateInput to look up the localized error text.
        /// </summary>
        private System.ComponentModel.ComponentResourceManager translations = new System.ComponentModel.ComponentResourceManager(typeof(Translations.Translations));

        /// <summary>
        /// Child lists, one per column, filled in a fixed order: TIME, OPEN, HIGH, LOW, CLOSE,
        /// VOLUME, HIGHLOW. That order sets the order of tags in GetSelectedFieldsString. The lists
        /// must be filled before any Append or Remove call, since those walk the lists.
        /// </summary>
        private List<Infragistics.Win.UltraWinEditors.UltraCheckEditor> tradeControls = new System.Collections.Generic.List<Infragistics.Win.UltraWinEditors.UltraCheckEditor>();
        private List<Infragistics.Win.UltraWinEditors.UltraCheckEditor> bidControls = new System.Collections.Generic.List<Infragistics.Win.UltraWinEditors.UltraCheckEditor>();
        private List<Infragistics.Win.UltraWinEditors.UltraCheckEditor> askControls = new System.Collections.Generic.List<Infragistics.Win.UltraWinEditors.UltraCheckEditor>();

        /// <summary>
        /// The order of steps matters. Controls must exist before the lists are filled, and the
        /// lists must be filled before child handlers are attached. Parent handlers come last, so
        /// the designer's initial Checked values cause no cascades.
        /// </summary>
        public IntradayOutputFields() {
            this.InitializeComponent();
            this.InitializeTradeControls();
            this.InitializeBidControls();
            this.InitializeAskControls();
            this.AppendTradeEventHandler();
            this.AppendBidEventHandler();
            this.AppendAskEventHandler();

            this.CB_TRADE.CheckedChanged += this.CB_TRADE_CheckedValueChanged;
            this.CB_BID.CheckedChanged += this.CB_BID_CheckedValueChanged;
            this.CB_ASK.CheckedChanged += this.CB_ASK_CheckedValueChanged;
            this.ValidateInput();
        }

        /// <summary>
        /// Chains to the default constructor first, so all lists and handlers exist when the
        /// IsTickByTick setter hides boxes and recomputes the parents.
        /// </summary>
        public IntradayOutputFields(bool isTickByTick) : this() {
            this.IsTickByTick = isTickByTick;
        }

        #region Accessors

        /// <summary>
        /// Picks between two formula function names by mode alone. GetOutputFormatFields must be
        /// built in the same mode, because the two functions take different argument layouts.
        /// </summary>
        public string GetFunctionName() {
            if (this.IsAggregationMode) {
                return "galsatoIntradayHistoryAggregated";
            }
            return "galsatoIntradayHistory2";
        }

        public bool IsAggregationMode {
            get {
                return this.isAggregationMode;
            }
            // Turning the mode on forces all TIME children unchecked and disables TIME and
            // HIGHLOW. Turning it off only re-enables them; the TIME boxes stay unchecked until
            // the user or LoadSettings sets them again.
            set {
                this.isAggregationMode = value;
                if (this.isAggregationMode) {
                    // Removing a newly created delegate works because delegates compare equal by
                    // target and method. The TIME handlers are detached so that the three forced
                    // unchecks below don't each recompute a parent and raise OnInputStateChanged.
                    this.CB_TRADE_OUTPUT_FORMAT_TIME.CheckedChanged -= new System.EventHandler(this.tradeOutputChanged);
                    this.CB_BID_OUTPUT_FORMAT_TIME.CheckedChanged -= new System.EventHandler(this.bidOutputChanged);
                    this.CB_ASK_OUTPUT_FORMAT_TIME.CheckedChanged -= new System.EventHandler(this.askOutputChanged);

                    this.CB_ASK_OUTPUT_FORMAT_TIME.Checked = false;
                    this.CB_BID_OUTPUT_FORMAT_TIME.Checked = false;
                    this.CB_TRADE_OUTPUT_FORMAT_TIME.Checked = false;

                    this.CB_TRADE_OUTPUT_FORMAT_TIME.CheckedChanged += new System.EventHandler(this.tradeOutputChanged);
                    this.CB_BID_OUTPUT_FORMAT_TIME.CheckedChanged += new System.EventHandler(this.bidOutputChanged);
                    this.CB_ASK_OUTPUT_FORMAT_TIME.CheckedChanged += new System.EventHandler(this.askOutputChanged);
                }
                // Disabled children drop out of GetCheckState, parent propagation and
                // GetSelectedFieldsString. In aggregation mode, TIME and HIGHLOW therefore never
                // reach the aggregated field list.
                this.CB_ASK_OUTPUT_FORMAT_TIME.Enabled = !value;
                this.CB_BID_OUTPUT_FORMAT_TIME.Enabled = !value;
                this.CB_TRADE_OUTPUT_FORMAT_TIME.Enabled = !value;

                this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Enabled = !value;
                this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Enabled = !value;
                this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Enabled = !value;

                // Each parent is recomputed from its remaining enabled, visible children. These
                // assignments keep the parent handlers attached, unlike SetCheckStateAsk and its
                // siblings.
                this.CB_ASK.CheckState = GetCheckState(askControls);
                this.CB_BID.CheckState = GetCheckState(bidControls);
                this.CB_TRADE.CheckState = GetCheckState(tradeControls);
            }
        }

        public bool IsTickByTick {
            get {
                return this.isTickByTick;
            }
            // The mode is applied only through Visible; Checked values are left as they are. The
            // OutputFormat getters test the flag again, so a hidden but checked OPEN, HIGH, LOW or
            // HIGHLOW adds nothing.
            set {
                this.isTickByTick = value;
                this.CB_TRADE_OUTPUT_FORMAT_OPEN.Visible = !this.isTickByTick;
                this.CB_TRADE_OUTPUT_FORMAT_HIGH.Visible = !this.isTickByTick;
                this.CB_TRADE_OUTPUT_FORMAT_LOW.Visible = !this.isTickByTick;
                this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Visible = this.isTickByTick;

                this.CB_BID_OUTPUT_FORMAT_OPEN.Visible = !this.isTickByTick;
                this.CB_BID_OUTPUT_FORMAT_HIGH.Visible = !this.isTickByTick;
                this.CB_BID_OUTPUT_FORMAT_LOW.Visible = !this.isTickByTick;
                this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Visible = this.isTickByTick;

                this.CB_ASK_OUTPUT_FORMAT_OPEN.Visible = !this.isTickByTick;
                this.CB_ASK_OUTPUT_FORMAT_HIGH.Visible = !this.isTickByTick;
                this.CB_ASK_OUTPUT_FORMAT_LOW.Visible = !this.isTickByTick;
                this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Visible = this.isTickByTick;

                // Recomputation is needed because GetCheckState counts only visible children, so a
                // hidden unchecked box no longer makes its parent indeterminate.
                this.CB_ASK.CheckState = GetCheckState(askControls);
                this.CB_BID.CheckState = GetCheckState(bidControls);
                this.CB_TRADE.CheckState = GetCheckState(tradeControls);
            }
        }

        /// <summary>
        /// Reads the active cell of the running spreadsheet application, so it needs
        /// ExcelAddin.Instance and its ActiveCell to be available. The result is an argument list
        /// without surrounding parentheses.
        /// </summary>
        public string GetOutputFormatFields(bool isLinewise) {
            char c = '"';
            string delimiter = ",";
            // Linewise output points one column to the right on the same row; otherwise it points
            // one row down in the same column. Example: the active cell is column 3, row 5, and
            // GetColumnLetter(4) gives D. Linewise gives D5; non-linewise gives the letter for
            // column 3 followed by 6.
            string colLetterSimplified = isLinewise ? ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column + 1) : ExcelHelper.GetColumnLetter(ExcelAddin.Instance.ExcelApp.ActiveCell.Column);
            string rowSimplified = isLinewise ? colLetterSimplified + (ExcelAddin.Instance.ExcelApp.ActiveCell.Row) : colLetterSimplified + (ExcelAddin.Instance.ExcelApp.ActiveCell.Row+1);

            string fields = "";
            if (!this.isAggregationMode) {
                // The booleans are formatted by C# as True or False. Example: trade and ask
                // ticked, bid not, target D5. The text starts as True,False,True,"D5".
                fields = this.CB_TRADE.Checked + delimiter + this.CB_BID.Checked + delimiter + this.CB_ASK.Checked + delimiter
                                    + c + rowSimplified + c;

                // Outside aggregation mode, this list holds the three quoted format strings for
                // trade, bid and ask, in that order.
                List<string> additionalParameters = this.AdditionalParameters;

                // The items are joined with commas after the target cell. Example:
                // True,False,True,"D5","<trade>","<bid>","<ask>", where each <> stands for that
                // column's format string.
                if (additionalParameters != null && additionalParameters.Count > 0) {
                    fields = fields + delimiter;

                    for (int i = 0; i < additionalParameters.Count - 1; i++) {
                        fields = fields + additionalParameters[i] + delimiter;
                    }
                    fields = fields + additionalParameters[additionalParameters.Count - 1];
                } else {
                    // Without extra parameters, three bare commas keep the same argument
                    // positions, each left empty.
                    fields = fields + delimiter + delimiter + delimiter;
                }


            } else {
                // Aggregation layout: only the quoted target cell and the quoted semicolon list of
                // tags. Example: "D5","OT;CT;VB". The three parent booleans are not passed.
                fields = c + rowSimplified + c + delimiter + c + this.GetSelectedFieldsString() + c;
            }

            return fields;
        }

        /// <summary>
        /// Counts as an error only when all three parents are Unchecked. An Indeterminate parent
        /// counts as a selection. An empty list means the input is valid.
        /// </summary>
        public List<string> ValidateInput() {
            List<string> errorList = new List<string>();
            if (this.CB_TRADE.CheckState == CheckState.Unchecked && this.CB_BID.CheckState == CheckState.Unchecked && this.CB_ASK.CheckState == CheckState.Unchecked) {
                errorList.Add(this.translations.GetString("ERROR_FIELDS_NO_SELECTION"));
            }

            return errorList;
        }

        #endregion

        #region Private Methods

        private void InitializeTradeControls() {
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_TIME);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_OPEN);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_HIGH);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_LOW);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_CLOSE);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_VOLUME);
            this.tradeControls.Add(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW);
        }

        private void InitializeBidControls() {
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_TIME);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_OPEN);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_HIGH);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_LOW);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_CLOSE);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_VOLUME);
            this.bidControls.Add(this.CB_BID_OUTPUT_FORMAT_HIGHLOW);
        }

        private void InitializeAskControls() {
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_TIME);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_OPEN);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_HIGH);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_LOW);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_CLOSE);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_VOLUME);
            this.askControls.Add(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW);
        }

        /// <summary>
        /// Each Append has a matching Remove, and they are used in pairs around bulk writes, so
        /// each child holds at most one copy of its handler.
        /// </summary>
        private void AppendTradeEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.tradeControls) {
                control.CheckedChanged += new System.EventHandler(this.tradeOutputChanged);
            }
        }

        private void RemoveTradeEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.tradeControls) {
                control.CheckedChanged -= new System.EventHandler(this.tradeOutputChanged);
            }
        }

        private void AppendBidEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.bidControls) {
                control.CheckedChanged += new System.EventHandler(this.bidOutputChanged);
            }
        }

        private void RemoveBidEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.bidControls) {
                control.CheckedChanged -= new System.EventHandler(this.bidOutputChanged);
            }
        }

        private void AppendAskEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.askControls) {
                control.CheckedChanged += new System.EventHandler(this.askOutputChanged);
            }
        }

        private void RemoveAskEventHandler() {
            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.askControls) {
                control.CheckedChanged -= new System.EventHandler(this.askOutputChanged);
            }
        }

        /// <summary>
        /// Builds a new list on every read. Outside aggregation mode it holds three quoted strings;
        /// in aggregation mode it holds one unquoted tag list.
        /// </summary>
        public List<string> AdditionalParameters {
            get {
                List<string> parameters = new List<string>();

                if (!this.isAggregationMode) {
                    parameters.Add("\"" + this.OutputFormatTrade + "\"");
                    parameters.Add("\"" + this.OutputFormatBid + "\"");
                    parameters.Add("\"" + this.OutputFormatAsk + "\"");
                } else {
                    parameters.Add(this.GetSelectedFieldsString());
                }

                return parameters;
            }
        }

        /// <summary>
        /// Concatenates the Tag of every enabled, checked child: trade first, then bid, then ask,
        /// each in list order. Visibility is not checked here. Example: trade OPEN and CLOSE plus
        /// bid VOLUME give "OT;CT;VB;", and the trailing separator is cut to "OT;CT;VB".
        /// </summary>
        private string GetSelectedFieldsString() {
            string fields = "";

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor editor in tradeControls) {
                if (editor.Enabled && editor.Checked) {
                    fields += editor.Tag + ";";
                }
            }

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor editor in bidControls) {
                if (editor.Enabled && editor.Checked) {
                    fields += editor.Tag + ";";
                }
            }

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor editor in askControls) {
                if (editor.Enabled && editor.Checked) {
                    fields += editor.Tag + ";";
                }
            }
            // The trim needs at least one character. With nothing selected the result is an empty
            // string, which becomes "" in the formula.
            if(fields.Length > 0) {
                return fields.Substring(0, fields.Length - 1);
            } else {
                return "";
            }
        }

        /// <summary>
        /// Appends IntradayParameterSet constants in a fixed order, TIME, OPEN, HIGH, LOW, CLOSE,
        /// VOLUME, HIGHLOW, filtered by both Checked and the tick-by-tick flag. Example:
        /// tick-by-tick with everything checked yields
        /// TimeOutput+CloseOutput+VolumeOutput+HighLowOutput. Enabled is not checked here.
        /// </summary>
        private string OutputFormatTrade {
            get {
                string outputFormat = string.Empty;

                if (this.CB_TRADE_OUTPUT_FORMAT_TIME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.TimeOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_OPEN.Checked && !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.OpenOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_HIGH.Checked && !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_LOW.Checked && !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.LowOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.CloseOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.VolumeOutput;
                }

                if (this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Checked && this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighLowOutput;
                }

                return outputFormat;
            }
        }

        /// <summary>
        /// Same rules and order as OutputFormatTrade, applied to the bid children.
        /// </summary>
        private string OutputFormatBid {
            get {
                string outputFormat = string.Empty;

                if (this.CB_BID_OUTPUT_FORMAT_TIME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.TimeOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_OPEN.Checked && !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.OpenOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_HIGH.Checked & !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_LOW.Checked & !this.isTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.LowOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_CLOSE.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.CloseOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_VOLUME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.VolumeOutput;
                }

                if (this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Checked && this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighLowOutput;
                }

                return outputFormat;
            }
        }

        /// <summary>
        /// Same rules and order as OutputFormatTrade, applied to the ask children.
        /// </summary>
        private string OutputFormatAsk {
            get {
                string outputFormat = string.Empty;

                if (this.CB_ASK_OUTPUT_FORMAT_TIME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.TimeOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_OPEN.Checked && !this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.OpenOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_HIGH.Checked && !this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_LOW.Checked && !this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.LowOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_CLOSE.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.CloseOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_VOLUME.Checked) {
                    outputFormat = outputFormat + IntradayParameterSet.VolumeOutput;
                }

                if (this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Checked && this.IsTickByTick) {
                    outputFormat = outputFormat + IntradayParameterSet.HighLowOutput;
                }

                return outputFormat;
            }
        }

        /// <summary>
        /// Aggregates only children that are both enabled and visible. All counted children checked
        /// gives Checked, some gives Indeterminate, and none gives Unchecked. If no child counts at
        /// all, checkBool stays true and the result is Checked.
        /// </summary>
        private CheckState GetCheckState(List<Infragistics.Win.UltraWinEditors.UltraCheckEditor> checkboxList) {
            bool checkBool = true;
            bool anyChecked = false;
            for (int i = 0; i < checkboxList.Count; i++) {
                // Example: tick-by-tick hides OPEN, HIGH and LOW. If only OPEN is unchecked, every
                // counted child is checked and the parent shows Checked.
                if (checkboxList[i].Enabled && checkboxList[i].Visible) {
                    checkBool = checkBool && checkboxList[i].Checked;
                    anyChecked = anyChecked || checkboxList[i].Checked;
                }
            }

            if (!checkBool) {
                if (anyChecked) {
                    return CheckState.Indeterminate;
                } else {
                    return CheckState.Unchecked;
                }
            } else {
                return CheckState.Checked;
            }

        }

        /// <summary>
        /// The parent handler is detached while the parent is set. Otherwise, unchecking one child
        /// would make the parent Indeterminate, and the parent handler would copy its Checked value
        /// back onto all children, undoing the partial selection.
        /// </summary>
        private void SetCheckStateAsk() {
            this.CB_ASK.CheckedChanged -= new System.EventHandler(this.CB_ASK_CheckedValueChanged);
            this.CB_ASK.CheckState = GetCheckState(askControls);
            this.CB_ASK.CheckedChanged += new System.EventHandler(this.CB_ASK_CheckedValueChanged);

            // Raised after every child-driven recomputation, so subscribers hear about each single
            // child click.
            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        private void SetCheckStateTrade() {
            this.CB_TRADE.CheckedChanged -= new System.EventHandler(this.CB_TRADE_CheckedValueChanged);
            this.CB_TRADE.CheckState = GetCheckState(tradeControls);
            this.CB_TRADE.CheckedChanged += new System.EventHandler(this.CB_TRADE_CheckedValueChanged);

            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        private void SetCheckStateBid() {
            this.CB_BID.CheckedChanged -= new System.EventHandler(this.CB_BID_CheckedValueChanged);
            this.CB_BID.CheckState = GetCheckState(bidControls);
            this.CB_BID.CheckedChanged += new System.EventHandler(this.CB_BID_CheckedValueChanged);

            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised whenever a column's selection changes, either from a child click or from a parent
        /// click. A subscriber can call ValidateInput again in response.
        /// </summary>
        public event InputStateChanged OnInputStateChanged;

        public delegate void InputStateChanged(object sender, System.EventArgs eventArgs);

        /// <summary>
        /// The parent is recomputed from its children on every child change.
        /// </summary>
        private void tradeOutputChanged(object sender, System.EventArgs e) {
            this.SetCheckStateTrade();
        }

        /// <summary>
        /// Bid and ask counterparts of tradeOutputChanged.
        /// </summary>
        private void bidOutputChanged(object sender, System.EventArgs e) {
            this.SetCheckStateBid();
        }

        private void askOutputChanged(object sender, System.EventArgs e) {
            this.SetCheckStateAsk();
        }

        /// <summary>
        /// Child handlers are removed first, so setting each child doesn't recompute the parent
        /// halfway through and overwrite the value being copied.
        /// </summary>
        private void CB_TRADE_CheckedValueChanged(object sender, EventArgs e) {
            RemoveTradeEventHandler();
            // The sender is expected to be the parent box this handler is attached to. Its Checked
            // value is copied to the children.
            Infragistics.Win.UltraWinEditors.UltraCheckEditor editor = (sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor);

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.tradeControls) {
                // Disabled or hidden children keep their value. For example, in aggregation mode
                // the forced-off TIME box stays unchecked when the parent is ticked.
                if (control.Enabled && control.Visible) {
                    control.Checked = editor.Checked;
                }
            }
            AppendTradeEventHandler();

            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }
        private void CB_BID_CheckedValueChanged(object sender, EventArgs e) {
            RemoveBidEventHandler();
            Infragistics.Win.UltraWinEditors.UltraCheckEditor editor = (sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor);

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.bidControls) {
                if (control.Enabled && control.Visible) {
                    control.Checked = editor.Checked;
                }
            }
            AppendBidEventHandler();

            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        private void CB_ASK_CheckedValueChanged(object sender, EventArgs e) {
            RemoveAskEventHandler();
            Infragistics.Win.UltraWinEditors.UltraCheckEditor editor = (sender as Infragistics.Win.UltraWinEditors.UltraCheckEditor);

            foreach (Infragistics.Win.UltraWinEditors.UltraCheckEditor control in this.askControls) {
                if (control.Enabled && control.Visible) {
                    control.Checked = editor.Checked;
                }
            }
            AppendAskEventHandler();

            if (this.OnInputStateChanged != null) {
                this.OnInputStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Does nothing when no add-in instance exists. Each key is the control Name plus
        /// SettingsSuffix, so the standard and aggregated modes keep separate values. Children are
        /// saved as booleans, and each parent as 0, 1 or 2.
        /// </summary>
        public void SaveSettings() {
            if (ExcelAddin.Instance != null) {
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_HIGH.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_LOW.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_OPEN.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_TIME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Checked);
                // The parent is stored as its own three-state number instead of being recomputed
                // on load. This keeps its state even if child visibility differs when the settings
                // are loaded.
                ExcelAddin.Instance.SaveSetting(this.CB_TRADE.Name + this.SettingsSuffix, this.GetActualCheckStateFormSettings(this.CB_TRADE));

                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_CLOSE.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_HIGH.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_LOW.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_OPEN.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_TIME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_VOLUME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_BID.Name + this.SettingsSuffix, this.GetActualCheckStateFormSettings(this.CB_BID));

                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_CLOSE.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_HIGH.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_LOW.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_OPEN.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_TIME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_VOLUME.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Checked);
                ExcelAddin.Instance.SaveSetting(this.CB_ASK.Name + this.SettingsSuffix, this.GetActualCheckStateFormSettings(this.CB_ASK));
            }
        }

        /// <summary>
        /// Set IsAggregationMode before calling this, because SettingsSuffix picks the keys. A
        /// child with no stored value defaults to checked.
        /// </summary>
        public void LoadSettings() {
            if (ExcelAddin.Instance != null) {
                // Child handlers are attached, so each assignment recomputes the trade parent and
                // raises OnInputStateChanged.
                this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_HIGH.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_LOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_OPEN.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_TIME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, true);
                this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, true);
                // The parent is then overwritten with its stored number, with the parent handler
                // still attached. If that number is missing or invalid, the parent keeps the state
                // the child handlers just computed.
                this.SetActualCheckStateFromSettings(this.CB_TRADE);

                this.CB_BID_OUTPUT_FORMAT_CLOSE.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_HIGH.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_LOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_OPEN.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_TIME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_VOLUME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, true);
                this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, true);
                this.SetActualCheckStateFromSettings(this.CB_BID);

                this.CB_ASK_OUTPUT_FORMAT_CLOSE.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_CLOSE.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_HIGH.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_HIGH.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_LOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_LOW.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_OPEN.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_OPEN.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_TIME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_TIME.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_VOLUME.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_VOLUME.Name + this.SettingsSuffix, true);
                this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Checked = ExcelAddin.Instance.LoadBoolSetting(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Name + this.SettingsSuffix, true);
                this.SetActualCheckStateFromSettings(this.CB_ASK);
            }
        }

        /// <summary>
        /// Appended to every control Name to form a settings key. Changing these strings would
        /// orphan previously saved values.
        /// </summary>
        public string SettingsSuffix {
            get {
                if (!this.IsAggregationMode) {
                    return "_OutputOptionsStandard";
                }
                return "_AggregatedIntraday";
            }
        }

        /// <summary>
        /// Reads the stored text, with an empty default, and parses it as an integer. 0, 1 and 2
        /// map to Unchecked, Checked and Indeterminate. Any other number, or text that doesn't
        /// parse, leaves the box unchanged and returns false.
        /// </summary>
        private bool SetActualCheckStateFromSettings(Infragistics.Win.UltraWinEditors.UltraCheckEditor checkEditor) {
            string state = ExcelAddin.Instance.LoadStringSetting(checkEditor.Name + this.SettingsSuffix, "");
            int checkState;
            bool success = false;
            if (int.TryParse(state, out checkState)) {
                switch (checkState) {
                    case 0:
                        checkEditor.CheckState = CheckState.Unchecked;
                        success = true;
                        break;
                    case 1:
                        checkEditor.CheckState = CheckState.Checked;
                        success = true;
                        break;
                    case 2:
                        checkEditor.CheckState = CheckState.Indeterminate;
                        success = true;
                        break;
                }
            }
            return success;

        }

        /// <summary>
        /// The inverse of SetActualCheckStateFromSettings: Unchecked, Checked and Indeterminate
        /// become 0, 1 and 2. The two mappings must stay in step.
        /// </summary>
        private int GetActualCheckStateFormSettings(Infragistics.Win.UltraWinEditors.UltraCheckEditor checkEditor) {
            switch (checkEditor.CheckState) {
                case CheckState.Unchecked:
                    return 0;
                case CheckState.Checked:
                    return 1;
                case CheckState.Indeterminate:
                    return 2;
                // Any value outside the three known states is saved as Unchecked.
                default:
                    return 0;
            }

        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a group box holds a table with the trade, bid and ask parents in row 0
        /// at columns 0, 1 and 2, and one panel of seven children under each in row 1. Every box
        /// starts checked, and text and positions come from resources. The Tag values set here feed
        /// GetSelectedFieldsString: TIME gets no Tag and HIGHLOW an empty one.
        /// </summary>
        private void InitializeComponent() {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IntradayOutputFields));
            this.G_OUTPUT = new Infragistics.Win.Misc.UltraGroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.CB_TRADE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraPanel2 = new Infragistics.Win.Misc.UltraPanel();
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_LOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_HIGH = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_OPEN = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_TRADE_OUTPUT_FORMAT_TIME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraPanel3 = new Infragistics.Win.Misc.UltraPanel();
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_VOLUME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_CLOSE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_LOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_HIGH = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_OPEN = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_BID_OUTPUT_FORMAT_TIME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraPanel4 = new Infragistics.Win.Misc.UltraPanel();
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_VOLUME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_CLOSE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_LOW = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_HIGH = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_OPEN = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.CB_ASK_OUTPUT_FORMAT_TIME = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            ((System.ComponentModel.ISupportInitialize)(this.G_OUTPUT)).BeginInit();
            this.G_OUTPUT.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID)).BeginInit();
            this.ultraPanel2.ClientArea.SuspendLayout();
            this.ultraPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_VOLUME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_CLOSE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_LOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_HIGH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_OPEN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_TIME)).BeginInit();
            this.ultraPanel3.ClientArea.SuspendLayout();
            this.ultraPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_HIGHLOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_VOLUME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_CLOSE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_LOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_HIGH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_OPEN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_TIME)).BeginInit();
            this.ultraPanel4.ClientArea.SuspendLayout();
            this.ultraPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_VOLUME)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_CLOSE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_LOW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_HIGH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_OPEN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_TIME)).BeginInit();
            this.SuspendLayout();
            // 
            // G_OUTPUT
            // 
            this.G_OUTPUT.CaptionAlignment = Infragistics.Win.Misc.GroupBoxCaptionAlignment.Far;
            appearance1.BorderColor = System.Drawing.Color.Black;
            this.G_OUTPUT.ContentAreaAppearance = appearance1;
            this.G_OUTPUT.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.G_OUTPUT, "G_OUTPUT");
            appearance2.BorderColor = System.Drawing.Color.Black;
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.G_OUTPUT.HeaderAppearance = appearance2;
            this.G_OUTPUT.Name = "G_OUTPUT";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.CB_TRADE, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.CB_ASK, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.CB_BID, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.ultraPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ultraPanel3, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.ultraPanel4, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // CB_TRADE
            // 
            this.CB_TRADE.Checked = true;
            this.CB_TRADE.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_TRADE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_TRADE, "CB_TRADE");
            this.CB_TRADE.Name = "CB_TRADE";
            this.CB_TRADE.ThreeState = true;
            // 
            // CB_ASK
            // 
            this.CB_ASK.Checked = true;
            this.CB_ASK.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_ASK.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_ASK, "CB_ASK");
            this.CB_ASK.Name = "CB_ASK";
            this.CB_ASK.ThreeState = true;
            // 
            // CB_BID
            // 
            this.CB_BID.Checked = true;
            this.CB_BID.CheckState = System.Windows.Forms.CheckState.Checked;
            this.CB_BID.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            resources.ApplyResources(this.CB_BID, "CB_BID");
            this.CB_BID.Name = "CB_BID";
            this.CB_BID.ThreeState = true;
            // 
            // ultraPanel2
            // 
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_VOLUME);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_CLOSE);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_LOW);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_HIGH);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_OPEN);
            this.ultraPanel2.ClientArea.Controls.Add(this.CB_TRADE_OUTPUT_FORMAT_TIME);
            resources.ApplyResources(this.ultraPanel2, "ultraPanel2");
            this.ultraPanel2.Name = "ultraPanel2";
            // 
            // CB_TRADE_OUTPUT_FORMAT_HIGHLOW
            // 
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW, "CB_TRADE_OUTPUT_FORMAT_HIGHLOW");
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Name = "CB_TRADE_OUTPUT_FORMAT_HIGHLOW";
            this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW.Tag = "";
            // 
            // CB_TRADE_OUTPUT_FORMAT_VOLUME
            // 
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_VOLUME, "CB_TRADE_OUTPUT_FORMAT_VOLUME");
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Name = "CB_TRADE_OUTPUT_FORMAT_VOLUME";
            this.CB_TRADE_OUTPUT_FORMAT_VOLUME.Tag = "VT";
            // 
            // CB_TRADE_OUTPUT_FORMAT_CLOSE
            // 
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_CLOSE, "CB_TRADE_OUTPUT_FORMAT_CLOSE");
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Name = "CB_TRADE_OUTPUT_FORMAT_CLOSE";
            this.CB_TRADE_OUTPUT_FORMAT_CLOSE.Tag = "CT";
            // 
            // CB_TRADE_OUTPUT_FORMAT_LOW
            // 
            this.CB_TRADE_OUTPUT_FORMAT_LOW.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_LOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_LOW, "CB_TRADE_OUTPUT_FORMAT_LOW");
            this.CB_TRADE_OUTPUT_FORMAT_LOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_LOW.Name = "CB_TRADE_OUTPUT_FORMAT_LOW";
            this.CB_TRADE_OUTPUT_FORMAT_LOW.Tag = "-T";
            // 
            // CB_TRADE_OUTPUT_FORMAT_HIGH
            // 
            this.CB_TRADE_OUTPUT_FORMAT_HIGH.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_HIGH.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_HIGH, "CB_TRADE_OUTPUT_FORMAT_HIGH");
            this.CB_TRADE_OUTPUT_FORMAT_HIGH.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_HIGH.Name = "CB_TRADE_OUTPUT_FORMAT_HIGH";
            this.CB_TRADE_OUTPUT_FORMAT_HIGH.Tag = "+T";
            // 
            // CB_TRADE_OUTPUT_FORMAT_OPEN
            // 
            this.CB_TRADE_OUTPUT_FORMAT_OPEN.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_OPEN.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_OPEN, "CB_TRADE_OUTPUT_FORMAT_OPEN");
            this.CB_TRADE_OUTPUT_FORMAT_OPEN.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_OPEN.Name = "CB_TRADE_OUTPUT_FORMAT_OPEN";
            this.CB_TRADE_OUTPUT_FORMAT_OPEN.Tag = "OT";
            // 
            // CB_TRADE_OUTPUT_FORMAT_TIME
            // 
            this.CB_TRADE_OUTPUT_FORMAT_TIME.Checked = true;
            this.CB_TRADE_OUTPUT_FORMAT_TIME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_TRADE_OUTPUT_FORMAT_TIME, "CB_TRADE_OUTPUT_FORMAT_TIME");
            this.CB_TRADE_OUTPUT_FORMAT_TIME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_TRADE_OUTPUT_FORMAT_TIME.Name = "CB_TRADE_OUTPUT_FORMAT_TIME";
            this.CB_TRADE_OUTPUT_FORMAT_TIME.UseAppStyling = false;
            this.CB_TRADE_OUTPUT_FORMAT_TIME.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraPanel3
            // 
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_HIGHLOW);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_VOLUME);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_CLOSE);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_LOW);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_HIGH);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_OPEN);
            this.ultraPanel3.ClientArea.Controls.Add(this.CB_BID_OUTPUT_FORMAT_TIME);
            resources.ApplyResources(this.ultraPanel3, "ultraPanel3");
            this.ultraPanel3.Name = "ultraPanel3";
            // 
            // CB_BID_OUTPUT_FORMAT_HIGHLOW
            // 
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_HIGHLOW, "CB_BID_OUTPUT_FORMAT_HIGHLOW");
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Name = "CB_BID_OUTPUT_FORMAT_HIGHLOW";
            this.CB_BID_OUTPUT_FORMAT_HIGHLOW.Tag = "";
            // 
            // CB_BID_OUTPUT_FORMAT_VOLUME
            // 
            this.CB_BID_OUTPUT_FORMAT_VOLUME.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_VOLUME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_VOLUME, "CB_BID_OUTPUT_FORMAT_VOLUME");
            this.CB_BID_OUTPUT_FORMAT_VOLUME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_VOLUME.Name = "CB_BID_OUTPUT_FORMAT_VOLUME";
            this.CB_BID_OUTPUT_FORMAT_VOLUME.Tag = "VB";
            // 
            // CB_BID_OUTPUT_FORMAT_CLOSE
            // 
            this.CB_BID_OUTPUT_FORMAT_CLOSE.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_CLOSE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_CLOSE, "CB_BID_OUTPUT_FORMAT_CLOSE");
            this.CB_BID_OUTPUT_FORMAT_CLOSE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_CLOSE.Name = "CB_BID_OUTPUT_FORMAT_CLOSE";
            this.CB_BID_OUTPUT_FORMAT_CLOSE.Tag = "CB";
            // 
            // CB_BID_OUTPUT_FORMAT_LOW
            // 
            this.CB_BID_OUTPUT_FORMAT_LOW.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_LOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_LOW, "CB_BID_OUTPUT_FORMAT_LOW");
            this.CB_BID_OUTPUT_FORMAT_LOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_LOW.Name = "CB_BID_OUTPUT_FORMAT_LOW";
            this.CB_BID_OUTPUT_FORMAT_LOW.Tag = "-B";
            // 
            // CB_BID_OUTPUT_FORMAT_HIGH
            // 
            this.CB_BID_OUTPUT_FORMAT_HIGH.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_HIGH.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_HIGH, "CB_BID_OUTPUT_FORMAT_HIGH");
            this.CB_BID_OUTPUT_FORMAT_HIGH.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_HIGH.Name = "CB_BID_OUTPUT_FORMAT_HIGH";
            this.CB_BID_OUTPUT_FORMAT_HIGH.Tag = "+B";
            // 
            // CB_BID_OUTPUT_FORMAT_OPEN
            // 
            this.CB_BID_OUTPUT_FORMAT_OPEN.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_OPEN.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_OPEN, "CB_BID_OUTPUT_FORMAT_OPEN");
            this.CB_BID_OUTPUT_FORMAT_OPEN.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_OPEN.Name = "CB_BID_OUTPUT_FORMAT_OPEN";
            this.CB_BID_OUTPUT_FORMAT_OPEN.Tag = "OB";
            // 
            // CB_BID_OUTPUT_FORMAT_TIME
            // 
            this.CB_BID_OUTPUT_FORMAT_TIME.Checked = true;
            this.CB_BID_OUTPUT_FORMAT_TIME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_BID_OUTPUT_FORMAT_TIME, "CB_BID_OUTPUT_FORMAT_TIME");
            this.CB_BID_OUTPUT_FORMAT_TIME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_BID_OUTPUT_FORMAT_TIME.Name = "CB_BID_OUTPUT_FORMAT_TIME";
            this.CB_BID_OUTPUT_FORMAT_TIME.UseAppStyling = false;
            this.CB_BID_OUTPUT_FORMAT_TIME.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraPanel4
            // 
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_VOLUME);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_CLOSE);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_LOW);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_HIGH);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_OPEN);
            this.ultraPanel4.ClientArea.Controls.Add(this.CB_ASK_OUTPUT_FORMAT_TIME);
            resources.ApplyResources(this.ultraPanel4, "ultraPanel4");
            this.ultraPanel4.Name = "ultraPanel4";
            // 
            // CB_ASK_OUTPUT_FORMAT_HIGHLOW
            // 
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW, "CB_ASK_OUTPUT_FORMAT_HIGHLOW");
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Name = "CB_ASK_OUTPUT_FORMAT_HIGHLOW";
            this.CB_ASK_OUTPUT_FORMAT_HIGHLOW.Tag = "";
            // 
            // CB_ASK_OUTPUT_FORMAT_VOLUME
            // 
            this.CB_ASK_OUTPUT_FORMAT_VOLUME.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_VOLUME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_VOLUME, "CB_ASK_OUTPUT_FORMAT_VOLUME");
            this.CB_ASK_OUTPUT_FORMAT_VOLUME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_VOLUME.Name = "CB_ASK_OUTPUT_FORMAT_VOLUME";
            this.CB_ASK_OUTPUT_FORMAT_VOLUME.Tag = "VA";
            // 
            // CB_ASK_OUTPUT_FORMAT_CLOSE
            // 
            this.CB_ASK_OUTPUT_FORMAT_CLOSE.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_CLOSE.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_CLOSE, "CB_ASK_OUTPUT_FORMAT_CLOSE");
            this.CB_ASK_OUTPUT_FORMAT_CLOSE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_CLOSE.Name = "CB_ASK_OUTPUT_FORMAT_CLOSE";
            this.CB_ASK_OUTPUT_FORMAT_CLOSE.Tag = "CA";
            // 
            // CB_ASK_OUTPUT_FORMAT_LOW
            // 
            this.CB_ASK_OUTPUT_FORMAT_LOW.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_LOW.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_LOW, "CB_ASK_OUTPUT_FORMAT_LOW");
            this.CB_ASK_OUTPUT_FORMAT_LOW.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_LOW.Name = "CB_ASK_OUTPUT_FORMAT_LOW";
            this.CB_ASK_OUTPUT_FORMAT_LOW.Tag = "-A";
            // 
            // CB_ASK_OUTPUT_FORMAT_HIGH
            // 
            this.CB_ASK_OUTPUT_FORMAT_HIGH.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_HIGH.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_HIGH, "CB_ASK_OUTPUT_FORMAT_HIGH");
            this.CB_ASK_OUTPUT_FORMAT_HIGH.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_HIGH.Name = "CB_ASK_OUTPUT_FORMAT_HIGH";
            this.CB_ASK_OUTPUT_FORMAT_HIGH.Tag = "+A";
            // 
            // CB_ASK_OUTPUT_FORMAT_OPEN
            // 
            this.CB_ASK_OUTPUT_FORMAT_OPEN.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_OPEN.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_OPEN, "CB_ASK_OUTPUT_FORMAT_OPEN");
            this.CB_ASK_OUTPUT_FORMAT_OPEN.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_OPEN.Name = "CB_ASK_OUTPUT_FORMAT_OPEN";
            this.CB_ASK_OUTPUT_FORMAT_OPEN.Tag = "OA";
            // 
            // CB_ASK_OUTPUT_FORMAT_TIME
            // 
            this.CB_ASK_OUTPUT_FORMAT_TIME.Checked = true;
            this.CB_ASK_OUTPUT_FORMAT_TIME.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.CB_ASK_OUTPUT_FORMAT_TIME, "CB_ASK_OUTPUT_FORMAT_TIME");
            this.CB_ASK_OUTPUT_FORMAT_TIME.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ASK_OUTPUT_FORMAT_TIME.Name = "CB_ASK_OUTPUT_FORMAT_TIME";
            this.CB_ASK_OUTPUT_FORMAT_TIME.UseAppStyling = false;
            this.CB_ASK_OUTPUT_FORMAT_TIME.UseFlatMode = Infragistics.Win.DefaultableBoolean.False;
            // 
            // IntradayOutputFields
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.G_OUTPUT);
            this.Name = "IntradayOutputFields";
            ((System.ComponentModel.ISupportInitialize)(this.G_OUTPUT)).EndInit();
            this.G_OUTPUT.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID)).EndInit();
            this.ultraPanel2.ClientArea.ResumeLayout(false);
            this.ultraPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_HIGHLOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_VOLUME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_CLOSE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_LOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_HIGH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_OPEN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_TRADE_OUTPUT_FORMAT_TIME)).EndInit();
            this.ultraPanel3.ClientArea.ResumeLayout(false);
            this.ultraPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_HIGHLOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_VOLUME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_CLOSE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_LOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_HIGH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_OPEN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_BID_OUTPUT_FORMAT_TIME)).EndInit();
            this.ultraPanel4.ClientArea.ResumeLayout(false);
            this.ultraPanel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_HIGHLOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_VOLUME)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_CLOSE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_LOW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_HIGH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_OPEN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ASK_OUTPUT_FORMAT_TIME)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
