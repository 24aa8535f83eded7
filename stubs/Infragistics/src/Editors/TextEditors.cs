// Stand-in for the text editors of Infragistics.Win.UltraWinEditors: TextEditorControlBase and
// UltraTextEditor. The input goes into a WinForms TextBox; Text and Value pass through to it, and
// the editor buttons show beside it.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>
    /// Forwards text, selection, clipboard and key events to the hosted box. It routes a button
    /// click to EditorButtonClick, or for a drop-down button to the before-drop-down and close-up
    /// events. ButtonAppearance, BorderStyle, ButtonStyle, DisplayStyle, AlwaysInEditMode and
    /// Nullable are only stored and change nothing, unlike Infragistics, where they shape how the
    /// editor draws and what input it accepts.
    /// </summary>
    public abstract class TextEditorControlBase : UltraControlBase
    {
        private readonly EditBox editBox;
        private readonly Appearance appearance = new Appearance();
        private readonly EditorButtonsCollection buttonsLeft = new EditorButtonsCollection();
        private readonly EditorButtonsCollection buttonsRight = new EditorButtonsCollection();

        protected TextEditorControlBase()
        {
            editBox = new EditBox(this, OnTextChanged, OnKeyDown, OnKeyPress);
            editBox.TextBox.TextChanged += delegate { OnValueChanged(EventArgs.Empty); };
            editBox.TextBox.KeyUp += delegate(object sender, KeyEventArgs e) { OnKeyUp(e); };
            appearance.Changed += delegate { editBox.Apply(appearance); };
            buttonsLeft.Changed += delegate { editBox.ShowButtons(buttonsLeft, false, ButtonClicked); };
            buttonsRight.Changed += delegate { editBox.ShowButtons(buttonsRight, true, ButtonClicked); };
        }

        public event EventHandler ValueChanged;

        public event EditorButtonEventHandler EditorButtonClick;

        public event BeforeEditorButtonDropDownEventHandler BeforeEditorButtonDropDown;

        public event EditorButtonEventHandler AfterEditorButtonCloseUp;

        internal TextBox TextBox
        {
            get { return editBox.TextBox; }
        }

        public Appearance Appearance
        {
            get { return appearance; }
            set { Misc.UltraLabel.CopyAppearance(value, appearance); editBox.Apply(appearance); }
        }

        public Appearance ButtonAppearance { get; set; } = new Appearance();

        public UIElementBorderStyle BorderStyle { get; set; }

        public UIElementButtonStyle ButtonStyle { get; set; }

        public EmbeddableElementDisplayStyle DisplayStyle { get; set; }

        public EditorButtonsCollection ButtonsLeft
        {
            get { return buttonsLeft; }
        }

        public EditorButtonsCollection ButtonsRight
        {
            get { return buttonsRight; }
        }

        public override string Text
        {
            get { return editBox.TextBox.Text; }
            set { editBox.TextBox.Text = value; }
        }

        public virtual object Value
        {
            get { return Text; }
            set { Text = value == null || value == DBNull.Value ? string.Empty : value.ToString(); }
        }

        public bool ReadOnly
        {
            get { return editBox.TextBox.ReadOnly; }
            set { editBox.TextBox.ReadOnly = value; }
        }

        public bool Multiline
        {
            get { return editBox.TextBox.Multiline; }
            set { editBox.TextBox.Multiline = value; }
        }

        public char PasswordChar
        {
            get { return editBox.TextBox.PasswordChar; }
            set { editBox.TextBox.PasswordChar = value; }
        }

        public CharacterCasing CharacterCasing
        {
            get { return editBox.TextBox.CharacterCasing; }
            set { editBox.TextBox.CharacterCasing = value; }
        }

        public bool AlwaysInEditMode { get; set; }

        /// <summary>The text shown while the editor is empty (kept; the stand-in shows none).</summary>
        public string NullText { get; set; }

        public Appearance NullTextAppearance { get; set; } = new Appearance();

        /// <summary>Whether the editor's value may be empty.</summary>
        public bool Nullable { get; set; } = true;

        public int SelectionStart
        {
            get { return editBox.TextBox.SelectionStart; }
            set { editBox.TextBox.SelectionStart = value; }
        }

        public int SelectionLength
        {
            get { return editBox.TextBox.SelectionLength; }
            set { editBox.TextBox.SelectionLength = value; }
        }

        public override ContextMenuStrip ContextMenuStrip
        {
            get { return editBox.TextBox.ContextMenuStrip; }
            set { editBox.TextBox.ContextMenuStrip = value; base.ContextMenuStrip = value; }
        }

        public void Copy()
        {
            editBox.TextBox.Copy();
        }

        public void Cut()
        {
            editBox.TextBox.Cut();
        }

        public void Paste()
        {
            editBox.TextBox.Paste();
        }

        public void SelectAll()
        {
            editBox.TextBox.SelectAll();
        }

        public void Select(int start, int length)
        {
            editBox.TextBox.Select(start, length);
        }

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, e);
            }
        }

        private void ButtonClicked(EditorButtonBase button)
        {
            DropDownEditorButton dropDown = button as DropDownEditorButton;
            if (dropDown != null)
            {
                BeforeEditorButtonDropDownEventArgs e = new BeforeEditorButtonDropDownEventArgs(button);
                if (BeforeEditorButtonDropDown != null)
                {
                    BeforeEditorButtonDropDown(this, e);
                }
                if (!e.Cancel)
                {
                    editBox.ShowDropDown(dropDown, delegate
                    {
                        if (AfterEditorButtonCloseUp != null)
                        {
                            AfterEditorButtonCloseUp(this, new EditorButtonEventArgs(button));
                        }
                    });
                }
                return;
            }
            if (EditorButtonClick != null)
            {
                EditorButtonClick(this, new EditorButtonEventArgs(button));
            }
        }
    }

    public class UltraTextEditor : TextEditorControlBase
    {
        /// <summary>Whether an ellipsis shows that the text runs past the box (drawn as the plain box here).</summary>
        public bool ShowOverflowIndicator { get; set; }
    }
}
