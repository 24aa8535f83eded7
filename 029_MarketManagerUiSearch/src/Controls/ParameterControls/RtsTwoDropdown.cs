/*
 * Edits a two-key search parameter with two single-select combo boxes stacked in rows beside the
 * RTS_FROM and RTS_TO labels. The top box, dropdownTo, carries KeyFrom, and the lower box,
 * dropdownFrom, carries KeyTo. ApplyMetadata binds both boxes to one metadata list headed by a
 * null entry, then pushes the parameter's keys into them through ApplyParameterValues and
 * SelectKey. User edits go through the shared ValueChanged handler to OnChangeInternal, and
 * GetSearchParameterValue reads the keys back from hidden column 1. UpdateInputControlStatus turns
 * the parameter's validation result into error marks on each box, and MatchValueWithMetaData
 * resets the parameter when either key leaves the metadata.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using MarketManager.Data;
using MarketManager.Data.Metadata;
using MarketManager.Data.Web.XmlInterface;

using MarketManager.Ui.Look;
using MarketManager.Ui.Search.Look.Appearance;

namespace MarketManager.Ui.Search.Controls.ParameterControls
{
    internal class RtsTwoDropdown : RtsMetaDataParameterControlBase
    {
        #region members
       
        internal UltraLabel ultraLabel1;
        internal UltraLabel ultraLabel2;

        /// <summary>
        /// Top box, placed beside ultraLabel1; it reads and writes KeyFrom.
        /// </summary>
        protected internal RtsImageComboBox dropdownTo;
        /// <summary>
        /// Second-row box, placed beside ultraLabel2; it reads and writes KeyTo.
        /// </summary>
        protected internal RtsImageComboBox dropdownFrom;

        #region properties

        internal SearchParameterTwoSingleSelects Parameter
        {
            get { return (SearchParameterTwoSingleSelects) base.Parameter; }
        }

        #endregion
        
        /// <summary>
        /// Last error state applied to each box, starting true to match the unmarked boxes;
        /// UpdateInputControlStatus compares against these so the appearance is reapplied only when
        /// a state flips.
        /// </summary>
        private bool islastInputDropdownFromValidate = true;
        private bool islastInputDropdownToValidate = true;

        // the designer demands for a class member named "components"
        // if you need more than one container it always should be this one...
        private System.ComponentModel.IContainer components = null;
               
        #endregion // members

        #region construction

        public RtsTwoDropdown(SearchParameterTwoSingleSelects parentParameter, RtsBaseSearchSubControl owner,
            SearchConfigAppearance configAppearance)
            : base(parentParameter, owner, configAppearance)
        {
            // manually add dropdowns, to keep them in sync with this class' members...
            this.dropdownTo = new RtsImageComboBox();
            this.dropdownFrom = new RtsImageComboBox();

            // InitializeComponent only configures the boxes and calls BeginInit on them, so both
            // must already exist before this call.
            this.InitializeComponent();

            AppearanceUtil.ApplyAppearance(this.dropdownTo, configAppearance);
            AppearanceUtil.ApplyAppearance(this.dropdownFrom, configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraLabel1, configAppearance);
            AppearanceUtil.ApplyAppearance(this.ultraLabel2, configAppearance);

            // Start with no selection; the rows are bound later in ApplyMetadata.
            this.dropdownTo.Value = null;
            this.dropdownFrom.Value = null;

            // Images are set up only when the parameter names a non-empty image id.
            if (!String.IsNullOrEmpty(Parameter.ImageId))
            {
                this.dropdownTo.ImageId = Parameter.ImageId;
                this.dropdownFrom.ImageId = Parameter.ImageId;

                this.dropdownTo.CreateImages(configAppearance);
                this.dropdownFrom.CreateImages(configAppearance);
            }
        }

        #endregion // construction

        #region control event handling

        /// <summary>
        /// Shared by both boxes, so a change in either is reported the same way;
        /// GetSearchParameterValue rereads both boxes anyway.
        /// </summary>
        private void dropdown_ValueChanged(object sender, EventArgs e)
        {
            OnChangeInternal();
        }

        #endregion

        #region methods
        
        /// <summary>
        /// Reads the key from cell 1 of the selected row. Returns false with a null key when
        /// nothing is selected, the row has fewer than two cells, or the cell holds something other
        /// than a string.
        /// </summary>
        private static bool GetSelectedKey(RtsComboBox comboBox, out string key)
        {
            UltraGridRow row = comboBox.SelectedRow;

            if (row != null && row.Cells.Count > 1)
            {
                object value = row.Cells[1].Value;

                if (value is string)
                {
                    key = (string)value;
                    return true;
                }
            }

            key = null;
            return false;
        }

        /// <summary>
        /// Selects the first row whose cell 1 equals key by ordinal string comparison; a key with
        /// no match leaves the current selection untouched. A null or empty key clears both the
        /// selection and the typed text.
        /// </summary>
        private static void SelectKey(RtsComboBox comboBox, string key)
        {
            if (!string.IsNullOrEmpty(key))
            {
                foreach (UltraGridRow row in comboBox.Rows)
                {
                    if (row.Cells.Count > 1)
                    {
                        object value = row.Cells[1].Value;

                        if (value is string && (string)value == key)
                        {
                            comboBox.SelectedRow = row;
                            return;
                        }
                    }
                }
            }
            else
            {
                comboBox.SelectedRow = null;
                comboBox.Text = null;
            }
        }

        #endregion // methods

        #region RtsMetaDataParameterControlBase overrides

        // apply parameter values to input control...
        protected override void ApplyParameterValues()
        {
            SearchParameterValueTwoSingleSelects value = Parameter.Value;

            // A missing value or a key no longer in the metadata becomes string.Empty, which makes
            // SelectKey clear the box; the top box gets KeyFrom and the lower box KeyTo, mirroring
            // GetSearchParameterValue.
            SelectKey(dropdownTo, (value != null && Parameter.Metadata.ContainsKey(value.KeyFrom)) ? value.KeyFrom : string.Empty);

            SelectKey(dropdownFrom, (value != null && Parameter.Metadata.ContainsKey(value.KeyTo)) ? value.KeyTo : string.Empty);
        }

        // apply input control values to parameter...
        protected override void SetValuesToParameter()
        {
            // The cast holds because GetSearchParameterValue always builds a
            // SearchParameterValueTwoSingleSelects.
            Parameter.Value = (SearchParameterValueTwoSingleSelects) this.GetSearchParameterValue();
        }

        // hookup needed events for input control...
        protected override void AttachInputControlChangeEvents()
        {
            this.dropdownTo.ValueChanged += new EventHandler(dropdown_ValueChanged);
            this.dropdownFrom.ValueChanged += new EventHandler(dropdown_ValueChanged);
        }

        // detach events from input control...
        protected override void DetachInputControlChangeEvents()
        {
            // A new delegate over the same target and method compares equal, so this removes the
            // handler added in AttachInputControlChangeEvents.
            this.dropdownTo.ValueChanged -= new EventHandler(dropdown_ValueChanged);
            this.dropdownFrom.ValueChanged -= new EventHandler(dropdown_ValueChanged);
        }

        /// <summary>
        /// Maps the validation result to error marks: MissingFieldSelection and RangeIncomplete
        /// mark only empty boxes, RangeInversion marks both, RangeBoundaryConflictLower marks the
        /// lower box and RangeBoundaryConflictHigher the top box; any other result clears both.
        /// </summary>
        protected override void UpdateInputControlStatus()
        {
            bool valueToValid = true;
            bool valueFromValid = true;
            switch (Parameter.Validation)
            {
                case SearchParameterValueValidation.MissingFieldSelection:
                case SearchParameterValueValidation.RangeIncomplete:
                    if (this.dropdownTo.Value == null) valueFromValid = false;
                    if (this.dropdownFrom.Value == null) valueToValid = false;
                    break;

                case SearchParameterValueValidation.RangeInversion:
                    valueFromValid = false;
                    valueToValid = false;
                    break;

                case SearchParameterValueValidation.RangeBoundaryConflictLower:
                    valueToValid = false;
                    break;

                case SearchParameterValueValidation.RangeBoundaryConflictHigher:
                    valueFromValid = false;
                    break;
            }

            // valueToValid belongs to dropdownFrom and valueFromValid to dropdownTo. For example,
            // an empty lower box under RangeIncomplete flips its cached state from true to false
            // once, and later calls with the same result skip the reapply.
            if (this.islastInputDropdownFromValidate != valueToValid)
            {
                this.dropdownFrom.IsError = !valueToValid;
                AppearanceUtil.ApplyAppearance(dropdownFrom, this.configAppearance, false);
            }

            if (this.islastInputDropdownToValidate != valueFromValid)
            {
                this.dropdownTo.IsError = !valueFromValid;
                AppearanceUtil.ApplyAppearance(dropdownTo, this.configAppearance, false);
            }

            islastInputDropdownFromValidate = valueToValid;
            islastInputDropdownToValidate = valueFromValid;
        }

        // get input values as SearchParameterValue
        protected override SearchParameterValue GetSearchParameterValue()
        {
            string valueFrom, valueTo;
            // The boolean results are ignored, so a box without a usable selection contributes a
            // null key.
            RtsTwoDropdown.GetSelectedKey(this.dropdownTo, out valueFrom);
            RtsTwoDropdown.GetSelectedKey(this.dropdownFrom, out valueTo);

            return new SearchParameterValueTwoSingleSelects(valueFrom, valueTo);
        }

        protected override void ApplyMetadata(SearchParameterMetadata metaData,
            SearchParameterMetadata.SearchMetadataChangedType changeType)
        {
            // The dropped-down state is saved so an open list can be closed while its data source
            // changes and reopened at the end.
            bool fromIsDropTowny = dropdownTo.IsDroppedDown;
            bool toIsDropTowny = dropdownFrom.IsDroppedDown;

            if (fromIsDropTowny || toIsDropTowny)
            {
                    dropdownTo.PerformAction(UltraComboAction.CloseDropdown);
                    dropdownFrom.PerformAction(UltraComboAction.CloseDropdown);
            }

            // A null entry goes ahead of every metadata entry, and both boxes bind to this same
            // list.
            List<SearchMetadataEntry> grideSource = new List<SearchMetadataEntry>();
            grideSource.Add(null);
            grideSource.AddRange(metaData);

            this.dropdownTo.BindWithCustomDataSource(grideSource);
            this.dropdownFrom.BindWithCustomDataSource(grideSource);

            // Band 0 is expected to have at least four columns. Column 0 holds the visible text
            // and is sized to the visible rows; columns 1 to 3 are hidden along with the headers,
            // including key column 1, which GetSelectedKey and SelectKey read.
            if (this.dropdownTo.DisplayLayout.Bands.Count > 0)
            {
                this.dropdownTo.DisplayLayout.Bands[0].ColHeadersVisible = false;
                this.dropdownTo.DisplayLayout.Bands[0].Columns[1].Hidden = true;
                this.dropdownTo.DisplayLayout.Bands[0].Columns[2].Hidden = true;
                this.dropdownTo.DisplayLayout.Bands[0].Columns[3].Hidden = true;
                this.dropdownTo.DisplayLayout.Bands[0].Columns[0].PerformAutoResize(PerformAutoSizeType.VisibleRows);
            }

            if (this.dropdownFrom.DisplayLayout.Bands.Count > 0)
            {
                this.dropdownFrom.DisplayLayout.Bands[0].ColHeadersVisible = false;
                this.dropdownFrom.DisplayLayout.Bands[0].Columns[1].Hidden = true;
                this.dropdownFrom.DisplayLayout.Bands[0].Columns[2].Hidden = true;
                this.dropdownFrom.DisplayLayout.Bands[0].Columns[3].Hidden = true;
                this.dropdownFrom.DisplayLayout.Bands[0].Columns[0].PerformAutoResize(PerformAutoSizeType.VisibleRows);
            }

            // When the parameter is disabled, the handlers are detached so reselecting values does
            // not reach OnChangeInternal; when it is enabled, the reselection is reported like a
            // user change.
            if (Parameter.Enabled)
                ApplyParameterValues();
            else
            {
                DetachInputControlChangeEvents();
                ApplyParameterValues();
                AttachInputControlChangeEvents();
            }

            // Reopen only the lists that were open before the rebind.
            if (fromIsDropTowny)
                dropdownTo.PerformAction(UltraComboAction.Dropdown);

            if (toIsDropTowny)
                dropdownFrom.PerformAction(UltraComboAction.Dropdown);
        }

        protected override void MatchValueWithMetaData()
        {
            // A key missing from the metadata on either side resets the whole parameter, not only
            // that side.
            if (!Parameter.Metadata.ContainsKey(Parameter.Value.KeyFrom) ||
                !Parameter.Metadata.ContainsKey(Parameter.Value.KeyTo))
            {
                Parameter.Reset();
            }
        }
 
        #endregion

        #region component designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is released only on managed disposal; base disposal runs in
            // both cases.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Places the top box at y 3 beside ultraLabel1 and the lower box at y 31 beside
        /// ultraLabel2, both anchored top, left and right so they stretch with the control's width.
        /// </summary>
        private void InitializeComponent()
        {
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
            this.ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            this.ultraLabel2 = new Infragistics.Win.Misc.UltraLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dropdownTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropdownFrom)).BeginInit();
            this.SuspendLayout();
            // 
            // dropdownTo
            // 
            this.dropdownTo.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.dropdownTo.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dropdownTo.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.dropdownTo.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dropdownTo.DisplayLayout.MaxColScrollRegions = 1;
            this.dropdownTo.DisplayLayout.MaxRowScrollRegions = 1;
            this.dropdownTo.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.dropdownTo.DisplayLayout.Override.CellPadding = 0;
            appearance13.TextHAlignAsString = "Left";
            this.dropdownTo.DisplayLayout.Override.HeaderAppearance = appearance13;
            this.dropdownTo.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.dropdownTo.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.dropdownTo.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.dropdownTo.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.dropdownTo.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.dropdownTo.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.dropdownTo.Location = new System.Drawing.Point(37, 3);
            this.dropdownTo.Size = new System.Drawing.Size(195, 22);
            this.dropdownTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dropdownTo.UseImages = false;
            // 
            // dropdownFrom
            // 
            this.dropdownFrom.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.dropdownFrom.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dropdownFrom.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.dropdownFrom.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.dropdownFrom.DisplayLayout.MaxColScrollRegions = 1;
            this.dropdownFrom.DisplayLayout.MaxRowScrollRegions = 1;
            this.dropdownFrom.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.dropdownFrom.DisplayLayout.Override.CellPadding = 0;
            appearance14.TextHAlignAsString = "Left";
            this.dropdownFrom.DisplayLayout.Override.HeaderAppearance = appearance14;
            this.dropdownFrom.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.dropdownFrom.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            this.dropdownFrom.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.dropdownFrom.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.dropdownFrom.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.dropdownFrom.DisplayLayout.ViewStyleBand = Infragistics.Win.UltraWinGrid.ViewStyleBand.OutlookGroupBy;
            this.dropdownFrom.Location = new System.Drawing.Point(37, 31);
            this.dropdownFrom.Size = new System.Drawing.Size(195, 22);
            this.dropdownFrom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dropdownFrom.UseImages = false;
            // 
            // ultraLabel1
            // 
            this.ultraLabel1.AutoSize = true;
            this.ultraLabel1.Location = new System.Drawing.Point(3, 5);
            this.ultraLabel1.Name = "ultraLabel1";
            this.ultraLabel1.Size = new System.Drawing.Size(26, 14);
            this.ultraLabel1.TabIndex = 8;
            this.ultraLabel1.Text = "RTS_FROM";
            // 
            // ultraLabel2
            // 
            this.ultraLabel2.AutoSize = true;
            this.ultraLabel2.Location = new System.Drawing.Point(3, 34);
            this.ultraLabel2.Name = "ultraLabel2";
            this.ultraLabel2.Size = new System.Drawing.Size(22, 14);
            this.ultraLabel2.TabIndex = 9;
            this.ultraLabel2.Text = "RTS_TO";
            // 
            // RtsTwoDropdown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dropdownFrom);
            this.Controls.Add(this.dropdownTo);
            this.Controls.Add(this.ultraLabel1);
            this.Controls.Add(this.ultraLabel2);
            this.Name = "RtsTwoDropdown";
            this.Size = new System.Drawing.Size(235, 58);
            this.Controls.SetChildIndex(this.dropdownFrom, 0);
            this.Controls.SetChildIndex(this.dropdownTo, 0);
            this.Controls.SetChildIndex(this.ultraLabel2, 0);
            this.Controls.SetChildIndex(this.ultraLabel1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.dropdownTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dropdownFrom)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
