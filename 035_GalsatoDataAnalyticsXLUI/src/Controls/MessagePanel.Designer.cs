namespace Galsato.DataAnalyticsXL.UI.Controls
{
    partial class MessagePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagePanel));
            this.ultraPanel1 = new Infragistics.Win.Misc.UltraPanel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.cbImportant = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbNormal = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbError = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.cbWarning = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraPanel3 = new Infragistics.Win.Misc.UltraPanel();
            this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
            this.messageListControl = new Galsato.DataAnalyticsXL.UI.Controls.MessageListControl();
            this.ultraPanel1.ClientArea.SuspendLayout();
            this.ultraPanel1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbImportant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbNormal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWarning)).BeginInit();
            this.ultraPanel3.ClientArea.SuspendLayout();
            this.ultraPanel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraPanel1
            // 
            this.ultraPanel1.AutoScroll = true;
            // 
            // ultraPanel1.ClientArea
            // 
            this.ultraPanel1.ClientArea.Controls.Add(this.flowLayoutPanel1);
            this.ultraPanel1.ClientArea.Controls.Add(this.ultraPanel3);
            resources.ApplyResources(this.ultraPanel1, "ultraPanel1");
            this.ultraPanel1.Name = "ultraPanel1";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cbImportant);
            this.flowLayoutPanel1.Controls.Add(this.cbNormal);
            this.flowLayoutPanel1.Controls.Add(this.cbError);
            this.flowLayoutPanel1.Controls.Add(this.cbWarning);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // cbImportant
            // 
            resources.ApplyResources(this.cbImportant, "cbImportant");
            this.cbImportant.Name = "cbImportant";
            // 
            // cbNormal
            // 
            resources.ApplyResources(this.cbNormal, "cbNormal");
            this.cbNormal.Name = "cbNormal";
            // 
            // cbError
            // 
            resources.ApplyResources(this.cbError, "cbError");
            this.cbError.Name = "cbError";
            // 
            // cbWarning
            // 
            resources.ApplyResources(this.cbWarning, "cbWarning");
            this.cbWarning.Name = "cbWarning";
            // 
            // ultraPanel3
            // 
            this.ultraPanel3.ClientArea.Controls.Add(this.ultraButton1);
            resources.ApplyResources(this.ultraPanel3, "ultraPanel3");
            this.ultraPanel3.Name = "ultraPanel3";
            // 
            // ultraButton1
            // 
            resources.ApplyResources(this.ultraButton1, "ultraButton1");
            this.ultraButton1.Name = "ultraButton1";
            this.ultraButton1.Click += new System.EventHandler(this.btClear_Click);
            // 
            // messageListControl
            // 
            resources.ApplyResources(this.messageListControl, "messageListControl");
            this.messageListControl.Name = "messageListControl";
            // 
            // MessagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.messageListControl);
            this.Controls.Add(this.ultraPanel1);
            this.Name = "MessagePanel";
            this.ultraPanel1.ClientArea.ResumeLayout(false);
            this.ultraPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbImportant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbNormal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbWarning)).EndInit();
            this.ultraPanel3.ClientArea.ResumeLayout(false);
            this.ultraPanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraPanel ultraPanel1;
        private Infragistics.Win.Misc.UltraPanel ultraPanel3;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbImportant;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbWarning;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbError;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor cbNormal;
        private Infragistics.Win.Misc.UltraButton ultraButton1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private MessageListControl messageListControl;



    }
}
