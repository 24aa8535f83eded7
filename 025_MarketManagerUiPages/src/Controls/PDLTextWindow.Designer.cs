using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarketManager.Ui.Pages.Controls
{
    public class PDLTextWindow : System.Windows.Forms.Form
    {
        private System.Windows.Forms.RichTextBox RTB_PAGE;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        public PDLTextWindow()
        {
            //
            // Erforderlich für die Windows Form-Designerunterstützung
            //
            InitializeComponent();

        }
        public void SetText(string text)
        {
            this.RTB_PAGE.Text = text;
        }

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PDLTextWindow));
			this.RTB_PAGE = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// RTB_PAGE
			// 
			this.RTB_PAGE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("RTB_PAGE.Anchor")));
			this.RTB_PAGE.AutoSize = ((bool)(resources.GetObject("RTB_PAGE.AutoSize")));
			this.RTB_PAGE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("RTB_PAGE.BackgroundImage")));
			this.RTB_PAGE.BulletIndent = ((int)(resources.GetObject("RTB_PAGE.BulletIndent")));
			this.RTB_PAGE.DetectUrls = false;
			this.RTB_PAGE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("RTB_PAGE.Dock")));
			this.RTB_PAGE.Enabled = ((bool)(resources.GetObject("RTB_PAGE.Enabled")));
			this.RTB_PAGE.Font = ((System.Drawing.Font)(resources.GetObject("RTB_PAGE.Font")));
			this.RTB_PAGE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("RTB_PAGE.ImeMode")));
			this.RTB_PAGE.Location = ((System.Drawing.Point)(resources.GetObject("RTB_PAGE.Location")));
			this.RTB_PAGE.MaxLength = ((int)(resources.GetObject("RTB_PAGE.MaxLength")));
			this.RTB_PAGE.Multiline = ((bool)(resources.GetObject("RTB_PAGE.Multiline")));
			this.RTB_PAGE.Name = "RTB_PAGE";
			this.RTB_PAGE.RightMargin = ((int)(resources.GetObject("RTB_PAGE.RightMargin")));
			this.RTB_PAGE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("RTB_PAGE.RightToLeft")));
			this.RTB_PAGE.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("RTB_PAGE.ScrollBars")));
			this.RTB_PAGE.Size = ((System.Drawing.Size)(resources.GetObject("RTB_PAGE.Size")));
			this.RTB_PAGE.TabIndex = ((int)(resources.GetObject("RTB_PAGE.TabIndex")));
			this.RTB_PAGE.Text = "";
			this.RTB_PAGE.Visible = ((bool)(resources.GetObject("RTB_PAGE.Visible")));
			this.RTB_PAGE.WordWrap = ((bool)(resources.GetObject("RTB_PAGE.WordWrap")));
			this.RTB_PAGE.ZoomFactor = ((float)(resources.GetObject("RTB_PAGE.ZoomFactor")));
			// 
			// PDLTextWindow
			// 
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.RTB_PAGE);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PDLTextWindow";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.ResumeLayout(false);
		}
		#endregion
	}
}
