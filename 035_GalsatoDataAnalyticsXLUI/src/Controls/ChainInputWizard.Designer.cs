namespace Galsato.DataAnalyticsXL.UI.Controls
{
    partial class ChainInputWizard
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.chainOutputFields1 = new ChainOutputFields();
            this.chainNameInput1 = new ChainNameInput();
            this.outputOptions1 = new OutputOptions();
            this.dataWritingWarning1 = new DataWritingWarning();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.chainOutputFields1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.chainNameInput1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.outputOptions1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dataWritingWarning1, 0, 3);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(492, 359);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // chainOutputFields1
            // 
            this.chainOutputFields1.BackColor = System.Drawing.Color.White;
            this.chainOutputFields1.ControlContext = "";
            this.chainOutputFields1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chainOutputFields1.Location = new System.Drawing.Point(3, 74);
            this.chainOutputFields1.Name = "chainOutputFields1";
            this.chainOutputFields1.Size = new System.Drawing.Size(485, 140);
            this.chainOutputFields1.TabIndex = 0;
            // 
            // chainNameInput1
            // 
            this.chainNameInput1.AutoScroll = true;
            this.chainNameInput1.BackColor = System.Drawing.Color.White;
            this.chainNameInput1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chainNameInput1.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.chainNameInput1.Location = new System.Drawing.Point(3, 3);
            this.chainNameInput1.Name = "chainNameInput1";
            this.chainNameInput1.Padding = new System.Windows.Forms.Padding(3);
            this.chainNameInput1.Size = new System.Drawing.Size(486, 65);
            this.chainNameInput1.TabIndex = 2;
            // 
            // outputOptions1
            // 
            this.outputOptions1.BackColor = System.Drawing.Color.White;
            this.outputOptions1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outputOptions1.Location = new System.Drawing.Point(3, 220);
            this.outputOptions1.Name = "outputOptions1";
            this.outputOptions1.Size = new System.Drawing.Size(486, 89);
            this.outputOptions1.TabIndex = 3;
            // 
            // dataWritingWarning1
            // 
            this.dataWritingWarning1.BackColor = System.Drawing.Color.White;
            this.dataWritingWarning1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataWritingWarning1.Location = new System.Drawing.Point(3, 315);
            this.dataWritingWarning1.Name = "dataWritingWarning1";
            this.dataWritingWarning1.Size = new System.Drawing.Size(486, 41);
            this.dataWritingWarning1.TabIndex = 1;
            // 
            // ChainInputWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ChainInputWizard";
            this.Size = new System.Drawing.Size(495, 362);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ChainOutputFields chainOutputFields1;
        private DataWritingWarning dataWritingWarning1;
        private ChainNameInput chainNameInput1;
        private OutputOptions outputOptions1;
    }
}
