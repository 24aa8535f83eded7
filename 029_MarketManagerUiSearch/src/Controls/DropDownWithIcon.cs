/*
 * Specializes the icon control for an RtsComboBox drop-down that lists SearchMetadataEntry items,
 * using the Arrow11 icon. Callers bind entries with BindWithCustomDataSource and read or set the
 * choice through SelectedValue, which rebuilds an entry from cells 1 to 3 of the selected row. The
 * icon is enabled only while SelectedValue is non-null. The constructor, the binding method, the
 * SelectedValue setter and the combo's ValueChanged handler each reapply that rule, and the
 * handler then forwards the change as this control's ValueChanged event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Data.Web.XmlInterface;

namespace MarketManager.Ui.Search.Controls
{
    //----------------------------------------------------------------------
    // Provides a drop-down with an icon on the right border
    //----------------------------------------------------------------------
    internal class DropDownWithIcon : ControlWithIcon<RtsComboBox>
    {
        public event EventHandler ValueChanged;
        private void OnValueChanged(EventArgs e)
        {
            if (ValueChanged!=null)
            {
                ValueChanged(this, e);
            }
        }

        //-------------------------------------------------------------------
        public SearchMetadataEntry SelectedValue
        {
            get 
            {
                SearchMetadataEntry result;
                if (Control.SelectedRow != null)
                {
                    CellsCollection cells = Control.SelectedRow.Cells;
                    string ParentType = null;
                    string ParentId = null;
                    string ParentValue = null;
                    if (cells[1].Value != null)
                        ParentType = Control.SelectedRow.Cells[1].Value.ToString();
                    if (cells[2].Value != null)
                        ParentId = Control.SelectedRow.Cells[2].Value.ToString();
                    if (cells[3].Value != null)
                        ParentValue = Control.SelectedRow.Cells[3].Value.ToString();
                    // Builds an entry from the leading run of non-null cells. Type, id and value
                    // give the three-argument constructor, type and id give the two-argument one,
                    // and type alone gives the one-argument one. A null type cell yields null even
                    // when id or value are set, and a type with a null id but a value still gives
                    // the one-argument form.
                    if (ParentType != null && ParentId != null && ParentValue != null)
                        result = new SearchMetadataEntry(ParentType, ParentId, ParentValue);
                    else if (ParentType != null && ParentId != null)
                        result = new SearchMetadataEntry(ParentType, ParentId);
                    else if (ParentType != null)
                        result = new SearchMetadataEntry(ParentType);
                    else
                        result = null;
                }
                else
                {
                    result = null;
                }
                return result;
            }
            set
            {
                // Clearing sets the combo value to null and disables the icon directly. A non-null
                // entry is applied through its Text and enables the icon.
                if (value == null)
                {
                    Control.Value = null;
                    iconBox.Enabled = false;
                }
                else
                {
                    Control.Value = value.Text;
                    iconBox.Enabled = true;
                }
            }
        }

        //-------------------------------------------------------------------
        public DropDownWithIcon(SearchConfigAppearance configAppearance)
            : base(ImageId.Arrow11, configAppearance)
        {
            // Assigning Control runs the base setter, which adds the combo and sizes this control
            // around it and the icon. The grid layout settings follow in InitializeDropDown.
            Control = new RtsComboBox(configAppearance);
            InitializeDropDown();
            iconBox.Enabled = SelectedValue != null;
            Control.ValueChanged += new EventHandler(Control_ValueChanged);
        }

        //-------------------------------------------------------------------
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            // The icon state is updated before listeners run, so a handler that reads the icon box
            // or SelectedValue sees the new state.
            iconBox.Enabled = SelectedValue != null;
            OnValueChanged(e);
        }

        //-------------------------------------------------------------------
        public void BindWithCustomDataSource(IEnumerable<SearchMetadataEntry> elements)
        {
            // Copies the entries into a new list, so the caller's sequence is enumerated once and
            // left unchanged. A null element is then placed at index 0, ahead of the entries.
            List<SearchMetadataEntry> list = new List<SearchMetadataEntry>(elements);
            list.Insert(0, null);
            Control.BindWithCustomDataSource(list);
            // The column settings run only when binding produced a band. Columns 1 to 3 hold the
            // parts that SelectedValue reads and are hidden, so only column 0 shows, sized to fit
            // the visible rows.
            if (Control.DisplayLayout.Bands.Count > 0)
            {
                Control.DisplayLayout.Bands[0].ColHeadersVisible = false;
                Control.DisplayLayout.Bands[0].Columns[1].Hidden = true;
                Control.DisplayLayout.Bands[0].Columns[2].Hidden = true;
                Control.DisplayLayout.Bands[0].Columns[3].Hidden = true;
                Control.DisplayLayout.Bands[0].Columns[0].PerformAutoResize(PerformAutoSizeType.VisibleRows);
            }
            // Recomputed after rebinding from whichever row is selected now.
            iconBox.Enabled = SelectedValue != null;
        }

        //-------------------------------------------------------------------
        private void InitializeDropDown()
        {
            Infragistics.Win.Appearance captionAppearance = new Infragistics.Win.Appearance();
            Control.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            Control.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            Control.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            Control.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            Control.DisplayLayout.MaxColScrollRegions = 1;
            Control.DisplayLayout.MaxRowScrollRegions = 1;
            Control.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            Control.DisplayLayout.Override.CellPadding = 0;
            captionAppearance.TextHAlignAsString = "Left";
            Control.DisplayLayout.Override.HeaderAppearance = captionAppearance;
            Control.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            Control.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            Control.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            Control.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            Control.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            // The DropDownList style limits the choice to the listed rows instead of free text.
            Control.DropDownStyle = Infragistics.Win.UltraWinGrid.UltraComboStyle.DropDownList;
        }

        //-------------------------------------------------------------------
        public void Reset()
        {
            // Clears the combo value and disables the icon through the setter, then clears the
            // selected row as well.
            this.SelectedValue = null;
            Control.SelectedRow = null;
        }

        //-------------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Unhooks and disposes the combo before the base class disposes, and the base class
            // then removes the icon box handlers.
            if (disposing)
            {
                if (Control != null)
                {
                    Control.ValueChanged -= new EventHandler(Control_ValueChanged);
                    Control.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
