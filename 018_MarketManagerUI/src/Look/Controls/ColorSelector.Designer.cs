using Raldator.Util;

namespace MarketManager.Ui.Look.Controls
{
    partial class ColorSelector
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.knownColors = new KnownColorsControl();
            this.colorEditor = new ColorEditor();
            this.recentColors = new RecentColorsControl();
            this.SuspendLayout();
            // 
            // knownColors
            // 
            this.knownColors.BorderColor = System.Drawing.Color.Black;
            this.knownColors.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.knownColors.Location = new System.Drawing.Point(5, 105);
            this.knownColors.MaximumSize = new System.Drawing.Size(121, 111);
            this.knownColors.MinimumSize = new System.Drawing.Size(121, 111);
            this.knownColors.Name = "knownColors";
            this.knownColors.SelectedColor = null;
            this.knownColors.Size = new System.Drawing.Size(121, 111);
            this.knownColors.TabIndex = 2;
            this.knownColors.SelectedColorChanged += new EventDelegate<KnownColorsControl, System.Drawing.Color?>(this.knownColors_SelectedColorChanged);
            this.knownColors.ColorDoubleClicked += new EventDelegate<KnownColorsControl, System.Drawing.Color>(this.knownColors_ColorDoubleClicked);
            // 
            // colorEditor
            // 
            this.colorEditor.BorderColor = System.Drawing.Color.Black;
            this.colorEditor.Location = new System.Drawing.Point(130, 0);
            this.colorEditor.Name = "colorEditor";
            this.colorEditor.Size = new System.Drawing.Size(190, 220);
            this.colorEditor.TabIndex = 1;
            this.colorEditor.ColorChanged += new EventDelegate<ColorEditor, System.Drawing.Color>(this.colorEditor_ColorChanged);
            this.colorEditor.ColorDoubleClicked += new EventDelegate<ColorEditor, System.Drawing.Color>(this.colorEditor_ColorDoubleClicked);
            // 
            // recentColors
            // 
            this.recentColors.BorderColor = System.Drawing.Color.Black;
            this.recentColors.Location = new System.Drawing.Point(0, 0);
            this.recentColors.MaximumSize = new System.Drawing.Size(130, 109);
            this.recentColors.MinimumSize = new System.Drawing.Size(130, 109);
            this.recentColors.Name = "recentColors";
            this.recentColors.SelectedColor = null;
            this.recentColors.Size = new System.Drawing.Size(130, 109);
            this.recentColors.TabIndex = 0;
            this.recentColors.SelectedColorChanged += new EventDelegate<RecentColorsControl, System.Drawing.Color?>(this.recentColors_SelectedColorChanged);
            this.recentColors.ColorDoubleClicked += new EventDelegate<RecentColorsControl, System.Drawing.Color>(this.recentColors_ColorDoubleClicked);
            // 
            // ColorSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.knownColors);
            this.Controls.Add(this.colorEditor);
            this.Controls.Add(this.recentColors);
            this.Name = "ColorSelector";
            this.Size = new System.Drawing.Size(320, 220);
            this.ResumeLayout(false);
        }

        #endregion

        private RecentColorsControl recentColors;
        private ColorEditor colorEditor;
        private KnownColorsControl knownColors;
    }
}
