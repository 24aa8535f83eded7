namespace MarketManager.Ui.Addin.Controls
{
    partial class DaxlTaskPane
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.messagesPanel.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DaxlTaskPane));
            this.messagesPanel = new global::Galsato.DataAnalyticsXL.UI.Controls.MessagePanel();
            this.requestStatusPanel = new global::Galsato.DataAnalyticsXL.UI.Controls.RequestStatusPanel();
            this.SuspendLayout();
            // 
            // messagesPanel
            // 
            resources.ApplyResources(this.messagesPanel, "messagesPanel");
            this.messagesPanel.BackColor = System.Drawing.Color.White;
            this.messagesPanel.Name = "messagesPanel";
            // 
            // requestStatusPanel
            // 
            resources.ApplyResources(this.requestStatusPanel, "requestStatusPanel");
            this.requestStatusPanel.BackColor = System.Drawing.Color.White;
            this.requestStatusPanel.Name = "requestStatusPanel";
            // 
            // DaxlTaskPane
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.messagesPanel);
            this.Controls.Add(this.requestStatusPanel);
            this.Name = "DaxlTaskPane";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public global::Galsato.DataAnalyticsXL.UI.Controls.MessagePanel messagesPanel;
        private global::Galsato.DataAnalyticsXL.UI.Controls.RequestStatusPanel requestStatusPanel;
    }
}
