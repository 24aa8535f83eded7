using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinMaskedEdit;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Konfigurationsseite für die News Einstellungen.
	/// </summary>
	/// <seealso cref="ConfigurationBaseControl" />
	public class NewsSetting : ConfigurationBaseControl
	{
		private Classes.News news;
		private ThemeNumericEditor txtMaxcountBildAbTaste;
		private Infragistics.Win.Misc.UltraLabel lblMaxcountBildAbTaste;
		private ThemeGroupBox ultraGroupBox1;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor txtStartDayOffset;
		private Infragistics.Win.Misc.UltraLabel labelStartDayOffset;
		private Infragistics.Win.Misc.UltraLabel labelHasNewsOffset;
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor newsTimeEditor;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="NewsSetting"/> class.
		/// </summary>
		/// <param name="configName">Name of the configuration.</param>
		/// <param name="owningForm">The owning form.</param>
		public NewsSetting(string configName, ConfigurationBaseForm owningForm) : base(configName, owningForm)
		{
			this.InitializeComponent();
			Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);
			this.initializeSettings();
		}

		/// <summary>
		/// Methode zum Auslesen der Konfigurationsdateien
		/// </summary>
		protected override void initializeSettings()
		{
			base.initializeSettings();
			if (Classes.SettingsObject.Instance != null)
			{
				Classes.SettingsObject.Instance.ApplicationSettings.News.ReadSettings();
				this.news = Classes.SettingsObject.Instance.ApplicationSettings.News;

				if (this.news != null)
				{
					this.txtMaxcountBildAbTaste.Value = this.news.NewsExtendedSearchCount;
					this.txtStartDayOffset.Value = this.news.EmptySearchStartDayOffset;
                    this.newsTimeEditor.Value = this.news.NewsTimeInHours;
				}
			}
		}

		/// <summary>
		/// Methode zum Speichern der Oberflächeneinstellungen.
		/// </summary>
		public override void Save()
		{
			if (this.news != null)
			{
				this.news.NewsExtendedSearchCount = Convert.ToInt32(this.txtMaxcountBildAbTaste.Value);
				this.news.EmptySearchStartDayOffset = Convert.ToInt32(this.txtStartDayOffset.Value);
                this.news.NewsTimeInHours = Convert.ToInt32(this.newsTimeEditor.Value);
                this.news.SaveSettings();
			}
		}

		private void txtMaxcountBildAbTaste_ValidationError(object sender, Infragistics.Win.UltraWinEditors.ValidationErrorEventArgs e)
		{
			this.txtMaxcountBildAbTaste.Value = e.LastValidValue;
			e.RetainFocus = false;
		}

		/// <summary>
		/// Bereinigen, alle verwendeten Ressourcen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			this.ultraGroupBox1 = new ThemeGroupBox();
			this.newsTimeEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.labelHasNewsOffset = new Infragistics.Win.Misc.UltraLabel();
			this.txtStartDayOffset = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
			this.labelStartDayOffset = new Infragistics.Win.Misc.UltraLabel();
			this.txtMaxcountBildAbTaste = new ThemeNumericEditor();
			this.lblMaxcountBildAbTaste = new Infragistics.Win.Misc.UltraLabel();
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
			this.ultraGroupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.newsTimeEditor)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStartDayOffset)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaxcountBildAbTaste)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraGroupBox1
			// 
			this.ultraGroupBox1.Border = GroupBoxBorder.Solid;
			this.ultraGroupBox1.ContentPadding.Bottom = 17;
			this.ultraGroupBox1.ContentPadding.Left = 11;
			this.ultraGroupBox1.ContentPadding.Right = 11;
			this.ultraGroupBox1.ContentPadding.Top = 6;
			this.ultraGroupBox1.Controls.Add(this.newsTimeEditor);
			this.ultraGroupBox1.Controls.Add(this.labelHasNewsOffset);
			this.ultraGroupBox1.Controls.Add(this.txtStartDayOffset);
			this.ultraGroupBox1.Controls.Add(this.labelStartDayOffset);
			this.ultraGroupBox1.Controls.Add(this.txtMaxcountBildAbTaste);
			this.ultraGroupBox1.Controls.Add(this.lblMaxcountBildAbTaste);
			this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
			this.ultraGroupBox1.Name = "ultraGroupBox1";
			this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
			this.ultraGroupBox1.TabIndex = 7;
			this.ultraGroupBox1.Text = "News";
			this.ultraGroupBox1.UseAppStyling = false;
			// 
			// newsTimeEditor
			// 
			this.newsTimeEditor.Location = new System.Drawing.Point(402, 105);
			this.newsTimeEditor.MaxValue = 24;
			this.newsTimeEditor.MinValue = 1;
			this.newsTimeEditor.Name = "newsTimeEditor";
			this.newsTimeEditor.PromptChar = ' ';
			this.newsTimeEditor.Size = new System.Drawing.Size(137, 21);
			this.newsTimeEditor.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.Always;
			this.newsTimeEditor.TabIndex = 9;
			// 
			// labelHasNewsOffset
			// 
			appearance1.TextHAlignAsString = "Right";
			appearance1.TextVAlignAsString = "Middle";
			this.labelHasNewsOffset.Appearance = appearance1;
			this.labelHasNewsOffset.Location = new System.Drawing.Point(23, 105);
			this.labelHasNewsOffset.Name = "labelHasNewsOffset";
			this.labelHasNewsOffset.Size = new System.Drawing.Size(372, 22);
			this.labelHasNewsOffset.TabIndex = 8;
			this.labelHasNewsOffset.Text = "SETTINGS_HAS_NEWS_OFFSET";
			this.labelHasNewsOffset.UseAppStyling = false;
			// 
			// txtStartDayOffset
			// 
			this.txtStartDayOffset.Location = new System.Drawing.Point(401, 65);
			this.txtStartDayOffset.Name = "txtStartDayOffset";
			this.txtStartDayOffset.PromptChar = ' ';
			this.txtStartDayOffset.Size = new System.Drawing.Size(138, 21);
			this.txtStartDayOffset.TabIndex = 7;
			// 
			// labelStartDayOffset
			// 
			appearance2.TextHAlignAsString = "Right";
			appearance2.TextVAlignAsString = "Middle";
			this.labelStartDayOffset.Appearance = appearance2;
			this.labelStartDayOffset.Location = new System.Drawing.Point(23, 64);
			this.labelStartDayOffset.Name = "labelStartDayOffset";
			this.labelStartDayOffset.Size = new System.Drawing.Size(372, 22);
			this.labelStartDayOffset.TabIndex = 6;
			this.labelStartDayOffset.Text = "NEWS_EMPTY_SEARCH_STARTDAY_OFFSET";
			this.labelStartDayOffset.UseAppStyling = false;
			// 
			// txtMaxcountBildAbTaste
			// 
			this.txtMaxcountBildAbTaste.IsError = false;
			this.txtMaxcountBildAbTaste.IsHighlighted = false;
			this.txtMaxcountBildAbTaste.Location = new System.Drawing.Point(401, 25);
			this.txtMaxcountBildAbTaste.MaxValue = 100;
			this.txtMaxcountBildAbTaste.MinValue = 10;
			this.txtMaxcountBildAbTaste.Name = "txtMaxcountBildAbTaste";
			this.txtMaxcountBildAbTaste.PromptChar = ' ';
			this.txtMaxcountBildAbTaste.Size = new System.Drawing.Size(138, 21);
			this.txtMaxcountBildAbTaste.TabIndex = 5;
			this.txtMaxcountBildAbTaste.Value = 10;
			this.txtMaxcountBildAbTaste.ValidationError += new Infragistics.Win.UltraWinEditors.UltraNumericEditorBase.ValidationErrorEventHandler(this.txtMaxcountBildAbTaste_ValidationError);
			// 
			// lblMaxcountBildAbTaste
			// 
			appearance3.TextHAlignAsString = "Right";
			appearance3.TextVAlignAsString = "Middle";
			this.lblMaxcountBildAbTaste.Appearance = appearance3;
			this.lblMaxcountBildAbTaste.Location = new System.Drawing.Point(23, 19);
			this.lblMaxcountBildAbTaste.Name = "lblMaxcountBildAbTaste";
			this.lblMaxcountBildAbTaste.Size = new System.Drawing.Size(372, 34);
			this.lblMaxcountBildAbTaste.TabIndex = 4;
			this.lblMaxcountBildAbTaste.Text = "SETTINGS_Maximale Anzahl angeforderter Nachrichten mit BildAbTaste";
			this.lblMaxcountBildAbTaste.UseAppStyling = false;
			// 
			// NewsSetting
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.ultraGroupBox1);
			this.Name = "NewsSetting";
			((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
			this.ultraGroupBox1.ResumeLayout(false);
			this.ultraGroupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.newsTimeEditor)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtStartDayOffset)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtMaxcountBildAbTaste)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
