namespace MarketManager.Ui.Controls
{
    #region Using Directives

    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win;
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinSchedule.CalendarCombo;
    using Infragistics.Win.UltraWinSchedule;
    using System.Globalization;

    #endregion // Using Directives

    public class TimeRangePicker : System.Windows.Forms.UserControl
    {
        // Private variables =====================================================================

        private Infragistics.Win.Misc.UltraLabel labelBis;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor TIME_TO;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo DATE_TO;
        private Infragistics.Win.Misc.UltraLabel labelVon;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor TIME_FROM;
        private Infragistics.Win.UltraWinSchedule.UltraCalendarCombo DATE_FROM;
        private TimeRange timeRange = new TimeRange();

        private System.ComponentModel.IContainer components = null;

        public TimeRangePicker()
        {
            InitializeComponent();

            if (this.TimeRangeType == TimeRangeType.IntraDay)
            {
                TIME_FROM.Enabled = true;
                TIME_FROM.Visible = true;
                TIME_TO.Enabled = true;
                TIME_TO.Visible = true;
            }

            DATE_FROM.Value = DateTime.Now;
            DATE_TO.Value = DateTime.Now;
            TIME_FROM.Value = DateTime.Now;
            TIME_TO.Value = DateTime.Now;

            SetTimeEditorFormat(TIME_FROM);
            SetTimeEditorFormat(TIME_TO);
        }

        public TimeRangePicker(TimeRangeType timeRangeType)
            : this()
        {
            TimeRangeType = timeRangeType;
        }

        public TimeRangePicker(TimeRange timeRange)
            : this(timeRange.TimeRangeType, timeRange.StartDateTime, timeRange.EndDateTime)
        {
        }

        public TimeRangePicker(TimeRangeType timeRangeType, DateTime startDateTime, DateTime endDateTime)
            : this(timeRangeType)
        {
            DATE_FROM.Value = startDateTime;
            DATE_TO.Value = endDateTime;
            TIME_FROM.Value = startDateTime;
            TIME_TO.Value = endDateTime;
        }

        public DateTime StartDateTime
        {
            get
            {
                return timeRange.StartDateTime;
            }
        }

        public DateTime EndDateTime
        {
            get
            {
                return timeRange.EndDateTime;
            }
        }

        public TimeRangeType TimeRangeType
        {
            get
            {
                return timeRange.TimeRangeType;
            }
            set
            {
                timeRange.TimeRangeType = value;
                if (value == TimeRangeType.IntraDay)
                {
                    TIME_FROM.Value = ((DateTime)TIME_FROM.Value).AddHours(-1);
                    TIME_FROM.Enabled = true;
                    TIME_FROM.Visible = true;
                    TIME_TO.Enabled = true;
                    TIME_TO.Visible = true;
                }
                else if (value == TimeRangeType.Historical)
                {
                    DATE_FROM.Value = ((DateTime)DATE_FROM.Value).AddDays(-20);
                    TIME_FROM.Enabled = false;
                    TIME_FROM.Visible = false;
                    TIME_TO.Enabled = false;
                    TIME_TO.Visible = false;
                }
            }
        }

        public bool TryGetStartDateTime(out DateTime startDateTime)
        {
            startDateTime = DateTime.Now;

            if ((DATE_FROM.Value != null) && (DATE_FROM.Value != DBNull.Value) && (DATE_FROM.Value is DateTime))
            {
                timeRange.StartDate = (DateTime)DATE_FROM.Value;
                startDateTime = timeRange.StartDateTime;
            }
            else
            {
                return false;
            }

            if (timeRange.TimeRangeType == TimeRangeType.IntraDay)
            {
                if ((TIME_FROM.Value != null) && (TIME_FROM.Value != DBNull.Value) && (TIME_FROM.Value is DateTime))
                {
                    timeRange.StartTime = (DateTime)TIME_FROM.Value;
                    startDateTime = timeRange.StartDateTime;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public bool TryGetEndDateTime(out DateTime endDateTime)
        {
            endDateTime = DateTime.Now;

            if ((DATE_TO.Value != null) && (DATE_TO.Value != DBNull.Value) && (DATE_TO.Value is DateTime))
            {
                timeRange.EndDate = (DateTime)DATE_TO.Value;
                endDateTime = timeRange.EndDateTime;
            }
            else
            {
                return false;
            }

            if (timeRange.TimeRangeType == TimeRangeType.IntraDay)
            {
                if ((TIME_TO.Value != null) && (TIME_TO.Value != DBNull.Value) && (TIME_TO.Value is DateTime))
                {
                    timeRange.EndTime = (DateTime)TIME_TO.Value;
                    endDateTime = timeRange.EndDateTime;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        public bool TryGetDateTimes(out DateTime startDateTime, out DateTime endDateTime)
        {
            startDateTime = DateTime.Now;
            endDateTime = DateTime.Now;

            return TryGetStartDateTime(out startDateTime) && TryGetEndDateTime(out endDateTime);
        }

        private void DATETIME_EDITOR_ValueChanged(object sender, System.EventArgs e)
        {
            if (sender is Infragistics.Win.UltraWinSchedule.UltraCalendarCombo)
            {
                if (sender.Equals(DATE_FROM) && (DATE_FROM.Value != null) && (DATE_FROM.Value != DBNull.Value) && (DATE_FROM.Value is DateTime))
                {
                    timeRange.StartDate = (DateTime)DATE_FROM.Value;
                }
                else if (sender.Equals(DATE_TO) && (DATE_TO.Value != null) && (DATE_TO.Value != DBNull.Value) && (DATE_TO.Value is DateTime))
                {
                    timeRange.EndDate = (DateTime)DATE_TO.Value;
                }
            }
            else if ((sender is Infragistics.Win.UltraWinEditors.UltraDateTimeEditor) && (timeRange.TimeRangeType == TimeRangeType.IntraDay))
            {
                if (sender.Equals(TIME_FROM) && (TIME_FROM.Value != null) && (TIME_FROM.Value != DBNull.Value) && (TIME_FROM.Value is DateTime))
                {
                    timeRange.StartTime = (DateTime)TIME_FROM.Value;
                }
                else if (sender.Equals(TIME_TO) && (TIME_TO.Value != null) && (TIME_TO.Value != DBNull.Value) && (TIME_TO.Value is DateTime))
                {
                    timeRange.EndTime = (DateTime)TIME_TO.Value;
                }
            }
        }

        public void InitializeDateTimes(DateTime startDateTime, DateTime endDateTime)
        {
            timeRange.StartDate = startDateTime;
            timeRange.StartTime = startDateTime;
            timeRange.EndDate = endDateTime;
            timeRange.EndTime = endDateTime;

            DATE_FROM.Value = startDateTime;
            TIME_FROM.Value = startDateTime;
            DATE_TO.Value = endDateTime;
            TIME_TO.Value = endDateTime;
        }

        private void SetTimeEditorFormat(Infragistics.Win.UltraWinEditors.UltraDateTimeEditor dateTimeEditor)
        {
        }

        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
                labelVon.Appearance.BackColor = value;
                labelBis.Appearance.BackColor = value;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton23 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton dateButton25 = new Infragistics.Win.UltraWinSchedule.CalendarCombo.DateButton();
            this.labelBis = new Infragistics.Win.Misc.UltraLabel();
            this.TIME_TO = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.DATE_TO = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            this.labelVon = new Infragistics.Win.Misc.UltraLabel();
            this.TIME_FROM = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.DATE_FROM = new Infragistics.Win.UltraWinSchedule.UltraCalendarCombo();
            ((System.ComponentModel.ISupportInitialize)(this.TIME_TO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATE_TO)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIME_FROM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATE_FROM)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBis
            // 
            this.labelBis.AutoSize = true;
            this.labelBis.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelBis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelBis.Location = new System.Drawing.Point(0, 30);
            this.labelBis.Name = "labelBis";
            this.labelBis.Size = new System.Drawing.Size(25, 15);
            this.labelBis.TabIndex = 3;
            this.labelBis.Text = "UNIVERSAL.bis_DP";
            this.labelBis.UseAppStyling = false;
            // 
            // TIME_TO
            // 
            this.TIME_TO.DateTime = new System.DateTime(2005, 3, 2, 0, 0, 0, 0);
            this.TIME_TO.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.TIME_TO.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.TIME_TO.Enabled = false;
            this.TIME_TO.FormatProvider = new System.Globalization.CultureInfo("de-DE");
            this.TIME_TO.FormatString = "HH:mm";
            this.TIME_TO.Location = new System.Drawing.Point(214, 27);
            this.TIME_TO.MaskInput = "{LOC}hh:mm";
            this.TIME_TO.Name = "TIME_TO";
            this.TIME_TO.Size = new System.Drawing.Size(88, 21);
            this.TIME_TO.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.TIME_TO.TabIndex = 5;
            this.TIME_TO.Value = new System.DateTime(2005, 3, 2, 0, 0, 0, 0);
            this.TIME_TO.Visible = false;
            this.TIME_TO.ValueChanged += new System.EventHandler(this.DATETIME_EDITOR_ValueChanged);
            // 
            // DATE_TO
            // 
            appearance16.FontData.Name = "Tahoma";
            appearance16.FontData.SizeInPoints = 8F;
            this.DATE_TO.Appearance = appearance16;
            this.DATE_TO.BackColor = System.Drawing.SystemColors.Window;
            this.DATE_TO.DateButtons.Add(dateButton23);
            this.DATE_TO.Location = new System.Drawing.Point(88, 27);
            this.DATE_TO.Name = "DATE_TO";
            this.DATE_TO.NonAutoSizeHeight = 23;
            this.DATE_TO.Size = new System.Drawing.Size(120, 21);
            this.DATE_TO.TabIndex = 4;
            this.DATE_TO.Value = new System.DateTime(2004, 7, 9, 0, 0, 0, 0);
            this.DATE_TO.ValueChanged += new System.EventHandler(this.DATETIME_EDITOR_ValueChanged);
            // 
            // labelVon
            // 
            this.labelVon.AutoSize = true;
            this.labelVon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelVon.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelVon.Location = new System.Drawing.Point(0, 3);
            this.labelVon.Name = "labelVon";
            this.labelVon.Size = new System.Drawing.Size(29, 15);
            this.labelVon.TabIndex = 0;
            this.labelVon.Text = "von:";
            this.labelVon.UseAppStyling = false;
            // 
            // TIME_FROM
            // 
            this.TIME_FROM.DateTime = new System.DateTime(2005, 3, 2, 0, 0, 0, 0);
            this.TIME_FROM.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.TIME_FROM.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.TIME_FROM.Enabled = false;
            this.TIME_FROM.FormatProvider = new System.Globalization.CultureInfo("de-DE");
            this.TIME_FROM.FormatString = "HH:mm";
            this.TIME_FROM.Location = new System.Drawing.Point(214, 0);
            this.TIME_FROM.MaskInput = "{LOC}hh:mm";
            this.TIME_FROM.Name = "TIME_FROM";
            this.TIME_FROM.Size = new System.Drawing.Size(88, 21);
            this.TIME_FROM.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.TIME_FROM.TabIndex = 2;
            this.TIME_FROM.Value = new System.DateTime(2005, 3, 2, 0, 0, 0, 0);
            this.TIME_FROM.Visible = false;
            this.TIME_FROM.ValueChanged += new System.EventHandler(this.DATETIME_EDITOR_ValueChanged);
            // 
            // DATE_FROM
            // 
            appearance1.FontData.Name = "Tahoma";
            appearance1.FontData.SizeInPoints = 8F;
            this.DATE_FROM.Appearance = appearance1;
            this.DATE_FROM.BackColor = System.Drawing.SystemColors.Window;
            this.DATE_FROM.DateButtons.Add(dateButton25);
            this.DATE_FROM.Location = new System.Drawing.Point(88, 0);
            this.DATE_FROM.Name = "DATE_FROM";
            this.DATE_FROM.NonAutoSizeHeight = 23;
            this.DATE_FROM.Size = new System.Drawing.Size(120, 21);
            this.DATE_FROM.TabIndex = 1;
            this.DATE_FROM.Value = new System.DateTime(2004, 7, 9, 0, 0, 0, 0);
            this.DATE_FROM.ValueChanged += new System.EventHandler(this.DATETIME_EDITOR_ValueChanged);
            // 
            // TimeRangePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.labelBis);
            this.Controls.Add(this.TIME_TO);
            this.Controls.Add(this.DATE_TO);
            this.Controls.Add(this.labelVon);
            this.Controls.Add(this.TIME_FROM);
            this.Controls.Add(this.DATE_FROM);
            this.Name = "TimeRangePicker";
            this.Size = new System.Drawing.Size(305, 51);
            ((System.ComponentModel.ISupportInitialize)(this.TIME_TO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATE_TO)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TIME_FROM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DATE_FROM)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
