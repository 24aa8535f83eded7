using System;
using System.Windows.Forms;

using MarketManager.Core;
using MarketManager.Ui;
using MarketManager.Ui.Look;

using DataQuality = MarketManager.Data.Fields.Field.DataQuality;

namespace MarketManager.Ui.Matrix.Controls
{
    /// <summary>
    /// This user control wraps two user controls, a "pager" which
    /// provides the tools to select a page of data for the display on the table belonging
    /// to T.
    /// For a given page number and the number of rows a table should hold, this class calculates
    /// the minimum row number and the number of rows that the table should display.
    /// With the OnPageNumberChanged delegate you can register handler methods to prepare the display
    /// of a new set of rows as the user navigates through the pages.
    /// 
    /// The TableControll and the PagerControl can altered by the corresponding properties of this class.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PageableTableControlBase<T> : UserControl where T : TableGrid, new()
    {
        /// <summary>
        /// The pager is docked to the bottom and the table fills the rest; both are created in the
        /// constructor and released in Dispose, so they are null after disposal.
        /// </summary>
        private PagerControl pagerControl;
        private TableControl<T> tableControl;

        /// <summary>
        /// Identifier of this control.
        /// </summary>
        public string Id;

        /// <summary>
        /// Delegate method for handling a page number change event.
        /// For a given page number, the number of rows a table should hold and
        /// the minimum row number the table should show, the parameters
        /// minRowNumber and countRows are calculated.
        /// </summary>
        /// <param name="newPageNumber">The selected page number from the pager</param>
        /// <param name="minRowNumber">minimum visible row number (account for paging)</param>
        /// <param name="countRows">		The number of rows a page should hold.</param>
        /// <seealso cref="PagerControl.PageNumberChangedHandler"/>
        public delegate void PageNumberChangedHandler(int newPageNumber, int minRowNumber, int countRows);

        /// <summary>
        /// Represents the method that will handle the event raised    when the user selects another page number
        /// </summary>
        /// <remarks>
        /// <para>
        /// A handler of this delegate is supposed to update the contents of a matrix <see cref="TableGrid"/>
        /// that resides inside the table control of this pageable table control.
        /// <code>
        /// private void HandlePageNumberChanged( int pageNum, int minRow, int count )
        /// {
        ///		// Update the number of displayed rows
        /// }
        /// </code>
        /// </para>
        /// </remarks>
        public event PageNumberChangedHandler OnPageNumberChanged;

        /// <summary>
        /// The wrapped table control
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden),
        System.ComponentModel.Browsable(false)]
        public TableControl<T> TableControl
        {
            get
            {
                return tableControl;
            }
        }
        /// <summary>
        /// Returns the size of the data set.
        /// Setting this property informs the pager of the number of rows it shall calculate
        /// the number of pages from.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden),
        System.ComponentModel.Browsable(false)]
        public int TotalRowCount
        {
            get { return pagerControl.RowCount; }
            set
            {
                pagerControl.RowCount = value;
                // The page size is pushed again after the row count changes, so the pager computes
                // the page count from the current RowsPerPage rather than an earlier value.
                pagerControl.RowsPerPage = countRowForPage;
            }
        }

        /// <summary>
        /// Current selected page.
        /// </summary>
        public int CurrentPage
        {
            get { return pagerControl.CurrentPage; }
            // Setting the page on the pager is expected to raise PageNumberChanged, which
            // recalculates Offset and notifies OnPageNumberChanged.
            protected internal set { pagerControl.CurrentPage = value; }
        }

        /// <summary>
        /// minRowNumber
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden),
        System.ComponentModel.Browsable(false)]
        public int Offset
        {
            // Offset is zero-based: page 3 with 20 rows per page gives (3 - 1) * 20 = 40.
            get { return offset; }
        }

        /// <summary>
        /// Gets or sets the look of this table and the wrapped controls.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden),
        System.ComponentModel.Browsable(false)]
        public IContentAppearance ContentAppearance
        {
            get
            {
                return contentAppearance;
            }
            set
            {
                // The value is stored before it is applied, so the getter returns it even if
                // applying it to a child control throws.
                contentAppearance = value;

                AppearanceUtil.ApplyAppearance(this, value, false);
                tableControl.Appearance = value;
                pagerControl.ApplyAppearance(value);
            }
        }

        /// <summary>
        /// Number of rows a page can display.
        /// </summary>
        public int RowsPerPage
        {
            get { return countRowForPage; }
            set
            {
                countRowForPage = value;
                // Changing the page size does not recompute Offset; that happens only on the next
                // page change.
                pagerControl.RowsPerPage = countRowForPage;
            }
        }

        /// <summary>
        /// Gets the maximum number of pages.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
             System.ComponentModel.DesignerSerializationVisibility.Hidden),
		 System.ComponentModel.Browsable(false)]
        public int PageCount
        {
            get { return pagerControl.PageCount; }
        }

        /// <summary>
        /// Provides access to the data grid
        /// object on the TableControl
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden),
        System.ComponentModel.Browsable(false)]
        public TableGrid Grid
        {
            get { return tableControl.Table; }
        }





        #region Constructors, Destructor etc.

        /// <summary>
        /// Creates a new PageableTableControl based on the default implementation
        /// </summary>
        public PageableTableControlBase()
            : this(null, null, null, 25)
        {
        }

        private int countRowForPage = 20;
        private int offset = 0;

        IContentAppearance contentAppearance;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates a new PageableTableControl based on a user defined implementation
        /// </summary>
        /// <param name="appearance">look of the control</param>
        /// <param name="painterCollection">colected data cell painters. The collection holds a mapping from class
        ///			MM.Ui.Matrix.TableGrid CellViewerTypes.</param>
        /// <param name="tableControl"></param>
        /// <param name="countRowForPage"></param>
        public PageableTableControlBase(IAppearance appearance, Painters painterCollection, TableControl<T> tableControl, int countRowForPage)
        {
            // The row count per page is stored first because Init at the end of the constructor
            // uses it to compute the offset.
            this.countRowForPage = countRowForPage;

            pagerControl = new PagerControl();
            pagerControl.PageNumberChanged += new PagerControl.PageNumberChangedHandler(pagerControl_PageNumberChanged);

            pagerControl.PagingActionChanged += new PagerControl.PagingActionHandler(pagerControl_PagingActionChanged);
            // The appearance is cast to IContentAppearance; an appearance that does not implement
            // it reaches the pager as null.
            pagerControl.ApplyAppearance(appearance as IContentAppearance);

            pagerControl.Dock = DockStyle.Bottom;

            // A supplied table control is taken over and disposed together with this control.
            if (tableControl != null) this.tableControl = tableControl;
            else this.tableControl = new TableControl<T>();
            this.tableControl.Appearance = appearance;
            this.tableControl.Table.PainterCollection = painterCollection;
            this.tableControl.Dock = DockStyle.Fill;

            this.Controls.Add(this.tableControl);
            this.Controls.Add(pagerControl);

            // Init runs before any handler can be attached to OnPageNumberChanged, so this first
            // call only sets Offset.
            Init(pagerControl.CurrentPage);
        }

        private void pagerControl_PagingActionChanged(PagerControl.PagingAction action)
        {
            switch (action)
            {
                case PagerControl.PagingAction.Previous:
                    // Previous stops at page 1 and Next stops at PageCount, so repeated clicks at
                    // either end keep the page in range.
                    pagerControl.CurrentPage = Math.Max(pagerControl.CurrentPage - 1, 1);
                    break;
                case PagerControl.PagingAction.Last:
                    // With an empty data set PageCount may be 0, which this sets as the current
                    // page unchecked.
                    pagerControl.CurrentPage = pagerControl.PageCount;
                    break;
                case PagerControl.PagingAction.Next:
                    pagerControl.CurrentPage = Math.Min(pagerControl.CurrentPage + 1, pagerControl.PageCount);
                    break;
                case PagerControl.PagingAction.First:
                    pagerControl.CurrentPage = 1;
                    break;
            }
        }

        private void pagerControl_PageNumberChanged(int newPageNumber)
        {
            Init(newPageNumber);
        }

        /// <summary>
        /// Calculate informations for the table control
        /// </summary>
        /// <param name="newPageNumber"></param>
        protected void Init(int newPageNumber)
        {
            // Pages are numbered from 1; page 1 yields offset 0, and page 0 would yield a negative
            // offset.
            offset = (newPageNumber - 1) * countRowForPage;
            // The handler receives the page, the first row index and the page size, for example
            // (2, 20, 20).
            if (OnPageNumberChanged != null)
            {
                OnPageNumberChanged(newPageNumber, offset, countRowForPage);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (tableControl != null)
            {
                // The child controls are disposed regardless of the disposing flag, and the fields
                // are cleared so a second Dispose call skips them.
                tableControl.Dispose();
                tableControl = null;
            }
            if (pagerControl != null)
            {
                // Handlers are removed through fresh delegates of the same method and target,
                // which match the ones added in the constructor.
                pagerControl.PageNumberChanged -= new PagerControl.PageNumberChangedHandler(pagerControl_PageNumberChanged); pagerControl.PagingActionChanged -= new PagerControl.PagingActionHandler(pagerControl_PagingActionChanged);
                pagerControl.Dispose();
                pagerControl = null;
            }
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region IReportable Members

        /// <summary>
        /// returns the report data objects of the wrapped control
        /// </summary>
        /// <returns></returns>
        public virtual IReportObject[] GetReportObjects()
        {
            // Throws if called after Dispose, because Grid reads the table control that Dispose
            // cleared.
            return this.Grid.GetReportObjects();
        }

        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
