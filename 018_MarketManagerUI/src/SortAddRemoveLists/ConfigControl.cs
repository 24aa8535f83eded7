/*
 * A two-list picker: the left list shows every object, and the right list shows the chosen objects
 * in their order. Initialize must run first to fill both lists. Add and remove keep the left
 * list's items in place and only toggle their visibility, so each object keeps its position there.
 * selectedObjects and the right list are changed together on every add, remove and move, so
 * GetSelectedItems() returns the current order. Selection changes in either list set the enabled
 * state of the add/remove and sort buttons.
 */
namespace MarketManager.Ui.SortAddRemoveLists
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinListView;

    public class ConfigControl : UserControl
    {
        private SplitContainer splitContainer1;
        private AddRemoveControl addRemoveControl;
        private ListControl listControlAll;
        private SortControl sortControl;
        private ListControl listControlSelected;
        /// <summary>
        /// Both collections start empty and are replaced by Initialize.
        /// </summary>
        private ListItemCollection allObjects = new ListItemCollection();
        private ListItemCollection selectedObjects = new ListItemCollection();
        private IContainer components = null;

        public ConfigControl()
        {
            InitializeComponent();

            listControlAll.ItemSelectionChanged += listControlAll_ItemSelectionChanged;
            listControlSelected.ItemSelectionChanged += listControlSelected_ItemSelectionChanged;

            addRemoveControl.RemoveClicked += addRemoveControl_RemoveClicked;
            addRemoveControl.AddClicked += addRemoveControl_AddClicked;

            sortControl.FirstClicked += sortControl_FirstClicked;
            sortControl.UpClicked += sortControl_UpClicked;
            sortControl.DownClicked += sortControl_DownClicked;
            sortControl.LastClicked += sortControl_LastClicked;
        }

        /// <summary>
        /// Items in the left list are looked up by their position in allObjects, which works
        /// because FillList adds them in the same order.
        /// </summary>
        public void Initialize(ListItemCollection allObjects, ListItemCollection selectedObjects)
        {
            this.allObjects = allObjects;
            this.selectedObjects = selectedObjects;

            // Also removes the sample items that InitializeComponent places in both lists.
            listControlAll.Items.Clear();
            listControlSelected.Items.Clear();

            FillList(listControlAll, allObjects);
            FillList(listControlSelected, selectedObjects);

            foreach (ListItem item in this.selectedObjects)
            {
                int index = this.allObjects.IndexOf(item);
                listControlAll.Items[index].Visible = false;
            }
        }

        internal void SetImages(Image add, Image remove, Image up, Image down, Image first, Image last)
        {
            addRemoveControl.SetImages(add, remove);
            sortControl.SetImages(up, down, first, last);
        }

        internal void ClearImages()
        {
            addRemoveControl.SetImages(null, null);
            sortControl.SetImages(null, null, null, null);
        }

        private void FillList(ListControl listControl, ListItemCollection objectList)
        {
            foreach (ListItem listItem in objectList)
            {
                listControl.Items.Add(listItem.Key, listItem);
            }
        }

        /// <summary>
        /// Copies the selection into a separate list so callers can remove and insert items while
        /// looping. With sort set, it orders by ascending index, or descending when requested: a
        /// selection at 4, 1, 3 becomes 1, 3, 4 or 4, 3, 1.
        /// </summary>
        List<UltraListViewItem> GetSelectedItems(UltraListView listView, bool sort, bool descending)
        {
            List<UltraListViewItem> listViewItems = new List<UltraListViewItem>();
            foreach (UltraListViewItem item in listView.SelectedItems)
            {
                listViewItems.Add(item);
            }
            if (sort)
            {
                listViewItems.Sort(Compare);
                if (descending)
                {
                    listViewItems.Reverse();
                }
            }
            return listViewItems;
        }

        /// <summary>
        /// Subtracts the indexes, so a lower index sorts first; a null item counts as -1.
        /// </summary>
        static int Compare(UltraListViewItem lhs, UltraListViewItem rhs)
        {
            int leftId = lhs != null ? lhs.Index : -1;
            int rightId = rhs != null ? rhs.Index : -1;
            return leftId - rightId;
        }

        static void AddListViewItem(UltraListView listView, ListItem listItem)
        {
            listView.Items.Add(listItem.Key, listItem);
        }

        static UltraListViewItem GetListViewItem(int id, ListItem listItem)
        {
            UltraListViewItem item = new UltraListViewItem(id.ToString());
            item.Value = listItem;

            return item;
        }

        public ListItemCollection GetSelectedItems()
        {
            return selectedObjects;
        }

        /// <summary>
        /// The item is hidden in the left list, not removed, so RemoveSelectedItem can show it
        /// again at the same position through lItem.Index.
        /// </summary>
        private void AddSelectedItem(UltraListViewItem selectedItem)
        {
            if (selectedItem.Value is ListItem)
            {
                ListItem lItem = selectedItem.Value as ListItem;
                selectedObjects.Add(lItem);
                AddListViewItem(listControlSelected, lItem);
                listControlAll.Items[lItem.Index].Visible = false;
            }
        }

        private void RemoveSelectedItem(UltraListViewItem selectedItem)
        {
            if (selectedItem.Value is ListItem)
            {
                ListItem lItem = selectedItem.Value as ListItem;
                selectedObjects.Remove(lItem);
                listControlAll.Items[lItem.Index].Visible = true;
                listControlSelected.Items.Remove(selectedItem);
            }
        }

        private void listControlSelected_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The sort buttons as a whole are enabled whenever the right list has a selection.
            addRemoveControl.RemoveEnabled = sortControl.Enabled = listControlSelected.SelectedItems.Count > 0;

            List<UltraListViewItem> selectedItems = GetSelectedItems(listControlSelected, true, false);
            // Up needs the topmost selected item below row 0. Down needs the bottom-most one above
            // the last row.
            sortControl.UpEnabled = (selectedItems.Count > 0 && selectedItems[0].Index > 0);
            sortControl.DownEnabled = (selectedItems.Count > 0 && selectedItems[selectedItems.Count - 1].Index < listControlSelected.Items.Count - 1);
            // Last is off only when the selection is already a solid block at the bottom: with 5
            // items and 3, 4 selected, 3 < 5-2 fails. With 2, 4 selected, 2 < 3 holds.
            sortControl.LastEnabled = (selectedItems.Count > 0 && selectedItems[0].Index < listControlSelected.Items.Count - selectedItems.Count);
            // First is off only when the selection fills the top rows: with 0, 1 selected, 1 > 1
            // fails.
            sortControl.FirstEnabled = (selectedItems.Count > 0 && selectedItems[selectedItems.Count - 1].Index > selectedItems.Count - 1);
        }

        private void listControlAll_ItemSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            addRemoveControl.AddEnabled = listControlAll.SelectedItems.Count > 0;
        }

        private void addRemoveControl_AddClicked(object sender, EventArgs e)
        {
            foreach (UltraListViewItem selectedItem in GetSelectedItems(listControlAll, false, false))
            {
                AddSelectedItem(selectedItem);
            }
            // Clears the selection, because the added items are now hidden in the left list.
            listControlAll.SelectedItems.Clear();
        }

        private void addRemoveControl_RemoveClicked(object sender, EventArgs e)
        {
            foreach (UltraListViewItem selectedItem in GetSelectedItems(listControlSelected, false, false))
            {
                RemoveSelectedItem(selectedItem);
            }
            listControlSelected.SelectedItems.Clear();
        }

        private void sortControl_FirstClicked(object sender, EventArgs e)
        {
            // Works in descending order so that each item moved to row 0 lands above the ones
            // moved after it. Selected rows 2 and 4 become rows 0 and 1, in their old relative
            // order.
            List<UltraListViewItem> selectedItems = GetSelectedItems(listControlSelected, true, true);
            foreach (UltraListViewItem item in selectedItems)
            {
                if (item.Value is ListItem)
                {
                    ListItem lItem = item.Value as ListItem;
                    selectedObjects.Remove(lItem);
                    selectedObjects.Insert(0, lItem);

                    listControlSelected.Items.Remove(item);
                    listControlSelected.Items.Insert(0, item);

                    // Removing the item drops it from the selection, so it is selected again after
                    // the move.
                    listControlSelected.SelectedItems.Add(item, false);
                }
            }
        }

        private void sortControl_UpClicked(object sender, EventArgs e)
        {
            // Works in ascending order so each item moves into a slot that has just been freed.
            // With 1, 2 selected, row 1 moves to 0 and then row 2 moves to 1. The guard stops the
            // move when the top item is already at row 0.
            List<UltraListViewItem> selectedItems = GetSelectedItems(listControlSelected, true, false);
            if (selectedItems.Count > 0 && selectedItems[0].Index > 0)
            {
                foreach (UltraListViewItem item in selectedItems)
                {
                    // The index is read inside the loop, after earlier moves, rather than taken
                    // from the sorted list.
                    int index = item.Index;
                    if (item.Value is ListItem && index > 0)
                    {
                        selectedObjects.Remove(item.Value as ListItem);
                        selectedObjects.Insert(index - 1, item.Value as ListItem);

                        listControlSelected.Items.Remove(item);
                        listControlSelected.Items.Insert(index - 1, item);

                        listControlSelected.SelectedItems.Add(item, false);
                    }
                }
            }
        }

        private void sortControl_DownClicked(object sender, EventArgs e)
        {
            // Works in descending order, so selectedItems[0] is the bottom-most item and the guard
            // checks it against the last row. With 5 items and 2, 3 selected, row 3 moves to 4 and
            // then row 2 moves to 3.
            List<UltraListViewItem> selectedItems = GetSelectedItems(listControlSelected, true, true);
            if (selectedItems.Count > 0 && selectedItems[0].Index < listControlSelected.Items.Count - 1)
            {
                foreach (UltraListViewItem item in selectedItems)
                {
                    int index = item.Index;
                    if (item.Value is ListItem && index < listControlSelected.Items.Count - 1)
                    {
                        selectedObjects.Remove(item.Value as ListItem);
                        selectedObjects.Insert(index + 1, item.Value as ListItem);

                        listControlSelected.Items.Remove(item);
                        listControlSelected.Items.Insert(index + 1, item);

                        listControlSelected.SelectedItems.Add(item, false);
                    }
                }
            }
        }

        private void sortControl_LastClicked(object sender, EventArgs e)
        {
            // Works in ascending order so each item is appended after the ones moved before it.
            // With 5 items and 1, 3 selected, row 1 moves to the end, the old row 3 (now row 2)
            // follows it, and the two keep their relative order.
            List<UltraListViewItem> selectedItems = GetSelectedItems(listControlSelected, true, false);
            foreach (UltraListViewItem item in selectedItems)
            {
                if (item.Value is ListItem)
                {
                    ListItem lItem = item.Value as ListItem;
                    selectedObjects.Remove(lItem);
                    selectedObjects.Add(lItem);

                    listControlSelected.Items.Remove(item);
                    listControlSelected.Items.Add(item);

                    listControlSelected.SelectedItems.Add(item, false);
                }
            }
        }

        private void listControlAll_ItemActivated(object sender, ItemActivatedEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer fills both lists with two sample items. Initialize clears them before
        /// loading the real objects.
        /// </summary>
        private void InitializeComponent()
        {
            UltraListViewItem ultraListViewItem1 = new UltraListViewItem("Value1", null, null);
            UltraListViewItem ultraListViewItem2 = new UltraListViewItem("Value2", null, null);
            UltraListViewItem ultraListViewItem3 = new UltraListViewItem("Value1", null, null);
            UltraListViewItem ultraListViewItem4 = new UltraListViewItem("Value2", null, null);
            this.splitContainer1 = new SplitContainer();
            this.addRemoveControl = new AddRemoveControl();
            this.listControlAll = new ListControl();
            this.sortControl = new SortControl();
            this.listControlSelected = new ListControl();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((ISupportInitialize)this.listControlAll).BeginInit();
            ((ISupportInitialize)this.listControlSelected).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.addRemoveControl);
            this.splitContainer1.Panel1.Controls.Add(this.listControlAll);
            this.splitContainer1.Panel2.Controls.Add(this.sortControl);
            this.splitContainer1.Panel2.Controls.Add(this.listControlSelected);
            this.splitContainer1.Size = new Size(461, 318);
            this.splitContainer1.SplitterDistance = 230;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 0;
            // 
            // addRemoveControl
            // 
            this.addRemoveControl.AddEnabled = true;
            this.addRemoveControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.addRemoveControl.Location = new Point(202, 115);
            this.addRemoveControl.Name = "addRemoveControl";
            this.addRemoveControl.RemoveEnabled = true;
            this.addRemoveControl.Size = new Size(26, 72);
            this.addRemoveControl.TabIndex = 0;
            // 
            // listControlAll
            // 
            this.listControlAll.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ultraListViewItem1.CheckState = CheckState.Checked;
            ultraListViewItem1.Key = "1";
            ultraListViewItem2.Key = "2";
            this.listControlAll.Items.AddRange(new UltraListViewItem[] { ultraListViewItem1, ultraListViewItem2 });
            this.listControlAll.ItemSettings.HideSelection = false;
            this.listControlAll.Location = new Point(0, 0);
            this.listControlAll.MarkerColor = Color.Red;
            this.listControlAll.MarkerIndex = 0;
            this.listControlAll.MarkerVisible = false;
            this.listControlAll.Name = "listControlAll";
            this.listControlAll.Size = new Size(200, 318);
            this.listControlAll.TabIndex = 0;
            this.listControlAll.Text = "listControl1";
            this.listControlAll.View = UltraListViewStyle.List;
            this.listControlAll.ViewSettingsDetails.FullRowSelect = true;
            this.listControlAll.ViewSettingsList.ImageSize = new Size(0, 0);
            this.listControlAll.ViewSettingsList.MultiColumn = false;
            this.listControlAll.ItemActivated += new ItemActivatedEventHandler(this.listControlAll_ItemActivated);
            // 
            // sortControl
            // 
            this.sortControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.sortControl.DownEnabled = true;
            this.sortControl.Location = new Point(201, 49);
            this.sortControl.Name = "sortControl";
            this.sortControl.Size = new Size(26, 202);
            this.sortControl.TabIndex = 1;
            this.sortControl.UpEnabled = true;
            // 
            // listControlSelected
            // 
            this.listControlSelected.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            ultraListViewItem3.Key = "1";
            ultraListViewItem4.Key = "2";
            this.listControlSelected.Items.AddRange(new UltraListViewItem[] { ultraListViewItem3, ultraListViewItem4 });
            this.listControlSelected.ItemSettings.HideSelection = false;
            this.listControlSelected.Location = new Point(0, 0);
            this.listControlSelected.MarkerColor = Color.Red;
            this.listControlSelected.MarkerIndex = 0;
            this.listControlSelected.MarkerVisible = false;
            this.listControlSelected.Name = "listControlSelected";
            this.listControlSelected.Size = new Size(199, 318);
            this.listControlSelected.TabIndex = 0;
            this.listControlSelected.Text = "listControl2";
            this.listControlSelected.View = UltraListViewStyle.List;
            this.listControlSelected.ViewSettingsList.ImageSize = new Size(0, 0);
            this.listControlSelected.ViewSettingsList.MultiColumn = false;
            // 
            // ConfigControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "ConfigControl";
            this.Size = new Size(461, 318);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            ((ISupportInitialize)this.listControlAll).EndInit();
            ((ISupportInitialize)this.listControlSelected).EndInit();
            this.ResumeLayout(false);
        }
    }
}
