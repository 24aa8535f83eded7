// Stand-in for the masked editors of Infragistics.Win.UltraWinEditors:
// UltraWinEditorMaskedControlBase, UltraNumericEditor and UltraDateTimeEditor. The input goes into
// a WinForms TextBox; the value is parsed from its text and written back formatted.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public abstract class UltraWinEditorMaskedControlBase : UltraControlBase
    {
        private readonly EditBox editBox;
        private readonly Appearance appearance = new Appearance();
        private readonly EditorButtonsCollection buttonsLeft = new EditorButtonsCollection();
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();
        private object value;
        private bool settingText;

        protected UltraWinEditorMaskedControlBase()
        {
            editBox = new EditBox(this, OnTextChanged, OnKeyDown, OnKeyPress);
            editBox.TextBox.TextChanged += delegate
            {
                if (settingText)
                {
                    return;
                }
                object parsed;
                if (TryParse(editBox.TextBox.Text, out parsed))
                {
                    SetValue(parsed, false);
                }
            };
            editBox.TextBox.Leave += delegate { ShowValue(); };
            appearance.Changed += delegate { editBox.Apply(appearance); };
            buttonsLeft.Changed += delegate { editBox.ShowButtons(buttonsLeft, false, ButtonClicked); };
            buttonsRight.Changed += delegate { editBox.ShowButtons(buttonsRight, true, ButtonClicked); };
        }

        public event EventHandler ValueChanged;

        public event EditorButtonEventHandler EditorButtonClick;

        internal TextBox TextBox
        {
            get { return editBox.TextBox; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { Misc.UltraLabel.CopyAppearance(value, appearance); editBox.Apply(appearance); }
        }

        public Appearance ButtonAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }

        public SpinWrapBehavior SpinWrapBehavior { get; set; }

        /// <summary>
        /// The typed text is never checked against MaskInput, PromptChar or MaskDisplayMode in this
        /// stub, so any characters can be entered, unlike the library's editors, which restrict
        /// input to the mask.
        /// </summary>
        public string MaskInput { get; set; }

        public UltraWinMaskedEdit.MaskMode MaskDisplayMode { get; set; }

        public char PromptChar { get; set; }

        public string NullText { get; set; } = string.Empty;

        public EditorButtonsCollection ButtonsLeft
        {
            get { return buttonsLeft; }
        }

        public EditorButtonsCollection ButtonsRight
        {
            get { return buttonsRight; }
        }

        public bool ReadOnly
        {
            get { return editBox.TextBox.ReadOnly; }
            set { editBox.TextBox.ReadOnly = value; }
        }

        public bool AlwaysInEditMode { get; set; }

        public override string Text
        {
            get { return editBox.TextBox.Text; }
            set { editBox.TextBox.Text = value; }
        }

        public object Value
        {
            get { return value; }
            set { SetValue(Coerce(value), true); }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return editBox.TextBox.ContextMenuStrip; }
            set { editBox.TextBox.ContextMenuStrip = value; base.ContextMenuStrip = value; }
        }

        public void Copy()
        {
            editBox.TextBox.Copy();
        }

        public void Cut()
        {
            editBox.TextBox.Cut();
        }

        public void Paste()
        {
            editBox.TextBox.Paste();
        }

        public void SelectAll()
        {
            editBox.TextBox.SelectAll();
        }

        /// <summary>Reads a value from the typed text; false when the text is no valid value.</summary>
        internal abstract bool TryParse(string text, out object parsed);

        internal abstract string Format(object value);

        /// <summary>Brings a value set in code into the editor's value type.</summary>
        internal virtual object Coerce(object newValue)
        {
            return newValue;
        }

        private void SetValue(object newValue, bool showText)
        {
            bool changed = !Equals(value, newValue);
            value = newValue;
            if (showText)
            {
                ShowValue();
            }
            if (changed)
            {
                OnValueChanged(EventArgs.Empty);
            }
        }

        private void ShowValue()
        {
            settingText = true;
            editBox.TextBox.Text = value == null || value == DBNull.Value ? NullText : Format(value);
            settingText = false;
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        internal virtual void ButtonClicked(EditorButtonBase button)
        {
            if (EditorButtonClick != null)
            {
                EditorButtonClick(this, new EditorButtonEventArgs(button));
            }
        }
    }

    public enum NumericType { Integer, Double }

    public enum SpinWrapBehavior { WrapAtLimits }

    public class UltraNumericEditorBase : UltraWinEditorMaskedControlBase
    {
        public delegate void ValidationErrorEventHandler(object sender, ValidationErrorEventArgs e);

        /// <summary>The last value the editor took, from a valid text or from code.</summary>
        protected object lastValidValue;

        /// <summary>Raised when the editor is left with a text that is no valid value.</summary>
        public event ValidationErrorEventHandler ValidationError;

        protected override void OnValueChanged(EventArgs e)
        {
            lastValidValue = Value;
            base.OnValueChanged(e);
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            object parsed;
            if (!TryParse(Text, out parsed))
            {
                ValidationErrorEventArgs args = new ValidationErrorEventArgs(lastValidValue);
                if (ValidationError != null)
                {
                    ValidationError(this, args);
                }
                e.Cancel = args.RetainFocus;
            }
            base.OnValidating(e);
        }

        public NumericType NumericType { get; set; }

        public string FormatString { get; set; }

        public ShowInkButton ShowInkButton { get; set; }

        /// <summary>The step of the spin buttons.</summary>
        public object SpinIncrement { get; set; } = 1;

        /// <summary>Whether the editor may be left empty (its value then null).</summary>
        public bool Nullable { get; set; }

        /// <summary>A filter converting between the value and the shown text (the stand-in shows the value itself).</summary>
        public object DataFilter { get; set; }

        public event SpinButtonClickEventHandler EditorSpinButtonClick;

        internal override void ButtonClicked(EditorButtonBase button)
        {
            if (button is SpinEditorButton && EditorSpinButtonClick != null)
            {
                // Every spin click is reported as SpinUp here, whichever arrow was pressed, unlike
                // the library, which tells SpinUp from SpinDown.
                EditorSpinButtonClick(this, new SpinButtonClickEventArgs(button, SpinButtonItem.SpinUp));
                return;
            }
            base.ButtonClicked(button);
        }

        public object MinValue { get; set; }

        public object MaxValue { get; set; }

        internal override bool TryParse(string text, out object parsed)
        {
            parsed = null;
            // Blank text gives a null value in this stub whatever Nullable is set to, while the
            // library lets the editor be emptied only when Nullable is true.
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            double number;
            if (!double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number))
            {
                return false;
            }
            parsed = Coerce(number);
            return InRange(number);
        }

        internal override object Coerce(object newValue)
        {
            if (newValue == null || newValue == DBNull.Value)
            {
                return newValue;
            }
            double number = Convert.ToDouble(newValue, CultureInfo.CurrentCulture);
            if (NumericType == NumericType.Integer)
            {
                return (int)Math.Round(number);
            }
            return number;
        }

        internal override string Format(object value)
        {
            IFormattable formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(FormatString))
            {
                return formattable.ToString(FormatString, CultureInfo.CurrentCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private bool InRange(double number)
        {
            return (MinValue == null || number >= Convert.ToDouble(MinValue, CultureInfo.InvariantCulture))
                && (MaxValue == null || number <= Convert.ToDouble(MaxValue, CultureInfo.InvariantCulture));
        }
    }

    public class UltraNumericEditor : UltraNumericEditorBase
    {
    }

    public enum SpinButtonItem { SpinUp, SpinDown }

    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);

    public class SpinButtonClickEventArgs : EditorButtonEventArgs
    {
        public SpinButtonClickEventArgs(EditorButtonBase button, SpinButtonItem buttonType)
            : base(button)
        {
            ButtonType = buttonType;
        }

        public SpinButtonItem ButtonType { get; private set; }
    }

    public class ValidationErrorEventArgs : EventArgs
    {
        public ValidationErrorEventArgs(object lastValidValue)
        {
            LastValidValue = lastValidValue;
        }

        public object LastValidValue { get; private set; }

        public bool RetainFocus { get; set; }
    }

    public class UltraDateTimeEditor : UltraWinEditorMaskedControlBase
    {
        public DateTime MinDate { get; set; } = DateTime.MinValue;

        public DateTime MaxDate { get; set; } = DateTime.MaxValue;

        public string FormatString { get; set; }

        public IFormatProvider FormatProvider { get; set; }

        public Appearance DropDownAppearance { get; set; } = new Appearance();

        /// <summary>
        /// This stub has no drop-down calendar, so this setting and DropDownAppearance are only
        /// stored, whereas the library's date editor opens a month calendar from its drop-down
        /// button.
        /// </summary>
        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }

        public DateTime DateTime
        {
            get { return Value is DateTime ? (DateTime)Value : DateTime.Today; }
            set { Value = value; }
        }

        internal override bool TryParse(string text, out object parsed)
        {
            parsed = null;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            DateTime date;
            IFormatProvider provider = FormatProvider ?? CultureInfo.CurrentCulture;
            if (!DateTime.TryParse(text, provider, DateTimeStyles.None, out date) || date < MinDate || date > MaxDate)
            {
                return false;
            }
            parsed = date;
            return true;
        }

        internal override string Format(object value)
        {
            IFormatProvider provider = FormatProvider ?? CultureInfo.CurrentCulture;
            if (value is DateTime)
            {
                return string.IsNullOrEmpty(FormatString) ? ((DateTime)value).ToString("d", provider) : ((DateTime)value).ToString(FormatString, provider);
            }
            return Convert.ToString(value, provider);
        }
    }
}
