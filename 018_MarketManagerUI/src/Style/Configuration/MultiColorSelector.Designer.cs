namespace MarketManager.Ui.Style.Configuration
{
  partial class MultiColorSelector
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
      this.ultraBottomPanel = new Infragistics.Win.Misc.UltraGroupBox();
      this.ultraButtonRemoveColor = new Infragistics.Win.Misc.UltraButton();
      this.ultraButtonAddColor = new Infragistics.Win.Misc.UltraButton();
      this.colorEditor = new MarketManager.Ui.Style.Configuration.ColorEditor();
      ((System.ComponentModel.ISupportInitialize)(this.ultraBottomPanel)).BeginInit();
      this.ultraBottomPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // ultraBottomPanel
      // 
      this.ultraBottomPanel.BorderStyle = Infragistics.Win.Misc.GroupBoxBorderStyle.Heading;
      this.ultraBottomPanel.Controls.Add(this.ultraButtonRemoveColor);
      this.ultraBottomPanel.Controls.Add(this.ultraButtonAddColor);
      this.ultraBottomPanel.Dock = System.Windows.Forms.DockStyle.Top;
      this.ultraBottomPanel.Location = new System.Drawing.Point(0, 24);
      this.ultraBottomPanel.Name = "ultraBottomPanel";
      this.ultraBottomPanel.Size = new System.Drawing.Size(220, 29);
      this.ultraBottomPanel.TabIndex = 0;
      // 
      // ultraButtonRemoveColor
      // 
      this.ultraButtonRemoveColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ultraButtonRemoveColor.Location = new System.Drawing.Point(121, 3);
      this.ultraButtonRemoveColor.Name = "ultraButtonRemoveColor";
      this.ultraButtonRemoveColor.Size = new System.Drawing.Size(95, 23);
      this.ultraButtonRemoveColor.TabIndex = 1;
      this.ultraButtonRemoveColor.Text = "CHART_MULTICOLORSELECTOR_REMOVE";
      this.ultraButtonRemoveColor.Click += new System.EventHandler(this.ultraButtonRemoveColor_Click);
      // 
      // ultraButtonAddColor
      // 
      this.ultraButtonAddColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ultraButtonAddColor.Location = new System.Drawing.Point(10, 3);
      this.ultraButtonAddColor.Name = "ultraButtonAddColor";
      this.ultraButtonAddColor.Size = new System.Drawing.Size(105, 23);
      this.ultraButtonAddColor.TabIndex = 0;
      this.ultraButtonAddColor.Text = "CHART_MULTICOLORSELECTOR_ADD";
      this.ultraButtonAddColor.Click += new System.EventHandler(this.ultraButtonAddColor_Click);
      // 
      // colorEditor
      // 
      this.colorEditor.Dock = System.Windows.Forms.DockStyle.Top;
      this.colorEditor.LabelVisible = true;
      this.colorEditor.LabelWidth = 200;
      this.colorEditor.Location = new System.Drawing.Point(0, 0);
      this.colorEditor.MinimumSize = new System.Drawing.Size(200, 24);
      this.colorEditor.Name = "colorEditor";
      this.colorEditor.SelectedColor = System.Drawing.Color.White;
      this.colorEditor.Size = new System.Drawing.Size(220, 24);
      this.colorEditor.TabIndex = 1;
      this.colorEditor.Text = "Label";
      // 
      // MultiColorSelector
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.Controls.Add(this.ultraBottomPanel);
      this.Controls.Add(this.colorEditor);
      this.MinimumSize = new System.Drawing.Size(220, 75);
      this.Name = "MultiColorSelector";
      this.Size = new System.Drawing.Size(220, 75);
      ((System.ComponentModel.ISupportInitialize)(this.ultraBottomPanel)).EndInit();
      this.ultraBottomPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private Infragistics.Win.Misc.UltraGroupBox ultraBottomPanel;
    private Infragistics.Win.Misc.UltraButton ultraButtonRemoveColor;
    private Infragistics.Win.Misc.UltraButton ultraButtonAddColor;
    private ColorEditor colorEditor;

  }
}
