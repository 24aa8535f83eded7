namespace MarketManager.Ui.Look.Controls.Editors
{
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class GradientEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            this.colorEditor = new ColorEditor();
            this.labelAngle = new System.Windows.Forms.Label();
            this.valueAngle = new System.Windows.Forms.NumericUpDown();
            this.comboGradientType = new System.Windows.Forms.ComboBox();
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.valueAngle)).BeginInit();
            this.SuspendLayout();
            // 
            // colorEditor
            // 
            this.colorEditor.Location = new System.Drawing.Point(0, 0);
            this.colorEditor.Name = "colorEditor";
            this.colorEditor.Size = new System.Drawing.Size(220, 250);
            this.colorEditor.TabIndex = 0;
            this.colorEditor.ColorChanged += new Raldator.Util.EventDelegate<ColorEditor, System.Drawing.Color>(this.colorEditor_ColorChanged);
            // 
            // labelAngle
            // 
            this.labelAngle.Location = new System.Drawing.Point(140, 253);
            this.labelAngle.Name = "labelAngle";
            this.labelAngle.Size = new System.Drawing.Size(34, 20);
            this.labelAngle.TabIndex = 14;
            this.labelAngle.Text = "Angle";
            this.labelAngle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // valueAngle
            // 
            this.valueAngle.Location = new System.Drawing.Point(177, 255);
            this.valueAngle.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
            this.valueAngle.Name = "valueAngle";
            this.valueAngle.Size = new System.Drawing.Size(38, 20);
            this.valueAngle.TabIndex = 15;
            this.valueAngle.ValueChanged += new System.EventHandler(this.valueAngle_ValueChanged);
            // 
            // comboGradientType
            // 
            this.comboGradientType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboGradientType.FormattingEnabled = true;
            this.comboGradientType.Location = new System.Drawing.Point(5, 254);
            this.comboGradientType.Name = "comboGradientType";
            this.comboGradientType.Size = new System.Drawing.Size(121, 21);
            this.comboGradientType.TabIndex = 16;
            this.comboGradientType.SelectedIndexChanged += new System.EventHandler(this.comboGradientType_SelectedIndexChanged);
            // 
            // timer
            // 
            this.timer.Interval = 250;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // GradientEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboGradientType);
            this.Controls.Add(this.labelAngle);
            this.Controls.Add(this.valueAngle);
            this.Controls.Add(this.colorEditor);
            this.Name = "GradientEditor";
            this.Size = new System.Drawing.Size(220, 280);
            ((System.ComponentModel.ISupportInitialize)(this.valueAngle)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private ColorEditor colorEditor;
        private System.Windows.Forms.Label labelAngle;
        private System.Windows.Forms.NumericUpDown valueAngle;
        private System.Windows.Forms.ComboBox comboGradientType;
        private System.Windows.Forms.Timer timer;
    }
}
