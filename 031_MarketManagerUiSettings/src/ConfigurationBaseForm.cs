using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTree;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using MarketManager.Ui.Settings.Controls;

namespace MarketManager.Ui.Settings
{
	/// <summary>
	/// The settings dialog's content, shown by ThemeDialog.ShowConfigControl: a tree of settings
	/// pages (ConfigurationTreeNode) on the left and the selected page on the right. OK saves
	/// every page.
	/// </summary>
	public class ConfigurationBaseForm : UserControl, IConfigDialogControl
	{
		private readonly UltraTree optionsTreeView = new UltraTree();
		private readonly Panel pagePanel = new Panel();
		private readonly List<ConfigurationBaseControl> pages = new List<ConfigurationBaseControl>();

		/// <param name="addApplicationNodes">false where the caller adds all nodes itself with AddConfigItem, as the add-in's dialog does.</param>
		public ConfigurationBaseForm(bool addApplicationNodes)
		{
			this.Size = new System.Drawing.Size(820, 460);
			optionsTreeView.Dock = DockStyle.Left;
			optionsTreeView.Width = 200;
			optionsTreeView.AfterSelect += delegate(object sender, SelectEventArgs e)
			{
				if (e.NewSelections.Count > 0)
					ShowPage(e.NewSelections[0] as ConfigurationTreeNode);
			};
			pagePanel.Dock = DockStyle.Fill;
			Controls.Add(pagePanel);
			Controls.Add(optionsTreeView);
		}

		/// <summary>
		/// Name of the application whose settings are shown.
		/// </summary>
		public string ApplicationName { get; set; }

		public UltraTree OptionsTreeView
		{
			get { return optionsTreeView; }
		}

		/// <summary>
		/// Adds a node to the tree; the pages of the node and of its children are shown when
		/// selected and saved on OK.
		/// </summary>
		public void AddConfigItem(UltraTreeNode node)
		{
			optionsTreeView.Nodes.Add(node);
			CollectPages(node);
		}

		private void CollectPages(UltraTreeNode node)
		{
			ConfigurationTreeNode configNode = node as ConfigurationTreeNode;
			if (configNode != null && configNode.Page != null)
				pages.Add(configNode.Page);
			foreach (UltraTreeNode child in node.Nodes)
				CollectPages(child);
		}

		private void ShowPage(ConfigurationTreeNode node)
		{
			if (node == null || node.Page == null) return;
			pagePanel.Controls.Clear();
			node.Page.Dock = DockStyle.Fill;
			pagePanel.Controls.Add(node.Page);
		}

		/// <summary>
		/// Fills the given proxy settings with the stored ones (the user agent among them), then
		/// lets every proxy page write its (unsaved) choices into them.
		/// </summary>
		internal void SetProxy(ref Proxy proxy)
		{
			proxy.ReadSettings();
			foreach (ConfigurationBaseControl page in pages)
			{
				ISetProxy proxyPage = page as ISetProxy;
				if (proxyPage != null)
					proxyPage.SetProxy(ref proxy);
			}
		}

		#region IConfigDialogControl

		public ICollection<CustomButtonDefinition> ButtonCollection
		{
			get { return CustomButtonDefinition.Sets.OkCancel; }
		}

		public void ButtonClicked(string buttonId)
		{
			if (buttonId == CustomButtonDefinition.Ok.Id)
			{
				foreach (ConfigurationBaseControl page in pages)
					page.Save();
			}
		}

		public void CheckChanged(bool isChecked)
		{
		}

		#endregion
	}
}
