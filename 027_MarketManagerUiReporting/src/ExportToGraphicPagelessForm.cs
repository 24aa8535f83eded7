/*
 * Collects image export settings (format, width and height) in a control that a configuration
 * dialog hosts through IConfigDialogControl. The constructor builds the designer controls,
 * preselects a format, sets the size limits and fits the requested size into them, then passes the
 * control to Translator. Callers read ImageWidth, ImageHeight and SelectedImageFormat afterwards.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;

#endregion

namespace MarketManager.Ui.Reporting {
    public class ExportToGraphicPagelessForm : UserControl, IConfigDialogControl {
        ThemeCombo comboBoxImageFormat;
        System.Drawing.Imaging.ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
        IContainer components = null;
        Infragistics.Win.Misc.UltraLabel label1;

        Infragistics.Win.UltraWinEditors.UltraNumericEditor numericUpDownImageWidth;

        Infragistics.Win.UltraWinEditors.UltraNumericEditor numericUpDownImageHeight;

        Infragistics.Win.Misc.UltraLabel label3;
        Infragistics.Win.Misc.UltraLabel label4;

        public int ImageWidth {
            get { return (int) numericUpDownImageWidth.Value; }
        }

        public int ImageHeight {
            get { return (int) numericUpDownImageHeight.Value; }
        }

        public string SelectedImageFormat {
            // Returns the chosen item's value in lower case, so "PNG" becomes "png".
            get { return comboBoxImageFormat.SelectedItem.Value.ToString().ToLower(); }
        }

        public ExportToGraphicPagelessForm(int imageWidth, int imageHeight) {
            InitializeComponent();

            // Index 3 is "PNG" in the list built by InitializeComponent, so reordering those items
            // changes the default.
            comboBoxImageFormat.SelectedItem = comboBoxImageFormat.Items[3]; 

            var min = 1;
            const int max = 1400;
            // The bounds are set before the values below, which are clamped to the same 1..1400
            // range.
            numericUpDownImageWidth.MaxValue = max;
            numericUpDownImageHeight.MaxValue = max;
            numericUpDownImageWidth.MinValue = min;
            numericUpDownImageHeight.MinValue = min;

            // Out-of-range input is clamped rather than rejected; for example 2000 becomes 1400
            // and 0 becomes 1.
            if (imageWidth < min) numericUpDownImageWidth.Value = min;
            else if (imageWidth > max) numericUpDownImageWidth.Value = max;
            else numericUpDownImageWidth.Value = imageWidth;

            if (imageHeight < min) numericUpDownImageHeight.Value = min;
            else if (imageHeight > max) numericUpDownImageHeight.Value = max;
            else numericUpDownImageHeight.Value = imageHeight;

            Translator.TranslateComponent(this);
        }

        public void ButtonClicked(string buttonId) {
        }

        public System.Collections.Generic.ICollection<CustomButtonDefinition> ButtonCollection {
            // The host dialog shows only OK and Cancel, and ButtonClicked ignores both.
            get { return CustomButtonDefinition.Sets.OkCancel; }
        }

        public void CheckChanged(bool isChecked) {
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            var appearance1 = new Infragistics.Win.Appearance();
            var appearance2 = new Infragistics.Win.Appearance();
            var appearance3 = new Infragistics.Win.Appearance();
            this.comboBoxImageFormat = new MarketManager.Ui.Look.Controls.ThemeCombo();
            this.label1 = new Infragistics.Win.Misc.UltraLabel();
            this.numericUpDownImageWidth = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.numericUpDownImageHeight = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.label3 = new Infragistics.Win.Misc.UltraLabel();
            this.label4 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxImageFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // comboBoxImageFormat
            // 
            this.comboBoxImageFormat.IsError = false;
            this.comboBoxImageFormat.Items.AddRange(new MarketManager.Ui.Look.Controls.ThemeComboItem[] {
            new MarketManager.Ui.Look.Controls.ThemeComboItem("BMP", "BMP"),
            new MarketManager.Ui.Look.Controls.ThemeComboItem("EMF", "EMF"),
            new MarketManager.Ui.Look.Controls.ThemeComboItem("JPEG", "JPEG"),
            new MarketManager.Ui.Look.Controls.ThemeComboItem("PNG", "PNG"),
            new MarketManager.Ui.Look.Controls.ThemeComboItem("TIFF", "TIFF")});
            this.comboBoxImageFormat.Location = new System.Drawing.Point(100, 5);
            this.comboBoxImageFormat.Name = "comboBoxImageFormat";
            this.comboBoxImageFormat.Size = new System.Drawing.Size(121, 21);
            this.comboBoxImageFormat.TabIndex = 0;
            this.comboBoxImageFormat.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
            // 
            // label1
            // 
            appearance1.TextHAlignAsString = "Right";
            this.label1.Appearance = appearance1;
            this.label1.Location = new System.Drawing.Point(8, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(85, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "ExportOption_ImageFormat";
            // 
            // numericUpDownImageWidth
            // 
            this.numericUpDownImageWidth.Location = new System.Drawing.Point(100, 30);
            this.numericUpDownImageWidth.Name = "numericUpDownImageWidth";
            this.numericUpDownImageWidth.PromptChar = ' ';
            this.numericUpDownImageWidth.Size = new System.Drawing.Size(120, 21);
            this.numericUpDownImageWidth.TabIndex = 1;
            // 
            // numericUpDownImageHeight
            // 
            this.numericUpDownImageHeight.Location = new System.Drawing.Point(100, 57);
            this.numericUpDownImageHeight.Name = "numericUpDownImageHeight";
            this.numericUpDownImageHeight.PromptChar = ' ';
            this.numericUpDownImageHeight.Size = new System.Drawing.Size(120, 21);
            this.numericUpDownImageHeight.TabIndex = 2;
            // 
            // label3
            // 
            appearance2.TextHAlignAsString = "Right";
            this.label3.Appearance = appearance2;
            this.label3.Location = new System.Drawing.Point(9, 33);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = "ExportOption_ImageWidth";
            // 
            // label4
            // 
            appearance3.TextHAlignAsString = "Right";
            this.label4.Appearance = appearance3;
            this.label4.Location = new System.Drawing.Point(9, 60);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(85, 20);
            this.label4.TabIndex = 9;
            this.label4.Text = "ExportOption_ImageHeight";
            // 
            // ExportToGraphicPagelessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numericUpDownImageHeight);
            this.Controls.Add(this.numericUpDownImageWidth);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBoxImageFormat);
            this.MaximumSize = new System.Drawing.Size(244, 161);
            this.MinimumSize = new System.Drawing.Size(1, 1);
            this.Name = "ExportToGraphicPagelessForm";
            this.Size = new System.Drawing.Size(226, 82);
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxImageFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImageHeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
