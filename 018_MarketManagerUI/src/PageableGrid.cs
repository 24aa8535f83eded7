/*
 * Holds a whole result set in memory as rows of cell values and shows one page of it at a time in
 * an Infragistics grid, with a pager control docked below. Callers build the columns from the
 * public fields of a type with AddColumns<T>, then append rows with AddDataRows<T>, then call
 * ShowPage to display a page. Events from the pager go to ShowPage, ShowNextPage and
 * ShowPreviousPage, which copy a slice of the row list into the grid's data source and rebind.
 * SortData reorders the in-memory list with a caller-supplied comparison and does not redisplay.
 * The column helpers read and write the layout of band 0, matching columns by key or by header
 * caption.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using MarketManager.Ui.ColumnConfiguration;
using MarketManager.Ui.HeadingsManager;
using MarketManager.Ui.Look;
using MarketManager.Ui.Look.Controls;
using Infragistics.Win;

namespace MarketManager.Ui
{

    public class PageableGrid : UserControl
    {
        #region Constructor

        /// <summary>
        /// Full data set, one array per row, with each cell at its grid column index; only the
        /// current page is copied into GridDataSource.
        /// </summary>
        private List<object[]> dataRowList;


        /// <summary>
        /// PageCount divides by this value and ShowPage multiplies by it, so it should stay above
        /// zero.
        /// </summary>
        private int rowsPerPage = 20;


        /// <summary>
        /// Bounds of the page last shown by ShowPage; lastRowIndex is exclusive.
        /// </summary>
        private int firstRowIndex, lastRowIndex;

        /// <summary>
        /// One-based; it starts at 1 even though nothing is shown until ShowPage runs.
        /// </summary>
        private int currentPage = 1;

        private IContainer components = null;
        /// <summary>
        /// Recorded by SortData and written back to the matching grid header's sort indicator in
        /// AddDataRows.
        /// </summary>
        private UltraGridColumn sortedColumn = null;
        private SortIndicator sortIndicator = SortIndicator.None;

        private Infragistics.Win.UltraWinDataSource.UltraDataSource GridDataSource;
        private PagerControl pagerControl;
        public MarketManager.Ui.Look.Controls.ThemeGrid GridControl;

        public PageableGrid()
        {
            InitializeComponent();

            dataRowList = new List<object[]>();

            // All navigation comes from the pager through these two handlers.
            pagerControl.PageNumberChanged += new PagerControl.PageNumberChangedHandler(pagerControl1_PageNumberChanged);
            pagerControl.PagingActionChanged += new PagerControl.PagingActionHandler(pagerControl1_PagingActionChanged);
        }

        #region protected Overridemethoden

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        #endregion

        #endregion

     

        #region #Eigenschaften

        public PagerControl PagerControl
        {
            get { return pagerControl; }
        }

        public SortIndicator SortIndicator
        {
            get { return sortIndicator; }
        }

        /// <summary>
        /// Returns the live list, so edits through it change what ShowPage shows, but the pager's
        /// row count is only updated by AddDataRows and Clear.
        /// </summary>
        public List<object[]> Rows
        {
            get { return dataRowList; }
        }

        public UltraGridColumn SortedColumn
        {
            get { return sortedColumn; }
            set { sortedColumn = value; }
        }

        #endregion

     

        #region #Methoden


        /// <summary>
        /// Returning false keeps the WinForms designer from writing SortedColumn into the hosting
        /// form's code.
        /// </summary>
        public bool ShouldSerializeSortedColumn()
        {
            return false;
        }

        #region public SortData
        /// <summary>
        /// Column and direction are stored before sorting, so a comparison function that reads
        /// SortedColumn and SortIndicator sees the new values. The list is sorted in place and the
        /// grid keeps its old rows until ShowPage is called. If no function is set, the stored sort
        /// state is left unchanged.
        /// </summary>
        public void SortData(UltraGridColumn column, SortIndicator sortIndicator)
        {
            if (RowsComparisonFunction != null)
            {
                this.sortedColumn = column;
                this.sortIndicator = sortIndicator;

                this.dataRowList.Sort(new Comparison<object[]>(this.RowsComparisonFunction));
            }
            else
            {
                throw new NullReferenceException("rows comparison function ist null");
            }
        } 
        #endregion

        #region RowsComparisonFunktion

        /// <summary>
        /// Same contract as Comparison&lt;object[]&gt;: negative, zero or positive for less, equal
        /// or greater.
        /// </summary>
        public delegate int RowsComparisonFunctionDelegate(object[] obj1, object[] obj2);

        public RowsComparisonFunctionDelegate RowsComparisonFunction
        {
            get { return rowsComparisonFunction; }
            set { rowsComparisonFunction = value; }
        }
        private RowsComparisonFunctionDelegate rowsComparisonFunction;


        #endregion

        #region pagerControl1_PagingActionChanged
        /// <summary>
        /// With an empty list PageCount is 0, so Last calls ShowPage(0): firstRowIndex becomes -20
        /// at 20 per page, the loop breaks at once, and the grid stays empty with currentPage set
        /// to 0.
        /// </summary>
        void pagerControl1_PagingActionChanged(PagerControl.PagingAction action)
        {
            switch (action)
            {
                case PagerControl.PagingAction.First:
                    ShowPage(1);
                    break;
                case PagerControl.PagingAction.Next:
                    ShowNextPage();
                    break;
                case PagerControl.PagingAction.Previous:
                    ShowPreviousPage();
                    break;
                case PagerControl.PagingAction.Last:
                    ShowPage(PageCount);
                    break;
            }
        }

        /// <summary>
        /// The pager's number goes to ShowPage without a range check; a page past the end shows an
        /// empty grid but still becomes the current page.
        /// </summary>
        void pagerControl1_PageNumberChanged(int newPageNumber)
        {
            ShowPage(newPageNumber);
        } 
        #endregion

        #region PageStart, PageForward, PageBack, PageEnd
        /// <summary>
        /// Hidden from designer serialization. A new value reaches the pager only at the next
        /// AddDataRows call.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int RowsPerPage
        {
            get { return rowsPerPage; }
            set { rowsPerPage = value; }
        }

        /// <summary>
        /// Setting this only changes the field; it moves the starting point for ShowNextPage and
        /// ShowPreviousPage without redrawing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PageCount
        {
            get
            {
                if (dataRowList.Count > 0)
                {
                    // Row count over rows per page, rounded up. For example,
                    // 45 rows at 20 per page give ceiling(2.25) = 3 pages. An empty list reports
                    // 0 pages rather than 1.
                    return (int)Math.Ceiling((double)dataRowList.Count / (double)rowsPerPage);
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Removes rows and data source columns, so AddColumns must run again before new rows are
        /// added. currentPage is left as it was.
        /// </summary>
        public void Clear()
        {
            this.dataRowList.Clear();
            this.GridDataSource.Rows.Clear();
            this.GridDataSource.Band.Columns.Clear();

            this.pagerControl.RowCount = 0;
        } 
        #endregion

        /// <summary>
        /// Builds one column per public field of T, in GetFields order; properties get no column.
        /// Any exception is logged at Info level and swallowed, which can leave only part of the
        /// columns in place.
        /// </summary>
        public void AddColumns<T>()
        {
            try
            {
                GridDataSource.Band.Columns.Clear();
                Type type = typeof(T);
                var fields = type.GetFields();
                foreach (FieldInfo field in fields)
                {
                    if (!GridDataSource.Band.Columns.Contains(field.Name))
                    {
                        Infragistics.Win.UltraWinDataSource.UltraDataColumn col = GridDataSource.Band.Columns.Add(field.Name, field.FieldType);
                    }
                }
            }
            catch (Exception ex)
            {
                MarketManager.Core.AppUtils.Logger.Info(ex);
            }
        }

        /// <summary>
        /// Both steps skip a key that does not exist in band 0.
        /// </summary>
        public void SetColumnOption(string key, bool hidden, string format)
        {
            SetColumnHidden(key, hidden);
            SetColumnFormat(key, format);
        }
        /// <summary>
        /// Each of these setters does nothing when the key is not a column of band 0.
        /// </summary>
        public void SetColumnOption(string key, string headerCaption)
        {
            if (GridControl.DisplayLayout.Bands[0].Columns.Exists(key))
            {
                UltraGridColumn column = GridControl.DisplayLayout.Bands[0].Columns[key];
                column.Header.Caption = headerCaption;
            }
        }
        public void SetColumnOption(string key, int columnWidth)
        {
            if (GridControl.DisplayLayout.Bands[0].Columns.Exists(key))
            {
                UltraGridColumn column = GridControl.DisplayLayout.Bands[0].Columns[key];
                column.Width = columnWidth;
            }
        }
        public void SetColumnVisibleIndex(string key, int visibleIndex)
        {
            if (GridControl.DisplayLayout.Bands[0].Columns.Exists(key))
            {
                UltraGridColumn column = GridControl.DisplayLayout.Bands[0].Columns[key];
                column.Header.VisiblePosition = visibleIndex;
            }
        }    
        public void SetColumnFormat(string key, string format)
        {
            if (GridControl.DisplayLayout.Bands[0].Columns.Exists(key))
            {
                UltraGridColumn column = GridControl.DisplayLayout.Bands[0].Columns[key];
                column.Format = format;
            }
        }
        public void SetColumnHidden(string key, bool hidden)
        {
            if (GridControl.DisplayLayout.Bands[0].Columns.Exists(key))
            {
                UltraGridColumn column = GridControl.DisplayLayout.Bands[0].Columns[key];
                column.Hidden = hidden;
            }
        }

        /// <summary>
        /// Sorts the caller's list in place before applying it, so the caller sees the new order
        /// afterwards. Entries are matched by FieldID to the column key, and those with no matching
        /// column are skipped; visible positions are assigned in the sorted order.
        /// </summary>
        public void SetColumnPropertys(List<QuotelistColumnProperty> propertys)
        {
            propertys.Sort(StandardQuoteListHeader.SortColumnIndexComparison);
            foreach (QuotelistColumnProperty property in propertys)
            {
                foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[0].Columns)
                {
                    if (column.Key == property.FieldID)
                    {
                        this.SetColumnOption(column.Key, property.ColumnWidth);
                        this.SetColumnOption(column.Key, !property.Visible, property.Format);
                        this.SetColumnVisibleIndex(column.Key, property.VisibleIndex);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matches by header caption rather than key, so a column whose caption was changed after
        /// the properties were read is not found.
        /// </summary>
        public void SetColumnVisible(List<IColumnVisibleProperty> propertys)
        {
            foreach (IColumnVisibleProperty property in propertys)
            {
                foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[0].Columns)
                {
                    if (column.Header.Caption == property.ColumnName)
                    {
                        column.Hidden = !property.Visible;
                        break;
                    }
                }
            }
           
        }


        /// <summary>
        /// Snapshot of band 0 that SetColumnPropertys can apply again. SortDirection is set only
        /// for columns that show a sort indicator, mapping the Infragistics direction onto the
        /// Xceed enum; other columns keep the property's default.
        /// </summary>
        public List<QuotelistColumnProperty> GetColumnPropertys()
        {
            List<QuotelistColumnProperty> propertyList = new List<QuotelistColumnProperty>();
            foreach(UltraGridColumn column in GridControl.DisplayLayout.Bands[0].Columns)
            {
                QuotelistColumnProperty property = new QuotelistColumnProperty();
                property.BackColor = column.Header.Appearance.BackColor;
                property.ColumnName = column.Header.Caption;
                property.ColumnWidth = column.Width;
                property.Format = column.Format;
                property.Visible = !column.Hidden;
                property.FieldID = column.Key;
                property.VisibleIndex = column.Header.VisiblePosition;
                if (column.SortIndicator != SortIndicator.None)
                {
                    property.SortDirection = (column.SortIndicator == SortIndicator.Ascending) ? Xceed.Grid.SortDirection.Ascending : Xceed.Grid.SortDirection.Descending;
                }
                propertyList.Add(property);
            }
            propertyList.Sort(StandardQuoteListHeader.SortColumnIndexComparison);
            return propertyList;
        }

        /// <summary>
        /// Caption and visibility in band column order; SetColumnVisible reads these pairs back by
        /// caption.
        /// </summary>
        public List<ColumnVisibleProperty> GetColumnnVisiblePropertys()
        {
            List<ColumnVisibleProperty> propertyList = new List<ColumnVisibleProperty>();

            foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[0].Columns)
            {
                propertyList.Add(new ColumnVisibleProperty(column.Header.Caption, !column.Hidden));
            }
            return propertyList;
        }

        /// <summary>
        /// Appends to the existing rows and does not display them; call ShowPage afterwards. The
        /// array length is the field count, which matches the column count when the columns came
        /// from AddColumns&lt;T&gt; for the same T; a column with no field of that name leaves a
        /// null cell. Example: fields Name, Price and columns Name, Price give cells [Name value,
        /// Price value].
        /// </summary>
        public void AddDataRows<T>(List<T> dataList)
        {
            Type type = typeof(T);
            var fields = type.GetFields();

            foreach (T data in dataList)
            {
                object[] cells = new object[fields.Length];

                foreach (UltraGridColumn column in GridControl.DisplayLayout.Bands[0].Columns)
                {
                    foreach (FieldInfo field in fields)
                    {
                        if (field.Name == column.Key)
                        {
                            // Each value lands at its column's index in the band, which follows
                            // the data source column order, independent of the header visible
                            // position.
                            cells[column.Index] = field.GetValue(data);
                            break;
                        }
                    }
                }
                dataRowList.Add(cells);
            }

            // The pager is told the new total and page size so its page count matches PageCount.
            pagerControl.RowCount = dataRowList.Count;
            pagerControl.RowsPerPage = RowsPerPage;

            if (SortedColumn != null)
            {
                GridControl.DisplayLayout.Bands[0].Columns[SortedColumn.Key].SortIndicator = sortIndicator;
            }
        }

        /// <summary>
        /// Example at 20 rows per page: page 3 gives indices 40 to 59; with 45 rows only 40 to 44
        /// are copied before the loop breaks. BeginUpdate and EndUpdate hold back painting while
        /// the data source is emptied and refilled.
        /// </summary>
        public void ShowPage(int pageNumber)
        {
            GridControl.BeginUpdate();

            GridDataSource.Rows.Clear();

            firstRowIndex = (pageNumber - 1) * rowsPerPage;
            lastRowIndex = firstRowIndex + rowsPerPage;

            for (int index = firstRowIndex; index < lastRowIndex; index++)
            {
                if (index >= 0 && index < dataRowList.Count)
                {
                    GridDataSource.Rows.Add(dataRowList[index]);
                }
                else
                {
                    break;
                }
            }

            GridControl.DataBind();

            GridControl.EndUpdate();

            // The current page and the pager are updated only after the grid is rebound, including
            // when the requested page has no rows.
            currentPage = pageNumber;

            pagerControl.CurrentPage = currentPage;
        }

        /// <summary>
        /// Stops at PageCount, so with an empty list, where PageCount is 0, nothing happens.
        /// </summary>
        public void ShowNextPage()
        {
            if (currentPage < PageCount)
            {
                currentPage++;
                ShowPage(currentPage);
            }
        }

        /// <summary>
        /// Stops at page 1.
        /// </summary>
        public void ShowPreviousPage()
        {
            if (currentPage > 1)
            {
                currentPage--;
                ShowPage(currentPage);
            }
        }

        #endregion

        /// <summary>
        /// The components container owns GridDataSource, which was created with it; child controls
        /// are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.GridDataSource = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.pagerControl = new MarketManager.Ui.PagerControl();
            this.GridControl = new MarketManager.Ui.Look.Controls.ThemeGrid();
            ((System.ComponentModel.ISupportInitialize)(this.GridDataSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).BeginInit();
            this.SuspendLayout();
            // 
            // pagerControl
            // 
            this.pagerControl.BackColor = System.Drawing.Color.White;
            this.pagerControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pagerControl.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pagerControl.Location = new System.Drawing.Point(0, 396);
            this.pagerControl.Name = "pagerControl1";
            this.pagerControl.Size = new System.Drawing.Size(450, 27);
            this.pagerControl.TabIndex = 1;
            // 
            // GridControl
            // 
            this.GridControl.DataSource = this.GridDataSource;
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.GridControl.DisplayLayout.Appearance = appearance1;
            this.GridControl.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.GridControl.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.GridControl.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.GridControl.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.GridControl.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.GridControl.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.GridControl.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.GridControl.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.GridControl.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.Yes;
            this.GridControl.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.GridControl.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.GridControl.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.GridControl.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.GridControl.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.GridControl.DisplayLayout.Override.CellAppearance = appearance8;
            this.GridControl.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.RowSelect;
            this.GridControl.DisplayLayout.Override.CellPadding = 0;
            this.GridControl.DisplayLayout.Override.ColumnAutoSizeMode = Infragistics.Win.UltraWinGrid.ColumnAutoSizeMode.AllRowsInBand;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.GridControl.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.GridControl.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.GridControl.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.GridControl.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.GridControl.DisplayLayout.Override.RowAppearance = appearance11;
            this.GridControl.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.GridControl.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
            this.GridControl.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.Single;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.GridControl.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.GridControl.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.GridControl.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.GridControl.DisplayLayout.TabNavigation = Infragistics.Win.UltraWinGrid.TabNavigation.NextControl;
            this.GridControl.DisplayLayout.ViewStyle = Infragistics.Win.UltraWinGrid.ViewStyle.SingleBand;
            this.GridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GridControl.Location = new System.Drawing.Point(0, 0);
            this.GridControl.Name = "GridControl";
            this.GridControl.Size = new System.Drawing.Size(450, 396);
            this.GridControl.TabIndex = 2;
            this.GridControl.Text = "ultraGrid1";
            // 
            // PageableGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GridControl);
            this.Controls.Add(this.pagerControl);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageableGrid";
            this.Size = new System.Drawing.Size(450, 423);
            ((System.ComponentModel.ISupportInitialize)(this.GridDataSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.GridControl)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
