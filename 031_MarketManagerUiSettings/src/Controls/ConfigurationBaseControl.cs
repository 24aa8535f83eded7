using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Base of the pages of the settings dialog (ConfigurationBaseForm): a page reads its values
	/// in initializeSettings and writes them back in Save, which the dialog calls for every page
	/// when the user confirms.
	/// </summary>
	public class ConfigurationBaseControl : UserControl
	{
		private readonly ConfigurationBaseForm owningForm;

		/// <summary>
		/// For the pages' designer constructors.
		/// </summary>
		public ConfigurationBaseControl()
		{
		}

		public ConfigurationBaseControl(string configName, ConfigurationBaseForm owningForm)
		{
			this.owningForm = owningForm;
			this.Name = configName;
			this.Padding = new Padding(5);
		}

		/// <summary>
		/// The dialog that shows this page, or null.
		/// </summary>
		protected ConfigurationBaseForm OwningForm
		{
			get { return owningForm; }
		}

		/// <summary>
		/// Prefix of the translation keys of the pages' texts.
		/// </summary>
		protected string TranslationPrefix
		{
			get { return "SETTINGS."; }
		}

		protected virtual void initializeSettings()
		{
		}

		public virtual void Save()
		{
		}
	}
}
