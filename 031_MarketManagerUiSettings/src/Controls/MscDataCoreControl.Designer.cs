using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Einstellungen zur MscDataCore-Komponente.
	/// </summary>
	public class MscDataCoreControl : ConfigurationBaseControl
	{
		#region Variables

		private MarketManager.Ui.Look.Controls.ThemeGroupBox groupBox;
		private Infragistics.Win.UltraWinEditors.UltraNumericEditor portEditor;
		private Infragistics.Win.Misc.UltraLabel lblPort;

		#endregion

		#region Constructor/Destructor

		/// <summary>
		///   Erstellt eine neue Instanz der <see cref="MscDataCoreControl" /> Klasse.
		/// </summary>
		public MscDataCoreControl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Erstellt eine neue Instanz der <see cref="MscDataCoreControl"/> Klasse.
		/// </summary>
		/// <param name="configName">Name of the configuration.</param>
		/// <param name="owningForm">The owning form.</param>
		public MscDataCoreControl(string configName, ConfigurationBaseForm owningForm) : base(configName, owningForm)
		{
			this.InitializeComponent();
			this.groupBox.UseAppStyling = this.lblPort.UseAppStyling = false;
			this.initializeSettings();
			Translator.TranslateTextControls(this.Controls, this.TranslationPrefix);
		}

		#endregion

		/// <summary>
		/// Methode zum Auslesen der Konfidurationsdateien
		/// </summary>
		protected override void initializeSettings()
		{
			base.initializeSettings();
			if (Classes.SettingsObject.Instance != null)
			{
				Classes.SettingsObject.Instance.MscDataCoreSettings.ReadSettings();

				// Port
				int port = Classes.SettingsObject.Instance.MscDataCoreSettings.Port;
				if (port < (int)this.portEditor.MinValue || port > (int)this.portEditor.MaxValue)
				{
					Core.AppUtils.Logger.Info($"MscDataCoreControl: Ungültiger Port ({port}) kann nicht in der Oberfläche editiert werden. Defaultport (9000) wird verwendet.");
					port = 9000;
				}

				portEditor.Value = port;
			}
		}

		/// <summary>
		/// Methode zum Speichern der Oberflächeneinstellungen
		/// </summary>
		public override void Save()
		{
			base.Save();

			if (Classes.SettingsObject.Instance != null)
			{
				if (this.portEditor.Value is int)
				{
					Classes.SettingsObject.Instance.MscDataCoreSettings.Port = (int)this.portEditor.Value;
					Classes.SettingsObject.Instance.MscDataCoreSettings.SaveSettings();
				}
			}
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            this.groupBox = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.portEditor = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.lblPort = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).BeginInit();
            this.groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Border = GroupBoxBorder.Solid;
            this.groupBox.Controls.Add(this.portEditor);
            this.groupBox.Controls.Add(this.lblPort);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.Location = new System.Drawing.Point(5, 5);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(604, 422);
            this.groupBox.TabIndex = 2;
            this.groupBox.Text = "MscDataCore";
            // 
            // portEditor
            // 
            this.portEditor.Location = new System.Drawing.Point(130, 30);
            this.portEditor.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
            this.portEditor.MaskInput = "nnnnn";
            this.portEditor.MaxValue = 65535;
            this.portEditor.MinValue = 0;
            this.portEditor.Name = "portEditor";
            this.portEditor.PromptChar = ' ';
            this.portEditor.Size = new System.Drawing.Size(122, 21);
            this.portEditor.TabIndex = 1;
            // 
            // lblPort
            // 
            appearance9.TextHAlignAsString = "Right";
            appearance9.TextVAlignAsString = "Middle";
            this.lblPort.Appearance = appearance9;
            this.lblPort.Location = new System.Drawing.Point(40, 30);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(80, 21);
            this.lblPort.TabIndex = 0;
            this.lblPort.Text = "Port";
            // 
            // MscDataCoreControl
            // 
            this.Controls.Add(this.groupBox);
            this.Name = "MscDataCoreControl";
            ((System.ComponentModel.ISupportInitialize)(this.groupBox)).EndInit();
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portEditor)).EndInit();
            this.ResumeLayout(false);
		}

		#endregion

	}
}
