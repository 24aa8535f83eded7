/*
 * Status indicator that wraps one Infragistics button and shows state only through its background
 * colour. SetOnline, SetMiddleState and SetOffline set it to green, orange and red. The button's
 * image list, text and layout come from resources.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Core;
using Infragistics.Win.Misc;

namespace BRANODOR.Statusbar
{
	public class StateButton : System.Windows.Forms.UserControl
	{
        private enum MarketServerState
        {
            All = 0,
            Partial = 1,
            None = 2
        }

		private System.Windows.Forms.ImageList IL_NORMAL;
        public Infragistics.Win.Misc.UltraButton STATE_BUTTON;
        private System.ComponentModel.IContainer components;

		public StateButton()
		{
			InitializeComponent();
		}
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StateButton));
			this.IL_NORMAL = new System.Windows.Forms.ImageList(this.components);
			this.STATE_BUTTON = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			// 
			// IL_NORMAL
			// 
			this.IL_NORMAL.ImageSize = ((System.Drawing.Size)(resources.GetObject("IL_NORMAL.ImageSize")));
			this.IL_NORMAL.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_NORMAL.ImageStream")));
			this.IL_NORMAL.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// STATE_BUTTON
			// 
			this.STATE_BUTTON.AccessibleDescription = resources.GetString("STATE_BUTTON.AccessibleDescription");
			this.STATE_BUTTON.AccessibleName = resources.GetString("STATE_BUTTON.AccessibleName");
			this.STATE_BUTTON.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("STATE_BUTTON.Anchor")));
			this.STATE_BUTTON.AutoSize = ((bool)(resources.GetObject("STATE_BUTTON.AutoSize")));
			this.STATE_BUTTON.BackColor = System.Drawing.SystemColors.Control;
			this.STATE_BUTTON.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("STATE_BUTTON.BackgroundImage")));
			this.STATE_BUTTON.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Button3D;
			this.STATE_BUTTON.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("STATE_BUTTON.Dock")));
			this.STATE_BUTTON.Enabled = ((bool)(resources.GetObject("STATE_BUTTON.Enabled")));
			this.STATE_BUTTON.Font = ((System.Drawing.Font)(resources.GetObject("STATE_BUTTON.Font")));
			this.STATE_BUTTON.ImageList = this.IL_NORMAL;
			this.STATE_BUTTON.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("STATE_BUTTON.ImeMode")));
			this.STATE_BUTTON.Location = ((System.Drawing.Point)(resources.GetObject("STATE_BUTTON.Location")));
			this.STATE_BUTTON.Name = "STATE_BUTTON";
			this.STATE_BUTTON.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("STATE_BUTTON.RightToLeft")));
			this.STATE_BUTTON.ShowFocusRect = false;
			this.STATE_BUTTON.ShowOutline = false;
			this.STATE_BUTTON.Size = ((System.Drawing.Size)(resources.GetObject("STATE_BUTTON.Size")));
			this.STATE_BUTTON.TabIndex = ((int)(resources.GetObject("STATE_BUTTON.TabIndex")));
			this.STATE_BUTTON.Text = resources.GetString("STATE_BUTTON.Text");
			this.STATE_BUTTON.Visible = ((bool)(resources.GetObject("STATE_BUTTON.Visible")));
			// 
			// StateButton
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.STATE_BUTTON);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "StateButton";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
        /// <summary>
        /// Each setter changes only the back colour and leaves the text and image alone, so the
        /// most recent call decides which colour is shown.
        /// </summary>
        public void SetOnline()
        {
            STATE_BUTTON.BackColor = System.Drawing.Color.Green;
        }
        public void SetMiddleState()
        {
            STATE_BUTTON.BackColor = System.Drawing.Color.Orange;
        }
        public void SetOffline()
        {
            STATE_BUTTON.BackColor = System.Drawing.Color.Red;
        }
	}
}
