/*
 * Holds the sort settings for search results and provides the grid-hosting control that shows
 * them. SortInfo pairs a search type name with a grid column and derives a field name from the
 * column's FieldID. It also seeds a SearchResultCache with a descending date sort for the analysis
 * search and null entries for inner tabs. SearchResultControl only sets a white background and its
 * size, and adds guarded disposal to its SearchResultGridContainer base.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using MarketManager.Core;
using MarketManager.Ui.SearchResultGrid;
using MarketManager.Ui.Quotelist.Columns;
using MarketManager.Ui.Quotelist;

namespace MarketManager.Ui.Search.SearchResult
{
    public class SortInfo
    {
        private string searchType;
        private QuoteListColumn column;

        public SortInfo(string searchType, QuoteListColumn column)
        {
            this.searchType = searchType;
            this.column = column;
        }

        public string SearchType
        {
            get { return this.searchType; }
        }

        public QuoteListColumn Column
        {
            get { return this.column; }
        }

        /// <summary>
        /// Seeds the cache's sort table. The ANALYSIS entry is added without a ContainsKey check.
        /// Each inner tab id from RtsInnerTabsByControlType.Tabs gets a null placeholder only if it
        /// has no entry yet, so an id listed under several control types is added once.
        /// </summary>
        public static void Initialize(SearchResultCache searchResultCache)
        {
            QuoteListColumn qlColumn = new QuoteListColumn("AnalysisSearch_date", typeof(DateTime));
            qlColumn.SortDirection = Xceed.Grid.SortDirection.Descending;
            qlColumn.FieldID = "AnalysisSearch_date";
            SortInfo si = new SortInfo(SearchResultControlType.ANALYSIS.ToString(), qlColumn);
            searchResultCache.SortInfo.Add(SearchResultControlType.ANALYSIS.ToString(), si);

            foreach(KeyValuePair<ControlType, System.Collections.Generic.List<RtsInnerTab>> kvp in RtsInnerTabsByControlType.Tabs)
            {
                foreach(RtsInnerTab tab in kvp.Value)
                {
                    if(!searchResultCache.SortInfo.ContainsKey(tab.Id))
                    {
                        searchResultCache.SortInfo.Add(tab.Id, null);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the part after the underscore when FieldID splits into exactly two pieces, e.g.
        /// "AnalysisSearch_date" gives "date". A FieldID with no underscore, or with more than one,
        /// yields empty unless it is "49", which maps to "name". Returns empty when there is no
        /// column.
        /// </summary>
        public string XmlField
        {
            get
            {
                String field = String.Empty;
                if(this.Column == null)
                {
                    return field;
                }

                String columnName = this.Column.FieldID;
                String[] slug = columnName.Split('_');

                if(slug.Length == 2)
                {
                    columnName = slug[1];
                    field = columnName;
                }

                if(String.IsNullOrEmpty(field))
                {
                    switch(this.Column.FieldID)
                    {
                        case "49" :
                            field = "name";
                            break;
                        default :
                            break;
                    }
                }
                return field;
            }
        }
    }

    public class SearchResultControl : SearchResultGridContainer, IDisposable
    {
        private bool isDisposed = false;
        private System.ComponentModel.IContainer components = null;


        public SearchResultControl()
        {
            InitializeComponent();
            
        }


        #region IDisposable Members

        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls no-ops; the flag is set only after the base class has
            // been disposed.
            if (isDisposed)
                return;
        
            
            // The component container is released only on explicit disposal, not when called with
            // disposing false.
            if(disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);

            isDisposed = true;
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            //
            // SearchResultControl
            //
            this.BackColor = Color.White;
            this.Name = "SearchResultControl";
            this.Size = new System.Drawing.Size(467, 216);
            
            this.ResumeLayout(false);

        }
    }
}
