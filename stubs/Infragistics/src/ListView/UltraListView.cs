// Stand-in for Infragistics.Win.UltraWinListView: UltraListView with its items, shown in a
// WinForms ListView (list or details view, optional check boxes). Items are kept by key and carry
// a value; selection, checking and activation raise the list view's events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinScrollBar;

namespace Infragistics.Win.UltraWinListView
{
    public enum UltraListViewStyle { List, SingleColumn, Details }

    public enum CheckBoxStyle { None, CheckBox }

    public enum AutoFitColumns { None, ResizeAllColumns }

    public enum ItemTipStyle { Default, Show, Hide }

    public enum SelectionType { Default, Single, Extended }

    public enum ColumnAutoSizeMode { Default, FitToItemContent }

    public class UltraListView : UltraControlBase
    {
        private readonly ListView listView = new ListView();
        private readonly UltraListViewItemsCollection items;
        private readonly UltraListViewSelectedItemsCollection selectedItems;
        private readonly ViewSettingsDetails viewSettingsDetails;
        private UltraListViewStyle view;
        private bool refreshing;

        public UltraListView()
        {
            items = new UltraListViewItemsCollection(this);
            selectedItems = new UltraListViewSelectedItemsCollection(this);
            viewSettingsDetails = new ViewSettingsDetails(this);
            listView.HideSelection = false;
            listView.FullRowSelect = true;
            listView.View = System.Windows.Forms.View.List;
            listView.HeaderStyle = ColumnHeaderStyle.None;
            listView.Columns.Add(string.Empty, -2);
            listView.SelectedIndexChanged += delegate
            {
                if (!refreshing)
                {
                    OnItemSelectionChanged(new ItemSelectionChangedEventArgs(SelectedItems));
                }
            };
            listView.ItemActivate += delegate
            {
                UltraListViewItem item = ActiveItem;
                if (item != null && ItemActivated != null)
                {
                    ItemActivated(this, new ItemActivatedEventArgs(item));
                }
            };
            listView.ItemChecked += delegate(object sender, ItemCheckedEventArgs e)
            {
                if (!refreshing)
                {
                    UltraListViewItem item = (UltraListViewItem)e.Item.Tag;
                    item.SetCheckState(e.Item.Checked ? CheckState.Checked : CheckState.Unchecked);
                }
            };
            listView.Resize += delegate { FitColumn(); };
            HostInner(listView);
        }

        public event ItemSelectionChangedEventHandler ItemSelectionChanged;

        public event ItemActivatedEventHandler ItemActivated;

        /// <summary>
        /// Appearance, GroupAppearance, BorderStyle and ScrollBarLook are only stored here and
        /// change nothing the inner ListView shows, unlike Infragistics, which draws the control
        /// with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance GroupAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public ScrollBarLook ScrollBarLook { get; set; } = new ScrollBarLook();

        public ItemSettings ItemSettings { get; set; } = new ItemSettings();

        public ViewSettingsDetails ViewSettingsDetails
        {
            get { return viewSettingsDetails; }
        }

        public ViewSettingsList ViewSettingsList { get; set; } = new ViewSettingsList();

        /// <summary>
        /// Groups are never shown here, whatever this is set to; in Infragistics setting it true
        /// shows the items under their group headers.
        /// </summary>
        public bool ShowGroups { get; set; }

        public UltraListViewItemsCollection Items
        {
            get { return items; }
        }

        public UltraListViewSelectedItemsCollection SelectedItems
        {
            get { return selectedItems; }
        }

        /// <summary>The items whose check box is checked.</summary>
        public List<UltraListViewItem> CheckedItems
        {
            get { return items.Cast<UltraListViewItem>().Where(i => i.CheckState == CheckState.Checked).ToList(); }
        }

        /// <summary>The column of the items' own text.</summary>
        public UltraListViewColumn MainColumn { get; } = new UltraListViewColumn();

        /// <summary>The columns beside the main column (the stand-in shows none).</summary>
        public List<object> SubItemColumns { get; set; } = new List<object>();

        public UltraListViewStyle View
        {
            get { return view; }
            set
            {
                view = value;
                listView.View = value == UltraListViewStyle.List ? System.Windows.Forms.View.List : System.Windows.Forms.View.Details;
                FitColumn();
            }
        }

        public UltraListViewItem ActiveItem
        {
            get { return listView.FocusedItem == null ? null : (UltraListViewItem)listView.FocusedItem.Tag; }
            set
            {
                ListViewItem inner = value == null ? null : FindInner(value);
                listView.FocusedItem = inner;
                listView.MultiSelect = ItemSettings.SelectionType != SelectionType.Single;
            }
        }

        public UltraListViewItem ItemFromPoint(Point point)
        {
            ListViewItem inner = listView.GetItemAt(point.X, point.Y);
            return inner == null ? null : (UltraListViewItem)inner.Tag;
        }

        protected virtual void OnItemSelectionChanged(ItemSelectionChangedEventArgs e)
        {
            if (ItemSelectionChanged != null)
            {
                ItemSelectionChanged(this, e);
            }
        }

        protected virtual void OnColumnSorted(ColumnSortedEventArgs e)
        {
        }

        internal ListView Inner
        {
            get { return listView; }
        }

        internal ListViewItem FindInner(UltraListViewItem item)
        {
            foreach (ListViewItem inner in listView.Items)
            {
                if (inner.Tag == item)
                {
                    return inner;
                }
            }
            return null;
        }

        /// <summary>Shows the items again.</summary>
        internal void RefreshItems()
        {
            refreshing = true;
            listView.BeginUpdate();
            listView.CheckBoxes = viewSettingsDetails.CheckBoxStyle == CheckBoxStyle.CheckBox;
            listView.Items.Clear();
            foreach (UltraListViewItem item in items)
            {
                if (!item.Visible)
                {
                    continue;
                }
                ListViewItem inner = new ListViewItem(item.Text);
                inner.Tag = item;
                inner.Checked = item.CheckState == CheckState.Checked;
                listView.Items.Add(inner);
            }
            listView.EndUpdate();
            refreshing = false;
            FitColumn();
        }

        internal void SetSelected(UltraListViewItem item, bool selected)
        {
            ListViewItem inner = FindInner(item);
            if (inner != null)
            {
                inner.Selected = selected;
            }
        }

        private void FitColumn()
        {
            if (listView.Columns.Count > 0)
            {
                listView.Columns[0].Width = Math.Max(20, listView.ClientSize.Width - 4);
            }
        }
    }

    public class UltraListViewItem
    {
        private CheckState checkState;

        public UltraListViewItem(object value)
            : this(value, null, null)
        {
        }

        public UltraListViewItem(object value, UltraListViewSubItem[] subItems, Appearance appearance)
        {
            // The sub items are ignored here; in Infragistics they give the item's values for the
            // sub item columns.
            Value = value;
            Key = value == null ? null : value.ToString();
            if (appearance != null)
            {
                Appearance = appearance;
            }
        }

        public string Key { get; set; }

        public object Value { get; set; }

        public object Tag { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();

        public UltraListView Control { get; internal set; }

        public int Index
        {
            get { return Control == null ? -1 : Control.Items.IndexOf(this); }
        }

        public string Text
        {
            get { return Value == null ? Key ?? string.Empty : Value.ToString(); }
        }

        private bool visible = true;

        /// <summary>Makes this the active (focused and selected) item.</summary>
        public void Activate()
        {
            if (Control != null)
            {
                Control.ActiveItem = this;
                Control.SetSelected(this, true);
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (Control != null)
                {
                    Control.RefreshItems();
                }
            }
        }

        /// <summary>An element giving the bounds at which the item shows.</summary>
        public UltraListViewItemUIElement UIElement
        {
            get
            {
                ListViewItem inner = Control == null ? null : Control.FindInner(this);
                if (inner == null)
                {
                    return null;
                }
                // The element is made anew on each read with no parent and only its bounds set,
                // unlike Infragistics, where the item's element belongs to the control's element
                // tree.
                UltraListViewItemUIElement element = new UltraListViewItemUIElement(null);
                element.Rect = inner.Bounds;
                return element;
            }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                SetCheckState(value);
                if (Control != null)
                {
                    ListViewItem inner = Control.FindInner(this);
                    if (inner != null)
                    {
                        inner.Checked = value == CheckState.Checked;
                    }
                }
            }
        }

        internal void SetCheckState(CheckState value)
        {
            checkState = value;
        }
    }

    public class UltraListViewSubItem
    {
    }

    public class UltraListViewItemsCollection : IEnumerable
    {
        private readonly UltraListView owner;
        private readonly List<UltraListViewItem> list = new List<UltraListViewItem>();

        internal UltraListViewItemsCollection(UltraListView owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return list.Count; }
        }

        public UltraListViewItem this[int index]
        {
            get { return list[index]; }
        }

        public UltraListViewItem this[string key]
        {
            get { return list.Find(i => i.Key == key); }
        }

        public UltraListViewItem GetItem(int index)
        {
            return list[index];
        }

        /// <summary>Adds an item with the key as its value.</summary>
        public UltraListViewItem Add(string key)
        {
            return Add(key, key);
        }

        public UltraListViewItem Add(string key, object value)
        {
            UltraListViewItem item = new UltraListViewItem(value);
            item.Key = key;
            Add(item);
            return item;
        }

        public UltraListViewItem Add(UltraListViewItem item)
        {
            Insert(list.Count, item);
            return item;
        }

        public void AddRange(UltraListViewItem[] items)
        {
            foreach (UltraListViewItem item in items)
            {
                item.Control = owner;
                list.Add(item);
            }
            owner.RefreshItems();
        }

        public void Insert(int index, UltraListViewItem item)
        {
            item.Control = owner;
            list.Insert(index, item);
            owner.RefreshItems();
        }

        public void Remove(UltraListViewItem item)
        {
            list.Remove(item);
            owner.RefreshItems();
        }

        public void RemoveAt(int index)
        {
            list.RemoveAt(index);
            owner.RefreshItems();
        }

        public void Clear()
        {
            list.Clear();
            owner.RefreshItems();
        }

        public int IndexOf(UltraListViewItem item)
        {
            return list.IndexOf(item);
        }

        /// <summary>The index of the item with the key, or -1.</summary>
        public int IndexOf(string key)
        {
            return list.FindIndex(i => i.Key == key);
        }

        public IEnumerator GetEnumerator()
        {
            return list.ToArray().GetEnumerator();
        }
    }

    public class UltraListViewSelectedItemsCollection : IEnumerable<UltraListViewItem>
    {
        private readonly UltraListView owner;

        internal UltraListViewSelectedItemsCollection(UltraListView owner)
        {
            this.owner = owner;
        }

        private List<UltraListViewItem> Current
        {
            get
            {
                List<UltraListViewItem> selected = new List<UltraListViewItem>();
                foreach (ListViewItem inner in owner.Inner.SelectedItems)
                {
                    selected.Add((UltraListViewItem)inner.Tag);
                }
                return selected;
            }
        }

        public int Count
        {
            get { return owner.Inner.SelectedItems.Count; }
        }

        public UltraListViewItem this[int index]
        {
            get { return Current[index]; }
        }

        public UltraListViewItem First
        {
            get { return Count == 0 ? null : Current[0]; }
        }

        public void Add(UltraListViewItem item)
        {
            owner.SetSelected(item, true);
        }

        /// <summary>Selects the item; clearPreviousSelection false keeps the other selected items.</summary>
        public void Add(UltraListViewItem item, bool clearPreviousSelection)
        {
            if (clearPreviousSelection)
            {
                Clear();
            }
            owner.SetSelected(item, true);
        }

        public void Clear()
        {
            owner.Inner.SelectedItems.Clear();
        }

        public IEnumerator<UltraListViewItem> GetEnumerator()
        {
            return Current.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ItemSettings
    {
        /// <summary>
        /// Appearances, HideSelection and TipStyle are only stored here and change nothing shown,
        /// unlike Infragistics.
        /// </summary>
        public Appearance ActiveAppearance { get; set; } = new Appearance();

        public Appearance SelectedAppearance { get; set; } = new Appearance();

        public bool HideSelection { get; set; }

        public ItemTipStyle TipStyle { get; set; }

        public SelectionType SelectionType { get; set; }
    }

    public class ViewSettingsDetails
    {
        private readonly UltraListView owner;
        private CheckBoxStyle checkBoxStyle;

        internal ViewSettingsDetails(UltraListView owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Apart from CheckBoxStyle, these settings are only stored here and change nothing shown,
        /// unlike Infragistics, where they shape the details view.
        /// </summary>
        public ImageList ImageList { get; set; }

        public Size ImageSize { get; set; }

        public CheckBoxStyle CheckBoxStyle
        {
            get { return checkBoxStyle; }
            set { checkBoxStyle = value; owner.RefreshItems(); }
        }

        public AutoFitColumns AutoFitColumns { get; set; }

        public bool FullRowSelect { get; set; }

        public bool AllowColumnMoving { get; set; }

        public bool AllowColumnSizing { get; set; }

        public bool AllowColumnSorting { get; set; }

        public HeaderStyle ColumnHeaderStyle { get; set; }

        public UIElementBorderStyle ColumnHeaderBorderStyle { get; set; }

        public Appearance ColumnHeaderAppearance { get; set; } = new Appearance();

        public Appearance SubItemAppearance { get; set; } = new Appearance();
    }

    public class ViewSettingsList
    {
        public Size ImageSize { get; set; }

        public bool MultiColumn { get; set; }
    }

    public delegate void ItemSelectionChangedEventHandler(object sender, ItemSelectionChangedEventArgs e);

    public class ItemSelectionChangedEventArgs : EventArgs
    {
        public ItemSelectionChangedEventArgs(UltraListViewSelectedItemsCollection selectedItems)
        {
            SelectedItems = selectedItems;
        }

        public UltraListViewSelectedItemsCollection SelectedItems { get; private set; }
    }

    public delegate void ItemActivatedEventHandler(object sender, ItemActivatedEventArgs e);

    public class ItemActivatedEventArgs : EventArgs
    {
        public ItemActivatedEventArgs(UltraListViewItem item)
        {
            Item = item;
        }

        public UltraListViewItem Item { get; private set; }
    }

    public class ColumnSortedEventArgs : EventArgs
    {
    }
}

namespace Infragistics.Win.UltraWinListView
{
    public enum Sorting { None, Ascending, Descending }

    public class UltraListViewColumn
    {
        /// <summary>
        /// Setting Sorting doesn't reorder the items here; in Infragistics sorting a column sorts
        /// the items by it.
        /// </summary>
        public Sorting Sorting { get; set; }

        public string Text { get; set; }

        public DefaultableBoolean AllowSorting { get; set; }

        public DefaultableBoolean AllowSizing { get; set; }

        public DefaultableBoolean AllowMoving { get; set; }

        public ColumnAutoSizeMode AutoSizeMode { get; set; }
    }
}
