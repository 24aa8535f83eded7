namespace Galsato.DataAnalyticsXL.UI.Forms
{
    partial class ConvensysForm
    {
        private System.ComponentModel.IContainer components;
        private Galsato.DataAnalyticsXL.UI.Controls.ConvensysDataRequestParameterPanel dateRequestParameterPanel;
        public Galsato.DataAnalyticsXL.UI.Controls.FieldSelection fieldSelection1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private Infragistics.Win.Misc.UltraPanel ultraPanel1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvensysForm));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.fieldSelection1 = new Galsato.DataAnalyticsXL.UI.Controls.FieldSelection();
            this.dateRequestParameterPanel = new Galsato.DataAnalyticsXL.UI.Controls.ConvensysDataRequestParameterPanel();
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.tableLayoutPanel1.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.fieldSelection1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.dateRequestParameterPanel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.ultraPanel1, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // fieldSelection1
            // 
            this.fieldSelection1.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.fieldSelection1, "fieldSelection1");
            this.fieldSelection1.BackColor = System.Drawing.Color.White;
            this.fieldSelection1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.fieldSelection1.Name = "fieldSelection1";
            // 
            // dateRequestParameterPanel
            // 
            resources.ApplyResources(this.dateRequestParameterPanel, "dateRequestParameterPanel");
            this.dateRequestParameterPanel.BackColor = System.Drawing.Color.White;
            this.dateRequestParameterPanel.Initialized = true;
            this.dateRequestParameterPanel.Name = "dateRequestParameterPanel";
            // 
            // ultraPanel1
            // 
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // ConvensysForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ConvensysForm";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ultraPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
