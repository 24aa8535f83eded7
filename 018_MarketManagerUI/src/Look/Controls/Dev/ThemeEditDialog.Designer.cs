namespace MarketManager.Ui.Look.Controls.Dev
{
    partial class ThemeEditDialog
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>        
        private System.ComponentModel.IContainer components = null;

        
        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                ThemeManager = null;
            }
            base.Dispose(disposing);
        }
        
        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemeEditDialog));
            this.panelEdit = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.butApply = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.tree = new MarketManager.Ui.Look.Controls.Dev.ThemeTree();
            this.butCode = new System.Windows.Forms.Button();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEdit
            // 
            this.panelEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelEdit.Location = new System.Drawing.Point(0, 0);
            this.panelEdit.Name = "panelEdit";
            this.panelEdit.Size = new System.Drawing.Size(250, 470);
            this.panelEdit.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.butCode);
            this.panelRight.Controls.Add(this.butApply);
            this.panelRight.Controls.Add(this.butClose);
            this.panelRight.Controls.Add(this.panelEdit);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(346, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(250, 520);
            this.panelRight.TabIndex = 1;
            // 
            // butApply
            // 
            this.butApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butApply.Enabled = false;
            this.butApply.Location = new System.Drawing.Point(107, 484);
            this.butApply.Name = "butApply";
            this.butApply.Size = new System.Drawing.Size(60, 23);
            this.butApply.TabIndex = 3;
            this.butApply.Text = "&Apply";
            this.butApply.UseVisualStyleBackColor = true;
            this.butApply.Click += new System.EventHandler(this.butApply_Click);
            // 
            // butClose
            // 
            this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butClose.Location = new System.Drawing.Point(177, 484);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(60, 23);
            this.butClose.TabIndex = 1;
            this.butClose.Text = "&Close";
            this.butClose.UseVisualStyleBackColor = true;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // tree
            // 
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.DrawMode = System.Windows.Forms.TreeViewDrawMode.OwnerDrawText;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(346, 520);
            this.tree.TabIndex = 0;
            this.tree.Theme = null;
            this.tree.EditControlChanged += new Raldator.Util.EventDelegate<MarketManager.Ui.Look.Controls.Dev.ThemeTree, System.Windows.Forms.Control>(this.tree_EditControlChanged);
            // 
            // butCode
            // 
            this.butCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butCode.Location = new System.Drawing.Point(10, 484);
            this.butCode.Name = "butCode";
            this.butCode.Size = new System.Drawing.Size(80, 23);
            this.butCode.TabIndex = 2;
            this.butCode.Text = "Copy Co&de";
            this.butCode.UseVisualStyleBackColor = true;
            this.butCode.Click += new System.EventHandler(this.butCode_Click);
            // 
            // ThemeEditDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 520);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.panelRight);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ThemeEditDialog";
            this.Text = "Theme Edit";
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ThemeTree tree;
        private System.Windows.Forms.Panel panelEdit;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Button butApply;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Button butCode;
    }
}
