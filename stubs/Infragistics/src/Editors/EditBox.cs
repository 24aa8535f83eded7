// Part of the stand-in for Infragistics.Win.UltraWinEditors: the WinForms TextBox that the text,
// numeric, date and combo editors take their input in, with the editor buttons beside it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>Puts a TextBox and the editor buttons into an editor control and forwards its events.</summary>
    internal sealed class EditBox
    {
        private readonly Control owner;
        private readonly TextBox textBox = new EmbeddableTextBoxWithUIPermissions();
        private readonly Panel rightPanel = new Panel();
        private readonly Panel leftPanel = new Panel();

        public EditBox(Control owner, Action<EventArgs> onTextChanged, Action<KeyEventArgs> onKeyDown,
            Action<KeyPressEventArgs> onKeyPress)
        {
            this.owner = owner;
            textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textBox.Dock = DockStyle.Fill;
            rightPanel.Dock = DockStyle.Right;
            rightPanel.Width = 0;
            leftPanel.Dock = DockStyle.Left;
            leftPanel.Width = 0;
            textBox.TextChanged += delegate { onTextChanged(EventArgs.Empty); };
            textBox.KeyDown += delegate(object sender, KeyEventArgs e) { onKeyDown(e); };
            textBox.KeyPress += delegate(object sender, KeyPressEventArgs e) { onKeyPress(e); };
            // The editor given the focus passes it on to the box, where the typed keys go (Tab and
            // Shift+Tab pass over the editor to the box and out of it); the editor's own Enter,
            // Leave and Validating come as the focus enters or leaves the box.
            owner.GotFocus += delegate { textBox.Focus(); };
            owner.TabStop = false;
            owner.Controls.Add(textBox);
            owner.Controls.Add(rightPanel);
            owner.Controls.Add(leftPanel);
            owner.Height = textBox.PreferredHeight;
        }

        public TextBox TextBox
        {
            get { return textBox; }
        }

        /// <summary>Shows the buttons of a collection as WinForms buttons at the left or right edge.</summary>
        public void ShowButtons(EditorButtonsCollection buttons, bool right, Action<EditorButtonBase> click)
        {
            Panel panel = right ? rightPanel : leftPanel;
            panel.Controls.Clear();
            int width = 0;
            foreach (EditorButtonBase button in buttons)
            {
                EditorButtonBase current = button;
                button.Clicked = click;
                Button control = new Button();
                control.Text = button.Text ?? (button is DropDownEditorButton ? "v" : button is SpinEditorButton ? "+/-" : "...");
                control.Width = Math.Max(owner.Height, 20);
                control.Dock = right ? DockStyle.Right : DockStyle.Left;
                control.FlatStyle = FlatStyle.Flat;
                control.Click += delegate { click(current); };
                panel.Controls.Add(control);
                width += control.Width;
            }
            panel.Width = width;
        }

        public void Apply(Appearance appearance)
        {
            AppearanceApplier.Apply(textBox, appearance);
        }

        public void ShowDropDown(DropDownEditorButton button, Action closed)
        {
            if (button.Control == null)
            {
                return;
            }
            ToolStripDropDown dropDown = new ToolStripDropDown();
            ToolStripControlHost host = new ToolStripControlHost(button.Control);
            host.AutoSize = false;
            host.Size = button.Control.Size;
            dropDown.Items.Add(host);
            button.OpenDropDown = dropDown;
            dropDown.Closed += delegate
            {
                button.OpenDropDown = null;
                dropDown.Items.Remove(host);
                closed();
                dropDown.BeginInvoke(new MethodInvoker(dropDown.Dispose));
            };
            dropDown.Show(owner, new Point(0, owner.Height));
        }
    }
}
