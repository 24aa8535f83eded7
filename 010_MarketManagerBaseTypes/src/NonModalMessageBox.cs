/*
 * Shows a top-most dialog with a message, a severity icon and one OK button, and translates its
 * caption and button text when it is constructed.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;

using MarketManager.Core;

using Infragistics.Win.Misc;
using Infragistics.Win;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;
using System.Drawing.Imaging;

#endregion //Using Directives

namespace MarketManager.BaseTypes
{
	/// <summary>
	///	Summary description for NonModalMessageBox.
	/// </summary>
	public class NonModalMessageBox : System.Windows.Forms.Form
	{
		#region Constants
		#endregion //Constants

		#region Enums
		//The Icone to display
		public enum Type { 
									Information = 1,
									Warning = 2,
									Error = 3}
		#endregion //Enums
    
		#region Member Variables
		private ImageList IL_LARGE;
		private UltraLabel UL_MESSAGE;
		private UltraButton ultraButton1;
		private System.ComponentModel.IContainer components;
		#endregion //Member Variables
   
			
		#region Constructors
		public NonModalMessageBox()
		{
			InitializeComponent();
			// This runs after InitializeComponent because the designer code loads the untranslated
			// caption and button text from resources, which would overwrite any earlier
			// translation.
			this.Text = AppUtils.Translations[this.Text];
			this.ultraButton1.Text = AppUtils.Translations[this.ultraButton1.Text];	
		}
		#endregion //Constructors
   

		#region Methods
		public void Show( Type type, string title, string message )
		{
			// The severity picks an index into IL_LARGE, the label's ImageList: 0 for information,
			// 1 for warning, 2 for error. Any other value keeps the index the label already had.
			switch( type )
			{
			case Type.Information:
				UL_MESSAGE.Appearance.Image = 0;
				break;

			case Type.Warning:
				UL_MESSAGE.Appearance.Image = 1;
				break;

			case Type.Error:
				UL_MESSAGE.Appearance.Image = 2;
				break;
			}

			UL_MESSAGE.Text = message;
			// The label is repainted before ShowDialog, which blocks the caller until the form is
			// closed.
			this.Refresh();
			ShowDialog();
		}



		#endregion //Methods


		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion //Dispose
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NonModalMessageBox));
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.IL_LARGE = new System.Windows.Forms.ImageList(this.components);
			this.UL_MESSAGE = new Infragistics.Win.Misc.UltraLabel();
			this.ultraButton1 = new Infragistics.Win.Misc.UltraButton();
			this.SuspendLayout();
			// 
			// IL_LARGE
			// 
			this.IL_LARGE.ImageSize = ((System.Drawing.Size)(resources.GetObject("IL_LARGE.ImageSize")));
			this.IL_LARGE.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("IL_LARGE.ImageStream")));
			this.IL_LARGE.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// UL_MESSAGE
			// 
			this.UL_MESSAGE.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("UL_MESSAGE.Anchor")));
			appearance1.Image = 0;
			appearance1.TextHAlign = Infragistics.Win.HAlign.Center;
			appearance1.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.UL_MESSAGE.Appearance = appearance1;
			this.UL_MESSAGE.AutoSize = ((bool)(resources.GetObject("UL_MESSAGE.AutoSize")));
			this.UL_MESSAGE.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("UL_MESSAGE.BackgroundImage")));
			this.UL_MESSAGE.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("UL_MESSAGE.Dock")));
			this.UL_MESSAGE.Enabled = ((bool)(resources.GetObject("UL_MESSAGE.Enabled")));
			this.UL_MESSAGE.Font = ((System.Drawing.Font)(resources.GetObject("UL_MESSAGE.Font")));
			this.UL_MESSAGE.ImageList = this.IL_LARGE;
			this.UL_MESSAGE.ImageSize = new System.Drawing.Size(28, 28);
			this.UL_MESSAGE.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("UL_MESSAGE.ImeMode")));
			this.UL_MESSAGE.Location = ((System.Drawing.Point)(resources.GetObject("UL_MESSAGE.Location")));
			this.UL_MESSAGE.Name = "UL_MESSAGE";
			this.UL_MESSAGE.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("UL_MESSAGE.RightToLeft")));
			this.UL_MESSAGE.Size = ((System.Drawing.Size)(resources.GetObject("UL_MESSAGE.Size")));
			this.UL_MESSAGE.TabIndex = ((int)(resources.GetObject("UL_MESSAGE.TabIndex")));
			this.UL_MESSAGE.Visible = ((bool)(resources.GetObject("UL_MESSAGE.Visible")));
			// 
			// ultraButton1
			// 
			this.ultraButton1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ultraButton1.Anchor")));
			this.ultraButton1.AutoSize = ((bool)(resources.GetObject("ultraButton1.AutoSize")));
			this.ultraButton1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ultraButton1.BackgroundImage")));
			this.ultraButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ultraButton1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ultraButton1.Dock")));
			this.ultraButton1.Enabled = ((bool)(resources.GetObject("ultraButton1.Enabled")));
			this.ultraButton1.Font = ((System.Drawing.Font)(resources.GetObject("ultraButton1.Font")));
			this.ultraButton1.UseHotTracking = Infragistics.Win.DefaultableBoolean.True;
			this.ultraButton1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ultraButton1.ImeMode")));
			this.ultraButton1.Location = ((System.Drawing.Point)(resources.GetObject("ultraButton1.Location")));
			this.ultraButton1.Name = "ultraButton1";
			this.ultraButton1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ultraButton1.RightToLeft")));
			this.ultraButton1.Size = ((System.Drawing.Size)(resources.GetObject("ultraButton1.Size")));
			this.ultraButton1.TabIndex = ((int)(resources.GetObject("ultraButton1.TabIndex")));
			this.ultraButton1.Text = resources.GetString("ultraButton1.Text");
			this.ultraButton1.Visible = ((bool)(resources.GetObject("ultraButton1.Visible")));
			this.ultraButton1.Click += new System.EventHandler(this.ultraButton1_Click);
			// 
			// NonModalMessageBox
			// 
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.ultraButton1);
			this.Controls.Add(this.UL_MESSAGE);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "NonModalMessageBox";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
		private void ultraButton1_Click(object sender, System.EventArgs e)
		{
			// Closing the form returns control from ShowDialog in Show, with OK as the button's
			// DialogResult.
			this.Close();
		}




	}
}
