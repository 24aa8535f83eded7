/*
 * Extends the calendar combo so a date can be typed as bare digits, six or eight of them, in the
 * day/month order of the application's short date pattern. Pressing Enter parses the typed digits
 * and sets Value directly. When the base control rejects the text, the validation-error override
 * tries the same parse and supplies a replacement value. Both paths share TryParseDate, which
 * reads the text through TryGetEditorComponent, so they only work while the control's UI element
 * tree exists. Escape ends editing through the same editor element.
 */
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinSchedule;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinSchedule.CalendarCombo;
using System.Globalization;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Drawing.Design;

using MarketManager.Core;

using InUltraCalendarCombo = Infragistics.Win.UltraWinSchedule.UltraCalendarCombo;

using ThemeHighlight = MarketManager.Ui.Look.Controls.IHighlight;
using ThemeError = MarketManager.Ui.Look.Controls.IError;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeCalendarCombo : InUltraCalendarCombo, ThemeHighlight, ThemeError
    {

        /// <summary>
        /// The highlight and error flags are only stored here; this class itself does nothing with
        /// them.
        /// </summary>
        private bool isHighlighted = false;
        private bool isError = false;
        /// <summary>
        /// This is an opt-in switch; while it is false, both overrides pass straight through to the
        /// base behaviour.
        /// </summary>
        private bool inputWithoutDateSeparatorAllowed = false;
        /// <summary>
        /// OnValidationError resets this to false on each call and sets it to true only when the
        /// digit input was accepted as the new value, so other code can read the outcome of the
        /// last validation.
        /// </summary>
        private bool inputWithoutDateSeparatorValid = false;

        #region Constructors
        public ThemeCalendarCombo()
            : base()
        {
        }
        #endregion

        #region Properties
        public bool IsHighlighted
        {
            get { return this.isHighlighted; }
            set { this.isHighlighted = value; }
        }
        public bool IsError
        {
            get { return isError; }
            set { this.isError = value; }
        }

        [Description("Allows input of dates without date separator (like mmDDyyyy).")]
        public bool InputWithoutDateSeparatorAllowed
        {
            get { return this.inputWithoutDateSeparatorAllowed; }
            set { this.inputWithoutDateSeparatorAllowed = value; }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InputWithoutDateSeparatorValid
        {
            get { return this.inputWithoutDateSeparatorValid; }
            set { this.inputWithoutDateSeparatorValid = value; }
        }
        #endregion

        #region Methods

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // On Enter the digits are parsed and assigned before base.OnKeyDown runs, so the base
            // handling already sees the converted date; an unparsable entry leaves Value
            // untouched.
            if (e.KeyCode == Keys.Return)
            {
                if (this.inputWithoutDateSeparatorAllowed)
                {
                    DateTime date = DateTime.MinValue;

                    if (TryParseDate(out date))
                    {
                        Value = date;
                    }
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                EditorWithTextUIElement editorComponent = null;
                // On Escape, edit mode is ended on the embedded text editor, when one can be
                // found, before the base key handling runs.
                if (TryGetEditorComponent(out editorComponent))
                {
                    editorComponent.Editor.ExitEditMode(true, false);
                }
            }

            base.OnKeyDown(e);
        }
        protected override void OnValidationError(DateValidationErrorEventArgs e)
        {
            if (this.inputWithoutDateSeparatorAllowed)
            {
                DateTime myDate;
                DateTime mySelDateTemp;
                // This picks the fallback date for a rejected entry: the current value if it holds
                // a DateTime, otherwise today when today lies within MinDate..MaxDate, otherwise
                // MaxDate.
                if (Value != null && (Value is DateTime))
                {
                    mySelDateTemp = (DateTime)Value;
                }
                else
                {
                    mySelDateTemp = (CalendarInfo.MinDate <= DateTime.Today && DateTime.Today <= CalendarInfo.MaxDate) ? DateTime.Today : CalendarInfo.MaxDate;
                }

                // The flag is cleared before every attempt, so a success from an earlier
                // validation cannot carry over into this one.
                inputWithoutDateSeparatorValid = false;

                // Range errors and empty-string errors skip the digit parse and go straight to the
                // fallback; any other error code gets one attempt to read the text as digits.
                if (e.ErrorCode != DateValidationError.OutOfRangeMax
                    && e.ErrorCode != DateValidationError.OutOfRangeMin
                    && e.ErrorCode != DateValidationError.EmptyStringNotAllowed
                    && TryParseDate(out myDate))
                {
                    CalendarInfo.GetClosestSelectableDate(myDate, ClosestDayToReturn.ClosestDate, ref mySelDateTemp);
                    // The parsed date is only taken when the closest selectable date that the
                    // calendar writes into mySelDateTemp is that same date.
                    if (myDate.Equals(mySelDateTemp))
                    {
                        if (myDate < CalendarInfo.MinDate
                            || myDate > CalendarInfo.MaxDate)
                        {
                            e.NewValue = CalendarInfo.MinDate;
                            inputWithoutDateSeparatorValid = true;
                        }
                        else
                        {
                            e.NewValue = myDate;
                            inputWithoutDateSeparatorValid = true;
                        }
                    }
                }

                // When nothing was accepted, the new value is null if the control allows null, and
                // otherwise the fallback date chosen above.
                if (!inputWithoutDateSeparatorValid)
                {
                    if (AllowNull)
                    {
                        e.NewValue = null;
                    }
                    else
                    {
                        e.NewValue = mySelDateTemp;
                    }
                }
            }

            base.OnValidationError(e);
        }

        /// <summary>
        /// Searches the descendants of the control's UI element for the text-editing element;
        /// returns false while either of them is missing.
        /// </summary>
        private bool TryGetEditorComponent(out EditorWithTextUIElement editorComponent)
        {
            editorComponent = null;

            UltraCalendarComboUIElement el = this.UIElement;
            if (el != null)
            {
                EditorWithTextUIElement et = el.GetDescendant(typeof(EditorWithTextUIElement)) as EditorWithTextUIElement;

                if (et != null)
                {
                    editorComponent = et;
                }
            }

            return editorComponent != null;
        }

        private bool TryParseDate(out DateTime date)
        {
            date = DateTime.MinValue;

            EditorWithTextUIElement editorComponent = null;
            if (!TryGetEditorComponent(out editorComponent))
            {
                return false;
            }

            string myDateTime = "";
            if (editorComponent.IsInEditMode)
            {
                myDateTime = editorComponent.Editor.CurrentEditText;
            }
            else
            {
                myDateTime = this.Text;
            }
            // Only six or eight characters qualify. Anything else, including text with separators,
            // returns false and leaves parsing to the base control.
            if (myDateTime.Length != 6 && myDateTime.Length != 8)
            {
                return false;
            }

            // Six characters mean a two-digit year, eight a four-digit year.
            int yearSize = (myDateTime.Length == 6) ? 2 : 4;

            // The shared settings object is cloned because its ShortDatePattern is overwritten
            // below; the clone is a writable copy, so the shared settings stay unchanged.
            DateTimeFormatInfo myDtFormat = (DateTimeFormatInfo)AppUtils.Settings.DateTimeFormatInfo.Clone();

            // The position of the first "d" and the first "M" in the pattern decides day-first or
            // month-first order. Example: "dd.MM.yyyy" gives 0 and 3, so "311224" is read with
            // "ddMMyy" as the 31st of December. "M/d/yyyy" gives 2 and 0, so "12312024" is read
            // with "MMddyyyy".
            int intDay = myDtFormat.ShortDatePattern.IndexOf("d");
            int intMonth = myDtFormat.ShortDatePattern.IndexOf("M");

            string strFormat = (intDay < intMonth ? "ddMM" : "MMdd") + ((yearSize == 2) ? "yy" : "yyyy");

            myDtFormat.ShortDatePattern = strFormat;

            // Parsing is exact, so each digit group must be valid in its position: "133124" under
            // "ddMMyy" fails on month 31 and returns false.
            return DateTime.TryParseExact(myDateTime, myDtFormat.ShortDatePattern.ToString(), myDtFormat, DateTimeStyles.None, out date);
        }

        #endregion

    }
}
