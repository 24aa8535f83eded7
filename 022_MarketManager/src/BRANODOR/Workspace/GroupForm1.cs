/*
 * Hosts each content control in its own QuickAccessPanel inside an UltraWinDock pane, group pane
 * and dock area, all owned by the dock manager UDM, and keeps those panes floating, docked,
 * maximized or restored. AddPage and the AddPage*ForExistingControl methods build panes,
 * RemoveAndListFloatingPanes detaches floating panels into FloatingPaneElement records, and
 * AddPagesForExistingControl rehosts such records. Maximize and restore share state across
 * maximizedWindow, floatingDockManager, paneSizeBeforeMaximize and selectedTabIndices; tab
 * selections must be saved before panes are hidden and restored afterwards. Dock-manager and
 * caption-element events are turned into this control's public events and into feed connect and
 * disconnect calls on MainForm.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Xml.Serialization;

using MarketManager.BaseTypes;
using MarketManager.Core;
using MarketManager.Data;
using MarketManager.Ui;
using MarketManager.Ui.News;
using MarketManager.Ui.Style;
using MarketManager.Ui.Frame;
using MarketManager.Ui.Frame.Appearance;
using MarketManager.Ui.Frame.Workspace;
using MarketManager.Ui.Look;
using Xceed.Grid;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Xceed.Grid.Editors;


/// <summary>
/// Raised by creationFilter_Click with the pane and the clicked caption element's rectangle; the
/// optional origin defaults to (0,0).
/// </summary>
public delegate void RequestShowWindowContentReplacementListDelegate(DockableControlPane _pane, System.Drawing.Rectangle _rect, System.Drawing.Point _origin = new System.Drawing.Point());
/// <summary>
/// Raised by creationFilter_Click when a CustomCaptionLinkUIElement on a dock window's caption is
/// clicked.
/// </summary>
public delegate void RequestShowCompositeKeyOptionDelegate(DockableControlPane _pane, System.Drawing.Rectangle _rect);

/// <summary>
/// Raised with the DockableWindow whenever a window is created, gains focus, is activated, restored
/// or has its events reassigned.
/// </summary>
public delegate void SelectedWindowChangedDelegate(DockableWindow _dockableWindow, EventArgs e);

/// <summary>
/// The first argument is the hosted content control (the QuickAccessPanel's first child), not the
/// DockableWindow that received the key.
/// </summary>
public delegate void DockWindowKeyPressedDelegate(Control _control, KeyPressEventArgs keyPressEvent);

/// <summary>
/// ControlClosed is raised at the end of ClosePane with this GroupForm1 as sender; TabGroupChanged
/// is raised on every AfterDockChange with the moved pane.
/// </summary>
public delegate void ControlClosedDelegate(object sender);
public delegate void TabGroupChangedDelegate(DockablePaneBase _dockablePane);



namespace BRANODOR.Workspace
{
    [Serializable]
    public partial class GroupForm1 : UserControl
    {
        /// <summary>
        /// Docked window maximized over the layout. A floating window maximized onto the main form
        /// is tracked in floatingDockManager.MaximizedWindow instead; ClosePane and
        /// RestoreDockWindow check the floating tracker first and this one second.
        /// </summary>
        internal Infragistics.Win.UltraWinDock.DockableWindow MaximizedWindow { get { return this.maximizedWindow; } }
        private Infragistics.Win.UltraWinDock.DockableWindow maximizedWindow;

        /// <summary>
        /// While true, UDM_PaneDisplayed and UDM_PaneHidden do nothing, so content is neither told
        /// about visibility changes nor connected to or disconnected from the feed.
        /// </summary>
        public bool IsRemoving
        {
            get { return m_isRemoving; }
            set { m_isRemoving = value; }
        }

        /// <summary>
        /// Holds the QuickAccessPanels whose floating windows are maximized (looked up by panel
        /// through its indexer), the screens they occupy, and the window maximized onto the main
        /// form; SerializeMaximizationStatus writes it out as XML and LoadMaximizationStatus reads
        /// it back.
        /// </summary>
        internal MarketManager.Ui.Frame.FloatingDockManager floatingDockManager = new MarketManager.Ui.Frame.FloatingDockManager();

        /// <summary>
        /// Layout dirty flag, set when panes are added or removed, a splitter is dragged or a dock
        /// change finishes; read through HasChanged.
        /// </summary>
        private bool hasChanged = false;
        private bool m_isRemoving = false;

        /// <summary>
        /// Maps a DockableWindow to its Size captured just before maximizing; RestoreDockWindow
        /// uses it when the panel has no floatingDockManager entry.
        /// </summary>
        private System.Collections.Hashtable paneSizeBeforeMaximize = new System.Collections.Hashtable();

		/// <summary>
		/// Draws the custom caption elements; its Click and MouseMoved events are routed to
		/// creationFilter_Click and creationFilter_MouseMoved.
		/// </summary>
		private DockManagerCreationFilter creationFilter;
		/// <summary>
		/// Window most recently activated through UDM_PaneActivate; ClosePane clears it.
		/// </summary>
		private Infragistics.Win.UltraWinDock.DockableWindow last_window = null;

		/// <summary>
		/// Selected tab index per tab group, written by SaveRestoreTabPaneIndices(true) and
		/// consumed by SaveRestoreTabPaneIndices(false); a group already present is not
		/// overwritten, so the first save stands until the next restore.
		/// </summary>
		private Dictionary<DockableGroupPane, int> selectedTabIndices = new Dictionary<DockableGroupPane, int>();
		/// <summary>
		/// Snapshot of every multi-pane group's child order and selection, rebuilt in
		/// UDM_BeforeDockChangeStart and consumed by restoreTabOrder after the dock change.
		/// </summary>
		private Dictionary<DockableGroupPane, List<GroupForm1.PaneIndex>> groups = new Dictionary<DockableGroupPane, List<GroupForm1.PaneIndex>>();

		private string groupFromKey;
        
        
        /// <summary>
        /// Required owner, used for feed connections, popup cleanup, window titles, bookmarks and
        /// the screen on which new panes float.
        /// </summary>
        private MainForm mainForm;

		public event RequestShowWindowContentReplacementListDelegate RequestShowWindowContentReplacementList;
		public event RequestShowCompositeKeyOptionDelegate RequestShowCompositeKeyOption;
		
        public event SelectedWindowChangedDelegate SelectedWindowChanged;
		public event DockWindowKeyPressedDelegate DockWindowKeyPressed;
		
        public event TabGroupChangedDelegate TabGroupChanged;
		
        public event ControlClosedDelegate ControlClosed;

		/// <summary>
		/// InitializeComponent runs before the null check so UDM exists before any setting is
		/// applied to it; a null mainForm still throws ArgumentNullException.
		/// </summary>
		public GroupForm1(MainForm mainForm)
		{
			InitializeComponent();

			if (mainForm == null)
				throw new ArgumentNullException("mainForm");

			this.mainForm = mainForm;
            // Double buffering with all painting in WM_PAINT keeps the dock layout from flickering
            // while panes are redrawn.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.DoubleBuffered = true;
			try{

                // The setting is a percentage, so a value of 70 gives a drag window opacity of
                // 0.7; any conversion failure is logged and falls back to fully opaque 1.
                if (AppUtils.Settings["SHOW_TRANSPARENT_GROUPFORM"] != null)
                {
                    int opacity = Convert.ToInt32(AppUtils.Settings["SHOW_TRANSPARENT_GROUPFORM"]);
                    UDM.DragWindowOpacity = (double)opacity / 100;
                }
            }catch(Exception exc){ AppUtils.Logger.Info(exc); UDM.DragWindowOpacity = 1;}
			
			// Terminal mode forces an opaque drag window whatever the setting says.
			if (AppUtils.Settings.TerminalMode)
				UDM.DragWindowOpacity = 1;

			// When the setting is missing the designer value False remains; an unconvertible value
			// is logged and also leaves it unchanged.
			if (AppUtils.Settings["ALLOW_DOCK_AS_TAB"] != null)
			{
				try
				{
					bool allowDockAsTab = Convert.ToBoolean( AppUtils.Settings["ALLOW_DOCK_AS_TAB"]);
					
					if ( allowDockAsTab )
					{
						UDM.DefaultPaneSettings.AllowDockAsTab = DefaultableBoolean.True;
					}
					else
					{
						UDM.DefaultPaneSettings.AllowDockAsTab = DefaultableBoolean.False;
					}
				}
				catch(Exception exc) { AppUtils.Logger.Info(exc); }
			}


            // True selects the Standard (frame only) drag window, false the LayeredWindow; a
            // conversion failure falls back to Standard. The terminal mode override sits inside
            // this block, so it applies only when the setting exists.
            if (AppUtils.Settings["CB_ONLY_SHOW_WINDOW_FRAME"] != null) {
                try {
                    Boolean onlyShowWindowFrame = Convert.ToBoolean(AppUtils.Settings["CB_ONLY_SHOW_WINDOW_FRAME"]);
                    if (onlyShowWindowFrame)
                    {
                        this.UDM.DragWindowStyle = DragWindowStyle.Standard;
                    }
                    else {
                        this.UDM.DragWindowStyle = DragWindowStyle.LayeredWindow;
                    }
                }
                catch(Exception exc)
                { 
                    UDM.DragWindowStyle = DragWindowStyle.Standard;
                    AppUtils.Logger.Info(exc); 
                }

                if (AppUtils.Settings.TerminalMode)
                {
                    UDM.DragWindowStyle = DragWindowStyle.Standard;
                }
            }

			// The filter is created with this control and installed on UDM before its events are
			// hooked, so caption elements exist before clicks can arrive.
			creationFilter = new DockManagerCreationFilter(this);

			UDM.CreationFilter = creationFilter;
			// The built-in close button stays hidden; closing goes through the custom
			// CustomCloseWindowUIElement, which calls ClosePane.
			UDM.ShowCloseButton = false;			
			creationFilter.Click += new MarketManager.Ui.ClickEventHandler(creationFilter_Click);
			creationFilter.MouseMoved += new System.Windows.Forms.MouseEventHandler(creationFilter_MouseMoved);
			// These three handlers are hooked here rather than in the designer file; Dispose
			// unhooks them together with the designer-hooked ones.
			UDM.PaneActivate += new Infragistics.Win.UltraWinDock.ControlPaneEventHandler(UDM_PaneActivate);
			UDM.PaneHidden += new Infragistics.Win.UltraWinDock.PaneHiddenEventHandler(UDM_PaneHidden);
			UDM.PaneDisplayed += new Infragistics.Win.UltraWinDock.PaneDisplayedEventHandler(UDM_PaneDisplayed);
		}
		

		/// <summary>
		/// Applies the DockingControlConfigAppearance to UDM and hands the same manager to the
		/// creation filter so the custom caption elements follow the theme too.
		/// </summary>
		internal void ApplyTheme(AppearanceManager appearanceManager)
		{
			DockingControlConfigAppearance appearance = appearanceManager.GetAppearance<DockingControlConfigAppearance>();
			
			AppearanceUtil.ApplyAppearance(this.UDM, appearance);
			creationFilter.ApplyTheme(appearanceManager);
		}

		/// <summary>
		/// For each IDataContextOwner hosted in the shown pane's panel, tells an INotifyDisplay
		/// implementer it is visible and connects the owner to the feed, except owners implementing
		/// IRequireGapClosing, which are left alone here and in UDM_PaneHidden.
		/// </summary>
		private void UDM_PaneDisplayed(object sender, Infragistics.Win.UltraWinDock.PaneDisplayedEventArgs e)
		{
			if (!IsRemoving)
			{
				List<IDataContextOwner> dataContextOwnerList = GetConnectableControl(e.Pane);
				foreach (IDataContextOwner dataContextOwner in dataContextOwnerList)
				{
					INotifyDisplay inotifyDisplay = dataContextOwner as INotifyDisplay;
					if(inotifyDisplay != null)
						inotifyDisplay.DisplayChanged(true);

					IRequireGapClosing requiringGabcClose = dataContextOwner as IRequireGapClosing;
					if(requiringGabcClose == null)
						mainForm.ConnectControlToFeed(dataContextOwner);
				}
			}
		}

		/// <summary>
		/// Mirror of UDM_PaneDisplayed: reports the display as off and disconnects each owner from
		/// the feed, again skipping IRequireGapClosing implementers.
		/// </summary>
		private void UDM_PaneHidden(object sender, Infragistics.Win.UltraWinDock.PaneHiddenEventArgs e)
		{
			if(!IsRemoving)
			{
				List<IDataContextOwner> dataContextOwnerList = GetConnectableControl(e.Pane);
				foreach (IDataContextOwner dataContextOwner in dataContextOwnerList)
				{
					INotifyDisplay inotifyDisplay = dataContextOwner as INotifyDisplay;
					if (inotifyDisplay != null)
						inotifyDisplay.DisplayChanged(false);

					IRequireGapClosing requiringGabcClose = dataContextOwner as IRequireGapClosing;
					if (requiringGabcClose == null)
						mainForm.DisconnectControlFromFeed(dataContextOwner);
				}

			}
		}

		/// <summary>
		/// Returns only the direct children of the pane's QuickAccessPanel that implement
		/// IDataContextOwner; a null pane or any other kind of pane content yields an empty list.
		/// </summary>
		private List<IDataContextOwner> GetConnectableControl(DockableControlPane pane)
		{
			List<IDataContextOwner> dataContextOwnerList = new List<IDataContextOwner>();
			if (pane != null)
			{
                if (pane.Control != null && pane.Control is QuickAccessPanel )
				{
					if (pane.Control.Controls != null)
					{
						foreach (Control child in pane.Control.Controls)
						{
							if(child is IDataContextOwner)
							{
								dataContextOwnerList.Add(child as IDataContextOwner);
							}
						}
					}
				}
			}
			return dataContextOwnerList;
		}

		/// <summary>
		/// Stores the inverse of visible in the panel's IsHiddenByDockManager flag; panes whose
		/// content is not a QuickAccessPanel are ignored.
		/// </summary>
		private void SetVisibleState(DockableControlPane pane, bool visible)
		{
			if (pane.Control is QuickAccessPanel)
			{
				(pane.Control as QuickAccessPanel).IsHiddenByDockManager = !visible;
			}
		}

		/// <summary>
		/// A panel qualifies when IsHiddenByDockManager differs from visible: asking for
		/// visible=true returns the children of panels whose flag is false, and visible=false
		/// returns those whose flag is true.
		/// </summary>
		protected internal List<Control> GetControlListWithState(bool visible)
		{

			List<Control> controlList = new List<Control>();

			foreach (DockableControlPane pane in this.UDM.ControlPanes)
			{
				if (pane.Control != null && pane.Control is QuickAccessPanel)
				{
					var qap = (QuickAccessPanel)pane.Control;
					if (qap.IsHiddenByDockManager != visible)
					{
						if (qap.Controls.Count > 0)
						{
							foreach (Control child in qap.Controls)
							{
								controlList.Add(child);
							}
						}
					}
				}
			}
			return controlList;
		}

		/// <summary>
		/// Children of every QuickAccessPanel pane regardless of hidden state, built afresh on each
		/// read.
		/// </summary>
		protected internal List<Control> ControlList
		{
			get
			{
				List<Control> controlList = new List<Control>();

				foreach (DockableControlPane pane in this.UDM.ControlPanes)
				{
					if (pane.Control != null && pane.Control is QuickAccessPanel)
					{
						var qap = (QuickAccessPanel)pane.Control;
						if (qap.Controls.Count > 0)
						{
							foreach (Control child in qap.Controls)
							{
								controlList.Add(child);
							}
						}
					}
				}
				return controlList;
			}
		}

        /// <summary>
        /// Guards against running the cleanup twice; the event unhooking runs for both disposing
        /// values, while managed cleanup is limited to disposing=true.
        /// </summary>
        bool disposed = false;
        protected override void Dispose(bool disposing)
        {
            if(!disposed)
            {
                AppUtils.Logger.Info("GroupForm1 (" + this.GetHashCode().ToString() + ") entering Dispose.");

                // Handlers are removed before base.Dispose so neither the dock manager nor the
                // creation filter calls back into a control that is being torn down.
                creationFilter.Click -= new MarketManager.Ui.ClickEventHandler(creationFilter_Click);
                creationFilter.MouseMoved -= new System.Windows.Forms.MouseEventHandler(creationFilter_MouseMoved);
                UDM.AfterToggleDockState -= new PaneEventHandler(UDM_AfterToggleDockState);
                UDM.AfterDockChange -= new PaneEventHandler(UDM_AfterDockChange_1);
                UDM.AfterSplitterDrag -= new PanesEventHandler(UDM_AfterSplitterDrag);
                UDM.BeforeDockChange -= new BeforeDockChangeEventHandler(UDM_BeforeDockChange_1);
                UDM.PaneActivate -= new Infragistics.Win.UltraWinDock.ControlPaneEventHandler(UDM_PaneActivate);
                UDM.PaneHidden -= new Infragistics.Win.UltraWinDock.PaneHiddenEventHandler(UDM_PaneHidden);
                UDM.PaneDisplayed -= new Infragistics.Win.UltraWinDock.PaneDisplayedEventHandler(UDM_PaneDisplayed);
                UDM.BeforeDockChangeStart -= new Infragistics.Win.UltraWinDock.CancelablePaneEventHandler(UDM_BeforeDockChangeStart);
                UDM.PropertyChanged -= new Infragistics.Win.PropertyChangedEventHandler(UDM_PropertyChanged);

                // Only on an explicit dispose are the mainForm reference dropped and the designer
                // container disposed, which owns UDM.
                if (disposing)
                {
                    if (mainForm != null)
                    {
                        mainForm = null;
                    }
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);

                AppUtils.Logger.Info("GroupForm1 (" + this.GetHashCode().ToString() + ") leaving Dispose.");

                disposed = true;
            }
        }

		
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{

            base.OnControlRemoved(e);
		}
		
		
		/// <summary>
		/// The getter resets the flag whenever no dock areas remain, so after the last pane closes
		/// the layout reports unchanged even though closing set the flag.
		/// </summary>
		public bool HasChanged
		{
			get
			{
				if ( UDM.DockAreas.Count == 0 )
					hasChanged = false;

				return hasChanged;
			}
			set
			{
				hasChanged = value;
			}
		}

		/// <summary>
		/// Plain stored key; nothing in this class reads it.
		/// </summary>
		public string GroupFormKey
		{
			get
			{
				return groupFromKey;
			}
			set
			{
				groupFromKey = value;
			}
		}
		
		/// <summary>
		/// Wraps control in a new QuickAccessPanel, builds pane, group and dock area, positions and
		/// floats it, then hooks the window's events. Errors are logged rather than thrown, and the
		/// pane built so far is returned.
		/// </summary>
		public DockableControlPane AddPage(string name, Control control)
		{
			DockableControlPane cp = null;
			try
			{
				hasChanged = true;

				DockableGroupPane group = new Infragistics.Win.UltraWinDock.DockableGroupPane();
				group.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;
				
				QuickAccessPanel qap = new QuickAccessPanel(this.mainForm);

				// The current Counter.Count value is appended to both default names, and again to
				// the window name in the finally block.
				qap.Name += MarketManager.BaseTypes.Counter.Count;
				
				// Fill docking makes the content take the whole panel, which the pane then sizes.
				control.Dock = System.Windows.Forms.DockStyle.Fill;
				
				control.Name += MarketManager.BaseTypes.Counter.Count;
				qap.Controls.Add(control);
                cp = new Infragistics.Win.UltraWinDock.DockableControlPane(qap);
                cp.Control = qap;
				cp.Text = name;

				// The setting is reread on every add; a missing value converts to false, so panes
				// then cannot dock as tabs.
				bool allowDockAsTab = Convert.ToBoolean( AppUtils.Settings["ALLOW_DOCK_AS_TAB"]);
					
				if ( allowDockAsTab )
				{
					cp.Settings.AllowDockAsTab = DefaultableBoolean.True;
				}
				else
				{
					cp.Settings.AllowDockAsTab = DefaultableBoolean.False;
				}

                // AddControl to floating window
				DockAreaPane dap = UDM.DockAreas.Add(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft);
				// UDM.DockAreas.Add with a location creates the area already inside the manager;
				// it then receives the group and later the pane.
				dap.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;
				
				if ( allowDockAsTab )
				{
					dap.Settings.AllowDockAsTab = DefaultableBoolean.True;
				}
				else
				{
					dap.Settings.AllowDockAsTab = DefaultableBoolean.False;
				}
				
				
				dap.Panes.Add(group);

                // Controls implementing IOpenSizeControl open at the size of their OpenBounds; all
                // others open at 600 by 600.
                if (control is IOpenSizeControl)
                {
                    Rectangle origBounds = ((IOpenSizeControl)control).OpenBounds;
                    cp.Size = new Size(origBounds.Width, origBounds.Height);
                }else
                    cp.Size = new Size(600, 600);

				// The float point is a quarter of the main form's screen working area, offset by
				// that area's origin: a 1920x1040 area at (0,0) gives (480,260), and the same size
				// on a monitor starting at X=1920 gives (2400,260).
				int width = System.Windows.Forms.Screen.FromControl( this.MainForm).WorkingArea.Width / 4;;
				int height =  System.Windows.Forms.Screen.FromControl(this.MainForm).WorkingArea.Height / 4;;

				width = width + System.Windows.Forms.Screen.FromControl(this.MainForm).WorkingArea.X;
				height = height + System.Windows.Forms.Screen.FromControl(this.MainForm).WorkingArea.Y;

				dap.FloatingLocation = new Point( width, height);
								
				// Cascades new windows: each floating pane sitting exactly on the candidate point
				// moves it by 10 in both directions. With existing panes at (480,260) and then
				// (490,270) in enumeration order, the new area ends at (500,280).
				DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
				
				try
				{
					while(iter.MoveNext()) 
					{
						DockableControlPane pane = iter.Current;
						if(pane.DockedState == DockedState.Floating)
						{
							if(pane.DockAreaPane.FloatingLocation.X == dap.FloatingLocation.X
								&& pane.DockAreaPane.FloatingLocation.Y == dap.FloatingLocation.Y)
							{
								dap.FloatingLocation = new Point(dap.FloatingLocation.X + 10, dap.FloatingLocation.Y +10);
							}
						}
					}
				}
				finally
				{
					// The pane enumerator is disposed explicitly, a pattern repeated by every loop
					// over UDM.ControlPanes in this class.
					if (iter as IDisposable != null) (iter as IDisposable).Dispose();
				}

				// The dock area takes the pane's size so the floating window opens at exactly the
				// size chosen above.
				dap.Size = new Size( cp.Size.Width, cp.Size.Height);
				UDM.DockAreas.Add(dap);

				// The pane joins its group only after the area has been placed, so the cascade
				// loop above never compares the new area with itself.
				group.Panes.Add(cp);
				
				// Floating with an explicit rectangle places the window at the computed location
				// and size before it is shown.
				cp.Float(true , new Rectangle(dap.FloatingLocation, dap.Size));
				cp.Show();
			}
			catch(Exception exc)
			{
				AppUtils.Logger.Info(exc);
			}
			finally
			{
                // Window handlers are removed before being added so each is subscribed once, even
                // if the window already had them; listeners then learn the new window is selected.
                DockableWindow dw = cp.Control.Parent as DockableWindow;

                if (dw != null)
				{
					dw.DoubleClick -= new EventHandler(dw_DoubleClick);
					dw.GotFocus -= new EventHandler(dw_GotFocus);
					dw.DragOver -= new DragEventHandler(windowParent_DragOver);
					dw.DragDrop -= new DragEventHandler(windowParent_DragDrop);
					dw.KeyPress -= new KeyPressEventHandler(windowParent_KeyPress);

					dw.DoubleClick += new EventHandler(dw_DoubleClick);
					dw.GotFocus += new EventHandler(dw_GotFocus);
					dw.DragOver += new DragEventHandler(windowParent_DragOver);
					dw.DragDrop += new DragEventHandler(windowParent_DragDrop);
					dw.KeyPress += new KeyPressEventHandler(windowParent_KeyPress);
					dw.Name = "DockWindow-" + MarketManager.BaseTypes.Counter.Count;
					if(this.SelectedWindowChanged != null)
					{
						this.SelectedWindowChanged(dw, new EventArgs());
					}
				}
				
			}
			return cp;
		}



        /// <summary>
        /// Builds a floating dock area for an existing panel without adding it to UDM: the panel is
        /// hidden and only kept in the pane's Tag, not set as its Control. An empty location or
        /// size falls back to defaults.
        /// </summary>
        public Infragistics.Win.UltraWinDock.DockAreaPane AddPageForExistingControl1(
                                                                              QuickAccessPanel qap,
                                                                              Point location,
                                                                              Size size,
                                                                              string paneCaption)
        {
            hasChanged = true;
            DockAreaPane dap = null;
            DockableControlPane cp = null; 

            qap.Visible = false;

            DockableGroupPane dgp = new DockableGroupPane();
            dgp.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;

            cp = new Infragistics.Win.UltraWinDock.DockableControlPane();

            cp.Tag = qap;
            cp.Text = paneCaption;  
            cp.Size = qap.Size;

            
            
            // Both the pane and its dock area get the same AllowDockAsTab value from the setting,
            // as in AddPage.
            bool allowDockAsTab = Convert.ToBoolean(AppUtils.Settings["ALLOW_DOCK_AS_TAB"]);
            if (allowDockAsTab)
            {
                cp.Settings.AllowDockAsTab = DefaultableBoolean.True;
            }
            else
            {
                cp.Settings.AllowDockAsTab = DefaultableBoolean.False;
            }

            dgp.Panes.Add(cp);


            dap = new DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft);
            dap.ChildPaneStyle = ChildPaneStyle.HorizontalSplit;

            if (allowDockAsTab)
            {
                dap.Settings.AllowDockAsTab = DefaultableBoolean.True;
            }
            else
            {
                dap.Settings.AllowDockAsTab = DefaultableBoolean.False;
            }


            dap.Panes.Add(dgp);

            // The default point is half of half the primary working area: for 1920x1040, width 960
            // minus 480 gives 480, and height 520 minus 260 gives 260; non-positive results become
            // 20.
            int width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2;
            int height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height / 2;

            int offsetWidth   = width / 2;
            int offsetHeigth  = height / 2;

            int dockLeft = width - offsetWidth;
            int dockTop  = height - offsetHeigth;

            if (!(dockLeft > 0))
            {
                dockLeft = 20;
            }
			
			if ( !(dockTop > 0 ) )
			{
				dockTop = 20;
			}
			
			
			
			// Point.Empty is (0,0), so a requested location of exactly (0,0) is treated as none
			// and receives the default.
			if ( location != Point.Empty )
			{
			    dap.FloatingLocation = new Point( location.X, location.Y );
            }
			else
			{
				dap.FloatingLocation = new Point( dockLeft , dockTop );
			}

            // Size.Empty falls back to the pane size, which was copied from the panel's current
            // size.
            if (size != Size.Empty)
            {
                dap.Size = new Size(size.Width, size.Height);
            }
			else
			{
				dap.Size = new Size(cp.Size.Width, cp.Size.Height);
			}

            // the dock area is not added to the manager here; the caller does that

            return dap;
        }



		/// <summary>
		/// Detaches every floating QuickAccessPanel and returns its panel, floating bounds and
		/// caption so AddPagesForExistingControl can rehost it. Panes are gathered first and
		/// removed afterwards so the pane collection is not changed while it is being enumerated.
		/// </summary>
		public List<FloatingPaneElement> RemoveAndListFloatingPanes()
		{
			List<FloatingPaneElement> floatingPaneElements = new List<FloatingPaneElement>();
			try
			{
				ArrayList list = new ArrayList();
                
				DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
				try
				{
					while(iter.MoveNext()) 
					{
						DockableControlPane pane = iter.Current;
						if (pane.DockedState == DockedState.Floating )
						{
							
							if (pane.Control != null && pane.Control is QuickAccessPanel )
							{
								list.Add(pane);
							}
						}
					}
				}
				finally
				{
					if (iter as IDisposable != null) (iter as IDisposable).Dispose();
				}					

				foreach (DockableControlPane pane in list)
				{
					if (pane.DockedState == DockedState.Floating )
					{
						QuickAccessPanel qap = pane.Control as QuickAccessPanel;
						// Bounds stay empty unless a window is found; the size comes from the
						// window's parent container rather than from the pane.
						Point bounds = Point.Empty;
						Size size = Size.Empty;

						DockableWindow dw = this.GetDockWindowForQuickAccessPanel(qap);
						if (dw != null)
						{
							bounds = pane.DockAreaPane.FloatingLocation;
							size = dw.Parent.Size;
						}

						string caption = pane.Text;

						FloatingPaneElement fpe = new FloatingPaneElement();
						// The panel is undocked and hidden, its pane removed and closed, and the
						// panel removed from this control, leaving the returned record as its only
						// holder here.
						qap.Dock = DockStyle.None;
						fpe.Qap = qap;
						fpe.Bounds = new Rectangle(bounds, size);
						fpe.Caption = caption;
						floatingPaneElements.Add(fpe);
						
						qap.Visible = false;
						dw.Visible = false;

                        UDM.ControlPanes.Remove(pane);
						pane.Close(true);
						
						this.Controls.Remove(qap);

						// Each detached pane marks the layout changed; the whole loop is wrapped
						// so a failure logs and returns the records collected so far.
						HasChanged = true;
					}
				}
			}
			catch(Exception exc)
			{
				AppUtils.Logger.Info(exc);
			}
			return floatingPaneElements;
		}
		
		/// <summary>
		/// Rehosts detached panels: inside BeginInit/EndInit it builds, for each record, a
		/// DockableWindow inside a WindowDockingArea owned by UDM and a dock area at the recorded
		/// bounds. Afterwards it shows floating windows, maximizes panels listed in
		/// floatingDockManager unless ignoreFloatingDock is set, and reattaches window events. A
		/// null or empty list does nothing.
		/// </summary>
		public void AddPagesForExistingControl( List<FloatingPaneElement> paneElements, bool ignoreFloatingDock = false )
		{
			if( paneElements != null && paneElements.Count > 0)
			{
				this.UDM.BeginInit();
				
				List<DockAreaPane> dockAreaPaneList = new List<DockAreaPane>();

				foreach(FloatingPaneElement p in paneElements)
				{
					DockableWindow dockableWindow = new DockableWindow();
					WindowDockingArea windowDockingArea = new WindowDockingArea();
					DockAreaPane dockAreaPane = new DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, Guid.Empty);
					
					DockableControlPane dockableControlPane = new DockableControlPane(Guid.Empty, Guid.Empty, -1, Guid.Empty, -1);
					
					dockAreaPane.FloatingLocation = p.Bounds.Location;
					dockableControlPane.Control = p.Qap;
					
					// The recorded rectangle becomes the pane's original bounds and both the pane
					// and area sizes.
					dockableControlPane.OriginalControlBounds = new Rectangle(p.Bounds.Location, p.Bounds.Size);
					
					dockableControlPane.Size = p.Bounds.Size;
					dockableControlPane.Text = p.Caption;
					dockAreaPane.Size = p.Bounds.Size;
					
					dockAreaPane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane });

					dockableWindow.SuspendLayout();
					windowDockingArea.SuspendLayout();
					
					dockableWindow.Owner = this.UDM;
					windowDockingArea.Owner = this.UDM;
					
					
                    // The panel is added directly to the DockableWindow so pane.Control.Parent is
                    // that window, which AssignWindowEvents and the GetDockWindow lookups depend
                    // on.
                    windowDockingArea.Dock = System.Windows.Forms.DockStyle.Fill;
                    windowDockingArea.Controls.Add(dockableWindow);
                  
					dockableWindow.Controls.Add(p.Qap);
					
					p.Qap.Visible = true;
					
					dockableWindow.ResumeLayout();
					windowDockingArea.ResumeLayout();
					dockAreaPaneList.Add(dockAreaPane);
				}

				// All areas are added in one call before EndInit so the manager lays them out
				// together.
				this.UDM.DockAreas.AddRange(dockAreaPaneList.ToArray());

				this.UDM.EndInit();
				
				UDM.ShowFloatingWindows = true;

				// A listed panel is maximized with dockToMainForm false, which maximizes its own
				// floating form on the screen recorded for it.
				if (!ignoreFloatingDock)
				{
					foreach (DockAreaPane daPane in UDM.DockAreas)
					{
						if (daPane.Panes.Count > 0)
						{
							var dockableControlPane = daPane.Panes[0] as DockableControlPane;

							if (dockableControlPane != null)
							{
								QuickAccessPanel qap = dockableControlPane.Control as QuickAccessPanel;

								if (floatingDockManager.List.Contains(qap))
								{
									MaximizeDockWindow(dockableControlPane.Control.Parent as DockableWindow, false);
								}
							}
						}
					}
				}
				// Runs last so every new window, now parented, gets its handlers and raises
				// SelectedWindowChanged.
				AssignWindowEvents();


			}
			
		}

		/// <summary>
		/// Single-panel variant of AddPagesForExistingControl: the area is added to UDM before the
		/// window is built, and there is no BeginInit/EndInit, no maximize handling and no event
		/// hookup.
		/// </summary>
		public void AddPageForExistingControl( QuickAccessPanel qap, Point location, Size size, string paneCaption)
		{
            DockableWindow dockableWindow = new DockableWindow();
			WindowDockingArea windowDockingArea = new WindowDockingArea();
			DockAreaPane dockAreaPane = new DockAreaPane(Infragistics.Win.UltraWinDock.DockedLocation.DockedLeft, Guid.Empty);
			DockableControlPane dockableControlPane = new DockableControlPane(Guid.Empty, Guid.Empty, -1, Guid.Empty, -1);
            
			dockAreaPane.FloatingLocation = location;
			dockableControlPane.Control = qap;
			
			dockableControlPane.OriginalControlBounds = new Rectangle(location, size);
			
			dockableControlPane.Size = size;
			dockableControlPane.Text = paneCaption;
			dockAreaPane.Size = size;

			
			dockAreaPane.Panes.AddRange(new Infragistics.Win.UltraWinDock.DockablePaneBase[] { dockableControlPane });

			UDM.DockAreas.AddRange(new Infragistics.Win.UltraWinDock.DockAreaPane[] { dockAreaPane });

			dockableWindow.SuspendLayout();
			windowDockingArea.SuspendLayout();

			dockableWindow.Owner = this.UDM;
			windowDockingArea.Owner = this.UDM;
            
            
			windowDockingArea.Dock = System.Windows.Forms.DockStyle.Fill;
			windowDockingArea.Controls.Add(dockableWindow);
          
			dockableWindow.Controls.Add(qap);
            
			qap.Visible = true;
            
			dockableWindow.ResumeLayout();
			windowDockingArea.ResumeLayout();

          
            
		}


		/// <summary>
		/// Finds the pane, clears any maximize state it held, disposes its content, panel and
		/// window, and removes it from UDM. Tab selections are saved first and restored after
		/// layout resumes, then ControlClosed is raised. If no pane matches, nothing is disposed
		/// but the event is still raised.
		/// </summary>
		public void ClosePane(DockableControlPane Pane)
		{
			DockableControlPanesCollection cpc = UDM.ControlPanes;
			this.UDM.SuspendLayout();

			// Saved before anything changes because closing a tab reorganizes its group.
			SaveRestoreTabPaneIndices(true);

			DockableControlPaneEnumerator iter = cpc.GetEnumerator();
			try
			{
				while(iter.MoveNext()) 
				{
					DockableControlPane pane = iter.Current;

					if (pane.Equals(Pane))
					{
						if (pane.Maximized)
						{
							if (pane.DockedState == DockedState.Floating)
							{
								// The screen under the pane's floating rectangle is released so
								// another floating window can maximize onto it later.
								var screen = Screen.FromRectangle(GetActualPaneBounds(pane));
								floatingDockManager.ReleaseScreen(screen.DeviceName);
							}
							pane.Maximized = false;
							ResetMaximizedState();
						}
						paneSizeBeforeMaximize.Remove(pane);
						// Whichever tracker points at this pane is cleared, the floating one
						// first, so no maximize state outlives the pane.
						if (floatingDockManager.MaximizedWindow != null && floatingDockManager.MaximizedWindow.Pane == pane)
						{
							floatingDockManager.MaximizedWindow = null;
						}else if (maximizedWindow != null && maximizedWindow.Pane == pane)
						{
							maximizedWindow = null;
						}

                        // The pane's caption UI elements are cleared before the window beneath
                        // them is disposed.
                        pane.Element.ChildElements.Clear();

						if(pane.Control != null)
						{
							Control control = pane.Control;

							this.Controls.Remove(control);

                            // Only the panel's first child, the content control, is disposed
                            // explicitly; the panel itself is disposed further down.
                            if (control is QuickAccessPanel)
                            {
                                floatingDockManager.List.Remove(control as QuickAccessPanel);
                                if (control.Controls.Count > 0)
                                {
                                    Control qp = control.Controls[0];
                                    control.Controls.RemoveAt(0);
                                    qp.Dispose();
                                    qp = null;
                                }
                            }
                            // The window's handlers are removed before it is disposed, matching
                            // what AddPage and AssignWindowEvents hook.
                            if (control.Parent is DockableWindow)
                            {
                                DockableWindow dw = (control.Parent as DockableWindow);
                                if (dw != null)
                                {
                                    dw.DoubleClick -= new EventHandler(dw_DoubleClick);
                                    dw.GotFocus -= new EventHandler(dw_GotFocus);
                                    dw.DragOver -= new DragEventHandler(windowParent_DragOver);
                                    dw.DragDrop -= new DragEventHandler(windowParent_DragDrop);
                                    dw.KeyPress -= new KeyPressEventHandler(windowParent_KeyPress);


                                    dw.Dispose();
                                    dw = null;
                                }
                            }

							last_window = null;

							MainForm.DeletePopupControl();

							control.Dispose();
							control = null;
						}
					    UDM.ControlPanes.Remove(pane);
					    pane.Dispose();
                    }
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			try
			{
				UDM.ResumeLayout();
			}
			catch
			{
				// sometimes ResumeLayout throws exception because of internal null object
			}

			finally
			{
				UDM.ResumeLayout();
				GC.Collect();
			}
			SaveRestoreTabPaneIndices(false);

            if (ControlClosed != null)
            {
                ControlClosed.Invoke(this);
            }

			// AllowDrop was switched off while maximizing; it returns only when no floating window
			// remains maximized onto the main form.
			if (floatingDockManager.MaximizedWindow == null)
			{
				UDM.AllowDrop = true;
			}
		}

		/// <summary>
		/// Sets every pane's caption to an empty string.
		/// </summary>
		public void ClearPaneCaptions()
		{

			DockableControlPanesCollection cpc = UDM.ControlPanes;
			DockableControlPaneEnumerator iter = cpc.GetEnumerator();
			try
			{
				while(iter.MoveNext()) 
				{
					DockableControlPane pane = iter.Current;
					pane.Text = "";
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}
		}

		/// <summary>
		/// Shows every pane closed by HideDockedAndIntersectingWindows and turns dragging, docking
		/// on all four sides and floating back on by default.
		/// </summary>
		public void ResetMaximizedState()
		{
			UDM.ShowAll();
			UDM.DefaultPaneSettings.AllowDragging = DefaultableBoolean.True;
			UDM.DefaultPaneSettings.AllowDockBottom = DefaultableBoolean.True;
			UDM.DefaultPaneSettings.AllowDockTop = DefaultableBoolean.True;
			UDM.DefaultPaneSettings.AllowDockRight = DefaultableBoolean.True;
			UDM.DefaultPaneSettings.AllowDockLeft = DefaultableBoolean.True;
			UDM.DefaultPaneSettings.AllowFloating = DefaultableBoolean.True;
		}
        
		/// <summary>
		/// Double-clicking a dock window toggles it between maximized and restored.
		/// </summary>
		private void dw_DoubleClick(object sender, System.EventArgs e)
		{
            MaximizeRestoreDockWindow(sender);
		}

		/// <summary>
		/// Compares the window's floating rectangle (floating location plus dock area size) with
		/// the main form's screen working area when that form is maximized, otherwise with its
		/// bounds. A 400x300 window at (2000,100) against a form at (0,0) of 1920x1080 gives false;
		/// no top-level control also gives false.
		/// </summary>
		internal static bool IntersectsMainForm(DockableWindow dockableWindow, GroupForm1 groupForm)
		{
			if (groupForm.TopLevelControl != null)
			{
				Rectangle rect = new Rectangle(dockableWindow.Pane.DockAreaPane.FloatingLocation, dockableWindow.Pane.DockAreaPane.Size);
				Rectangle intersect;
				Form f = groupForm.TopLevelControl as Form;
				if (f != null && f.WindowState == FormWindowState.Maximized)
				{
					intersect = Screen.FromControl(f).WorkingArea;
				}
				else
				{
					intersect = groupForm.TopLevelControl.Bounds;
				}

				return rect.IntersectsWith(intersect);
			}
			return false;
		}

		/// <summary>
		/// Rectangle formed by the dock area's floating location and size, used to find which
		/// screen a pane is on.
		/// </summary>
		private Rectangle GetActualPaneBounds(DockableControlPane dockPane)
		{
			return new Rectangle(dockPane.DockAreaPane.FloatingLocation, dockPane.DockAreaPane.Size);
		}

        /// <summary>
        /// dockToMainForm true locks docking and floating, records the window in one of the two
        /// trackers, docks a floating pane back, hides the other windows and shows this one. False
        /// maximizes the pane's own form on its screen. Both mark the pane maximized, update the
        /// title and disable drops.
        /// </summary>
        private void MaximizeDockWindow(DockableWindow dockableWindow, bool dockToMainForm)
		{
			DockableControlPane dockPane = dockableWindow.Pane;
			dockPane.Settings.AllowDragging = DefaultableBoolean.False;
			SaveRestoreTabPaneIndices(true);
			// Remove before Add because Hashtable.Add throws when the key already exists.
			paneSizeBeforeMaximize.Remove(dockableWindow);
			paneSizeBeforeMaximize.Add(dockableWindow, dockableWindow.Size);
			if (dockToMainForm)
			{ 
				UDM.DefaultPaneSettings.AllowDockBottom = DefaultableBoolean.False;
				UDM.DefaultPaneSettings.AllowDockTop = DefaultableBoolean.False;
				UDM.DefaultPaneSettings.AllowDockRight = DefaultableBoolean.False;
				UDM.DefaultPaneSettings.AllowDockLeft = DefaultableBoolean.False;
				UDM.DefaultPaneSettings.AllowFloating = DefaultableBoolean.False;
				if (dockPane.DockedState == DockedState.Floating)
				{
					// A floating pane is listed in floatingDockManager and docked back with
					// Dock(false); RestoreDockWindow later floats it again because the panel is in
					// that list.
					floatingDockManager.List.Add(dockPane.Control as QuickAccessPanel);
					floatingDockManager.MaximizedWindow = dockableWindow;
					dockPane.Dock(false);
				}
				else
				{
					maximizedWindow = dockableWindow;
				}
				paneSizeBeforeMaximize.Remove(dockableWindow);
				paneSizeBeforeMaximize.Add(dockableWindow, dockableWindow.Size);
				// Closes docked and overlapping windows; the Show call that follows brings the
				// maximized pane back, since it is closed too.
				this.HideDockedAndIntersectingWindows();
				dockPane.Show();
				
			}
			else
			{
				var bounds = GetActualPaneBounds(dockPane);
				var screen = Screen.FromRectangle(bounds);
				// Records the screen under the window in the panel's floatingDockManager entry so
				// IsScreenOccupied blocks a second maximize there.
				floatingDockManager.List[dockPane.Control as QuickAccessPanel].OccupiedScreen = screen.DeviceName;
				dockPane.Control.FindForm().WindowState = FormWindowState.Maximized;

			}
			dockableWindow.Pane.Maximized = true;
			if (dockableWindow.Pane.Control is QuickAccessPanel)
			{
				((QuickAccessPanel) dockPane.Control).Maximized = dockPane.Maximized;
				MainForm.SetWindowTitle(dockPane, ((QuickAccessPanel) dockPane.Control).PlainTitle);
			}
			// Drops are blocked while a window is maximized; ClosePane and RestoreDockWindow
			// switch them back on.
			UDM.AllowDrop = false;

			AppUtils.Logger.Info( "MaximizedSize1: " + dockPane.Size.Width + "/" + dockPane.Size.Height + "  " +
				dockableWindow.Size.Width + "/" + dockableWindow.Size.Height );
		}

        /// <summary>
        /// Picks the restore rectangle: the floatingDockManager entry's saved bounds when the panel
        /// is listed, otherwise the saved pre-maximize size at (0,0), otherwise Rectangle.Empty.
        /// </summary>
        private void RestoreDockWindow(DockableWindow dockableWindow)
		{
            if (dockableWindow != null)
            {
                Rectangle bounds = Rectangle.Empty;
                DockableControlPane dockPane = dockableWindow.Pane;
                if (this.floatingDockManager.List.Contains(dockPane.Control as QuickAccessPanel))
                {
                    bounds = this.floatingDockManager.List[dockPane.Control as QuickAccessPanel].FloatingPaneElement.Bounds;
                }
                else if (paneSizeBeforeMaximize[dockableWindow] != null)
                {
                    bounds = new Rectangle(Point.Empty, (Size)paneSizeBeforeMaximize[dockableWindow]);
                }
                
                this.RestoreDockWindow(dockableWindow, bounds);
            }
		}	

		/// <summary>
		/// Clears Maximized, then floats a listed panel back to bounds and drops its entry, or else
		/// returns a non-main form to Normal and resizes and moves it. It clears the matching
		/// maximize tracker, shows all panes, restores tab selections and reopens dragging and
		/// docking once no floating window is maximized onto the main form.
		/// </summary>
		private void RestoreDockWindow(DockableWindow dockableWindow, Rectangle bounds)
		{
			if (dockableWindow != null)
			{
				DockableControlPane pane = dockableWindow.Pane;

                Rectangle actualPaneBounds = new Rectangle(pane.DockAreaPane.FloatingLocation, pane.DockAreaPane.Size);
                var screen = Screen.FromRectangle(actualPaneBounds);

                pane.Maximized = false;
				if (floatingDockManager.List.Contains(pane.Control as QuickAccessPanel))
				{
					pane.Float(false, bounds);
					floatingDockManager.List.Remove(pane.Control as QuickAccessPanel);
				}
				else
				{
					Form f = pane.Control.FindForm();
					// The main form itself is never set back to Normal; only a floating window's
					// own form is.
					if (f != MainForm)
						pane.Control.FindForm().WindowState = FormWindowState.Normal;
					// The window's grandparent container is resized to the restored size and the
					// dock area moved to the restored location.
					dockableWindow.Parent.Parent.Size = bounds.Size;
					pane.DockAreaPane.FloatingLocation = bounds.Location;
				}
				
                // Only when this window held one of the trackers are all panes shown again and the
                // saved tab selections reapplied.
                if (floatingDockManager.MaximizedWindow == dockableWindow)
				{
					UDM.ShowAll();
					floatingDockManager.MaximizedWindow = null;
					SaveRestoreTabPaneIndices(false);
				}
                else if (MaximizedWindow == dockableWindow)
				{
					UDM.ShowAll();
					maximizedWindow = null;
					SaveRestoreTabPaneIndices(false);
				}
				if (pane.Control is QuickAccessPanel)
				{
					((QuickAccessPanel)pane.Control).Maximized = pane.Maximized;
					MainForm.SetWindowTitle(pane, ((QuickAccessPanel)pane.Control).PlainTitle);
				}
                
                dockableWindow.Pane.Show();
				pane.Settings.AllowDragging = DefaultableBoolean.True;
				// The defaults stay locked while another floating window is still maximized onto
				// the main form.
				if (floatingDockManager.MaximizedWindow == null)
				{
					UDM.DefaultPaneSettings.AllowDragging = DefaultableBoolean.True;
					UDM.DefaultPaneSettings.AllowDockBottom = DefaultableBoolean.True;
					UDM.DefaultPaneSettings.AllowDockTop = DefaultableBoolean.True;
					UDM.DefaultPaneSettings.AllowDockRight = DefaultableBoolean.True;
					UDM.DefaultPaneSettings.AllowDockLeft = DefaultableBoolean.True;
					UDM.DefaultPaneSettings.AllowFloating = DefaultableBoolean.True;
				}
				UDM.AllowDrop = true;
				
				
				
				
				AppUtils.Logger.Info( "MaximizedSize2: " + pane.Size.Width + "/" + pane.Size.Height + "  " +
					dockableWindow.Size.Width + "/" + dockableWindow.Size.Height );
			}

		}

        /// <summary>
        /// When not maximized: a floating panel overlapping the main form maximizes onto it only if
        /// neither tracker is set; one elsewhere maximizes its own form only if its screen is free;
        /// a docked pane always maximizes onto the main form. When maximized it restores and
        /// announces the selection. Errors are swallowed.
        /// </summary>
        public void MaximizeRestoreDockWindow(object sender)
        {
            if (sender is DockableWindow)
            {
                try
                {
                    Hashtable ps = this.paneSizeBeforeMaximize;
                    DockableWindow dw = sender as DockableWindow;
                    Rectangle bounds = new Rectangle(dw.Pane.DockAreaPane.FloatingLocation, dw.Pane.DockAreaPane.Size);
                    var screen = Screen.FromRectangle(bounds);
                    if (!dw.Pane.Maximized) // open fullscreen
                    {
                        if (dw.Pane.DockedState == DockedState.Floating)
                        {
                          
                                if (dw.Pane.Control is QuickAccessPanel)
                                {
                                    if (IntersectsMainForm(dw, this))
                                    {
                                        if (floatingDockManager.MaximizedWindow == null && this.MaximizedWindow == null)
                                        {
                                            MaximizeDockWindow(dw, true);
                                        }
                                    }
                                    else if (!floatingDockManager.IsScreenOccupied(screen.DeviceName))
                                    {
                                        MaximizeDockWindow(dw, false);
                                    }
                                }
                            
                        }
                        else
                        {
                            MaximizeDockWindow(dw, true);
                        }
                    }
                    else
                    {
                        this.RestoreDockWindow(dw);     
                        if(SelectedWindowChanged != null)
                        {
                            SelectedWindowChanged(sender as DockableWindow, new EventArgs());
                        }
                    }
                }
                catch { }
            }
        }

		/// <summary>
		/// Closes every docked pane and every floating pane that overlaps the main form, including
		/// the one being maximized; ShowAll in ResetMaximizedState and RestoreDockWindow brings
		/// them back.
		/// </summary>
		private void HideDockedAndIntersectingWindows()
		{
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while(iter.MoveNext()) 
				{
					DockableControlPane pane = iter.Current;
					var paneParent = pane.Control.Parent as DockableWindow;
					if (pane.DockedState == DockedState.Docked || (paneParent != null && GroupForm1.IntersectsMainForm(paneParent, this)))
					{
						pane.Close();
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}	
		}
        
		/// <summary>
		/// Restores the floating window maximized onto the main form, provided its panel is still
		/// listed; MaximizeRestoreDockWindow takes the restore branch because that pane is marked
		/// maximized.
		/// </summary>
		internal void ResetMaximizedFloatingWindow()
		{
			if (floatingDockManager.MaximizedWindow != null)
			{
				var qap = floatingDockManager.MaximizedWindow.Pane.Control as QuickAccessPanel;
				if (qap != null && floatingDockManager.List.Contains(qap))
				{
					MaximizeRestoreDockWindow(floatingDockManager.MaximizedWindow);
				}
			}
		}

		/// <summary>
		/// Returns how many groups were saved or restored. Two panes in one tab group count once:
		/// on save the second finds the group already present, and on restore the first applies and
		/// removes the entry so the second finds nothing.
		/// </summary>
		private int SaveRestoreTabPaneIndices(bool save)
		{
            int count = 0;

			DockableGroupPane dockGroup = null;

			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while(iter.MoveNext()) 
				{
					DockableControlPane pane = iter.Current;
					dockGroup = pane.Parent;
					// Only tab groups are saved, but any group with an entry is restored.
					if ( save 
						&& dockGroup.ChildPaneStyle == ChildPaneStyle.TabGroup
						&& !selectedTabIndices.ContainsKey(dockGroup)
						)
					{
						selectedTabIndices.Add( dockGroup, dockGroup.SelectedTabIndex );
                        count++;
					}
					else if ( !save 
						&& selectedTabIndices.ContainsKey(dockGroup) 
						)
					{
						dockGroup.SelectedTabIndex = selectedTabIndices[dockGroup];
                        count++;
						selectedTabIndices.Remove( dockGroup );
					}
					
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}
            return count;
		}

		/// <summary>
		/// Matches only panes whose content is exactly a QuickAccessPanel (not a subclass) and
		/// whose first child is the given control; the search stops at that match even when the
		/// panel's parent is not a DockableWindow, returning null.
		/// </summary>
		public DockableWindow GetDockWindowForControl(Control controlToSearchFor)
		{
			DockableWindow dockableWindow = null;

			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if ((pane.Control != null) && pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
					{
                        QuickAccessPanel qap = pane.Control as QuickAccessPanel;
						if (qap.Controls != null && qap.Controls.Count > 0)
						{
							if (qap.Controls[0].Equals(controlToSearchFor))
							{
								if (pane.Control.Parent is DockableWindow)
								{
									dockableWindow = pane.Control.Parent as DockableWindow;
								}
								break;
							}
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return dockableWindow;
		}

		/// <summary>
		/// One entry per exact QuickAccessPanel pane; an entry is null when that panel's parent is
		/// not a DockableWindow.
		/// </summary>
		public ArrayList GetDockWindows()
		{
			ArrayList dockableWindows = new ArrayList();
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if (pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
					{
						dockableWindows.Add(pane.Control.Parent as DockableWindow);
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return dockableWindows;
		}

		/// <summary>
		/// Same search as GetDockWindowForControl, but by panel identity rather than by its first
		/// child.
		/// </summary>
		public DockableWindow GetDockWindowForQuickAccessPanel(QuickAccessPanel _qap)
		{
			DockableWindow dockableWindow = null;
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if ((pane.Control != null) && pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
					{
						var qap = pane.Control as QuickAccessPanel;
						if (_qap.Equals(qap))
						{
							if (pane.Control.Parent is DockableWindow)
							{
								dockableWindow = pane.Control.Parent as DockableWindow;
							}
							break;
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return dockableWindow;
		}

		/// <summary>
		/// Returns the pane whose exact QuickAccessPanel holds the given control as its first
		/// child, or null.
		/// </summary>
		public DockableControlPane GetDockPaneForControl(Control controlToSearchFor)
		{
			DockableControlPane dockableControlPaneResult = null;

			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if ((pane.Control != null) && pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
					{
                        QuickAccessPanel qap = pane.Control as QuickAccessPanel;             
						if (qap.Controls.Count > 0 && qap.Controls[0].Equals(controlToSearchFor))
						{
                            dockableControlPaneResult = pane;
							break;
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return dockableControlPaneResult;
		}
        
		/// <summary>
		/// A null panel returns null without scanning.
		/// </summary>
		public DockableControlPane GetDockPaneForQickAccessPanel(QuickAccessPanel qap)
		{
			DockableControlPane dockableControlPane = null;
			if (qap != null)
			{
				DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
				try
				{
					while (iter.MoveNext())
					{
						DockableControlPane pane = iter.Current;
						if (pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
						{
							if (qap.Equals(pane.Control))
							{
								dockableControlPane = pane;
								break;
							}
						}
					}
				}
				finally
				{
					if (iter as IDisposable != null) (iter as IDisposable).Dispose();
				}
			}
			return dockableControlPane;
		}
        
		/// <summary>
		/// Every pane's Control, whatever its type, in collection order.
		/// </summary>
		public ArrayList GetControls()
		{
			ArrayList controls = new ArrayList();
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					controls.Add( pane.Control );
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return controls;
		}

		/// <summary>
		/// Rehooks the window handlers of every pane, removing each before adding so none is
		/// doubled; unlike AddPage, KeyPress is not hooked here. The assertion reports panes whose
		/// content is not directly inside a DockableWindow.
		/// </summary>
		public void AssignWindowEvents()
		{
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					DockableWindow dw = pane.Control.Parent as DockableWindow;
					System.Diagnostics.Trace.Assert(dw != null, "DockableWindowParent is null");
					if (dw != null)
					{
						dw.DoubleClick -= new EventHandler(dw_DoubleClick);
						dw.GotFocus -= new EventHandler(dw_GotFocus);
						dw.DragOver -= new DragEventHandler(windowParent_DragOver);
						dw.DragDrop -= new DragEventHandler(windowParent_DragDrop);

						dw.DoubleClick += new EventHandler(dw_DoubleClick);
						dw.GotFocus += new EventHandler(dw_GotFocus);
						dw.DragOver += new DragEventHandler(windowParent_DragOver);
						dw.DragDrop += new DragEventHandler(windowParent_DragDrop);

						// Raised once per window, so the last window enumerated is the final
						// selection listeners see.
						if(this.SelectedWindowChanged != null)
						{
							this.SelectedWindowChanged(dw, new EventArgs());
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}
		}

        /// <summary>
        /// Dispatches on the clicked caption element's type; each branch first checks that the
        /// element belongs to a DockableWindow. News branches act on content implementing
        /// INewsWindow, close and min/max go through ClosePane and MaximizeRestoreDockWindow, and
        /// the bookmark branch saves the content when it is both IBookmarkControl and
        /// ISerializableControl.
        /// </summary>
        private void creationFilter_Click(object sender, UIElementEventArgs e)
        {
            if (sender is CustomCaptionWindowListUIElement)
            {
                CustomCaptionWindowListUIElement elem = sender as CustomCaptionWindowListUIElement;
                if (elem.Control is DockableWindow)
                {
                    DockableWindow dockableWindow = elem.Control as DockableWindow;
                    if (RequestShowWindowContentReplacementList != null)
                    {
                        RequestShowWindowContentReplacementList(dockableWindow.Pane, elem.Rect);
                    }
                }
            }
			if (sender is CustomCaptionLinkUIElement)
			{
				CustomCaptionLinkUIElement elem = sender as CustomCaptionLinkUIElement;
				
				if (elem.Control is DockableWindow)
				{
					DockableWindow dockableWindow = elem.Control as DockableWindow;
					if (RequestShowCompositeKeyOption != null)
					{
						RequestShowCompositeKeyOption(dockableWindow.Pane, elem.Rect);
					}
				}
			}
            if (sender is CustomCaptionNewsUIElement)
            {
                CustomCaptionNewsUIElement elem = sender as CustomCaptionNewsUIElement;
                if (elem.Control is DockableWindow)
                {
                    Control control = GetControlFromDockableWindow(elem.Control);

                    if (control != null && control is INewsWindow)
                    {
                        (control as INewsWindow).GetMainIndex();
                    }
                }
            }
            if (sender is CustomAutomaticNewsUIElement)
            {
                CustomAutomaticNewsUIElement elem = sender as CustomAutomaticNewsUIElement;
                if (elem.Control is DockableWindow)
                {
                    Control control = GetControlFromDockableWindow(elem.Control);

                    // Each click flips DisplayAutoStory, so the element works as an on/off switch.
                    if (control != null && control is INewsWindow)
                    {
                        (control as INewsWindow).DisplayAutoStory = !(control as INewsWindow).DisplayAutoStory;
                    }
                }
            }
            if (sender is CustomCaptionNewsSearchUIElement)
            {
                CustomCaptionNewsSearchUIElement elem = sender as CustomCaptionNewsSearchUIElement;
                if (elem.Control is DockableWindow)
                {
                    Control control = GetControlFromDockableWindow(elem.Control);

                    if (control != null && control is INewsWindow)
                    {
                        (control as INewsWindow).ShowNewsParameterDialog();
                    }
                }
            }
            if (sender is CustomCloseWindowUIElement)
            {
                CustomCloseWindowUIElement elem = sender as CustomCloseWindowUIElement;
                if (elem.Control is DockableWindow)
                {
                    DockableWindow dockableWindow = elem.Control as DockableWindow;
                    ClosePane(dockableWindow.Pane);
                }
            }
            if (sender is CustomMinMaxWindowUIElement)
            {
                CustomMinMaxWindowUIElement elem = sender as CustomMinMaxWindowUIElement;
                if (elem.Control is DockableWindow)
                {
                    DockableWindow dockableWindow = elem.Control as DockableWindow;
                    MaximizeRestoreDockWindow(dockableWindow);
                }
            }

			if (sender is CustomCaptionBookMarkElement)
			{
				CustomCaptionBookMarkElement elem = sender as CustomCaptionBookMarkElement;
				if (elem.Control is DockableWindow)
				{
					DockableWindow dockableWindow = elem.Control as DockableWindow;
					if (dockableWindow.Pane.Control.Controls.Count > 0)
					{
						if (dockableWindow.Pane.Control.Controls[0] is IBookmarkControl && dockableWindow.Pane.Control.Controls[0] is ISerializableControl)
						{
							this.mainForm.SaveAsNewBookmark(dockableWindow.Pane.Control.Controls[0] as ISerializableControl);
						}
					}
				}
			}
        }

        /// <summary>
        /// First child of the window's panel when the pane content is exactly a QuickAccessPanel,
        /// otherwise null.
        /// </summary>
        private System.Windows.Forms.Control GetControlFromDockableWindow(Control control)
        {
            Control result = null;
            DockableWindow dockableWindow = control as DockableWindow;
            if (dockableWindow.Pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
            {
                QuickAccessPanel qap = dockableWindow.Pane.Control as QuickAccessPanel;
                if (qap.Controls.Count > 0)
                {
                    result = qap.Controls[0];
                }
            }

            return result;
        }

		/// <summary>
		/// Moving the mouse over the bookmark caption element starts a link drag carrying the
		/// content control under IBookmarkControl and the pane caption under string; DoDragDrop
		/// does not return until the drop ends.
		/// </summary>
		private void creationFilter_MouseMoved(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (sender is CustomCaptionBookMarkElement)
			{
				CustomCaptionBookMarkElement elem = sender as CustomCaptionBookMarkElement;
				if (elem.Control is DockableWindow)
				{
					DockableWindow dockableWindow = elem.Control as DockableWindow;
					if (dockableWindow.Pane.Control.Controls.Count > 0)
					{
						MarketManager.Ui.DataObject dataObject = new MarketManager.Ui.DataObject();
						if (dockableWindow.Pane.Control.Controls[0] is IBookmarkControl)
						{
							dataObject.SetData(typeof(IBookmarkControl), dockableWindow.Pane.Control.Controls[0]);
							dataObject.SetData(typeof(string), dockableWindow.Pane.Text);
							this.DoDragDrop(dataObject, DragDropEffects.Link);
						}
					}
				}
			}
		}

        /// <summary>
        /// Hides, disables and disposes the current cell's editor control when it is a GridTextBox,
        /// GridDateTimePicker or GridCheckBox; a null grid, no current cell or no editor does
        /// nothing.
        /// </summary>
        private void DisposeXceedGridEditors(GridControl grid)
        {
            if (grid != null)
            {
                if (grid.CurrentCell != null)
                {
                    if (grid.CurrentCell.CellEditor != null && grid.CurrentCell.CellEditor.Control != null)
                    {
                        Control control = grid.CurrentCell.CellEditor.Control;
                        if (control is GridTextBox)
                        {
                            GridTextBox textBox = control as GridTextBox;

                            AppUtils.Logger.Info("SelectOnFocus = " + textBox.SelectOnFocus + "->false");

                            // SelectOnFocus is switched off before hiding, and the old value is
                            // logged.
                            textBox.SelectOnFocus = false;

                            textBox.Hide();
                            textBox.Enabled = false;
                            AppUtils.Logger.Info("textBox.Focused = " + textBox.Focused);
                            textBox.Dispose();
                            textBox = null;
                        }
                        if (control is GridDateTimePicker)
                        {
                            GridDateTimePicker dateBox = control as GridDateTimePicker;

                            dateBox.Hide();
                            dateBox.Enabled = false;
                            AppUtils.Logger.Info("dateBox.Focused = " + dateBox.Focused);
                            dateBox.Dispose();
                            dateBox = null;
                        }

                        if (control is GridCheckBox)
                        {
                            GridCheckBox checkBox = control as GridCheckBox;                           

                            checkBox.Hide();
                            checkBox.Enabled = false;
                            AppUtils.Logger.Info("checkBox.Focused = " + checkBox.Focused);
                            checkBox.Dispose();
                            checkBox = null;
                        }
                    }
                }
            }
        }

		/// <summary>
		/// A dock window gaining focus is reported as the selected window.
		/// </summary>
		private void dw_GotFocus(object sender, System.EventArgs e)
		{
			if ( sender is DockableWindow )
			{
				if (this.SelectedWindowChanged != null)
				{
					this.SelectedWindowChanged(sender as DockableWindow, new EventArgs());
				}
			}
			
		}	

		public void RefreshDockWindow(System.Windows.Forms.Control sender)
		{

		}
		
		/// <summary>
		/// Logs the pane's Maximized flag after a dock state toggle.
		/// </summary>
		private void UDM_AfterToggleDockState(object sender, PaneEventArgs e)
		{
			AppUtils.Logger.Info( "ToogleState: " + e.Pane.Maximized );
		}

		private void UDM_AfterSplitterDrag(object sender, PanesEventArgs e)
		{
			hasChanged = true;
		}

		
		/// <summary>
		/// The effect is set to None before any check and never changed, so no drop onto a dock
		/// window is accepted.
		/// </summary>
		private	void windowParent_DragOver(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if ( e.Data.GetDataPresent(typeof(LayoutElement)) && sender is DockableWindow )
			{
				LayoutElement layout = e.Data.GetData(typeof(LayoutElement)) as LayoutElement;
				DockableWindow dockWindow = sender as DockableWindow;
				DockableControlPane pane = dockWindow.Pane;
                if (pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
                {
                    QuickAccessPanel qap = pane.Control as QuickAccessPanel;
                    if (qap.Controls.Count > 0)
                    {
                        Control control = qap.Controls[0];
                        if (control is IStylable)
                        {
                        }
                    }
                }
            }
		}

		private	void windowParent_DragDrop(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.None;

			if ( e.Data.GetDataPresent(typeof(LayoutElement)) && sender is DockableWindow )
			{
				LayoutElement layout = e.Data.GetData(typeof(LayoutElement)) as LayoutElement;
				DockableWindow dockWindow = sender as DockableWindow;
				DockableControlPane pane = dockWindow.Pane;
                if (pane.Control.GetType().Equals(typeof(QuickAccessPanel)))
                {
                    QuickAccessPanel qap = pane.Control as QuickAccessPanel;
                    if (qap.Controls.Count > 0)
                    {
                        Control control = qap.Controls[0];
                        if (control is IStylable)
                        {

                        }
                    }
                }
            }
		}

		/// <summary>
		/// Announces the tab group change and unmaximizes a pane that ends up floating. The handler
		/// is detached while restoreTabOrder runs so any dock change raised by its Remove and
		/// Insert calls does not re-enter here; BeginUpdate and EndUpdate batch the repaint.
		/// </summary>
		private void UDM_AfterDockChange_1(object sender, PaneEventArgs e)
		{
			if (this.TabGroupChanged != null)
			{
				this.TabGroupChanged(e.Pane);
			}
			if (e.Pane.Maximized && e.Pane.ParentFloating.DockedState == DockedState.Floating)
			{
				e.Pane.Maximized = false;
				this.UDM.ShowMaximizeButton = true;
				this.UDM.ShowMinimizeButton = true;
				this.UDM.ShowAll();
			}
			hasChanged = true;

			this.UDM.AfterDockChange -= UDM_AfterDockChange_1;
			UDM.BeginUpdate();
			restoreTabOrder(e.Pane);
			UDM.EndUpdate();			
			this.UDM.AfterDockChange += UDM_AfterDockChange_1;
		}

		/// <summary>
		/// Reapplies the tab-docking setting to the moving pane, then cancels docking a floating
		/// pane as a tab into a floating parent. Any exception while checking is ignored and the
		/// change proceeds.
		/// </summary>
		private void UDM_BeforeDockChange_1( object sender, BeforeDockChangeEventArgs e)
		{
			bool allowDockAsTab = Convert.ToBoolean( AppUtils.Settings["ALLOW_DOCK_AS_TAB"]);
					
			if ( allowDockAsTab )
			{
				e.Pane.Settings.AllowDockAsTab = DefaultableBoolean.True;
			}
			else
			{
				e.Pane.Settings.AllowDockAsTab = DefaultableBoolean.False;
			}

            #region Drag As LabelBar state

            try
            {
                if ((e.ChangeType == DockChangeType.DockBeforeDockAsTabItem ||
                   e.ChangeType == DockChangeType.DockInTab) &&
                   (e.Parent != null &&
                        e.Parent.DockedState == DockedState.Floating) &&
                        e.Pane.DockedState == DockedState.Floating)
                {
                    e.Cancel = true;
                }

            }
            catch (Exception)
            {
            }

            #endregion
        }

        public MainForm MainForm
		{
			get { return mainForm; }
		}

		/// <summary>
		/// Reapplies the tab-docking setting and rebuilds groups from every dock area, so
		/// restoreTabOrder always works from the layout as it was when this drag began.
		/// </summary>
		private void UDM_BeforeDockChangeStart( object sender, CancelablePaneEventArgs e )
		{
			bool allowDockAsTab = Convert.ToBoolean( AppUtils.Settings["ALLOW_DOCK_AS_TAB"]);
					
			if ( allowDockAsTab )
			{
				e.Pane.Settings.AllowDockAsTab = DefaultableBoolean.True;
			}
			else
			{
				e.Pane.Settings.AllowDockAsTab = DefaultableBoolean.False;
			}

			groups.Clear();
            var enumerator = UDM.DockAreas.GetEnumerator();
			try
			{
                while(enumerator.MoveNext()) 
				{
                    DockAreaPane pane = enumerator.Current;
					itarateTroughGroup(pane.Panes);
				}
			}
			finally
			{
				if (enumerator as IDisposable != null) (enumerator as IDisposable).Dispose();
			}	
		}
		
		private void UDM_PropertyChanged(object sender, Infragistics.Win.PropertyChangedEventArgs e)
		{
		}

        /// <summary>
        /// A pane without an event, pane or control is only logged; otherwise its window becomes
        /// last_window and is announced as selected.
        /// </summary>
        private void UDM_PaneActivate(object sender, ControlPaneEventArgs e)
        {
            if (e == null || e.Pane == null || e.Pane.Control == null)
            {
                AppUtils.Logger.Info("Wichtige Null-Referenz-Exception in GroupForm1.UDM_PaneActivate!!!");
            }
            else
            {
                DockableWindow dw = e.Pane.Control.Parent as DockableWindow;

                if (dw != null)
                {
                    last_window = dw;

                    if (SelectedWindowChanged != null)
                    {
                        SelectedWindowChanged(dw, new EventArgs());
                    }
                }
            }
		}
		
		/// <summary>
		/// Forwards the key press with the panel's first child; windows without a pane or with an
		/// empty panel are ignored.
		/// </summary>
		private void windowParent_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            Control control = null;

            if (sender is DockableWindow)
			{
				DockableWindow dw = sender as DockableWindow;
                if (dw.Pane != null)
				{
					DockableControlPane pane = dw.Pane;
					if (pane.Control is QuickAccessPanel)
                    {
                        QuickAccessPanel qap = pane.Control as QuickAccessPanel;
						if ( qap != null && qap.Controls != null && qap.Controls.Count > 0 )
						{
							control = qap.Controls[0];

							if (this.DockWindowKeyPressed != null)
							{
							    this.DockWindowKeyPressed(control, e);
							}
						}
					}
				}
			}
		}

		private void GroupForm1_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Points maximizedWindow at a docked, maximized pane's window that is not the floating
		/// tracker's; the last match wins, and the field is left unchanged when none is found.
		/// </summary>
		internal void FindMaximizedWindow()
		{
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if (pane.Maximized && pane.DockedState == DockedState.Docked)
					{
						var dw = pane.Control.Parent as DockableWindow;
						if (dw != null && dw != this.floatingDockManager.MaximizedWindow)
						{
							this.maximizedWindow = dw;
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}
		}

		/// <summary>
		/// Serializes the maximization state of the floating windows into an XML string
		/// </summary>
		/// <returns>XML string containing the maximization state</returns>
		public string SerializeMaximizationStatus()
		{
			// XmlSerializer writes the whole floatingDockManager, including its list and maximized
			// window id, to a string.
			XmlSerializer serializer  = new XmlSerializer(typeof(FloatingDockManager));
			StringWriter  sw          = new StringWriter();

			serializer.Serialize(sw, this.floatingDockManager);

			return sw.ToString();
		}

		/// <summary>
		/// Restores the maximization state of the floating windows from an XML string
		/// </summary>
		/// <param name="maximizationStream">XML string created by SerializeMaximizationStatus</param>
		/// <param name="forceOverride">maximize even if the screen is already occupied</param>
		public void LoadMaximizationStatus(string maximizationStream, bool forceOverride)
		{
			// Window and panel ids in the stream are resolved against the current panes. An entry
			// whose screen is already occupied is restored to its saved bounds unless
			// forceOverride is set; otherwise the pane is only flagged maximized, titled and
			// re-listed. Failures are logged or swallowed.
			FloatingDockManager floatingManager = null;
			try
			{
				TextReader tw = new StringReader(maximizationStream);
				XmlSerializer s = new XmlSerializer(typeof(FloatingDockManager));
				try
				{
					floatingManager = s.Deserialize(tw) as FloatingDockManager;

					floatingDockManager.MaximizedWindow = FindDockableWindow(floatingManager.MaximizedWindowId);
					foreach (var floatingDockInformation in floatingManager.List)
					{
						QuickAccessPanel qap = FindQuickAccessPanel(floatingDockInformation.FloatingPaneElement.ParentId);
						floatingDockInformation.QuickAccessPanel = qap;
						floatingDockInformation.FloatingPaneElement.Qap = qap;
						DockableControlPane dockPane = GetDockPaneForQickAccessPanel(qap);
						if (!forceOverride && floatingDockManager.OccupiedScreens.Contains(floatingDockInformation.OccupiedScreen))
						{
							DockableWindow dockWindow = FindDockableWindow(floatingDockInformation.FloatingPaneElement.ParentId);
							RestoreDockWindow(dockWindow, floatingDockInformation.FloatingPaneElement.Bounds);
					
						}
						else
						{
							dockPane.Settings.AllowDragging = DefaultableBoolean.False;
							dockPane.Maximized = true;
							if (dockPane.Control is QuickAccessPanel)
							{
								((QuickAccessPanel) dockPane.Control).Maximized = dockPane.Maximized;
								MainForm.SetWindowTitle(dockPane, ((QuickAccessPanel) dockPane.Control).PlainTitle);
							}

							this.floatingDockManager.List.Add(floatingDockInformation);
						}
						
					}
					}
					catch(Exception exc) { AppUtils.Logger.Info(exc); }
					tw.Close();
				}
				catch{}
		}

		/// <summary>
		/// Reads the pane's non-public Container property by reflection and casts it to
		/// DockableWindow; an unknown id returns null.
		/// </summary>
		private DockableWindow FindDockableWindow(Guid guid)
		{
			var propName = typeof(DockableControlPane).GetProperty("Container", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);

			var pane = GetDockableControlPane(guid);
			if (pane != null)
			{
				return (DockableWindow)propName.GetValue(pane,null);
			}
			return null;
		}

		/// <summary>
		/// Panel of the pane with the given id, or null when no pane matches.
		/// </summary>
		private QuickAccessPanel FindQuickAccessPanel(Guid guid)
		{
			DockableControlPane pane = GetDockableControlPane(guid);
			if (pane != null)
			{
				return pane.Control as QuickAccessPanel;
			}

			return null;
		}

		/// <summary>
		/// Compares the given id with each QuickAccessPanel pane's InternalId, read by reflection,
		/// and logs every id it checks; returns the first match or null.
		/// </summary>
		private DockableControlPane GetDockableControlPane(Guid guid)
		{
			var propId = typeof(DockableControlPane).GetProperty("InternalId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			AppUtils.Logger.Info("GetDockableControlPane");
			DockableControlPaneEnumerator iter = UDM.ControlPanes.GetEnumerator();
			try
			{
				while (iter.MoveNext())
				{
					DockableControlPane pane = iter.Current;
					if ((pane.Control != null) && pane.Control is QuickAccessPanel)
					{
						var id = (Guid) propId.GetValue(pane, null);
						AppUtils.Logger.Info(id);
						if (id == guid)
						{
							return pane;
						}
					}
				}
			}
			finally
			{
				if (iter as IDisposable != null) (iter as IDisposable).Dispose();
			}

			return null;
		}

        /// <summary>
        /// Position and tab selection of one pane inside its group at the start of a drag.
        /// </summary>
        private class PaneIndex
        {
            public DockablePaneBase Pane { get; set; }
            public int indexInCollection { get; set; }
            public bool selected { get; set; }
        }
        
        /// <summary>
        /// Records each child's index and selection for a group with more than one pane and
        /// recurses into child groups. A single-pane group is skipped along with every group nested
        /// inside it.
        /// </summary>
        void itarateTroughGroup(DockablePanesCollection dockablePanesCollection)
        {
			if (dockablePanesCollection.Group.Panes.Count > 1)
            {				
				List<PaneIndex> l = new List<PaneIndex>();
				groups.Add(dockablePanesCollection.Group, l);
				
				var iter = dockablePanesCollection.Group.Panes.GetEnumerator();				
				try
				{
                    while (iter.MoveNext())
					{
						DockablePaneBase pane = iter.Current;
						l.Add(new PaneIndex(){
						                          Pane = pane, 
						                          indexInCollection = dockablePanesCollection.Group.Panes.IndexOf(pane), 
						                          selected = pane.IsSelectedTab});

                        DockableGroupPane dg = pane as DockableGroupPane;
                        if (dg != null)
                            itarateTroughGroup(dg.Panes);
					}
				}
				finally
				{
					if (iter as IDisposable != null) (iter as IDisposable).Dispose();
				}					
            }
        }

        /// <summary>
        /// Runs only when the moved pane landed in a tab group. Every other recorded group without
        /// nested groups has each pane moved back to its recorded index in whatever group holds it
        /// now: [B,A,C] with A recorded at 0 becomes [A,B,C], and a recorded selected pane
        /// reselects its index.
        /// </summary>
        private void restoreTabOrder(DockablePaneBase dockablePaneBase)
        {
        	DockableGroupPane parentGroup = dockablePaneBase.Parent;
			
			if ( parentGroup != null && parentGroup.ChildPaneStyle == ChildPaneStyle.TabGroup)
			{
				foreach (DockableGroupPane dockableGroupPane in groups.Keys)
				{
					if ( dockableGroupPane.Equals(parentGroup ) )
						continue;
					
					List<PaneIndex> l = groups[dockableGroupPane];
					if ( l.Find(p => p.Pane is DockableGroupPane) != null)
                    {
						continue;
                    }
					
					for (int j = 0; j < l.Count; j++)
					{
						// Panes that left every group or now sit alone in one are skipped.
						if ( l[j].Pane.Parent != null && l[j].Pane.Parent.Panes.Count > 1)
						{
							DockableGroupPane group = l[j].Pane.Parent;							
							group.Panes.Remove(l[j].Pane);
							group.Panes.Insert(l[j].Pane, l[j].indexInCollection);
							if ( l[j].selected )
							{
								group.SelectedTabIndex = l[j].indexInCollection;
							}
						}
					}
				}
			}
        }
               
    }
}
