/*
 * Status panel that holds five bordered labels with white text. Each label draws its image from
 * one shared image list, and its position, text and image index are loaded from resources. The
 * control has no logic of its own; the labels are public so the owning code can update them
 * directly.
 */
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using MarketManager.Core;
using MarketManager.Data;

namespace BRANODOR.Statusbar
{
	public class MarketServerState : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ImageList IL_NORMAL;
		public System.Windows.Forms.Label L_TICK;
		public System.Windows.Forms.Label L_SYMBOL;
		public System.Windows.Forms.Label L_NEWS;
		public System.Windows.Forms.Label L_PRICE;
		public System.Windows.Forms.Label L_PAGE;
		private System.ComponentModel.IContainer components;

		public MarketServerState()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MarketServerState));
			this.IL_NORMAL = new System.Windows.Forms.ImageList(this.components);
			this.L_TICK = new System.Windows.Forms.Label();
			this.L_SYMBOL = new System.Windows.Forms.Label();
			this.L_NEWS = new System.Windows.Forms.Label();
			this.L_PRICE = new System.Windows.Forms.Label();
			this.L_PAGE = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// IL_NORMAL
			// 
			this.IL_NORMAL.ImageSize = ((System.Drawing.Size)(resources.GetObject("IL_NORMAL.ImageSize")));
			this.IL_NORMAL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_NORMAL.ImageStream")));
			this.IL_NORMAL.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// L_TICK
			// 
			this.L_TICK.AccessibleDescription = resources.GetString("L_TICK.AccessibleDescription");
			this.L_TICK.AccessibleName = resources.GetString("L_TICK.AccessibleName");
			this.L_TICK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("L_TICK.Anchor")));
			this.L_TICK.AutoSize = ((bool)(resources.GetObject("L_TICK.AutoSize")));
			this.L_TICK.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.L_TICK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("L_TICK.Dock")));
			this.L_TICK.Enabled = ((bool)(resources.GetObject("L_TICK.Enabled")));
			this.L_TICK.Font = ((System.Drawing.Font)(resources.GetObject("L_TICK.Font")));
			this.L_TICK.ForeColor = System.Drawing.Color.White;
			this.L_TICK.Image = ((System.Drawing.Image)(resources.GetObject("L_TICK.Image")));
			this.L_TICK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_TICK.ImageAlign")));
			this.L_TICK.ImageIndex = ((int)(resources.GetObject("L_TICK.ImageIndex")));
			this.L_TICK.ImageList = this.IL_NORMAL;
			this.L_TICK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("L_TICK.ImeMode")));
			this.L_TICK.Location = ((System.Drawing.Point)(resources.GetObject("L_TICK.Location")));
			this.L_TICK.Name = "L_TICK";
			this.L_TICK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("L_TICK.RightToLeft")));
			this.L_TICK.Size = ((System.Drawing.Size)(resources.GetObject("L_TICK.Size")));
			this.L_TICK.TabIndex = ((int)(resources.GetObject("L_TICK.TabIndex")));
			this.L_TICK.Text = resources.GetString("L_TICK.Text");
			this.L_TICK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_TICK.TextAlign")));
			this.L_TICK.Visible = ((bool)(resources.GetObject("L_TICK.Visible")));
			// 
			// L_SYMBOL
			// 
			this.L_SYMBOL.AccessibleDescription = resources.GetString("L_SYMBOL.AccessibleDescription");
			this.L_SYMBOL.AccessibleName = resources.GetString("L_SYMBOL.AccessibleName");
			this.L_SYMBOL.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("L_SYMBOL.Anchor")));
			this.L_SYMBOL.AutoSize = ((bool)(resources.GetObject("L_SYMBOL.AutoSize")));
			this.L_SYMBOL.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.L_SYMBOL.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("L_SYMBOL.Dock")));
			this.L_SYMBOL.Enabled = ((bool)(resources.GetObject("L_SYMBOL.Enabled")));
			this.L_SYMBOL.Font = ((System.Drawing.Font)(resources.GetObject("L_SYMBOL.Font")));
			this.L_SYMBOL.ForeColor = System.Drawing.Color.White;
			this.L_SYMBOL.Image = ((System.Drawing.Image)(resources.GetObject("L_SYMBOL.Image")));
			this.L_SYMBOL.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_SYMBOL.ImageAlign")));
			this.L_SYMBOL.ImageIndex = ((int)(resources.GetObject("L_SYMBOL.ImageIndex")));
			this.L_SYMBOL.ImageList = this.IL_NORMAL;
			this.L_SYMBOL.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("L_SYMBOL.ImeMode")));
			this.L_SYMBOL.Location = ((System.Drawing.Point)(resources.GetObject("L_SYMBOL.Location")));
			this.L_SYMBOL.Name = "L_SYMBOL";
			this.L_SYMBOL.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("L_SYMBOL.RightToLeft")));
			this.L_SYMBOL.Size = ((System.Drawing.Size)(resources.GetObject("L_SYMBOL.Size")));
			this.L_SYMBOL.TabIndex = ((int)(resources.GetObject("L_SYMBOL.TabIndex")));
			this.L_SYMBOL.Text = resources.GetString("L_SYMBOL.Text");
			this.L_SYMBOL.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_SYMBOL.TextAlign")));
			this.L_SYMBOL.Visible = ((bool)(resources.GetObject("L_SYMBOL.Visible")));
			// 
			// L_NEWS
			// 
			this.L_NEWS.AccessibleDescription = resources.GetString("L_NEWS.AccessibleDescription");
			this.L_NEWS.AccessibleName = resources.GetString("L_NEWS.AccessibleName");
			this.L_NEWS.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("L_NEWS.Anchor")));
			this.L_NEWS.AutoSize = ((bool)(resources.GetObject("L_NEWS.AutoSize")));
			this.L_NEWS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.L_NEWS.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("L_NEWS.Dock")));
			this.L_NEWS.Enabled = ((bool)(resources.GetObject("L_NEWS.Enabled")));
			this.L_NEWS.Font = ((System.Drawing.Font)(resources.GetObject("L_NEWS.Font")));
			this.L_NEWS.ForeColor = System.Drawing.Color.White;
			this.L_NEWS.Image = ((System.Drawing.Image)(resources.GetObject("L_NEWS.Image")));
			this.L_NEWS.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_NEWS.ImageAlign")));
			this.L_NEWS.ImageIndex = ((int)(resources.GetObject("L_NEWS.ImageIndex")));
			this.L_NEWS.ImageList = this.IL_NORMAL;
			this.L_NEWS.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("L_NEWS.ImeMode")));
			this.L_NEWS.Location = ((System.Drawing.Point)(resources.GetObject("L_NEWS.Location")));
			this.L_NEWS.Name = "L_NEWS";
			this.L_NEWS.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("L_NEWS.RightToLeft")));
			this.L_NEWS.Size = ((System.Drawing.Size)(resources.GetObject("L_NEWS.Size")));
			this.L_NEWS.TabIndex = ((int)(resources.GetObject("L_NEWS.TabIndex")));
			this.L_NEWS.Text = resources.GetString("L_NEWS.Text");
			this.L_NEWS.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_NEWS.TextAlign")));
			this.L_NEWS.Visible = ((bool)(resources.GetObject("L_NEWS.Visible")));
			// 
			// L_PRICE
			// 
			this.L_PRICE.AccessibleDescription = resources.GetString("L_PRICE.AccessibleDescription");
			this.L_PRICE.AccessibleName = resources.GetString("L_PRICE.AccessibleName");
			this.L_PRICE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("L_PRICE.Anchor")));
			this.L_PRICE.AutoSize = ((bool)(resources.GetObject("L_PRICE.AutoSize")));
			this.L_PRICE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.L_PRICE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("L_PRICE.Dock")));
			this.L_PRICE.Enabled = ((bool)(resources.GetObject("L_PRICE.Enabled")));
			this.L_PRICE.Font = ((System.Drawing.Font)(resources.GetObject("L_PRICE.Font")));
			this.L_PRICE.ForeColor = System.Drawing.Color.White;
			this.L_PRICE.Image = ((System.Drawing.Image)(resources.GetObject("L_PRICE.Image")));
			this.L_PRICE.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_PRICE.ImageAlign")));
			this.L_PRICE.ImageIndex = ((int)(resources.GetObject("L_PRICE.ImageIndex")));
			this.L_PRICE.ImageList = this.IL_NORMAL;
			this.L_PRICE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("L_PRICE.ImeMode")));
			this.L_PRICE.Location = ((System.Drawing.Point)(resources.GetObject("L_PRICE.Location")));
			this.L_PRICE.Name = "L_PRICE";
			this.L_PRICE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("L_PRICE.RightToLeft")));
			this.L_PRICE.Size = ((System.Drawing.Size)(resources.GetObject("L_PRICE.Size")));
			this.L_PRICE.TabIndex = ((int)(resources.GetObject("L_PRICE.TabIndex")));
			this.L_PRICE.Text = resources.GetString("L_PRICE.Text");
			this.L_PRICE.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_PRICE.TextAlign")));
			this.L_PRICE.Visible = ((bool)(resources.GetObject("L_PRICE.Visible")));
			// 
			// L_PAGE
			// 
			this.L_PAGE.AccessibleDescription = resources.GetString("L_PAGE.AccessibleDescription");
			this.L_PAGE.AccessibleName = resources.GetString("L_PAGE.AccessibleName");
			this.L_PAGE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("L_PAGE.Anchor")));
			this.L_PAGE.AutoSize = ((bool)(resources.GetObject("L_PAGE.AutoSize")));
			this.L_PAGE.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.L_PAGE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("L_PAGE.Dock")));
			this.L_PAGE.Enabled = ((bool)(resources.GetObject("L_PAGE.Enabled")));
			this.L_PAGE.Font = ((System.Drawing.Font)(resources.GetObject("L_PAGE.Font")));
			this.L_PAGE.ForeColor = System.Drawing.Color.White;
			this.L_PAGE.Image = ((System.Drawing.Image)(resources.GetObject("L_PAGE.Image")));
			this.L_PAGE.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_PAGE.ImageAlign")));
			this.L_PAGE.ImageIndex = ((int)(resources.GetObject("L_PAGE.ImageIndex")));
			this.L_PAGE.ImageList = this.IL_NORMAL;
			this.L_PAGE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("L_PAGE.ImeMode")));
			this.L_PAGE.Location = ((System.Drawing.Point)(resources.GetObject("L_PAGE.Location")));
			this.L_PAGE.Name = "L_PAGE";
			this.L_PAGE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("L_PAGE.RightToLeft")));
			this.L_PAGE.Size = ((System.Drawing.Size)(resources.GetObject("L_PAGE.Size")));
			this.L_PAGE.TabIndex = ((int)(resources.GetObject("L_PAGE.TabIndex")));
			this.L_PAGE.Text = resources.GetString("L_PAGE.Text");
			this.L_PAGE.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("L_PAGE.TextAlign")));
			this.L_PAGE.Visible = ((bool)(resources.GetObject("L_PAGE.Visible")));
			// 
			// MarketServerState
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.SystemColors.Control;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.L_PAGE);
			this.Controls.Add(this.L_PRICE);
			this.Controls.Add(this.L_NEWS);
			this.Controls.Add(this.L_SYMBOL);
			this.Controls.Add(this.L_TICK);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ForeColor = System.Drawing.Color.Black;
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "MarketServerState";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
	}
}
