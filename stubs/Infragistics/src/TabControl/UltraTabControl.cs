// Stand-in for Infragistics.Win.UltraWinTabControl: UltraTabControl with its tabs and tab pages.
// The tab headers are buttons of a WinForms ToolStrip at the top; the selected tab's page fills
// the rest, and the controls of the shared controls page move onto the selected page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabs;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, FormIsBorder, VisioOffice2007, VisualStudio, VisualStudio2012Dock }

    public enum ViewStyle { Default, Standard }

    public enum UltraTabControlAction { SelectFirstTab, SelectNextVisibleTab }

    public class UltraTabControlBase : UltraControlBase
    {
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ActiveTabAppearance { get; set; } = new Appearance();

        public Appearance SelectedTabAppearance { get; set; } = new Appearance();

        public Appearance ClientAreaAppearance { get; set; } = new Appearance();

        public Appearance TabHeaderAreaAppearance { get; set; } = new Appearance();

        public Appearance ScrollButtonAppearance { get; set; } = new Appearance();

        public Appearance ScrollTrackAppearance { get; set; } = new Appearance();

        public DefaultableBoolean ShowTabListButton { get; set; }

        public UltraTabControlStyle Style { get; set; }

        public ViewStyle ViewStyle { get; set; }

        public TabOrientation TabOrientation { get; set; }
    }

    public class UltraTabControl : UltraTabControlBase
    {
        private readonly ToolStrip header = new ToolStrip();
        private readonly UltraTabsCollection tabs;
        private UltraTab selectedTab;
        private UltraTabSharedControlsPage sharedControlsPage;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            header.Dock = DockStyle.Top;
            header.GripStyle = ToolStripGripStyle.Hidden;
            header.CanOverflow = true;
            Controls.Add(header);
        }

        public event SelectedTabChangingEventHandler SelectedTabChanging;

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTabsCollection Tabs
        {
            get { return tabs; }
        }

        /// <summary>Whether a tab shows a close button (the stand-in's header shows none).</summary>
        public bool AllowTabClosing { get; set; }

        /// <summary>Whether a tab shows its tool tip (the stand-in's header shows none).</summary>
        public bool ShowToolTips { get; set; }

        public void BeginUpdate()
        {
            SuspendLayout();
        }

        public void EndUpdate()
        {
            ResumeLayout(true);
        }

        /// <summary>Selects the first tab, or the next visible tab after the selected one.</summary>
        public bool PerformAction(UltraTabControlAction action)
        {
            int start = action == UltraTabControlAction.SelectFirstTab || selectedTab == null ? 0 : tabs.IndexOf(selectedTab) + 1;
            for (int i = start; i < tabs.Count; i++)
            {
                if (tabs[i].Visible && tabs[i].Enabled)
                {
                    SelectedTab = tabs[i];
                    return true;
                }
            }
            return false;
        }

        public UltraTabSharedControlsPage SharedControlsPage
        {
            get { return sharedControlsPage; }
            set
            {
                sharedControlsPage = value;
                if (value != null)
                {
                    value.Visible = false;
                    if (value.Parent != this)
                    {
                        Controls.Add(value);
                    }
                }
                ShowSelected();
            }
        }

        public UltraTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (selectedTab == value)
                {
                    return;
                }
                if (SelectedTabChanging != null)
                {
                    SelectedTabChangingEventArgs changing = new SelectedTabChangingEventArgs(value);
                    SelectedTabChanging(this, changing);
                    if (changing.Cancel)
                    {
                        return;
                    }
                }
                UltraTab previous = selectedTab;
                selectedTab = value;
                ShowSelected();
                OnSelectedTabChanged(new SelectedTabChangedEventArgs(previous, value));
            }
        }

        protected virtual void OnSelectedTabChanged(SelectedTabChangedEventArgs e)
        {
            if (SelectedTabChanged != null)
            {
                SelectedTabChanged(this, e);
            }
        }

        /// <summary>Shows the headers of the visible tabs and the page of the selected one.</summary>
        internal void RefreshTabs()
        {
            header.Items.Clear();
            foreach (UltraTab tab in tabs)
            {
                UltraTab current = tab;
                ToolStripButton button = new ToolStripButton(tab.Text);
                button.Visible = tab.Visible;
                button.ToolTipText = tab.ToolTipText;
                button.Checked = tab == selectedTab;
                button.Enabled = tab.Enabled;
                button.Click += delegate { SelectedTab = current; };
                header.Items.Add(button);
                if (tab.TabPage != null && tab.TabPage.Parent != this)
                {
                    Controls.Add(tab.TabPage);
                }
            }
            if (selectedTab != null && tabs.Count == 0)
            {
                // The last tab is gone: none is selected.
                selectedTab = null;
            }
            if ((selectedTab == null || !tabs.Contains(selectedTab)) && tabs.Count > 0)
            {
                selectedTab = null;
                SelectedTab = FirstVisible();
                return;
            }
            ShowSelected();
        }

        private UltraTab FirstVisible()
        {
            foreach (UltraTab tab in tabs)
            {
                if (tab.Visible)
                {
                    return tab;
                }
            }
            return null;
        }

        private void ShowSelected()
        {
            foreach (ToolStripItem item in header.Items)
            {
                ((ToolStripButton)item).Checked = false;
            }
            foreach (UltraTab tab in tabs)
            {
                if (tab.TabPage == null)
                {
                    continue;
                }
                bool selected = tab == selectedTab;
                tab.TabPage.Dock = DockStyle.Fill;
                tab.TabPage.Visible = selected;
                if (selected)
                {
                    tab.TabPage.BringToFront();
                    // Docked last in z-order, the header takes the top edge before the page fills the rest.
                    header.SendToBack();
                    if (sharedControlsPage != null)
                    {
                        foreach (Control shared in new ArrayList(sharedControlsPage.SharedControls))
                        {
                            tab.TabPage.Controls.Add(shared);
                        }
                    }
                }
            }
            int index = selectedTab == null ? -1 : tabs.IndexOf(selectedTab);
            if (index >= 0 && index < header.Items.Count)
            {
                ((ToolStripButton)header.Items[index]).Checked = true;
            }
        }
    }

    public class UltraTab
    {
        private string text;
        private bool visible = true;
        private UltraTabPageControl tabPage;

        public UltraTab()
        {
        }

        public UltraTab(string key, string text)
        {
            Key = key;
            this.text = text;
        }

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; Refresh(); }
        }

        public object Tag { get; set; }

        public string ToolTipText { get; set; }

        public int FixedWidth { get; set; }

        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Refresh(); }
        }

        /// <summary>Whether this is the selected tab; setting true selects it.</summary>
        public bool Selected
        {
            get { return TabControl != null && TabControl.SelectedTab == this; }
            set
            {
                if (value && TabControl != null)
                {
                    TabControl.SelectedTab = this;
                }
            }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Refresh(); }
        }

        public UltraTabPageControl TabPage
        {
            get
            {
                if (tabPage == null)
                {
                    tabPage = new UltraTabPageControl();
                    tabPage.Tab = this;
                    Refresh();
                }
                return tabPage;
            }
            set
            {
                tabPage = value;
                if (value != null)
                {
                    value.Tab = this;
                }
                Refresh();
            }
        }

        public UltraTabControl TabControl { get; internal set; }

        public int Index
        {
            get { return TabControl == null ? -1 : TabControl.Tabs.IndexOf(this); }
        }

        public int VisibleIndex
        {
            get
            {
                if (TabControl == null || !visible)
                {
                    return -1;
                }
                int index = 0;
                foreach (UltraTab tab in TabControl.Tabs)
                {
                    if (tab == this)
                    {
                        return index;
                    }
                    if (tab.Visible)
                    {
                        index++;
                    }
                }
                return -1;
            }
        }

        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ActiveAppearance { get; set; } = new Appearance();

        public Appearance SelectedAppearance { get; set; } = new Appearance();

        /// <summary>Fills the requested values of the drawing data from this tab's appearances.</summary>
        public void ResolveAppearance(ref AppearanceData appearanceData, AppearancePropFlags requestedProps, TabState state)
        {
            ResolveAppearance(ref appearanceData, requestedProps);
        }

        public void ResolveAppearance(ref AppearanceData appearanceData, AppearancePropFlags requestedProps)
        {
            bool selected = TabControl != null && TabControl.SelectedTab == this;
            AppearanceBase source = selected && !SelectedAppearance.BackColor.IsEmpty ? SelectedAppearance : Appearance;
            if ((requestedProps & AppearancePropFlags.BackColor) != 0)
            {
                appearanceData.BackColor = source.BackColor;
            }
            if ((requestedProps & AppearancePropFlags.ForeColor) != 0)
            {
                appearanceData.ForeColor = source.ForeColor;
            }
            if ((requestedProps & AppearancePropFlags.FontData) != 0)
            {
                appearanceData.FontData = source.FontData;
            }
        }

        private void Refresh()
        {
            if (TabControl != null)
            {
                TabControl.RefreshTabs();
            }
        }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly UltraTabControl owner;
        private readonly List<UltraTab> list = new List<UltraTab>();

        internal UltraTabsCollection(UltraTabControl owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraTab this[int index]
        {
            get { return list[index]; }
        }

        public UltraTab this[string key]
        {
            get { return list.Find(t => t.Key == key); }
        }

        public bool Exists(string key)
        {
            return list.Exists(t => t.Key == key);
        }

        public bool Contains(UltraTab tab)
        {
            return list.Contains(tab);
        }

        public int IndexOf(UltraTab tab)
        {
            return list.IndexOf(tab);
        }

        public UltraTab Add(string key)
        {
            return Add(key, key);
        }

        public UltraTab Add(string key, string text)
        {
            UltraTab tab = new UltraTab(key, text);
            Add(tab);
            return tab;
        }

        public void Add(UltraTab tab)
        {
            tab.TabControl = owner;
            list.Add(tab);
            owner.RefreshTabs();
        }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs)
            {
                tab.TabControl = owner;
                list.Add(tab);
            }
            owner.RefreshTabs();
        }

        public void Remove(UltraTab tab)
        {
            list.Remove(tab);
            if (tab.TabPage != null && tab.TabPage.Parent == owner)
            {
                owner.Controls.Remove(tab.TabPage);
            }
            tab.TabControl = null;
            owner.RefreshTabs();
        }

        public void Clear()
        {
            foreach (UltraTab tab in list.ToArray())
            {
                Remove(tab);
            }
        }

        public IEnumerator<UltraTab> GetEnumerator()
        {
            return ((IEnumerable<UltraTab>)list.ToArray()).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class UltraTabPageControl : Panel
    {
        public UltraTab Tab { get; internal set; }
    }

    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
        private readonly List<Control> sharedControls = new List<Control>();

        /// <summary>The controls shown on every tab; they move onto the page of the selected tab.</summary>
        internal List<Control> SharedControls
        {
            get { return sharedControls; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (!sharedControls.Contains(e.Control))
            {
                sharedControls.Add(e.Control);
            }
        }
    }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousSelectedTab, UltraTab tab)
        {
            PreviousSelectedTab = previousSelectedTab;
            Tab = tab;
        }

        public UltraTab PreviousSelectedTab { get; private set; }

        public UltraTab Tab { get; private set; }
    }

    /// <summary>Names the tab that became active.</summary>
    public class ActiveTabChangedEventArgs : EventArgs
    {
        public ActiveTabChangedEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);

    public class SelectedTabChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab)
        {
            Tab = tab;
        }

        public UltraTab Tab { get; private set; }
    }
}
