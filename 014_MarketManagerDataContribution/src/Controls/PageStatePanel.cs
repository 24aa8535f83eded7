using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Xceed.Grid;

using Infragistics.Win.Misc;
using System.Drawing;

namespace MarketManager.Data.Contribution.Controls
{
    /// <summary>
    /// This control displays the state of all loaded
    /// pages.
    /// </summary>
    public partial class PageStatePanel : UserControl
    {
        #region Private Members
        /// <summary>
        /// Fast lookup of data-row objects.
        /// </summary>
        private Dictionary<string, DataRow> m_pageRowList;

        /// <summary>
        /// Write the page location to the form.
        /// </summary>
        private bool m_showLocation;
        #endregion

        /// <summary>
        /// User Control
        /// </summary>
        public PageStatePanel()
        {
            // Call the standard InitializeComponent() routine...
            InitializeComponent();

            // Create our file-row KVP list...
            m_pageRowList = new Dictionary<string, DataRow>();

            // The designer already sets this, but it is applied again so the LightGray selection
            // colour always wins over the UI styler.
            PageGrid.SelectionVisualStyle.OverrideUIStyle = true;
        }

        /// <summary>
        /// Include the page location in the list.
        /// </summary>
        public bool ShowLocation
        {
            get
            {
                return m_showLocation;
            }
            set
            {
                // Save the setting..
                m_showLocation = value;

                if (PageGrid != null)
                {
                    // The setter shows or hides the column at once. The getter returns only the
                    // stored flag, which is false until the setter first runs, whatever visibility
                    // the designer resources gave the column.
                    PageGrid.Columns[PageLocation.FieldName].Visible = value;
                }
            }
        }

        #region Event Interface        
        /// <summary>
        /// Event to relay file-contribution request.
        /// </summary>
        public event EventHandler<PageContributionRequestEventArgs> PageContributionRequest;

        /// <summary>
        /// Event to relay File-Path double-click request.
        /// </summary>
        public event EventHandler<RowDoubleClickEventArgs> RowDoubleClick;
        #endregion

        #region Public Interface
        /// <summary>
        /// Rows are keyed by PageId using the default case-sensitive comparer, so "ABC" and "abc"
        /// get separate rows. A null PageId throws from TryGetValue. An update never rewrites
        /// PageId or the location cell, so the location shown is the one from the first add. Every
        /// call refits all column widths.
        /// </summary>
        public void AddOrUpdate(PageStateItem pageItem)
        {
            DataRow pageRow = null;

            // If the page doesn't exist then add an new
            // item - else update it...
            if ( m_pageRowList.TryGetValue(pageItem.PageId, out pageRow) == false )
            {
                // A new row is only committed by EndEdit. Its reference goes into the lookup after
                // that, so the lookup only holds committed rows.
                pageRow = PageGrid.DataRows.AddNew();

                // Add the page id...
                pageRow.Cells[PageId.FieldName].Value = pageItem.PageId;

                // Add the last checktime...
                pageRow.Cells[Checktime.FieldName].Value = pageItem.LastCheckTime;

                // Add the frequency...
                pageRow.Cells[Frequency.FieldName].Value = pageItem.UpdateFrequency;

                // And the last contribution time...
                pageRow.Cells[ContributionTime.FieldName].Value = pageItem.LastContributionTime;

                // And the location of the Frequency formula...
                pageRow.Cells[PageLocation.FieldName].Value = pageItem.FormulaLocation;

                // Error description / Message...
                pageRow.Cells[Message.FieldName].Value = pageItem.ErrorDescription;

                // Color the row as required...
                this.SetDataRowColors(pageItem, pageRow);

                // End the edit of the row...
                pageRow.EndEdit();

                // Save the new data-row reference...
                m_pageRowList.Add(pageItem.PageId, pageRow);
            }
            else
            {
                // Update the last checktime...
                pageRow.Cells[Checktime.FieldName].Value = pageItem.LastCheckTime;

                // Add the frequency...
                pageRow.Cells[Frequency.FieldName].Value = pageItem.UpdateFrequency;

                // And the last contribution time...
                pageRow.Cells[ContributionTime.FieldName].Value = pageItem.LastContributionTime;

                // Error description / Message...
                pageRow.Cells[Message.FieldName].Value = pageItem.ErrorDescription;

                // Color the row as required...
                this.SetDataRowColors(pageItem, pageRow);

                // End the edit of the row...
                pageRow.EndEdit();
            }

            // Fit all columns...
            foreach (Column gridCol in PageGrid.Columns)
            {
                // Set the width...
                gridCol.Width = gridCol.GetFittedWidth();
            }
        }

        /// <summary>
        /// Set the row colors for valid / invalid items.
        /// </summary>
        /// <param name="pageItem"></param>
        private void SetDataRowColors(PageStateItem pageItem, DataRow dataRow)
        {
            // Switch on the UIStyler...
            dataRow.OverrideUIStyle = true;

            // OverrideUIStyle must already be true at this point, or these colours are ignored in
            // favour of the styler. Both branches set both colours, so a row that changes validity
            // on update is repainted correctly.
            if (!pageItem.IsValid)
            {
                dataRow.ForeColor = Color.Black;
                dataRow.BackColor = Color.Red;

                return;
            }

            dataRow.ForeColor = Color.Black;
            dataRow.BackColor = Color.White;
        }

        /// <summary>
        /// Remove the item specified...
        /// </summary>
        /// <param name="pageId"></param>
        public void Remove(string pageId)
        {
            // An id that isn't in the lookup is ignored. A null id throws.
            DataRow pageRow = null;

            if (m_pageRowList.TryGetValue(pageId, out pageRow))
            {
                // The lookup entry is dropped with the row, so a later AddOrUpdate for this id
                // creates a fresh row.
                m_pageRowList.Remove(pageId);

                PageGrid.DataRows.Remove(pageRow);
            }
        }
        #endregion

        /// <summary>
        /// Fires the file contribution request.
        /// </summary>
        private void B_CONTRIBUTE_SELECTED_PAGES_Click(object sender, EventArgs e)
        {
            // Create a list...
            var pageList = new List<string>();

            // Add to the contribution page-list...
            foreach (DataRow selectedRow in PageGrid.SelectedRows)
            {
                // Only DataRow entries are expected. The foreach cast throws on any other row
                // type, and null entries are skipped.
                if (selectedRow != null)
                {
                    // A row whose page-id cell holds null throws here.
                    var pageId = selectedRow.Cells[PageId.FieldName].Value.ToString();

                    pageList.Add(pageId);
                }
            }

            // Nothing is raised when no handler is attached or nothing is selected.
            if (PageContributionRequest != null && pageList.Count > 0)
            {
                PageContributionRequest(this, new PageContributionRequestEventArgs(pageList));
            }
        }

        /// <summary>
        /// Fires the row double-click event...
        /// </summary>
        private void PageGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Make sure we have a selectable item...
            if (PageGrid.SelectedRows.Count > 0)
            {
                // Get the data-row...
                if ((PageGrid.SelectedRows[0] as DataRow) is DataRow pageRow)
                {
                    // The id comes from the first selected row, not from the row under the mouse
                    // pointer.
                    var pageId = pageRow.Cells[PageId.FieldName].Value.ToString();

                    // Fire the double click...
                    if( RowDoubleClick != null )
                    {
                        RowDoubleClick(this, new RowDoubleClickEventArgs(pageId));
                    }
                }
            }
        }

        /// <summary>
        /// Write the list of duplicate items to the list...
        /// </summary>
        /// <param name="pageList">The list of duplciates to add to the lsit</param>
        public void SetDuplicates(List<PageStateItem> pageList)
        {
            // The whole duplicate list is replaced on each call. These rows are not tracked in the
            // page lookup, and a null list throws.
            PageDuplicateGrid.DataRows.Clear();

            foreach( var pageItem in pageList )
            {
                var gridRow = PageDuplicateGrid.DataRows.AddNew();

                gridRow.Cells[DuplicatePageId.FieldName].Value = pageItem.PageId;
                gridRow.Cells[DuplicateLocation.FieldName].Value = pageItem.FormulaLocation;

                gridRow.EndEdit();
            }

            // Fit all columns...
            foreach (Column gridCol in PageGrid.Columns)
            {
                // Set the width...
                gridCol.Width = gridCol.GetFittedWidth();
            }
        }

        /// <summary>
        /// Raises the same RowDoubleClick event as the page grid, but takes the id from the
        /// duplicate page-id column.
        /// </summary>
        private void PageDuplicateGrid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Make sure we have a selectable item...
            if (PageDuplicateGrid.SelectedRows.Count > 0)
            {
                // Get the data-row...
                if ((PageDuplicateGrid.SelectedRows[0] as DataRow) is DataRow pageRow)
                {
                    var pageId = pageRow.Cells[DuplicatePageId.FieldName].Value.ToString();

                    // Fire the double click...
                    if (RowDoubleClick != null)
                    {
                        RowDoubleClick(this, new RowDoubleClickEventArgs(pageId));
                    }
                }
            }
        }

        private void PageGrid_AddingDataRow(object sender, AddingDataRowEventArgs e)
        {

        }

        #region Event Classes
        /// <summary>
        /// Represents a set of event args
        /// </summary>
        public class PageContributionRequestEventArgs : EventArgs
        {
            private List<string> m_Pages;

            public List<string> Pages
            {
                get
                {
                    return m_Pages;
                }
            }

            public PageContributionRequestEventArgs(List<string> pages)
            {
                // The list is copied, so later changes to the caller's list don't reach the
                // handlers. Pages returns this same copy, so a handler that changes it changes
                // what later handlers see.
                m_Pages = new List<string>(pages);
            }
        }

        /// <summary>
        /// Represents the event args for the double-click
        /// event...
        /// </summary>
        public class RowDoubleClickEventArgs : EventArgs
        {
            private string m_pageId;

            public string PageId
            {
                get
                {
                    return m_pageId;
                }
            }

            public RowDoubleClickEventArgs(string pageId)
            {
                m_pageId = pageId;
            }
        }
        #endregion

        #region Public Classes - For returning page state...
        /// <summary>
        /// The page item class
        /// </summary>
        public class PageStateItem
        {
            #region DataMembers
            private string m_PageId;
            /// <summary>
            /// An unset time stays DateTime.MinValue and is written to the grid as that value.
            /// </summary>
            private DateTime m_lastCheckTime;
            private string m_updateFrequency;
            private DateTime m_lastContributionTime;
            private string m_formulaLocation;
            /// <summary>
            /// This defaults to false, so an item whose flag is never set is shown with a red row.
            /// </summary>
            private bool m_IsValid;
            private string m_ErrorDescription;
            #endregion

            /// <summary>
            /// The page id...
            /// </summary>
            public string PageId
            {
                get
                {
                    return m_PageId;
                }
                set
                {
                    m_PageId = value;
                }
            }

            /// <summary>
            /// The last check that page information was updated...
            /// </summary>
            public DateTime LastCheckTime
            {
                get
                {
                    return m_lastCheckTime;
                }
                set
                {
                    m_lastCheckTime = value;
                }
            }

            /// <summary>
            /// The frequency for page updates...
            /// </summary>
            public string UpdateFrequency
            {
                get
                {
                    return m_updateFrequency;
                }
                set
                {
                    m_updateFrequency = value;
                }
            }

            /// <summary>
            /// The last time the entire page was updated...
            /// </summary>
            public DateTime LastContributionTime
            {
                get
                {
                    return m_lastContributionTime;
                }
                set
                {
                    m_lastContributionTime = value;
                }
            }

            /// <summary>
            /// The location on the file system the the page...
            /// </summary>
            public string FormulaLocation
            {
                get
                {
                    return m_formulaLocation;
                }
                set
                {
                    m_formulaLocation = value;
                }
            }

            /// <summary>
            /// Whether the current page has the Frequency formula setting...
            /// </summary>
            public bool IsValid
            {
                get
                {
                    return m_IsValid;
                }
                set
                {
                    m_IsValid = value;
                }
            }

            /// <summary>
            /// Any error associated with THIS page item...
            /// </summary>
            public string ErrorDescription
            {
                get
                {
                    return m_ErrorDescription;
                }
                set
                {
                    m_ErrorDescription = value;
                }
            }
        };
        #endregion
    }
}
