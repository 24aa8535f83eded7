/*
 * Wraps the grid-based combo in a simple item model. Unless the combo is built with
 * customDataSource, it creates its own ThemeComboItemCollection and binds the "Text" column for
 * display and the "Value" column as the value. A row selection is turned back into an item by
 * looking up the row's underlying DataRow in that collection, and is reported through the
 * ItemSelected event. Initialize styles the drop-down at construction and again at designer
 * BeginInit, and SetMinDropDownWidth keeps the text column at least as wide as the control on
 * every resize. A combo with a custom data source skips all of this.
 */
using System;
using System.Data;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinForm;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Shared;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinListView;

using MarketManager.Core;
using System.Linq;

using ThemeHighlight = MarketManager.Ui.Look.Controls.IHighlight;
using ThemeError = MarketManager.Ui.Look.Controls.IError;

namespace MarketManager.Ui.Look.Controls
{
    public class ThemeCombo : UltraCombo, ThemeHighlight, ThemeError
    {
        /// <summary>
        /// Hides the base Value so callers get null instead of DBNull.Value; the reference
        /// comparison works because DBNull.Value is a single shared instance. The setter passes
        /// values through unchanged.
        /// </summary>
        public new object Value
        {
            get
            {
                if (base.Value == DBNull.Value) return null;
                else return base.Value;
            }
            set { base.Value = value; }
        }
        /// <summary>
        /// This event is raised only for combos that use the built-in item collection.
        /// </summary>
        public event ThemeComboItemSelectedEventHandler ItemSelected;

        #region Constructors

        private bool isHighlighted = false;
        private bool isError = false;
        private bool customDataSource = false;

        public ThemeCombo()
            : this(false)
        {
        }
        /// <summary>
        /// CustomDataSource is assigned before anything else, because creating the item collection
        /// and Initialize both branch on it.
        /// </summary>
        public ThemeCombo(bool customDataSource)
            : base()
        {
            CustomDataSource = customDataSource;
            if (!this.customDataSource)
            {
                Items = new ThemeComboItemCollection(this);
            }
            Initialize();
        }
        #endregion

        #region Properties
        public ThemeComboItemCollection Items
        {
            get { return items;}
            private set { this.items = value; }
        }
        private ThemeComboItemCollection items;
        public ThemeComboItem SelectedItem
        {
            get
            {
                // The selected row's bound object is cast to DataRowView, and its DataRow is the
                // key into Items; this relies on the rows coming from the built-in item
                // collection.
                if (this.SelectedRow != null) return this.Items[((DataRowView)this.SelectedRow.ListObject).Row];
                else return null;
            }
            set
            {
                if (value != null)
                {
                    // Rows are matched by the equality of their values; if no row matches, the
                    // selection stays unchanged.
                    UltraGridRow row = this.Rows.FirstOrDefault(element => object.Equals(element.Cells["Value"].Value, value.Value));
                    if (row != null)
                    {
                        this.SelectedRow = row;
                    }
                }
                else
                {
                    // Null clears the selection, so the same item set again is selected anew.
                    this.SelectedRow = null;
                }
            }
        }
        public int SelectedIndex
        {
            get
            {
                if (this.SelectedRow != null) return this.Rows.IndexOf(this.SelectedRow);
                else return -1;
            }
            // There is no bounds check here: unlike the getter, which returns -1, the setter needs
            // value to be an existing row index.
            set
            {
                this.SelectedRow = this.Rows[value];
            }
        }
        public bool IsHighlighted
        {
            get { return this.isHighlighted; }
            set { this.isHighlighted = value; }
        }
        public bool IsError
        {
            get { return isError; }
            set { this.isError = value; }
        }
        public bool CustomDataSource
        {
            get { return this.customDataSource; }
            private set { this.customDataSource = value; }
        }
        #endregion

        #region Events

        protected virtual void OnItemSelected(ThemeComboItemSelectedEventArgs e)
        {
            // Combos with a custom data source never raise ItemSelected.
            if (!CustomDataSource)
            {
                if (ItemSelected != null)
                {
                    ItemSelected(this, e);
                }
            }
        }

        #endregion

        #region ControlMethods

        protected override void OnRowSelected(RowSelectedEventArgs e)
        {
            // The base handling runs first. The selected row is then reported as an item, or as
            // null when the selection was cleared.
            base.OnRowSelected(e);
            if (!CustomDataSource)
            {
                if (e.Row != null)
                    this.OnItemSelected(new ThemeComboItemSelectedEventArgs(this.Items[((DataRowView)e.Row.ListObject).Row]));
                else
                    this.OnItemSelected(new ThemeComboItemSelectedEventArgs(null));
            }
        }

        /// <summary>
        /// Initialize runs again here so the layout settings are reapplied when the designer begins
        /// initialising.
        /// </summary>
        protected override void OnBeginInit()
        {
            base.OnBeginInit();
            if (!CustomDataSource)
            {
                Initialize();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            SetMinDropDownWidth();
        }

        protected override void Dispose(bool disposing)
        {
            // Items is disposed after the base control and then cleared through its private
            // setter, so a second Dispose call finds null and skips it.
            base.Dispose(disposing);

            if (disposing)
            {
                if (Items != null)
                {
                    Items.Dispose();
                    Items = null;
                }
            }
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            if (!CustomDataSource)
            {
                // width follows to items
                DropDownWidth = -1;

                DisplayStyle = EmbeddableElementDisplayStyle.VisualStudio2005;
                DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
                DisplayLayout.CaptionVisible = DefaultableBoolean.False;
                DisplayLayout.MaxColScrollRegions = 1;
                DisplayLayout.MaxRowScrollRegions = 1;
                DisplayLayout.Override.CellClickAction = CellClickAction.CellSelect;
                DisplayLayout.Override.CellPadding = 0;
                DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
                DisplayLayout.ScrollStyle = ScrollStyle.Immediate;

                // The column setup needs the "Text" and "Value" columns that the item collection
                // provides, so it is skipped while Items is null.
                if (this.Items != null)
                {
                    DisplayLayout.Bands[0].ColHeadersVisible = false;
                    DisplayLayout.Bands[0].Columns["Value"].Hidden = true;
                    DisplayLayout.Bands[0].Columns["Text"].AutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
                    // The starting minimum width equals the control width; SetMinDropDownWidth
                    // adjusts it on each resize.
                    DisplayLayout.Bands[0].Columns["Text"].MinWidth = this.Width;

                    DisplayMember = "Text";
                    ValueMember = "Value";
                }
            }
        }
        /// <summary>
        /// Keeps the text column at least as wide as the combo, minus a scrollbar when there are
        /// more items than the drop-down shows at once. Example: Width 200, MaxDropDownItems 8 and
        /// 12 items with a 17-pixel scrollbar give MinWidth 183; with 8 items or fewer it stays
        /// 200.
        /// </summary>
        internal void SetMinDropDownWidth()
        {
            if (!CustomDataSource)
            {
                // Bands[0] is only read once a band exists.
                if (this.DisplayLayout.Bands.Count > 0)
                {
                    int scrollbarWidth = 0;
                    if (this.MaxDropDownItems < this.Items.Count)
                        scrollbarWidth = SystemInformation.VerticalScrollBarWidth;

                    this.DisplayLayout.Bands[0].Columns["Text"].MinWidth = this.Width - scrollbarWidth;
                }
            }
        }
        #endregion
    }
}
