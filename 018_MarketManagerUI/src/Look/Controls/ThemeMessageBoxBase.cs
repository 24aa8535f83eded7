/*
 * Base for themed message dialogs. The constructor caps the form at the screen working area, with
 * the width cut to 70%, and bounds the label inside that cap. A caller runs InitializeShow, which
 * fills in the text, icon and title, applies the theme appearance and then calls FitSize, so the
 * size is measured after the appearance is set. Clicking a button on the button panel sets
 * DialogResult from that button's definition.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinTree;
using System.Security.Policy;
using MarketManager.Ui.Scrolling;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.Ui.Look.Controls
{
	public class ThemeMessageBoxBase : ThemeFormBase
	{
		private System.ComponentModel.IContainer components = null;

		protected internal ThemeMessageBoxBase()
		{
			this.InitializeComponent();

			this.TopLevel = true;
			this.Visible = false;

			// MessageBox shouldn't be wider than screen
			Size size = Screen.FromControl(this).WorkingArea.Size;

			// restrict width to 70%
			size.Width = (int)(size.Width * 0.7);

			this.MaximumSize = size;

			// The label may use the capped width less the icon panel and 10 pixels, and the capped
			// height less two button panel heights. With a 1920 pixel work area the cap is 1344,
			// which leaves 1243 for the label beside the 91 pixel icon panel.
			this.messageLabel.MaximumSize = new Size(size.Width - this.iconSpacingPanel.Width - 10, size.Height - this.buttonPanel.Height * 2);

			// apply other appearance properties to messageLabel
			this.messageLabel.AutoSize = true;
		}

		internal virtual void buttonPanel_CustomButtonClicked( object sender, CustomButtonClickedEventArgs e)
		{
			// Setting DialogResult on a form shown with ShowDialog closes it and hands this value
			// back to the caller.
			this.DialogResult = e.CustomButtonDefinition.Result;
		}
		
		#region InitializeShow

		protected void InitializeShow(string message, string title, ImageId imageId)
		{
			this.messageLabel.Size = new System.Drawing.Size(10, 10);
			this.messageLabel.Text = message;
			this.iconPictureBox.Image = MainUi.Instance.ThemeManager.ActiveTheme.GetImage(imageId);
			this.Text = title;

			this.ApplyAppearance();
			this.FitSize();
		}
		#endregion //InitializeShow

		#region FitSize

		protected void FitSize()
		{
			// calculate preferred size for messageLabel
			Size preferredSize = this.messageLabel.GetPreferredSize(Size.Empty);

			this.SuspendLayout();
			this.messageLabel.Location = new Point(this.messageLabel.Left, this.messageLabel.Location.Y + 1);

			// MessageBox should be at least minimal width;
			// adjust only if default width is lower

			if (CreateGraphics().MeasureString(this.messageLabel.Text, this.messageLabel.Font).Width < this.messageLabel.MinimumSize.Width)
			{
				// For short text the form width is the icon panel plus the label's 200 pixel
				// minimum plus 50 pixels of margin, so 91 + 200 + 50 = 341.
				this.Width = this.iconSpacingPanel.Width + this.messageLabel.MinimumSize.Width + 50;
			}
			else
			{
				this.Width = preferredSize.Width + this.iconSpacingPanel.Width + 50;
			}

			// The height is the label's preferred height plus twice the button panel height, for
			// example 75 + 2 × 35 = 145.
			this.Height = preferredSize.Height + this.buttonPanel.Height * 2;
			this.ResumeLayout();
		}

		#endregion //FitSize

		#region ApplyAppearance

		protected void ApplyAppearance()
		{
			// apply appearance from the theme to the message box
			ContentMessageBoxAppearance appearance = MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<ContentMessageBoxAppearance>();

			AppearanceUtil.ApplyAppearance(this, appearance, false);

			AppearanceUtil.ApplyAppearance(this.iconSpacingPanel, appearance);

			AppearanceUtil.ApplyAppearance(this.buttonPanel, appearance);

			AppearanceUtil.ApplyAppearance(this.messageLabel, appearance);

			// set control backcolors to transparent
			this.buttonPanel.BackColor = Color.Transparent;
		}

		#endregion // ApplyAppearance

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			this.messageLabel = new Infragistics.Win.Misc.UltraLabel();
			this.buttonPanel = new MarketManager.Ui.Look.Controls.ButtonPanel();
			this.iconSpacingPanel = new MarketManager.Ui.Scrolling.ScrollableUltraPanel();
			this.iconPictureBox = new Infragistics.Win.UltraWinEditors.UltraPictureBox();
			this.iconSpacingPanel.ClientArea.SuspendLayout();
			this.iconSpacingPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// messageLabel
			// 
			appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
			appearance.TextVAlignAsString = "Middle";
			this.messageLabel.Appearance = appearance;
			this.messageLabel.Location = new System.Drawing.Point(98, 30);
			this.messageLabel.MinimumSize = new System.Drawing.Size(200, 75);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(250, 75);
			this.messageLabel.TabIndex = 5;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(4, 106);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(351, 35);
			this.buttonPanel.TabIndex = 7;
			this.buttonPanel.CustomButtonClicked += new System.EventHandler<MarketManager.Ui.Look.Controls.CustomButtonClickedEventArgs>(this.buttonPanel_CustomButtonClicked);
			// 
			// iconSpacingPanel
			// 
			// 
			// iconSpacingPanel.ClientArea
			// 
			this.iconSpacingPanel.ClientArea.Controls.Add(this.iconPictureBox);
			this.iconSpacingPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.iconSpacingPanel.Location = new System.Drawing.Point(4, 27);
			this.iconSpacingPanel.Name = "iconSpacingPanel";
			this.iconSpacingPanel.Size = new System.Drawing.Size(91, 79);
			this.iconSpacingPanel.TabIndex = 8;
			// 
			// iconPictureBox
			// 
			appearance1.ImageHAlign = Infragistics.Win.HAlign.Center;
			appearance1.ImageVAlign = Infragistics.Win.VAlign.Top;
			this.iconPictureBox.Appearance = appearance1;
			this.iconPictureBox.BorderShadowColor = System.Drawing.Color.Empty;
			this.iconPictureBox.Location = new System.Drawing.Point(0, 16);
			this.iconPictureBox.Name = "iconPictureBox";
			this.iconPictureBox.Size = new System.Drawing.Size(88, 70);
			this.iconPictureBox.TabIndex = 4;
			// 
			// ThemeMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(359, 145);
			this.Controls.Add(this.iconSpacingPanel);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.messageLabel);
			this.Name = "ThemeMessageBox";
			this.Controls.SetChildIndex(this.messageLabel, 0);
			this.Controls.SetChildIndex(this.buttonPanel, 0);
			this.Controls.SetChildIndex(this.iconSpacingPanel, 0);
			this.iconSpacingPanel.ClientArea.ResumeLayout(false);
			this.iconSpacingPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
		protected Infragistics.Win.Misc.UltraLabel messageLabel;
		internal ButtonPanel buttonPanel;
		protected ScrollableUltraPanel iconSpacingPanel;
		protected Infragistics.Win.UltraWinEditors.UltraPictureBox iconPictureBox;
	}
}
