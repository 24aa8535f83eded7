/*
 * Lets a user edit a local copy of the contribution settings, a typed DataSet, and write it back
 * to an IContributionStore. Setting Store copies the store's settings into the designer-created
 * dataset and subscribes to the store's change event, which reloads that copy each time it fires.
 * Bound editors change the current settings row and its related fail-reaction row, and each edit
 * enables the Save button. Saving commits pending edits and passes the dataset to the store's
 * Settings.Update. New rows get generated names, and checking Active clears Active on the other
 * configurations.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using MarketManager.Data.Contribution.Settings;
using System.Data;
using MarketManager.Data.Contribution.Interfaces;

namespace MarketManager.Data.Contribution.Controls
{
    public  class ContributionConfigurationsPanel : UserControl, MarketManager.Data.Contribution.Controls.Interfaces.IContributionControl
    {
        /// <summary>
        /// Null until Store is assigned, and Save does nothing while it stays null.
        /// </summary>
        private IContributionStore m_contributionStore = null;
        
        public ContributionConfigurationsPanel()
        {
            InitializeComponent();

            // Runs for every new settings row, including rows from the navigator's add button, so
            // each one gets generated names and a fail-reaction row before it is shown.
            this.contributionSettings.Settings.TableNewRow += new DataTableNewRowEventHandler(Settings_TableNewRow);
        }

        /// <summary>
        /// The row count is read before the new row is added, so it equals the number of existing
        /// configurations. The first one becomes DEFAULT / FR_DEFAULT, and with two existing rows
        /// the next becomes CONFIGURATION-2 / FR_DEFAULT-2, unless a name with that number is taken.
        /// </summary>
        private void Settings_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {
            int numberOfConfigurations = contributionSettings.Settings.Rows.Count;
            string newConfigurationName = string.Empty;
            string newFailReactionName = string.Empty;
            if ( numberOfConfigurations == 0 )
            {
                newConfigurationName = "DEFAULT";
                newFailReactionName = "FR_DEFAULT";
            }
            else
            {
                // Raises the suffix until both names are free, so a configuration and its fail
                // reaction always share a number. With two rows where CONFIGURATION-2 exists, the
                // loop tries 3; if FR_DEFAULT-3 also exists, it stops at 4.
                while ( contributionSettings.Settings.Select("Name = 'CONFIGURATION-" + numberOfConfigurations + "'").Length > 0 ||
                        contributionSettings.FailReaction.Select("Name = 'FR_DEFAULT-" + numberOfConfigurations + "'").Length > 0 )
                {
                    numberOfConfigurations++;
                }
                newConfigurationName = "CONFIGURATION-" + numberOfConfigurations;
                newFailReactionName = "FR_DEFAULT" + "-" + numberOfConfigurations;
            }
            (e.Row as ContributionSettings.SettingsRow).Name = newConfigurationName;
            (e.Row as ContributionSettings.SettingsRow).FailReaction = newFailReactionName;

            // Adds the fail-reaction row named in the settings row's FailReaction column, so the
            // Settings_FailReaction relation that feeds failReactionBindingSource1 finds a parent
            // row.
            ContributionSettings.FailReactionRow failReactionRow = contributionSettings.FailReaction.NewFailReactionRow();
            failReactionRow.Name = newFailReactionName;
            contributionSettings.FailReaction.AddFailReactionRow(failReactionRow);
        }

        /// <summary>
        /// The setter replaces the contents of the existing dataset instead of the instance, so
        /// both binding sources and every bound editor keep pointing at the same object. A null
        /// value is ignored and the current data stays.
        /// </summary>
        private  ContributionSettings Settings
        {
           get
           {
                return contributionSettings;
           }
           set
           {
                if (value != null)
                {
                    // Binding is suspended while the dataset is cleared and merged, then resumed
                    // so the bound controls read the merged rows.
                    settingsBindingSource.SuspendBinding();
                    contributionSettings.Clear();
                    contributionSettings.Merge(value as DataSet);
                    settingsBindingSource.ResumeBinding();
                }
              }
        }

        public  IContributionStore Store
        {
            get
            {
                return m_contributionStore;
            }
            set
            {
                // Detaches from the previous store so its change events no longer reload this
                // panel.
                if (m_contributionStore != null)
                {
                    m_contributionStore.ConfigurationChangedEvent -= m_contributionStore_ConfigurationChangedEvent;
                }
                m_contributionStore = value;
                if (value != null)
                {
                    // Loads the store's settings before subscribing.
                    this.Settings = value.Settings;
                    // Removing before adding keeps this panel's handler on the store at most once,
                    // even if the same store is assigned again.
                    m_contributionStore.ConfigurationChangedEvent -= m_contributionStore_ConfigurationChangedEvent;
                    m_contributionStore.ConfigurationChangedEvent += m_contributionStore_ConfigurationChangedEvent;
                }
            }
        }

        /// <summary>
        /// Replaces the whole local dataset with the store's settings, so any unsaved edits in the
        /// panel are discarded.
        /// </summary>
        private void m_contributionStore_ConfigurationChangedEvent(object sender, ContributionStoreConfigurationChangedEventArgs e)
        {
            this.Settings = e.Settings;
        }

        /// <summary>
        /// Only adds, changes and deletions in the settings list enable Save; other list change
        /// types leave it as it is.
        /// </summary>
        private void settingsBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            if ( e.ListChangedType == ListChangedType.ItemAdded || 
                 e.ListChangedType == ListChangedType.ItemChanged ||
                 e.ListChangedType == ListChangedType.ItemDeleted )
            {
                settingsBindingNavigatorSaveItem.Enabled = true;
            }            
        }

        /// <summary>
        /// Allows only one active configuration. When Active is checked on the current row, every
        /// other row whose Name differs is set inactive. Deleted rows are skipped because reading
        /// fields of a deleted DataRow throws.
        /// </summary>
        private void activeCheckEdit_Properties_CheckedChanged(object sender, EventArgs e)
        {
            if ( CB_ACTIVE.Checked &&
                 settingsBindingSource.Current as DataRowView != null &&
                 (settingsBindingSource.Current as DataRowView).Row as ContributionSettings.SettingsRow != null )
            {
                string activeConfigurationName = ((settingsBindingSource.Current as DataRowView).Row as ContributionSettings.SettingsRow).Name;
                if ( this.Settings != null )
                {
                    foreach ( ContributionSettings.SettingsRow row in this.Settings.Settings.Rows )
                    {
                        if ( row.RowState == DataRowState.Deleted )
                        {
                            continue;
                        }
                        if ( ! row.Name.Equals(activeConfigurationName) )
                        {
                            row.Active = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// EndEdit on both binding sources writes pending editor values into the rows before the
        /// dataset goes to the store. Save is disabled again only after Update returns, so it stays
        /// enabled if Update throws.
        /// </summary>
        private void settingsBindingNavigatorSaveItem_Click(object sender, EventArgs e)
        {
            if ( m_contributionStore != null && this.Settings != null)
            {
                this.settingsBindingSource.EndEdit();
                this.failReactionBindingSource1.EndEdit();
                this.m_contributionStore.Settings.Update(this.Settings);
                this.settingsBindingNavigatorSaveItem.Enabled = false;
            }
        }

        /// <summary>
        /// CurrentItemChanged also fires when the navigator moves to another row, so moving between
        /// rows enables Save as well.
        /// </summary>
        private void settingsBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            settingsBindingNavigatorSaveItem.Enabled = true;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The only dataset instance the panel binds to. The Settings setter refills it and never
        /// swaps it.
        /// </summary>
        private ContributionSettings contributionSettings;
        private BindingSource settingsBindingSource;
        private BindingNavigator settingsBindingNavigator;
        private ToolStripButton bindingNavigatorAddNewItem;
        /// <summary>
        /// Bound to the Active column. Its CheckedChanged handler keeps the other configurations
        /// inactive.
        /// </summary>
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor CB_ACTIVE;
        private ToolStripLabel bindingNavigatorCountItem;
        private ToolStripButton bindingNavigatorDeleteItem;
        private ToolStripButton bindingNavigatorMoveFirstItem;
        private ToolStripButton bindingNavigatorMovePreviousItem;
        private ToolStripSeparator bindingNavigatorSeparator;
        private ToolStripTextBox bindingNavigatorPositionItem;
        private ToolStripSeparator bindingNavigatorSeparator1;
        private ToolStripButton bindingNavigatorMoveNextItem;
        private ToolStripButton bindingNavigatorMoveLastItem;
        private ToolStripSeparator bindingNavigatorSeparator2;
        private ToolStripButton settingsBindingNavigatorSaveItem;
        /// <summary>
        /// Bound through settingsBindingSource and the Settings_FailReaction relation, so it
        /// follows the current settings row. The three fail-reaction check editors read from it.
        /// </summary>
        private BindingSource failReactionBindingSource1;
        private Infragistics.Win.Misc.UltraGroupBox G_AGGREGATION;
        private Infragistics.Win.UltraWinEditors.UltraTextEditor ultraTextEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel2;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor1;
        private Infragistics.Win.Misc.UltraLabel ultraLabel3;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor4;
        private Infragistics.Win.Misc.UltraLabel ultraLabel6;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor3;
        private Infragistics.Win.Misc.UltraLabel ultraLabel5;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel4;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox3;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox4;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor5;
        private Infragistics.Win.Misc.UltraLabel ultraLabel10;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor6;
        private Infragistics.Win.Misc.UltraLabel ultraLabel12;
        private Infragistics.Win.Misc.UltraLabel ultraLabel13;
        protected internal Infragistics.Win.UltraWinEditors.UltraCheckEditor ultraCheckEditor7;
        private Infragistics.Win.Misc.UltraLabel ultraLabel14;
        /// <summary>
        /// Bound to QuoteStateInterval and limited to 1–60.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ultraNumericEditor1;
        /// <summary>
        /// Bound to QuoteSessionTimeout and limited to 60–600.
        /// </summary>
        private Infragistics.Win.UltraWinEditors.UltraNumericEditor ultraNumericEditor2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel15;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Detaches from the store so it no longer calls into a disposed panel.
            if ( m_contributionStore != null )
            {
                m_contributionStore.ConfigurationChangedEvent -= m_contributionStore_ConfigurationChangedEvent;
            }
            // A new delegate for the same instance and method removes the handler added in the
            // constructor.
            this.contributionSettings.Settings.TableNewRow -= new DataTableNewRowEventHandler(Settings_TableNewRow);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributionConfigurationsPanel));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton spinEditorButton1 = new Infragistics.Win.UltraWinEditors.SpinEditorButton();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinEditors.SpinEditorButton spinEditorButton2 = new Infragistics.Win.UltraWinEditors.SpinEditorButton();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            this.settingsBindingNavigator = new System.Windows.Forms.BindingNavigator(this.components);
            this.bindingNavigatorAddNewItem = new System.Windows.Forms.ToolStripButton();
            this.settingsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.contributionSettings = new MarketManager.Data.Contribution.Settings.ContributionSettings();
            this.bindingNavigatorCountItem = new System.Windows.Forms.ToolStripLabel();
            this.bindingNavigatorDeleteItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveFirstItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMovePreviousItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorPositionItem = new System.Windows.Forms.ToolStripTextBox();
            this.bindingNavigatorSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bindingNavigatorMoveNextItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorMoveLastItem = new System.Windows.Forms.ToolStripButton();
            this.bindingNavigatorSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsBindingNavigatorSaveItem = new System.Windows.Forms.ToolStripButton();
            this.failReactionBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.G_AGGREGATION = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraCheckEditor1 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
            this.CB_ACTIVE = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraTextEditor1 = new Infragistics.Win.UltraWinEditors.UltraTextEditor();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraCheckEditor4 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel6 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCheckEditor3 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel5 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCheckEditor2 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel4 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox3 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraCheckEditor7 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel13 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCheckEditor6 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel12 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraCheckEditor5 = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.ultraLabel10 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraGroupBox4 = new Infragistics.Win.Misc.UltraGroupBox();
            this.ultraNumericEditor2 = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel15 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraNumericEditor1 = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
            this.ultraLabel14 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingNavigator)).BeginInit();
            this.settingsBindingNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contributionSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.failReactionBindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_AGGREGATION)).BeginInit();
            this.G_AGGREGATION.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ACTIVE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).BeginInit();
            this.ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).BeginInit();
            this.ultraGroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).BeginInit();
            this.ultraGroupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNumericEditor2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNumericEditor1)).BeginInit();
            this.SuspendLayout();
            // 
            // settingsBindingNavigator
            // 
            resources.ApplyResources(this.settingsBindingNavigator, "settingsBindingNavigator");
            this.settingsBindingNavigator.AddNewItem = this.bindingNavigatorAddNewItem;
            this.settingsBindingNavigator.BindingSource = this.settingsBindingSource;
            this.settingsBindingNavigator.CountItem = this.bindingNavigatorCountItem;
            this.settingsBindingNavigator.DeleteItem = this.bindingNavigatorDeleteItem;
            this.settingsBindingNavigator.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.settingsBindingNavigator.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bindingNavigatorMoveFirstItem,
            this.bindingNavigatorMovePreviousItem,
            this.bindingNavigatorSeparator,
            this.bindingNavigatorPositionItem,
            this.bindingNavigatorCountItem,
            this.bindingNavigatorSeparator1,
            this.bindingNavigatorMoveNextItem,
            this.bindingNavigatorMoveLastItem,
            this.bindingNavigatorSeparator2,
            this.bindingNavigatorAddNewItem,
            this.bindingNavigatorDeleteItem,
            this.settingsBindingNavigatorSaveItem});
            this.settingsBindingNavigator.MoveFirstItem = this.bindingNavigatorMoveFirstItem;
            this.settingsBindingNavigator.MoveLastItem = this.bindingNavigatorMoveLastItem;
            this.settingsBindingNavigator.MoveNextItem = this.bindingNavigatorMoveNextItem;
            this.settingsBindingNavigator.MovePreviousItem = this.bindingNavigatorMovePreviousItem;
            this.settingsBindingNavigator.Name = "settingsBindingNavigator";
            this.settingsBindingNavigator.PositionItem = this.bindingNavigatorPositionItem;
            // 
            // bindingNavigatorAddNewItem
            // 
            resources.ApplyResources(this.bindingNavigatorAddNewItem, "bindingNavigatorAddNewItem");
            this.bindingNavigatorAddNewItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorAddNewItem.Name = "bindingNavigatorAddNewItem";
            // 
            // settingsBindingSource
            // 
            this.settingsBindingSource.DataMember = "Settings";
            this.settingsBindingSource.DataSource = this.contributionSettings;
            this.settingsBindingSource.Sort = "Name";
            this.settingsBindingSource.CurrentItemChanged += new System.EventHandler(this.settingsBindingSource_CurrentItemChanged);
            this.settingsBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.settingsBindingSource_ListChanged);
            // 
            // contributionSettings
            // 
            this.contributionSettings.DataSetName = "ContributionSettings";
            this.contributionSettings.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // bindingNavigatorCountItem
            // 
            resources.ApplyResources(this.bindingNavigatorCountItem, "bindingNavigatorCountItem");
            this.bindingNavigatorCountItem.Name = "bindingNavigatorCountItem";
            // 
            // bindingNavigatorDeleteItem
            // 
            resources.ApplyResources(this.bindingNavigatorDeleteItem, "bindingNavigatorDeleteItem");
            this.bindingNavigatorDeleteItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorDeleteItem.Name = "bindingNavigatorDeleteItem";
            // 
            // bindingNavigatorMoveFirstItem
            // 
            resources.ApplyResources(this.bindingNavigatorMoveFirstItem, "bindingNavigatorMoveFirstItem");
            this.bindingNavigatorMoveFirstItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveFirstItem.Name = "bindingNavigatorMoveFirstItem";
            // 
            // bindingNavigatorMovePreviousItem
            // 
            resources.ApplyResources(this.bindingNavigatorMovePreviousItem, "bindingNavigatorMovePreviousItem");
            this.bindingNavigatorMovePreviousItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMovePreviousItem.Name = "bindingNavigatorMovePreviousItem";
            // 
            // bindingNavigatorSeparator
            // 
            resources.ApplyResources(this.bindingNavigatorSeparator, "bindingNavigatorSeparator");
            this.bindingNavigatorSeparator.Name = "bindingNavigatorSeparator";
            // 
            // bindingNavigatorPositionItem
            // 
            resources.ApplyResources(this.bindingNavigatorPositionItem, "bindingNavigatorPositionItem");
            this.bindingNavigatorPositionItem.Name = "bindingNavigatorPositionItem";
            // 
            // bindingNavigatorSeparator1
            // 
            resources.ApplyResources(this.bindingNavigatorSeparator1, "bindingNavigatorSeparator1");
            this.bindingNavigatorSeparator1.Name = "bindingNavigatorSeparator1";
            // 
            // bindingNavigatorMoveNextItem
            // 
            resources.ApplyResources(this.bindingNavigatorMoveNextItem, "bindingNavigatorMoveNextItem");
            this.bindingNavigatorMoveNextItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveNextItem.Name = "bindingNavigatorMoveNextItem";
            // 
            // bindingNavigatorMoveLastItem
            // 
            resources.ApplyResources(this.bindingNavigatorMoveLastItem, "bindingNavigatorMoveLastItem");
            this.bindingNavigatorMoveLastItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.bindingNavigatorMoveLastItem.Name = "bindingNavigatorMoveLastItem";
            // 
            // bindingNavigatorSeparator2
            // 
            resources.ApplyResources(this.bindingNavigatorSeparator2, "bindingNavigatorSeparator2");
            this.bindingNavigatorSeparator2.Name = "bindingNavigatorSeparator2";
            // 
            // settingsBindingNavigatorSaveItem
            // 
            resources.ApplyResources(this.settingsBindingNavigatorSaveItem, "settingsBindingNavigatorSaveItem");
            this.settingsBindingNavigatorSaveItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.settingsBindingNavigatorSaveItem.Name = "settingsBindingNavigatorSaveItem";
            this.settingsBindingNavigatorSaveItem.Click += new System.EventHandler(this.settingsBindingNavigatorSaveItem_Click);
            // 
            // failReactionBindingSource1
            // 
            this.failReactionBindingSource1.DataMember = "Settings_FailReaction";
            this.failReactionBindingSource1.DataSource = this.settingsBindingSource;
            // 
            // G_AGGREGATION
            // 
            resources.ApplyResources(this.G_AGGREGATION, "G_AGGREGATION");
            this.G_AGGREGATION.Controls.Add(this.ultraCheckEditor1);
            this.G_AGGREGATION.Controls.Add(this.ultraLabel3);
            this.G_AGGREGATION.Controls.Add(this.CB_ACTIVE);
            this.G_AGGREGATION.Controls.Add(this.ultraLabel2);
            this.G_AGGREGATION.Controls.Add(this.ultraTextEditor1);
            this.G_AGGREGATION.Controls.Add(this.ultraLabel1);
            this.G_AGGREGATION.Name = "G_AGGREGATION";
            this.G_AGGREGATION.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ultraCheckEditor1
            // 
            resources.ApplyResources(this.ultraCheckEditor1, "ultraCheckEditor1");
            this.ultraCheckEditor1.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor1.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "InitialStopped", true));
            this.ultraCheckEditor1.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor1.Name = "ultraCheckEditor1";
            this.ultraCheckEditor1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel3
            // 
            resources.ApplyResources(this.ultraLabel3, "ultraLabel3");
            appearance1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance1, "appearance1");
            this.ultraLabel3.Appearance = appearance1;
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // CB_ACTIVE
            // 
            resources.ApplyResources(this.CB_ACTIVE, "CB_ACTIVE");
            this.CB_ACTIVE.BackColor = System.Drawing.Color.Transparent;
            this.CB_ACTIVE.BackColorInternal = System.Drawing.Color.Transparent;
            this.CB_ACTIVE.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "Active", true));
            this.CB_ACTIVE.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.CB_ACTIVE.Name = "CB_ACTIVE";
            this.CB_ACTIVE.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.CB_ACTIVE.CheckedChanged += new System.EventHandler(this.activeCheckEdit_Properties_CheckedChanged);
            // 
            // ultraLabel2
            // 
            resources.ApplyResources(this.ultraLabel2, "ultraLabel2");
            appearance2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance2, "appearance2");
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraTextEditor1
            // 
            resources.ApplyResources(this.ultraTextEditor1, "ultraTextEditor1");
            this.ultraTextEditor1.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.settingsBindingSource, "Name", true));
            this.ultraTextEditor1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraTextEditor1.Name = "ultraTextEditor1";
            this.ultraTextEditor1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel1
            // 
            resources.ApplyResources(this.ultraLabel1, "ultraLabel1");
            appearance3.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance3, "appearance3");
            this.ultraLabel1.Appearance = appearance3;
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraGroupBox1
            // 
            resources.ApplyResources(this.ultraGroupBox1, "ultraGroupBox1");
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor4);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel6);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor3);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel5);
            this.ultraGroupBox1.Controls.Add(this.ultraCheckEditor2);
            this.ultraGroupBox1.Controls.Add(this.ultraLabel4);
            this.ultraGroupBox1.Name = "ultraGroupBox1";
            this.ultraGroupBox1.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ultraCheckEditor4
            // 
            resources.ApplyResources(this.ultraCheckEditor4, "ultraCheckEditor4");
            this.ultraCheckEditor4.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor4.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor4.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "ChainLogging", true));
            this.ultraCheckEditor4.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor4.Name = "ultraCheckEditor4";
            this.ultraCheckEditor4.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel6
            // 
            resources.ApplyResources(this.ultraLabel6, "ultraLabel6");
            appearance4.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance4, "appearance4");
            this.ultraLabel6.Appearance = appearance4;
            this.ultraLabel6.Name = "ultraLabel6";
            this.ultraLabel6.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraCheckEditor3
            // 
            resources.ApplyResources(this.ultraCheckEditor3, "ultraCheckEditor3");
            this.ultraCheckEditor3.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor3.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor3.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "PageLogging", true));
            this.ultraCheckEditor3.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor3.Name = "ultraCheckEditor3";
            this.ultraCheckEditor3.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel5
            // 
            resources.ApplyResources(this.ultraLabel5, "ultraLabel5");
            appearance5.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance5, "appearance5");
            this.ultraLabel5.Appearance = appearance5;
            this.ultraLabel5.Name = "ultraLabel5";
            this.ultraLabel5.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraCheckEditor2
            // 
            resources.ApplyResources(this.ultraCheckEditor2, "ultraCheckEditor2");
            this.ultraCheckEditor2.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor2.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.settingsBindingSource, "QuoteLogging", true));
            this.ultraCheckEditor2.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor2.Name = "ultraCheckEditor2";
            this.ultraCheckEditor2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel4
            // 
            resources.ApplyResources(this.ultraLabel4, "ultraLabel4");
            appearance6.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance6, "appearance6");
            this.ultraLabel4.Appearance = appearance6;
            this.ultraLabel4.Name = "ultraLabel4";
            this.ultraLabel4.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraGroupBox3
            // 
            resources.ApplyResources(this.ultraGroupBox3, "ultraGroupBox3");
            this.ultraGroupBox3.Controls.Add(this.ultraCheckEditor7);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel13);
            this.ultraGroupBox3.Controls.Add(this.ultraCheckEditor6);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel12);
            this.ultraGroupBox3.Controls.Add(this.ultraCheckEditor5);
            this.ultraGroupBox3.Controls.Add(this.ultraLabel10);
            this.ultraGroupBox3.Name = "ultraGroupBox3";
            this.ultraGroupBox3.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ultraCheckEditor7
            // 
            resources.ApplyResources(this.ultraCheckEditor7, "ultraCheckEditor7");
            this.ultraCheckEditor7.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor7.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor7.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.failReactionBindingSource1, "IgnoreInstrumentFieldErrors", true));
            this.ultraCheckEditor7.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor7.Name = "ultraCheckEditor7";
            this.ultraCheckEditor7.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel13
            // 
            resources.ApplyResources(this.ultraLabel13, "ultraLabel13");
            appearance7.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance7, "appearance7");
            this.ultraLabel13.Appearance = appearance7;
            this.ultraLabel13.Name = "ultraLabel13";
            this.ultraLabel13.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraCheckEditor6
            // 
            resources.ApplyResources(this.ultraCheckEditor6, "ultraCheckEditor6");
            this.ultraCheckEditor6.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor6.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor6.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.failReactionBindingSource1, "IgnoreSingleFieldErrors", true));
            this.ultraCheckEditor6.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor6.Name = "ultraCheckEditor6";
            this.ultraCheckEditor6.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel12
            // 
            resources.ApplyResources(this.ultraLabel12, "ultraLabel12");
            appearance8.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance8, "appearance8");
            this.ultraLabel12.Appearance = appearance8;
            this.ultraLabel12.Name = "ultraLabel12";
            this.ultraLabel12.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraCheckEditor5
            // 
            resources.ApplyResources(this.ultraCheckEditor5, "ultraCheckEditor5");
            this.ultraCheckEditor5.BackColor = System.Drawing.Color.Transparent;
            this.ultraCheckEditor5.BackColorInternal = System.Drawing.Color.Transparent;
            this.ultraCheckEditor5.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.failReactionBindingSource1, "StopOnAnyError", true));
            this.ultraCheckEditor5.GlyphInfo = Infragistics.Win.UIElementDrawParams.Office2007CheckBoxGlyphInfo;
            this.ultraCheckEditor5.Name = "ultraCheckEditor5";
            this.ultraCheckEditor5.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel10
            // 
            resources.ApplyResources(this.ultraLabel10, "ultraLabel10");
            appearance9.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance9, "appearance9");
            this.ultraLabel10.Appearance = appearance9;
            this.ultraLabel10.Name = "ultraLabel10";
            this.ultraLabel10.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraGroupBox4
            // 
            resources.ApplyResources(this.ultraGroupBox4, "ultraGroupBox4");
            this.ultraGroupBox4.Controls.Add(this.ultraNumericEditor2);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel15);
            this.ultraGroupBox4.Controls.Add(this.ultraNumericEditor1);
            this.ultraGroupBox4.Controls.Add(this.ultraLabel14);
            this.ultraGroupBox4.Name = "ultraGroupBox4";
            this.ultraGroupBox4.ViewStyle = Infragistics.Win.Misc.GroupBoxViewStyle.Office2007;
            // 
            // ultraNumericEditor2
            // 
            resources.ApplyResources(this.ultraNumericEditor2, "ultraNumericEditor2");
            resources.ApplyResources(spinEditorButton1, "spinEditorButton1");
            this.ultraNumericEditor2.ButtonsRight.Add(spinEditorButton1);
            this.ultraNumericEditor2.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2010;
            this.ultraNumericEditor2.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.settingsBindingSource, "QuoteSessionTimeout", true));
            this.ultraNumericEditor2.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraNumericEditor2.MaxValue = 600;
            this.ultraNumericEditor2.MinValue = 60;
            this.ultraNumericEditor2.Name = "ultraNumericEditor2";
            this.ultraNumericEditor2.PromptChar = ' ';
            this.ultraNumericEditor2.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel15
            // 
            resources.ApplyResources(this.ultraLabel15, "ultraLabel15");
            appearance10.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance10, "appearance10");
            this.ultraLabel15.Appearance = appearance10;
            this.ultraLabel15.Name = "ultraLabel15";
            this.ultraLabel15.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraNumericEditor1
            // 
            resources.ApplyResources(this.ultraNumericEditor1, "ultraNumericEditor1");
            resources.ApplyResources(spinEditorButton2, "spinEditorButton2");
            this.ultraNumericEditor1.ButtonsRight.Add(spinEditorButton2);
            this.ultraNumericEditor1.ButtonStyle = Infragistics.Win.UIElementButtonStyle.VisualStudio2010;
            this.ultraNumericEditor1.DataBindings.Add(new System.Windows.Forms.Binding("Value", this.settingsBindingSource, "QuoteStateInterval", true));
            this.ultraNumericEditor1.DisplayStyle = Infragistics.Win.EmbeddableElementDisplayStyle.Office2007;
            this.ultraNumericEditor1.MaxValue = 60;
            this.ultraNumericEditor1.MinValue = 1;
            this.ultraNumericEditor1.Name = "ultraNumericEditor1";
            this.ultraNumericEditor1.PromptChar = ' ';
            this.ultraNumericEditor1.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ultraLabel14
            // 
            resources.ApplyResources(this.ultraLabel14, "ultraLabel14");
            appearance11.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(appearance11, "appearance11");
            this.ultraLabel14.Appearance = appearance11;
            this.ultraLabel14.Name = "ultraLabel14";
            this.ultraLabel14.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // 
            // ContributionConfigurationsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ultraGroupBox4);
            this.Controls.Add(this.ultraGroupBox3);
            this.Controls.Add(this.ultraGroupBox1);
            this.Controls.Add(this.G_AGGREGATION);
            this.Controls.Add(this.settingsBindingNavigator);
            this.Name = "ContributionConfigurationsPanel";
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingNavigator)).EndInit();
            this.settingsBindingNavigator.ResumeLayout(false);
            this.settingsBindingNavigator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.settingsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contributionSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.failReactionBindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.G_AGGREGATION)).EndInit();
            this.G_AGGREGATION.ResumeLayout(false);
            this.G_AGGREGATION.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CB_ACTIVE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTextEditor1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox1)).EndInit();
            this.ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox3)).EndInit();
            this.ultraGroupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraCheckEditor5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGroupBox4)).EndInit();
            this.ultraGroupBox4.ResumeLayout(false);
            this.ultraGroupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNumericEditor2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraNumericEditor1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
