/*
 * Shows one grid row per instrument with its exchange, last update time and detailed request
 * status. A one-second UI timer polls the store's quote statistics and feeds each entry to
 * AddOrUpdate. The store's quote event removes a row once a Delete action succeeds.
 * m_instrumentRowList maps each instrument to its row, so repeated updates change the row in place
 * instead of adding rows. Until Store is assigned, the timer ticks do nothing.
 */
using MarketManager.Data.Contribution.Controls.Grid;
using MarketManager.Data.Contribution.Controls.Interfaces;
using MarketManager.Data.Contribution.Core;
using MarketManager.Data.Contribution.Interfaces;
using MarketManager.Data.Contribution.Quotes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Xceed.Grid;
using Xceed.Grid.Viewers;

namespace MarketManager.Data.Contribution.Controls
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class QuoteStatePanel : UserControl, IContributionControl
    {
        /// <summary>
        /// Keyed by instrument alone. The same instrument reported for two exchanges shares one row
        /// and keeps the exchange seen first.
        /// </summary>
        private Dictionary<String, DataRow> m_instrumentRowList = null;

        private Timer m_refreshTimer = null;
        private IContributionStore m_contributionStore;

        private System.ComponentModel.IContainer components = null;
        private Grid.BaseGrid BaseGrid1;
        private Xceed.Grid.DataRow dataRowTemplate1;
        private Xceed.Grid.ColumnManagerRow columnManagerRow1;
        private Xceed.Grid.Column Instrument;
        private Xceed.Grid.Column Exchange;
        private Xceed.Grid.DataCell celldataRowTemplate1column1;
        private Xceed.Grid.DataCell celldataRowTemplate1column2;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column1;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column2;
        private Xceed.Grid.Column LastContributionTime;
        private Xceed.Grid.DataCell celldataRowTemplate1column11;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column11;
        private Xceed.Grid.Column State;
        private Xceed.Grid.DataCell celldataRowTemplate1column12;
        private Xceed.Grid.Column DetailedState;
        private Xceed.Grid.DataCell celldataRowTemplate1column13;
        private Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column13;
        private Xceed.Grid.VisualGridElementStyle visualGridElementStyle1;

        public QuoteStatePanel()
        {
            m_instrumentRowList = new Dictionary<string, DataRow>();

            InitializeComponent();
            // These keys must match the names given to Initialize in the designer code, or the
            // column lookup fails.
            BaseGrid1.Columns["STATE"].CellViewerManager = new StateCellViewer();
            BaseGrid1.Columns["DETAILEDSTATE"].CellViewerManager = new DetailedStateCellViewer();
            
            // A Windows Forms timer raises Tick on the UI thread, so grid updates from polling
            // need no marshalling. It starts at construction, before any store is set, which is
            // why the tick handler checks for null.
            m_refreshTimer = new Timer();
            m_refreshTimer.Interval = 1000;
            m_refreshTimer.Tick += new EventHandler(m_refreshTimer_Tick);
            m_refreshTimer.Enabled = true;
        }

        void m_refreshTimer_Tick(object sender, EventArgs e)
        {
            if (m_contributionStore != null)
            {
                foreach (ContributionRequestStatistic stat in m_contributionStore.GetQuoteStatistics())
                {
                    AddOrUpdate(stat.Instrument, stat.Exchange, stat.LastUpdate, stat.RequestStatus);
                }
            }

        }



        /// <summary>
        /// For a new instrument, fills every visible cell, commits the row with EndEdit and only
        /// then records it in the map. For a known instrument, only TIME and DETAILEDSTATE change.
        /// The status is stored as its int value, e.g. RequestStatusType.Stale becomes 3.
        /// </summary>
        public void AddOrUpdate(string instrument, string exchange, DateTime time, RequestStatusType requestStatus)
        {
            DataRow foundRow = null;

            if (!m_instrumentRowList.TryGetValue(instrument, out foundRow))
            {
                foundRow = BaseGrid1.DataRows.AddNew();
                foundRow.Cells["INSTRUMENT"].Value = instrument;
                foundRow.Cells["EXCHANGE"].Value = exchange;
                foundRow.Cells["TIME"].Value = time;
                foundRow.Cells["DETAILEDSTATE"].Value = (int)requestStatus;

                foundRow.EndEdit();

                m_instrumentRowList.Add(instrument, foundRow);

            }
            else
            {
                foundRow.Cells["TIME"].Value = time;
                foundRow.Cells["DETAILEDSTATE"].Value = (int)requestStatus;
                foundRow.EndEdit();
            }
        }

        /// <summary>
        /// Removes the entry from the map and the row from the grid together, keeping both in step;
        /// an unknown instrument is ignored.
        /// </summary>
        private void Delete(string instrument)
        {
            DataRow foundRow = null;

            if (m_instrumentRowList.TryGetValue(instrument, out foundRow))
            {
                m_instrumentRowList.Remove(instrument);
                BaseGrid1.DataRows.Remove(foundRow);

            }
            
          

        }




        public IContributionStore Store
        {

            get
            {

                return m_contributionStore;

            }

            // Removing before adding keeps a single subscription when the same store is assigned
            // twice. Removing a handler through a new delegate works because delegates compare by
            // target and method.
            set
            {

                m_contributionStore = value;
                if (value != null)
                {
                    m_contributionStore.ContributionQuoteEvent -= new EventHandler<ContributionQuoteCacheEventArgs>(m_contributionStore_ContributionQuoteEvent);
                    m_contributionStore.ContributionQuoteEvent += new EventHandler<ContributionQuoteCacheEventArgs>(m_contributionStore_ContributionQuoteEvent);
                }
            }
        }

        void m_contributionStore_ContributionQuoteEvent(object sender, ContributionQuoteCacheEventArgs e)
        {
            // Only a successful Delete removes the row; TryDelete and failed deletes leave it in
            // place.
            if (e.Result.ActionType == ContributionActionType.Delete && e.Result.Success)
            {
                Delete(e.Instrument);

            }
        }

        /// <summary>
        /// Stops and disposes the polling timer and detaches from the store's event, so the store
        /// no longer calls into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (m_refreshTimer != null)
            {
                m_refreshTimer.Stop();
                m_refreshTimer.Dispose();

            }

            if (m_contributionStore != null)
            {
                m_contributionStore.ContributionQuoteEvent -= new EventHandler<ContributionQuoteCacheEventArgs>(m_contributionStore_ContributionQuoteEvent);
                
            }

            base.Dispose(disposing);
        }

		#region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Xceed.Grid.ColumnManagerCell cellcolumnManagerRow1column12;
            Xceed.Grid.GradientMap gradientMap1 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop1 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop2 = new Xceed.Grid.GradientStop();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuoteStatePanel));
            Xceed.Grid.GradientMap gradientMap2 = new Xceed.Grid.GradientMap();
            Xceed.Grid.GradientStop gradientStop3 = new Xceed.Grid.GradientStop();
            Xceed.Grid.GradientStop gradientStop4 = new Xceed.Grid.GradientStop();
            this.BaseGrid1 = new Grid.BaseGrid();
            this.Instrument = new Xceed.Grid.Column();
            this.Exchange = new Xceed.Grid.Column();
            this.LastContributionTime = new Xceed.Grid.Column();
            this.State = new Xceed.Grid.Column();
            this.DetailedState = new Xceed.Grid.Column();
            this.dataRowTemplate1 = new Xceed.Grid.DataRow();
            this.celldataRowTemplate1column1 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column2 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column11 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column12 = new Xceed.Grid.DataCell();
            this.celldataRowTemplate1column13 = new Xceed.Grid.DataCell();
            this.visualGridElementStyle1 = new Xceed.Grid.VisualGridElementStyle();
            this.columnManagerRow1 = new Xceed.Grid.ColumnManagerRow();
            this.cellcolumnManagerRow1column1 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column2 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column11 = new Xceed.Grid.ColumnManagerCell();
            this.cellcolumnManagerRow1column13 = new Xceed.Grid.ColumnManagerCell();
            cellcolumnManagerRow1column12 = new Xceed.Grid.ColumnManagerCell();
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).BeginInit();
            this.SuspendLayout();
            // 
            // cellcolumnManagerRow1column12
            // 
            cellcolumnManagerRow1column12.Initialize("STATE");
            // 
            // BaseGrid1
            // 
            this.BaseGrid1.ClipCurrentCellSelection = false;
            this.BaseGrid1.Columns.Add(this.Instrument);
            this.BaseGrid1.Columns.Add(this.Exchange);
            this.BaseGrid1.Columns.Add(this.LastContributionTime);
            this.BaseGrid1.Columns.Add(this.State);
            this.BaseGrid1.Columns.Add(this.DetailedState);
            this.BaseGrid1.DataRowTemplate = this.dataRowTemplate1;
            this.BaseGrid1.DataRowTemplateStyles.Add(this.visualGridElementStyle1);
            resources.ApplyResources(this.BaseGrid1, "BaseGrid1");
            this.BaseGrid1.ErrorVisualStyle.OverrideUIStyle = false;
            this.BaseGrid1.FixedHeaderRows.Add(this.columnManagerRow1);
            this.BaseGrid1.GridLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(224)))), ((int)(((byte)(227)))));
            this.BaseGrid1.InactiveSelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(229)))), ((int)(((byte)(229)))));
            this.BaseGrid1.InactiveSelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.BaseGrid1.InactiveSelectionVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.Name = "BaseGrid1";
            this.BaseGrid1.OverrideUIStyle = false;
            this.BaseGrid1.ReadOnly = true;
            gradientMap1.GradientMode = Xceed.UI.GradientMode.Vertical;
            gradientStop1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop1.Offset = 0D;
            gradientStop2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(194)))), ((int)(((byte)(200)))));
            gradientStop2.Offset = 1D;
            gradientMap1.GradientStops.Add(gradientStop1);
            gradientMap1.GradientStops.Add(gradientStop2);
            this.BaseGrid1.RowSelectorPane.GradientMap = gradientMap1;
            this.BaseGrid1.RowSelectorPane.HotVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.RowSelectorPane.OverrideUIStyle = true;
            this.BaseGrid1.SelectionVisualStyle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(167)))), ((int)(((byte)(205)))), ((int)(((byte)(240)))));
            this.BaseGrid1.SelectionVisualStyle.ForeColor = System.Drawing.Color.Black;
            this.BaseGrid1.SelectionVisualStyle.OverrideUIStyle = true;
            this.BaseGrid1.ShowFocusRectangle = false;
            // 
            // Instrument
            // 
            this.Instrument.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.Instrument, "Instrument");
            this.Instrument.Initialize("INSTRUMENT", typeof(string));
            // 
            // Exchange
            // 
            this.Exchange.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.Exchange, "Exchange");
            this.Exchange.Initialize("EXCHANGE", typeof(string));
            // 
            // LastContributionTime
            // 
            this.LastContributionTime.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.LastContributionTime, "LastContributionTime");
            this.LastContributionTime.Initialize("TIME", typeof(System.DateTime));
            // 
            // State
            // 
            this.State.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.State, "State");
            this.State.Visible = false;
            this.State.Initialize("STATE", typeof(int));
            // 
            // DetailedState
            // 
            this.DetailedState.SortDirection = Xceed.Grid.SortDirection.None;
            resources.ApplyResources(this.DetailedState, "DetailedState");
            this.DetailedState.Initialize("DETAILEDSTATE", typeof(int));
            // 
            // dataRowTemplate1
            // 
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column1);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column2);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column11);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column12);
            this.dataRowTemplate1.Cells.Add(this.celldataRowTemplate1column13);
            this.celldataRowTemplate1column1.Initialize("INSTRUMENT");
            this.celldataRowTemplate1column2.Initialize("EXCHANGE");
            resources.ApplyResources(this.celldataRowTemplate1column11, "celldataRowTemplate1column11");
            this.celldataRowTemplate1column11.Initialize("TIME");
            this.celldataRowTemplate1column12.Initialize("STATE");
            this.celldataRowTemplate1column13.Initialize("DETAILEDSTATE");
            // 
            // visualGridElementStyle1
            // 
            this.visualGridElementStyle1.HotVisualStyle.OverrideUIStyle = true;
            this.visualGridElementStyle1.OverrideUIStyle = false;
            // 
            // columnManagerRow1
            // 
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column1);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column2);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column11);
            this.columnManagerRow1.Cells.Add(cellcolumnManagerRow1column12);
            this.columnManagerRow1.Cells.Add(this.cellcolumnManagerRow1column13);
            gradientStop3.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            gradientStop3.Offset = 0D;
            gradientStop4.Color = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(215)))), ((int)(((byte)(219)))));
            gradientStop4.Offset = 1D;
            gradientMap2.GradientStops.Add(gradientStop3);
            gradientMap2.GradientStops.Add(gradientStop4);
            this.columnManagerRow1.GradientMap = gradientMap2;
            this.columnManagerRow1.HotVisualStyle.OverrideUIStyle = false;
            this.columnManagerRow1.OverrideUIStyle = true;
            this.cellcolumnManagerRow1column1.Initialize("INSTRUMENT");
            this.cellcolumnManagerRow1column2.Initialize("EXCHANGE");
            this.cellcolumnManagerRow1column11.Initialize("TIME");
            this.cellcolumnManagerRow1column13.Initialize("DETAILEDSTATE");
            // 
            // QuoteStatePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BaseGrid1);
            this.Name = "QuoteStatePanel";
            ((System.ComponentModel.ISupportInitialize)(this.BaseGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataRowTemplate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.columnManagerRow1)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

	}
}
