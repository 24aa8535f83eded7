namespace MarketManager.Ui.Style.Configuration
{
    partial class TextureEditor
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
                this.PropertyData = null;

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.ultraButtonEdit = new Infragistics.Win.Misc.UltraButton();
            this.textureViewer = new MarketManager.Ui.Style.Configuration.TextureViewer();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // ultraButtonEdit
            // 
            this.ultraButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)); this.ultraButtonEdit.Location = new System.Drawing.Point(377, 1);
            this.ultraButtonEdit.MinimumSize = new System.Drawing.Size(20, 20);
            this.ultraButtonEdit.Name = "ultraButtonEdit";
            this.ultraButtonEdit.Size = new System.Drawing.Size(22, 22);
            this.ultraButtonEdit.TabIndex = 3;
            this.ultraButtonEdit.Text = "…";
            this.ultraButtonEdit.Click += new System.EventHandler(this.ultraButtonEdit_Click);
            // 
            // textureViewer
            // 
            this.textureViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textureViewer.Location = new System.Drawing.Point(200, 0);
            this.textureViewer.Name = "textureViewer";
            this.textureViewer.Size = new System.Drawing.Size(200, 24);
            this.textureViewer.TabIndex = 4;
            // 
            // TextureEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraButtonEdit);
            this.Controls.Add(this.textureViewer);
            this.Name = "TextureEditor";
            this.Controls.SetChildIndex(this.textureViewer, 0);
            this.Controls.SetChildIndex(this.ultraButtonEdit, 0);
            this.ResumeLayout(false);

        }

        #endregion

        private Infragistics.Win.Misc.UltraButton ultraButtonEdit;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private TextureViewer textureViewer;
    }
}
