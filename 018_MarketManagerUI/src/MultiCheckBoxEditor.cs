/*
 * Wraps a text editor around a CheckBoxList that is shown through one right-side drop-down button,
 * and shows the checked values as comma-separated text. The constructor creates the list and hooks
 * its Escape event to close the drop-down. OnCreateControl later replaces the right buttons with
 * the drop-down button, attaches the list as its control and subscribes the drop-down, close-up
 * and key handlers. After each close-up the text is rebuilt from the checked items, and keys other
 * than Tab and the toggle keys are swallowed.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;
using Infragistics.Win.UltraWinEditors;

namespace MarketManager.UI
{
	public class MultiCheckBoxEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor
	{
		public MultiCheckBoxEditor() : base()
		{
            listBox = new CheckBoxList();
			Text = "";

            listBox.closeMeEvent += new CheckBoxList.CloseMeHandler(listBox_closeMeEvent);
        }

        void listBox_closeMeEvent(object sender, EventArgs e)
        {
            // Relies on OnCreateControl having placed the drop-down button at index 0 of
            // ButtonsRight.
            DropDownEditorButton dropDown = ButtonsRight[0] as DropDownEditorButton;
            dropDown.CloseUp();
        }

        /// <summary>
        /// Stored by ApplyAppearance and read in OnCreateControl, so the editor itself only gets
        /// this appearance if ApplyAppearance runs before the control is created.
        /// </summary>
        private MarketManager.Ui.Look.IConfigAppearance configAppearance;

        private CheckBoxList listBox = null;
        public CheckBoxList ListBox
        {
            get { return listBox; }
            set { listBox = value; }
        }

        /// <summary>
        /// When true, the list keeps its own width on drop-down instead of being stretched to the
        /// editor's width.
        /// </summary>
        private bool userHandleBeforeEditorButtonDropDown = false;

		public bool UserHandleBeforeEditorButtonDropDown 
		{ 
			set { userHandleBeforeEditorButtonDropDown = value; } 		
			get { return userHandleBeforeEditorButtonDropDown; }
		}
		
		private void AfterEditorButtonCloseUpHandler(object sender, Infragistics.Win.UltraWinEditors.EditorButtonEventArgs e)
		{
            InitEditorText();
        }

        /// <summary>
        /// Joins the Value of each checked item in checked-collection order. For example, checked
        /// values "North" and "South" give "North, South", and with nothing checked the text stays
        /// empty.
        /// </summary>
        public void InitEditorText()
        {
            Text = "";

            if (listBox != null)
            {
                for (int i = 0; i < listBox.CheckedItems.Count; i++)
                {
                    if (string.IsNullOrEmpty(Text))
                    {
                        Text = Text + listBox.CheckedItems[i].Value.ToString();
                    }
                    else
                    {
                        Text = Text + ", " + listBox.CheckedItems[i].Value.ToString();
                    }
                }
            }
        }

        private void ultraTextEditor1_KeyDown(object sender, KeyEventArgs e)
        {

            // F4 or the Alt key combination toggles the drop-down: it opens the list if closed and
            // closes it if open.
            if ((e.KeyData == Keys.F4) || (e.KeyData == (Keys.Back | Keys.Space | Keys.Alt)))
            {

                DropDownEditorButton dropDown = ButtonsRight[0] as DropDownEditorButton;

                if (dropDown != null)
                {
                    if (dropDown.IsDroppedDown)
                        dropDown.CloseUp();
                    else
                        dropDown.DropDown();
                }

                // To prevent further processing by the .NET control
                e.Handled = true;
            }
            else if (e.KeyCode != Keys.Tab)
            {
                // To prevent the entry of data into the text area
                e.SuppressKeyPress = true;

                // To prevent further processing by the .NET control - needed to stop the cursor moving around within the text area,
                //  which is confusing when the contents are not visible!
                e.Handled = true;
            }
        }


        /// <summary>
        /// Sender is the editor, so the dropped list is sized to match the editor's width each time
        /// it opens.
        /// </summary>
        private void BeforeEditorButtonDropDownHandler(object sender, BeforeEditorButtonDropDownEventArgs e)
        {
            if (!userHandleBeforeEditorButtonDropDown)
            {
                ((DropDownEditorButton)e.Button).Control.Width = ((Control)sender).Width;
            }
        }		

		protected override void OnCreateControl()
		{
            base.OnCreateControl();

            DropDownEditorButton dropDownButton = new DropDownEditorButton();

            // Clearing first leaves exactly one button at index 0, which the Escape and key
            // handlers read.
            this.ButtonsRight.Clear();
            this.ButtonsRight.Add(dropDownButton);

            Ui.Look.AppearanceUtil.ApplyAppearance(this, configAppearance, false);

            this.BeforeEditorButtonDropDown += new Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventHandler(this.BeforeEditorButtonDropDownHandler);
            this.AfterEditorButtonCloseUp += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.AfterEditorButtonCloseUpHandler);

            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ultraTextEditor1_KeyDown);
            ((DropDownEditorButton)this.ButtonsRight[0]).Control = listBox;

        }

        /// <summary>
        /// Applies the appearance to the list at once; the editor gets it only in OnCreateControl.
        /// </summary>
        public void ApplyAppearance(MarketManager.Ui.Look.IConfigAppearance configAppearance)
        {
            this.configAppearance = configAppearance;

            Ui.Look.AppearanceUtil.ApplyAppearance(listBox, configAppearance);
           
        }

	}
}
