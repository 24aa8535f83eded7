/*
 * Text editor that works as a multi-select drop-down. Its single right-hand drop-down button hosts
 * an UltraCheckedListBox, and when the drop-down closes, the values of the checked items are
 * joined with commas into Text. Typing is suppressed, while F4 and Alt+Down open or close the
 * list. The three list mouse handlers share isListBoxMouseDown to let users drag the list's bottom
 * edge to resize it. The button and editor handlers are wired in OnCreateControl.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinListView;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Infragistics Multiselect DropDown Extendet CheckedList Editor TextBox
    /// </summary>
    public class MultiSelectEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor
    {

        UltraCheckedListBox listBox = null;
        bool userHandleBeforeEditorButtonDropDown = false;

        public MultiSelectEditor()
        {

            listBox = new UltraCheckedListBox();
            // Keeps the list's current width and starts it at 183 pixels high; on each drop-down
            // the width is set to the editor's width unless UserHandleBeforeEditorButtonDropDown
            // is set.
            listBox.Size = new Size(listBox.Bounds.Width, 183);
            listBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            listBox.MouseDown += new MouseEventHandler(listBox_MouseDown);
            listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
        }
        bool isListBoxMouseDown = false;
        private void listBox_MouseMove(object sender, MouseEventArgs e)
        {
            // The grip zone spans 5 pixels on either side of the bottom edge: with Height 183, a Y
            // from 178 to 188 shows the resize cursor.
            if (e.Location.Y >= (listBox.Height - MOUSE_RESIZE_GRIP_OFFSET)
                && e.Location.Y <= (listBox.Height + MOUSE_RESIZE_GRIP_OFFSET))
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = Cursors.Arrow;
            }
            if (isListBoxMouseDown)
            {
                // While dragging, both the list and its host take the mouse Y as their height, so
                // the drop-down area follows the pointer.
                this.listBox.Height = e.Location.Y;
                this.listBox.Parent.Height = e.Location.Y;
            }
        }
        private void listBox_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Location.Y >= (listBox.Height - MOUSE_RESIZE_GRIP_OFFSET)
                && e.Location.Y <= (listBox.Height + MOUSE_RESIZE_GRIP_OFFSET))
            {
                System.Windows.Forms.Cursor.Current = Cursors.SizeNS;
                isListBoxMouseDown = true;
            }
            else
            {
                System.Windows.Forms.Cursor.Current = Cursors.Arrow;
                isListBoxMouseDown = false;
            }
        }
        private void listBox_MouseUp(object sender, MouseEventArgs e)
        {
            isListBoxMouseDown = false;
        }

        
        private const int MOUSE_RESIZE_GRIP_OFFSET = 5;

        internal UltraCheckedListBox ListBox
        {
            get { return listBox; }
            // The setter only replaces the field: the mouse handlers stay on the list made by the
            // constructor, and after OnCreateControl the button keeps hosting the earlier list.
            set { listBox = value; }
        }

        public bool UserHandleBeforeEditorButtonDropDown
        {
            get { return userHandleBeforeEditorButtonDropDown; }
            set { userHandleBeforeEditorButtonDropDown = value; }
        }

        private void AfterEditorButtonCloseUpHandler(object sender, EditorButtonEventArgs e)
        {
            UltraCheckedListBox checkedList;
            DropDownEditorButton tsButton;

            // Text is rebuilt from scratch on each close-up: with values A and C checked it
            // becomes "A,C", and with nothing checked it stays empty.
            this.Text = "";

            tsButton = e.Button as DropDownEditorButton;
            checkedList = tsButton.Control as UltraCheckedListBox;

            for (int i = 0; i < checkedList.CheckedItems.Count; i++)
            {
                
                // If not the first item, insert a comma as deliminator
                if (String.IsNullOrEmpty(this.Text))
                {
                    this.Text += checkedList.CheckedItems[i].Value.ToString();
                }
                else
                {
                    this.Text += "," + checkedList.CheckedItems[i].Value.ToString();
                }

            }
        }

        private void ultraTextEditor1_KeyDown(object sender, KeyEventArgs e)
        {

            // Keys.Back (8) combined with Keys.Space (32) gives 40, the value of Keys.Down, so the
            // second test matches Alt+Down.
            if (e.KeyData == Keys.F4 || e.KeyData == (Keys.Back | Keys.Space | Keys.Alt))
            {
                DropDownEditorButton tsButton = this.ButtonsRight[0] as DropDownEditorButton;

                if (tsButton != null)
                {
                    if (tsButton.IsDroppedDown)
                        tsButton.CloseUp();
                    else
                        tsButton.DropDown();
                }
                e.Handled = true;
            }
            else
            {
                // Every other key is swallowed, which keeps users from typing into Text.
                e.SuppressKeyPress = true;
                e.Handled = true;
            }
        }

        private void BeforeEditorButtonDropDownHandler(object sender, BeforeEditorButtonDropDownEventArgs e)
        {
            // The sender is the editor, so unless the caller handles this event itself, the
            // drop-down is made as wide as the editor.
            if (!userHandleBeforeEditorButtonDropDown)
            {
                ((Infragistics.Win.UltraWinEditors.DropDownEditorButton)e.Button).Control.Width = ((System.Windows.Forms.Control)sender).Width;
            }
        }

        protected override void OnCreateControl()
        {
            DropDownEditorButton tsButton = new DropDownEditorButton();

            base.OnCreateControl();

            this.Text = "";

            // Clears any existing right-hand buttons so that index 0, which the key handler reads,
            // is this drop-down button.
            this.ButtonsRight.Clear();

            this.ButtonsRight.Add(tsButton);

            this.BeforeEditorButtonDropDown += new BeforeEditorButtonDropDownEventHandler(BeforeEditorButtonDropDownHandler);

            this.AfterEditorButtonCloseUp += new EditorButtonEventHandler(AfterEditorButtonCloseUpHandler);

            this.KeyDown += new KeyEventHandler(ultraTextEditor1_KeyDown);

            ((DropDownEditorButton)(this.ButtonsRight[0])).Control = listBox;
        }


    }

}
