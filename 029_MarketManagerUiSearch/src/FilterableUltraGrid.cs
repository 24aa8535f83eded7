/*
 * Defines a read-only, filterable Infragistics grid that styles itself when it is constructed. The
 * constructor first creates the component container, then calls ApplyCustomLayout. That method
 * builds a set of Appearance objects and assigns them, along with behavior settings, to
 * DisplayLayout, its Override and its GroupByBox. Users can sort by clicking headers, filter rows
 * and select one row, but cannot add, delete or edit data. Dispose releases the container before
 * handing off to the base grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using MarketManager.Core;

namespace MarketManager.Ui.Search
{
    /// <summary>
    /// Derives directly from UltraGrid, so every grid feature stays reachable; the settings applied
    /// here are only starting values that callers can overwrite after construction.
    /// </summary>
    internal class FilterableUltraGrid : Infragistics.Win.UltraWinGrid.UltraGrid
    {              
        #region Private Members

        /// <summary>
        /// Container created by InitializeComponent and released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion // Private Members
        public FilterableUltraGrid()
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the layout is in place before any caller binds
            // data; any DisplayLayout values a caller sets afterwards override these.
            ApplyCustomLayout();
        }

        #region "Protected Methods"
        /// <summary>
        /// OnCreatControl Event Method
        /// </summary>
        protected override void OnCreateControl()
        {
                        
            // Adds nothing to the base behavior; the layout is applied by the constructor, not
            // here.
            base.OnCreateControl();
            
        }
        #endregion

        /// <summary>
        /// Public, so it can be run again; each call builds fresh Appearance objects and reassigns
        /// every layout property set in this method, overwriting whatever values they held.
        /// </summary>
        public void ApplyCustomLayout()
        {
            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.HeaderAppearance

            // Each Appearance is built as a local object and has no effect until the assignments
            // near the end of the method attach it to the layout.
            Infragistics.Win.Appearance HeaderAppearance = new Infragistics.Win.Appearance();
            HeaderAppearance.TextHAlign = HAlign.Left;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.HeaderAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.RowAlternateAppearance

            // Alternate rows get WhiteSmoke while normal rows use the system Window color, which
            // gives striped rows.
            Infragistics.Win.Appearance RowAlternateAppearance = new Infragistics.Win.Appearance();
            RowAlternateAppearance.BackColor = Color.WhiteSmoke;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.RowAlternateAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.RowAppearance

            Infragistics.Win.Appearance RowAppearance = new Infragistics.Win.Appearance();
            RowAppearance.BackColor = System.Drawing.SystemColors.Window;
            RowAppearance.BorderColor = Color.Silver;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.RowAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.TemplateAddRowAppearance

            Infragistics.Win.Appearance TemplateAddRowAppearance = new Infragistics.Win.Appearance();
            TemplateAddRowAppearance.BackColor = System.Drawing.SystemColors.ControlLight;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.TemplateAddRowAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.Appearance

            // Uses system colors for the vertical gradient, so the box follows the Windows color
            // scheme.
            Infragistics.Win.Appearance GroupByBoxAppearance = new Infragistics.Win.Appearance();
            GroupByBoxAppearance.BackColor = System.Drawing.SystemColors.ActiveBorder;
            GroupByBoxAppearance.BackColor2 = System.Drawing.SystemColors.ControlDark;
            GroupByBoxAppearance.BackGradientStyle = GradientStyle.Vertical;
            GroupByBoxAppearance.BorderColor = System.Drawing.SystemColors.Window;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.Appearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance

            Infragistics.Win.Appearance BandLabelAppearance = new Infragistics.Win.Appearance();
            BandLabelAppearance.ForeColor = System.Drawing.SystemColors.GrayText;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.BandLabelAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.PromptAppearance

            Infragistics.Win.Appearance PromptAppearance = new Infragistics.Win.Appearance();
            PromptAppearance.BackColor = System.Drawing.SystemColors.ControlLightLight;
            PromptAppearance.BackColor2 = System.Drawing.SystemColors.Control;
            PromptAppearance.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            PromptAppearance.ForeColor = System.Drawing.SystemColors.GrayText;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.GroupByBox.PromptAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.ActiveCellAppearance

            // The active cell uses plain window colors rather than the highlight colors given to
            // the active row just below.
            Infragistics.Win.Appearance ActiveCellAppearance = new Infragistics.Win.Appearance();
            ActiveCellAppearance.BackColor = System.Drawing.SystemColors.Window;
            ActiveCellAppearance.ForeColor = System.Drawing.SystemColors.ControlText;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.ActiveCellAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.ActiveRowAppearance

            Infragistics.Win.Appearance ActiveRowAppearance = new Infragistics.Win.Appearance();
            ActiveRowAppearance.BackColor = System.Drawing.SystemColors.Highlight;
            ActiveRowAppearance.ForeColor = System.Drawing.SystemColors.HighlightText;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.ActiveRowAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.CardAreaAppearance

            Infragistics.Win.Appearance CardAreaAppearance = new Infragistics.Win.Appearance();
            CardAreaAppearance.BackColor = System.Drawing.SystemColors.Window;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.CardAreaAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.CellAppearance

            Infragistics.Win.Appearance CellAppearance = new Infragistics.Win.Appearance();
            CellAppearance.BorderColor = Color.Silver;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.CellAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.GroupByRowAppearance

            // Group-by rows get a horizontal gradient from Control to ControlDark, aligned to each
            // row element.
            Infragistics.Win.Appearance GroupByRowAppearance = new Infragistics.Win.Appearance();
            GroupByRowAppearance.BackColor = System.Drawing.SystemColors.Control;
            GroupByRowAppearance.BackColor2 = System.Drawing.SystemColors.ControlDark;
            GroupByRowAppearance.BackGradientAlignment = GradientAlignment.Element;
            GroupByRowAppearance.BackGradientStyle = GradientStyle.Horizontal;
            GroupByRowAppearance.BorderColor = System.Drawing.SystemColors.Window;


            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid.DisplayLayout.Override.GroupByRowAppearance

            #region Class Infragistics.Win.UltraWinGrid.UltraGrid

            // ExtendLastColumn gives any leftover width to the last column.
            this.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
            this.DisplayLayout.BorderStyle = UIElementBorderStyle.Solid;
            this.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
            this.DisplayLayout.Override.HeaderAppearance = HeaderAppearance;
            // SortMulti makes header clicks sort the rows and allows sorting by more than one
            // column.
            this.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
            this.DisplayLayout.Override.HeaderStyle = HeaderStyle.WindowsXPCommand;
            this.DisplayLayout.Override.RowAlternateAppearance = RowAlternateAppearance;
            this.DisplayLayout.Override.RowAppearance = RowAppearance;
            // Rows that fail a filter are hidden, and AllRowsInBand applies one filter across all
            // rows of a band instead of to each sibling row collection separately.
            this.DisplayLayout.Override.RowFilterAction = RowFilterAction.HideFilteredOutRows;
            this.DisplayLayout.Override.RowFilterMode = RowFilterMode.AllRowsInBand;
            // With row selectors off and CellClickAction set to RowSelect below, clicking any cell
            // selects its row; only one row can be selected, and cells and columns cannot be
            // selected.
            this.DisplayLayout.Override.RowSelectors = DefaultableBoolean.False;
            this.DisplayLayout.Override.RowSizing = RowSizing.AutoFree;
            this.DisplayLayout.Override.SelectTypeCell = SelectType.None;
            this.DisplayLayout.Override.SelectTypeCol = SelectType.None;
            this.DisplayLayout.Override.SelectTypeRow = SelectType.Single;
            this.DisplayLayout.Override.TemplateAddRowAppearance = TemplateAddRowAppearance;
            // ScrollToFill stops scrolling once the last row reaches the bottom; Immediate scrolls
            // the rows while the thumb is dragged.
            this.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToFill;
            this.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
            // Tab moves focus to the next control instead of moving between cells.
            this.DisplayLayout.TabNavigation = TabNavigation.NextControl;
            this.DisplayLayout.GroupByBox.Appearance = GroupByBoxAppearance;
            this.DisplayLayout.GroupByBox.BandLabelAppearance = BandLabelAppearance;
            this.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.DisplayLayout.GroupByBox.PromptAppearance = PromptAppearance;
            // Limiting both scroll region counts to one keeps users from splitting the grid into
            // several scrolling panes.
            this.DisplayLayout.MaxColScrollRegions = 1;
            this.DisplayLayout.MaxRowScrollRegions = 1;
            this.DisplayLayout.Override.ActiveCellAppearance = ActiveCellAppearance;
            this.DisplayLayout.Override.ActiveRowAppearance = ActiveRowAppearance;
            // Together with AllowDelete and AllowUpdate, this makes the grid read-only for users,
            // while AllowRowFiltering keeps the filtering UI available.
            this.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            this.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;
            this.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.True;
            this.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            this.DisplayLayout.Override.CardAreaAppearance = CardAreaAppearance;
            this.DisplayLayout.Override.CellAppearance = CellAppearance;
            this.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
            // Zero padding keeps rows compact; RowSizing AutoFree, set above, still fits each
            // row's height to its content.
            this.DisplayLayout.Override.CellPadding = 0;
            // Column auto-sizing considers every row in the band, not just the visible ones.
            this.DisplayLayout.Override.ColumnAutoSizeMode = ColumnAutoSizeMode.AllRowsInBand;
            this.DisplayLayout.Override.GroupByRowAppearance = GroupByRowAppearance;
            // Hidden last, after its appearances are assigned, so setting Hidden to false later
            // shows the box already styled.
            this.DisplayLayout.GroupByBox.Hidden = true;

            #endregion Class Infragistics.Win.UltraWinGrid.UltraGrid

        }

        #region Dispose
        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The container is released only on an explicit Dispose, not from a finalizer;
            // base.Dispose runs in both cases.
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

        }
        
        #endregion
    }
}
