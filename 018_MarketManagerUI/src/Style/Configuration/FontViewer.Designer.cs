namespace MarketManager.Ui.Style.Configuration
{
  partial class FontViewer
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
      this.ultraPictureBoxTextPreview = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
      this.SuspendLayout();
      // 
      // ultraPictureBoxTextPreview
      // 
      this.ultraPictureBoxTextPreview.BackColor = System.Drawing.Color.White;
      this.ultraPictureBoxTextPreview.BorderShadowColor = System.Drawing.Color.Empty;
      this.ultraPictureBoxTextPreview.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
      this.ultraPictureBoxTextPreview.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ultraPictureBoxTextPreview.Location = new System.Drawing.Point(0, 0);
      this.ultraPictureBoxTextPreview.Name = "ultraPictureBoxTextPreview";
      this.ultraPictureBoxTextPreview.Size = new System.Drawing.Size(237, 112);
      this.ultraPictureBoxTextPreview.TabIndex = 4;
      // 
      // FontViewer
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.ultraPictureBoxTextPreview);
      this.Name = "FontViewer";
      this.Size = new System.Drawing.Size(237, 112);
      this.ResumeLayout(false);

    }

    #endregion

    private Infragistics.Win.UltraWinEditors.UltraPictureBox ultraPictureBoxTextPreview;
  }
}
