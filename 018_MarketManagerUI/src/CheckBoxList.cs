/*
 * Provides a details-view list with check boxes and no images, image size or column titles, used
 * as the body of a drop-down. Pressing the mouse on an item flips it between checked and
 * unchecked. Hovering shows the item's key as a tooltip when ShowToolTip is set. Pressing Escape
 * raises closeMeEvent so the owner can close the surrounding drop-down.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;

namespace MarketManager.UI
{
    public class CheckBoxList : UltraListView
    {
        public CheckBoxList() : base()
        {
            View = UltraListViewStyle.Details;            

            ViewSettingsDetails.ImageList = null;
            ViewSettingsDetails.ImageSize = new Size(0, 0); 

            // Every item gets a check box, and ResizeAllColumns lets the columns fill the
            // control's width.
            ViewSettingsDetails.CheckBoxStyle = CheckBoxStyle.CheckBox; 

            ViewSettingsDetails.AutoFitColumns = AutoFitColumns.ResizeAllColumns;

            UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            UseAppStyling = true;
            UseFlatMode = Infragistics.Win.DefaultableBoolean.True;

            //Titel in der Liste ausblenden
            SubItemColumns.Clear();
        }

        public delegate void CloseMeHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised by OnCloseMe on Escape; MultiCheckBoxEditor subscribes to it to close its
        /// drop-down.
        /// </summary>
        public event CloseMeHandler closeMeEvent;

        /// <summary>
        /// Created on the first hover over an item while ShowToolTip is true, then reused for every
        /// later item.
        /// </summary>
        private ToolTip toolTip = null;
        private bool showToolTip = false;

        public bool ShowToolTip
        {
            get { return showToolTip; }
            set { showToolTip = value; }
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            UltraListViewItem li = ItemFromPoint(e.Location);

            if (li != null)
            {
                if (ShowToolTip)
                {
                    if (toolTip == null)
                    {
                        toolTip = new ToolTip();
                    }

                    // The tooltip text is the item's Key, not its displayed value, and is set
                    // again on every mouse move over an item.
                    toolTip.SetToolTip(this, li.Key);
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Checked becomes Unchecked and Unchecked becomes Checked. An Indeterminate item keeps its
        /// state, and a press outside any item changes nothing.
        /// </summary>
        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            UltraListViewItem li = ItemFromPoint(e.Location);

            if (li != null)
            {
                switch (li.CheckState)
                {
                    case CheckState.Checked:
                        {
                            li.CheckState = CheckState.Unchecked;
                            break;
                        }
                    case CheckState.Indeterminate:
                        {
                            break;
                        }
                    case CheckState.Unchecked:
                        {
                            li.CheckState = CheckState.Checked;
                            break;
                        }
                }
            }
        }

        protected override void OnColumnSorted(ColumnSortedEventArgs e)
        {
            base.OnColumnSorted(e);
        }

        protected override void OnKeyDown(KeyEventArgs eventArgs)
        {
            // Raised before the base handler, so subscribers act before the list handles Escape
            // itself.
            if (eventArgs.KeyCode == Keys.Escape)
            {
                OnCloseMe();
            }

            base.OnKeyDown(eventArgs);
        }

        public void OnCloseMe()
        {
            if (closeMeEvent != null)
            {
                closeMeEvent(this, new EventArgs());
            }
        }
    }
}
