using MarketManager.Ui.Look.Controls;
using Infragistics.Win.UltraWinTabControl;
using UltraTabControl = MarketManager.Ui.Look.Controls.ThemeTabControl;
using UltraTab = Infragistics.Win.UltraWinTabControl.UltraTab;
using UltraToolbarsManager = Infragistics.Win.UltraWinToolbars.UltraToolbarsManager;

namespace MarketManager.Ui.Matrix.TimeAndSales
{
    partial class TimesAndSalesControl
    {
        #region private members
        /// <summary>
		/// Required designer varible.
		/// </summary>
		private System.ComponentModel.IContainer components;

        private UltraToolbarsManager ultraToolbarsManager1;

        private System.Windows.Forms.Panel TimesAndSalesControl_Fill_Panel;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TimesAndSalesControl_Toolbars_Dock_Area_Left;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TimesAndSalesControl_Toolbars_Dock_Area_Right;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TimesAndSalesControl_Toolbars_Dock_Area_Top;
        private global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _TimesAndSalesControl_Toolbars_Dock_Area_Bottom;
        private UltraTabControl ultraTabControl1;
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() 
        {
            this.components = new System.ComponentModel.Container();
            UltraTab ultraTab1 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            UltraTab ultraTab2 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            UltraTab ultraTab3 = new Infragistics.Win.UltraWinTabControl.UltraTab();
            global::Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new global::Infragistics.Win.UltraWinToolbars.UltraToolbar("TSVToolbar");
            this.ultraTabPageControl1 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl2 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.ultraTabPageControl3 = new Infragistics.Win.UltraWinTabControl.UltraTabPageControl();
            this.TimesAndSalesControl_Fill_Panel = new System.Windows.Forms.Panel();
            this.ultraTabControl1 = new UltraTabControl();
            this.ultraTabSharedControlsPage1 = new Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage();
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.ultraToolbarsManager1 = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom = new global::Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.TimesAndSalesControl_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).BeginInit();
            this.ultraTabControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraTabPageControl1
            // 
            this.ultraTabPageControl1.Location = new System.Drawing.Point(1, 23);
            this.ultraTabPageControl1.Name = "ultraTabPageControl1";
            this.ultraTabPageControl1.Size = new System.Drawing.Size(549, 431);
            // 
            // ultraTabPageControl2
            // 
            this.ultraTabPageControl2.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl2.Name = "ultraTabPageControl2";
            this.ultraTabPageControl2.Size = new System.Drawing.Size(549, 464);
            // 
            // ultraTabPageControl3
            // 
            this.ultraTabPageControl3.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabPageControl3.Name = "ultraTabPageControl3";
            this.ultraTabPageControl3.Size = new System.Drawing.Size(549, 454);
            // 
            // TimesAndSalesControl_Fill_Panel
            // 
            this.TimesAndSalesControl_Fill_Panel.Controls.Add(this.ultraTabControl1);
            this.TimesAndSalesControl_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.TimesAndSalesControl_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TimesAndSalesControl_Fill_Panel.Location = new System.Drawing.Point(0, 50);
            this.TimesAndSalesControl_Fill_Panel.Name = "TimesAndSalesControl_Fill_Panel";
            this.TimesAndSalesControl_Fill_Panel.Size = new System.Drawing.Size(553, 457);
            this.TimesAndSalesControl_Fill_Panel.TabIndex = 0;
            // 
            // ultraTabControl1
            // 
            this.ultraTabControl1.Controls.Add(this.ultraTabSharedControlsPage1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl1);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl2);
            this.ultraTabControl1.Controls.Add(this.ultraTabPageControl3);
            this.ultraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ultraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.ultraTabControl1.Name = "ultraTabControl1";
            this.ultraTabControl1.SharedControlsPage = this.ultraTabSharedControlsPage1;
            this.ultraTabControl1.Size = new System.Drawing.Size(553, 457);
            this.ultraTabControl1.TabIndex = 2;
            ultraTab1.TabPage = this.ultraTabPageControl1;
            ultraTab1.Text = "ALL";
            ultraTab2.TabPage = this.ultraTabPageControl2;
            ultraTab2.Text = "TRADE";
            ultraTab3.TabPage = this.ultraTabPageControl3;
            ultraTab3.Text = "BID-ASK";
            this.ultraTabControl1.Tabs.AddRange(new Infragistics.Win.UltraWinTabControl.UltraTab[] {
            ultraTab1,
            ultraTab2,
            ultraTab3});
            // 
            // ultraTabSharedControlsPage1
            // 
            this.ultraTabSharedControlsPage1.Location = new System.Drawing.Point(-10000, -10000);
            this.ultraTabSharedControlsPage1.Name = "ultraTabSharedControlsPage1";
            this.ultraTabSharedControlsPage1.Size = new System.Drawing.Size(549, 431);
            // 
            // _TimesAndSalesControl_Toolbars_Dock_Area_Left
            // 
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 50);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.Name = "_TimesAndSalesControl_Toolbars_Dock_Area_Left";
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 457);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // ultraToolbarsManager1
            // 
            this.ultraToolbarsManager1.DesignerFlags = 1;
            this.ultraToolbarsManager1.DockWithinContainer = this;
            this.ultraToolbarsManager1.RuntimeCustomizationOptions = global::Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
            this.ultraToolbarsManager1.ShowFullMenusDelay = 500;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Settings.AllowCustomize = global::Infragistics.Win.DefaultableBoolean.False;
            ultraToolbar1.Text = "UltraToolbar1";
            this.ultraToolbarsManager1.Toolbars.AddRange(new global::Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            // Intraday, the tick count and its update, the period shown and the period dialog.
            global::Infragistics.Win.UltraWinToolbars.ButtonTool intradayTool = new global::Infragistics.Win.UltraWinToolbars.ButtonTool(toolIntraday);
            intradayTool.SharedProps.Caption = "Intraday";
            global::Infragistics.Win.UltraWinToolbars.ButtonTool updateTool = new global::Infragistics.Win.UltraWinToolbars.ButtonTool(toolUpdate);
            updateTool.SharedProps.Caption = "Update";
            global::Infragistics.Win.UltraWinToolbars.ButtonTool periodTool = new global::Infragistics.Win.UltraWinToolbars.ButtonTool(toolPeriod);
            periodTool.SharedProps.Caption = "...";
            this.ultraToolbarsManager1.Tools.AddRange(new global::Infragistics.Win.UltraWinToolbars.ToolBase[] {
            intradayTool, new global::Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolTicks), updateTool, new global::Infragistics.Win.UltraWinToolbars.LabelTool(toolPeriodText), periodTool});
            ultraToolbar1.Tools.AddTool(toolIntraday);
            ultraToolbar1.Tools.AddTool(toolTicks);
            ultraToolbar1.Tools.AddTool(toolUpdate);
            ultraToolbar1.Tools.AddTool(toolPeriodText);
            ultraToolbar1.Tools.AddTool(toolPeriod);
            this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowDockBottom = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowDockLeft = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowDockRight = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowDockTop = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.AllowHiding = global::Infragistics.Win.DefaultableBoolean.False;
            this.ultraToolbarsManager1.ToolbarSettings.GrabHandleStyle = global::Infragistics.Win.UltraWinToolbars.GrabHandleStyle.None;
            this.ultraToolbarsManager1.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.ultraToolbarsManager1_ToolClick);
            this.ultraToolbarsManager1.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.ultraToolbarsManager1_ToolValueChanged);
            // 
            // _TimesAndSalesControl_Toolbars_Dock_Area_Right
            // 
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(553, 50);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.Name = "_TimesAndSalesControl_Toolbars_Dock_Area_Right";
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 457);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _TimesAndSalesControl_Toolbars_Dock_Area_Top
            // 
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.Name = "_TimesAndSalesControl_Toolbars_Dock_Area_Top";
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(553, 50);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // _TimesAndSalesControl_Toolbars_Dock_Area_Bottom
            // 
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.DockedPosition = global::Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 507);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.Name = "_TimesAndSalesControl_Toolbars_Dock_Area_Bottom";
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(553, 0);
            this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
            // 
            // TimesAndSalesControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TimesAndSalesControl_Fill_Panel);
            this.Controls.Add(this._TimesAndSalesControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._TimesAndSalesControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._TimesAndSalesControl_Toolbars_Dock_Area_Bottom);
            this.Controls.Add(this._TimesAndSalesControl_Toolbars_Dock_Area_Top);
            this.Name = "TimesAndSalesControl";
            this.Size = new System.Drawing.Size(553, 507);
            this.TimesAndSalesControl_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraTabControl1)).EndInit();
            this.ultraTabControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        //GC -> wird bei InitializeComponent benötigt
        private Infragistics.Win.UltraWinTabControl.UltraTabSharedControlsPage ultraTabSharedControlsPage1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl1;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl2;
        private Infragistics.Win.UltraWinTabControl.UltraTabPageControl ultraTabPageControl3;
    }
}
