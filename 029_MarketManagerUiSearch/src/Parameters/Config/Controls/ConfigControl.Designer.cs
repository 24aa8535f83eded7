namespace MarketManager.Ui.Search.Parameters.Config.Controls
{
  partial class ConfigControl
  {
    /// <summary> 
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Komponenten-Designer generierter Code

    /// <summary> 
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem1 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Sample0", null, null);
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem2 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Sample1", null, null);
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem3 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Sample0", null, null);
            Infragistics.Win.UltraWinListView.UltraListViewItem ultraListViewItem4 = new Infragistics.Win.UltraWinListView.UltraListViewItem("Sample1", null, null);
            this.ultraLabelSelectedParameters = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabelAvaiableParameters = new Infragistics.Win.Misc.UltraLabel();
            this.sortControl = new MarketManager.Ui.Search.Parameters.Config.Controls.SortControl();
            this.addRemoveControl = new MarketManager.Ui.Search.Parameters.Config.Controls.AddRemoveControl();
            this.lvwIn = new MarketManager.Ui.Search.Parameters.Config.Controls.ListControl();
            this.lvwOut = new MarketManager.Ui.Search.Parameters.Config.Controls.ListControl();
            ((System.ComponentModel.ISupportInitialize)(this.lvwIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvwOut)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabelSelectedParameters
            // 
            this.ultraLabelSelectedParameters.Location = new System.Drawing.Point(193, 5);
            this.ultraLabelSelectedParameters.Name = "ultraLabelSelectedParameters";
            this.ultraLabelSelectedParameters.Size = new System.Drawing.Size(150, 15);
            this.ultraLabelSelectedParameters.TabIndex = 4;
            this.ultraLabelSelectedParameters.Text = "RTS.UL_SELECTED_PARAMETERS";
            this.ultraLabelSelectedParameters.UseAppStyling = false;
            // 
            // ultraLabelAvaiableParameters
            // 
            this.ultraLabelAvaiableParameters.Location = new System.Drawing.Point(5, 5);
            this.ultraLabelAvaiableParameters.Name = "ultraLabelAvaiableParameters";
            this.ultraLabelAvaiableParameters.Size = new System.Drawing.Size(150, 15);
            this.ultraLabelAvaiableParameters.TabIndex = 5;
            this.ultraLabelAvaiableParameters.Text = "RTS.UL_AVAIABLE_PARAMETERS";
            this.ultraLabelAvaiableParameters.UseAppStyling = false;
            // 
            // sortControl
            // 
            this.sortControl.Enabled = false;
            this.sortControl.Location = new System.Drawing.Point(348, 45);
            this.sortControl.Name = "sortControl";
            this.sortControl.Size = new System.Drawing.Size(26, 208);
            this.sortControl.TabIndex = 3;
            this.sortControl.FirstClicked += new System.EventHandler(this.sortControl_FirstClicked);
            this.sortControl.UpClicked += new System.EventHandler(this.sortControl_UpClicked);
            this.sortControl.DownClicked += new System.EventHandler(this.sortControl_DownClicked);
            this.sortControl.LastClicked += new System.EventHandler(this.sortControl_LastClicked);
            // 
            // addRemoveControl
            // 
            this.addRemoveControl.AddEnabled = false;
            this.addRemoveControl.Location = new System.Drawing.Point(160, 119);
            this.addRemoveControl.Name = "addRemoveControl";
            this.addRemoveControl.RemoveEnabled = false;
            this.addRemoveControl.Size = new System.Drawing.Size(26, 60);
            this.addRemoveControl.TabIndex = 1;
            this.addRemoveControl.AddClicked += new System.EventHandler(this.addRemoveControl_AddClicked);
            this.addRemoveControl.RemoveClicked += new System.EventHandler(this.addRemoveControl_RemoveClicked);
            // 
            // lvwIn
            // 
            this.lvwIn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            ultraListViewItem1.Key = "01";
            ultraListViewItem2.Key = "02";
            this.lvwIn.Items.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewItem[] {
            ultraListViewItem1,
            ultraListViewItem2});
            this.lvwIn.ItemSettings.HideSelection = false;
            this.lvwIn.Location = new System.Drawing.Point(192, 25);
            this.lvwIn.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            this.lvwIn.MainColumn.AllowSizing = Infragistics.Win.DefaultableBoolean.False;
            this.lvwIn.MainColumn.AllowSorting = Infragistics.Win.DefaultableBoolean.False;
            this.lvwIn.MainColumn.AutoSizeMode = Infragistics.Win.UltraWinListView.ColumnAutoSizeMode.FitToItemContent;
            this.lvwIn.MarkerVisible = true;
            this.lvwIn.Name = "lvwIn";
            this.lvwIn.ShowGroups = false;
            this.lvwIn.Size = new System.Drawing.Size(150, 248);
            this.lvwIn.TabIndex = 2;
            this.lvwIn.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.SingleColumn;
            this.lvwIn.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            this.lvwIn.ViewSettingsList.MultiColumn = false;
            this.lvwIn.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.lvwIn_ItemSelectionChanged);
            // 
            // lvwOut
            // 
            this.lvwOut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            ultraListViewItem3.Key = "01";
            ultraListViewItem4.Key = "02";
            this.lvwOut.Items.AddRange(new Infragistics.Win.UltraWinListView.UltraListViewItem[] {
            ultraListViewItem3,
            ultraListViewItem4});
            this.lvwOut.ItemSettings.HideSelection = false;
            this.lvwOut.Location = new System.Drawing.Point(5, 25);
            this.lvwOut.MainColumn.AllowMoving = Infragistics.Win.DefaultableBoolean.False;
            this.lvwOut.MainColumn.AllowSizing = Infragistics.Win.DefaultableBoolean.False;
            this.lvwOut.MainColumn.AllowSorting = Infragistics.Win.DefaultableBoolean.False;
            this.lvwOut.MainColumn.AutoSizeMode = Infragistics.Win.UltraWinListView.ColumnAutoSizeMode.FitToItemContent;
            this.lvwOut.MarkerVisible = false;
            this.lvwOut.Name = "lvwOut";
            this.lvwOut.ShowGroups = false;
            this.lvwOut.Size = new System.Drawing.Size(150, 248);
            this.lvwOut.TabIndex = 0;
            this.lvwOut.View = Infragistics.Win.UltraWinListView.UltraListViewStyle.SingleColumn;
            this.lvwOut.ViewSettingsList.ImageSize = new System.Drawing.Size(0, 0);
            this.lvwOut.ViewSettingsList.MultiColumn = false;
            this.lvwOut.ItemSelectionChanged += new Infragistics.Win.UltraWinListView.ItemSelectionChangedEventHandler(this.lvwOut_ItemSelectionChanged);
            // 
            // ConfigControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ultraLabelAvaiableParameters);
            this.Controls.Add(this.ultraLabelSelectedParameters);
            this.Controls.Add(this.sortControl);
            this.Controls.Add(this.addRemoveControl);
            this.Controls.Add(this.lvwIn);
            this.Controls.Add(this.lvwOut);
            this.Name = "ConfigControl";
            this.Size = new System.Drawing.Size(380, 277);
            ((System.ComponentModel.ISupportInitialize)(this.lvwIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lvwOut)).EndInit();
            this.ResumeLayout(false);

    }

    #endregion

    private ListControl lvwOut;
    private ListControl lvwIn;
    private AddRemoveControl addRemoveControl;
    private SortControl sortControl;
    private Infragistics.Win.Misc.UltraLabel ultraLabelSelectedParameters;
    private Infragistics.Win.Misc.UltraLabel ultraLabelAvaiableParameters;

  }
}
