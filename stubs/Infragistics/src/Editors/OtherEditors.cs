// Stand-in for the other editors of Infragistics.Win.UltraWinEditors: UltraCheckEditor (a
// CheckBox), UltraOptionSet (radio buttons over a ValueList), UltraComboEditor (a ComboBox over a
// ValueList), UltraPictureBox, and the editor buttons with their event arguments.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Wraps a WinForms CheckBox, a column of RadioButtons and a ComboBox, and passes their state
    /// and events through as the editor's own. The editor buttons hold only data and a click
    /// callback for the text editors. Infragistics draws these controls itself, so most of the
    /// appearance and style settings here are only stored.
    /// </summary>
    public enum EditCheckStyle { Default, Button }

    public class UltraCheckEditor : UltraControlBase
    {
        private readonly CheckBox checkBox = new CheckBox();
        private readonly Appearance appearance = new Appearance();

        public UltraCheckEditor()
        {
            checkBox.Dock = DockStyle.Fill;
            checkBox.CheckedChanged += delegate
            {
                OnCheckedChanged(EventArgs.Empty);
                OnCheckedValueChanged();
            };
            checkBox.CheckStateChanged += delegate
            {
                if (CheckStateChanged != null)
                {
                    CheckStateChanged(this, EventArgs.Empty);
                }
                if (AfterCheckStateChanged != null)
                {
                    AfterCheckStateChanged(this, EventArgs.Empty);
                }
            };
            checkBox.Click += delegate { OnClick(EventArgs.Empty); };
            Controls.Add(checkBox);
            appearance.Changed += delegate { AppearanceApplier.Apply(checkBox, appearance); };
        }

        /// <summary>The size of an editor made in code, which shows its box and a line of text (a control's default is empty).</summary>
        protected override Size DefaultSize
        {
            get { return new Size(120, 20); }
        }

        public event EventHandler CheckedChanged;

        public event EventHandler CheckedValueChanged;

        public event EventHandler CheckStateChanged;

        public event ToggleEditorBase.AfterCheckStateChangedHandler AfterCheckStateChanged;

        public CheckState CheckState
        {
            get { return checkBox.CheckState; }
            set { checkBox.CheckState = value; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { Misc.UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(checkBox, appearance); }
        }

        /// <summary>
        /// CheckedAppearance and GlyphInfo are only stored and never reach the CheckBox, unlike
        /// Infragistics, which draws the checked state and the glyph from them.
        /// </summary>
        public Appearance CheckedAppearance { get; set; } = new Appearance();

        public GlyphInfo GlyphInfo { get; set; }

        public bool ThreeState
        {
            get { return checkBox.ThreeState; }
            set { checkBox.ThreeState = value; }
        }

        public EditCheckStyle Style
        {
            get { return checkBox.Appearance == System.Windows.Forms.Appearance.Button ? EditCheckStyle.Button : EditCheckStyle.Default; }
            set { checkBox.Appearance = value == EditCheckStyle.Button ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal; }
        }

        public bool Checked
        {
            get { return checkBox.Checked; }
            set { checkBox.Checked = value; }
        }

        public override string Text
        {
            get { return checkBox.Text; }
            set { checkBox.Text = value; }
        }

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null)
            {
                CheckedChanged(this, e);
            }
        }

        protected virtual void OnCheckedValueChanged()
        {
            if (CheckedValueChanged != null)
            {
                CheckedValueChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>One radio button per item of its value list.</summary>
    public class UltraOptionSet : UltraControlBase
    {
        private readonly ValueList valueList = new ValueList();
        private readonly Appearance appearance = new Appearance();
        private ValueListItem checkedItem;

        public UltraOptionSet()
        {
            valueList.ValueListItems.Changed += delegate { LayoutButtons(); };
            appearance.Changed += delegate { AppearanceApplier.Apply(this, appearance); };
        }

        public event EventHandler ValueChanged;

        public Appearance Appearance
        {
            get { return appearance; }
            set { Misc.UltraLabel.CopyAppearance(value, appearance); AppearanceApplier.Apply(this, appearance); }
        }

        public UIElementBorderStyle BorderStyle { get; set; }

        public Point ItemOrigin { get; set; }

        public int ItemSpacingHorizontal { get; set; }

        public int ItemSpacingVertical { get; set; }

        public ValueListItemsCollection Items
        {
            get { return valueList.ValueListItems; }
        }

        public Appearance ItemAppearance { get; set; } = new Appearance();

        public GlyphInfo GlyphInfo { get; set; }

        public int CheckedIndex
        {
            get { return checkedItem == null ? -1 : valueList.ValueListItems.IndexOf(checkedItem); }
            set { CheckedItem = value < 0 || value >= valueList.ValueListItems.Count ? null : valueList.ValueListItems[value]; }
        }

        public ValueListItem CheckedItem
        {
            get { return checkedItem; }
            set
            {
                if (checkedItem == value)
                {
                    return;
                }
                checkedItem = value;
                foreach (Control control in Controls)
                {
                    RadioButton radio = control as RadioButton;
                    if (radio != null)
                    {
                        radio.Checked = radio.Tag == value;
                    }
                }
                if (ValueChanged != null)
                {
                    ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public object Value
        {
            get { return checkedItem == null ? null : checkedItem.DataValue; }
            set
            {
                int index = valueList.ValueListItems.IndexOfValue(value);
                CheckedItem = index < 0 ? null : valueList.ValueListItems[index];
            }
        }

        /// <summary>
        /// Stacks one button per item downward from ItemOrigin, using only ItemSpacingVertical.
        /// ItemSpacingHorizontal, BorderStyle, ItemAppearance and GlyphInfo change nothing here,
        /// while Infragistics lays out and draws the items with these settings.
        /// </summary>
        private void LayoutButtons()
        {
            Controls.Clear();
            Point location = ItemOrigin;
            foreach (ValueListItem item in valueList.ValueListItems)
            {
                ValueListItem current = item;
                RadioButton radio = new RadioButton();
                radio.Text = item.DisplayText;
                radio.Tag = item;
                radio.AutoSize = true;
                radio.Location = location;
                radio.Checked = item == checkedItem;
                radio.CheckedChanged += delegate
                {
                    if (radio.Checked)
                    {
                        CheckedItem = current;
                    }
                };
                Controls.Add(radio);
                location.Y += radio.PreferredSize.Height + ItemSpacingVertical;
            }
        }
    }

    /// <summary>A drop-down list over a value list (or a bound list), shown as a WinForms ComboBox.</summary>
    public class UltraComboEditor : UltraControlBase
    {
        private readonly ComboBox comboBox = new ComboBox();
        private readonly ValueList valueList = new ValueList();
        private object dataSource;
        private string displayMember;
        private string valueMember;
        private bool refreshing;

        public UltraComboEditor()
        {
            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
            comboBox.SelectedIndexChanged += delegate
            {
                if (!refreshing)
                {
                    OnValueChanged(EventArgs.Empty);
                }
            };
            valueList.ValueListItems.Changed += delegate { RefreshItems(); };
            HostInner(comboBox);
            Height = comboBox.PreferredHeight;
        }

        public event EventHandler ValueChanged;

        /// <summary>
        /// Appearance, ItemAppearance, ButtonAppearance, BorderStyle, ButtonStyle and
        /// AutoCompleteMode are kept but never applied to the ComboBox, unlike Infragistics, which
        /// draws the editor and completes typed text with them.
        /// </summary>
        public Appearance Appearance { get; set; } = new Appearance();

        public Appearance ItemAppearance { get; set; } = new Appearance();

        public Appearance ButtonAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public AutoCompleteMode AutoCompleteMode { get; set; }

        public DropDownStyle DropDownStyle
        {
            get { return comboBox.DropDownStyle == ComboBoxStyle.DropDownList ? DropDownStyle.DropDownList : DropDownStyle.DropDown; }
            set { comboBox.DropDownStyle = value == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public ValueListItemsCollection Items
        {
            get { return valueList.ValueListItems; }
        }

        /// <summary>Setting a member after the DataSource binds its rows again.</summary>
        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value; if (dataSource != null) DataSource = dataSource; }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value; if (dataSource != null) DataSource = dataSource; }
        }

        /// <summary>A bound list; its rows become the items (ValueMember as value, DisplayMember as text).</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                valueList.ValueListItems.Clear();
                System.Collections.IList list = value == null ? null : ListBinding.GetList(value, null);
                if (list == null)
                {
                    return;
                }
                System.ComponentModel.PropertyDescriptorCollection properties = ListBinding.GetItemProperties(list);
                System.ComponentModel.PropertyDescriptor valueProperty = string.IsNullOrEmpty(ValueMember) ? null : properties.Find(ValueMember, true);
                System.ComponentModel.PropertyDescriptor displayProperty = string.IsNullOrEmpty(DisplayMember) ? null : properties.Find(DisplayMember, true);
                foreach (object row in list)
                {
                    object itemValue = valueProperty == null ? row : valueProperty.GetValue(row);
                    object display = displayProperty == null ? itemValue : displayProperty.GetValue(row);
                    valueList.ValueListItems.Add(itemValue, Convert.ToString(display));
                }
            }
        }

        public int SelectedIndex
        {
            get { return comboBox.SelectedIndex; }
            set { comboBox.SelectedIndex = value; }
        }

        public ValueListItem SelectedItem
        {
            get { return comboBox.SelectedIndex < 0 ? null : valueList.ValueListItems[comboBox.SelectedIndex]; }
            set { comboBox.SelectedIndex = value == null ? -1 : valueList.ValueListItems.IndexOf(value); }
        }

        public object Value
        {
            get { return SelectedItem == null ? (object)comboBox.Text : SelectedItem.DataValue; }
            set { comboBox.SelectedIndex = valueList.ValueListItems.IndexOfValue(value); }
        }

        public override string Text
        {
            get { return comboBox.Text; }
            set { comboBox.Text = value; }
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void RefreshItems()
        {
            refreshing = true;
            int selected = comboBox.SelectedIndex;
            comboBox.Items.Clear();
            foreach (ValueListItem item in valueList.ValueListItems)
            {
                comboBox.Items.Add(item.DisplayText);
            }
            comboBox.SelectedIndex = selected < comboBox.Items.Count ? selected : -1;
            refreshing = false;
        }
    }

    public class UltraPictureBox : UltraControlBase
    {
        private Image image;

        public Appearance Appearance { get; set; } = new Appearance();

        public Color BorderShadowColor { get; set; }

        public UIElementBorderStyle BorderStyle { get; set; }

        /// <summary>The space kept around the image, as a size.</summary>
        public new Size Padding { get; set; }

        public object Image
        {
            get { return image; }
            set { image = value as Image; Invalidate(); }
        }

        /// <summary>
        /// Draws the image centred at its own size and ignores Padding, BorderStyle,
        /// BorderShadowColor and Appearance, which Infragistics uses when it draws the picture box.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
            {
                e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
            }
        }
    }

    public abstract class EditorButtonBase
    {
        /// <summary>What clicking the button does in the editor that shows it.</summary>
        internal Action<EditorButtonBase> Clicked { get; set; }

        public string Key { get; set; }

        public string Text { get; set; }

        public Appearance Appearance { get; set; } = new Appearance();
    }

    public class EditorButton : EditorButtonBase
    {
        public EditorButton()
        {
        }

        public Appearance PressedAppearance { get; set; } = new Appearance();

        public EditorButton(string key)
        {
            Key = key;
        }
    }

    public class DropDownEditorButton : EditorButtonBase
    {
        /// <summary>The control shown in the drop-down.</summary>
        public Control Control { get; set; }

        /// <summary>The open drop-down, while it shows.</summary>
        internal ToolStripDropDown OpenDropDown { get; set; }

        public bool IsDroppedDown
        {
            get { return OpenDropDown != null && OpenDropDown.Visible; }
        }

        public void DropDown()
        {
            if (!IsDroppedDown && Clicked != null)
            {
                Clicked(this);
            }
        }

        public void CloseUp()
        {
            if (OpenDropDown != null)
            {
                OpenDropDown.Close();
            }
        }
    }

    public class SpinEditorButton : EditorButtonBase
    {
    }

    public class EditorButtonsCollection : System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<EditorButtonBase> list = new System.Collections.Generic.List<EditorButtonBase>();

        internal event EventHandler Changed;

        public int Count
        {
            get { return list.Count; }
        }

        public EditorButtonBase this[int index]
        {
            get { return list[index]; }
        }

        public void Add(EditorButtonBase button)
        {
            list.Add(button);
            OnChanged();
        }

        public void Clear()
        {
            list.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButtonBase button)
        {
            Button = button;
        }

        public EditorButtonBase Button { get; private set; }
    }

    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);

    public class BeforeEditorButtonDropDownEventArgs : System.ComponentModel.CancelEventArgs
    {
        public BeforeEditorButtonDropDownEventArgs(EditorButtonBase button)
        {
            Button = button;
        }

        public EditorButtonBase Button { get; private set; }
    }
}
