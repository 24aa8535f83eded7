/*
 * A read-only quote panel that shows capital market favourite lists, with serializable settings
 * for its window. ProcessInstrumentsReceived clears the grid, builds the columns on first use, and
 * then writes each non-empty list as an optional title text row followed by its instrument rows.
 * It tags each instrument row from cached fields with quote availability and a product-information
 * link. Columns cannot be sorted or edited, and the column popup hides its style and highlight
 * entries. CapitalMarketFavoritesProperties holds the saved column list, the window's
 * ControlProperties and grid options.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Collections;
using Infragistics.Win.UltraWinToolbars;
using MarketManager.Data.Fields;
using MarketManager.Data;
using MarketManager.Ui;
using MarketManager.Ui.Scrolling;
using static MarketManager.Ui.Tools.ToolbarsHelper;
using MarketManager.Ui.Quotelist.CellViewer;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Quotelist.Rows;
using MarketManager.Ui.Look;
using System.ComponentModel;
using MarketManager.Ui.Quotelist.Style;
using MarketManager.Ui.Quotelist.CapitalMarketFavorites.Look;
using MarketManager.Data.Web.XmlInterface;
using MarketManager.Data.Search.SearchServer;
using MarketManager.Core;

namespace MarketManager.Ui.Quotelist.CapitalMarketFavorites
{
    public class CapitalMarketFavoritesPanel : QuotePanel, IControlType
    {
        private const string headingName = "CapitalMarketFavorites";
        private const string popupMenuKey = "PM_CAPITAL_MARKET_FAVORITES";
        /// <summary>
        /// The saved column layout passed in by the constructor; an empty list means the columns
        /// come from the named heading instead.
        /// </summary>
        private List<QuotelistColumnProperty> columns = new List<QuotelistColumnProperty>();

        public CapitalMarketFavoritesPanel(List<QuotelistColumnProperty> columns)
            : base()
        {
            this.columns = columns;
            base.CanTextRowBeEnabled = true;
        }

        /// <summary>
        /// Called only when the grid has no columns yet, so the column source is chosen once per
        /// empty grid. Every resulting column is made read-only, and manual row add, delete, move
        /// and drag-drop are turned off.
        /// </summary>
        private void CreateColumns()
        {
            if (columns.Count == 0)
                CreateColumnsFromHeading(headingName, true);
            else
                CreateColumnsFromColumnList(columns, true);

            foreach (Xceed.Grid.Column c in this.GridControl.Columns)
            {
                c.ReadOnly = true;
            }

            canManualAddRows = false;
            CanManualDeleteRows = false;
            CanMoveRows = false;
            CanDragDrop = false;
            PopupMenuKey = popupMenuKey;
        }

        public override string PopupColumnMenuKey
        {
            get { return "PM_COLUMN_CAPITAL_MARKET_FAVORITES"; }
        }

        /// <summary>
        /// Every column added through the panel is marked unsortable, so rows keep the order
        /// ProcessInstrumentsReceived gives them, with each title above its instruments.
        /// </summary>
        public override QuoteListColumn AddColumn(string fieldID, int index)
        {
            QuoteListColumn column = base.AddColumn(fieldID, index);
            column.CanBeSorted = false;
            return column;
        }
        
        /// <summary>
        /// The base handler runs first. For the column popup, the Exists checks let menus that lack
        /// COLUMN_STYLE or HIGHLIGHT_COLUMN pass through unchanged.
        /// </summary>
        public override void BeforeToolDropdown(BeforeToolDropdownEventArgs e)
        {                       
            base.BeforeToolDropdown(e);
            if (e.Tool.Key == "PM_QUOTELIST_COLUMN")
            {             
               if ((e.Tool as PopupMenuTool).Tools.Exists("COLUMN_STYLE"))
               {
                   (e.Tool as PopupMenuTool).Tools["COLUMN_STYLE"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False; 
               }
               if ((e.Tool as PopupMenuTool).Tools.Exists("HIGHLIGHT_COLUMN"))
               {
                   (e.Tool as PopupMenuTool).Tools["HIGHLIGHT_COLUMN"].InstanceProps.Visible = Infragistics.Win.DefaultableBoolean.False;
               }
            }
        }  
               
        private void StartRequest()
        {
            
        }

        /// <summary>
        /// offset is the next free row index. Example: list 1 has a title and 3 instruments, so the
        /// title goes at row 0, the instruments at rows 1 to 3, and offset becomes 4. List 2 has no
        /// title and 2 instruments, so they fill rows 4 and 5 and offset becomes 6. A list with
        /// null or no instruments is skipped, title included.
        /// </summary>
        internal void ProcessInstrumentsReceived(List<CapitalMarketFavoritesElement> lists)
        {
            DeleteAllRows();
            DeleteInitialRowList();
            
            if (this.GridControl.Columns.Count == 0)
            {
                CreateColumns();
            }

            int offset = 0;

            foreach (CapitalMarketFavoritesElement l in lists)
            {
                if (l.Instruments != null && l.Instruments.Count > 0 )
                {
                    if (l.HasTitle)
                    {
                        InsertTextRow(offset, l.Title);
                        // The title row is made read-only as well, matching the read-only value
                        // columns.
                        this.GridControl.HeaderRows[offset].ReadOnly = true;
                        offset++;
                    }

                    FieldLists cmf = new FieldLists();

                    foreach (string i in l.Instruments)
                    {
                        cmf.Add(i);
                    }

                    // The instruments are inserted at offset, directly after their title row.
                    AddFromFieldList(cmf, offset);

                    // end covers exactly the rows just added, so the loop below tags only this
                    // list's instruments.
                    int end = offset + cmf.Instruments.Length;

                    for (int i = offset; i < end; i++)
                    {
                        // Rows that are not QuotelistValueRow, such as title text rows, are
                        // skipped.
                        QuotelistValueRow r = this.GridControl.HeaderRows[i] as QuotelistValueRow;
                        if (r != null)
                        {
                            // Available only when the cached field is exactly "1"; a missing or
                            // invalid field gives "" and so false.
                            r.InstrumentAvailable = GetValueFromField(r.Instrument, "OffertenSearch_HasQuotedata") == "1";
                            string pibUrl = GetValueFromField(r.Instrument, "OffertenSearch_pibUrl");
                            // The link and its title are attached only when a URL exists, and the
                            // URL host is rewritten through UrlManager first.
                            if (!string.IsNullOrEmpty(pibUrl))
                            {
                                r.AddParameter(PibCellViewer_CapitalMarketFavorites.PibUrlKey, AppUtils.UrlManager.TranslateUrlHost(pibUrl));
                                r.AddParameter("PibTitle", GetValueFromField(r.Instrument, "OffertenSearch_bezeichnung"));
                            }
                        }
                    }

                    offset = end;
                }
            }
            
        }
        /// <summary>
        /// Reads one field of one instrument from the field cache and returns its text, or "" when
        /// the field is absent or has no valid value.
        /// </summary>
        private string GetValueFromField(string instrument, string id)
        {
            Field field = Fields.FieldServer.FieldCache[instrument, id];
            if (field != null && field.HasValidValue)
            {
                return field.ToString();
            }
            return "";
        }

        public void LoadData(RequestParametersBase request)
        {
        }        

        public override ControlType ControlType
        {
            get { return ControlType.CapitalMarketFavoritesPanel; }
        }
    }

    #region serialization

    /// <summary>
    /// Saved state of a favourites window: column layout, bounds and scroll positions, and grid
    /// options.
    /// </summary>
    [Serializable]
    public class CapitalMarketFavoritesProperties : SerializablePropertiesWithStyle<CapitalMarketFavoritesContentAppearance, EmptyConfigAppearance, CapitalMarketFavoritesStyle>, ICloneable
    {
        private ControlProperties controlProperties = new ControlProperties();

        /// <summary>The window's bounds and scroll positions, saved with it.</summary>
        public ControlProperties ControlProperties
        {
            get { return controlProperties; }
            set { controlProperties = value; }
        }

        private List<QuotelistColumnProperty> columnList = null;

        //Serialized variables
        private bool gridVisible = true;
        private bool columnHeaderFix = true;
        private bool headerBoxFix = false;
        private bool alternateRowsColored = true;
        private bool optimizeRowHeight = false;
        private int sortTimerInterval = 30;

        /// <summary>
        /// Starts with an empty column list, which makes the panel build its columns from the
        /// heading.
        /// </summary>
        public CapitalMarketFavoritesProperties() : base()
        {
            columnList = new List<QuotelistColumnProperty>();
        }

        public List<QuotelistColumnProperty> ColumnList
        {

            get { return columnList; }
            set { columnList = value; }
        }


        public void OnDeserializationCompleted()
        {
        }

    
        /// <summary>
        /// The copy gets new ControlProperties with the bounds, container properties and scroll
        /// positions of this instance. The column list and grid options keep the constructor
        /// defaults.
        /// </summary>
        public CapitalMarketFavoritesProperties Clone()
        {
            CapitalMarketFavoritesProperties p = new CapitalMarketFavoritesProperties();

            if (this != null)
            {
                p.ControlProperties = new ControlProperties();

                p.ControlProperties.Bounds = this.ControlProperties.Bounds;
                p.ControlProperties.ContainerProperties = this.ControlProperties.ContainerProperties;
                p.ControlProperties.HorizontalScrollPosition = this.ControlProperties.HorizontalScrollPosition;
                p.ControlProperties.VerticalScrollPosition = this.ControlProperties.VerticalScrollPosition;
            }

            return p;
        }

        #region ICloneable Members

        /// <summary>
        /// The untyped ICloneable entry point returns the typed Clone result.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        public bool GridVisible
        {
            get { return gridVisible; }
            set { gridVisible = value; }
        }

        public bool ColumnHeaderFix
        {
            get { return columnHeaderFix; }
            set { columnHeaderFix = value; }
        }

        public bool HeaderBoxFix
        {
            get { return headerBoxFix; }
            set { headerBoxFix = value; }
        }

        public bool AlternateRowsColored
        {
            get { return alternateRowsColored; }
            set { alternateRowsColored = value; }
        }

        public bool OptimizeRowHeight
        {
            get { return optimizeRowHeight; }
            set { optimizeRowHeight = value; }
        }

        public int SortTimerInterval
        {
            get { return sortTimerInterval; }
            set { sortTimerInterval = value; }
        }


        #endregion
    }
    #endregion
}
