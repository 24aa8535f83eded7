// Stand-in for Infragistics.Win.UltraWinTabControl: UltraTabControl with its tabs and tab pages.
// The tab headers are painted in a strip at the top (the control holds no other child than its
// pages, as the themes expect) and a click selects one; the selected tab's page fills the rest,
// and the controls of the shared controls page move onto the selected page.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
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

        /// <summary>
        /// Style, ViewStyle, TabOrientation and the control's appearances are only stored here, and
        /// OnPaint always draws plain boxes in system colours in a strip along the top, whereas
        /// Infragistics lays out and draws its tabs by these settings.
        /// </summary>
        public TabOrientation TabOrientation { get; set; }
    }

    public class UltraTabControl : UltraTabControlBase
    {
        private readonly UltraTabsCollection tabs;
        private UltraTab selectedTab;
        private UltraTabSharedControlsPage sharedControlsPage;
        // The first tab, selected on its own when the tabs came before any SelectedTabChanged
        // listener: choosing it in code later still raises the change, so the listener sees it.
        private bool selectionUnheard;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Padding = new Padding(0, Font.Height + 8, 0, 0);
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

        /// <summary>
        /// In this stub BeginUpdate only suspends layout, so each tab change still runs RefreshTabs
        /// and repaints at once, unlike Infragistics, which holds back painting until EndUpdate.
        /// </summary>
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
                if (selectedTab == value && !selectionUnheard)
                {
                    return;
                }
                selectionUnheard = false;
                if (SelectedTabChanging != null)
                {
                    SelectedTabChangingEventArgs changing = new SelectedTabChangingEventArgs(value);
                    SelectedTabChanging(this, changing);
                    if (changing.Cancel)
                    {
                        return;
                    }
                }
                UltraTab previous = selectedTab == value ? null : selectedTab;
                selectedTab = value;
                OnSelectedTabChanged(new SelectedTabChangedEventArgs(previous, value));
                ShowSelected();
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
            foreach (UltraTab tab in tabs)
            {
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
                selectionUnheard = SelectedTabChanged == null;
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
            Invalidate();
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
                    if (sharedControlsPage != null)
                    {
                        foreach (Control shared in new ArrayList(sharedControlsPage.SharedControls))
                        {
                            tab.TabPage.Controls.Add(shared);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pages' area below the headers' strip (the padding): Mono docks children in the
        /// display rectangle and leaves the padding out, so the pages covered the headers.
        /// </summary>
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle client = ClientRectangle;
                return new Rectangle(client.X + Padding.Left, client.Y + Padding.Top, Math.Max(0, client.Width - Padding.Horizontal), Math.Max(0, client.Height - Padding.Vertical));
            }
        }

        /// <summary>The header of each visible tab, side by side as wide as its text.</summary>
        private IEnumerable<KeyValuePair<UltraTab, Rectangle>> Headers()
        {
            int left = 0;
            foreach (UltraTab tab in tabs)
            {
                if (tab.Visible)
                {
                    int width = TextRenderer.MeasureText(tab.Text ?? "", Font).Width + 12;
                    yield return new KeyValuePair<UltraTab, Rectangle>(tab, new Rectangle(left, 0, width, Padding.Top));
                    left += width;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (KeyValuePair<UltraTab, Rectangle> header in Headers())
            {
                if (header.Key == selectedTab)
                {
                    e.Graphics.FillRectangle(SystemBrushes.Window, header.Value);
                }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, header.Value.X, header.Value.Y, header.Value.Width - 1, header.Value.Height - 1);
                TextRenderer.DrawText(e.Graphics, header.Key.Text, Font, header.Value, header.Key.Enabled ? ForeColor : SystemColors.GrayText);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            foreach (KeyValuePair<UltraTab, Rectangle> header in Headers())
            {
                if (header.Key.Enabled && header.Value.Contains(e.Location))
                {
                    SelectedTab = header.Key;
                }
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
