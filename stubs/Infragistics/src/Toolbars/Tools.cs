// Stand-in for the tools of Infragistics.Win.UltraWinToolbars: ButtonTool, StateButtonTool,
// PopupMenuTool, TextBoxTool, ComboBoxTool, LabelTool, ControlContainerTool and
// PopupColorPickerTool, each shown as the matching WinForms strip item.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
    public class ButtonTool : ToolBase
    {
        public ButtonTool(string key)
            : base(key)
        {
        }

        /// <summary>Raised by this tool itself when it is clicked, before the manager's ToolClick.</summary>
        public event ToolClickEventHandler ToolClick;

        protected override void OnToolClick()
        {
            if (ToolClick != null)
            {
                ToolClick(this, new ToolClickEventArgs(this, null));
            }
            base.OnToolClick();
        }
    }

    public enum StateButtonMenuDisplayStyle { DisplayCheckmark, DisplayToolImage }

    public class StateButtonTool : ToolBase
    {
        private bool isChecked;

        public StateButtonTool(string key)
            : base(key)
        {
        }

        public StateButtonMenuDisplayStyle MenuDisplayStyle { get; set; }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    UpdateItems();
                }
            }
        }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate
            {
                Checked = !Checked;
                OnToolClick();
            };
            return item;
        }

        protected internal override void UpdateItem(ToolStripItem item, bool inMenu)
        {
            base.UpdateItem(item, inMenu);
            if (item is ToolStripMenuItem)
            {
                ((ToolStripMenuItem)item).Checked = isChecked;
            }
            else if (item is ToolStripButton)
            {
                ((ToolStripButton)item).Checked = isChecked;
            }
        }
    }

    public class LabelTool : ToolBase
    {
        public LabelTool(string key)
            : base(key)
        {
        }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            return new ToolStripLabel();
        }
    }

    /// <summary>A tool that opens a drop-down.</summary>
    public abstract class PopupToolBase : ToolBase
    {
        private ToolStripDropDownItem openItem;

        protected PopupToolBase(string key)
            : base(key)
        {
        }

        internal ToolStripDropDownItem OpenItem
        {
            get { return openItem; }
            set { openItem = value; }
        }

        public bool IsOpen
        {
            get { return openItem != null && !openItem.IsDisposed && openItem.DropDown.Visible; }
        }

        public void ClosePopup()
        {
            if (openItem != null && !openItem.IsDisposed)
            {
                openItem.HideDropDown();
            }
        }
    }

    public class PopupMenuTool : PopupToolBase
    {
        /// <summary>Opens this menu as a context menu at a screen point.</summary>
        public void ShowPopup(System.Drawing.Point location)
        {
            UltraToolbarsManager manager = ManagerOfRoot;
            if (manager != null)
            {
                manager.ShowPopup(Key, location);
            }
        }

        private ToolsCollection tools;
        private readonly PopupMenuSettings settings = new PopupMenuSettings();

        public PopupMenuTool(string key)
            : base(key)
        {
            tools = new ToolsCollection(this);
        }

        public PopupMenuSettings Settings
        {
            get { return settings; }
        }

        public ToolsCollection Tools
        {
            get { return tools; }
        }

        internal override void InitializeInstance(ToolBase rootTool)
        {
            // An instance shows the tools of its root menu.
            tools = ((PopupMenuTool)rootTool).tools;
            shownTools = new System.Collections.Generic.List<ToolBase>();
            ownTools = null;
        }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            ToolStripDropDownItem item = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            // One placeholder so that the drop-down arrow shows before the menu is filled.
            item.DropDownItems.Add(new ToolStripSeparator());
            item.DropDownOpening += delegate
            {
                UltraToolbarsManager manager = ManagerOfRoot;
                if (manager != null && !manager.OnBeforeToolDropdown(this, null))
                {
                    return;
                }
                OpenItem = item;
                FillDropDown(item.DropDownItems);
            };
            item.DropDownClosed += delegate
            {
                UltraToolbarsManager manager = ManagerOfRoot;
                if (manager != null)
                {
                    manager.OnAfterToolCloseup(this);
                }
            };
            return item;
        }

        /// <summary>Fills a menu with the items of this menu's tools.</summary>
        internal void FillDropDown(ToolStripItemCollection items)
        {
            tools.ResolveDesignTimeTools();
            foreach (ToolStripItem old in new System.Collections.ArrayList(items))
            {
                items.Remove(old);
                old.Dispose();
            }
            foreach (ToolBase old in shownTools)
            {
                old.SharedProps.ToolInstances.Remove(old);
            }
            shownTools.Clear();
            foreach (ToolBase tool in tools)
            {
                if (tool.InstanceProps.IsFirstInGroup && items.Count > 0)
                {
                    items.Add(new ToolStripSeparator());
                }
                items.Add(Shown(tool).CreateItem(true));
            }
        }

        private System.Collections.Generic.List<ToolBase> shownTools = new System.Collections.Generic.List<ToolBase>();
        private ToolsCollection ownTools;

        /// <summary>
        /// The tool as this menu shows it: an instance of a menu (on a toolbar, in another menu)
        /// shows the root menu's tools as instances of its own, so that the owners of a clicked
        /// tool lead through this menu to its toolbar, as the tool events' receivers follow them.
        /// </summary>
        private ToolBase Shown(ToolBase tool)
        {
            if (tools.Owner == this)
            {
                return tool;
            }
            ToolBase instance = tool.CreateInstance();
            instance.ParentCollection = ownTools ?? (ownTools = new ToolsCollection(this));
            instance.InstanceProps.Caption = tool.InstanceProps.Caption;
            instance.InstanceProps.Visible = tool.InstanceProps.Visible;
            instance.InstanceProps.Width = tool.InstanceProps.Width;
            shownTools.Add(instance);
            return instance;
        }
    }

    /// <summary>A tool that edits a value in place on the toolbar.</summary>
    public abstract class EditorToolBase : ToolBase
    {
        private ToolStripItem activeItem;

        protected EditorToolBase(string key)
            : base(key)
        {
        }

        public new bool IsActiveTool
        {
            get { return base.IsActiveTool; }
            set
            {
                if (value && activeItem != null && !activeItem.IsDisposed)
                {
                    activeItem.Select();
                }
            }
        }

        public bool CanActivate
        {
            get { return SharedProps.Enabled && activeItem != null && !activeItem.IsDisposed; }
        }


        /// <summary>Setting it puts the focus into the tool's edit box.</summary>
        public bool IsInEditMode
        {
            get { return activeItem is ToolStripControlHost && ((ToolStripControlHost)activeItem).Focused; }
            set
            {
                ToolStripControlHost host = activeItem as ToolStripControlHost;
                if (value && host != null)
                {
                    host.Focus();
                }
            }
        }

        public void BringIntoView()
        {
        }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            activeItem = CreateEditorItem();
            return activeItem;
        }

        internal abstract ToolStripItem CreateEditorItem();
    }

    public abstract class TextEditorToolBase : EditorToolBase
    {
        protected TextEditorToolBase(string key)
            : base(key)
        {
        }

        public Appearance EditAppearance { get; set; }

        public CharacterCasing CharacterCasing { get; set; }
    }

    /// <summary>Marks where the tools of an MDI child are merged in.</summary>
    public class MdiMergePlaceholderTool : ToolBase
    {
        public MdiMergePlaceholderTool(string key)
            : base(key)
        {
        }
    }

    public class TextBoxTool : TextEditorToolBase
    {
        private string text = string.Empty;
        private EmbeddableTextBoxWithUIPermissions textBox;

        /// <summary>The text box the tool is edited in, once it shows.</summary>
        public new Control Control
        {
            get { return textBox; }
        }

        /// <summary>Raised by this tool itself for the keys typed into it.</summary>
        public event ToolKeyEventHandler ToolKeyDown;

        public event ToolKeyEventHandler ToolKeyUp;

        /// <summary>Where the tool shows on its toolbar.</summary>
        public System.Drawing.Rectangle Bounds
        {
            get { return textBox == null || textBox.Parent == null ? System.Drawing.Rectangle.Empty : textBox.Parent.RectangleToClient(textBox.RectangleToScreen(textBox.ClientRectangle)); }
        }

        /// <summary>An element for the tool, whose control is the strip area the tool shows in.</summary>
        public UIElement UIElement
        {
            get
            {
                if (textBox == null || textBox.Parent == null)
                {
                    return null;
                }
                ToolEditorAreaUIElement element = new ToolEditorAreaUIElement(null);
                element.Rect = Bounds;
                element.HostControl = textBox.Parent.Parent ?? textBox.Parent;
                return element;
            }
        }

        public TextBoxTool(string key)
            : base(key)
        {
        }

        public int MaxLength { get; set; }

        /// <summary>The text is one for all instances of the tool (toolbar, menu): the root tool keeps it.</summary>
        public string Text
        {
            get { return Shared.text; }
            set
            {
                Shared.text = value ?? string.Empty;
                UpdateItems();
            }
        }

        private TextBoxTool Shared
        {
            get { return SharedProps.RootTool as TextBoxTool ?? this; }
        }

        internal override ToolStripItem CreateEditorItem()
        {
            textBox = new EmbeddableTextBoxWithUIPermissions();
            textBox.CharacterCasing = CharacterCasing;
            if (MaxLength > 0)
            {
                textBox.MaxLength = MaxLength;
            }
            textBox.Width = 120;
            // Mono's strip lays the host out at the text box's preferred width, a few pixels without this.
            textBox.MinimumSize = new System.Drawing.Size(textBox.Width, 0);
            ToolStripControlHost item = new TextBoxToolHost(textBox);
            textBox.TextChanged += delegate
            {
                if (Text != textBox.Text)
                {
                    Text = textBox.Text;
                    UltraToolbarsManager manager = ManagerOfRoot;
                    if (manager != null)
                    {
                        manager.OnToolValueChanged(this);
                    }
                }
            };
            // The keys typed into the box go to the tool's and the manager's ToolKeyDown; Enter
            // clicks the tool, as it does a combo box tool's.
            textBox.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                if (ToolKeyDown != null)
                {
                    ToolKeyDown(this, new ToolKeyEventArgs(this, e));
                }
                // An instance's keys reach its root tool's handlers as well (a quote list hands the
                // column menu's boxes the Return key through the root tools).
                if (Shared != this && Shared.ToolKeyDown != null)
                {
                    Shared.ToolKeyDown(this, new ToolKeyEventArgs(this, e));
                }
                UltraToolbarsManager manager = ManagerOfRoot;
                if (manager != null)
                {
                    manager.OnToolKeyDown(this, e);
                }
                if (e.KeyCode == Keys.Enter)
                {
                    OnToolClick();
                }
            };
            textBox.KeyUp += delegate(object sender, KeyEventArgs e)
            {
                if (ToolKeyUp != null)
                {
                    ToolKeyUp(this, new ToolKeyEventArgs(this, e));
                }
            };
            return item;
        }

        protected internal override void UpdateItem(ToolStripItem item, bool inMenu)
        {
            base.UpdateItem(item, inMenu);
            TextBoxToolHost captioned = item as TextBoxToolHost;
            if (captioned != null)
            {
                captioned.Caption = CaptionResolved;
            }
            ToolStripControlHost host = item as ToolStripControlHost;
            if (host != null && host.Control.Text != Text)
            {
                host.Control.Text = Text;
            }
        }
    }

    public class ComboBoxTool : TextEditorToolBase
    {
        /// <summary>
        /// The value is one for all instances of the tool, as a text box tool's text: the root
        /// tool's (a quote list fills and selects the column menu's alignment and format boxes
        /// through the root tools, and reads what the menu's box selects).
        /// </summary>
        private class SharedValue
        {
            public ValueList ValueList = new ValueList();
            public int SelectedIndex = -1;
            public string Text = string.Empty;
        }

        // An instance (a copy of its root tool) keeps the root's object.
        private SharedValue shared = new SharedValue();
        private ValueList valueList { get { return shared.ValueList; } set { shared.ValueList = value; } }
        private int selectedIndex { get { return shared.SelectedIndex; } set { shared.SelectedIndex = value; } }
        private string text { get { return shared.Text; } set { shared.Text = value; } }
        private ToolStripComboBox shownItem;

        public ComboBoxTool(string key)
            : base(key)
        {
        }

        /// <summary>Raised by this tool itself when its value (selection or typed text) changes.</summary>
        public event ToolEventHandler ToolValueChanged;

        public bool AutoComplete { get; set; }

        public DefaultableBoolean CustomizedVisible { get; set; }

        public int SelectionStart
        {
            get { return shownItem == null ? 0 : shownItem.SelectionStart; }
            set
            {
                if (shownItem != null)
                {
                    shownItem.SelectionStart = value;
                }
            }
        }

        public int SelectionLength
        {
            get { return shownItem == null ? 0 : shownItem.SelectionLength; }
            set
            {
                if (shownItem != null)
                {
                    shownItem.SelectionLength = value;
                }
            }
        }

        private void ValueChanged()
        {
            if (ToolValueChanged != null)
            {
                ToolValueChanged(this, new ToolEventArgs(this));
            }
            UltraToolbarsManager manager = ManagerOfRoot;
            if (manager != null)
            {
                manager.OnToolValueChanged(this);
            }
        }

        public DropDownStyle DropDownStyle { get; set; }

        /// <summary>The selected item of the value list; setting it selects it.</summary>
        public ValueListItem SelectedItem
        {
            get { return selectedIndex >= 0 && selectedIndex < valueList.ValueListItems.Count ? valueList.ValueListItems[selectedIndex] : null; }
            set { SelectedIndex = value == null ? -1 : valueList.ValueListItems.IndexOf(value); }
        }

        public ValueList ValueList
        {
            get { return valueList; }
            set { valueList = value ?? new ValueList(); UpdateItems(); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                text = value >= 0 && value < valueList.ValueListItems.Count ? valueList.ValueListItems[value].DisplayText : string.Empty;
                UpdateItems();
            }
        }

        public object Value
        {
            get
            {
                return selectedIndex >= 0 && selectedIndex < valueList.ValueListItems.Count
                    ? valueList.ValueListItems[selectedIndex].DataValue
                    : null;
            }
            set
            {
                SelectedIndex = valueList.ValueListItems.IndexOfValue(value);
            }
        }

        /// <summary>
        /// The text in the edit box: the selected item's text or what was typed; like the selection,
        /// one for all instances of the tool (they share the root tool's value).
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? string.Empty;
                selectedIndex = -1;
                for (int i = 0; i < valueList.ValueListItems.Count; i++)
                {
                    if (valueList.ValueListItems[i].DisplayText == text)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
                UpdateItems();
            }
        }

        /// <summary>
        /// Finalized (not disposed), the item leaves its box alone, as a text box tool's host does:
        /// disposing it there laid the box out on the finalizer thread, through a closed display, and threw.
        /// </summary>
        private class ComboBoxToolItem : ToolStripComboBox
        {
            /// <summary>Where the menu's items start their texts (right of the image margin).</summary>
            private const int TextColumn = 41;

            public ComboBoxToolItem()
            {
                ControlAlign = ContentAlignment.MiddleRight;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    base.Dispose(disposing);
                }
            }

            /// <summary>In a menu, the tool's caption shows left of the box, as a text box tool's does.</summary>
            public string Caption { get; set; }

            private int CaptionWidth
            {
                get { return IsOnDropDown && !string.IsNullOrEmpty(Caption) ? TextColumn + TextRenderer.MeasureText(Caption, Font).Width + 8 : 0; }
            }

            public override Size GetPreferredSize(Size constrainingSize)
            {
                Size size = base.GetPreferredSize(constrainingSize);
                return new Size(size.Width + CaptionWidth, size.Height);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (CaptionWidth > 0)
                {
                    TextRenderer.DrawText(e.Graphics, Caption, Font, new Rectangle(TextColumn, 0, CaptionWidth - TextColumn, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HidePrefix);
                }
            }
        }

        internal override ToolStripItem CreateEditorItem()
        {
            ToolStripComboBox item = new ComboBoxToolItem();
            shownItem = item;
            // The default style is the edit box with its list: the page and RIC boxes take typed entries.
            item.DropDownStyle = DropDownStyle == DropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            if (SharedProps.Width > 0)
            {
                item.Width = SharedProps.Width;
            }
            item.SelectedIndexChanged += delegate
            {
                if (item.SelectedIndex != selectedIndex && item.SelectedIndex >= 0)
                {
                    selectedIndex = item.SelectedIndex;
                    text = item.Text;
                    ValueChanged();
                }
            };
            item.TextUpdate += delegate
            {
                text = item.Text;
                selectedIndex = -1;
                ValueChanged();
            };
            // The keys typed into the box go to the manager's ToolKeyDown; Enter clicks the tool.
            item.KeyDown += delegate(object sender, KeyEventArgs e)
            {
                UltraToolbarsManager manager = ManagerOfRoot;
                if (manager != null)
                {
                    manager.OnToolKeyDown(this, e);
                }
                if (e.KeyCode == Keys.Enter)
                {
                    OnToolClick();
                }
            };
            return item;
        }

        protected internal override void UpdateItem(ToolStripItem item, bool inMenu)
        {
            base.UpdateItem(item, inMenu);
            ToolStripComboBox combo = item as ToolStripComboBox;
            if (combo == null)
            {
                return;
            }
            ((ComboBoxToolItem)combo).Caption = CaptionResolved;
            combo.Items.Clear();
            foreach (ValueListItem listItem in valueList.ValueListItems)
            {
                combo.Items.Add(listItem.DisplayText);
            }
            combo.SelectedIndex = selectedIndex < combo.Items.Count ? selectedIndex : -1;
            if (selectedIndex < 0 && combo.DropDownStyle == ComboBoxStyle.DropDown)
            {
                combo.Text = text;
            }
        }
    }

    public class PopupMenuSettings
    {
        public ToolDisplayStyle ToolDisplayStyle { get; set; }
    }

    public class ControlContainerTool : ToolBase
    {
        public ControlContainerTool(string key)
            : base(key)
        {
        }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            return Control != null ? (ToolStripItem)new ToolStripControlHost(Control) : new ToolStripLabel();
        }
    }

    public class PopupColorPickerTool : ToolBase
    {
        public PopupColorPickerTool(string key)
            : base(key)
        {
        }

        public Color Color { get; set; }

        protected internal override ToolStripItem CreateStripItem(bool inMenu)
        {
            ToolStripItem item = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            item.Click += delegate
            {
                using (ColorDialog dialog = new ColorDialog())
                {
                    dialog.Color = Color;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Color = dialog.Color;
                        OnToolClick();
                    }
                }
            };
            return item;
        }
    }
}
