/*
 * Hosts one tab per displayable search parameter container, where the user picks which parameters
 * each container shows, then saves or resets that choice. Initialize builds the tabs and, for each
 * container id, keeps three lists: the default list, the stored user list, and an editable copy
 * handed to the tab's ConfigControl. The dialog host then calls ButtonClicked. OK copies each
 * edited list into the stored user list and saves the user config, Default resets the selected
 * tab's copy to the defaults, and Cancel drops the copies. Theme appearance and icons reach only
 * the ConfigControls that exist at Load, so Initialize must run before Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Raldator.Gdi;
using Infragistics.Win.UltraWinTabControl;
using Raldator.Util;
using MarketManager.Ui.Look.Controls;
using MarketManager.Data.Metadata;
using MarketManager.Ui.Look;

namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
	public class DisplayConfigForm : UserControl, IConfigDialogControl
	{
		/// <summary>
		/// Prefix passed to the translator for container ids starting with CERT_INDIVIDUAL; see
		/// GetDisplayText.
		/// </summary>
		private const string translationsPrefix = "SEARCH_DISPLAYCONFIG_";
        private ThemeTabControl tabControl;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl tabPageDummy;
		/// <summary>
		/// Maps each tab's ConfigControl to its container, so the Default button can find the
		/// container id of the selected tab.
		/// </summary>
		private Dictionary<ConfigControl, SearchParameterContainer> containers = new Dictionary<ConfigControl, SearchParameterContainer>();
        /// <summary>
        /// The three dictionaries below are keyed by container id: defaults holds the default
        /// lists, userOrgs the stored user lists that OK overwrites, and userEdits the working
        /// copies the ConfigControls edit.
        /// </summary>
        private Dictionary<string, StringList> defaults = new Dictionary<string, StringList>();
        private Dictionary<string, StringList> userOrgs = new Dictionary<string, StringList>();
        private Dictionary<string, List<string>> userEdits = new Dictionary<string, List<string>>();
        private string buttonOkId = "DisplayConfigForm_OK_Button";
        private string buttonCancelId = "DisplayConfigForm_Cancel_Button";
        private string buttonDefaultId = "DisplayConfigForm_Default_Button";
        private List<ConfigControl> listConfigControls = new List<ConfigControl>();
        private System.ComponentModel.IContainer components = null;

		public DisplayConfigForm()
		{
			InitializeComponent();
            // Removes the designer's size-test tab, so only tabs added by Initialize remain.
            tabControl.Tabs.Clear();
			Text = Translator.Translation("RTS.CONFIGFORM_HEAD_LABEL");
		}

		/// <summary>
		/// First control on the selected tab's page, which Initialize makes the ConfigControl; null
		/// when no tab is selected.
		/// </summary>
		ConfigControl SelectedConfigControl
		{
			get
			{
				UltraTab selectedTab = tabControl.SelectedTab;
				if (selectedTab != null)
				{
					return selectedTab.TabPage.Controls[0] as ConfigControl;
				}
				return null;
			}
		}

        /// <summary>
        /// Ids starting with CERT_INDIVIDUAL are translated with translationsPrefix; every other
        /// container shows its own Text.
        /// </summary>
        private static string GetDisplayText(SearchParameterContainer container)
        {
            if (container.Id.StartsWith("CERT_INDIVIDUAL"))
            {
                return Translator.Translation(container.Id, translationsPrefix);
            }
            return container.Text;
        }

		/// <summary>
		/// Skips head and footer containers, empty ones and those the user lacks permission for. A
		/// null sequence throws ArgumentNullException, and a duplicate id throws from
		/// Dictionary.Add.
		/// </summary>
		internal void Initialize(IEnumerable<SearchParameterContainer> containers, SearchParameterContainer selectedContainer)
		{
			if (containers == null)
			{
				throw new ArgumentNullException("containers");
			}
			foreach (SearchParameterContainer current in containers)
			{
                bool hasPermission = SearchParameters.HasUserPermission(current.PermissionableFunction);
                if (!current.IsHead && !current.IsFooter && current.Count > 0 && hasPermission)
				{
					string id = current.Id;
                    ConfigControl configControl = new ConfigControl("RTS.UL_AVAIABLE_PARAMETERS", "RTS.UL_SELECTED_PARAMETERS");
                    listConfigControls.Add(configControl);
					UltraTab ultraTab = tabControl.Tabs.Add(id, GetDisplayText(current));
					ultraTab.TabPage.Controls.Add(configControl);
					configControl.Dock = DockStyle.Fill;
					configControl.BackColor = SystemColors.Control;
					StringList displayConfigDefault = SearchParameters.UserConfig.GetDisplayConfigDefault(current.Id);
					StringList displayConfigUser = SearchParameters.UserConfig.GetDisplayConfigUser(current.Id);
					// The control edits this copy, so the stored user list changes only when OK is
					// pressed.
					List<string> value = new List<string>(displayConfigUser);
					defaults.Add(id, displayConfigDefault);
					userOrgs.Add(id, displayConfigUser);
                    userEdits.Add(id, value);
					this.containers.Add(configControl, current);
                    configControl.Initialize(new ConfigControl.DataAdapter(current), value);
					// The tab of the preselected container becomes the active one; if it was
					// skipped above, the selection is left as it is.
					if (current == selectedContainer)
					{
						ultraTab.Selected = true;
					}
				}
			}
		}

		/// <summary>
		/// Shows every container of the given container's parent and preselects the given one.
		/// </summary>
		internal void Initialize(SearchParameterContainer container)
		{
			Initialize(container.Parent.SearchParameterContainer, container);
		}

		/// <summary>
		/// Empties every working list and then drops the dictionary, so no edits remain after OK or
		/// Cancel.
		/// </summary>
		void ClearEdits()
		{
			foreach (List<string> current in userEdits.Values)
			{
				current.Clear();
			}
            userEdits.Clear();
            userEdits = null;
		}

        public void ButtonClicked(string buttonId)
		{
            if (buttonId == buttonOkId)
			{
				// Fill runs before Save so the saved user config holds the edits; ClearEdits comes
				// last because it empties the lists Fill reads.
				foreach (string current in userEdits.Keys)
				{
					List<string> value = userEdits[current];
					StringList stringList;
					if (userOrgs.TryGetValue(current, out stringList))
					{
						stringList.Fill(value);
					}
				}
				SearchParameters.UserConfig.Save();
				ClearEdits();
            }
            else if (buttonId == buttonDefaultId)
			{
				ConfigControl selectedConfigControl = this.SelectedConfigControl;
				if (selectedConfigControl != null)
				{
					SearchParameterContainer searchParameterContainer = containers[selectedConfigControl];
					List<string> value = userEdits[searchParameterContainer.Id];
					// A fresh copy, so later edits on this tab leave the default list unchanged;
					// the control is re-initialized to show it, and the stored user list stays
					// untouched until OK.
					value = new List<string>(defaults[searchParameterContainer.Id]);
					userEdits[searchParameterContainer.Id] = value;
					selectedConfigControl.Initialize(new ConfigControl.DataAdapter(searchParameterContainer), value);
				}
            }
            else if (buttonId == buttonCancelId)
            {
                // userOrgs is not written here, so the stored config keeps its values.
                ClearEdits();
            }
		}

        /// <summary>
        /// Builds new definitions on each read, ordered Default, OK, Cancel; only OK and Cancel
        /// carry a DialogResult.
        /// </summary>
        public ICollection<CustomButtonDefinition> ButtonCollection
        {
            get
            {
                CustomButtonDefinition ButtonOk = new CustomButtonDefinition(buttonOkId, Translator.Translation("UNIVERSAL.OK"), DialogResult.OK);
                CustomButtonDefinition ButtonCancel = new CustomButtonDefinition(buttonCancelId, Translator.Translation("UNIVERSAL.Abbrechen"), DialogResult.Cancel);
                CustomButtonDefinition ButtonDefault = new CustomButtonDefinition(buttonDefaultId, Translator.Translation("RTS.CONFIGFORM_BUT_DEFAULT"));
                                
                return new List<CustomButtonDefinition> { ButtonDefault, ButtonOk, ButtonCancel };
            }
        }


		public void CheckChanged(bool isChecked)
		{
		}

        /// <summary>
        /// Themes each ConfigControl created by Initialize with the dialog appearance and six
        /// search icons.
        /// </summary>
        private void DisplayConfigForm_Load(object sender, EventArgs e)
        {
            foreach (ConfigControl conf in listConfigControls)
            {
                IConfigAppearance app = (IConfigAppearance)MainUi.Instance.ThemeManager.AppearanceManager.GetAppearance<DialogConfigAppearance>();
                Image imageDeleteSelected = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_DELETE_SELECTED);
                Image imageDeleteAll = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_DELETE_ALL);
                Image imageDown = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_DOWN);
                Image imageUp = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_UP);
                Image imageInsertSelected = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_INSERT_SELECTED);
                Image imageInsertAll = ThemeDialog.GetImage<DisplayConfigForm>(this, ImageId.ICON_SEARCH_INSERT_ALL);
                
                conf.UpdateAppearanceInformations(app, imageDeleteSelected, imageDeleteAll, imageDown, imageUp, imageInsertSelected, imageInsertAll);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The ConfigControls sit in tab page Controls collections, which base.Dispose handles;
            // here only the list is released.
            if (listConfigControls != null)
            {
                listConfigControls.Clear();
                listConfigControls = null;
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            UltraTab ultraTab1 = new UltraTab();
            tabPageDummy = new UltraTabPageControl();
            tabControl = new ThemeTabControl();
            ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            ((System.ComponentModel.ISupportInitialize)(tabControl)).BeginInit();
            tabControl.SuspendLayout();
            SuspendLayout();
            // 
            // tabPageDummy
            // 
            tabPageDummy.Location = new System.Drawing.Point(1, 23);
            tabPageDummy.Name = "tabPageDummy";
            tabPageDummy.Size = new System.Drawing.Size(377, 273);
            // 
            // tabControl
            // 
            tabControl.Controls.Add(ultraTabSharedControlsPage1);
            tabControl.Controls.Add(tabPageDummy);
            tabControl.Location = new System.Drawing.Point(0, 0);
            tabControl.Name = "tabControl";
            tabControl.SharedControlsPage = ultraTabSharedControlsPage1;
            tabControl.Size = new System.Drawing.Size(381, 299);
            tabControl.TabIndex = 0;
            ultraTab1.TabPage = tabPageDummy;
            ultraTab1.Text = "Dummy fuer Groessentest etc.";
            tabControl.Tabs.AddRange(new UltraTab[] {
            ultraTab1});
            // 
            // ultraTabSharedControlsPage1
            // 
            ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            ultraTabSharedControlsPage1.Size = new System.Drawing.Size(377, 273);
            // 
            // DisplayConfigForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tabControl);
            Name = "DisplayConfigForm";
            Size = new System.Drawing.Size(381, 299);
            Load += new System.EventHandler(this.DisplayConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(tabControl)).EndInit();
            tabControl.ResumeLayout(false);
            ResumeLayout(false);
           
        }
    }
}
