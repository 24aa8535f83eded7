/*
 * A WinForms user control that edits a lower and upper numeric bound for one search parameter, in
 * integer or double mode depending on which public constructor built it. It can also offer a
 * drop-down for picking the field the range applies to. Both public constructors chain into the
 * private one, which builds the child controls and fills the drop-down; each then sets the mode
 * and the bound captions. Overrides move values between the editors and the parameter and turn the
 * parameter's validation result into per-input error styling. Edits in any input are forwarded to
 * OnChangeInternal, while resize and splitter events keep both editors inside their panels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// These search string user control is used from a parent search control and represents a range value for a search filed.
    /// </summary>
    internal class RtsNumericControl : RtsParameterControlBase
    {
        #region private fields

        /// <summary>
        /// Mode of the control; Int is set by the SearchParameterIntRange constructor, Double by
        /// the SearchParameterDoubleRange constructor.
        /// </summary>
        private enum ParameterTypes
        {
            /// <summary>
            /// Indicates that the Type is unsure.
            /// </summary>
            Undefined,
            /// <summary>
            /// Indicates SearchParameterIntRange
            /// </summary>
            Int,
            /// <summary>
            /// Indicates SearchParameterDoubleRange
            /// </summary>
            Double,
        }

        /// <summary>
        /// Just needed to show in Visual Designer.
        /// </summary>
        private RtsNumericControl() : this(new SearchParameterIntRange("Fake", "Fake", "Fake",
                        SearchParameterInputType.NumericRange, "von", "bis", 0,""), null, default(SearchConfigAppearance))
        {
        }

        /// <summary>
        /// Stays Undefined while the chained private constructor runs and is only set afterwards in
        /// the public constructor body, so nothing called from the private constructor may depend
        /// on it.
        /// </summary>
        private readonly ParameterTypes ParameterType = ParameterTypes.Undefined;

        /// <summary>
        /// Last error state applied to each input, with true meaning no error;
        /// UpdateInputControlStatus compares against these so appearance is reapplied only when a
        /// state flips.
        /// </summary>
        private bool islastInputDataNumericToValidate = true;
        private bool islastInputDataNumericFromValidate = true;
        private bool islastInputDataDropDownValidate = true;
        /// <summary>
        /// Editor masks chosen by Initialize according to ParameterType; they differ only in the
        /// fractional part of the numeric pattern.
        /// </summary>
        private const string InputMaskInt = "-{double:10.0}";
        private const string InputMaskDouble = "-{double:10.2}";

        /// <summary>
        /// Typed views of the base Parameter; each cast succeeds only when ParameterType matches
        /// the parameter's actual class.
        /// </summary>
        private SearchParameterIntRange ParameterInt { get { return (SearchParameterIntRange)Parameter; } }
        private SearchParameterDoubleRange ParameterDouble { get { return (SearchParameterDoubleRange)Parameter; } }

        /// <summary>
        /// Editor numeric type for the current mode; reading it while ParameterType is Undefined
        /// throws ArgumentException, which is why ConfigureNumericEditor runs from Initialize
        /// rather than from the constructors.
        /// </summary>
        private NumericType NumericType
        {
            get
            {
                switch (ParameterType)
                {
                    case ParameterTypes.Int:
                        return NumericType.Integer;
                    case ParameterTypes.Double:
                        return NumericType.Double;
                    default:
                        throw new ArgumentException();
                }
            }
        }

        #region appearance

        public override SearchConfigAppearance SearchConfigAppearance
        {
            get
            {
                return base.SearchConfigAppearance;
            }
            set
            {
                // The base setter restyles the control, after which the split container is made
                // transparent again, matching the constructor.
                base.SearchConfigAppearance = value;
                splitContainer.BackColor = System.Drawing.Color.Transparent;
            }
        }

        #endregion appearance

        #endregion private fields

        #region Public functions

        /// <summary>
        /// The private constructor runs first and fills the drop-down; only then is the mode fixed
        /// and the captions taken from the parameter's lower and higher value names.
        /// </summary>
        public RtsNumericControl(SearchParameterIntRange parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance) :
            this((SearchParameterBase) parentParameter, owner, searchConfigAppearance)
        {
            ParameterType = ParameterTypes.Int;
            labelTo.Text = ParameterInt.HigherValueName;
            labelFrom.Text = ParameterInt.LowerValueName;
        }

        /// <summary>
        /// Same sequence as the integer constructor, but for a double range.
        /// </summary>
        public RtsNumericControl(SearchParameterDoubleRange parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance) :
            this((SearchParameterBase) parentParameter, owner, searchConfigAppearance)
        {
            ParameterType = ParameterTypes.Double;
            labelTo.Text = ParameterDouble.HigherValueName;
            labelFrom.Text = ParameterDouble.LowerValueName;
        }

        #endregion Public functions

        #region Constructors, disposer

        /// <summary>
        /// Shared construction path; Parameter is already set by the base constructor, so
        /// ConfigureDropDown can read its field list here.
        /// </summary>
        private RtsNumericControl(SearchParameterBase parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance): base(parentParameter, owner, searchConfigAppearance)
        {
            // The combo box must exist before InitializeComponent, because that method configures
            // it and calls BeginInit on it without creating it.
            dropdownBox = new RtsComboBox();
            InitializeComponent();
            // Clearing both editors makes the range start as open on both ends rather than zero.
            numericEditorFrom.Value = null;
            numericEditorTo.Value = null;
            AppearanceUtil.ApplyAppearance(numericEditorFrom, configAppearance);
            AppearanceUtil.ApplyAppearance(numericEditorTo, configAppearance);
            AppearanceUtil.ApplyAppearance(labelTo, configAppearance);
            AppearanceUtil.ApplyAppearance(labelFrom, configAppearance);
            AppearanceUtil.ApplyAppearance(splitContainer, configAppearance);
            // Set after the split container's appearance is applied so the transparent background
            // wins over whatever that call set.
            splitContainer.BackColor = System.Drawing.Color.Transparent;
            AppearanceUtil.ApplyAppearance(dropdownBox, configAppearance);
            ConfigureDropDown();
            delayChanges = true;
            // Both layout events lead to CheckNumericEditorSize so the editors never overflow
            // their panels.
            splitContainer.SizeChanged += splitContainer_SizeChanged;
            splitContainer.SplitterMoved += splitContainer_SplitterMoved;
        }

        /// <summary>
        /// Besides the designer container, removes the spin-click handlers that
        /// ConfigureNumericEditor attached to each editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (numericEditorTo != null) { numericEditorTo.EditorSpinButtonClick -= textBox_EditorSpinButtonClick; }
                if (numericEditorFrom != null) { numericEditorFrom.EditorSpinButtonClick -= textBox_EditorSpinButtonClick; }
            }
            base.Dispose(disposing);
        }

        #endregion Constructors, disposer

        #region Eventhandler
        /// <summary>
        /// The From and To editors both use this handler, so any bound edit reaches the base change
        /// logic.
        /// </summary>
        private void textBox_ValueChanged(Object sender, EventArgs e)
        {
            OnChangeInternal();
        }

        private void dropdownBox_ValueChanged(Object sender, EventArgs e)
        {
            OnChangeInternal();
        }

        /// <summary>
        /// Steps the editor by one in whichever mode is active, treating an empty editor as zero
        /// first; for example, an empty integer editor becomes 1 on spin-up and -1 on spin-down,
        /// and a double 2.5 becomes 3.5 on spin-up. If the boxed value is not the expected type,
        /// the cast fails, the exception is swallowed and the click does nothing; in Undefined mode
        /// no case matches.
        /// </summary>
        private void textBox_EditorSpinButtonClick(object sender, SpinButtonClickEventArgs e)
        {
            try
            {
                UltraNumericEditor ultraNumEdi = (UltraNumericEditor)sender;

                switch (ParameterType)
                {
                    case ParameterTypes.Int:
                        if (ultraNumEdi.Value == null || ultraNumEdi.Value == DBNull.Value) { ultraNumEdi.Value = 0; }
                        switch (e.ButtonType)
                        {
                            case SpinButtonItem.SpinUp:
                                ultraNumEdi.Value = (int)ultraNumEdi.Value + 1;
                                break;
                            case SpinButtonItem.SpinDown:
                                ultraNumEdi.Value = (int)ultraNumEdi.Value - 1;
                                break;
                        }
                        break;
                    case ParameterTypes.Double:
                        if (ultraNumEdi.Value == null || ultraNumEdi.Value == DBNull.Value) { ultraNumEdi.Value = 0.000000D; }
                        switch (e.ButtonType)
                        {
                            case SpinButtonItem.SpinUp:
                                ultraNumEdi.Value = (double)ultraNumEdi.Value + 1D;
                                break;
                            case SpinButtonItem.SpinDown:
                                ultraNumEdi.Value = (double)ultraNumEdi.Value - 1D;
                                break;
                        }
                        break;
                }
            }
            catch (InvalidCastException) { }
        }

        /// <summary>
        /// Both layout handlers delegate to the same width check.
        /// </summary>
        private void splitContainer_SizeChanged(object sender, EventArgs e)
        {
            CheckNumericEditorSize();
        }

        private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            CheckNumericEditorSize();
        }
        #endregion Eventhandler

        #region Internal / overwritten functions

        /// <summary>
        /// Sets the values of the search parameter.
        /// </summary>
        protected override void ApplyParameterValues()
        {
            // Pushes the parameter into the controls: the drop-down is set by field name, so no
            // placeholder offset is needed here, and a negative FieldIndex clears the selection.
            // Any failure is logged and the controls keep whatever was already applied.
            try
            {
                switch (ParameterType)
                {
                    case ParameterTypes.Int:
                        if (ParameterInt.FieldIndex >= 0)
                        {
                            dropdownBox.Value = ParameterInt.Fields[ParameterInt.FieldIndex].Name;
                        }
                        else
                        {
                            dropdownBox.Value = null;
                        }
                        numericEditorFrom.Value = ParameterInt.Value.LowerValue;
                        numericEditorTo.Value = ParameterInt.Value.HigherValue;
                        break;
                    case ParameterTypes.Double:
                        if (ParameterDouble.FieldIndex >= 0)
                        {
                            dropdownBox.Value = ParameterDouble.Fields[ParameterDouble.FieldIndex].Name;
                        }
                        else
                        {
                            dropdownBox.Value = null;
                        }
                        numericEditorFrom.Value = ParameterDouble.Value.LowerValue;
                        numericEditorTo.Value = ParameterDouble.Value.HigherValue;
                        break;
                }
            }
            catch (Exception e)
            {
                AppUtils.Logger.Info("RtsNumericRangeWithDropdown: Fehler in ApplyParameterValues."
                    + Environment.NewLine + e.ToString());
            }
        }

        /// <summary>
        /// Sets the value of the search parameter from the Windows Forms controls.
        /// </summary>
        protected override void SetValuesToParameter()
        {
            // GetSearchParameterValue also writes Parameter.FieldIndex as a side effect, so this
            // call updates both the chosen field and the range; in Undefined mode neither case
            // runs.
            switch (ParameterType)
            {
                case ParameterTypes.Int:
                    ParameterInt.Value = (SearchParameterValueRangeBase<int>) GetSearchParameterValue();
                    break;
                case ParameterTypes.Double:
                    ParameterDouble.Value = (SearchParameterValueRangeBase<double>) GetSearchParameterValue();
                    break;
            }
        }

        /// <summary>
        /// Attaches the change event for the input controls.
        /// </summary>
        protected override void AttachInputControlChangeEvents()
        {
            // The base attaches and detaches these handlers, so both bound editors and the
            // drop-down each report through OnChangeInternal.
            numericEditorFrom.ValueChanged += textBox_ValueChanged;
            numericEditorTo.ValueChanged += textBox_ValueChanged;
            dropdownBox.ValueChanged += dropdownBox_ValueChanged;
        }

        /// <summary>
        /// Detaches the change event for the input controls.
        /// </summary>
        protected override void DetachInputControlChangeEvents()
        {
            numericEditorFrom.ValueChanged -= textBox_ValueChanged;
            numericEditorTo.ValueChanged -= textBox_ValueChanged;
            dropdownBox.ValueChanged -= dropdownBox_ValueChanged;
        }

        /// <summary>
        /// Translates Parameter.Validation into error flags for the drop-down and the two bound
        /// editors. Unlisted results leave all three valid. Any exception is swallowed, leaving the
        /// previous styling in place.
        /// </summary>
        protected override void UpdateInputControlStatus()
        {
            try
            {
                #region Vaiables
                bool isToValidatePositive = true;
                bool isFromValidatePositive = true;
                bool isDropdownValidatePositive = true;
                #endregion Variables
                switch (Parameter.Validation)
                {
                    case SearchParameterValueValidation.MissingFieldSelection:
                        isDropdownValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.RangeIncomplete:
                        // For an incomplete range, only the bound whose editor is empty is
                        // flagged, so the filled side keeps normal styling.
                        if (numericEditorTo.Value == null) { isToValidatePositive = false; }
                        if (numericEditorFrom.Value == null) { isFromValidatePositive = false; }
                        break;
                    // An inverted range, with the lower bound above the upper, marks both bounds
                    // because neither alone is at fault.
                    case SearchParameterValueValidation.RangeInversion:
                        isToValidatePositive = false;
                        isFromValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.RangeBoundaryConflictLower:
                        isFromValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.RangeBoundaryConflictHigher:
                        isToValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.Broken:
                        isToValidatePositive = false;
                        isFromValidatePositive = false;
                        isDropdownValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.RangeBoundaryConflictHigherAndMissingFieldSelection:
                        isToValidatePositive = false;
                        isDropdownValidatePositive = false;
                        break;
                    case SearchParameterValueValidation.RangeBoundaryConflictLowerAndMissingFieldSelection:
                        isFromValidatePositive = false;
                        isDropdownValidatePositive = false;
                        break;
                }
                // Appearance is reapplied only when the error state changes, which avoids
                // restyling on every keystroke.
                if (islastInputDataDropDownValidate != isDropdownValidatePositive)
                {
                    dropdownBox.IsError = !isDropdownValidatePositive;
                    AppearanceUtil.ApplyAppearance(dropdownBox, configAppearance, false);
                }
                if (islastInputDataNumericFromValidate != isFromValidatePositive)
                {
                    numericEditorFrom.IsError = !isFromValidatePositive;
                    AppearanceUtil.ApplyAppearance(numericEditorFrom, configAppearance, false);
                }
                if (islastInputDataNumericToValidate != isToValidatePositive)
                {
                    numericEditorTo.IsError = !isToValidatePositive;
                    AppearanceUtil.ApplyAppearance(numericEditorTo, configAppearance, false);
                }
                // Saved after styling so the next call can compare against the state now shown.
                islastInputDataDropDownValidate = isDropdownValidatePositive;
                islastInputDataNumericFromValidate = isFromValidatePositive;
                islastInputDataNumericToValidate = isToValidatePositive;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns a search parameter value which is read from the windows forms controls.
        /// </summary>
        /// <returns>SearchParameterValue</returns>
        protected override SearchParameterValue GetSearchParameterValue()
        {
            //Update value.FieldIndex:
            if (dropdownBox.SelectedRow != null)
            {
                // Row 0 is the null placeholder added in ConfigureDropDown, so the row index is
                // shifted down by one; for example, row 3 gives FieldIndex 2, and picking the
                // placeholder gives -1, the same as having no selection.
                Parameter.FieldIndex = dropdownBox.SelectedRow.Index - 1; // ersten Datensatz abziehen wegen '-Bitte Auswählen-'
            }
            else
            {
                Parameter.FieldIndex = -1;
            }
            // Update value.Value:
            double? tmpValueFrom = numericEditorFrom.Value is DBNull || numericEditorFrom.Value == null
                ? null : (double?)Double.Parse(numericEditorFrom.Value.ToString());
            // Both editors are read through ToString and Double.Parse, so boxed int and double
            // values go through one path; an empty or DBNull editor becomes null, meaning that end
            // of the range is open.
            double? tmpValueTo = numericEditorTo.Value is DBNull || numericEditorTo.Value == null
                ? null : (double?)Double.Parse(numericEditorTo.Value.ToString());
            switch (ParameterType)
            {
                // Integer mode narrows the parsed doubles with a cast, so 7.0 becomes 7 and null
                // stays null.
                case ParameterTypes.Int:
                    return new SearchParameterValueRangeBase<int>(
                        (int?) tmpValueFrom,
                        (int?) tmpValueTo);
                case ParameterTypes.Double:
                    return new SearchParameterValueRangeBase<double>(
                        tmpValueFrom, tmpValueTo);
            }
            // Reached only in Undefined mode.
            return null;
        }

        /// <summary>
        /// Initialize further windows form controls.
        /// </summary>
        protected override void Initialize()
        {
            // Base initialization runs first, then both editors get the mask and numeric type for
            // the current mode.
            base.Initialize();
            string tmpUnit = string.Empty;
            string tmpMaskInput = string.Empty;

            switch (ParameterType)
            {
                case ParameterTypes.Int:
                    tmpUnit = ParameterInt.Unit;
                    tmpMaskInput = InputMaskInt;
                    break;
                case ParameterTypes.Double:
                    tmpUnit = ParameterDouble.Unit;
                    tmpMaskInput = InputMaskDouble;
                    break;
            }
            // Both editors share one mask; this reads NumericType, so Initialize must run after a
            // public constructor has set the mode.
            ConfigureNumericEditor(numericEditorFrom, tmpMaskInput);
            ConfigureNumericEditor(numericEditorTo, tmpMaskInput);
            // An empty upper editor shows "max." as its placeholder text.
            numericEditorTo.NullText = "max.";
        }

        #endregion Internal / overwritten functions

        #region Controls Functions

        /// <summary>
        /// For a single-field parameter, the drop-down is hidden and cleared, and the split
        /// container moves up by the drop-down's height while the control shrinks by the same
        /// amount. Otherwise the list starts with a null entry so row 0 acts as an empty choice,
        /// and an existing FieldIndex is preselected at FieldIndex + 1; for example, FieldIndex 0
        /// selects row 1.
        /// </summary>
        private void ConfigureDropDown()
        {
            if (Parameter.IsSingleField)
            {
                dropdownBox.Enabled = false;
                dropdownBox.Visible = false;
                dropdownBox.Value = null;
                splitContainer.Location = new System.Drawing.Point(splitContainer.Location.X, splitContainer.Location.Y - dropdownBox.Height);
                Height -= dropdownBox.Height;
            }
            else
            {
                var tmpDatasource = new System.Collections.Generic.List<InternalParameter>();
                tmpDatasource.Add(null);
                tmpDatasource.AddRange(RtsControlBuilder.TranslateInternalParameter(Parameter.Fields));
                dropdownBox.BindWithCustomDataSource(tmpDatasource);
                if (Parameter.FieldIndex > -1)
                {
                    dropdownBox.Value = tmpDatasource[Parameter.FieldIndex + 1].Name;
                }
                // Column headers are hidden, and the loop starting at 1 hides every column except
                // the first, so only that column is shown in the list.
                if (dropdownBox.DisplayLayout.Bands.Count > 0)
                {
                    dropdownBox.DisplayLayout.Bands[0].ColHeadersVisible = false;
                    for (int i = 1; i < dropdownBox.DisplayLayout.Bands[0].Columns.Count; i++)
                    {
                        dropdownBox.DisplayLayout.Bands[0].Columns[i].Hidden = true;
                        dropdownBox.DisplayLayout.Bands[0].Columns[i].PerformAutoResize(Infragistics.Win.UltraWinGrid.PerformAutoSizeType.VisibleRows);
                    }
                }
            }
        }

        /// <summary>
        /// Sets mask, nullability and a visible spin button, then subscribes the spin handler that
        /// Dispose later removes; Nullable lets an editor stay empty to mean an open bound.
        /// </summary>
        private void ConfigureNumericEditor(UltraNumericEditor ultranumericEditor,string maskInput)
        {
            ultranumericEditor.NumericType = NumericType;
            ultranumericEditor.MaskInput = maskInput;
            ultranumericEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            ultranumericEditor.Nullable = true;
            ultranumericEditor.PromptChar = ' ';
            ultranumericEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            ultranumericEditor.Enabled = true;
            SpinEditorButton buttonSpin = new SpinEditorButton();
            ultranumericEditor.ButtonsRight.Add(buttonSpin);
            ultranumericEditor.EditorSpinButtonClick += textBox_EditorSpinButtonClick;
        }

        /// <summary>
        /// If either editor's right edge passes its panel's width, both are resized to end 4 pixels
        /// inside their panels; for example, a Panel1 width of 500 with the From editor at X 32
        /// gives a width of 464.
        /// </summary>
        private void CheckNumericEditorSize()
        {
            int posEndEditor1 = numericEditorFrom.Location.X + numericEditorFrom.Width;
            int posEndEditor2 = numericEditorTo.Location.X + numericEditorTo.Width;
            if (posEndEditor1 > splitContainer.Panel1.Width || posEndEditor2 > splitContainer.Panel2.Width)
            {
                numericEditorFrom.Width = splitContainer.Panel1.Width - numericEditorFrom.Location.X - 4;
                numericEditorTo.Width = splitContainer.Panel2.Width - numericEditorTo.Location.X - 4;
            }
        }
        #endregion Controls Functions

        #region Designer

        /// <summary>
        /// The designer fields; dropdownBox is created in the constructor, not in
        /// InitializeComponent.
        /// </summary>
        private IContainer components = null;
        internal RtsComboBox dropdownBox;
        internal UltraLabel labelFrom;
        internal ThemeNumericEditor numericEditorFrom;
        internal UltraLabel labelTo;
        internal ThemeNumericEditor numericEditorTo;
        private SplitContainer splitContainer;

        /// <summary>
        /// Places the drop-down at the top and the split container 24 pixels below it, with From in
        /// Panel1 and To in Panel2 and the splitter fixed. Layout and initialization are suspended
        /// until all properties are set; dropdownBox must already be non-null when this runs.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearanceHeader = new Infragistics.Win.Appearance();
            labelFrom = new UltraLabel();
            numericEditorFrom = new ThemeNumericEditor();
            labelTo = new UltraLabel();
            numericEditorTo = new ThemeNumericEditor();
            splitContainer = new SplitContainer();
            ((ISupportInitialize)numericEditorFrom).BeginInit();
            ((ISupportInitialize)numericEditorTo).BeginInit();
            ((ISupportInitialize)dropdownBox).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            //
            // labelFrom
            //
            labelFrom.AutoSize = true;
            labelFrom.Location = new System.Drawing.Point(3, 5);
            labelFrom.Name = "labelFrom";
            labelFrom.Size = new System.Drawing.Size(0, 0);
            labelFrom.TabIndex = 3;
            //
            // numericEditorFrom
            //
            numericEditorFrom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            numericEditorFrom.Location = new System.Drawing.Point(32, 3);
            numericEditorFrom.Name = "numericEditorFrom";
            numericEditorFrom.Size = new System.Drawing.Size(575, 21);
            numericEditorFrom.TabIndex = 2;
            //
            // labelTo
            //
            labelTo.AutoSize = true;
            labelTo.Location = new System.Drawing.Point(6, 5);
            labelTo.Name = "labelTo";
            labelTo.Size = new System.Drawing.Size(0, 0);
            labelTo.TabIndex = 0;
            //
            // numericEditorTo
            //
            numericEditorTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            numericEditorTo.Location = new System.Drawing.Point(32, 3);
            numericEditorTo.Name = "numericEditorTo";
            numericEditorTo.Size = new System.Drawing.Size(622, 21);
            numericEditorTo.TabIndex = 1;
            //
            // dropdownBox
            //
            dropdownBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            dropdownBox.CharacterCasing = CharacterCasing.Normal;
            dropdownBox.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            dropdownBox.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            dropdownBox.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            dropdownBox.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            dropdownBox.DisplayLayout.MaxColScrollRegions = 1;
            dropdownBox.DisplayLayout.MaxRowScrollRegions = 1;
            dropdownBox.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            dropdownBox.DisplayLayout.Override.CellPadding = 0;
            appearanceHeader.TextHAlignAsString = "Left";
            dropdownBox.DisplayLayout.Override.HeaderAppearance = appearanceHeader;
            dropdownBox.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            dropdownBox.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            dropdownBox.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            dropdownBox.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToLastItem;
            dropdownBox.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            dropdownBox.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            dropdownBox.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            dropdownBox.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            dropdownBox.Location = new System.Drawing.Point(3, 2);
            dropdownBox.MaxDropDownItems = 10;
            dropdownBox.Name = "dropdownBox";
            dropdownBox.Size = new System.Drawing.Size(1263, 22);
            dropdownBox.TabIndex = 6;
            //
            // splitContainer
            //
            splitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer.IsSplitterFixed = true;
            splitContainer.Location = new System.Drawing.Point(0, 24);
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(numericEditorFrom);
            splitContainer.Panel1.Controls.Add(labelFrom);
            splitContainer.Panel2.Controls.Add(numericEditorTo);
            splitContainer.Panel2.Controls.Add(labelTo);
            splitContainer.Size = new System.Drawing.Size(1270, 26);
            splitContainer.SplitterDistance = 610;
            splitContainer.TabIndex = 7;
            //
            // RtsNumericControl
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            Controls.Add(splitContainer);
            Controls.Add(dropdownBox);
            Name = "RtsNumericControl";
            Size = new System.Drawing.Size(1270, 50);
            ((ISupportInitialize)numericEditorFrom).EndInit();
            ((ISupportInitialize)numericEditorTo).EndInit();
            ((ISupportInitialize)dropdownBox).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Designer
    }
}
