namespace MarketManager.Ui.Matrix.CorrelationMatrix
{
	partial class CorrelationMatrixControl
	{
		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// The toolbar of the window: the period label, the period combo (filled by InitToolbar)
		/// and the properties button, docked at the top.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("CorrelationMatrixToolbar");
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool1 = new Infragistics.Win.UltraWinToolbars.LabelTool(toolPeriodText);
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolPeriod);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool(toolProperties);
			Infragistics.Win.UltraWinToolbars.LabelTool labelTool2 = new Infragistics.Win.UltraWinToolbars.LabelTool(toolPeriodText);
			Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool2 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool(toolPeriod);
			Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool(toolProperties);
			this.ultraToolbarsManager1 = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// ultraToolbarsManager1
			// 
			this.ultraToolbarsManager1.DockWithinContainer = this;
			this.ultraToolbarsManager1.RuntimeCustomizationOptions = Infragistics.Win.UltraWinToolbars.RuntimeCustomizationOptions.None;
			ultraToolbar1.DockedColumn = 0;
			ultraToolbar1.DockedRow = 0;
			ultraToolbar1.Text = "CorrelationMatrixToolbar";
			ultraToolbar1.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			labelTool1,
			comboBoxTool1,
			buttonTool1});
			this.ultraToolbarsManager1.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
			ultraToolbar1});
			labelTool2.SharedProps.Caption = "";
			comboBoxTool2.ValueList = new Infragistics.Win.ValueList();
			buttonTool2.SharedProps.Caption = "...";
			this.ultraToolbarsManager1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
			labelTool2,
			comboBoxTool2,
			buttonTool2});
			this.ultraToolbarsManager1.ToolbarSettings.AllowCustomize = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowFloating = Infragistics.Win.DefaultableBoolean.False;
			this.ultraToolbarsManager1.ToolbarSettings.AllowHiding = Infragistics.Win.DefaultableBoolean.False;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Left
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Left";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Right
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Right";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Top
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Top";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// _CorrelationMatrixControl_Toolbars_Dock_Area_Bottom
			// 
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.Name = "_CorrelationMatrixControl_Toolbars_Dock_Area_Bottom";
			this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.ultraToolbarsManager1;
			// 
			// CorrelationMatrixControl
			// 
			this.AllowDrop = true;
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Left);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Right);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Bottom);
			this.Controls.Add(this._CorrelationMatrixControl_Toolbars_Dock_Area_Top);
			this.Name = "CorrelationMatrixControl";
			this.Size = new System.Drawing.Size(601, 185);
			((System.ComponentModel.ISupportInitialize)(this.ultraToolbarsManager1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
