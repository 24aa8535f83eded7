namespace BRANODOR.FastInput
{
    partial class FastInputControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FastInputControl));
            this.TE_INPUT = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.TE_INPUT)).BeginInit();
            this.SuspendLayout();
            // 
            // TE_INPUT
            // 
            this.TE_INPUT.AccessibleDescription = resources.GetString("TE_INPUT.AccessibleDescription");
            this.TE_INPUT.AccessibleName = resources.GetString("TE_INPUT.AccessibleName");
            this.TE_INPUT.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("TE_INPUT.Anchor")));
            this.TE_INPUT.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("TE_INPUT.BackgroundImage")));
            this.TE_INPUT.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.TE_INPUT.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("TE_INPUT.Dock")));
            this.TE_INPUT.Enabled = ((bool)(resources.GetObject("TE_INPUT.Enabled")));
            this.TE_INPUT.Font = ((System.Drawing.Font)(resources.GetObject("TE_INPUT.Font")));
            this.TE_INPUT.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("TE_INPUT.ImeMode")));
            this.TE_INPUT.Location = ((System.Drawing.Point)(resources.GetObject("TE_INPUT.Location")));
            this.TE_INPUT.Name = "TE_INPUT";
            this.TE_INPUT.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("TE_INPUT.RightToLeft")));
            this.TE_INPUT.Size = ((System.Drawing.Size)(resources.GetObject("TE_INPUT.Size")));
            this.TE_INPUT.TabIndex = ((int)(resources.GetObject("TE_INPUT.TabIndex")));
            this.TE_INPUT.Text = resources.GetString("TE_INPUT.Text");
            this.TE_INPUT.Visible = ((bool)(resources.GetObject("TE_INPUT.Visible")));
            this.TE_INPUT.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TE_INPUT_KeyDown);
            this.TE_INPUT.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TE_INPUT_KeyPress);
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AccessibleDescription = resources.GetString("ultraLabel1.AccessibleDescription");
            this.ultraLabel1.AccessibleName = resources.GetString("ultraLabel1.AccessibleName");
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraLabel1.Anchor")));
            this.ultraLabel1.AutoSize = ((bool)(resources.GetObject("ultraLabel1.AutoSize")));
            this.ultraLabel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraLabel1.BackgroundImage")));
            this.ultraLabel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraLabel1.Dock")));
            this.ultraLabel1.Enabled = ((bool)(resources.GetObject("ultraLabel1.Enabled")));
            this.ultraLabel1.Font = ((System.Drawing.Font)(resources.GetObject("ultraLabel1.Font")));
            this.ultraLabel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraLabel1.ImeMode")));
            this.ultraLabel1.Location = ((System.Drawing.Point)(resources.GetObject("ultraLabel1.Location")));
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraLabel1.RightToLeft")));
            this.ultraLabel1.Size = ((System.Drawing.Size)(resources.GetObject("ultraLabel1.Size")));
            this.ultraLabel1.TabIndex = ((int)(resources.GetObject("ultraLabel1.TabIndex")));
            this.ultraLabel1.Text = resources.GetString("ultraLabel1.Text");
            this.ultraLabel1.Visible = ((bool)(resources.GetObject("ultraLabel1.Visible")));
            // 
            // FastInputControl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.TE_INPUT);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "FastInputControl";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.Load += new System.EventHandler(this.FastInputControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.TE_INPUT)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.UltraWinEditors.UltraTextEditor TE_INPUT;
		private Infragistics.Win.Misc.UltraLabel ultraLabel1;
    }
}
