// Stand-in for the calendar controls of Infragistics.Win.UltraWinSchedule: UltraCalendarCombo (a
// date typed into a WinForms TextBox or picked from a MonthCalendar drop-down; text that is no
// valid date raises OnValidationError, whose NewValue is taken) and UltraMonthViewMulti (a
// MonthCalendar), with their calendar info and look.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;

namespace Infragistics.Win.UltraWinSchedule
{
    public enum ClosestDayToReturn { ClosestDate }

    public enum DateValidationError { Invalid, EmptyStringNotAllowed, OutOfRangeMin, OutOfRangeMax }

    public enum ViewStyle { Default, Office2010 }

    public class UltraCalendarCombo : UltraControlBase
    {
        private readonly TextBox textBox = new TextBox();
        private readonly Button dropDownButton = new Button();
        private object value;

        public UltraCalendarCombo()
        {
            textBox.Dock = DockStyle.Fill;
            textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            dropDownButton.Dock = DockStyle.Right;
            dropDownButton.Width = 20;
            dropDownButton.Text = "v";
            dropDownButton.FlatStyle = FlatStyle.Flat;
            dropDownButton.Click += delegate { ShowCalendar(); };
            textBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                OnKeyDown(e);
                if (e.KeyCode == Keys.Enter)
                {
                    ValidateText();
                }
            };
            textBox.Leave += delegate { ValidateText(); };
            Controls.Add(textBox);
            Controls.Add(dropDownButton);
            Height = textBox.PreferredHeight;
        }

        public event EventHandler ValueChanged;

        /// <summary>Raised when the calendar drop-down has closed.</summary>
        public event EventHandler AfterCloseUp;

        /// <summary>
        /// None of the appearances, BorderStyle, ButtonStyle, CalendarLook or
        /// DropDownButtonDisplayStyle change how this stub draws, unlike Infragistics, whose combo
        /// and drop-down draw with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance DateButtonAppearance { get; set; } = new Appearance();

        public Appearance DateButtonAreaAppearance { get; set; } = new Appearance();

        public Appearance DropDownAppearance { get; set; } = new Appearance();

        public Appearance MonthPopupAppearance { get; set; } = new Appearance();

        public Appearance MonthScrollButtonAppearance { get; set; } = new Appearance();

        public Appearance ScrollButtonAppearance { get; set; } = new Appearance();

        public Appearance YearScrollButtonAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementBorderStyle BorderStyleResolved
        {
            get { return BorderStyle == UIElementBorderStyle.Default ? UIElementBorderStyle.Solid : BorderStyle; }
        }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public UltraCalendarLook CalendarLook { get; set; } = new UltraCalendarLook();

        public UltraCalendarInfo CalendarInfo { get; set; } = new UltraCalendarInfo();

        /// <summary>
        /// The date buttons are only stored; the stub's drop-down is a bare MonthCalendar without
        /// them, unlike Infragistics, which shows them under the calendar.
        /// </summary>
        public DateButtonsCollection DateButtons { get; set; } = new DateButtonsCollection();

        public ButtonDisplayStyle DropDownButtonDisplayStyle { get; set; }

        public bool AllowNull { get; set; } = true;

        /// <summary>The format the date shows in (default: the short date).</summary>
        public string Format { get; set; }

        public string NullDateLabel { get; set; } = string.Empty;

        public int NonAutoSizeHeight
        {
            get { return Height; }
            set { Height = value; }
        }

        /// <summary>The element tree of the combo; the stand-in builds none.</summary>
        public UltraCalendarComboUIElement UIElement
        {
            // Always null in this stub, unlike Infragistics, which gives the combo's main UI
            // element.
            get { return null; }
        }

        /// <summary>The selected date (a DateTime), or null.</summary>
        public object Value
        {
            get { return value; }
            set
            {
                object newValue = value == DBNull.Value ? null : value;
                bool changed = !Equals(this.value, newValue);
                this.value = newValue;
                textBox.Text = !(newValue is DateTime) ? NullDateLabel
                    : string.IsNullOrEmpty(Format) ? ((DateTime)newValue).ToShortDateString() : ((DateTime)newValue).ToString(Format);
                if (changed && ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        protected virtual void OnValidationError(DateValidationErrorEventArgs e)
        {
        }

        /// <summary>Takes the typed date, or asks OnValidationError for the value to take instead.</summary>
        private void ValidateText()
        {
            string text = textBox.Text.Trim();
            DateTime date;
            DateValidationError? error = null;
            if (text.Length == 0 || text == NullDateLabel)
            {
                if (!AllowNull)
                {
                    error = DateValidationError.EmptyStringNotAllowed;
                }
                else
                {
                    Value = null;
                    return;
                }
            }
            else if (!DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date))
            {
                error = DateValidationError.Invalid;
            }
            else if (date < CalendarInfo.MinDate)
            {
                error = DateValidationError.OutOfRangeMin;
            }
            else if (date > CalendarInfo.MaxDate)
            {
                error = DateValidationError.OutOfRangeMax;
            }
            else
            {
                Value = date;
                return;
            }
            DateValidationErrorEventArgs e = new DateValidationErrorEventArgs(error.Value, value);
            OnValidationError(e);
            Value = e.NewValue;
        }

        private void ShowCalendar()
        {
            MonthCalendar calendar = new MonthCalendar();
            calendar.MaxSelectionCount = 1;
            calendar.MinDate = CalendarInfo.MinDate < calendar.MinDate ? calendar.MinDate : CalendarInfo.MinDate;
            calendar.MaxDate = CalendarInfo.MaxDate > calendar.MaxDate ? calendar.MaxDate : CalendarInfo.MaxDate;
            if (value is DateTime)
            {
                calendar.SetDate((DateTime)value);
            }
            ToolStripDropDown dropDown = new ToolStripDropDown();
            ToolStripControlHost host = new ToolStripControlHost(calendar);
            dropDown.Items.Add(host);
            calendar.DateSelected += delegate(object sender, DateRangeEventArgs e)
            {
                Value = e.Start;
                dropDown.Close();
            };
            dropDown.Closed += delegate
            {
                dropDown.BeginInvoke(new MethodInvoker(dropDown.Dispose));
                if (AfterCloseUp != null)
                {
                    AfterCloseUp(this, EventArgs.Empty);
                }
            };
            dropDown.Show(this, new Point(0, Height));
        }
    }

    public class DateValidationErrorEventArgs : EventArgs
    {
        public DateValidationErrorEventArgs(DateValidationError errorCode, object newValue)
        {
            ErrorCode = errorCode;
            NewValue = newValue;
        }

        public DateValidationError ErrorCode { get; private set; }

        /// <summary>The value the combo takes instead of the invalid text.</summary>
        public object NewValue { get; set; }
    }

    /// <summary>The selectable date range.</summary>
    public class UltraCalendarInfo
    {
        public DateTime MinDate { get; set; } = new DateTime(1900, 1, 1);

        public DateTime MaxDate { get; set; } = new DateTime(2100, 12, 31);

        /// <summary>Puts the selectable date nearest to the given one into result; false when none is selectable.</summary>
        public bool GetClosestSelectableDate(DateTime date, ClosestDayToReturn closest, ref DateTime result)
        {
            if (MinDate > MaxDate)
            {
                return false;
            }
            // The closest argument is ignored and the date is only clamped to MinDate and MaxDate,
            // unlike Infragistics, which also skips days that are not enabled.
            result = date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
            return true;
        }
    }

    public class UltraCalendarLook : System.ComponentModel.Component
    {
        public UltraCalendarLook()
        {
        }

        public UltraCalendarLook(System.ComponentModel.IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public Appearance DayAppearance { get; set; } = new Appearance();

        public Appearance MonthHeaderAppearance { get; set; } = new Appearance();

        public Appearance SelectedDayAppearance { get; set; } = new Appearance();

        public Appearance TodayAppearance { get; set; } = new Appearance();

        public Appearance TrailingDayAppearance { get; set; } = new Appearance();

        public ViewStyle ViewStyle { get; set; }
    }

    public class UltraMonthViewMulti : UltraControlBase
    {
        private readonly MonthCalendar calendar = new MonthCalendar();

        public UltraMonthViewMulti()
        {
            HostInner(calendar);
        }

        /// <summary>
        /// The appearances, BorderStyle, ButtonStyle and CalendarLook are only stored, never passed
        /// to the hosted MonthCalendar, unlike Infragistics, which draws the months with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance MonthPopupAppearance { get; set; } = new Appearance();

        public Appearance MonthScrollButtonAppearance { get; set; } = new Appearance();

        public Appearance ScrollButtonAppearance { get; set; } = new Appearance();

        public Appearance YearScrollButtonAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementBorderStyle BorderStyleResolved
        {
            get { return BorderStyle == UIElementBorderStyle.Default ? UIElementBorderStyle.Solid : BorderStyle; }
        }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public UltraCalendarLook CalendarLook { get; set; } = new UltraCalendarLook();
    }
}

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
    /// <summary>A button under the calendar drop-down that picks a date (e.g. today).</summary>
    public class DateButton
    {
        public string Caption { get; set; }
    }

    public class DateButtonsCollection : System.Collections.Generic.List<DateButton>
    {
    }
}
