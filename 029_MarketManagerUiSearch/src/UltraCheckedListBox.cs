/*
 * List view shown as a details list with checkboxes and no images, used as a checked list. A mouse
 * press on an item flips it between checked and unchecked and leaves indeterminate items as they
 * are. When ShowToolTip is on, hovering over an item sets the tooltip to that item's Key, and
 * leaving the control hides the tooltip.
 */
using System;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;

namespace MarketManager.Ui.Search
{
    internal class UltraCheckedListBox : Infragistics.Win.UltraWinListView.UltraListView
    {
        ToolTip toolTip = null;
        bool showToolTip = false;
       
        public UltraCheckedListBox()
        {
            toolTip = new System.Windows.Forms.ToolTip();
            View = UltraListViewStyle.Details;
            // No image list and a zero image size, so rows leave no room for icons.
            ViewSettingsDetails.ImageList = null;
            ViewSettingsDetails.ImageSize = new System.Drawing.Size(0, 0);
            ViewSettingsDetails.CheckBoxStyle = Infragistics.Win.UltraWinListView.CheckBoxStyle.CheckBox;
            ViewSettingsDetails.AllowColumnSorting = true;
            ViewSettingsDetails.AllowColumnMoving = false;
            ViewSettingsDetails.AllowColumnSizing = false;
            ViewSettingsDetails.AutoFitColumns = Infragistics.Win.UltraWinListView.AutoFitColumns.ResizeAllColumns;
            this.UseOsThemes = Infragistics.Win.DefaultableBoolean.True;
            this.UseAppStyling = true;
            this.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
            this.Appearance.BorderColor = System.Drawing.Color.Gray;
            // Remove History column
            this.SubItemColumns.Clear();
        }

        public bool ShowToolTip
        {
            get { return showToolTip; }
            set { showToolTip = value; }
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UltraListViewItem lvItem = this.ItemFromPoint(e.Location);
            if (lvItem != null)
            {
                if (ShowToolTip)
                {
                    // The tooltip is reassigned only over an item; over empty space it keeps the
                    // last item's Key until the mouse leaves.
                    toolTip.SetToolTip(this, lvItem.Key);
                }
            }
        }


        
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            toolTip.Hide(this);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            UltraListViewItem lvItem = this.ItemFromPoint(e.Location);
            
            if (lvItem != null)
            {
                // Toggles after the base handling, using the item under the press point; a press
                // outside any item changes nothing.
                switch (lvItem.CheckState)
                {
                    case CheckState.Checked:
                        lvItem.CheckState = CheckState.Unchecked;
                        break;
                    case CheckState.Indeterminate:
                        break;
                    case CheckState.Unchecked:
                        lvItem.CheckState = CheckState.Checked;
                        break;
                }
                
                
            }
        }

        /// <summary>
        /// Only forwards to the base class and adds no sort handling of its own.
        /// </summary>
        protected override void OnColumnSorted(ColumnSortedEventArgs e)
        {
            base.OnColumnSorted(e);
         }
    }
}
