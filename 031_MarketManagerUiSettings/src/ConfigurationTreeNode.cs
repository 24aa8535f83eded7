using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Settings.Controls;

namespace MarketManager.Ui.Settings
{
	/// <summary>
	/// A node of the settings dialog's tree that opens one settings page.
	/// </summary>
	public class ConfigurationTreeNode : UltraTreeNode
	{
		private readonly ConfigurationBaseControl page;

		public ConfigurationTreeNode(string text, ConfigurationBaseControl page)
			: base(null, text)
		{
			this.page = page;
		}

		public ConfigurationBaseControl Page
		{
			get { return page; }
		}
	}
}
