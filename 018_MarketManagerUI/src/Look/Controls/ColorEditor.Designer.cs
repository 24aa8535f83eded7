using Infragistics.Win;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Look.Controls
{
    partial class ColorEditor : UserControl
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            labelR = new	System.Windows.Forms.Label();

            this.timer = new System.Windows.Forms.Timer(this.components);
            this.labelG = new	System.Windows.Forms.Label();
            this.labelB = new	System.Windows.Forms.Label();
            this.labelH = new	System.Windows.Forms.Label();
            this.labelS = new	System.Windows.Forms.Label();
            this.labelL = new	System.Windows.Forms.Label();
            this.valueL = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valueB = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valueS = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valueG = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valueH = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.valueR = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lightnessControl = new MarketManager.Ui.Look.Controls.LightnessControl();
            this.hueAndSaturationControl = new MarketManager.Ui.Look.Controls.HueAndSaturationControl();

            ((System.ComponentModel.ISupportInitialize)(this.valueL)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueR)).BeginInit();
            this.SuspendLayout();

            //
            // labelR
            //
            labelR.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelR.Location = new Point(55, 163);
            labelR.Name = "labelR";
            labelR.Size = new Size(10, 20);
            labelR.TabIndex = 3;
            labelR.Text = "R";
            labelR.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // timer
            // 
            this.timer.Interval = 250;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // labelG
            // 
            labelG.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelG.Location = new System.Drawing.Point(100, 163);
            labelG.Name = "labelG";
            labelG.Size = new System.Drawing.Size(10, 20);
            labelG.TabIndex = 5;
            labelG.Text = "G";
            labelG.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // labelB
            // 
            labelB.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelB.Location = new System.Drawing.Point(145, 163);
            labelB.Name = "labelB";
            labelB.Size = new System.Drawing.Size(10, 20);
            labelB.TabIndex = 7;
            labelB.Text = "B";
            labelB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelH
            // 
            labelH.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelH.Location = new System.Drawing.Point(55, 193);
            labelH.Name = "labelH";
            labelH.Size = new System.Drawing.Size(10, 20);
            labelH.TabIndex = 9;
            labelH.Text = "H";
            labelH.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelS
            // 
            labelS.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelS.Location = new System.Drawing.Point(100, 193);
            labelS.Name = "labelS";
            labelS.Size = new System.Drawing.Size(10, 20);
            labelS.TabIndex = 11;
            labelS.Text = "S";
            labelS.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL
            // 
            labelL.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            labelL.Location = new System.Drawing.Point(145, 193);
            labelL.Name = "labelL";
            labelL.Size = new System.Drawing.Size(10, 20);
            labelL.TabIndex = 13;
            labelL.Text = "L";
            labelL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // valueL
            // 
            this.valueL.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueL.Location = new System.Drawing.Point(155, 194);
            this.valueL.MaskInput = "nnn";
            this.valueL.MaxValue = ((ushort)(100));
            this.valueL.MinValue = ((ushort)(0));
            this.valueL.Name = "valueL";
            this.valueL.PromptChar = ' ';
            this.valueL.Size = new System.Drawing.Size(30, 21);
            this.valueL.TabIndex = 14;
            this.valueL.ValueChanged += new System.EventHandler(this.valueHSL_ValueChanged);
            // 
            // valueB
            // 
            this.valueB.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueB.Location = new System.Drawing.Point(155, 164);
            this.valueB.MaskInput = "nnn";
            this.valueB.MaxValue = ((ushort)(255));
            this.valueB.MinValue = ((ushort)(0));
            this.valueB.Name = "valueB";
            this.valueB.PromptChar = ' ';
            this.valueB.Size = new System.Drawing.Size(30, 21);
            this.valueB.TabIndex = 8;
            this.valueB.ValueChanged += new System.EventHandler(this.valueRGB_ValueChanged);
            // 
            // valueS
            // 
            this.valueS.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueS.Location = new System.Drawing.Point(110, 194);
            this.valueS.MaskInput = "nnn";
            this.valueS.MaxValue = ((ushort)(100));
            this.valueS.MinValue = ((ushort)(0));
            this.valueS.Name = "valueS";
            this.valueS.PromptChar = ' ';
            this.valueS.Size = new System.Drawing.Size(30, 21);
            this.valueS.TabIndex = 12;
            this.valueS.ValueChanged += new System.EventHandler(this.valueHSL_ValueChanged);
            // 
            // valueG
            // 
            this.valueG.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueG.Location = new System.Drawing.Point(110, 164);
            this.valueG.MaskInput = "nnn";
            this.valueG.MaxValue = ((ushort)(255));
            this.valueG.MinValue = ((ushort)(0));
            this.valueG.Name = "valueG";
            this.valueG.PromptChar = ' ';
            this.valueG.Size = new System.Drawing.Size(30, 21);
            this.valueG.TabIndex = 6;
            this.valueG.ValueChanged += new System.EventHandler(this.valueRGB_ValueChanged);
            // 
            // valueH
            // 
            this.valueH.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueH.Location = new System.Drawing.Point(65, 194);
            this.valueH.MaskInput = "nnn";
            this.valueH.MaxValue = ((ushort)(359));
            this.valueH.MinValue = ((ushort)(0));
            this.valueH.Name = "valueH";
            this.valueH.PromptChar = ' ';
            this.valueH.Size = new System.Drawing.Size(30, 21);
            this.valueH.TabIndex = 10;
            this.valueH.ValueChanged += new System.EventHandler(this.valueHSL_ValueChanged);
            // 
            // valueR
            // 
            this.valueR.Appearance = new Infragistics.Win.Appearance() { TextHAlignAsString = "Center", TextVAlignAsString = "Middle" };
            this.valueR.Location = new System.Drawing.Point(65, 164);
            this.valueR.MaskInput = "nnn";
            this.valueR.MaxValue = 255;
            this.valueR.MinValue = ((ushort)(0));
            this.valueR.Name = "valueR";
            this.valueR.PromptChar = ' ';
            this.valueR.Size = new System.Drawing.Size(30, 21);
            this.valueR.TabIndex = 4;
            this.valueR.ValueChanged += new System.EventHandler(this.valueRGB_ValueChanged);
            // 
            // lightnessControl
            // 
            this.lightnessControl.Hue = 0;
            this.lightnessControl.Lightness = 0.5F;
            this.lightnessControl.Location = new System.Drawing.Point(165, 0);
            this.lightnessControl.MinimumSize = new System.Drawing.Size(20, 20);
            this.lightnessControl.Name = "lightnessControl";
            this.lightnessControl.Saturation = 0.5F;
            this.lightnessControl.Size = new System.Drawing.Size(20, 160);
            this.lightnessControl.TabIndex = 1;
            this.lightnessControl.Text = "lightnessControl";
            this.lightnessControl.LightnessChanged += new Raldator.Util.EventDelegate<MarketManager.Ui.Look.Controls.LightnessControl, float>(this.lightnessControl_LightnessChanged);
            // 
            // hueAndSaturationControl
            // 
            this.hueAndSaturationControl.Hue = 0;
            this.hueAndSaturationControl.Lightness = 0.5F;
            this.hueAndSaturationControl.Location = new System.Drawing.Point(5, 5);
            this.hueAndSaturationControl.Name = "hueAndSaturationControl";
            this.hueAndSaturationControl.Saturation = 0.5F;
            this.hueAndSaturationControl.Size = new System.Drawing.Size(150, 150);
            this.hueAndSaturationControl.TabIndex = 0;
            this.hueAndSaturationControl.Text = "hueAndSaturationControl";
            this.hueAndSaturationControl.HueChanged += new Raldator.Util.EventDelegate<MarketManager.Ui.Look.Controls.HueAndSaturationControl, int>(this.hueAndSaturationControl_HueChanged);
            this.hueAndSaturationControl.SaturationChanged += new Raldator.Util.EventDelegate<MarketManager.Ui.Look.Controls.HueAndSaturationControl, float>(this.hueAndSaturationControl_SaturationChanged);

            // 
            // ColorEditor
            // 
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.valueL);
            this.Controls.Add(this.valueB);
            this.Controls.Add(this.valueS);
            this.Controls.Add(this.valueG);
            this.Controls.Add(this.valueH);
            this.Controls.Add(this.labelL);

            this.Controls.Add(this.valueR);
            this.Controls.Add(this.labelB);
            this.Controls.Add(this.labelS);
            this.Controls.Add(this.labelG);
            this.Controls.Add(this.labelH);
            this.Controls.Add(this.labelR);


            this.Controls.Add(this.lightnessControl);
            this.Controls.Add(this.hueAndSaturationControl);
            this.Name = "ColorEditor";
            this.Size = new System.Drawing.Size(190, 220);
            ((System.ComponentModel.ISupportInitialize)(this.valueL)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valueR)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
