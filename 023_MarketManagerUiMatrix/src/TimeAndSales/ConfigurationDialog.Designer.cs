using System.Windows.Forms;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Matrix.DynamicDialogs;
namespace MarketManager.Ui.Matrix.TimeAndSales
{
    partial class ConfigurationDialog
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            Infragistics.Win.UltraWinTabControl.UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.themeTabControl1 = new MarketManager.Ui.Look.Controls.ThemeTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            ((System.ComponentModel.ISupportInitialize)(this.themeTabControl1)).BeginInit();
            this.themeTabControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(602, 70);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(602, 70);
            // 
            // themeTabControl1
            // 
            this.themeTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.themeTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.themeTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.themeTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.themeTabControl1.Location = new System.Drawing.Point(0, 0);
            this.themeTabControl1.Name = "themeTabControl1";
            this.themeTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.themeTabControl1.ShowThemeTabListButton = false;
            this.themeTabControl1.Size = new System.Drawing.Size(606, 96);
            this.themeTabControl1.TabIndex = 0;
            // 
            // ultraTab1
            // 
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "UNIVERSAL.Allgemein";
            // 
            // ultraTab2
            // 
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "TimesAndSalesPeriodDialog_Zeitspanne";
            this.themeTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(602, 70);
            // 
            // ConfigurationDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.themeTabControl1);
            this.Name = "ConfigurationDialog";
            this.Size = new System.Drawing.Size(606, 96);
            ((System.ComponentModel.ISupportInitialize)(this.themeTabControl1)).EndInit();
            this.themeTabControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private PeriodDialog periodDialog1;
        private DynamicDialogControl dynamicDialogControl1;
        private ThemeTabControl themeTabControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
    }
}
