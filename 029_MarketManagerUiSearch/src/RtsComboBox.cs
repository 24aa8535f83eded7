using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;
using MarketManager.Ui.Look.Controls;
using MarketManager.Ui.Search.Common;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarketManager.Ui.Search
{
    internal class RtsComboBox : ThemeCombo
    {
        #region Fields

        private const int MOUSE_RESIZE_GRIP_OFFSET = 10;
        protected BindingSource bindingsource;

        int itemHeight = 10;

        #endregion //Fields

        #region Constructor

        public RtsComboBox() : base(true)
        {
            InitializeComponent();
            bindingsource = new BindingSource();
        }

        public RtsComboBox(SearchConfigAppearance configAppearance) : base(true)
        {
            InitializeComponent();
            AppearanceUtil.ApplyAppearance(this, configAppearance);
            bindingsource = new BindingSource();
        }
        
        #endregion //Constructor

        /// <summary>
        /// Sets the item type of the data source.
        /// </summary>
        /// <param name="type">Type.</param>
        private void SetCustomDataSourceType(Type type)
        {
            if (bindingsource == null)
            {
                bindingsource = new BindingSource();
            }
            // A Type as DataSource gives the binding source a new empty list of that type. Every
            // element added afterwards must be of that type.
            bindingsource.DataSource = type;
        }

        /// <summary>
        /// Adds an element to the data source.
        /// </summary>
        /// <param name="element">Element.</param>
        private void AddElementToDataSource(object element)
        {
            if (bindingsource != null)
            {
                bindingsource.List.Add(element);
            }
        }

        /// <summary>
        /// Adds a range of elements to the data source.
        /// </summary>
        /// <param name="elements">Elements.</param>
        private void AddRangeOfElementToDataSource<T>(IEnumerable<T> elements)
        {
            if (bindingsource != null)
            {
                // Elements must not be null. An empty sequence leaves the list empty, and the
                // combo still binds.
                foreach (var item in elements)
                {
                    bindingsource.List.Add(item);
                }
            }
        }
    
        /// <summary>
        /// Applies the data source changes.
        /// </summary>
        protected virtual void ApplyDataSourceChanges()
        {
            // make sure we have added a Binding source
            // if not we do nothing
            if (bindingsource != null)
            {
                // bind the combobox to the binding source

                this.DataSource = bindingsource;
                this.DataBind();

                // if we have more than one column, calculate item height for accurate visual
                // representation in the drop list
                if (this.DisplayLayout.Bands.Count > 0 && this.DisplayLayout.Bands[0].Columns.Count > 1)
                {
                    // Integer division of the list height left under the header, e.g. (210 - 20) /
                    // 8 = 23. The division requires MaxDropDownItems to be non-zero.
                    this.itemHeight = (this.ControlForGridDisplay.Height - this.DisplayLayout.Bands[0].Columns[1].Header.Height) / this.MaxDropDownItems;
                    // Clamps to at least 1 when the list is no taller than the header.
                    this.itemHeight = Math.Max(this.itemHeight, 1);
                }
            }
        }

        /// <summary>
        /// Clears the data source.
        /// </summary>
        public void ClearDataSource()
        {
            if (bindingsource != null)
            {
                bindingsource.List.Clear();
            }
        }
        
        /// <summary>
        /// Binds the with custom data source.
        /// </summary>
        /// <param name="elements">Elements.</param>
        public void BindWithCustomDataSource<T>(IEnumerable<T> elements)
        {
            // The steps run in this order: empty, retype, fill, then bind. Binding last means the
            // grid builds its columns once, from the full list.
            ClearDataSource();
            SetCustomDataSourceType(typeof(T));
            AddRangeOfElementToDataSource(elements);
            ApplyDataSourceChanges();
        }

        public void BindWithCustomDataSource(IEnumerable<DropDownValueListItem> elements, string HeaderCaption)
        {
            // Column headers are shown by default.
            BindWithCustomDataSource(elements, HeaderCaption, true);
        }

        public void BindWithCustomDataSource(IEnumerable<DropDownValueListItem> elements, string HeaderCaption,bool HeadersVisible)
        {
            ClearDataSource();
            SetCustomDataSourceType(typeof(DropDownValueListItem));
            AddRangeOfElementToDataSource(elements);
            ApplyDataSourceChanges();
            // Set after binding, so they refer to the columns that DataBind has just created.
            this.ValueMember = "DataValue";
            this.DisplayMember = "DisplayText";
            // Expects band 0 to have at least two columns. Column 0 is hidden and column 1 takes
            // the caption.
            this.DisplayLayout.Bands[0].Columns[0].Hidden = true;
            this.DisplayLayout.Bands[0].Columns[1].Header.Caption = HeaderCaption;
            this.DisplayLayout.Bands[0].ColHeadersVisible = HeadersVisible;
        }


        /// <summary>
        /// OnPaint.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
            }
            catch (Exception)
            {
                // Errors while painting the combo are ignored.
            }
        }

        #region OnAfterDropDown
        
        protected override void OnAfterDropDown(EventArgs e)
        {
            base.OnAfterDropDown(e);
        }
        #endregion //OnAfterDropDown

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
