/*
 * A multi-select picker: one drop-down, and each click on its icon pins the current choice below
 * it as a removable label, growing the control by that label's height. The selectedEntries map
 * links each child control (the drop-down or a label) to its entry and feeds SelectedEntries,
 * which returns the values ordered by key. After adds and removals, UpdateDropDownDataSource
 * rebinds the drop-down to DataSource minus already chosen keys, hiding it when nothing remains.
 * ValueChanged fires on drop-down changes and label removals, but not while an icon click moves
 * the drop-down value into a label.
 */
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MarketManager.Ui.Search.Controls
{
    internal class SelectControl : UserControl
    {
        /// <summary>
        /// The single drop-down; it also appears as a key in selectedEntries whenever it holds a
        /// value.
        /// </summary>
        private readonly DropDownWithIcon DropDownControl;

        #region DataSource

        private List<SearchMetadataEntry> selectControlDataSource;

        public List<SearchMetadataEntry> DataSource
        {
            get { return selectControlDataSource; }
            set
            {
                // Assigning a list rebinds the drop-down at once, so entries already selected are
                // filtered out of the new list.
                selectControlDataSource = value;
                UpdateDropDownDataSource();
            }
        }

        #endregion DataSource

        #region SelectedEntries

        public List<SearchMetadataEntry> SelectedEntries
        {
            get
            {
                // Ordering by Key makes the result independent of the order in which entries were
                // picked; SortedList.Add throws if two selected entries share a Key.
                SortedList<string, SearchMetadataEntry> sortedEntries = new SortedList<string, SearchMetadataEntry>();

                foreach (var entry in selectedEntries.Values)
                {
                    sortedEntries.Add(entry.Key, entry);
                }

                var list = new List<SearchMetadataEntry>(sortedEntries.Values);
                return list;
            }
            set
            {
                // ClearInput first removes every label and resets the drop-down, so the new list
                // replaces rather than extends the selection; for entries A, B, C, A goes into the
                // drop-down and B and C become labels.
                ClearInput();

                if (value != null && value.Count > 0)
                {
                    DropDownControl.SelectedValue = value[0];

                    for (int i = 1; i < value.Count; i++)
                    {
                        AddControl(value[i]);
                    }
                }

                // Rebinding needs DataSource, because GetFilteredDataSource copies it.
                if (DataSource != null)
                {
                    UpdateDropDownDataSource();
                }
            }
        }

        #endregion SelectedEntries

        #region ValueChanged-Handling

        public event EventHandler ValueChanged;

        private void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        #endregion ValueChanged-Handling

        private readonly Dictionary<Control, SearchMetadataEntry> selectedEntries = new Dictionary<Control, SearchMetadataEntry>();
        /// <summary>
        /// Set only during an icon click so the drop-down being cleared does not raise
        /// ValueChanged.
        /// </summary>
        private bool preventDropDownValueChanges = false;
        private System.ComponentModel.IContainer components = null;
        public SelectControl(SearchConfigAppearance searchConfigAppearance)
        {
            this.searchConfigAppearance = searchConfigAppearance;
            InitializeComponent();
            DropDownControl = new DropDownWithIcon(searchConfigAppearance);
            DropDownControl.Dock = DockStyle.Top;
            DropDownControl.IconClicked += DropDownControl_IconClicked;

            DropDownControl.ValueChanged += DropDownControl_ValueChanged;

            Controls.Add(DropDownControl);
            Height = DropDownControl.Height;
        }

        private void DropDownControl_ValueChanged(object sender, EventArgs e)
        {
            // Keeps the drop-down's own entry in the map in step with its current value; a null
            // value drops it.
            if (DropDownControl.SelectedValue != null)
            {
                if (selectedEntries.ContainsKey(DropDownControl))
                {
                    selectedEntries[DropDownControl] = DropDownControl.SelectedValue;
                }
                else
                {
                    selectedEntries.Add(DropDownControl, DropDownControl.SelectedValue);
                }
            }
            else
            {
                if (selectedEntries.ContainsKey(DropDownControl))
                {
                    selectedEntries.Remove(DropDownControl);
                }
            }

            // During an icon click the entry only moves from the drop-down to a label, so the
            // overall selection is unchanged and no event is raised.
            if (!preventDropDownValueChanges)
            {
                OnValueChanged(EventArgs.Empty);
            }
        }

        private void DropDownControl_IconClicked(object sender, EventArgs e)
        {
            if (DropDownControl.SelectedValue != null)
            {
                preventDropDownValueChanges = true;
                // The label is added before the drop-down is cleared, so the entry is in the map
                // under the label before the drop-down's entry is removed.
                AddControl(DropDownControl.SelectedValue);
                DropDownControl.SelectedValue = null;
                UpdateDropDownDataSource();
                preventDropDownValueChanges = false;
            }
        }

        private void Label_IconClicked(object sender, EventArgs e)
        {
            // The sender is the label whose icon was clicked; rebinding afterwards offers its
            // entry in the drop-down again.
            RemoveControl((LabelWithIcon)sender);
            UpdateDropDownDataSource();
        }

        private void AddControl(SearchMetadataEntry metaDataEntry)
        {
            LabelWithIcon label = new LabelWithIcon(metaDataEntry, searchConfigAppearance);
            label.IconClicked += Label_IconClicked;
            label.Width = Width;
            label.Dock = DockStyle.Top;

            Controls.Add(label);
            // Puts the new label directly after the drop-down in the child order, which decides
            // where top docking stacks it.
            Controls.SetChildIndex(label, Controls.IndexOf(DropDownControl) + 1);

            int width = Width;

            if (Parent != null)
            {
                width = Parent.Width;
            }

            // Width follows the parent when there is one; height grows by the label's height, so a
            // 24-pixel control gaining a 20-pixel label becomes 44 pixels high.
            Size = new System.Drawing.Size(width, Height + label.Height);

            // The label itself is the key, so each pinned entry is tracked by its own control.
            selectedEntries.Add(label, label.Value);
        }

        private void RemoveControl(LabelWithIcon control)
        {
            Controls.Remove(control);

            int width = Width;

            if (Parent != null)
            {
                width = Parent.Width;
            }

            // Undoes AddControl's growth, then raises ValueChanged before the label is disposed.
            Size = new System.Drawing.Size(width, Height - control.Height);
            selectedEntries.Remove(control);
            OnValueChanged(EventArgs.Empty);
            control.Dispose();
        }

        private void ClearInput()
        {
            // The keys are copied because RemoveControl changes the dictionary, which would break
            // a direct enumeration.
            List<Control> controls = new List<Control>(selectedEntries.Keys);

            foreach (Control control in controls)
            {
                if (control is LabelWithIcon)
                {
                    RemoveControl((LabelWithIcon)control);
                }
                else if(control is DropDownWithIcon)
                {
                    ((DropDownWithIcon)control).Reset();
                }
            }
        }

        private List<SearchMetadataEntry> GetFilteredDataSource()
        {
            // Works on a copy so DataSource itself is never shortened.
            List<SearchMetadataEntry> filteredList = new List<SearchMetadataEntry>(DataSource);

            string selectedKey = string.Empty;

            if (DropDownControl.SelectedValue != null)
            {
                selectedKey = DropDownControl.SelectedValue.Key;
            }

            foreach (var selectedEntry in SelectedEntries)
            {
                for (int i = 0; i < filteredList.Count; i++)
                {
                    // The drop-down's current key is kept so the drop-down can still show the
                    // value it holds.
                    if (filteredList[i].Key == selectedEntry.Key && selectedEntry.Key != selectedKey)
                    {
                        filteredList.RemoveAt(i);
                    }
                }
            }

            return filteredList;
        }

        private void UpdateDropDownDataSource()
        {
            try
            {
                SuspendLayout();
                var filteredDataSource = GetFilteredDataSource();

                // The drop-down is bound only when at least one entry is left to offer; otherwise
                // it is hidden.
                bool newVisibility = filteredDataSource.Count > 0;

                if (newVisibility)
                {
                    DropDownControl.BindWithCustomDataSource(filteredDataSource);
                }

                bool oldVisibility = DropDownControl.Visible;
                DropDownControl.Visible = newVisibility;

                // Height changes only when visibility actually flips, so repeated calls never add
                // the drop-down's height twice.
                if (oldVisibility != DropDownControl.Visible)
                {
                    if (DropDownControl.Visible)
                    {
                        Height += DropDownControl.Height;
                    }
                    else
                    {
                        Height -= DropDownControl.Height;
                    }
                }
            }
            finally
            {
                // Runs even if binding throws, so layout is never left suspended.
                ResumeLayout();
            }
        }

        #region SearchConfigAppearance

        private SearchConfigAppearance searchConfigAppearance;

        public SearchConfigAppearance SearchConfigAppearance
        {
            get { return searchConfigAppearance; }
            set
            {
                // Only labels get the new appearance; the drop-down keeps the one it was created
                // with.
                searchConfigAppearance = value;
                foreach (var kvp in selectedEntries)
                {
                    if (kvp.Key is LabelWithIcon)
                    {
                        ((LabelWithIcon)kvp.Key).ApplyAppearance(value);
                    }
                }
            }
        }

        #endregion SearchConfigAppearance

        #region IDisposable Support

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) { components.Dispose(); }

                if (DropDownControl != null)
                {
                    // Handlers are detached before disposal so no event reaches this control
                    // afterwards.
                    DropDownControl.IconClicked -= DropDownControl_IconClicked;
                    DropDownControl.ValueChanged -= DropDownControl_ValueChanged;
                    Controls.Remove(DropDownControl);
                    DropDownControl.Dispose();
                }

                foreach (var control in Controls)
                {
                    // Labels are unhooked from Label_IconClicked before each is disposed.
                    if (control is LabelWithIcon)
                    {
                        ((LabelWithIcon)control).IconClicked -= Label_IconClicked;
                        ((LabelWithIcon)control).Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion IDisposable Support
    }
}
