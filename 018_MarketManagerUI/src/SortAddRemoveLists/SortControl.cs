/*
 * Hosts four stacked buttons and turns each click into its own event, with this control, not the
 * button, as sender. The host subscribes to the events, moves the items itself and sets the four
 * Enabled properties to match the selection. SetImages supplies the icons.
 */
namespace MarketManager.Ui.SortAddRemoveLists
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Infragistics.Win.Misc;

    /// <summary>
    /// Four-button strip (first, up, down, last) that only raises events, like AddRemoveControl.
    /// The hosting control decides how the selection moves.
    /// </summary>
    public class SortControl : UserControl
    {
        private readonly UltraButton butFirst = new UltraButton();
        private readonly UltraButton butUp = new UltraButton();
        private readonly UltraButton butDown = new UltraButton();
        private readonly UltraButton butLast = new UltraButton();

        /// <summary>
        /// The buttons are 26 pixels square at tops 0, 26, 52 and 78, which exactly fills the 26 by
        /// 104 control. When the control is made taller, the top pair stays at the top and the
        /// bottom pair follows the bottom edge, so the gap opens between up and down.
        /// </summary>
        public SortControl()
        {
            // First and up sit at the top, down and last at the bottom.
            InitializeButton(butFirst, 0, AnchorStyles.Top);
            InitializeButton(butUp, 26, AnchorStyles.Top);
            InitializeButton(butDown, 52, AnchorStyles.Bottom);
            InitializeButton(butLast, 78, AnchorStyles.Bottom);
            this.Name = "SortControl";
            this.Size = new Size(26, 104);
        }

        public event EventHandler FirstClicked;
        public event EventHandler UpClicked;
        public event EventHandler DownClicked;
        public event EventHandler LastClicked;

        public bool FirstEnabled
        {
            get => butFirst.Enabled;
            set => butFirst.Enabled = value;
        }

        public bool UpEnabled
        {
            get => butUp.Enabled;
            set => butUp.Enabled = value;
        }

        public bool DownEnabled
        {
            get => butDown.Enabled;
            set => butDown.Enabled = value;
        }

        public bool LastEnabled
        {
            get => butLast.Enabled;
            set => butLast.Enabled = value;
        }

        /// <summary>
        /// The parameter order is up, down, first, last, which is not the order of the buttons on
        /// screen.
        /// </summary>
        internal void SetImages(Image up, Image down, Image first, Image last)
        {
            butUp.Appearance.Image = up;
            butDown.Appearance.Image = down;
            butFirst.Appearance.Image = first;
            butLast.Appearance.Image = last;
        }

        private void InitializeButton(UltraButton button, int top, AnchorStyles anchor)
        {
            // Left and Right are always added, so every button stretches with the control's width.
            button.Anchor = anchor | AnchorStyles.Left | AnchorStyles.Right;
            button.Location = new Point(0, top);
            button.Size = new Size(26, 26);
            button.Click += button_Click;
            this.Controls.Add(button);
        }

        private void button_Click(object sender, EventArgs e)
        {
            // The sender is matched by reference against the four buttons. Nothing is raised when
            // the matching event has no handlers.
            EventHandler eh = null;
            if (sender == butFirst)
                eh = FirstClicked;
            else if (sender == butUp)
                eh = UpClicked;
            else if (sender == butDown)
                eh = DownClicked;
            else if (sender == butLast)
                eh = LastClicked;
            if (eh != null)
                eh(this, EventArgs.Empty);
        }
    }
}
