/*
 * Editor control for a free-text row: an appearance panel on top and, below it, a formatted text
 * editor that previews the chosen colours and font. Changes in the panel build a new
 * TextRowAppearance from the default appearance plus the user settings, and assigning it through
 * DisplayAppearance repaints the editor. The text group is kept one pixel below the panel whenever
 * the panel resizes. The OK button of the hosting dialog commits the panel's settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win.FormattedLinkLabel;

using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.ColumnAndRowAppearance;

namespace MarketManager.Ui
{
	public class TextRowEditor : UserControl, ITranslation, IConfigDialogControl, ITextRowControl
	{
		private ITableTextRowAppearance defaultAppearance;
		private TextRowAppearance displayRowAppearance;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ThemeGroupBox UG_TEXT;
		private FontDialog FontDialog;
		private ColumnAndRowAppearanceBaseControl columnAndRowAppearanceBaseControl1;
		private UltraFormattedTextEditor ultraFormattedTextEditor1;

		/// <summary>
		/// Baseline colours and font that GetUserAppearanceSettingsDiff treats as no user change.
		/// </summary>
		public static readonly Color OldForeColor = Color.Black;
		public static readonly Color OldBackColor = Color.LemonChiffon;
		public static readonly FontInfo OldFontInfo = new FontInfo("Arial", 9F, FontStyle.Bold);

		public TextRowEditor(ITableTextRowAppearance defaultAppearance)
		{
			this.defaultAppearance = defaultAppearance;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Translate all the labels and titles
			Translator.TranslateTextControls(Controls, TranslationPrefix);

			// Set Initial Value
			RowText = Translator.Translation(RowTextDefault);

			// Hooked after InitializeComponent, so the designer's own size and settings
			// assignments do not reach these handlers.
			columnAndRowAppearanceBaseControl1.SizeChanged += columnAndRowAppearanceBaseControl1_SizeChanged;
			columnAndRowAppearanceBaseControl1.OnSettingsChanged += columnAndRowAppearanceBaseControl1_OnSettingsChanged;
			columnAndRowAppearanceBaseControl1.DefaultAppearance = defaultAppearance;

			SetLocationForTextInput();
		}

		private void columnAndRowAppearanceBaseControl1_SizeChanged(object sender, EventArgs e)
		{
			SetLocationForTextInput();
		}

		private void columnAndRowAppearanceBaseControl1_OnSettingsChanged(ColumnAndRowAppearanceSettings appearanceSettings)
		{
			// Combines the current default with the panel's user settings, so a change in either
			// is reflected in the preview.
			DisplayAppearance = new TextRowAppearance(defaultAppearance, columnAndRowAppearanceBaseControl1.UserAppearanceSettings);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// InitRichTextBox reads displayRowAppearance, which is assigned only through
			// DisplayAppearance, so UserAppearanceSettings or a panel change must have set it
			// before the control loads.
			InitRichTextBox();
		}


		#region ITranslation Members

		public string TranslationPrefix
		{
			get
			{
				return "QUOTELIST_";
			}
		}

		#endregion

		public void ShowOnlyText(bool textReadOnly)
		{
			// Setting the height raises SizeChanged, which moves UG_TEXT below the panel; the next
			// line then moves it back to the panel's top. With the designer layout (panel at top
			// 0, group 100 high), the control ends up 100 high.
			columnAndRowAppearanceBaseControl1.Height = 0;

			UG_TEXT.Top = columnAndRowAppearanceBaseControl1.Top;

			this.Height = UG_TEXT.Bottom + UG_TEXT.Top;

			ultraFormattedTextEditor1.ReadOnly = textReadOnly;
		}

		private void InitRichTextBox()
		{
			ultraFormattedTextEditor1.Appearance.BackColor = displayRowAppearance.BackColor;
			ultraFormattedTextEditor1.Appearance.ForeColor = displayRowAppearance.ForeColor;

			AppearanceUtil.ApplyFont(ultraFormattedTextEditor1.Appearance.FontData, displayRowAppearance.FontInfo);
		}

		public int MinRowHeight
		{
			get
			{
				int ih = 0;

				try
				{
					// Measures the current text in a GDI+ font rebuilt from the editor's font
					// name, point size and style flags, then adds one pixel. Any failure is logged
					// and 0 is returned.
					Graphics g = this.CreateGraphics();

					Infragistics.Win.FontData fontData = ultraFormattedTextEditor1.Appearance.FontData;
					FontStyle fontStyle = FontStyle.Regular;
					if (fontData.Bold == Infragistics.Win.DefaultableBoolean.True)
						fontStyle |= FontStyle.Bold;
					if (fontData.Italic == Infragistics.Win.DefaultableBoolean.True)
						fontStyle |= FontStyle.Italic;
					if (fontData.Underline == Infragistics.Win.DefaultableBoolean.True)
						fontStyle |= FontStyle.Underline;
					if (fontData.Strikeout == Infragistics.Win.DefaultableBoolean.True)
						fontStyle |= FontStyle.Strikeout;
					using (System.Drawing.Font font = new System.Drawing.Font(fontData.Name, fontData.SizeInPoints, fontStyle))
					{
						ih = (int)g.MeasureString(ultraFormattedTextEditor1.Text, font).Height + 1;
					}
					g.Dispose();
				}
				catch (Exception ex)
				{
					AppUtils.Logger.Info(ex);
				}
				return ih;
			}
		}

		public string RowText
		{
			get
			{
				return ultraFormattedTextEditor1.Text;
			}
			set
			{
				ultraFormattedTextEditor1.Text = value;
			}
		}

		protected virtual string RowTextDefault
		{
			get
			{
				// A translation key, passed through Translator.Translation in the constructor;
				// subclasses may override it.
				return "UI.QUOTELIST_Freier Text";
			}
		}

		protected virtual string FormText
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Erst am Ende dem Steuerelement UG_TEXT die Position zuweisen
		/// </summary>
		private void SetLocationForTextInput()
		{
			UG_TEXT.Location = new System.Drawing.Point(UG_TEXT.Location.X, columnAndRowAppearanceBaseControl1.Bottom + 1);
		}

		#region IConfigDialogControl Members

		public void ButtonClicked(string buttonId)
		{
			// Compared case-insensitively; any other button, such as Cancel, does nothing here.
			if (buttonId.ToUpper() == "OK")
			{
				columnAndRowAppearanceBaseControl1.RefreshAppearanceSettings();
			}
		}

		public void CheckChanged(bool isChecked)
		{
		}

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get
			{
				return CustomButtonDefinition.Sets.OkCancel;
			}
		}

		#endregion

		#region ITextRowControl Members

		public TextRowAppearance DisplayAppearance
		{
			get 
			{
				return displayRowAppearance;
			}

			private set
			{
				displayRowAppearance = value;
				InitRichTextBox();
			}
		}

		public ITableTextRowAppearance DefaultAppearance
        {
			get
			{
				return defaultAppearance;
			}

			set
			{
				defaultAppearance = value;
				columnAndRowAppearanceBaseControl1.DefaultAppearance = value;
			}
		}

        public ColumnAndRowAppearanceSettings UserAppearanceSettings
		{
			get
			{
				return columnAndRowAppearanceBaseControl1.UserAppearanceSettings;
			}

			set
			{
				// The panel gets a clone, so later edits there do not change the caller's object;
				// null is passed through as is.
				if (value != null)
				{
					columnAndRowAppearanceBaseControl1.UserAppearanceSettings = (ColumnAndRowAppearanceSettings)value.Clone();
				}
				else
				{
					columnAndRowAppearanceBaseControl1.UserAppearanceSettings = value;
				}

				DisplayAppearance = new TextRowAppearance(defaultAppearance, UserAppearanceSettings);
			}
		}

        public static ColumnAndRowAppearanceSettings GetUserAppearanceSettingsDiff(
            ColumnAndRowAppearanceSettings userAppearanceSettings,
            Color foreColor, Color backColor, Font font)
        {
			// Only a null input is derived: the result holds just the values that differ from the
			// Old baseline, ignoring empty colours, and a non-null input is returned unchanged.
			// Example: red text on LemonChiffon in Arial 9 bold yields settings with only
			// ForeColor set.
			if (userAppearanceSettings == null)
			{
                userAppearanceSettings = new ColumnAndRowAppearanceSettings();

				if (foreColor != OldForeColor && foreColor != Color.Empty)
				{
					userAppearanceSettings.ForeColor = foreColor;
				}

				if (backColor != OldBackColor && backColor != Color.Empty)
				{
					userAppearanceSettings.BackColor = backColor;
				}

				FontInfo fontInfo = FontInfo.FromFont(font);
				if (fontInfo != OldFontInfo)
				{
					userAppearanceSettings.FontInfo = fontInfo;
				}
			}

			return userAppearanceSettings;
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (columnAndRowAppearanceBaseControl1 != null) //Abfrage else does not dispose in designer
			{
				// Unhooked before disposal so the panel keeps no references back to this control.
				columnAndRowAppearanceBaseControl1.SizeChanged -= columnAndRowAppearanceBaseControl1_SizeChanged;
				columnAndRowAppearanceBaseControl1.OnSettingsChanged -= columnAndRowAppearanceBaseControl1_OnSettingsChanged;
			}

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			MarketManager.Ui.ColumnAndRowAppearance.ColumnAndRowAppearanceSettings columnAndRowAppearanceSettings1 = new MarketManager.Ui.ColumnAndRowAppearance.ColumnAndRowAppearanceSettings();
			FontDialog = new System.Windows.Forms.FontDialog();
			columnAndRowAppearanceBaseControl1 = new MarketManager.Ui.ColumnAndRowAppearance.ColumnAndRowAppearanceBaseControl();
			UG_TEXT = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
			ultraFormattedTextEditor1 = new Infragistics.Win.FormattedLinkLabel.UltraFormattedTextEditor();
			((System.ComponentModel.ISupportInitialize)(UG_TEXT)).BeginInit();
			UG_TEXT.SuspendLayout();
			SuspendLayout();
			// 
			// FontDialog
			// 
			FontDialog.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			// 
			// columnAndRowAppearanceBaseControl1
			// 
			columnAndRowAppearanceBaseControl1.DefaultAppearance = null;
			columnAndRowAppearanceBaseControl1.Location = new System.Drawing.Point(0, 0);
			columnAndRowAppearanceBaseControl1.Name = "columnAndRowAppearanceBaseControl1";
			columnAndRowAppearanceBaseControl1.Size = new System.Drawing.Size(435, 239);
			columnAndRowAppearanceBaseControl1.TabIndex = 10;
			columnAndRowAppearanceSettings1.BackColor = null;
			columnAndRowAppearanceSettings1.ForeColor = null;
			columnAndRowAppearanceBaseControl1.UserAppearanceSettings = columnAndRowAppearanceSettings1;
			// 
			// UG_TEXT
			// 
			UG_TEXT.BodyHeight = 80;
			UG_TEXT.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Rounded;
			UG_TEXT.Controls.Add(ultraFormattedTextEditor1);
			UG_TEXT.Location = new System.Drawing.Point(4, 236);
			UG_TEXT.Name = "UG_TEXT";
			UG_TEXT.Size = new System.Drawing.Size(426, 100);
			UG_TEXT.TabIndex = 9;
			UG_TEXT.Text = "Text";
			// 
			// ultraFormattedTextEditor1
			// 
			ultraFormattedTextEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			ultraFormattedTextEditor1.Location = new System.Drawing.Point(3, 17);
			ultraFormattedTextEditor1.Name = "ultraFormattedTextEditor1";
			ultraFormattedTextEditor1.Size = new System.Drawing.Size(420, 80);
			ultraFormattedTextEditor1.TabIndex = 11;
			ultraFormattedTextEditor1.Value = "";
			// 
			// TextRowEditor
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(columnAndRowAppearanceBaseControl1);
			Controls.Add(UG_TEXT);
			Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			Name = "TextRowEditor";
			Size = new System.Drawing.Size(435, 344);
			((System.ComponentModel.ISupportInitialize)(UG_TEXT)).EndInit();
			UG_TEXT.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion

	}
}
