/*
 * Lets the user pick a start and an end for a period, each either an absolute date and time or a
 * relative choice (option index 1), and converts between the editors and a TimesAndSalesPeriod.
 * Period reads or writes all the editors at once, building each timestamp from a date editor and a
 * time editor. The date ValueChanged handlers keep the end date from falling before the start
 * date. The option-set handlers disable the absolute editors while the relative choice is checked.
 */
using Infragistics.Win;
using MarketManager.Ui.Look.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Matrix.TimeAndSales
  {
    public class PeriodDialog : UserControl, IConfigDialogControl
      {
        private const string prefix = "TimesAndSalesPeriodDialog_";

        public PeriodDialog()
          {
            this.InitializeComponent();
            // Runs after InitializeComponent, because the child controls must already exist to
            // receive translated text.
            Translator.TranslateTextControls(this.Controls, prefix);
          }

        public TimesAndSalesPeriod Period
          {
            get
              {
                // Every editor must hold a DateTime, or the unboxing casts below throw. The
                // relative flags are stored alongside the absolute timestamps, so both are always
                // filled.
                TimesAndSalesPeriod result = new TimesAndSalesPeriod();
                result.IsCurrentDate = fromOptionSet.CheckedIndex == 1;
                result.IsCurrent = toOptionSet.CheckedIndex == 1;

                DateTime fromDate = ((DateTime)fromDateEditor.Value).Date;
                TimeSpan fromTime = ((DateTime)fromTimeEditor.Value).TimeOfDay;
                // Takes only the date from one editor and only the time of day from the other: a
                // day at midnight plus 14:30:05 gives that day at 14:30:05.
                result.FromTimestamp = fromDate.Add(fromTime);

                DateTime toDate = ((DateTime)toDateEditor.Value).Date;
                TimeSpan toTime = ((DateTime)toTimeEditor.Value).TimeOfDay;
                result.ToTimestamp = toDate.Add(toTime);

                return result;
              }
            set
              {
                TimesAndSalesPeriod data = value;
                fromOptionSet.CheckedIndex = data.IsCurrentDate ? 1 : 0;
                toOptionSet.CheckedIndex = data.IsCurrent ? 1 : 0;
                this.fromDateEditor.Value = data.FromTimestamp.Date;
                // The time editor receives the full timestamp, but the getter reads back only its
                // time of day.
                this.fromTimeEditor.Value = data.FromTimestamp;
                this.toDateEditor.Value = data.ToTimestamp.Date;
                this.toTimeEditor.Value = data.ToTimestamp;
              }
          }
        private void fromDateEditor_ValueChanged(object sender, EventArgs e)
          {
            // Only the dates are compared, so on the same day an end time earlier than the start
            // time is left as it is. After the assignment the two dates are equal, so if the other
            // handler runs it changes nothing.
            if ((DateTime)toDateEditor.Value < (DateTime)fromDateEditor.Value)
              {
                toDateEditor.Value = fromDateEditor.Value;
              }
          }
        private void toDateEditor_ValueChanged(object sender, EventArgs e)
          {
            if ((DateTime)toDateEditor.Value < (DateTime)fromDateEditor.Value)
              {
                fromDateEditor.Value = toDateEditor.Value;
              }
          }
        private void fromOptionSet_ValueChanged(object sender, EventArgs e)
          {
            // Index 0 is the absolute choice, so the editors are usable only then.
            fromDateEditor.Enabled = fromOptionSet.CheckedIndex == 0;
            fromTimeEditor.Enabled = fromOptionSet.CheckedIndex == 0;
          }
        private void toOptionSet_ValueChanged(object sender, EventArgs e)
          {
            toDateEditor.Enabled = toOptionSet.CheckedIndex == 0;
            toTimeEditor.Enabled = toOptionSet.CheckedIndex == 0;
          }
        public void ButtonClicked(string buttonId)
          {
          }
        public ICollection<CustomButtonDefinition> ButtonCollection
          {
            get { return CustomButtonDefinition.Sets.OkCancel; }
          }
        public void CheckChanged(bool isChecked)
          {
          }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
          {
            // components stays null unless something assigns it, so the check is needed before
            // disposing it.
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
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            this.toGroupBox = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.toOptionSet = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.toDateEditor = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.toTimeEditor = new MarketManager.Ui.Look.Controls.ThemeDateTimeEditor();
            this.fromGroupBox = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.fromOptionSet = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
            this.fromDateEditor = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.fromTimeEditor = new MarketManager.Ui.Look.Controls.ThemeDateTimeEditor();

            ((System.ComponentModel.ISupportInitialize)this.toGroupBox).BeginInit();
            this.toGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.toOptionSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toTimeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromGroupBox)).BeginInit();
            this.fromGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fromOptionSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromTimeEditor)).BeginInit();
            this.SuspendLayout();

            this.toGroupBox.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.ThemedBlue;
            this.toGroupBox.Controls.Add(this.toOptionSet);
            this.toGroupBox.Controls.Add(this.toDateEditor);
            this.toGroupBox.Controls.Add(this.toTimeEditor);
            this.toGroupBox.Location = new System.Drawing.Point(307, 4);
            this.toGroupBox.Name = "toGroupBox";
            this.toGroupBox.Size = new System.Drawing.Size(293, 67);
            this.toGroupBox.TabIndex = 9;
            this.toGroupBox.Text = "Endzeitpunkt auswählen";

            this.toOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem1.DataValue = "ABSOLUTE";
            valueListItem1.DisplayText = "UNIVERSAL.Absolut";
            valueListItem2.DataValue = "NOW";
            valueListItem2.DisplayText = "Jetzt";
            this.toOptionSet.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem1,
            valueListItem2});
            this.toOptionSet.ItemSpacingVertical = 10;
            this.toOptionSet.Location = new System.Drawing.Point(7, 16);
            this.toOptionSet.Name = "toOptionSet";
            this.toOptionSet.Size = new System.Drawing.Size(93, 46);
            this.toOptionSet.TabIndex = 6;
            this.toOptionSet.ValueChanged += new System.EventHandler(this.toOptionSet_ValueChanged);

            this.toDateEditor.IsError = false;
            this.toDateEditor.IsHighlighted = false;
            this.toDateEditor.Location = new System.Drawing.Point(105, 18);
            this.toDateEditor.Name = "toDateEditor";
            this.toDateEditor.NonAutoSizeHeight = 21;
            this.toDateEditor.Size = new System.Drawing.Size(99, 21);
            this.toDateEditor.TabIndex = 2;
            this.toDateEditor.Value = new DateTime(2010, 11, 10, 0, 0, 0, 0);
            this.toDateEditor.ValueChanged += new System.EventHandler(toDateEditor_ValueChanged);

            this.toTimeEditor.DateTime = new System.DateTime(2010, 11, 10, 0, 0, 0, 0);
            this.toTimeEditor.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.toTimeEditor.Location = new System.Drawing.Point(209, 18);
            this.toTimeEditor.ThemeFormatString = "HH:mm:ss";
            this.toTimeEditor.ThemeMaskInput = "{LOC}hh:mm:ss";
            this.toTimeEditor.Name = "toTimeEditor";
            this.toTimeEditor.Size = new System.Drawing.Size(77, 22);
            this.toTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.toTimeEditor.TabIndex = 4;
            this.toTimeEditor.Value = new System.DateTime(2010, 11, 10, 0, 0, 0, 0);

            this.fromGroupBox.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.ThemedBlue;
            this.fromGroupBox.Controls.Add(this.fromOptionSet);
            this.fromGroupBox.Controls.Add(this.fromDateEditor);
            this.fromGroupBox.Controls.Add(this.fromTimeEditor);
            this.fromGroupBox.Location = new System.Drawing.Point(4, 4);
            this.fromGroupBox.Name = "fromGroupBox";
            this.fromGroupBox.Size = new System.Drawing.Size(293, 67);
            this.fromGroupBox.TabIndex = 8;
            this.fromGroupBox.Text = "Startzeitpunkt auswählen";

            this.fromOptionSet.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
            valueListItem3.DataValue = "ABSOLUTE";
            valueListItem3.DisplayText = "UNIVERSAL.Absolut";
            valueListItem4.DataValue = "DAY_BEGIN";
            valueListItem4.DisplayText = "Tagesbeginn";
            this.fromOptionSet.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem3,
            valueListItem4});
            this.fromOptionSet.ItemSpacingVertical = 10;
            this.fromOptionSet.Location = new System.Drawing.Point(7, 16);
            this.fromOptionSet.Name = "fromOptionSet";
            this.fromOptionSet.Size = new System.Drawing.Size(93, 46);
            this.fromOptionSet.TabIndex = 5;
            this.fromOptionSet.ValueChanged += new System.EventHandler(this.fromOptionSet_ValueChanged);

            this.fromDateEditor.IsError = false;
            this.fromDateEditor.IsHighlighted = false;
            this.fromDateEditor.Location = new System.Drawing.Point(105, 18);
            this.fromDateEditor.Name = "fromDateEditor";
            this.fromDateEditor.NonAutoSizeHeight = 21;
            this.fromDateEditor.Size = new System.Drawing.Size(99, 21);
            this.fromDateEditor.TabIndex = 2;
            this.fromDateEditor.Value = new DateTime(2010, 11, 10, 0, 0, 0, 0);
            this.fromDateEditor.ValueChanged += new System.EventHandler(fromDateEditor_ValueChanged);

            this.fromTimeEditor.DateTime = new DateTime(2010, 11, 10, 0, 0, 0, 0);
            this.fromTimeEditor.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.fromTimeEditor.Location = new System.Drawing.Point(209, 18);
            this.fromTimeEditor.ThemeMaskInput = "{LOC}hh:mm:ss";
            this.fromTimeEditor.ThemeFormatString = "HH:mm:ss";
            this.fromTimeEditor.Name = "fromTimeEditor";
            this.fromTimeEditor.Size = new System.Drawing.Size(77, 22);
            this.fromTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
            this.fromTimeEditor.TabIndex = 4;
            this.fromTimeEditor.Value = new DateTime(2010, 11, 10, 0, 0, 0, 0);

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.toGroupBox);
            this.Controls.Add(this.fromGroupBox);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PeriodDialog";
            this.Size = new System.Drawing.Size(603, 75);

            ((System.ComponentModel.ISupportInitialize)this.toGroupBox).EndInit();
            this.toGroupBox.ResumeLayout(false);
            this.toGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.toOptionSet).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.toDateEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.toTimeEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.fromGroupBox).EndInit();
            this.fromGroupBox.ResumeLayout(false);
            this.fromGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.fromOptionSet).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.fromDateEditor).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.fromTimeEditor).EndInit();
            this.ResumeLayout(false);
          }

        #endregion Component Designer generated code

        private MarketManager.Ui.Look.Controls.ThemeCalendarCombo fromDateEditor;
        private MarketManager.Ui.Look.Controls.ThemeDateTimeEditor fromTimeEditor;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox fromGroupBox;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox toGroupBox;
        private MarketManager.Ui.Look.Controls.ThemeCalendarCombo toDateEditor;
        private MarketManager.Ui.Look.Controls.ThemeDateTimeEditor toTimeEditor;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet fromOptionSet;
        private Infragistics.Win.UltraWinEditors.UltraOptionSet toOptionSet;
        private IContainer components = null;
      }
  }
