// Stand-in for the grid combos of Infragistics.Win.UltraWinGrid: UltraCombo (a drop-down list of
// the bound rows, shown as a WinForms ComboBox with the DisplayMember text of each row; its Value
// is the ValueMember of the selected row) and UltraDropDown (the rows a grid column picks from).
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraCombo : UltraGridBase
    {
        private readonly ComboBox comboBox = new ComboBox();
        private UltraGridRow selectedRow;
        private bool refreshing;

        public UltraCombo()
        {
            comboBox.Dock = DockStyle.Fill;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.SelectedIndexChanged += delegate
            {
                if (!refreshing)
                {
                    SelectedRow = comboBox.SelectedIndex < 0 ? null : Rows[comboBox.SelectedIndex];
                }
            };
            comboBox.DropDown += delegate
            {
                OnBeforeDropDown(new System.ComponentModel.CancelEventArgs());
                OnAfterDropDown(EventArgs.Empty);
            };
            comboBox.DropDownClosed += delegate { OnAfterCloseUp(EventArgs.Empty); };
            comboBox.TextChanged += delegate
            {
                if (!refreshing && comboBox.Focused && comboBox.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    SelectTypedRow();
                }
                OnTextChanged(EventArgs.Empty);
            };
            comboBox.KeyDown += delegate(object sender, KeyEventArgs e) { OnKeyDown(e); };
            comboBox.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
            GotFocus += delegate { comboBox.Focus(); };
            TabStop = false;
            Controls.Add(comboBox);
            Height = comboBox.PreferredHeight;
        }

        public event EventHandler ValueChanged;

        public event System.ComponentModel.CancelEventHandler BeforeDropDown;

        public event EventHandler AfterCloseUp;

        public string DisplayMember { get; set; }

        /// <summary>Whether the selected row follows the data source's current position.</summary>
        public bool SyncWithCurrencyManager { get; set; }

        public string ValueMember { get; set; }

        public DefaultableBoolean AllowNull { get; set; }

        public bool LimitToList { get; set; }

        public System.Drawing.Size PreferredDropDownSize
        {
            get { return new System.Drawing.Size(comboBox.DropDownWidth, comboBox.DropDownHeight); }
            set
            {
                if (value.Width > 0)
                {
                    comboBox.DropDownWidth = value.Width;
                }
                if (value.Height > 0)
                {
                    comboBox.DropDownHeight = value.Height;
                }
            }
        }

        /// <summary>The edit portion that takes the typed keys (the combo box itself here).</summary>
        public Control Textbox
        {
            get { return comboBox; }
        }

        /// <summary>The text shown while no row is selected.</summary>
        public string NullText { get; set; }

        public Appearance ButtonAppearance { get; set; } = new Appearance();

        /// <summary>The width of the dropped-down list; -1 or 0: as wide as the combo.</summary>
        public int DropDownWidth
        {
            get { return comboBox.DropDownWidth; }
            set { comboBox.DropDownWidth = value > 0 ? value : Math.Max(1, Width); }
        }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public EditAreaDisplayStyle EditAreaDisplayStyle { get; set; }

        public int MaxDropDownItems
        {
            get { return comboBox.MaxDropDownItems; }
            set { comboBox.MaxDropDownItems = Math.Max(1, value); }
        }

        public UltraComboStyle DropDownStyle
        {
            get { return comboBox.DropDownStyle == ComboBoxStyle.DropDown ? UltraComboStyle.DropDown : UltraComboStyle.DropDownList; }
            set { comboBox.DropDownStyle = value == UltraComboStyle.DropDown ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        public bool IsDroppedDown
        {
            get { return comboBox.DroppedDown; }
        }

        /// <summary>The list shown when dropped down (the combo box's list here: its height is the drop-down's).</summary>
        public Control ControlForGridDisplay
        {
            get { return new Control { Height = comboBox.DropDownHeight, Width = comboBox.DropDownWidth }; }
        }

        public CharacterCasing CharacterCasing { get; set; }

        public bool PerformAction(UltraComboAction action)
        {
            comboBox.DroppedDown = action == UltraComboAction.Dropdown;
            return true;
        }

        public override string Text
        {
            get { return comboBox.Text; }
            set { comboBox.Text = value; }
        }

        public UltraGridRow SelectedRow
        {
            get { return selectedRow; }
            set
            {
                if (selectedRow == value)
                {
                    return;
                }
                selectedRow = value;
                refreshing = true;
                comboBox.SelectedIndex = value == null ? -1 : value.Index;
                refreshing = false;
                OnSelectedRowChanged();
            }
        }

        private void OnSelectedRowChanged()
        {
            OnRowSelected(new RowSelectedEventArgs(selectedRow));
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The text typed into the box selects the first row whose text begins with it, and no row
        /// when none does; the typed text stays.
        /// </summary>
        private void SelectTypedRow()
        {
            string typed = comboBox.Text;
            if (selectedRow != null && typed == comboBox.Items[selectedRow.Index].ToString())
            {
                return;
            }
            UltraGridRow found = null;
            for (int i = 0; typed.Length > 0 && i < comboBox.Items.Count; i++)
            {
                if (comboBox.Items[i].ToString().StartsWith(typed, StringComparison.CurrentCultureIgnoreCase))
                {
                    found = Rows[i];
                    break;
                }
            }
            if (found != selectedRow)
            {
                selectedRow = found;
                OnSelectedRowChanged();
            }
        }

        /// <summary>The ValueMember cell of the selected row; setting it selects the row holding the value.</summary>
        public object Value
        {
            get { return selectedRow == null ? null : MemberValue(selectedRow, ValueMember); }
            set
            {
                UltraGridRow found = null;
                foreach (UltraGridRow row in Rows)
                {
                    if (Equals(MemberValue(row, ValueMember), value) || (value != null && value.Equals(MemberValue(row, ValueMember))) || EqualsAsText(value, MemberValue(row, ValueMember)))
                    {
                        found = row;
                        break;
                    }
                }
                SelectedRow = found;
            }
        }

        /// <summary>A text value read as the type of the row's value: "1" or "OneMinute" for that member of an enum.</summary>
        private static bool EqualsAsText(object value, object member)
        {
            string text = value as string;
            if (text == null || member == null || member is string)
            {
                return false;
            }
            try
            {
                return Equals(System.ComponentModel.TypeDescriptor.GetConverter(member.GetType()).ConvertFromInvariantString(text), member);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void ToggleDropdown()
        {
            comboBox.DroppedDown = !comboBox.DroppedDown;
        }

        protected virtual void OnRowSelected(RowSelectedEventArgs e)
        {
        }

        protected virtual void OnBeforeDropDown(System.ComponentModel.CancelEventArgs e)
        {
            if (BeforeDropDown != null)
            {
                BeforeDropDown(this, e);
            }
        }

        protected virtual void OnAfterDropDown(EventArgs e)
        {
        }

        protected virtual void OnAfterCloseUp(EventArgs e)
        {
            if (AfterCloseUp != null)
            {
                AfterCloseUp(this, e);
            }
        }

        internal override void RefreshView()
        {
            refreshing = true;
            comboBox.Items.Clear();
            foreach (UltraGridRow row in Rows)
            {
                object text = MemberValue(row, DisplayMember);
                comboBox.Items.Add(text == null ? string.Empty : text.ToString());
            }
            // Rows read again (a changed item text) keep the selection of the same list object.
            if (selectedRow != null)
            {
                UltraGridRow current = Rows.Count > selectedRow.Index ? Rows[selectedRow.Index] : null;
                selectedRow = current != null && Equals(current.ListObject, selectedRow.ListObject) ? current : null;
            }
            comboBox.SelectedIndex = selectedRow == null ? -1 : selectedRow.Index;
            refreshing = false;
        }

        /// <summary>The cell of the named column, or the first cell when no column is named.</summary>
        private static object MemberValue(UltraGridRow row, string member)
        {
            if (row.Band.Columns.Count == 0)
            {
                return row.ListObject;
            }
            return string.IsNullOrEmpty(member) || !row.Band.Columns.Exists(member) ? row.Cells[0].Value : row.Cells[member].Value;
        }
    }

    public class UltraDropDown : UltraGridBase
    {
        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        internal override void RefreshView()
        {
        }
    }

    public class RowSelectedEventArgs : EventArgs
    {
        public RowSelectedEventArgs(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }
}
