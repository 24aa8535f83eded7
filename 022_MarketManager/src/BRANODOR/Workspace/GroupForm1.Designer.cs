using System;

using System.Windows.Forms;

using Infragistics.Win.UltraWinDock;

namespace BRANODOR.Workspace
{
	public partial class GroupForm1 : System.Windows.Forms.UserControl
	{

		public Infragistics.Win.UltraWinDock.UltraDockManager UDM;
		public Infragistics.Win.UltraWinDock.UnpinnedTabArea _GroupForm1UnpinnedTabAreaLeft;
		public Infragistics.Win.UltraWinDock.UnpinnedTabArea _GroupForm1UnpinnedTabAreaRight;
		public Infragistics.Win.UltraWinDock.UnpinnedTabArea _GroupForm1UnpinnedTabAreaTop;
		public Infragistics.Win.UltraWinDock.UnpinnedTabArea _GroupForm1UnpinnedTabAreaBottom;
		public Infragistics.Win.UltraWinDock.AutoHideControl _GroupForm1AutoHideControl;
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;

		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.
		//Do not modify it using the code editor.
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupForm1));
			this.UDM = new Infragistics.Win.UltraWinDock.UltraDockManager(this.components);
			this._GroupForm1UnpinnedTabAreaLeft = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._GroupForm1UnpinnedTabAreaRight = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._GroupForm1UnpinnedTabAreaTop = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._GroupForm1UnpinnedTabAreaBottom = new Infragistics.Win.UltraWinDock.UnpinnedTabArea();
			this._GroupForm1AutoHideControl = new Infragistics.Win.UltraWinDock.AutoHideControl();
			((System.ComponentModel.ISupportInitialize)(this.UDM)).BeginInit();
			this.SuspendLayout();
			// 
			// UDM
			// 
			this.UDM.AlphaBlendMode = Infragistics.Win.AlphaBlendMode.Standard;
			this.UDM.AnimationEnabled = false;
			this.UDM.AutoHideDelay = 0;
			this.UDM.DefaultGroupSettings.CaptionLocation = Infragistics.Win.UltraWinDock.Location.Top;
			this.UDM.DefaultGroupSettings.SlidingGroupOrientation = Infragistics.Win.UltraWinDock.DefaultableOrientation.Vertical;
			this.UDM.DefaultGroupSettings.TabLocation = Infragistics.Win.UltraWinDock.Location.Top;
			this.UDM.DefaultGroupSettings.TabStyle = Infragistics.Win.UltraWinTabs.TabStyle.VisualStudio2005;
			this.UDM.DefaultPaneSettings.AllowClose = Infragistics.Win.DefaultableBoolean.True;
			this.UDM.DefaultPaneSettings.AllowDockAsTab = Infragistics.Win.DefaultableBoolean.False;
			this.UDM.DefaultPaneSettings.AllowMaximize = Infragistics.Win.DefaultableBoolean.False;
			this.UDM.DefaultPaneSettings.AllowMinimize = Infragistics.Win.DefaultableBoolean.False;
			this.UDM.DefaultPaneSettings.AllowPin = Infragistics.Win.DefaultableBoolean.False;
			this.UDM.DefaultPaneSettings.AllowResize = Infragistics.Win.DefaultableBoolean.True;
			this.UDM.DefaultPaneSettings.BorderStyleCaption = Infragistics.Win.UIElementBorderStyle.None;
			this.UDM.DefaultPaneSettings.BorderStylePane = Infragistics.Win.UIElementBorderStyle.None;
			this.UDM.DefaultPaneSettings.DoubleClickAction = Infragistics.Win.UltraWinDock.PaneDoubleClickAction.None;
			this.UDM.DragWindowColor = System.Drawing.Color.Gold;
			this.UDM.HostControl = this;
			this.UDM.LayoutStyle = Infragistics.Win.UltraWinDock.DockAreaLayoutStyle.FillContainer;
			this.UDM.ShowCloseButton = false;
			this.UDM.ShowDisabledButtons = false;
			this.UDM.ShowPinButton = false;
			this.UDM.ShowUnpinnedTabAreas = Infragistics.Win.DefaultableBoolean.False;
			this.UDM.UseDefaultContextMenus = false;
			this.UDM.BeforeDockChangeStart += new Infragistics.Win.UltraWinDock.CancelablePaneEventHandler(this.UDM_BeforeDockChangeStart);
			this.UDM.BeforeDockChange += new Infragistics.Win.UltraWinDock.BeforeDockChangeEventHandler(this.UDM_BeforeDockChange_1);
			this.UDM.AfterDockChange += new Infragistics.Win.UltraWinDock.PaneEventHandler(this.UDM_AfterDockChange_1);
			this.UDM.AfterToggleDockState += new Infragistics.Win.UltraWinDock.PaneEventHandler(this.UDM_AfterToggleDockState);
			this.UDM.AfterSplitterDrag += new Infragistics.Win.UltraWinDock.PanesEventHandler(this.UDM_AfterSplitterDrag);
			this.UDM.PropertyChanged += new Infragistics.Win.PropertyChangedEventHandler(this.UDM_PropertyChanged);
			// 
			// _GroupForm1UnpinnedTabAreaLeft
			// 
			resources.ApplyResources(this._GroupForm1UnpinnedTabAreaLeft, "_GroupForm1UnpinnedTabAreaLeft");
			this._GroupForm1UnpinnedTabAreaLeft.Name = "_GroupForm1UnpinnedTabAreaLeft";
			this._GroupForm1UnpinnedTabAreaLeft.Owner = this.UDM;
			// 
			// _GroupForm1UnpinnedTabAreaRight
			// 
			resources.ApplyResources(this._GroupForm1UnpinnedTabAreaRight, "_GroupForm1UnpinnedTabAreaRight");
			this._GroupForm1UnpinnedTabAreaRight.Name = "_GroupForm1UnpinnedTabAreaRight";
			this._GroupForm1UnpinnedTabAreaRight.Owner = this.UDM;
			// 
			// _GroupForm1UnpinnedTabAreaTop
			// 
			resources.ApplyResources(this._GroupForm1UnpinnedTabAreaTop, "_GroupForm1UnpinnedTabAreaTop");
			this._GroupForm1UnpinnedTabAreaTop.Name = "_GroupForm1UnpinnedTabAreaTop";
			this._GroupForm1UnpinnedTabAreaTop.Owner = this.UDM;
			// 
			// _GroupForm1UnpinnedTabAreaBottom
			// 
			resources.ApplyResources(this._GroupForm1UnpinnedTabAreaBottom, "_GroupForm1UnpinnedTabAreaBottom");
			this._GroupForm1UnpinnedTabAreaBottom.Name = "_GroupForm1UnpinnedTabAreaBottom";
			this._GroupForm1UnpinnedTabAreaBottom.Owner = this.UDM;
			// 
			// _GroupForm1AutoHideControl
			// 
			resources.ApplyResources(this._GroupForm1AutoHideControl, "_GroupForm1AutoHideControl");
			this._GroupForm1AutoHideControl.Name = "_GroupForm1AutoHideControl";
			this._GroupForm1AutoHideControl.Owner = this.UDM;
			// 
			// GroupForm1
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this._GroupForm1AutoHideControl);
			this.Controls.Add(this._GroupForm1UnpinnedTabAreaLeft);
			this.Controls.Add(this._GroupForm1UnpinnedTabAreaTop);
			this.Controls.Add(this._GroupForm1UnpinnedTabAreaBottom);
			this.Controls.Add(this._GroupForm1UnpinnedTabAreaRight);
			this.DoubleBuffered = true;
			this.Name = "GroupForm1";
			this.Load += new System.EventHandler(this.GroupForm1_Load);
			((System.ComponentModel.ISupportInitialize)(this.UDM)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
