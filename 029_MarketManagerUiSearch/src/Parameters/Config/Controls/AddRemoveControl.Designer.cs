namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
  partial class AddRemoveControl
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
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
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
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddRemoveControl));
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            this.butAdd = new Infragistics.Win.Misc.UltraButton();
            this.butRemove = new Infragistics.Win.Misc.UltraButton();
            this.SuspendLayout();
            // 
            // butAdd
            // 
            this.butAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance1.Image = ((object)(resources.GetObject("appearance1.Image")));
            this.butAdd.Appearance = appearance1;
            this.butAdd.Location = new System.Drawing.Point(0, 0);
            this.butAdd.Margin = new System.Windows.Forms.Padding(0);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(26, 26);
            this.butAdd.TabIndex = 0;
            this.butAdd.Click += new System.EventHandler(this.button_Click);
            // 
            // butRemove
            // 
            this.butRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            appearance2.Image = ((object)(resources.GetObject("appearance2.Image")));
            this.butRemove.Appearance = appearance2;
            this.butRemove.Location = new System.Drawing.Point(0, 52);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new System.Drawing.Size(26, 26);
            this.butRemove.TabIndex = 1;
            this.butRemove.Click += new System.EventHandler(this.button_Click);
            // 
            // AddRemoveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.butRemove);
            this.Controls.Add(this.butAdd);
            this.Name = "AddRemoveControl";
            this.Size = new System.Drawing.Size(26, 78);
            this.ResumeLayout(false);

    }

    #endregion

    private Infragistics.Win.Misc.UltraButton butAdd;
    private Infragistics.Win.Misc.UltraButton butRemove;
  }
}
