/*
 * Lets the user put the request priorities "BeNeLux", "Italy" and "Standard" in order, showing
 * only those the user's permissions allow. The constructor collects the permitted names into
 * permisValues and then calls initializeSettings. That method reads the stored Convensys settings,
 * filters the stored order down to the permitted names and fills the list view. The Up and Down
 * buttons move the selected entry one place. Save joins the keys in their displayed order with
 * commas and persists the result.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using MarketManager.Ui.Settings.Classes;
using static MarketManager.Data.DataCore;
using static MarketManager.Data.DataCore.Permissions;

namespace MarketManager.Ui.Settings.Controls
{
	/// <summary>
	/// Summary description for UIConvensysSettings.
	/// </summary>
	public class ConvensysSettings : ConfigurationBaseControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel lblMaxcountBildAbTaste;
        private Infragistics.Win.UltraWinListView.UltraListView ultraListViewPriorities;
       
        private Infragistics.Win.Misc.UltraButton butDown;
        private Infragistics.Win.Misc.UltraButton butUp;

        /// <summary>
        /// Stays null until initializeSettings finds the settings object; while it is null, Save
        /// does nothing.
        /// </summary>
        private Convensys convensys = null;
        /// <summary>
        /// Must be filled before initializeSettings runs, because that method shows only names
        /// found here.
        /// </summary>
        List<string> permisValues = new List<string>();

        #region class constructors

        public ConvensysSettings(string configName, ConfigurationBaseForm owningForm)
            : base(configName, owningForm)
		{
            InitializeComponent();

            // Each permission adds one name, and "Standard" is added if any one of three
            // permissions is granted.
            if (MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Scout_BeNeLux_View))
                permisValues.Add("BeNeLux");
            if (MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Scout_Italy_View))
                permisValues.Add("Italy");
            if (MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Europe_BasicProduct_Extended)
                || MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Europe_ProProduct_Extended)
                || MainUi.Instance.DataCore.AdditionalPermissions.IsPermissioned(PermissionableFunction.Europe_RankingHederos))
                permisValues.Add("Standard");


            // translate all controls
            Translator.TranslateTextControls(this.Controls, TranslationPrefix);
            // Runs last, after permisValues is complete; calling it earlier would leave the list
            // view empty.
            initializeSettings();
		}

        #endregion

        #region Methods

        private void butUp_Click(object sender, System.EventArgs e)
        {
            // Only the first selected item is moved.
            if (ultraListViewPriorities.SelectedItems.Count > 0)
            {
                int selectedIndex = ultraListViewPriorities.SelectedItems[0].Index;
                Infragistics.Win.UltraWinListView.UltraListViewItem removedItem = ultraListViewPriorities.SelectedItems[0];
                // The top item cannot move up. For example, an item at index 2 is removed and then
                // reinserted at index 1.
                if (selectedIndex > 0)
                {
                    ultraListViewPriorities.Items.RemoveAt(selectedIndex);
                    int newIndex = selectedIndex - 1;
                    newIndex = Math.Max(0, newIndex);

                    ultraListViewPriorities.Items.Insert(newIndex, removedItem);
                    // The moved item is selected again so that repeated clicks keep moving it.
                    ultraListViewPriorities.SelectedItems.Add(removedItem);
                }
            }
        }

        private void butDown_Click(object sender, System.EventArgs e)
        {
            if (ultraListViewPriorities.SelectedItems.Count > 0)
            {
                int selectedIndex = ultraListViewPriorities.SelectedItems[0].Index;
                Infragistics.Win.UltraWinListView.UltraListViewItem removedItem = ultraListViewPriorities.SelectedItems[0];
                // The last item cannot move down. For example, with 3 items, index 0 is removed,
                // leaving 2, and is reinserted at index 1.
                if (selectedIndex < ultraListViewPriorities.Items.Count - 1)
                {
                    ultraListViewPriorities.Items.RemoveAt(selectedIndex);
                    int newIndex = selectedIndex + 1;
                    newIndex = Math.Min(newIndex, ultraListViewPriorities.Items.Count);

                    ultraListViewPriorities.Items.Insert(newIndex, removedItem);
                    ultraListViewPriorities.SelectedItems.Add(removedItem);
                }
            }
        }


        protected override void initializeSettings()
        {
            base.initializeSettings();

            if (SettingsObject.Instance != null)
            {
                // Settings are re-read before the reference is taken, so the object holds the
                // stored values.
                SettingsObject.Instance.ApplicationSettings.Convensys.ReadSettings();
                convensys = SettingsObject.Instance.ApplicationSettings.Convensys;
                List<string> priosToShow = new List<string>();
                if (convensys != null)
                {
                    foreach (string name in permisValues)
                    {
                        // If any permitted name is not found in the stored string, the whole order
                        // is reset to the default "BeNeLux,Italy,Standard".
                        if (!convensys.RequestPriorities.Contains(name))
                            convensys.RequestPriorities = "BeNeLux,Italy,Standard";
                    }
                    // The stored order is kept, and names the user is not permitted to see are
                    // dropped. For example, stored "Standard,Italy,BeNeLux" with only Italy and
                    // Standard permitted shows Standard, then Italy.
                    string[] priosStr = convensys.RequestPriorities.Split(',');
                    foreach (string str in priosStr)
                    {
                        if (permisValues.Contains(str))
                            priosToShow.Add(str);
                    }
                }

                // Cleared before refilling, so calling this method again does not duplicate
                // entries.
                ultraListViewPriorities.Items.Clear();

                foreach (string key in priosToShow)
                {
                    // The item key is the raw name, and the shown text is the translation of
                    // "SETTING_CONVENSYS_" plus that name.
                    ultraListViewPriorities.Items.Add(key, Translator.Translation("SETTING_CONVENSYS_" + key));
                }
            }
        }

        public override void Save()
        {
            if (convensys != null)
            {
                // Keys are joined in displayed order, for example Italy then Standard gives
                // "Italy,Standard". Hidden, non-permitted names are not written back, and an empty
                // list stores an empty string.
                string val = "";
                for (int i = 0; i < ultraListViewPriorities.Items.Count; i++)
                {
                    if (i > 0)
                        val += "," + ultraListViewPriorities.Items[i].Key.ToString();
                    else
                        val += ultraListViewPriorities.Items[i].Key.ToString();
                }
                convensys.RequestPriorities = val;
                // The new order is assigned before this call persists it.
                convensys.SaveSettings();
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only managed resources held in the designer container are released here.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.butDown = new Infragistics.Win.Misc.UltraButton();
            this.butUp = new Infragistics.Win.Misc.UltraButton();
            this.ultraListViewPriorities = new Infragistics.Win.UltraWinListView.UltraListView();
            this.lblMaxcountBildAbTaste = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewPriorities)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Custom;
            this.ultraGroupBox1.ContentPadding.Bottom = 17;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 6;
            this.ultraGroupBox1.Controls.Add(this.butDown);
            this.ultraGroupBox1.Controls.Add(this.butUp);
            this.ultraGroupBox1.Controls.Add(this.ultraListViewPriorities);
            this.ultraGroupBox1.Controls.Add(this.lblMaxcountBildAbTaste);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox1.TabIndex = 8;
            this.ultraGroupBox1.Text = "SETTING_CONVENSYS_GROUPBOX";
            this.ultraGroupBox1.UseAppStyling = false;
            // 
            // butDown
            // 
            this.butDown.Location = new System.Drawing.Point(289, 130);
            this.butDown.Name = "butDown";
            this.butDown.Size = new System.Drawing.Size(100, 24);
            this.butDown.TabIndex = 7;
            this.butDown.Text = "UNIVERSAL.Down";
            this.butDown.Click += new System.EventHandler(this.butDown_Click);
            // 
            // butUp
            // 
            this.butUp.Location = new System.Drawing.Point(289, 84);
            this.butUp.Name = "butUp";
            this.butUp.Size = new System.Drawing.Size(100, 24);
            this.butUp.TabIndex = 6;
            this.butUp.Text = "UNIVERSAL.Up";
            this.butUp.Click += new System.EventHandler(this.butUp_Click);
            // 
            // ultraListViewPriorities
            // 
            this.ultraListViewPriorities.Location = new System.Drawing.Point(17, 45);
            this.ultraListViewPriorities.Name = "ultraListViewPriorities";
            this.ultraListViewPriorities.Size = new System.Drawing.Size(256, 148);
            this.ultraListViewPriorities.TabIndex = 5;
            this.ultraListViewPriorities.Text = "ultraListViewPriorities";
            this.ultraListViewPriorities.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.SingleColumn;
            this.ultraListViewPriorities.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            // 
            // lblMaxcountBildAbTaste
            // 
            appearance1.TextVAlignAsString = "Middle";
            this.lblMaxcountBildAbTaste.Appearance = appearance1;
            this.lblMaxcountBildAbTaste.Location = new System.Drawing.Point(17, 25);
            this.lblMaxcountBildAbTaste.Name = "lblMaxcountBildAbTaste";
            this.lblMaxcountBildAbTaste.Size = new System.Drawing.Size(421, 22);
            this.lblMaxcountBildAbTaste.TabIndex = 4;
            this.lblMaxcountBildAbTaste.Text = "SETTING_CONVENSYS_INFOLABEL";
            this.lblMaxcountBildAbTaste.UseAppStyling = false;
            // 
            // ConvensysSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Name = "ConvensysSettings";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraListViewPriorities)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
	}
}
