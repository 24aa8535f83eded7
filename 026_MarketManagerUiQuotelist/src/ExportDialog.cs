/*
 * Edits the settings of a scheduled CSV export of the quote list. The constructor fills the
 * controls from an ExportSettings or from defaults, the check boxes show, hide or enable the
 * end-date controls, and GetExportSettings reads the controls back into a new ExportSettings. The
 * file name is read-only in the editor and is set through its "..." button, which calls
 * ExportHelper.ShowSaveFileDialog. CheckButtons enables the OK and delete buttons only while a
 * name is present, and the buttons are offered to the host through ButtonCollection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using MarketManager.Ui.Look.Controls;
using MarketManager.Core;

using Infragistics.Win;

namespace MarketManager.Ui.Quotelist
{
    public class ExportDialog : System.Windows.Forms.UserControl, IConfigDialogControl
    {
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor fileNameEditor;
        private Infragistics.Win.UltraWinEditors.UltraDateTimeEditor timeEditor;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private MarketManager.Ui.Look.Controls.ThemeCalendarCombo fromDateEditor;
        private MarketManager.Ui.Look.Controls.ThemeCalendarCombo toDateEditor;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor3;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor2;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor1;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;

        /// <summary>
        /// Carries DialogResult.Abort, which ExportHelper.AutomaticExport takes as clearing the
        /// export settings; CheckButtons enables and disables it together with okButton.
        /// </summary>
        private ModifiableCustomButtonDefinition deleteButton = new ModifiableCustomButtonDefinition("DELETE", AppUtils.Translations["UNIVERSAL.Löschen"], System.Windows.Forms.DialogResult.Abort);
        private ModifiableCustomButtonDefinition okButton = new ModifiableCustomButtonDefinition(CustomButtonDefinition.Ok);

        private System.ComponentModel.IContainer components = null;

        public ExportDialog(ExportSettings exportSettings)
        {
            this.InitializeComponent();

            Translator.TranslateComponent(this, "QuoteListExport.");

            if (exportSettings != null)
            {
                this.fileNameEditor.Text = exportSettings.FileName;
                // DateTimeFrom feeds both editors, but GetExportSettings later takes only the hour
                // and minute from timeEditor and only the date from fromDateEditor.
                this.timeEditor.Value = exportSettings.DateTimeFrom;
                this.fromDateEditor.Value = exportSettings.DateTimeFrom;
                this.ultraCheckEditor1.Checked = exportSettings.EveryDay;
                this.ultraCheckEditor2.Checked = exportSettings.EndDay;
                this.ultraCheckEditor3.Checked = exportSettings.DateTimeExt;
                // When DateTo is null, toDateEditor is left as InitializeComponent made it.
                if(exportSettings.DateTo.HasValue)
                    this.toDateEditor.Value = exportSettings.DateTo.Value;
            }
            else
            {
                // Defaults are no file, a start one minute from now and repeating off. The
                // designer leaves all three boxes checked, so unchecking ultraCheckEditor1 here
                // raises its CheckedChanged, which hides ultraCheckEditor2 and toDateEditor.
                this.fileNameEditor.Text = "";
                this.timeEditor.Value = System.DateTime.Now.AddMinutes(1);
                this.fromDateEditor.Value = System.DateTime.Now;
                this.ultraCheckEditor1.Checked = false;
                this.ultraCheckEditor2.Checked = false;
                this.ultraCheckEditor3.Checked = true;
            }
            // Runs after the values are loaded so the buttons match the file name; with the empty
            // default name both stay disabled.
            CheckButtons();
        }

        public ExportSettings GetExportSettings()
        {
            ExportSettings exportSettings = new ExportSettings();
            exportSettings.FileName = this.fileNameEditor.Text;
            // Both editors must hold a value, since unboxing a null Value to DateTime throws.
            System.DateTime dateTime = (System.DateTime)this.fromDateEditor.Value;
            System.DateTime time = (System.DateTime)this.timeEditor.Value;
            // Merges the date of fromDateEditor with the hour and minute of timeEditor and drops
            // the seconds: time 14:37:52 on day D gives D at 14:37:00. The zero seconds let
            // ExportHelper compare this value exactly against its minute-rounded clock.
            exportSettings.DateTimeFrom = new System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day, time.Hour, time.Minute, 0, 0);
            exportSettings.EveryDay = this.ultraCheckEditor1.Checked;
            exportSettings.EndDay = this.ultraCheckEditor2.Checked;
            // The end date is stored only when both repeat and end-day are ticked, and then as a
            // bare date; ExportHelper ends the range at 23:59:59 of that day.
            if (exportSettings.EveryDay && exportSettings.EndDay)
                exportSettings.DateTo = ((System.DateTime)this.toDateEditor.Value).Date;

            exportSettings.DateTimeExt = this.ultraCheckEditor3.Checked;

            return exportSettings;
        }

        private void CheckButtons()
        {
            if (!string.IsNullOrEmpty(this.fileNameEditor.Text))
            {
                okButton.Enabled = true;
                deleteButton.Enabled = true;
            }
            else
            {
                okButton.Enabled = false;
                deleteButton.Enabled = false;
            }
        }

        /// <summary>
        /// Detaches handlers wired in InitializeComponent before the components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.fileNameEditor.ValueChanged -= new System.EventHandler(fileNameEditor_ValueChanged);
            this.fileNameEditor.EditorButtonClick -= new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(fileNameEditor_EditorButtonClick);
            this.ultraCheckEditor1.CheckedChanged -= new System.EventHandler(ultraCheckEditor1_CheckedChanged);
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void fileNameEditor_ValueChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Because fileNameEditor is read-only, this button is how the user changes the name. A
        /// dialog that is not confirmed returns an empty string, and the old name is kept.
        /// </summary>
        private void fileNameEditor_EditorButtonClick(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
        {
            string path = ExportHelper.ShowSaveFileDialog();
            if (!string.IsNullOrEmpty(path))
                this.fileNameEditor.Text = path;

            CheckButtons();
        }

        /// <summary>
        /// Repeat off hides the end-day box and the end date; GetExportSettings also leaves DateTo
        /// unset in that case.
        /// </summary>
        private void ultraCheckEditor1_CheckedChanged(object sender, System.EventArgs e)
        {
            this.ultraCheckEditor2.Visible = this.ultraCheckEditor1.Checked;
            this.toDateEditor.Visible = this.ultraCheckEditor1.Checked;
        }

        private void ultraCheckEditor2_CheckedChanged(object sender, System.EventArgs e)
        {
            this.toDateEditor.Enabled = this.ultraCheckEditor2.Checked;
        }

        #region IConfigDialogControl Member
        public void ButtonClicked(string buttonId)
        {
        }

        public ICollection<MarketManager.Ui.Look.Controls.CustomButtonDefinition> ButtonCollection
        {
            get
            {
                // Builds a new array on each read, in the order delete, OK, cancel. The two
                // modifiable instances are shared fields, so the enabling done by CheckButtons
                // shows in every array.
                return new CustomButtonDefinition[] { deleteButton, okButton, CustomButtonDefinition.Cancel };
            }
        }

        public void CheckChanged(bool isChecked)
        {
        }

        #endregion

        #region Designer-Code

        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.EditorButton editorButton1 = new Infragistics.Win.UltraWinEditors.EditorButton("Path");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.fileNameEditor = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.timeEditor = new Infragistics.Win.UltraWinEditors.UltraDateTimeEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.fromDateEditor = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.toDateEditor = new MarketManager.Ui.Look.Controls.ThemeCalendarCombo();
            this.ultraCheckEditor3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraCheckEditor2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraCheckEditor1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.fileNameEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.TextHAlignAsString = "Right";
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(6, 19);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(85, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Filename";
            this.ultraLabel1.UseAppStyling = false;
            // 
            // fileNameEditor
            // 
            editorButton1.Key = "Path";
            editorButton1.Text = "...";
            this.fileNameEditor.ButtonsRight.Add(editorButton1);
            this.fileNameEditor.Location = new System.Drawing.Point(96, 15);
            this.fileNameEditor.Name = "fileNameEditor";
            this.fileNameEditor.ReadOnly = true;
            this.fileNameEditor.Size = new System.Drawing.Size(270, 21);
            this.fileNameEditor.TabIndex = 3;
            this.fileNameEditor.Text = "Dateiname";
            this.fileNameEditor.ValueChanged += new System.EventHandler(this.fileNameEditor_ValueChanged);
            this.fileNameEditor.EditorButtonClick += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.fileNameEditor_EditorButtonClick);
            // 
            // timeEditor
            // 
            this.timeEditor.DropDownButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Never;
            this.timeEditor.FormatString = "HH:mm";
            this.timeEditor.Location = new System.Drawing.Point(96, 40);
            this.timeEditor.MaskInput = "{LOC}hh:mm";
            this.timeEditor.Name = "timeEditor";
            this.timeEditor.Size = new System.Drawing.Size(144, 21);
            this.timeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
            this.timeEditor.TabIndex = 4;
            // 
            // ultraLabel3
            // 
            appearance8.TextHAlignAsString = "Right";
            this.ultraLabel3.Appearance = appearance8;
            this.ultraLabel3.Location = new System.Drawing.Point(20, 43);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(71, 17);
            this.ultraLabel3.TabIndex = 10;
            this.ultraLabel3.Text = "Zeitpunkt";
            this.ultraLabel3.UseAppStyling = false;
            // 
            // fromDateEditor
            // 
            this.fromDateEditor.IsError = false;
            this.fromDateEditor.IsHighlighted = false;
            this.fromDateEditor.Location = new System.Drawing.Point(246, 40);
            this.fromDateEditor.Name = "fromDateEditor";
            this.fromDateEditor.NonAutoSizeHeight = 21;
            this.fromDateEditor.Size = new System.Drawing.Size(120, 21);
            this.fromDateEditor.TabIndex = 5;
            // 
            // toDateEditor
            // 
            this.toDateEditor.IsError = false;
            this.toDateEditor.IsHighlighted = false;
            this.toDateEditor.Location = new System.Drawing.Point(246, 66);
            this.toDateEditor.Name = "toDateEditor";
            this.toDateEditor.NonAutoSizeHeight = 21;
            this.toDateEditor.Size = new System.Drawing.Size(120, 21);
            this.toDateEditor.TabIndex = 8;
            // 
            // ultraCheckEditor3
            // 
            this.ultraCheckEditor3.Checked = true;
            this.ultraCheckEditor3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ultraCheckEditor3.Location = new System.Drawing.Point(8, 87);
            this.ultraCheckEditor3.Name = "ultraCheckEditor3";
            this.ultraCheckEditor3.Size = new System.Drawing.Size(358, 20);
            this.ultraCheckEditor3.TabIndex = 9;
            this.ultraCheckEditor3.Text = "Dateiname mit Datum und Uhrzeit automatisch erweitern";
            // 
            // ultraCheckEditor2
            // 
            this.ultraCheckEditor2.Checked = true;
            this.ultraCheckEditor2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ultraCheckEditor2.Location = new System.Drawing.Point(176, 67);
            this.ultraCheckEditor2.Name = "ultraCheckEditor2";
            this.ultraCheckEditor2.Size = new System.Drawing.Size(64, 20);
            this.ultraCheckEditor2.TabIndex = 7;
            this.ultraCheckEditor2.Text = "bis zum";
            this.ultraCheckEditor2.CheckedChanged += new System.EventHandler(this.ultraCheckEditor2_CheckedChanged);
            // 
            // ultraCheckEditor1
            // 
            this.ultraCheckEditor1.Checked = true;
            this.ultraCheckEditor1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ultraCheckEditor1.Location = new System.Drawing.Point(8, 67);
            this.ultraCheckEditor1.Name = "ultraCheckEditor1";
            this.ultraCheckEditor1.Size = new System.Drawing.Size(161, 20);
            this.ultraCheckEditor1.TabIndex = 6;
            this.ultraCheckEditor1.Text = "täglich wiederholen";
            this.ultraCheckEditor1.CheckedChanged += new System.EventHandler(this.ultraCheckEditor1_CheckedChanged);
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Theme;
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor1);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor2);
            this.ultraGroupBox1.Controls.Add(this.fileNameEditor);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor3);
            this.ultraGroupBox1.Controls.Add(this.timeEditor);
            this.ultraGroupBox1.Controls.Add(this.toDateEditor);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel3);
            this.ultraGroupBox1.Controls.Add(this.fromDateEditor);
            this.ultraGroupBox1.Location = new System.Drawing.Point(4, 4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(373, 110);
            this.ultraGroupBox1.TabIndex = 11;
            this.ultraGroupBox1.Text = "UNIVERSAL.Optionen";
            // 
            // ExportDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "ExportDialog";
            this.Size = new System.Drawing.Size(381, 118);
            ((System.ComponentModel.ISupportInitialize)(this.fileNameEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fromDateEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.toDateEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ultraGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
