/*
 * A read-only quote grid that lists the instruments behind a set of Reuters RICs inside the
 * Reuters view. The constructor turns off editing, adding, deleting, moving, sorting, highlighting
 * and selection events. Setting Rics resolves each RIC to an instrument and loads those rows.
 * LoadHeader builds the columns from the REUTERS heading. As an IReutersSubControl it takes
 * appearance updates from the host, exposes its first report object and gives no clipboard text.
 */
namespace MarketManager.Ui.Reuters.Controls
{
    #region Using Directives

    using System;
    using System.Windows.Forms;

    using MarketManager.Core;
    using MarketManager.Data;
    using MarketManager.Data.Fields;
    using MarketManager.Ui.Look;
    using MarketManager.Ui.Look.Controls;
    using MarketManager.Ui.Quotelist;
    using MarketManager.Ui.Quotelist.Cells;
    using MarketManager.Ui.Reporting;

    #endregion Using Directives

    public class ReutersQuoteControl : QuotePanel, IReutersSubControl
    {
        #region Fields

        private ReutersControl reutersControl = null;
        private string[] rics = null;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Rows come only from Rics, so the grid is made read-only and keeps the order it is given.
        /// </summary>
        public ReutersQuoteControl()
        {
           
            this.PreventDBSymbolCellEditing = true;
            this.SymbolKeyIsUpperCasing = false;
            this.canManualAddRows = false;
            this.CanManualDeleteRows = false;
            this.CanMoveRows = false;
            this.AutoSortGrid = false;
            this.CanTextRowBeEnabled = true;
            this.CanSplitterRowBeEnabled = true;

            ((ThemeXceedGrid)this.GridControl).CanHighlight = false;
            this.GridControl.CanSelectedRowsEventSend = false;
        }

        #endregion Constructor

        #region Properties

        internal ReutersControl ReutersControl
        {
            get { return this.reutersControl; }
            set { this.reutersControl = value; }
        }

        /// <summary>
        /// Each RIC is resolved through FieldServer.GetInstrumentFromRic, in array order. A null
        /// array passes an empty list to AddFromFieldList. For example, two RICs give a two-entry
        /// FieldLists.
        /// </summary>
        public string[] Rics
        {
            get { return this.rics; }
            set
            {
                this.rics = value;

                FieldLists symbols = new FieldLists();

                if (this.rics != null)
                {
                    foreach (string ric in this.rics)
                    {
                        symbols.Add(FieldServer.GetInstrumentFromRic(ric));
                    }
                }

                this.AddFromFieldList(symbols);
            }

        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Drags are refused, so no instruments can be dropped into the grid.
        /// </summary>
        protected override void GridDragEnter(DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Left empty so a drop does nothing.
        /// </summary>
        protected override void GridDragDrop(DragEventArgs e)
        {
        }

        protected override void OnCellDoubledClicked(CellClickedEventArgs e)
        {
            base.OnCellDoubledClicked(e);
            // Set after the base handler has run, so the double-click is marked as handled for
            // later handlers.
            e.Handled = true;
        }

        public void LoadHeader()
        {
            // The grid is cleared before the columns are built, so columns from an earlier load
            // are not kept.
            try
            {
                this.ClearGrid();
                string reutersHeader = "REUTERS";

                AppUtils.Logger.Info("ReutersQuoteControl: Header '" + reutersHeader + "' werden geladen.");

                this.CreateColumnsFromHeading(reutersHeader, false);
            }
            catch (Exception ex)
            {
                // Failures are logged at Info level and swallowed, so the grid can stay empty
                // without any error being shown.
                AppUtils.Logger.Info("ReutersQuoteControl: Fehler beim Laden der Header: " + ex.Message);
            }
        }
        #endregion Methods

        #region IReutersSubControl Members

        /// <summary>
        /// Explicit implementation backed by the same field as the internal property, so both
        /// always agree.
        /// </summary>
        ReutersControl IReutersSubControl.ReutersControl
        {
            get { return this.reutersControl; }
            set { this.reutersControl = value; }
        }

        public string ClipBoardText
        {
            // Gives an empty string, never null, so callers can use the text without a null check.
            get { return String.Empty; }
        }

        public void AppearanceChanged(IContentAppearance contentAppearance)
        {
            this.ContentAppearance = contentAppearance;
        }

        /// <summary>
        /// Returns only the first report object, or null when there are none.
        /// </summary>
        IReportObject IReutersSubControl.GetReportObject()
        {
            IReportObject[] objects = this.GetReportObjects();
            if (objects != null && objects.Length > 0)
            {
                return objects[0];
            }
            return null;
        }

        #endregion IReutersSubControl Members
    }
}
