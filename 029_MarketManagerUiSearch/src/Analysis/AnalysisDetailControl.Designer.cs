using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;

namespace MarketManager.Ui.Search.Analysis
{
  /// <summary>
  /// Klasse AnalysisDetailControl
  /// </summary>
  public partial class AnalysisDetailControl
  {
    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
        Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
        Infragistics.Win.UltraWinToolbars.UltraToolbar ultraToolbar1 = new Infragistics.Win.UltraWinToolbars.UltraToolbar("UltraToolbar");
        this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
        this.ultraLabel3 = new Infragistics.Win.Misc.UltraLabel();
        this.txtDate = new Infragistics.Win.Misc.UltraLabel();
        this.txtRecommandation = new Infragistics.Win.Misc.UltraLabel();
        this.txtHeader = new Infragistics.Win.Misc.UltraLabel();
        this.panel1 = new System.Windows.Forms.Panel();
        this.trendControl = new MarketManager.Ui.Search.Analysis.TrendControl();
        this.panel2 = new System.Windows.Forms.Panel();
        this.richTextBox = new MarketManager.Ui.Look.Controls.ThemeFormattedTextEditor();
        this._AnalysisDetailControl_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this.toolbarsManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
        this._AnalysisDetailControl_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._AnalysisDetailControl_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).BeginInit();
            this.SuspendLayout();
            // 
            // ultraLabel1
            // 
            appearance1.FontData.Name = "Tahoma";
            appearance1.ForeColor = System.Drawing.Color.Black;
            this.ultraLabel1.Appearance = appearance1;
            this.ultraLabel1.Location = new System.Drawing.Point(4, 5);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(87, 14);
            this.ultraLabel1.TabIndex = 0;
            this.ultraLabel1.Text = "Datum";
            // 
            // ultraLabel2
            // 
            appearance2.FontData.Name = "Tahoma";
            appearance2.ForeColor = System.Drawing.Color.Black;
            this.ultraLabel2.Appearance = appearance2;
            this.ultraLabel2.Location = new System.Drawing.Point(4, 25);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(87, 14);
            this.ultraLabel2.TabIndex = 1;
            this.ultraLabel2.Text = "Trend";
            // 
            // ultraLabel3
            // 
            appearance3.FontData.Name = "Tahoma";
            appearance3.ForeColor = System.Drawing.Color.Black;
            this.ultraLabel3.Appearance = appearance3;
            this.ultraLabel3.Location = new System.Drawing.Point(4, 50);
            this.ultraLabel3.Name = "ultraLabel3";
            this.ultraLabel3.Size = new System.Drawing.Size(87, 14);
            this.ultraLabel3.TabIndex = 2;
            this.ultraLabel3.Text = "Einschätzung";
            // 
            // txtDate
            // 
            appearance4.FontData.Name = "Tahoma";
            appearance4.ForeColor = System.Drawing.Color.Black;
            this.txtDate.Appearance = appearance4;
            this.txtDate.Location = new System.Drawing.Point(97, 5);
            this.txtDate.Name = "txtDate";
            this.txtDate.Size = new System.Drawing.Size(285, 14);
            this.txtDate.TabIndex = 3;
            this.txtDate.Text = "--";
            // 
            // txtRecommandation
            // 
            appearance5.FontData.Name = "Tahoma";
            appearance5.ForeColor = System.Drawing.Color.Black;
            this.txtRecommandation.Appearance = appearance5;
            this.txtRecommandation.Location = new System.Drawing.Point(97, 50);
            this.txtRecommandation.Name = "txtRecommandation";
            this.txtRecommandation.Size = new System.Drawing.Size(285, 14);
            this.txtRecommandation.TabIndex = 5;
            this.txtRecommandation.Text = "--";
            // 
            // txtHeader
            // 
            this.txtHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            appearance6.BackColor = System.Drawing.Color.White;
            appearance6.FontData.BoldAsString = "True";
            appearance6.FontData.Name = "Tahoma";
            appearance6.ForeColor = System.Drawing.Color.Black;
            this.txtHeader.Appearance = appearance6;
            this.txtHeader.Location = new System.Drawing.Point(4, 70);
            this.txtHeader.Name = "txtHeader";
            this.txtHeader.Size = new System.Drawing.Size(378, 21);
            this.txtHeader.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.txtHeader);
            this.panel1.Controls.Add(this.trendControl);
            this.panel1.Controls.Add(this.ultraLabel2);
            this.panel1.Controls.Add(this.txtDate);
            this.panel1.Controls.Add(this.txtRecommandation);
            this.panel1.Controls.Add(this.ultraLabel3);
            this.panel1.Controls.Add(this.ultraLabel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 23);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(385, 94);
            this.panel1.TabIndex = 3;
            // 
            // trendControl
            // 
            this.trendControl.Location = new System.Drawing.Point(97, 25);
            this.trendControl.Name = "trendControl";
            this.trendControl.Recommandation = "";
            this.trendControl.Size = new System.Drawing.Size(18, 18);
            this.trendControl.TabIndex = 4;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.richTextBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 117);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(385, 180);
            this.panel2.TabIndex = 4;
            // 
            // richTextBox
            // 
            this.richTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.richTextBox.Location = new System.Drawing.Point(0, 0);
            this.richTextBox.Name = "richTextBox";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(385, 180);
            this.richTextBox.TabIndex = 0;
            this.richTextBox.Text = "";
            this.richTextBox.HasMonospacedFont = true;
            // 
            // _AnalysisDetailControl_Toolbars_Dock_Area_Left
            // 
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.BackColor = System.Drawing.SystemColors.Control;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 23);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.Name = "_AnalysisDetailControl_Toolbars_Dock_Area_Left";
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 274);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Left.ToolbarsManager = this.toolbarsManager;
            // 
            // toolbarsManager
            // 
            this.toolbarsManager.DesignerFlags = 1;
            this.toolbarsManager.DockWithinContainer = this;
            ultraToolbar1.DockedColumn = 0;
            ultraToolbar1.DockedRow = 0;
            ultraToolbar1.Text = "UltraToolbar";
            this.toolbarsManager.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
            ultraToolbar1});
            // 
            // _AnalysisDetailControl_Toolbars_Dock_Area_Right
            // 
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.BackColor = System.Drawing.SystemColors.Control;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(385, 23);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.Name = "_AnalysisDetailControl_Toolbars_Dock_Area_Right";
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 274);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Right.ToolbarsManager = this.toolbarsManager;
            // 
            // _AnalysisDetailControl_Toolbars_Dock_Area_Top
            // 
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.BackColor = System.Drawing.SystemColors.Control;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.Name = "_AnalysisDetailControl_Toolbars_Dock_Area_Top";
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(385, 23);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Top.ToolbarsManager = this.toolbarsManager;
            // 
            // _AnalysisDetailControl_Toolbars_Dock_Area_Bottom
            // 
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.SystemColors.Control;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 297);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.Name = "_AnalysisDetailControl_Toolbars_Dock_Area_Bottom";
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(385, 0);
            this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.toolbarsManager;
            // 
            // AnalysisDetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this._AnalysisDetailControl_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._AnalysisDetailControl_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._AnalysisDetailControl_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._AnalysisDetailControl_Toolbars_Dock_Area_Bottom);
            this.Name = "AnalysisDetailControl";
            this.Size = new System.Drawing.Size(385, 297);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarsManager)).EndInit();
            this.ResumeLayout(false);

    }

    private UltraLabel ultraLabel3;
    private UltraLabel ultraLabel2;
    private UltraLabel ultraLabel1;
    private UltraLabel txtHeader;
    private UltraLabel txtRecommandation;
    private TrendControl trendControl;
    private UltraLabel txtDate;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Panel panel2;
    private MarketManager.Ui.Look.Controls.ThemeFormattedTextEditor richTextBox;
    private UltraToolbarsManager toolbarsManager;
    private UltraToolbarsDockArea _AnalysisDetailControl_Toolbars_Dock_Area_Left;
    private UltraToolbarsDockArea _AnalysisDetailControl_Toolbars_Dock_Area_Right;
    private UltraToolbarsDockArea _AnalysisDetailControl_Toolbars_Dock_Area_Top;
    private UltraToolbarsDockArea _AnalysisDetailControl_Toolbars_Dock_Area_Bottom;
    private System.ComponentModel.IContainer components = null;
  }
}
