/*
 * Edits a date range parameter through two date pickers with check boxes, following the base
 * class's overrides. ApplyParameterValues shows the parameter's value, GetSearchParameterValue
 * builds a range from the pickers and SetValuesToParameter stores it. Picker changes reach
 * OnChangeInternal only while AttachInputControlChangeEvents has hooked them. Only checked pickers
 * count, and only their dates.
 */
using System;
using System.Windows.Forms;

using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    /// <summary>
    /// The control of a date range criterion (a maturity from/to): two date pickers, each with a
    /// check box; an unchecked one leaves its end of the range open.
    /// </summary>
    internal class RtsDateTimeRangeControl : RtsParameterControlBase
    {
        internal readonly DateTimePicker dateFrom = new DateTimePicker();
        internal readonly DateTimePicker dateTo = new DateTimePicker();
        private readonly Label labelFrom = new Label();
        private readonly Label labelTo = new Label();

        public RtsDateTimeRangeControl(SearchParameterDateTimeRange parentParameter, RtsBaseSearchSubControl owner, SearchConfigAppearance searchConfigAppearance)
            : base(parentParameter, owner, searchConfigAppearance)
        {
            this.labelFrom.Text = Translator.Translation(parentParameter.LowerValueName ?? string.Empty, "RTS_");
            this.labelTo.Text = Translator.Translation(parentParameter.HigherValueName ?? string.Empty, "RTS_");
            this.labelFrom.SetBounds(2, 6, 30, 17);
            this.dateFrom.SetBounds(34, 3, 110, 21);
            this.labelTo.SetBounds(150, 6, 30, 17);
            this.dateTo.SetBounds(182, 3, 110, 21);
            foreach (DateTimePicker picker in new DateTimePicker[] { this.dateFrom, this.dateTo })
            {
                picker.Format = DateTimePickerFormat.Short;
                picker.ShowCheckBox = true;
                // Both ends start open until ApplyParameterValues shows a value.
                picker.Checked = false;
                // A plain date picker takes no look's appearance (AppearanceUtil refuses its type): its colours are the look's input colours.
                picker.BackColor = this.configAppearance.InputBackground;
                picker.ForeColor = this.configAppearance.InputForeground;
            }
            this.Controls.AddRange(new Control[] { this.labelFrom, this.dateFrom, this.labelTo, this.dateTo });
            // 28 pixels leave a small margin below the 21-pixel pickers placed at top 3.
            this.Height = 28;
        }

        internal new SearchParameterDateTimeRange Parameter
        {
            get { return (SearchParameterDateTimeRange)base.Parameter; }
        }

        private void date_ValueChanged(object sender, EventArgs e)
        {
            this.OnChangeInternal();
        }

        /// <summary>
        /// Checked is set first; an open end keeps the picker's previous Value, which does not
        /// matter because GetSearchParameterValue ignores unchecked pickers.
        /// </summary>
        private static void Show(DateTimePicker picker, DateTime? value)
        {
            picker.Checked = value.HasValue;
            if (value.HasValue)
            {
                picker.Value = value.Value;
            }
        }

        protected override void ApplyParameterValues()
        {
            SearchParameterValueRangeBase<DateTime> value = this.Parameter.Value;
            // A parameter without a value opens both ends.
            Show(this.dateFrom, value == null ? null : value.LowerValue);
            Show(this.dateTo, value == null ? null : value.HigherValue);
        }

        protected override void SetValuesToParameter()
        {
            // The cast holds because GetSearchParameterValue always returns a
            // SearchParameterValueRangeBase<DateTime>.
            this.Parameter.Value = (SearchParameterValueRangeBase<DateTime>)this.GetSearchParameterValue();
        }

        protected override void AttachInputControlChangeEvents()
        {
            this.dateFrom.ValueChanged += new EventHandler(this.date_ValueChanged);
            this.dateTo.ValueChanged += new EventHandler(this.date_ValueChanged);
        }

        protected override void DetachInputControlChangeEvents()
        {
            // A new delegate to the same method on the same object equals the one added, so this
            // removes it; detaching handlers that are not attached changes nothing.
            this.dateFrom.ValueChanged -= new EventHandler(this.date_ValueChanged);
            this.dateTo.ValueChanged -= new EventHandler(this.date_ValueChanged);
        }

        protected override SearchParameterValue GetSearchParameterValue()
        {
            // The time of day is cut off: a picker set to some day at 14:30 gives that day at
            // 00:00, and an unchecked picker gives null for its end.
            return new SearchParameterValueRangeBase<DateTime>(
                this.dateFrom.Checked ? this.dateFrom.Value.Date : (DateTime?)null,
                this.dateTo.Checked ? this.dateTo.Value.Date : (DateTime?)null);
        }
    }
}
