/*
 * Delegate types for workspace events, covering changes of a tab group, key presses inside a dock
 * window, the closing of a GroupForm1, changes of the selected dockable window, and two requests
 * to show something for a control pane.
 */
using System.Diagnostics.CodeAnalysis;
using Infragistics.Win.UltraWinDock;
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using MarketManager.Core;

namespace BRANODOR.Workspace
{
	public delegate void    TabGroupChangedDelegate      (DockablePaneBase dockablePane);
	public delegate void    DockWindowKeyPressedDelegate (System.Windows.Forms.Control sender, KeyPressEventArgs e);
	public delegate void    ControlClosedDelegate        (GroupForm1 sender);
	public delegate void    SelectedWindowChangedDelegate(DockableWindow dockWindow, EventArgs e);
	/// <summary>
	/// Both request delegates pass the dockable control pane together with a client rectangle, so a
	/// handler receives the pane and the area that belongs to it.
	/// </summary>
	public delegate void    RequestShowCompositeKeyOptionDelegate(DockableControlPane controlPane, Rectangle clientRect);
	public delegate void	RequestShowWindowContentReplacementListDelegate(DockableControlPane controlPane, Rectangle clientRect);
}
