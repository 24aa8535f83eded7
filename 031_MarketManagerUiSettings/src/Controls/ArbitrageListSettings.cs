/*
 * Lets the user choose which exchanges belong to the arbitrage list, using a control that shows
 * all available exchanges beside the selected ones. The constructor builds the child controls,
 * translates them and then calls InitializeLists. InitializeLists turns the field server's
 * exchange names into list items and reads the stored selection from an ArbitrageList object. It
 * hands both collections to configControl1. Save reads the selected items back out of
 * configControl1 and stores their keys through the same ArbitrageList object.
 */
using MarketManager.Core;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Settings.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarketManager.Ui.Settings.Controls
{
    /// <summary>
    /// ArbitrageListSettings - Einstellungen der ArbitrageArbitrageListSettings
    /// </summary>
    public class ArbitrageListSettings : ConfigurationBaseControl
    {
        private MarketManager.Ui.SortAddRemoveLists.ConfigControl configControl1;
        private MarketManager.Ui.Look.Controls.ThemeGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        private System.Windows.Forms.ImageList imageList1;

        // our very own List settings object
        ArbitrageList arbitrageListSettings = new ArbitrageList();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor for form designer use only!!
        /// </summary>
        public ArbitrageListSettings()
        {
        }

        /// <summary>
        /// Class Constructor.
        /// </summary>
        public ArbitrageListSettings(string configName, ConfigurationBaseForm owningForm) : base(configName, owningForm)
        {
            // Must run before InitializeLists, because it creates configControl1, which
            // InitializeLists fills.
            this.InitializeComponent();

            // translate all controls
            Translator.TranslateComponent(this);

            InitializeLists();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The hint label's image is looked up from the owning form's theme when the control
            // loads.
            this.ultraLabel2.Appearance.Image = MarketManager.Ui.Look.Controls.ThemeDialog.GetImage(this.OwningForm, ImageId.PowerSelector);
        }

        /// <summary>
        /// (Re-) Settings for ArbitrageLists
        /// </summary>
        private void InitializeLists()
        {
            // All possible exchanges
            Dictionary<string, string> exchangeDic = MainUi.Instance.DataCore.FieldServer.GetExchangeNames();

            // Each exchange becomes an item made of its dictionary key, a running index and the
            // mapped display name.
            MarketManager.Ui.SortAddRemoveLists.ListItemCollection allExchangeList = new MarketManager.Ui.SortAddRemoveLists.ListItemCollection();

            // Indexes follow the dictionary's enumeration order, so they are assigned before the
            // sort below.
            int index = 0;

            foreach (string key in exchangeDic.Keys)
            {
                allExchangeList.Add(new MarketManager.Ui.SortAddRemoveLists.ListItem(key, index, exchangeDic[key]));
                index++;
            }

            // Sorting happens after the indexes are set, so each item keeps the index of its
            // original position.
            allExchangeList.SortByName(true);

            // fill up the List
            arbitrageListSettings.ReadSettings();

            MarketManager.Ui.SortAddRemoveLists.ListItemCollection selectedExchangeList = new MarketManager.Ui.SortAddRemoveLists.ListItemCollection();

            #region selected Exchanges
            // With no stored selection, the selected list stays empty.
            if (arbitrageListSettings.SelectedExchanges != null)
            {
                // Display selected exchanges
                foreach (string exchange in arbitrageListSettings.SelectedExchanges)
                {
                    // Stored keys that are no longer among the exchanges are skipped, so the next
                    // Save drops them.
                    if (allExchangeList[exchange] != null)
                        selectedExchangeList.Add(allExchangeList[exchange]);
                }
            }
            #endregion

            // The selected items are the same objects that appear in the full list.
            this.configControl1.Initialize(allExchangeList, selectedExchangeList);
        }

        /// <summary>
        /// Save settings
        /// </summary>
        public override void Save()
        {
            if (arbitrageListSettings != null)
            {
                // An empty selection stores an empty list rather than null.
                List<string> s = new List<string>();

                // Selected items 
                foreach (MarketManager.Ui.SortAddRemoveLists.ListItem i in this.configControl1.GetSelectedItems())
                {
                    // Only the key is kept; display names are rebuilt from the field server on the
                    // next load.
                    s.Add(i.Key);
                }

                arbitrageListSettings.SelectedExchanges = s;

                // The new selection is written to the ArbitrageList object before this call
                // persists it.
                arbitrageListSettings.SaveSettings();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed resources held in the designer container are released here.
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
            this.components = new System.ComponentModel.Container();
            this.configControl1 = new MarketManager.Ui.SortAddRemoveLists.ConfigControl();
            this.ultraGroupBox1 = new MarketManager.Ui.Look.Controls.ThemeGroupBox();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // configControl1
            //             
            this.configControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.configControl1.Location = new System.Drawing.Point(17, 49);
            this.configControl1.Name = "configControl1";
            this.configControl1.Size = new System.Drawing.Size(570, 284);
            this.configControl1.TabIndex = 1;
            // 
            // ultraGroupBox1
            // 
            this.ultraGroupBox1.Border = MarketManager.Ui.Look.Controls.GroupBoxBorder.Custom;
            this.ultraGroupBox1.ContentPadding.Bottom = 17;
            this.ultraGroupBox1.ContentPadding.Left = 11;
            this.ultraGroupBox1.ContentPadding.Right = 11;
            this.ultraGroupBox1.ContentPadding.Top = 6;
            this.ultraGroupBox1.Controls.Add(this.ultraLabel2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel1);
            this.ultraGroupBox1.Controls.Add(this.configControl1);
            this.ultraGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraGroupBox1.Location = new System.Drawing.Point(5, 5);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.Size = new System.Drawing.Size(604, 422);
            this.ultraGroupBox1.TabIndex = 1;
            this.ultraGroupBox1.Text = "ARBITRAGE.ListSettings_TEXT1";
            this.ultraGroupBox1.UseAppStyling = false;
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel2.ImageList = this.imageList1;
            this.ultraLabel2.ImageSize = new System.Drawing.Size(28, 28);
            this.ultraLabel2.Location = new System.Drawing.Point(17, 339);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(570, 46);
            this.ultraLabel2.TabIndex = 2;
            this.ultraLabel2.Text = "ARBITRAGE.ListSettings_TEXT3";
            this.ultraLabel2.UseAppStyling = false;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(28, 28);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ultraLabel1.Location = new System.Drawing.Point(17, 25);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(553, 23);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "ARBITRAGE.ListSettings_TEXT2";
            this.ultraLabel1.UseAppStyling = false;
            // 
            // ArbitrageListSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraGroupBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ArbitrageListSettings";
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }

}
