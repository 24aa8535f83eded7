#if DEBUG
#define TRACE
#endif

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;

using MarketManager.Core;



namespace MarketManager.Ui.Look.Controls
{
	/// <summary>
	/// Control zum Bearbeiten der Darstellung eines Controls, wahlweise der Defaultwerte oder der Werte der Instanz.
	/// </summary>
	public class AppearancesControl : UserControl, IConfigDialogControl, IConfigDialogControlShown
	{
		#region Felder

		#region Konstanten

		/// <summary>
		/// Key für die Option <c>INSTANCE_APPEARANCE_EDIT</c> in den Programmeinstellungen.
		/// </summary>
		public const string SettingsKeyInstanceAppearanceEdit = "INSTANCE_APPEARANCE_EDIT";

		private const string traceClassId = "AppearancesControl";
		private const string translationKeyPrefix = "AppearancesControl.";
		private const string translationKeyEditInstance = translationKeyPrefix + "EditInstance";
		private const string translationKeyEditDefaultsWithControlType = translationKeyPrefix + "EditDefaultsWithControlType";
		private const string translationKeyEditDefaultsWithoutControlType = translationKeyPrefix + "EditDefaultsWithoutControlType";
		private const string translationKeySwitchToInstance = translationKeyPrefix + "SwitchToInstance";
		private const string translationKeySwitchToDefaults = translationKeyPrefix + "SwitchToDefaults";
		private const string translationKeyDelete = translationKeyPrefix + "Delete";
		private const string translationKeyConfirmDeleteUserDefaults = translationKeyPrefix + "ConfirmDeleteUserDefaults";
		private const string translationKeyConfirmDeleteCustomization = translationKeyPrefix + "ConfirmDeleteCustomization";
		private const string translationKeyNoCustomizationAllowed = translationKeyPrefix + "NoCustomizationAllowed";

		#endregion

		private Infragistics.Win.Misc.UltraLabel label = new Infragistics.Win.Misc.UltraLabel();
		private ModifiableCustomButtonDefinition toggleButton;
		private ModifiableCustomButtonDefinition deleteButton;
		private List<CustomButtonDefinition> buttons = new List<CustomButtonDefinition>();
		private IConfigAppearance configAppearance;
		private bool editDefaults = true;
		private AppearancesEditor editor = new AppearancesEditor();
		private ControlType controlType = ControlType.Unknown;
		private EditableAppearances appearances = null;
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Erstellt eine neue Instanz von <see cref="AppearancesControl"/>.
		/// </summary>
		private AppearancesControl()
		{
			InitializeComponent();
			InitializeButtons();
			AddControls();
		}

		#endregion

		#region Eigenschaften

		private EditableAppearances Appearances
		{
			get
			{
				return this.appearances;
			}
			set
			{
				if (value != this.appearances)
				{
					this.SetValues(null);
					this.appearances = value;
					this.InitializeValues();
					this.UpdateDeleteButton();
				}
			}
		}

		#endregion

		#region Methoden

		private void UpdateConfigAppearance(IConfigAppearance configAppearance)
		{
			this.configAppearance = configAppearance;
			this.editor.ConfigAppearance = configAppearance;
		}

		/// <summary>
		/// Gibt den Text einer Übersetzung zurück.
		/// </summary>
		/// <param name="key">Key der Übersetzung.</param>
		/// <returns>Der Text der Übersetzung.</returns>
		private static string GetText(string key)
		{
			var translations = AppUtils.Translations;
			return translations != null ? translations[key] : key;
		}

		/// <summary>
		/// Aktualisiert den Text des <see cref="toggleButton"/>.
		/// </summary>
		private void UpdateToggleButton()
		{
			var key = this.editDefaults ? translationKeySwitchToInstance : translationKeySwitchToDefaults;
			this.toggleButton.Text = AppearancesControl.GetText(key);
		}

		/// <summary>
		/// Aktualisiert den Status des <see cref="deleteButton"/>.
		/// </summary>
		private void UpdateDeleteButton()
		{
			if (this.appearances != null)
			{
				if (this.editDefaults)
				{
					this.deleteButton.Enabled = this.appearances.HasUserAppearance;
				}
				else
				{
					this.deleteButton.Enabled = this.appearances.HasCustomization;
				}
			}
			else
			{
				this.deleteButton.Enabled = false;
			}
		}

		/// <summary>
		/// Aktualisiert den Text des Labels.
		/// </summary>
		private void UpdateLabel()
		{
			var labelText = string.Empty;
			var translations = AppUtils.Translations;
			if (translations != null)
			{
				if (this.editDefaults)
				{
					if (this.controlType != ControlType.Unknown)
					{
						labelText = translations[translationKeyEditDefaultsWithControlType].Replace("%1", translations["ControlType." + this.controlType.ToString()]);
					}
					else
					{
						labelText = translations[translationKeyEditDefaultsWithoutControlType];
					}
				}
				else
				{
					labelText = translations[translationKeyEditInstance];
				}
			}
			this.label.Text = labelText;

			if (this.configAppearance is AppearancesControlConfigAppearance)
			{
				if (this.editDefaults)
				{
					var appearance = (IDefaultColorsAppearance)this.configAppearance;
					this.label.Appearance.BackColor = appearance.DefaultBackground;
					this.label.Appearance.ForeColor = appearance.DefaultForeground;
				}
				else
				{
					var appearance = (IErrorColorsAppearance)this.configAppearance;
					this.label.Appearance.BackColor = appearance.ErrorBackground;
					this.label.Appearance.ForeColor = appearance.ErrorForeground;
				}
			}
		}

		/// <summary>
		/// Initialisert alle Buttons.
		/// </summary>
		private void InitializeButtons()
		{
			this.toggleButton = new ModifiableCustomButtonDefinition("ToggleButton", string.Empty);
			this.UpdateToggleButton();
			this.buttons.Add(this.toggleButton);

			this.deleteButton = new ModifiableCustomButtonDefinition("DeleteButton", AppearancesControl.GetText(translationKeyDelete));
			this.deleteButton.Enabled = false;
			this.buttons.Add(this.deleteButton);

			this.buttons.Add(CustomButtonDefinition.Ok);
			this.buttons.Add(CustomButtonDefinition.Cancel);
		}

		/// <summary>
		/// Fügt alle Controls hinzu.
		/// </summary>
		private void AddControls()
		{
			// Label.

			this.label.Location = new System.Drawing.Point(0, 0);
			this.label.Size = new System.Drawing.Size(this.Width, 30);
			this.label.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
			this.label.Appearance.TextHAlign = Infragistics.Win.HAlign.Center;
			this.label.Appearance.TextVAlign = Infragistics.Win.VAlign.Middle;
			this.Controls.Add(this.label);

			// Editor

			this.editor.Location = new System.Drawing.Point(0, this.label.Height);
			this.Controls.Add(this.editor);
		}

		/// <summary>
		/// Setzt die <see cref="AppearancesEditor.Values"/> im Editor.
		/// </summary>
		/// <param name="values">Die Values.</param>
		private void SetValues(EditableAppearances.Values values)
		{
			this.editor.Values = values;
			this.ClientSize = new System.Drawing.Size(this.editor.Width, this.label.Height + this.editor.Height);
		}

		/// <summary>
		/// Initialisert die <see cref="AppearancesEditor.Values"/> im Editor auf Basis von <see cref="Appearances"/>.
		/// </summary>
		private void InitializeValues()
		{
			if (this.appearances != null)
			{
				if (this.editDefaults)
				{
					this.SetValues(this.appearances.GetValuesFromDefaults());
				}
				else
				{
					this.SetValues(this.appearances.GetValuesFromInstance());
				}
			}
		}

		/// <summary>
		/// Initialisert <see cref="editDefaults"/>.
		/// </summary>
		/// <param name="editDefaults">Ob die Defaultwerte bearbeitet werden sollen.</param>
		private void InitializeEditDefaults(bool editDefaults)
		{
			this.editDefaults = editDefaults;
			this.UpdateToggleButton();
			this.InitializeValues();
		}

		/// <summary>
		/// Setzt <see cref="editDefaults"/>.
		/// </summary>
		private void SetEditDefaults(bool value)
		{
			if (value != this.editDefaults)
			{
				this.editDefaults = value;
				this.UpdateLabel();
				this.UpdateToggleButton();
				if (this.appearances != null && this.appearances.HasValues)
				{
					this.appearances.Cancel();
				}
				this.InitializeValues();
			}
		}

		/// <summary>
		/// Löscht die User- / Instance- Werte.
		/// </summary>
		private void DeleteUserValues()
		{
			if (this.appearances != null)
			{
				if (this.editDefaults)
				{
					if (ThemeMessageBox.ShowQuery(this, GetText(translationKeyConfirmDeleteUserDefaults), CustomButtonDefinition.Sets.YesNo) == DialogResult.Yes)
					{
						this.appearances.DeleteUserDefaults();
						this.SetValues(this.appearances.GetValuesFromDefaults());
						this.UpdateDeleteButton();
					}
				}
				else
				{
					if (ThemeMessageBox.ShowQuery(this, GetText(translationKeyConfirmDeleteCustomization), CustomButtonDefinition.Sets.YesNo) == DialogResult.Yes)
					{
						this.appearances.DeleteInstanceValues();
						this.SetEditDefaults(true);
						this.UpdateDeleteButton();
					}
				}
			}
		}


		/// <summary>
		/// Prüft ob die Appearances angepasst sind und die Anpassungsfunktion erlaubt ist.
		/// </summary>
		/// <param name="appearanceManager">Der AppearanceManager.</param>
		/// <param name="serializableProperties">Die Properties mit den Appearances zur Prüfung.</param>
		/// <returns>False wenn Anpassungen vorhanden, aber nicht erlaubt sind, sonst true.</returns>
		private static bool CheckCustomization(AppearanceManager appearanceManager, ISerializablePropertiesWithAppearances serializableProperties)
		{
			bool customizationAllowed = false;
			var settings = AppUtils.Settings;
			if (settings != null)
			{
				// Wenn es keine Option in den Programmeinstellungen gibt, hängt die Vorgabe von der Application-Id ab.
				var defaultValue = MainUi.Instance.DataCore.GalsatoMasterData.ApplicationId == "6";
				customizationAllowed = settings.GetBool(SettingsKeyInstanceAppearanceEdit, defaultValue);
			}

			if (serializableProperties.Appearances.IsCustomized(appearanceManager.ActiveTheme) && !customizationAllowed)
			{
				var buttons = new List<CustomButtonDefinition>();
				buttons.Add(new CustomButtonDefinition("Delete", GetText(translationKeyDelete), DialogResult.Retry));
				buttons.Add(CustomButtonDefinition.Cancel);
				var text = GetText(translationKeyNoCustomizationAllowed);
				if (ThemeMessageBox.ShowQuery(instance, text, buttons) == DialogResult.Retry)
				{
					appearanceManager.RemoveCustomization(serializableProperties);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gibt die verwendeten Ressourcen frei.
		/// </summary>
		/// <param name="disposing">Ob verwaltete Ressourcen freigegeben werden sollen.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
		}

		#endregion

		#region IConfigDialogControl Members

		void IConfigDialogControl.ButtonClicked(string buttonId)
		{
			if (buttonId == this.toggleButton.Id)
			{
				this.SetEditDefaults(!this.editDefaults);
				this.UpdateDeleteButton();
			}
			else if (buttonId == this.deleteButton.Id)
			{
				this.DeleteUserValues();
			}
		}

		void IConfigDialogControl.CheckChanged(bool isChecked)
		{
			// Hier nix weiter zu tun
		}

		ICollection<CustomButtonDefinition> IConfigDialogControl.ButtonCollection
		{
			get
			{
				bool customizationAllowed = false;
				var settings = AppUtils.Settings;
				if (settings != null)
				{
					// Wenn es keine Option in den Programmeinstellungen gibt, hängt die Vorgabe von der Application-Id ab.
					var defaultValue = MainUi.Instance.DataCore.GalsatoMasterData.ApplicationId == "6";
					customizationAllowed = settings.GetBool(SettingsKeyInstanceAppearanceEdit, defaultValue);
				}
				if (customizationAllowed)
				{
					return this.buttons;
				}
				else
				{
					return this.buttons.Where(b => b != this.toggleButton).ToList();
				}
			}
		}

		#endregion

		#region IConfigDialogControlShown Members

		void IConfigDialogControlShown.BeforeDisplay()
		{
			this.UpdateLabel();
		}

		#endregion

		#region Statische Methoden

		/// <summary>
		/// ShowDialog nur für <see cref="AppearanceManager"/>.
		/// </summary>
		/// <param name="appearanceManager"></param>
		/// <param name="control"></param>
		public static void ShowDialog(AppearanceManager appearanceManager, ISerializableControl control)
		{
			if (appearanceManager == null)
			{
				throw new ArgumentNullException("appearanceManager");
			}

			if (control != null)
			{
				var serializableProperties = (ISerializableProperties)control.SerializableProperties;
				if (serializableProperties is IMultipleSerializableProperties)
				{
					var activeElement = ((IMultipleSerializableProperties)serializableProperties).ActiveElement;
					if (activeElement != null)
					{
						serializableProperties = activeElement;
					}
				}

				if (serializableProperties is ISerializablePropertiesWithAppearances)
				{
					var ownSerializableProperties = (ISerializablePropertiesWithAppearances)serializableProperties;
					EditableAppearances editableAppearances;
					if (EditableAppearances.TryCreate(appearanceManager, ownSerializableProperties, out editableAppearances))
					{
						string title = null;
						var translations = AppUtils.Translations;
						if (translations != null)
						{
							title = translations["UNIVERSAL.Darstellung"];
						}

						var ctl = instance;
						ctl.UpdateConfigAppearance((IConfigAppearance)appearanceManager.GetAppearance<AppearancesControlConfigAppearance>());
						ctl.controlType = (control is IControlType) ? ((IControlType)control).ControlType : ControlType.Unknown;

						if (AppearancesControl.CheckCustomization(appearanceManager, ownSerializableProperties))
						{
							ctl.InitializeEditDefaults(!editableAppearances.HasCustomization);
							ctl.Appearances = editableAppearances;
							if (ThemeDialog.ShowConfigControl(ctl, title) == DialogResult.OK)
							{
								editableAppearances.Accept();
							}
							else
							{
								editableAppearances.Cancel();
							}
						}
						ctl.Appearances = null;
					}
					else
					{
						AppUtils.Logger.Warn("EditableAppearances konnten nicht estellt werden.");
					}
				}
			}
		}

		#endregion

		private static AppearancesControl instance = new AppearancesControl();
	}
}
