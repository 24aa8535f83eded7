namespace MarketManager.Ui.Addin.Controls.Contribution
{
    using Infragistics.Win;
    using Infragistics.Win.UltraWinTabControl;

    partial class ContributionControl
    {
        #region Komponenten-Designer-generierter Code


        /// <summary> 
        /// Vom Komponenten-Designer benötigte Methode - nicht mit einem Code-Editor ändern.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContributionControl));
            Appearance appearance1 = new Appearance();
            Appearance appearance2 = new Appearance();
            UltraTab ultraTab1 = new UltraTab();
            UltraTab ultraTab2 = new UltraTab();
            UltraTab ultraTab3 = new UltraTab();
            UltraTab ultraTab4 = new UltraTab();
            TB_PAGES = new UltraTabPageControl();
            this.pageContributionControl2 = new MarketManager.Ui.Addin.Controls.Contribution.PageContributionControl();
            this.TB_QUOTES = new UltraTabPageControl();
            this.TB_STATE = new UltraTabPageControl();
            this.TB_SETTINGS = new UltraTabPageControl();
            this.TabControl = new UltraTabControl();
            this.ultraTabSharedControlsPage1 = new UltraTabSharedControlsPage();
            this.TB_PAGES.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).BeginInit();
            this.TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // TB_PAGES
            // 
            this.TB_PAGES.AccessibleDescription = null;
            this.TB_PAGES.AccessibleName = null;
            resources.ApplyResources(this.TB_PAGES, "TB_PAGES");
            this.TB_PAGES.Controls.Add(this.pageContributionControl2);
            this.TB_PAGES.Font = null;
            this.TB_PAGES.Name = "TB_PAGES";
            // 
            // pageContributionControl2
            // 
            this.pageContributionControl2.AccessibleDescription = null;
            this.pageContributionControl2.AccessibleName = null;
            resources.ApplyResources(this.pageContributionControl2, "pageContributionControl2");
            this.pageContributionControl2.BackColor = global::System.Drawing.Color.White;
            this.pageContributionControl2.BackgroundImage = null;
            this.pageContributionControl2.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.pageContributionControl2.Name = "pageContributionControl2";
            // 
            // TB_QUOTES
            // 
            this.TB_QUOTES.AccessibleDescription = null;
            this.TB_QUOTES.AccessibleName = null;
            resources.ApplyResources(this.TB_QUOTES, "TB_QUOTES");
            this.TB_QUOTES.Font = null;
            this.TB_QUOTES.Name = "TB_QUOTES";
            // 
            // TB_STATE
            // 
            this.TB_STATE.AccessibleDescription = null;
            this.TB_STATE.AccessibleName = null;
            resources.ApplyResources(this.TB_STATE, "TB_STATE");
            this.TB_STATE.Font = null;
            this.TB_STATE.Name = "TB_STATE";
            // 
            // TB_SETTINGS
            // 
            this.TB_SETTINGS.AccessibleDescription = null;
            this.TB_SETTINGS.AccessibleName = null;
            resources.ApplyResources(this.TB_SETTINGS, "TB_SETTINGS");
            this.TB_SETTINGS.Font = null;
            this.TB_SETTINGS.Name = "TB_SETTINGS";
            // 
            // TabControl
            // 
            this.TabControl.AccessibleDescription = null;
            this.TabControl.AccessibleName = null;
            resources.ApplyResources(this.TabControl, "TabControl");
            this.TabControl.BackgroundImage = null;
            appearance1.BackColor = global::System.Drawing.Color.White;
            resources.ApplyResources(appearance1, "appearance1");
            this.TabControl.ClientAreaAppearance = appearance1;
            this.TabControl.Controls.Add(this.ultraTabSharedControlsPage1);
            this.TabControl.Controls.Add(this.TB_PAGES);
            this.TabControl.Controls.Add(this.TB_QUOTES);
            this.TabControl.Controls.Add(this.TB_STATE);
            this.TabControl.Controls.Add(this.TB_SETTINGS);
            this.TabControl.Font = null;
            this.TabControl.Name = "TabControl";
            appearance2.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(appearance2, "appearance2");
            this.TabControl.SelectedTabAppearance = appearance2;
            this.TabControl.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.TabControl.Style = Infragistics.Win.UltraWinTabControl.UltraTabControlStyle.VisualStudio;
            this.TabControl.TabOrientation = Infragistics.Win.UltraWinTabs.TabOrientation.TopLeft;
            ultraTab1.Key = "TB_PAGES";
            ultraTab1.TabPage = this.TB_PAGES;
            resources.ApplyResources(ultraTab1, "ultraTab1");
            ultraTab2.Key = "TB_QUOTES";
            ultraTab2.TabPage = this.TB_QUOTES;
            resources.ApplyResources(ultraTab2, "ultraTab2");
            ultraTab3.Key = "TB_STATE";
            ultraTab3.TabPage = this.TB_STATE;
            resources.ApplyResources(ultraTab3, "ultraTab3");
            ultraTab4.Key = "TB_SETTINGS";
            ultraTab4.TabPage = this.TB_SETTINGS;
            resources.ApplyResources(ultraTab4, "ultraTab4");
            this.TabControl.Tabs.AddRange(new UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3,
            ultraTab4});
            this.TabControl.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.TabControl.ViewStyle = Infragistics.Win.UltraWinTabControl.ViewStyle.Standard;
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.AccessibleDescription = null;
            this.ultraTabSharedControlsPage1.AccessibleName = null;
            resources.ApplyResources(this.ultraTabSharedControlsPage1, "ultraTabSharedControlsPage1");
            this.ultraTabSharedControlsPage1.Font = null;
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            // 
            // ContributionControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.TabControl);
            this.Name = "ContributionControl";
            this.TB_PAGES.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl)).EndInit();
            this.TabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;

        #endregion
        private UltraTabControl TabControl;
        private UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private UltraTabPageControl TB_PAGES;
        private UltraTabPageControl TB_QUOTES;
        private UltraTabPageControl TB_STATE;
        private UltraTabPageControl TB_SETTINGS;
        private PageContributionControl pageContributionControl2;
    }
}
