/*
 * Edits a ReportCustomizingStyle for a report header: the text, its horizontal alignment, its font
 * and a separator line with a width. Setting CustomizingStyle keeps the passed object and loads
 * its values into the editors. Reading it writes the font, separator and text back into that same
 * object. Alignment and typed text reach the style at once through event handlers. ApplySettings
 * refreshes the font preview, the font button caption and whether the width editor is enabled.
 * ReportCustomizingInfosChangedEventArgs only wraps the ReportCustomizingInfos instance given to
 * its constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Style;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.Misc;

namespace MarketManager.Ui.Reporting
{
	// Events -------------------------------------------------------------------
	public class ReportCustomizingInfosChangedEventArgs : EventArgs
	{
		// Private-Felder
		ReportCustomizingInfos customizingInfos;

		// Eigenschaften
		public ReportCustomizingInfos CustomizingInfos
		{
			get
			{
				return this.customizingInfos;
			}
		}

		// Konstruktor
		public ReportCustomizingInfosChangedEventArgs(ReportCustomizingInfos _customizingInfos)
		{
			this.customizingInfos = _customizingInfos;
		}
	}

	// Kontrolle ----------------------------------------------------------------
	public class ReportCustomizingControl : UserControl
	{
		// Felder
		private ReportCustomizingStyle customizingStyle;

		// Bedienelemente
		UltraGroupBox ultraGroupBox1;
		private UltraNumericEditor UNESeparatorWidth;
		private UltraLabel LSeparatorWidth;
		private UltraCheckEditor UCESeparator;
		private UltraLabel LSeparator;
		private UltraButton BFont;
		private UltraLabel LFont;
		private UltraOptionSet OSAlign;
		private UltraLabel LAlignment;
		private UltraTextEditor HeaderText;
		private UltraLabel LText;
		private FontDialog FontDialog;

		// Eigenschaften
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ReportCustomizingStyle CustomizingStyle
		{
			get
			{
				// Alignment is not copied here because OSAlign_ValueChanged has already written
				// its flags. The stored instance is returned, so the caller and the control share
				// one object.
				this.customizingStyle.Font = new XmlFont(this.FontDialog.Font);
				// The editor is limited to 0 to 5 and starts at 1, so the cast gets a small whole
				// number.
				this.customizingStyle.SeparatorWidth = (int) this.UNESeparatorWidth.Value;
				this.customizingStyle.ShowSeparator = this.UCESeparator.Checked;
				this.customizingStyle.Text = this.HeaderText.Text; 

				return this.customizingStyle;
			}
			set
			{
				// A null value is ignored, so the previous style and editor contents stay.
				if (value != null)
				{
					this.customizingStyle = value;
					this.FontDialog.Font = value.Font.Font;
					// The flags are checked in the order center, left, right. If none is true, the
					// option set keeps its current selection. Items 0, 1 and 2 are Left, Center
					// and Right, in the order they are added in InitializeComponent.
					if (value.TextAlignCenter == true)
					{
						this.OSAlign.CheckedItem = this.OSAlign.Items[1];
					}
					else if (value.TextAlignLeft == true)
					{
						this.OSAlign.CheckedItem = this.OSAlign.Items[0];
					}
					else if (value.TextAlignRight == true)
					{
						this.OSAlign.CheckedItem = this.OSAlign.Items[2];
					}
					this.UCESeparator.Checked = value.ShowSeparator;
					this.UNESeparatorWidth.Value = value.SeparatorWidth;
                    // HeaderText_ValueChanged writes into customizingStyle, which is now value.
                    // With the handler attached, clearing the editor could set value.Text to an
                    // empty string before it is read below.
                    HeaderText.ValueChanged -= HeaderText_ValueChanged;
                    this.HeaderText.Text = "";
					if (!string.IsNullOrEmpty(value.Text))
					{
						// Line breaks are normalized for the multiline editor. For example,
						// "A\r\nB" and "A\nB" both become A, Environment.NewLine, B.
						this.HeaderText.Text = value.Text.Replace("\r", string.Empty);
						this.HeaderText.Text = this.HeaderText.Text.Replace("\n", System.Environment.NewLine);
					}
                    HeaderText.ValueChanged += HeaderText_ValueChanged;
                    // This runs last so the preview and the width editor's state reflect the newly
                    // loaded values.
                    this.ApplySettings();
				}
			}
		}

		// Felder
		private System.ComponentModel.IContainer components = null;

		// Konstruktor
		public ReportCustomizingControl()
		{
			this.InitializeComponent();
			this.customizingStyle = new ReportCustomizingStyle();
			// The default style exists before the text handler is attached, because that handler
			// writes into it.
			this.ApplySettings();
            HeaderText.ValueChanged += HeaderText_ValueChanged;
		}

		// Methoden
		private void ApplySettings()
		{
			this.HeaderText.Font = this.FontDialog.Font;
			// With the designer's default font, the caption reads "Tahoma / Größe:8.25 / Stil:
			// Regular".
			this.BFont.Text = this.FontDialog.Font.Name.ToString() + @" / Größe:" + this.FontDialog.Font.Size.ToString() +
				" / Stil: " + this.FontDialog.Font.Style.ToString();
			if (this.UCESeparator.Checked == true)
			{
				this.UNESeparatorWidth.Enabled = true;
			}
			else
			{
				this.UNESeparatorWidth.Enabled = false;
			}
		}

		// Eventroutinen
		private void OSAlign_ValueChanged(object sender, EventArgs e)
		{
			// The selected option is mapped to an HAlign and applied to the editor preview. Then
			// at most one of the three alignment flags is set, and none for Default.
			this.HeaderText.Appearance.TextHAlign = this.GetTextAlign(this.OSAlign);
			switch (this.GetTextAlign(this.OSAlign))
			{
				case Infragistics.Win.HAlign.Default:
					this.customizingStyle.TextAlignCenter = false;
					this.customizingStyle.TextAlignLeft = false;
					this.customizingStyle.TextAlignRight = false;
					break;
				case Infragistics.Win.HAlign.Right:
					this.customizingStyle.TextAlignCenter = false;
					this.customizingStyle.TextAlignLeft = false;
					this.customizingStyle.TextAlignRight = true;
					break;
				case Infragistics.Win.HAlign.Left:
					this.customizingStyle.TextAlignCenter = false;
					this.customizingStyle.TextAlignLeft = true;
					this.customizingStyle.TextAlignRight = false;
					break;
				case Infragistics.Win.HAlign.Center:
					this.customizingStyle.TextAlignCenter = true;
					this.customizingStyle.TextAlignLeft = false;
					this.customizingStyle.TextAlignRight = false;
					break;
			}
		}

		private void BFont_Click(object sender, EventArgs e)
		{
			// Cancel leaves the font unchanged. On OK, the dialog's Font is what the getter later
			// stores in the style.
			if (this.FontDialog.ShowDialog() == DialogResult.OK)
			{
				this.ApplySettings();
			}
		}

		private void UCESeparator_CheckStateChanged(object sender, EventArgs e)
		{

		}

		private Infragistics.Win.HAlign GetTextAlign(UltraOptionSet optionSet)
		{
			Infragistics.Win.HAlign hAlign = Infragistics.Win.HAlign.Default;
			// The DataValue strings set in InitializeComponent are compared. Any other value
			// yields HAlign.Default.
			if (optionSet.CheckedItem.DataValue.ToString().Equals("LEFT"))
			{
				hAlign = Infragistics.Win.HAlign.Left;
			}
			else if (optionSet.CheckedItem.DataValue.ToString().Equals("CENTER"))
			{
				hAlign = Infragistics.Win.HAlign.Center;
			}
			else if (optionSet.CheckedItem.DataValue.ToString().Equals("RIGHT"))
			{
				hAlign = Infragistics.Win.HAlign.Right;
			}
			return hAlign;
		}

        private void UCESeparator_CheckedChanged(object sender, EventArgs e)
        {
            // The new checked state reaches the style only when CustomizingStyle is read.
            this.ApplySettings();
        }

        private void UNESeparatorWidth_ValueChanged(object sender, EventArgs e)
        {
            this.ApplySettings();
        }

        private void HeaderText_ValueChanged(object sender, EventArgs e)
        {
            // Typed text goes into the style right away. Width and font reach the style only
            // through the getter.
            this.customizingStyle.Text = HeaderText.Text;
        }

		// Überschreiben
		protected override void Dispose(bool disposing)
		{
			if (this.HeaderText != null)
            {
                // The handler added in the constructor and setter is removed before the components
                // are disposed.
                this.HeaderText.ValueChanged -= HeaderText_ValueChanged;
            }
            if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			Infragistics.Win.Appearance appearance = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.ValueListItem valueListItem = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem3 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
			this.UNESeparatorWidth = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.LSeparatorWidth = new Infragistics.Win.Misc.UltraLabel();
			this.UCESeparator = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
			this.LSeparator = new Infragistics.Win.Misc.UltraLabel();
			this.BFont = new Infragistics.Win.Misc.UltraButton();
			this.LFont = new Infragistics.Win.Misc.UltraLabel();
			this.OSAlign = new Infragistics.Win.UltraWinEditors.UltraOptionSet();
			this.LAlignment = new Infragistics.Win.Misc.UltraLabel();
			this.HeaderText = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
			this.LText = new Infragistics.Win.Misc.UltraLabel();
			this.FontDialog = new System.Windows.Forms.FontDialog();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.UNESeparatorWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OSAlign)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.HeaderText)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Controls.Add(this.UNESeparatorWidth);
			this.ultraGroupBox1.Controls.Add(this.LSeparatorWidth);
			this.ultraGroupBox1.Controls.Add(this.UCESeparator);
			this.ultraGroupBox1.Controls.Add(this.LSeparator);
			this.ultraGroupBox1.Controls.Add(this.BFont);
			this.ultraGroupBox1.Controls.Add(this.LFont);
			this.ultraGroupBox1.Controls.Add(this.OSAlign);
			this.ultraGroupBox1.Controls.Add(this.LAlignment);
			this.ultraGroupBox1.Controls.Add(this.HeaderText);
			this.ultraGroupBox1.Controls.Add(this.LText);
			this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(0, 0);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(634, 359);
			this.ultraGroupBox1.TabIndex = 0;
			// 
			// UNESeparatorWidth
			// 
			this.UNESeparatorWidth.Location = new System.Drawing.Point(143, 320);
			this.UNESeparatorWidth.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.Raw;
			this.UNESeparatorWidth.MaxValue = ((object)(5));
			this.UNESeparatorWidth.MinValue = ((object)(0));
			this.UNESeparatorWidth.Name = "UNESeparatorWidth";
			this.UNESeparatorWidth.PromptChar = ' ';
			this.UNESeparatorWidth.Size = new System.Drawing.Size(60, 22);
			this.UNESeparatorWidth.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.UNESeparatorWidth.TabIndex = 19;
			this.UNESeparatorWidth.Value = ((object)(1));
			this.UNESeparatorWidth.ValueChanged += new System.EventHandler(this.UNESeparatorWidth_ValueChanged);
			// 
			// LSeparatorWidth
			// 
			appearance.TextVAlignAsString = "Middle";
			this.LSeparatorWidth.Appearance = appearance;
			this.LSeparatorWidth.Location = new System.Drawing.Point(9, 319);
			this.LSeparatorWidth.Name = "LSeparatorWidth";
			this.LSeparatorWidth.Size = new System.Drawing.Size(99, 23);
			this.LSeparatorWidth.TabIndex = 18;
			this.LSeparatorWidth.Text = "TrennlinieDicke";
			// 
			// UCESeparator
			// 
			this.UCESeparator.Location = new System.Drawing.Point(143, 277);
			this.UCESeparator.Name = "UCESeparator";
			this.UCESeparator.Size = new System.Drawing.Size(89, 20);
			this.UCESeparator.TabIndex = 17;
			this.UCESeparator.Text = "anzeigen";
			this.UCESeparator.CheckedChanged += new System.EventHandler(this.UCESeparator_CheckedChanged);
			this.UCESeparator.CheckStateChanged += new System.EventHandler(this.UCESeparator_CheckStateChanged);
			// 
			// LSeparator
			// 
			appearance2.TextVAlignAsString = "Middle";
			this.LSeparator.Appearance = appearance2;
			this.LSeparator.Location = new System.Drawing.Point(9, 277);
			this.LSeparator.Name = "LSeparator";
			this.LSeparator.Size = new System.Drawing.Size(99, 23);
			this.LSeparator.TabIndex = 16;
			this.LSeparator.Text = "Trennlinie";
			// 
			// BFont
			// 
			appearance3.TextHAlignAsString = "Left";
			this.BFont.Appearance = appearance3;
			this.BFont.Location = new System.Drawing.Point(143, 221);
			this.BFont.Name = "BFont";
			this.BFont.Size = new System.Drawing.Size(474, 23);
			this.BFont.TabIndex = 15;
			this.BFont.Text = "Schriftart";
			this.BFont.Click += new System.EventHandler(this.BFont_Click);
			// 
			// LFont
			// 
			appearance4.TextVAlignAsString = "Middle";
			this.LFont.Appearance = appearance4;
			this.LFont.Location = new System.Drawing.Point(9, 221);
			this.LFont.Name = "LFont";
			this.LFont.Size = new System.Drawing.Size(99, 23);
			this.LFont.TabIndex = 14;
			this.LFont.Text = "Schriftart";
			// 
			// OSAlign
			// 
			this.OSAlign.BorderStyle = Infragistics.Win.UIElementBorderStyle.None;
			this.OSAlign.CheckedIndex = 0;
			valueListItem.DataValue = "LEFT";
			valueListItem.DisplayText = "Links";
			valueListItem2.DataValue = "CENTER";
			valueListItem2.DisplayText = "Zentriert";
			valueListItem3.DataValue = "RIGHT";
			valueListItem3.DisplayText = "Rechts";
			this.OSAlign.Items.AddRange(new Infragistics.Win.ValueListItem[] {
            valueListItem,
            valueListItem2,
            valueListItem3});
			this.OSAlign.Location = new System.Drawing.Point(143, 176);
			this.OSAlign.Name = "OSAlign";
			this.OSAlign.Size = new System.Drawing.Size(474, 22);
			this.OSAlign.TabIndex = 13;
			this.OSAlign.Text = "Links";
			this.OSAlign.ValueChanged += new System.EventHandler(this.OSAlign_ValueChanged);
			// 
			// LAlignment
			// 
			appearance5.TextVAlignAsString = "Middle";
			this.LAlignment.Appearance = appearance5;
			this.LAlignment.Location = new System.Drawing.Point(9, 175);
			this.LAlignment.Name = "LAlignment";
			this.LAlignment.Size = new System.Drawing.Size(99, 23);
			this.LAlignment.TabIndex = 12;
			this.LAlignment.Text = "Ausrichtung";
			// 
			// HeaderText
			// 
			this.HeaderText.Location = new System.Drawing.Point(138, 13);
			this.HeaderText.Multiline = true;
			this.HeaderText.Name = "HeaderText";
			this.HeaderText.Size = new System.Drawing.Size(479, 135);
			this.HeaderText.TabIndex = 11;
			// 
			// LText
			// 
			appearance6.TextVAlignAsString = "Middle";
			this.LText.Appearance = appearance6;
			this.LText.Location = new System.Drawing.Point(9, 13);
			this.LText.Name = "LText";
			this.LText.Size = new System.Drawing.Size(99, 23);
			this.LText.TabIndex = 10;
			this.LText.Text = "Text";
			// 
			// FontDialog
			// 
			this.FontDialog.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// ReportCustomizingControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ultraGroupBox1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ReportCustomizingControl";
			this.Size = new System.Drawing.Size(634, 359);
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.UNESeparatorWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OSAlign)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.HeaderText)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
