namespace BRANODOR.Workspace
{
  partial class WorksheetLayoutPreviewForm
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
        if (components != null)
        {
          components.Dispose();
        }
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
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WorksheetLayoutPreviewForm));
      this.PREVIEW_PANEL = new System.Windows.Forms.Panel();
      this.P_BUTTONS = new System.Windows.Forms.Panel();
      this.B_DELETE = new System.Windows.Forms.Button();
      this.B_OK = new System.Windows.Forms.Button();
      this.B_CANCEL = new System.Windows.Forms.Button();
      this.P_BUTTONS.SuspendLayout();
      this.SuspendLayout();
      // 
      // PREVIEW_PANEL
      // 
      this.PREVIEW_PANEL.AccessibleDescription = resources.GetString("PREVIEW_PANEL.AccessibleDescription");
      this.PREVIEW_PANEL.AccessibleName = resources.GetString("PREVIEW_PANEL.AccessibleName");
      this.PREVIEW_PANEL.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("PREVIEW_PANEL.Anchor")));
      this.PREVIEW_PANEL.AutoScroll = ((bool)(resources.GetObject("PREVIEW_PANEL.AutoScroll")));
      this.PREVIEW_PANEL.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("PREVIEW_PANEL.AutoScrollMargin")));
      this.PREVIEW_PANEL.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("PREVIEW_PANEL.AutoScrollMinSize")));
      this.PREVIEW_PANEL.BackColor = System.Drawing.SystemColors.Control;
      this.PREVIEW_PANEL.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PREVIEW_PANEL.BackgroundImage")));
      this.PREVIEW_PANEL.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("PREVIEW_PANEL.Dock")));
      this.PREVIEW_PANEL.Enabled = ((bool)(resources.GetObject("PREVIEW_PANEL.Enabled")));
      this.PREVIEW_PANEL.Font = ((System.Drawing.Font)(resources.GetObject("PREVIEW_PANEL.Font")));
      this.PREVIEW_PANEL.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("PREVIEW_PANEL.ImeMode")));
      this.PREVIEW_PANEL.Location = ((System.Drawing.Point)(resources.GetObject("PREVIEW_PANEL.Location")));
      this.PREVIEW_PANEL.Name = "PREVIEW_PANEL";
      this.PREVIEW_PANEL.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("PREVIEW_PANEL.RightToLeft")));
      this.PREVIEW_PANEL.Size = ((System.Drawing.Size)(resources.GetObject("PREVIEW_PANEL.Size")));
      this.PREVIEW_PANEL.TabIndex = ((int)(resources.GetObject("PREVIEW_PANEL.TabIndex")));
      this.PREVIEW_PANEL.Text = resources.GetString("PREVIEW_PANEL.Text");
      this.PREVIEW_PANEL.Visible = ((bool)(resources.GetObject("PREVIEW_PANEL.Visible")));
      // 
      // P_BUTTONS
      // 
      this.P_BUTTONS.AccessibleDescription = resources.GetString("P_BUTTONS.AccessibleDescription");
      this.P_BUTTONS.AccessibleName = resources.GetString("P_BUTTONS.AccessibleName");
      this.P_BUTTONS.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("P_BUTTONS.Anchor")));
      this.P_BUTTONS.AutoScroll = ((bool)(resources.GetObject("P_BUTTONS.AutoScroll")));
      this.P_BUTTONS.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("P_BUTTONS.AutoScrollMargin")));
      this.P_BUTTONS.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("P_BUTTONS.AutoScrollMinSize")));
      this.P_BUTTONS.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("P_BUTTONS.BackgroundImage")));
      this.P_BUTTONS.Controls.Add(this.B_DELETE);
      this.P_BUTTONS.Controls.Add(this.B_OK);
      this.P_BUTTONS.Controls.Add(this.B_CANCEL);
      this.P_BUTTONS.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("P_BUTTONS.Dock")));
      this.P_BUTTONS.Enabled = ((bool)(resources.GetObject("P_BUTTONS.Enabled")));
      this.P_BUTTONS.Font = ((System.Drawing.Font)(resources.GetObject("P_BUTTONS.Font")));
      this.P_BUTTONS.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("P_BUTTONS.ImeMode")));
      this.P_BUTTONS.Location = ((System.Drawing.Point)(resources.GetObject("P_BUTTONS.Location")));
      this.P_BUTTONS.Name = "P_BUTTONS";
      this.P_BUTTONS.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("P_BUTTONS.RightToLeft")));
      this.P_BUTTONS.Size = ((System.Drawing.Size)(resources.GetObject("P_BUTTONS.Size")));
      this.P_BUTTONS.TabIndex = ((int)(resources.GetObject("P_BUTTONS.TabIndex")));
      this.P_BUTTONS.Text = resources.GetString("P_BUTTONS.Text");
      this.P_BUTTONS.Visible = ((bool)(resources.GetObject("P_BUTTONS.Visible")));
      // 
      // B_DELETE
      // 
      this.B_DELETE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("B_DELETE.Anchor")));
      this.B_DELETE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("B_DELETE.BackgroundImage")));
      this.B_DELETE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("B_DELETE.Dock")));
      this.B_DELETE.Enabled = ((bool)(resources.GetObject("B_DELETE.Enabled")));
      this.B_DELETE.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("B_DELETE.FlatStyle")));
      this.B_DELETE.Font = ((System.Drawing.Font)(resources.GetObject("B_DELETE.Font")));
      this.B_DELETE.Image = ((System.Drawing.Image)(resources.GetObject("B_DELETE.Image")));
      this.B_DELETE.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_DELETE.ImageAlign")));
      this.B_DELETE.ImageIndex = ((int)(resources.GetObject("B_DELETE.ImageIndex")));
      this.B_DELETE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("B_DELETE.ImeMode")));
      this.B_DELETE.Location = ((System.Drawing.Point)(resources.GetObject("B_DELETE.Location")));
      this.B_DELETE.Name = "B_DELETE";
      this.B_DELETE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("B_DELETE.RightToLeft")));
      this.B_DELETE.Size = ((System.Drawing.Size)(resources.GetObject("B_DELETE.Size")));
      this.B_DELETE.TabIndex = ((int)(resources.GetObject("B_DELETE.TabIndex")));
      this.B_DELETE.Text = resources.GetString("B_DELETE.Text");
      this.B_DELETE.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_DELETE.TextAlign")));
      this.B_DELETE.Visible = ((bool)(resources.GetObject("B_DELETE.Visible")));
      this.B_DELETE.Click += new System.EventHandler(this.B_DELETE_Click);
      // 
      // B_OK
      // 
      this.B_OK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("B_OK.Anchor")));
      this.B_OK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("B_OK.BackgroundImage")));
      this.B_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.B_OK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("B_OK.Dock")));
      this.B_OK.Enabled = ((bool)(resources.GetObject("B_OK.Enabled")));
      this.B_OK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("B_OK.FlatStyle")));
      this.B_OK.Font = ((System.Drawing.Font)(resources.GetObject("B_OK.Font")));
      this.B_OK.Image = ((System.Drawing.Image)(resources.GetObject("B_OK.Image")));
      this.B_OK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_OK.ImageAlign")));
      this.B_OK.ImageIndex = ((int)(resources.GetObject("B_OK.ImageIndex")));
      this.B_OK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("B_OK.ImeMode")));
      this.B_OK.Location = ((System.Drawing.Point)(resources.GetObject("B_OK.Location")));
      this.B_OK.Name = "B_OK";
      this.B_OK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("B_OK.RightToLeft")));
      this.B_OK.Size = ((System.Drawing.Size)(resources.GetObject("B_OK.Size")));
      this.B_OK.TabIndex = ((int)(resources.GetObject("B_OK.TabIndex")));
      this.B_OK.Text = resources.GetString("B_OK.Text");
      this.B_OK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_OK.TextAlign")));
      this.B_OK.Visible = ((bool)(resources.GetObject("B_OK.Visible")));
      this.B_OK.Click += new System.EventHandler(this.B_OK_Click);
      // 
      // B_CANCEL
      // 
      this.B_CANCEL.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("B_CANCEL.Anchor")));
      this.B_CANCEL.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("B_CANCEL.BackgroundImage")));
      this.B_CANCEL.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.B_CANCEL.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("B_CANCEL.Dock")));
      this.B_CANCEL.Enabled = ((bool)(resources.GetObject("B_CANCEL.Enabled")));
      this.B_CANCEL.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("B_CANCEL.FlatStyle")));
      this.B_CANCEL.Font = ((System.Drawing.Font)(resources.GetObject("B_CANCEL.Font")));
      this.B_CANCEL.Image = ((System.Drawing.Image)(resources.GetObject("B_CANCEL.Image")));
      this.B_CANCEL.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_CANCEL.ImageAlign")));
      this.B_CANCEL.ImageIndex = ((int)(resources.GetObject("B_CANCEL.ImageIndex")));
      this.B_CANCEL.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("B_CANCEL.ImeMode")));
      this.B_CANCEL.Location = ((System.Drawing.Point)(resources.GetObject("B_CANCEL.Location")));
      this.B_CANCEL.Name = "B_CANCEL";
      this.B_CANCEL.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("B_CANCEL.RightToLeft")));
      this.B_CANCEL.Size = ((System.Drawing.Size)(resources.GetObject("B_CANCEL.Size")));
      this.B_CANCEL.TabIndex = ((int)(resources.GetObject("B_CANCEL.TabIndex")));
      this.B_CANCEL.Text = resources.GetString("B_CANCEL.Text");
      this.B_CANCEL.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("B_CANCEL.TextAlign")));
      this.B_CANCEL.Visible = ((bool)(resources.GetObject("B_CANCEL.Visible")));
      // 
      // WorksheetLayoutPreviewForm
      // 
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.P_BUTTONS);
      this.Controls.Add(this.PREVIEW_PANEL);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "WorksheetLayoutPreviewForm";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.P_BUTTONS.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.Panel PREVIEW_PANEL;
    private System.Windows.Forms.Panel P_BUTTONS;
    private System.Windows.Forms.Button B_OK;
    private System.Windows.Forms.Button B_CANCEL;
    private System.Windows.Forms.Button B_DELETE;
  }
}
