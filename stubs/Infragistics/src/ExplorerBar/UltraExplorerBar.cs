// Stand-in for Infragistics.Win.UltraWinExplorerBar: UltraExplorerBar with its groups. Each group
// is a header button over its container control; in the navigation pane style only the selected
// group's container shows. The pane can be collapsed to its header buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinExplorerBar
{
    /// <summary>
    /// Lays out groups as flat WinForms Buttons docked over their container panels, and rebuilds
    /// the whole set whenever the selection, the style, the expanded state or a group changes. The
    /// images, appearances, animation, scroll bar and overflow settings are only stored, while
    /// Infragistics draws the bar with them.
    /// </summary>
    public enum UltraExplorerBarViewStyle { Default, Office2007, UltraToolbars, OutlookNavigationPane }

    public enum UltraExplorerBarStyle { Default, OutlookNavigationPane }

    public enum NavigationPaneExpandedState { Expanded, Collapsed }

    public enum GroupStyle { Default, ControlContainer }

    public enum AnimationSpeed { Default, Fastest }

    public enum NavigationPaneExpansionMode { Default, OnButtonClickOrSizeChanged }

    public enum ItemSortType { None }

    public class UltraExplorerBar : UltraControlBase
    {
        private readonly UltraExplorerBarGroupsCollection groups;
        private UltraExplorerBarGroup selectedGroup;
        private NavigationPaneExpandedState expandedState;

        public UltraExplorerBar()
        {
            groups = new UltraExplorerBarGroupsCollection(this);
        }

        public event NavigationPaneCollapsingEventHandler NavigationPaneCollapsing;

        public event NavigationPaneExpandingEventHandler NavigationPaneExpanding;

        public event EventHandler NavigationPaneCollapsed;

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance NavigationOverflowButtonAreaAppearance { get; set; } = new Appearance();

        public Appearance NavigationSplitterAppearance { get; set; } = new Appearance();

        public bool NavigationOverflowButtonAreaVisible { get; set; } = true;

        public bool NavigationAllowGroupReorder { get; set; } = true;

        /// <summary>
        /// NavigationMaxGroupHeaders is never read, so every visible group gets a header, whereas
        /// Infragistics moves the headers past this count into the overflow area.
        /// </summary>
        public int NavigationMaxGroupHeaders { get; set; } = -1;

        public int NavigationPaneExpansionThreshold { get; set; }

        public System.Drawing.Size NavigationPaneFlyoutSize { get; set; }

        public DefaultableBoolean UseLargeGroupHeaderImages { get; set; }

        /// <summary>
        /// Only Style changes the layout; ViewStyle is kept and has no effect, unlike Infragistics,
        /// where it sets the look of the bar.
        /// </summary>
        public UltraExplorerBarViewStyle ViewStyle { get; set; }

        private UltraExplorerBarStyle style;

        /// <summary>The navigation pane fills the bar with the selected group's container.</summary>
        public UltraExplorerBarStyle Style
        {
            get { return style; }
            set { style = value; RefreshGroups(); }
        }

        public NavigationPaneExpansionMode NavigationPaneExpansionMode { get; set; }

        public GroupSettings GroupSettings { get; set; } = new GroupSettings();

        public AlphaBlendMode AlphaBlendMode { get; set; }

        public bool AnimationEnabled { get; set; }

        public AnimationSpeed AnimationSpeed { get; set; }

        public int ColumnSpacing { get; set; }

        public ImageList ImageListLarge { get; set; }

        public ImageList ImageListSmall { get; set; }

        public UltraWinScrollBar.ScrollBarLook ScrollBarLook { get; set; } = new UltraWinScrollBar.ScrollBarLook();

        public bool ShowDefaultContextMenu { get; set; }

        /// <summary>Raised before another group gets selected; cancelling keeps the selection.</summary>
        public event SelectedGroupChangingEventHandler SelectedGroupChanging;

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout(true);
        }

        public UltraExplorerBarGroupsCollection Groups
        {
            get { return groups; }
        }

        public UltraExplorerBarGroup SelectedGroup
        {
            get { return selectedGroup; }
            set
            {
                if (selectedGroup == value)
                {
                    return;
                }
                if (SelectedGroupChanging != null && value != null)
                {
                    CancelableGroupEventArgs e = new CancelableGroupEventArgs(value);
                    SelectedGroupChanging(this, e);
                    if (e.Cancel)
                    {
                        return;
                    }
                }
                selectedGroup = value;
                RefreshGroups();
            }
        }

        public NavigationPaneExpandedState NavigationPaneExpandedState
        {
            get { return expandedState; }
            set
            {
                if (expandedState == value)
                {
                    return;
                }
                // The state changes first, so a handler that sets it again changes nothing.
                expandedState = value;
                if (value == NavigationPaneExpandedState.Collapsed)
                {
                    // PreferredWidth is filled from the current width, and nothing reads it back,
                    // so a handler cannot set the collapsed width as it can in Infragistics.
                    // Collapsing only hides the containers and leaves the bar's size alone.
                    NavigationPaneCollapsingEventArgs collapsing = new NavigationPaneCollapsingEventArgs(Width);
                    if (NavigationPaneCollapsing != null)
                    {
                        NavigationPaneCollapsing(this, collapsing);
                    }
                    if (collapsing.Cancel)
                    {
                        expandedState = NavigationPaneExpandedState.Expanded;
                        return;
                    }
                    RefreshGroups();
                    OnNavigationPaneCollapsed(EventArgs.Empty);
                }
                else
                {
                    // Cancel on these arguments is never checked, so a handler cannot stop the
                    // expansion as it can in Infragistics, and PreferredWidth is ignored here as
                    // well.
                    NavigationPaneExpandingEventArgs expanding = new NavigationPaneExpandingEventArgs(Width);
                    if (NavigationPaneExpanding != null)
                    {
                        NavigationPaneExpanding(this, expanding);
                    }
                    RefreshGroups();
                    OnNavigationPaneExpanded(EventArgs.Empty);
                }
            }
        }

        protected virtual void OnNavigationPaneCollapsed(EventArgs e)
        {
            if (NavigationPaneCollapsed != null)
            {
                NavigationPaneCollapsed(this, e);
            }
        }

        /// <summary>
        /// Empty, and no NavigationPaneExpanded event is declared, so nothing is raised after
        /// expanding, unlike Infragistics.
        /// </summary>
        protected virtual void OnNavigationPaneExpanded(EventArgs e)
        {
        }

        /// <summary>Shows a header button per group, with the selected group's container under it.</summary>
        internal void RefreshGroups()
        {
            SuspendLayout();
            Controls.Clear();
            if (selectedGroup == null && groups.Count > 0)
            {
                selectedGroup = groups[0];
            }
            bool navigation = Style == UltraExplorerBarStyle.OutlookNavigationPane;
            // Added in reverse: the last docked control sits on top.
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                UltraExplorerBarGroup group = groups[i];
                if (!group.Visible)
                {
                    continue;
                }
                bool showContainer = expandedState == NavigationPaneExpandedState.Expanded && (!navigation || group == selectedGroup);
                if (showContainer && group.Container != null)
                {
                    group.Container.Dock = navigation ? DockStyle.Fill : DockStyle.Top;
                    Controls.Add(group.Container);
                }
                Button header = new Button();
                header.Text = group.Text;
                header.Dock = navigation && group != selectedGroup ? DockStyle.Bottom : DockStyle.Top;
                header.FlatStyle = FlatStyle.Flat;
                header.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                UltraExplorerBarGroup current = group;
                header.Click += delegate { SelectedGroup = current; };
                Controls.Add(header);
            }
            ResumeLayout(true);
        }
    }

    public class UltraExplorerBarGroup
    {
        private UltraExplorerBarContainerControl container;
        private string text;
        private bool visible = true;

        public UltraExplorerBarGroup()
        {
        }

        public UltraExplorerBarGroup(string text)
        {
            this.text = text;
        }

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Refresh(); }
        }

        public object Tag { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Refresh(); }
        }

        public UltraExplorerBar ExplorerBar { get; internal set; }

        public GroupSettings Settings { get; set; } = new GroupSettings();

        public ItemSettings ItemSettings { get; set; } = new ItemSettings();

        /// <summary>Set by designer code; the stand-in keeps no localized resources.</summary>
        public string ForceApplyResources { get; set; }

        /// <summary>The control holding the group's content.</summary>
        public UltraExplorerBarContainerControl Container
        {
            // A group added in code gets an empty container when first asked, as the designer's get theirs.
            get { return container ?? (container = new UltraExplorerBarContainerControl()); }
            set
            {
                container = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            if (ExplorerBar != null)
            {
                ExplorerBar.RefreshGroups();
            }
        }
    }

    public delegate void SelectedGroupChangingEventHandler(object sender, CancelableGroupEventArgs e);

    public class CancelableGroupEventArgs : System.ComponentModel.CancelEventArgs
    {
        public CancelableGroupEventArgs(UltraExplorerBarGroup group)
        {
            Group = group;
        }

        public UltraExplorerBarGroup Group { get; private set; }
    }

    public delegate void NavigationPaneCollapsingEventHandler(object sender, NavigationPaneCollapsingEventArgs e);

    public class NavigationPaneCollapsingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public NavigationPaneCollapsingEventArgs(int preferredWidth)
        {
            PreferredWidth = preferredWidth;
        }

        /// <summary>The width the collapsed pane takes.</summary>
        public int PreferredWidth { get; set; }
    }

    public delegate void NavigationPaneExpandingEventHandler(object sender, NavigationPaneExpandingEventArgs e);

    public class NavigationPaneExpandingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public NavigationPaneExpandingEventArgs(int preferredWidth)
        {
            PreferredWidth = preferredWidth;
        }

        /// <summary>The width the expanded pane takes.</summary>
        public int PreferredWidth { get; set; }
    }

    public class UltraExplorerBarContainerControl : Panel
    {
    }

    public class UltraExplorerBarGroupsCollection : IEnumerable
    {
        private readonly UltraExplorerBar owner;
        private readonly List<UltraExplorerBarGroup> list = new List<UltraExplorerBarGroup>();

        internal UltraExplorerBarGroupsCollection(UltraExplorerBar owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraExplorerBarGroup this[int index]
        {
            get { return list[index]; }
        }

        public UltraExplorerBarGroup Add(string key, string text)
        {
            UltraExplorerBarGroup group = new UltraExplorerBarGroup(text);
            group.Key = key;
            Add(group);
            return group;
        }

        public void Add(UltraExplorerBarGroup group)
        {
            group.ExplorerBar = owner;
            list.Add(group);
            owner.RefreshGroups();
        }

        public void AddRange(UltraExplorerBarGroup[] groups)
        {
            foreach (UltraExplorerBarGroup group in groups)
            {
                group.ExplorerBar = owner;
                list.Add(group);
            }
            owner.RefreshGroups();
        }

        /// <summary>Shows every group's content (in the standard style all groups show it anyway).</summary>
        public void ExpandAll()
        {
            owner.RefreshGroups();
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    /// <summary>The settings of the items of a group.</summary>
    public class ItemSettings
    {
        public DefaultableBoolean ReserveImageSpace { get; set; }

        public DefaultableBoolean UseDefaultImage { get; set; }

        public GroupAppearances AppearancesLarge { get; set; } = new GroupAppearances();

        public GroupAppearances AppearancesSmall { get; set; } = new GroupAppearances();
    }

    /// <summary>The settings of a group, or the defaults of all groups of an explorer bar.</summary>
    public class GroupSettings
    {
        public DefaultableBoolean ShowToolTips { get; set; }

        public GroupStyle Style { get; set; }

        public string NavigationPaneCollapsedGroupAreaText { get; set; }

        public DefaultableBoolean NavigationAllowHide { get; set; }

        public DefaultableBoolean ShowExpansionIndicator { get; set; }

        public DefaultableBoolean HeaderVisible { get; set; }

        public ItemSortType ItemSort { get; set; }

        public GroupAppearances AppearancesLarge { get; set; } = new GroupAppearances();

        public GroupAppearances AppearancesSmall { get; set; } = new GroupAppearances();
    }

    public class GroupAppearances
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ActiveAppearance { get; set; } = new Appearance();

        public Appearance SelectedAppearance { get; set; } = new Appearance();

        public Appearance NavigationPaneExpansionButtonAppearance { get; set; } = new Appearance();

        public Appearance NavigationPaneHeaderAppearance { get; set; } = new Appearance();

        public Appearance NavigationPaneCollapsedGroupAreaAppearance { get; set; } = new Appearance();

        public Appearance HeaderAppearance { get; set; } = new Appearance();

        public Appearance ActiveHeaderAppearance { get; set; } = new Appearance();

        public Appearance SelectedHeaderAppearance { get; set; } = new Appearance();

        public Appearance HeaderHotTrackAppearance { get; set; } = new Appearance();
    }
}
